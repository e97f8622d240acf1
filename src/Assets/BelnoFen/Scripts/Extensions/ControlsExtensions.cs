/*
 * Extension helpers for Unity UI controls: a focus check through FocusManager and a minimum-step
 * scroll.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.Extensions
{
    public static class ControlsExtensions
    {
        public static bool IsFocused(this Selectable control)
        {
            return SceneSingleton<FocusManager>.Instance.SelectedObject == control.gameObject;
        }

        [Obsolete("To scroll area, use AtomicScrollbar ScrollUp()/ScrollDown() methods")]
        public static void Scroll(this ScrollRect control, float speed)
        {
            // The step is speed over content height, raised to at least 0.06 with its sign kept:
            // 30 over height 1000 gives 0.03, so 0.06 is used; speed 0 stays 0.
            var movement = speed / control.content.rect.height;

            if (Math.Abs(movement) < 0.06f)
            {
                movement = 0.06f*Math.Sign(movement);
            }

            control.verticalScrollbar.value += movement;
        }
    }
}
