/*
 * Polyp Projectile enemy weapon stats: 20 damage, a projectile maximum of 1, and EnergyPerShot
 * left at 0.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects
{
    [Serializable]
    public class PolypProjectile : BaseWeapon
    {
        public PolypProjectile()
        {
            Name = "Polyp Projectile";
            Damage = 20;
            ProjectilesCountMax = 1;
        }
    }
}
