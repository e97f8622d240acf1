/*
 * Player character data that adds energy, which starts full and is capped at 100. EnergyChanged is
 * raised only when the clamped value differs from the stored one.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.CharacterObjects
{
    [Serializable]
    public class CharacterPlayer : BaseCharacter
    {
        /// <summary>
        /// A fixed recovery rate exposed for callers; this class never applies it.
        /// </summary>
        public readonly float EnergyRecoverPerSecond = 30f;
        private readonly float energyMax = 100f;
        private float energy = 100f;

        public event Action<float> EnergyChanged;

        public float Energy
        {
            get => energy;
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                
                // For example, at 90 energy adding 30 stores 100, and spending 120 from 100 stores
                // 0.
                if (value > energyMax)
                {
                    value = energyMax;
                }

                if (energy == value)
                {
                    return;
                }

                energy = value;

                EnergyChanged?.Invoke(energy);
            }
        }

        public float EnergyMax => energyMax;
    }
}
