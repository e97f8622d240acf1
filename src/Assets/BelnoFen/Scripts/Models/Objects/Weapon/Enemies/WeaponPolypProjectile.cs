/*
 * Component looked up on the polyp enemy's spawned projectile. It binds BaseEnemyWeaponModel to
 * the PolypProjectile data type and adds nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;

namespace Assets.BelnoFen.Scripts.Models.Objects.Weapon.Enemies
{
    public class WeaponPolypProjectile : BaseEnemyWeaponModel<PolypProjectile>
    {

    }
}
