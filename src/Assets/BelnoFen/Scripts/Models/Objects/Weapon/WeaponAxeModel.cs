/*
 * Player axe weapon that binds BaseWeaponModel to ObjectWeaponAxe, with no members of its own.
 */
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.DataObjects;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
    public class WeaponAxeModel : BaseWeaponModel<ObjectWeaponAxe>
    {

    }
}
