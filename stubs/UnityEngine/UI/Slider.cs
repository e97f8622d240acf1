// Stand-in for UnityEngine.UI.Slider, written for this project (Dinocide scripts on .NET); not Unity's code.
// A value between a minimum and a maximum (whole numbers if asked).
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float valueHeld;

        private float minValueHeld;

        private float maxValueHeld = 1f;

        private bool wholeNumbersHeld;

        public float minValue
        {
            get { return this.minValueHeld; }
            set
            {
                this.minValueHeld = value;
                this.Set(this.valueHeld);
            }
        }

        public float maxValue
        {
            get { return this.maxValueHeld; }
            set
            {
                this.maxValueHeld = value;
                this.Set(this.valueHeld);
            }
        }

        public bool wholeNumbers
        {
            get { return this.wholeNumbersHeld; }
            set
            {
                this.wholeNumbersHeld = value;
                this.Set(this.valueHeld);
            }
        }

        public float value
        {
            get { return this.valueHeld; }
            set { this.Set(value); }
        }

        /// <summary>
        /// Unlike Unity's Slider, which raises onValueChanged whenever the value changes, this stub
        /// only stores the clamped and rounded value and notifies no listener.
        /// </summary>
        private void Set(float newValue)
        {
            newValue = Mathf.Clamp(newValue, this.minValueHeld, this.maxValueHeld);
            if (this.wholeNumbersHeld)
            {
                newValue = (float)System.Math.Round(newValue);
            }

            this.valueHeld = newValue;
        }
    }
}
