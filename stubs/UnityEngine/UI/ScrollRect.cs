// Stand-in for UnityEngine.UI.ScrollRect, written for this project (Dinocide scripts on .NET); not Unity's code.
// A vertical scroll view: the content rectangle is moved inside the view's rectangle by the normalized position
// (1 = top, 0 = bottom), kept in step with the vertical scrollbar, whose size shows the visible part.
namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's ScrollRect, this stub scrolls only vertically and has no dragging, wheel
    /// scrolling, inertia or elasticity. The view is always its own RectTransform, and it has no
    /// viewport property. The position is read from content.anchoredPosition.y, measured down from
    /// where the content's top sits at the view's top.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        private Scrollbar verticalScrollbarHeld;

        private float normalizedPositionHeld = 1f;

        public RectTransform content { get; set; }

        public Scrollbar verticalScrollbar
        {
            get { return this.verticalScrollbarHeld; }
            set
            {
                if (this.verticalScrollbarHeld != null)
                {
                    this.verticalScrollbarHeld.onValueChanged.RemoveListener(this.OnScrollbarValueChanged);
                }

                this.verticalScrollbarHeld = value;
                if (value != null)
                {
                    value.onValueChanged.AddListener(this.OnScrollbarValueChanged);
                    value.value = this.verticalNormalizedPosition;
                }
            }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                var hiddenHeight = this.HiddenHeight();
                if (hiddenHeight <= 0f)
                {
                    return this.normalizedPositionHeld;
                }

                return Mathf.Clamp01(1f - this.content.anchoredPosition.y / hiddenHeight);
            }

            set
            {
                this.MoveContent(value);
                if (this.verticalScrollbarHeld != null)
                {
                    this.verticalScrollbarHeld.value = value;
                }
            }
        }

        private float HiddenHeight()
        {
            var view = this.transform as RectTransform;
            if (this.content == null || view == null)
            {
                return 0f;
            }

            return this.content.rect.height - view.rect.height;
        }

        private void MoveContent(float normalizedPosition)
        {
            this.normalizedPositionHeld = Mathf.Clamp01(normalizedPosition);
            var hiddenHeight = this.HiddenHeight();
            if (hiddenHeight <= 0f)
            {
                return;
            }

            var position = this.content.anchoredPosition;
            this.content.anchoredPosition = new Vector2(position.x, (1f - this.normalizedPositionHeld) * hiddenHeight);
        }

        private void OnScrollbarValueChanged(float value)
        {
            this.MoveContent(value);
        }

        private void OnEnable()
        {
            // a clone holds its scrollbar but not the listening: take it up again
            this.verticalScrollbar = this.verticalScrollbarHeld;
        }

        private void LateUpdate()
        {
            var view = this.transform as RectTransform;
            if (this.verticalScrollbarHeld == null || this.content == null || view == null)
            {
                return;
            }

            var contentHeight = this.content.rect.height;
            this.verticalScrollbarHeld.size = contentHeight > 0f ? Mathf.Clamp01(view.rect.height / contentHeight) : 1f;
        }
    }
}
