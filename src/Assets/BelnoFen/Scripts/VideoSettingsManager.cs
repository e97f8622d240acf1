/*
 * Holds the render and screen modes, read lazily from the config and written back on change.
 * Setting ScreenMode saves it and calls RefreshResolution, which applies a fullscreen or windowed
 * resolution and then notifies ScreenStateWatcher. The watcher's own Update sets ScreenMode when
 * the fullscreen state changes, so a toggle made outside the menus flows back here.
 */
using System;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts
{
	public static class VideoSettingsManager
	{
		private static GameRenderMode? renderMode;

		private static GameScreenMode? screenMode;

		public static GameRenderMode RenderMode
		{
			get
			{
				if (!renderMode.HasValue)
				{
					renderMode = Global.Config.GetEnum<GameRenderMode>(Enums.Config.VideoSetting.RenderMode);
				}

				return renderMode.Value;
			}
			set
			{
				// Assigning the cached value again returns early, so the config is saved and the
				// watcher notified only on a real change.
				if (renderMode == value && renderMode.HasValue)
				{
					// no changes
					return;
				}

				renderMode = value;
				Global.Config.SetSetting(Enums.Config.VideoSetting.RenderMode, value);
				Global.Config.SaveSettings();
				ScreenStateWatcher instance = SceneSingleton<ScreenStateWatcher>.Instance;
				if (instance != null)
				{
					instance.OnResolutionOrScreenModeChanged();
				}
			}
		}

		public static GameScreenMode ScreenMode
		{
			get
			{
				if (!screenMode.HasValue)
				{
					screenMode = Global.Config.GetEnum<GameScreenMode>(Enums.Config.VideoSetting.ScreenMode);
				}

				return screenMode.Value;
			}
			set
			{
				if (screenMode == value && screenMode.HasValue)
				{
					// no changes
					return;
				}

				screenMode = value;
				Global.Config.SetSetting(Enums.Config.VideoSetting.ScreenMode, value);
				Global.Config.SaveSettings();

			    RefreshResolution();
			}
		}

		public static void RefreshResolution()
		{
            // In the editor the resolution is left alone and the watcher gets no notification.
            if (Application.isEditor)
            {
                return;
            }

			bool isFullscreen = ScreenMode == GameScreenMode.Fullscreen;

			var resolutions = Screen.resolutions;
			var lastResolution = resolutions.LastOrDefault();
			if (isFullscreen)
			{
				// fullscreen: use the largest available resolution
				SwitchToScreenMode(lastResolution.width, lastResolution.height, isFullscreen: true);
			}
			else
			{
				// windowed: set proper window size
				Screen.fullScreen = false;

				// set default render mode
				RenderMode = GameRenderMode.Normal;
				// The RenderMode setter saves only when the mode changes; these lines save Normal
				// even when it was already set.
				Global.Config.SetSetting(Enums.Config.VideoSetting.RenderMode, GameRenderMode.Normal);
				Global.Config.SaveSettings();

				// Scale to suit pixel ratio for every monitor
				int idealWidth = lastResolution.width;
				int idealHeight = lastResolution.height;

				var baseWidth = 400;
				var baseHeight = 240;

				var scaleX = idealWidth / baseWidth;
				var scaleY = idealHeight / baseHeight;

				// The window is the largest integer multiple of 400x240 that fits the last listed
				// resolution. For example, 1920x1080 gives scales 4 and 4 (1080/240 truncates), so
				// the window is 1600x960. A resolution under 400x240 on either axis still gets
				// factor 1.
				int factor = Math.Min(scaleX, scaleY);
				factor = Math.Max(1, factor);

				idealWidth = factor * baseWidth;
				idealHeight = factor * baseHeight;

				SwitchToScreenMode(idealWidth, idealHeight, isFullscreen: false);
			}

			ScreenStateWatcher instance = ScreenStateWatcher.Instance;
			if (instance != null)
			{
				instance.OnResolutionOrScreenModeChanged();
			}
		}

		private static void SwitchToScreenMode(int width, int height, bool isFullscreen)
		{
			Screen.SetResolution(width, height, isFullscreen);
			Global.Logger.Write(
				string.Format(
					"Switching to resolution: {0}x{1} ({2})",
					width,
					height,
					isFullscreen ? "fullscreen" : "windowed"));
		}
	}
}
