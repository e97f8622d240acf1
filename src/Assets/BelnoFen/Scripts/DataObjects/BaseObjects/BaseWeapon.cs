/*
 * Weapon stats shared by weapon definitions. Damage, EnergyPerShot and ProjectilesCountMax can be
 * read by anyone but set only by subclasses, while IsPicked can be set by anyone.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseWeapon : BaseObject
    {
        private int damage;
        /// <summary>
        /// None of the weapon classes here sets EnergyPerShot, so it stays 0 for them.
        /// </summary>
        private float energyPerShot;
        private bool isPicked;

        private float projectilesCountMax;

        public int Damage
        {
            get => damage;
            protected set => damage = value;
        }

        public float EnergyPerShot
        {
            get => energyPerShot;
            protected set => energyPerShot = value;
        }

        public bool IsPicked
        {
            get => isPicked;
            set => isPicked = value;
        }

        public float ProjectilesCountMax
        {
            get => projectilesCountMax;
            protected set => projectilesCountMax = value;
        }
    }
}
