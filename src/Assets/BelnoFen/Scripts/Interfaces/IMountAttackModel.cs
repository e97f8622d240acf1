/*
 * Lets a mount attack object expose its BaseWeapon data object.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.Interfaces
{
    public interface IMountAttackModel
    {
        BaseWeapon AbstractWeaponDataObject { get; }
    }
}
