/*
 * Enemy weapon that binds BaseEnemyWeaponModel to the CreepThorn data type and adds nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon.Enemies
{
    public class WeaponCreepThorn : BaseEnemyWeaponModel<CreepThorn>
    {

    }
}
