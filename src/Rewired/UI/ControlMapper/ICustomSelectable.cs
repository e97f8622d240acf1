/*
 * Selectable contract adding a cancel event, a disabled-highlight sprite, color and trigger, and
 * per-direction auto-navigation flags.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Rewired.UI.ControlMapper
{
    public interface ICustomSelectable : ICancelHandler
    {
        /// <summary>
        /// Implementers also supply ICancelHandler.OnCancel, which the EventSystem calls on cancel
        /// input while the object is selected.
        /// </summary>
        event UnityAction CancelEvent;

        Sprite disabledHighlightedSprite { get; set; }
        Color disabledHighlightedColor { get; set; }
        string disabledHighlightedTrigger { get; set; }

        bool autoNavUp { get; set; }
        bool autoNavDown { get; set; }
        bool autoNavLeft { get; set; }
        bool autoNavRight { get; set; }
    }
}
