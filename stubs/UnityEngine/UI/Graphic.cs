// Stand-in for UnityEngine.UI.Graphic, written for this project (Dinocide scripts on .NET); not Unity's code.
// A UI element on a RectTransform that is drawn with a color (Text, Image): holds the color, which
// CrossFadeColor moves to a target color over a time, frame by frame. Nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        private Color colorHeld = Color.white;

        private Color fadeFrom;

        private Color fadeTo;

        private float fadeDuration;

        private float fadeElapsed;

        private bool fadeIgnoresTimeScale;

        private bool isFading;

        public Color color
        {
            get { return this.colorHeld; }
            set
            {
                this.colorHeld = value;
                this.isFading = false;
            }
        }

        public RectTransform rectTransform
        {
            get { return this.transform as RectTransform; }
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (!useAlpha)
            {
                targetColor.a = this.colorHeld.a;
            }

            if (duration <= 0f)
            {
                this.color = targetColor;
                return;
            }

            this.fadeFrom = this.colorHeld;
            this.fadeTo = targetColor;
            this.fadeDuration = duration;
            this.fadeElapsed = 0f;
            this.fadeIgnoresTimeScale = ignoreTimeScale;
            this.isFading = true;
        }

        private void Update()
        {
            if (!this.isFading)
            {
                return;
            }

            this.fadeElapsed += this.fadeIgnoresTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            var t = Mathf.Clamp01(this.fadeElapsed / this.fadeDuration);
            this.colorHeld = new Color(
                Mathf.Lerp(this.fadeFrom.r, this.fadeTo.r, t),
                Mathf.Lerp(this.fadeFrom.g, this.fadeTo.g, t),
                Mathf.Lerp(this.fadeFrom.b, this.fadeTo.b, t),
                Mathf.Lerp(this.fadeFrom.a, this.fadeTo.a, t));
            this.isFading = t < 1f;
        }
    }
}
