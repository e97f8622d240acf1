/*
 * Forces the attached Canvas into pixel-perfect mode and its CanvasScaler into constant pixel size
 * once in Awake. It then re-binds the canvas to the scene's GUI camera on each enable and each
 * time PixelPerfectWatcher raises Updated. The event subscription exists only between OnEnable and
 * OnDisable. Unity runs Awake before the first OnEnable, so the cached components are in place
 * when Refresh first runs.
 */
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.Camera
{
    [RequireComponent(typeof(CanvasScaler))]
    [RequireComponent(typeof(Canvas))]
    public class PixelPerfectCanvas : MonoBehaviour
    {
        private Canvas canvas;

        private CanvasScaler canvasScaler;

        private void Awake()
        {
            this.canvas = this.GetComponent<Canvas>();
            this.canvas.pixelPerfect = true;

            this.canvasScaler = this.GetComponent<CanvasScaler>();
            this.canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
        }

        private void OnDisable()
        {
            PixelPerfectWatcher.Updated -= this.Refresh;
        }

        private void OnEnable()
        {
            PixelPerfectWatcher.Updated += this.Refresh;
            this.Refresh();
        }

        private void Refresh()
        {
            this.canvas.renderMode = RenderMode.ScreenSpaceCamera;
            // The bool test uses Unity's object check, so a destroyed singleton counts as missing;
            // in that case the canvas keeps whatever worldCamera it had before.
            var guiCamera = SceneSingleton<GUICameraSingletone>.Instance;
            if (guiCamera)
            {
                this.canvas.worldCamera = guiCamera.GUICamera;
            }
            else
            {
                Global.Logger.Write(
                    "GUI camera not found. This is maybe not an error if this happens on the logo screen/language selection screen.",
                    LogSeverity.Warning);
            }

            this.canvasScaler.enabled = false;
        }
    }
}
