// Stand-in for UnityEngine.EventSystems.StandaloneInputModule, written for this project (Dinocide scripts on .NET); not Unity's code.
// Beside the scene's EventSystem, moves the selection along the selected control's navigation on the arrow/WASD keys
// (the engine's default Horizontal/Vertical axes), to a control that is active and enabled. A click is the Button's onClick.Invoke, by the host or a test.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : MonoBehaviour
    {
        private void Update()
        {
            var eventSystem = this.GetComponent<EventSystem>();
            var selected = eventSystem != null ? eventSystem.currentSelectedGameObject : null;
            if (selected == null)
            {
                return;
            }

            var direction = Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) ? Vector2.up
                            : Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) ? -Vector2.up
                            : Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) ? -Vector2.right
                            : Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) ? Vector2.right
                            : Vector2.zero;
            var from = selected.GetComponent<Selectable>();
            if (direction == Vector2.zero || from == null)
            {
                return;
            }

            var next = FindSelectable(from, direction);
            if (next != null && next.isActiveAndEnabled)
            {
                eventSystem.SetSelectedGameObject(next.gameObject);
            }
        }

        private static Selectable FindSelectable(Selectable from, Vector2 direction)
        {
            var navigation = from.navigation;
            switch (navigation.mode)
            {
                case Navigation.Mode.None:
                    return null;
                case Navigation.Mode.Explicit:
                    return direction == Vector2.up ? navigation.selectOnUp
                           : direction == -Vector2.up ? navigation.selectOnDown
                           : direction == -Vector2.right ? navigation.selectOnLeft
                           : navigation.selectOnRight;
                case Navigation.Mode.Horizontal when direction.y != 0:
                case Navigation.Mode.Vertical when direction.x != 0:
                    return null;
            }

            // automatic: the nearest live control that lies in that direction
            Vector2 origin = from.transform.position;
            return FindObjectsOfType<Selectable>()
                .Where(s => s != from && s.isActiveAndEnabled && s.IsInteractable()
                            && Dot((Vector2)s.transform.position - origin, direction) > 0)
                .OrderBy(s => ((Vector2)s.transform.position - origin).sqrMagnitude)
                .FirstOrDefault();
        }

        private static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }
    }
}
