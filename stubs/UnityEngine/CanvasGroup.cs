// Stand-in for UnityEngine.CanvasGroup, written for this project (Dinocide scripts on .NET); not Unity's code.
// Holds the opacity a part of the UI is shown with.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float alphaValue = 1f;

        public float alpha
        {
            get { return this.alphaValue; }
            set { this.alphaValue = Mathf.Clamp01(value); }
        }
    }
}
