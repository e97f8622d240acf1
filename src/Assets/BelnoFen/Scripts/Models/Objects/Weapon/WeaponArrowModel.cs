/*
 * Player arrow weapon that binds BaseWeaponModel to ObjectWeaponArrow and adds nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon
{
    public class WeaponArrowModel : BaseWeaponModel<ObjectWeaponArrow>
    {

    }
}
