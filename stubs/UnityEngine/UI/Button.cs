// Stand-in for UnityEngine.UI.Button, written for this project (Dinocide scripts on .NET); not Unity's code.
// A clickable control: onClick holds the listeners a click (onClick.Invoke by the host or a test) calls.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        // The listeners added at run time stay with their object: a clone starts with none.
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
