// Stand-in for UnityEngine.Behaviour, written for this project (Dinocide scripts on .NET); not Unity's code.
// A component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return this.enabledValue; }
            set
            {
                if (this.enabledValue == value)
                {
                    return;
                }

                this.enabledValue = value;
                this.RefreshLifecycle();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return this.enabledValue && this.gameObject.activeInHierarchy; }
        }
    }
}
