/*
 * Links a Slider with nine whole-number steps to a setting from 0 to 1 held in CurrentValue. Start
 * sets the slider from the setting. Update then polls the slider every frame, writes back the
 * scaled value and calls OnValueChanged when it differs; for example, slider position 6 gives 6 /
 * 9 ≈ 0.667.
 */
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    [RequireComponent(typeof(Slider))]
    public abstract class BaseSliderControl : MonoBehaviour
    {
        private const float MaxValue = 9;

        private Slider slider;

        public abstract float CurrentValue { get; set; }

        protected virtual void Awake()
        {
            this.slider = this.GetComponent<Slider>();

            this.slider.minValue = 0;
            this.slider.maxValue = MaxValue;
            this.slider.wholeNumbers = true;
        }

        protected virtual void OnValueChanged()
        {
        }

        protected virtual void Start()
        {
            this.slider.value = this.CurrentValue * MaxValue;
        }

        protected virtual void Update()
        {
            var newValue = this.slider.value / MaxValue;
            if (!Equals(this.CurrentValue, newValue))
            {
                this.CurrentValue = newValue;

                this.OnValueChanged();
            }
        }
    }
}
