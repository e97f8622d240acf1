/*
 * Alot Beam enemy weapon stats: 20 damage, a projectile maximum of 1, and EnergyPerShot left at 0.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.EnemyWeaponObjects
{
    [Serializable]
    public class AlotBeam : BaseWeapon
    {
        public AlotBeam()
        {
            Name = "Alot Beam";
            Damage = 20;
            ProjectilesCountMax = 1;
        }
    }
}
