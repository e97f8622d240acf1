// Stand-in for UnityEngine.UI.Button, written for this project (Dinocide scripts on .NET); not Unity's code.
// A clickable control: onClick holds the listeners a click (onClick.Invoke by the host or a test) calls.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        // A clone gets only the listeners that call the copied object's components (Instantiate points them at the copies).
        [System.NonSerialized]
        private ButtonClickedEvent onClickEvent = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return this.onClickEvent; }
            set { this.onClickEvent = value; }
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
