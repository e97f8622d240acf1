/*
 * Keeps the focused element visible in a vertical ScrollRect. Update watches FocusManager's
 * selection. When focus moves to an element whose scroll controller lookup yields this instance,
 * Update restarts a coroutine. The coroutine measures the element in content space and compares it
 * with the visible window. When the element lies outside, it snaps the content to the start of the
 * page of VisibleRowsCount rows that contains it. The page math assumes every row is as tall as
 * the focused element.
 */
using System;
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.Extensions;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using static Assets.BelnoFen.Scripts.Global;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollViewAutoScrollToFocused : MonoBehaviour
{
    public int VisibleRowsCount;

    private GameObject lastFocusedObject;

    private ScrollRect scrollRect;


    /// <summary>
    /// Converts the child's local points (0,0) and (width,height) to world space and then into the
    /// parent's space. It negates the y of the first point, so the result's y grows as the element
    /// sits further down.
    /// </summary>
    private static Rect CalculateRectRelatedToParent(RectTransform childTransform, RectTransform parentTransform)
    {
        var corners0 = childTransform.TransformPoint(0, 0, 0);
        var corners2 = childTransform.TransformPoint(childTransform.rect.size.x, childTransform.rect.size.y, 0);

        var p0 = parentTransform.InverseTransformPoint(corners0);
        var p2 = parentTransform.InverseTransformPoint(corners2);

        return new Rect(new Vector2(p0.x, -1 * p0.y), p2 - p0);
    }

    private void Awake()
    {
        // The page math divides by this count, so a value of zero or less is rejected in Awake.
        if (this.VisibleRowsCount <= 0)
        {
            throw new Exception($"Rows count not set for {this}");
        }

        this.scrollRect = this.GetComponent<ScrollRect>();
    }

    /// <summary>
    /// The position is the content's anchored position, meaning how far it has scrolled. The size
    /// is the ScrollRect's own rect, so the result is the visible window in content coordinates.
    /// </summary>
    private Rect CalculateViewport()
    {
        var rectTransform = this.scrollRect.GetComponent<RectTransform>();
        var viewportRect = rectTransform.rect;


        var viewportRectTransform = this.scrollRect.content;

        var viewportAnchoredPosition = viewportRectTransform.anchoredPosition;

        return new Rect(
            viewportAnchoredPosition,
            viewportRect.size
            );
    }

    private bool IsRectInsideByYAxis(Rect who, Rect container)
    {
        return who.yMin >= container.yMin
               && who.yMax <= container.yMax;
    }

    private IEnumerator ScrollToFocused()
    {
        // The first scroll waits one frame before measuring; later scrolls measure at once.
        if (this.isFirstTimeScrolling)
        {
            this.isFirstTimeScrolling = false;
            yield return null;
        }

        var focusedObject = this.lastFocusedObject;

        var viewportRect = this.CalculateViewport();

        var focusedRectTransform = focusedObject.GetComponent<RectTransform>();


        var focusedRect = CalculateRectRelatedToParent(
            focusedRectTransform,
            this.scrollRect.content);

        // Already fully visible vertically, so nothing moves.
        if (this.IsRectInsideByYAxis(focusedRect, viewportRect)) yield break;

        // Example: with a row height of 30, yMin 210 and 5 visible rows, the row index is 7.
        // Dividing by 5 gives 1.4, which truncates to page 1, so targetY is 1 × 5 × 30 = 150.
        var rowIndex = focusedRect.yMin / focusedRect.size.y;
        rowIndex /= this.VisibleRowsCount;
        var targetY = (int)rowIndex * this.VisibleRowsCount * focusedRect.size.y;

        var contentSize = this.scrollRect.content.rect.size;
        // Example: with targetY 150 and a content height of 600, the proportion is (600 − 150) /
        // 600 = 0.75.
        var scrollProportion = (contentSize.y - targetY) / contentSize.y;

        Assets.BelnoFen.Scripts.Global.Logger.Write($"TargetY: {targetY}. Content height: {contentSize.y}. Scroll proportion: {scrollProportion}");


        // Sets the scrollbar first, then places the content directly at targetY, so the final
        // position comes from targetY.
        this.scrollRect.verticalScrollbar.value = scrollProportion;
        this.scrollRect.content.anchoredPosition =
            new Vector3(
                this.scrollRect.content.anchoredPosition.x,
                targetY);
    }

    private bool isFirstTimeScrolling = true;

    private void Update()
    {
        var currentFocusedObject = SceneSingleton<FocusManager>.Instance.SelectedObject;

        // Only a change of focus triggers scrolling.
        if (currentFocusedObject == this.lastFocusedObject) return;
        this.lastFocusedObject = currentFocusedObject;

        // Another controller, for example on a nested scroll view, handles elements it owns, and
        // this one ignores them.
        var foundScrollController = currentFocusedObject.transform.FindParentComponentRecursive<ScrollViewAutoScrollToFocused>();
        if (foundScrollController != this) return;

        // Stops any scroll still in progress so that only the newest focus is handled.
        this.StopAllCoroutines();
        this.StartCoroutine(this.ScrollToFocused());
    }
}
