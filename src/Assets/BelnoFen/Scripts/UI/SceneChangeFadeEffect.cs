/*
 * Draws a full-screen black overlay and animates its alpha toward transparent or opaque to fade
 * the view around scene changes. Awake builds the overlay canvas and image. Init picks the
 * direction and target. Each Update then moves the alpha by the time since the previous frame. On
 * reaching the target, a fade out removes the overlay and this component, while a fade in leaves
 * the screen black; either way ExecuteOnCompleted then runs once.
 */
using System;
using System.Diagnostics;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class SceneChangeFadeEffect : SceneSingleton<SceneChangeFadeEffect>
    {
        private Canvas canvas;
        private UnityEngine.UI.Image canvasImage;
        private float currentAlpha = 1f; // 0f - no color; 1f - full black
        private int fadeDirection = -1; // -1 to decrease (fade out), 1 to increase (fade in)
        public float FadeDurationSeconds = 0.4f;
        /// <summary>
        /// Only the first Init sets this, so a later Init continues from the current alpha instead
        /// of jumping to a start value.
        /// </summary>
        private bool isInitialized;

        private Stopwatch stopWatch;
        private float targetAlpha;

        /// <summary>
        ///     Executed after the animation is completed.
        /// </summary>
        public Action ExecuteOnCompleted { get; set; }

        public bool IsFadeIn { get; private set; }

        /// <summary>
        /// Must run before the first Update, since stopWatch is created here. The new stopwatch is
        /// left stopped, so the first Update measures zero and only then starts timing.
        /// </summary>
        public void Init(bool isFadeIn)
        {
            stopWatch = new Stopwatch();
            stopWatch.Reset();
            stopWatch.Stop();

            if (!isInitialized)
            {
                isInitialized = true;
                currentAlpha = isFadeIn ? 0f : 1f;
                SetColor();
            }

            targetAlpha = isFadeIn ? 1f : 0f;
            fadeDirection = isFadeIn ? 1 : -1;
            IsFadeIn = isFadeIn;

            Global.Logger.Write((isFadeIn ? "Fade in" : "Fade out") + " started",
                                LogSeverity.Debug);
        }

        private void Awake()
        {
            canvas = gameObject.AddComponent<Canvas>();
            canvasImage = gameObject.AddComponent<UnityEngine.UI.Image>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;

            // below dialog windows
            canvas.sortingOrder = 1000;
        }

        private void SetColor()
        {
            canvasImage.color = new Color(0f, 0f, 0f, currentAlpha);
        }

        private void Update()
        {
            // converting elapsed time into the seconds
            var elapsedSeconds = (float)stopWatch.Elapsed.TotalSeconds;
            if (elapsedSeconds > UnitConstants.FrameDurationAt60Fps)
            {
                // avoid jumping YUGE distances every frame
                elapsedSeconds = UnitConstants.FrameDurationAt60Fps;
            }

            // Restarting every frame makes Elapsed the time since the previous Update.
            stopWatch.Reset();
            stopWatch.Start();

            // With FadeDurationSeconds 0.4 and a 0.01 s step, alpha moves by 0.025 toward the
            // target.
            currentAlpha += fadeDirection * elapsedSeconds / FadeDurationSeconds;
            currentAlpha = Mathf.Clamp01(currentAlpha);
            SetColor();

            // Being within 0.01 of the target counts as done; clamping keeps the alpha inside 0..1
            // so the target is reachable.
            if (Mathf.Abs(currentAlpha - targetAlpha) > 0.01f)
            {
                return;
            }

            Global.Logger.Write((IsFadeIn ? "Fade in" : "Fade out") + " completed",
                                LogSeverity.Debug);

            if (!IsFadeIn)
            {
                Global.Logger.Write("Destroying fade effect component",
                                    LogSeverity.Debug);

                stopWatch.Stop();
                Destroy(canvas);
                Destroy(canvasImage);
                enabled = false;
                Destroy(this);
            }

            // Destroy is deferred to the end of the frame, so the callback still runs after a fade
            // out; clearing it makes it fire only once.
            if (ExecuteOnCompleted != null)
            {
                ExecuteOnCompleted();
                ExecuteOnCompleted = null;
            }
        }
    }
}
