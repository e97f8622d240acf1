/*
 * Shows a short-lived screenshot notice: Show spawns the prefab held by ControlsPrefabs, and the
 * spawned object removes itself 1.5 seconds after its Start. Being a SceneSingleton lets
 * ScreenshotWatcher find and remove a notice still on screen.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using Object = UnityEngine.Object;
// ReSharper disable CheckNamespace

namespace Assets.BelnoFen.Scripts.Helpers
{
    public class ScreenshotCapturedMessage : SceneSingleton<ScreenshotCapturedMessage>
    {
        public static void Show()
        {
            Object.Instantiate(SceneSingleton<ControlsPrefabs>.Instance.ScreenshotCapturedMessagePrefab);
        }

        private void Start()
        {
            Destroy(gameObject, 1.5f); // destroy in 1.5 seconds
        }
    }
}
