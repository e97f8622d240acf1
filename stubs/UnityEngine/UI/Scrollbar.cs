// Stand-in for UnityEngine.UI.Scrollbar, written for this project (Dinocide scripts on .NET); not Unity's code.
// A scroll position from 0 to 1 and the visible part (size); a change of value calls onValueChanged's listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        // The listeners added at run time stay with their object: a clone starts with none.
        [System.NonSerialized]
        private ScrollEvent onValueChangedEvent = new ScrollEvent();

        private float valueHeld;

        private float sizeHeld = 0.2f;

        public ScrollEvent onValueChanged
        {
            get { return this.onValueChangedEvent; }
            set { this.onValueChangedEvent = value; }
        }

        public float value
        {
            get { return this.valueHeld; }
            set
            {
                var newValue = Mathf.Clamp01(value);
                if (newValue == this.valueHeld)
                {
                    return;
                }

                this.valueHeld = newValue;
                this.onValueChangedEvent.Invoke(newValue);
            }
        }

        public float size
        {
            get { return this.sizeHeld; }
            set { this.sizeHeld = Mathf.Clamp01(value); }
        }

        public class ScrollEvent : UnityEvent<float>
        {
        }
    }
}
