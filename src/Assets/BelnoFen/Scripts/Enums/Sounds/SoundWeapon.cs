/*
 * Names attack sound effects, each member numbered implicitly from zero in order.
 */
namespace Assets.BelnoFen.Scripts.Enums.Sounds
{
    public enum SoundWeapon
    {
        a_ankilo_attack,
        a_plesio_attack,
        a_raptor_attack,
        a_styrako_attack,
        a_tyrano_attack,
        a_mech_attack,
    }
}
