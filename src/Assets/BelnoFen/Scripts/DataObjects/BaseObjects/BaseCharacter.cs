/*
 * Health data for characters, clamped to the range 0 to HealthMax, that raises HealthChanged only
 * when the stored value actually changes. A character is dead when health is exactly 0, and damage
 * is ignored while dead or Immortal.
 */
using System;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseCharacter : BaseObject
    {
        public event Action<float> HealthChanged;

        private float health;

        [SerializeField] private float healthMax;

        private bool immortal;
        public float Health
        {
            get => health;
            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                // For example, with healthMax 100, setting 150 stores 100 and setting −5 stores 0.
                if (value > healthMax)
                {
                    value = healthMax;
                }
                
                if (health == value)
                {
                    return;
                }

                health = value;
                
                HealthChanged?.Invoke(health);
            }
        }

        public float HealthMax
        {
            get => healthMax;
            set
            {
                if (healthMax == value)
                {
                    return;
                }
                healthMax = value;
                // Changing the maximum also sets health to it; for example, raising it from 100 to
                // 120 sets health to 120.
                Health = value;
            }
        }
        
        
        public bool Immortal
        {
            get
            {
                return immortal;
            }
            set
            {
                if (immortal == value)
                {
                    return;
                }
                immortal = value;
            }
        }

        public bool IsDead
        {
            get
            {
                return health == 0;
            }
            set
            {
                // Setting false does nothing; only raising Health revives a dead character.
                if (value)
                {
                    Health = 0;
                }
            }
        }
        
        /// <summary>
        /// Goes through the clamping setter, so healing never passes HealthMax.
        /// </summary>
        public void RestoreHealth(float amount)
        {
            Health += amount;
        }
        
        public virtual void TakeDamage(float damage)
        {
            if (IsDead || Immortal)
            {
                return;
            }
            // Damage is not limited here; the setter clamps, so 30 health minus 50 damage stores
            // 0.
            Health -= damage;
        }

    }
}
