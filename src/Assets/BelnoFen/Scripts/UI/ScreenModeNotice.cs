/*
 * Shows a notice naming the current screen mode and render mode, then fades it in, holds it and
 * fades it out. Awake fills the text from localized strings chosen by VideoSettingsManager's
 * current modes. DisplayCoroutine, when run as a coroutine by its caller, animates the required
 * CanvasGroup's alpha. One cycle takes about 0.75 s to fade in, 2 s on screen and 0.5 s to fade
 * out.
 */
using System;
using System.Collections;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI
{
    /// <summary>
    /// Guarantees the CanvasGroup that Awake fetches and DisplayCoroutine animates.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class ScreenModeNotice : MonoBehaviour
    {
        public const float FadeInDurationSeconds = 0.75f;

        public const float FadeOutDurationSeconds = 0.5f;

        public const float ShowSeconds = 2f;

        public Text TextControl;

        private CanvasGroup canvasGroup;

        public IEnumerator DisplayCoroutine()
        {
            // Speeds are alpha per second. Fading in, 1 / 0.75 gives about 1.33, so with a 1/60 s
            // frame alpha grows by about 0.022 and reaches 1 after roughly 45 frames.
            const float fadeInSpeed = 1f / FadeInDurationSeconds;
            const float fadeOutSpeed = 1f / FadeOutDurationSeconds;

            float alpha = 0f;

            // reset alpha to 0
            canvasGroup.alpha = alpha;

            // fading in phase
            do
            {
                yield return Wait.ForEndOfFrame;
                alpha += Time.deltaTime * fadeInSpeed;
                // Clamping lets the loop end exactly at full opacity instead of overshooting.
                if (alpha > 1)
                {
                    alpha = 1;
                }

                canvasGroup.alpha = alpha;
            } while (alpha < 1);

            // showing phase
            yield return new WaitForSeconds(ShowSeconds);

            // fading out phase
            do
            {
                yield return Wait.ForEndOfFrame;
                alpha -= Time.deltaTime * fadeOutSpeed;
                // The same clamp at zero makes the notice end fully transparent and stops the
                // loop.
                if (alpha < 0)
                {
                    alpha = 0;
                }

                canvasGroup.alpha = alpha;
            } while (alpha > 0);
        }

        private void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            // TextControl must be assigned before Awake. The template receives the ScreenMode and
            // RenderMode values by name from the anonymous object.
            TextControl.text =
                Localizer.Format(UILocalizationKeys.ScreenModeNotice_Text,
                                 new { ScreenMode = Localizer.Get(GetScreenModeKey(VideoSettingsManager.ScreenMode)),
                                       RenderMode = Localizer.Get(GetRenderModeKey(VideoSettingsManager.RenderMode)) });
        }

        private UILocalizationKeys GetRenderModeKey(GameRenderMode renderMode)
        {
            switch (renderMode)
            {
                case GameRenderMode.Normal:
                    return UILocalizationKeys.ScreenModeNotice_RenderMode_Normal;
                case GameRenderMode.Stretched:
                    return UILocalizationKeys.ScreenModeNotice_RenderMode_Stretched;
                case GameRenderMode.Blurred:
                    return UILocalizationKeys.ScreenModeNotice_RenderMode_Blurred;
                // An unlisted render mode throws, and that throw happens inside Awake.
                default:
                    throw new ArgumentOutOfRangeException("renderMode", renderMode, null);
            }
        }

        private UILocalizationKeys GetScreenModeKey(GameScreenMode screenMode)
        {
            switch (screenMode)
            {
                case GameScreenMode.Fullscreen:
                    return UILocalizationKeys.ScreenModeNotice_ScreenMode_Fullscreen;
                case GameScreenMode.Windowed:
                    return UILocalizationKeys.ScreenModeNotice_ScreenMode_Windowed;
                default:
                    throw new ArgumentOutOfRangeException("screenMode", screenMode, null);
            }
        }
    }
}
