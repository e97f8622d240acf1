// Stand-in for UnityEngine.UI.Selectable, written for this project (Dinocide scripts on .NET); not Unity's code.
// A UI control that can take the focus: holds whether it is interactable and its navigation to its neighbours.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        private Navigation navigationValue = new Navigation { mode = Navigation.Mode.Automatic };

        public bool interactable { get; set; } = true;

        public Navigation navigation
        {
            get { return this.navigationValue; }
            set { this.navigationValue = value; }
        }

        public bool IsInteractable()
        {
            return this.interactable;
        }
    }
}
