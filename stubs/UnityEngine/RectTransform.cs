// Stand-in for UnityEngine.RectTransform, written for this project (Dinocide scripts on .NET); not Unity's code.
// A Transform laid out as a rectangle in its parent's rectangle: anchors, pivot and size give its rect, and the
// anchored position is its local position measured from its anchor point.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);

        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);

        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return this.anchorMinValue; }
            set { this.KeepAnchoredPosition(() => this.anchorMinValue = value); }
        }

        public Vector2 anchorMax
        {
            get { return this.anchorMaxValue; }
            set { this.KeepAnchoredPosition(() => this.anchorMaxValue = value); }
        }

        public Vector2 pivot
        {
            get { return this.pivotValue; }
            set { this.KeepAnchoredPosition(() => this.pivotValue = value); }
        }

        public Vector2 sizeDelta
        {
            get { return this.sizeDeltaValue; }
            set { this.sizeDeltaValue = value; }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                var anchor = this.AnchorPoint();
                var local = this.localPosition;
                return new Vector2(local.x - anchor.x, local.y - anchor.y);
            }

            set
            {
                var anchor = this.AnchorPoint();
                this.localPosition = new Vector3(anchor.x + value.x, anchor.y + value.y, this.localPosition.z);
            }
        }

        public Rect rect
        {
            get
            {
                var parentSize = this.ParentRect().size;
                var width = this.sizeDeltaValue.x + (this.anchorMaxValue.x - this.anchorMinValue.x) * parentSize.x;
                var height = this.sizeDeltaValue.y + (this.anchorMaxValue.y - this.anchorMinValue.y) * parentSize.y;
                return new Rect(-this.pivotValue.x * width, -this.pivotValue.y * height, width, height);
            }
        }

        private Rect ParentRect()
        {
            var parentRectTransform = this.parent as RectTransform;
            return parentRectTransform != null ? parentRectTransform.rect : new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>The point of the parent's rect the anchored position is measured from, in the parent's space.</summary>
        private Vector2 AnchorPoint()
        {
            var parentRect = this.ParentRect();
            var anchorX = this.anchorMinValue.x + (this.anchorMaxValue.x - this.anchorMinValue.x) * this.pivotValue.x;
            var anchorY = this.anchorMinValue.y + (this.anchorMaxValue.y - this.anchorMinValue.y) * this.pivotValue.y;
            return new Vector2(parentRect.x + anchorX * parentRect.width, parentRect.y + anchorY * parentRect.height);
        }

        private void KeepAnchoredPosition(System.Action change)
        {
            var anchored = this.anchoredPosition;
            change();
            this.anchoredPosition = anchored;
        }
    }
}
