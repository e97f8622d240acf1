// Stand-in for UnityEngine.EventSystems.EventSystem, written for this project (Dinocide scripts on .NET); not Unity's code.
// The scene's UI focus: the enabled event system is `current` and holds the selected GameObject.
using System.Collections.Generic;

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
