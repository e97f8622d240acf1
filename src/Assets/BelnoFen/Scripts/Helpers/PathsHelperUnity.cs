/*
 * Picks the folder holding static game data for the running platform: the Unity data path on the
 * macOS editor and player, and the process's current directory on the Windows editor and player
 * and on the Linux player.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.BelnoFen.Scripts.Helpers
{
    public static class PathsHelperUnity
    {
        public static string GetStaticDataPathForCurrentPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    return Application.dataPath;

                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return PathHelper.CurrentDirectory;

                case RuntimePlatform.LinuxPlayer:
                    return PathHelper.CurrentDirectory;

                default:
                    // Any other platform, including the Linux editor, throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
