/*
 * Names boss and monster sound effects; values are implicit from 0, so reordering members changes
 * their numbers.
 */
namespace Assets.BelnoFen.Scripts.Enums.Sounds
{
    public enum SoundMonster
    {
        dino_boss_fireball,
        dino_boss_tongue,
        dino_boss_smoke,
        dino_boss_swim,
        final_boss_shoot,
        final_boss_roar,
        final_boss_quake,
        final_boss_hands,
        polyp_shoot,
        sandworm_appear,
        sandworm_bite,
    }
}
