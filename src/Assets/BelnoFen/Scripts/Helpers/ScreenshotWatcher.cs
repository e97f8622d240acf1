/*
 * Watches for the screenshot key after each frame's updates, saves a PNG into the screenshots
 * folder and shows a confirmation notice. A notice still on screen from an earlier shot is
 * destroyed first and the capture waits for a later frame, keeping the notice out of the image.
 */
using System;
using System.IO;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Input;
using UnityEngine;
using Object = UnityEngine.Object;

// ReSharper disable CheckNamespace

namespace Assets.BelnoFen.Scripts.Helpers
{
    public class ScreenshotWatcher : MonoBehaviour
    {
        private bool isAwaitingScreenshot;

        private void LateUpdate()
        {
            if (!GameInput.IsGameKeyDown(GameKey.Screenshot, true) && (!isAwaitingScreenshot))
            {
                return;
            }

            // trying to make the screenshot is in the previous frame, need to wait
            if (SceneSingleton<ScreenshotCapturedMessage>.Instance != null)
            {
                // isAwaitingScreenshot keeps the request alive across frames after the key is
                // released, and it makes sure Destroy is requested only once.
                if (!isAwaitingScreenshot)
                {
                    isAwaitingScreenshot = true;
                    Object.Destroy(SceneSingleton<ScreenshotCapturedMessage>.Instance.gameObject);
                }

                return;
            }

            var directory = PathHelper.ScreenshotsFolder;
            FileHelper.CreateDirectoryIfNotExists(directory);

            var dateTime = DateTime.Now.ToString("yyyy-MMM-dd_HH-mm-ss");

            // The name is folder, separator, a fixed prefix, _Screenshot_, the timestamp and .png.
            var fileName = string.Format("{0}{1}{2}_Screenshot_{3}.{4}",
                directory, Path.DirectorySeparatorChar, "Dinocide", dateTime, "png");
            Application.CaptureScreenshot(fileName);

            Global.Logger.Write("Screenshot captured: " + fileName);
            isAwaitingScreenshot = false;
            ScreenshotCapturedMessage.Show();
        }
    }
}
