/*
 * Writes fixed camera settings into Global when enabled and whenever ScreenStateWatcher reports a
 * resolution or screen-mode change. It then raises Updated so listeners such as PixelPerfectCanvas
 * reapply them.
 */
using System;
using UnityEngine;
using Assets.BelnoFen.Scripts.Utilities;

namespace Assets.BelnoFen.Scripts.Camera
{
    public class PixelPerfectWatcher : MonoBehaviour
    {
        public static event Action Updated;

        private static void OnUpdated()
        {
            Updated?.Invoke();
        }

        private void OnDisable()
        {
            ScreenStateWatcher.ResolutionOrScreenModeChanged -= this.Refresh;
        }

        private void OnEnable()
        {
            ScreenStateWatcher.ResolutionOrScreenModeChanged += this.Refresh;
            this.Refresh();
        }

        private void Refresh()
        {
            // 400 / 240 is about 1.6667, the same ratio as the rect set on the next line.
            Global.CamerasAspectRatio = 1.6666666f;
            Global.CamerasPixelRect = new Rect(0, 0, 400f, 240f);
            Global.CamerasOrthographicSize = 15f;
            OnUpdated();
        }
    }
}
