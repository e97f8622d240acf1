/*
 * Creep Thorn enemy weapon stats: 15 damage, a projectile maximum of 5, and EnergyPerShot left at
 * 0.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects
{
    [Serializable]
    public class CreepThorn : BaseWeapon
    {
        public CreepThorn()
        {
            Name = "Creep Thorn";
            Damage = 15;
            ProjectilesCountMax = 5;
        }
    }
}
