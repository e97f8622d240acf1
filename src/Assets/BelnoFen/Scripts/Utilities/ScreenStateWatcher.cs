using System;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Utilities;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
    public class ScreenStateWatcher: SceneSingleton<ScreenStateWatcher>
    {
        /// <summary>
        /// Last known screen height.
        /// </summary>
        private int lastScreenHeight;

        /// <summary>
        /// Fullscreen state of the screen - true if fullscreen, false otherwise.
        /// </summary>
        private bool lastScreenIsFullscreen;

        /// <summary>
        /// Last known screen width.
        /// </summary>
        private int lastScreenWidth;

        /// <summary>
        /// Triggered when the screen resolution or screen mode is changed.
        /// </summary>
        public static event Action ResolutionOrScreenModeChanged;

        /// <summary>
        /// Handles screen resolution changed events.
        /// </summary>
        public void OnResolutionOrScreenModeChanged()
        {
            this.lastScreenWidth = Screen.width;
            this.lastScreenHeight = Screen.height;
            this.lastScreenIsFullscreen = Screen.fullScreen;
            Global.Logger.Write(
                string.Format(
                    "OnResolutionOrScreenModeChanged: {0}x{1} ({2})",
                    this.lastScreenWidth,
                    this.lastScreenHeight,
                    this.lastScreenIsFullscreen ? "fullscreen" : "windowed"));

            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // handler unsubscribes in between.
            Action tempEvent = ResolutionOrScreenModeChanged;
            if (tempEvent != null)
            {
                tempEvent();
            }
        }

        /// <summary>
        /// Initializes the <see cref="ScreenStateWatcher"/> instance.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            // Checks at once rather than waiting a frame. The stored size starts at 0x0, so the
            // first check reports a change.
            this.Update();
        }

        /// <summary>
        /// Update is called once per frame.
        /// </summary>
        private void Update()
        {
            bool isFullscreen = Screen.fullScreen;
            // A fullscreen toggle goes through VideoSettingsManager, which saves the mode and
            // reapplies the resolution. The size check is left for a later frame.
            if (isFullscreen != this.lastScreenIsFullscreen)
            {
                VideoSettingsManager.ScreenMode = isFullscreen
                                                      ? GameScreenMode.Fullscreen
                                                      : GameScreenMode.Windowed;
                this.lastScreenIsFullscreen = isFullscreen;
                return;
            }

            int screenWidth = Screen.width;
            int screenHeight = Screen.height;
            // Same size and same mode, so there is nothing to report.
            if (screenWidth == this.lastScreenWidth && screenHeight == this.lastScreenHeight)
            {
                return;
            }

            this.lastScreenWidth = screenWidth;
            this.lastScreenHeight = screenHeight;
            // OnResolutionOrScreenModeChanged reads Screen again and overwrites these same fields.
            this.lastScreenIsFullscreen = isFullscreen;

            this.OnResolutionOrScreenModeChanged();
        }
    }
}
