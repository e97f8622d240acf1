// Stand-in for UnityEngine.EventSystems.EventSystem, written for this project (Dinocide scripts on .NET); not Unity's code.
// The scene's UI focus: the enabled event system is `current` and holds the selected GameObject.
// As its standalone input module does, an arrow key pressed moves the selection to the selected control's explicit
// neighbour in that direction, when that neighbour is active and enabled.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> Enabled = new List<EventSystem>();

        private GameObject selectedGameObject;

        public static EventSystem current
        {
            get
            {
                Enabled.RemoveAll(e => e == null);
                return Enabled.Count > 0 ? Enabled[0] : null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return this.selectedGameObject; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            this.selectedGameObject = selected;
        }

        private void Update()
        {
            var selectable = this.selectedGameObject == null ? null : this.selectedGameObject.GetComponent<Selectable>();
            if (selectable == null || selectable.navigation.mode != Navigation.Mode.Explicit)
            {
                return;
            }

            var navigation = selectable.navigation;
            var next = Input.GetKeyDown(KeyCode.LeftArrow) ? navigation.selectOnLeft
                       : Input.GetKeyDown(KeyCode.RightArrow) ? navigation.selectOnRight
                       : Input.GetKeyDown(KeyCode.UpArrow) ? navigation.selectOnUp
                       : Input.GetKeyDown(KeyCode.DownArrow) ? navigation.selectOnDown
                       : null;
            if (next != null && next.isActiveAndEnabled)
            {
                this.selectedGameObject = next.gameObject;
            }
        }

        private void OnEnable()
        {
            if (!Enabled.Contains(this))
            {
                Enabled.Add(this);
            }
        }

        private void OnDisable()
        {
            Enabled.Remove(this);
        }
    }
}
