/*
 * Builds absolute paths for the game's folders: the executable directory, the per-user dynamic
 * data root with its mods, config and screenshots locations, and static data. Per-user roots are
 * chosen through OSHelper and may start with '~', so paths are finished by
 * GetFullPathCrossplatform. On Unix and Mac that method expands the tilde from HOME and turns
 * backslashes into slashes, then resolves the result with Path.GetFullPath. The dynamic and static
 * data roots themselves are read from Global.
 */
namespace Assets.BelnoFen.GameEngine.Common.Helpers
{
    using System;
    using System.IO;

    using Assets.BelnoFen.Scripts;

    public static class PathHelper
    {
        private const string DefaultScreenshotsFolderName = "Screenshots";

        public static string CurrentDirectory
        {
            get
            {
                var path = AppDomain.CurrentDomain.BaseDirectory;
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.CurrentDirectory;
                }

                return GetFullPathCrossplatform(path);
            }
        }

        public static string DefaultBaseDynamicDataPath
        {
            get
            {
                string path;
                if (OSHelper.IsMacOSX)
                {
                    // These tilde paths are left unexpanded here; GeneratePathToDynamicData
                    // expands them through GetFullPathCrossplatform.
                    path = "~/Library/Application Support";
                }
                else if (OSHelper.IsUnix)
                {
                    path = "~/.config";
                }
                else
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                return path;
            }
        }

        public static string DefaultBaseDynamicDataPathOld
        {
            get
            {
                if (OSHelper.IsWindows)
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                }

                var homePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Documents is appended only when the personal folder does not already end in it,
                // e.g. /home/u becomes /home/u/Documents while /Users/u/Documents is kept.
                if (!homePath.EndsWith("Documents"))
                {
                    homePath = Path.Combine(homePath, "Documents");
                }

                return homePath;
            }
        }

        public static string ModsConfigFilePath
        {
            get
            {
                return GetAbsolutePathAtDynamicData("ModsConfig.xml");
            }
        }

        public static string ModsFolderAbsolutePath
        {
            get
            {
                // On Windows this turns any '/' into '\'; on Unix and Mac both separators are '/',
                // so nothing changes.
                return
                    GetAbsolutePathAtDynamicData("Mods")
                        .Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }
        }

        public static string ScreenshotsFolder
        {
            get
            {
                if (OSHelper.IsWindows)
                {
                    return GetAbsolutePathAtDynamicData(DefaultScreenshotsFolderName);
                }

                // Outside Windows, screenshots go to a subfolder of the user's Pictures folder
                // when that exists. A missing Pictures folder, or any failure while creating the
                // subfolder, falls back to Screenshots under dynamic data, which is returned
                // without being created here.
                var pictures = "~/Pictures";
                pictures = GetFullPathCrossplatform(pictures);

                try
                {
                    if (!Directory.Exists(pictures))
                    {
                        // if pictures folder doesn't exist use local folder
                        return GetAbsolutePathAtDynamicData(DefaultScreenshotsFolderName);
                    }

                    // define sub folder in pictures folder
                    pictures = Path.Combine(pictures, "Dinocide Screenshots");
                    FileHelper.CreateDirectoryIfNotExists(pictures);

                    return pictures;
                }
                catch (Exception ex)
                {
                    Global.Logger.LogException(ex, "Cannot create screenshots directory at: " + pictures);
                    return GetAbsolutePathAtDynamicData(DefaultScreenshotsFolderName);
                }
            }
        }

        public static string GeneratePathToDynamicData()
        {
            // With HOME=/home/u on Unix the result is /home/u/.config followed by two fixed
            // subfolder names.
            return
                Path.Combine(
                    GetFullPathCrossplatform(DefaultBaseDynamicDataPath),
                    Path.Combine("BelnoFenStudio", "Dinocide"));
        }

        public static string GeneratePathToDynamicDataOld()
        {
            return
                Path.Combine(
                    GetFullPathCrossplatform(DefaultBaseDynamicDataPathOld),
                    Path.Combine("BelnoFenStudio", "Dinocide"));
        }

        public static string GetAbsolutePathAtCurrentDirectory(string localPath)
        {
            return GetFullPathCrossplatform(Path.Combine(CurrentDirectory, localPath));
        }

        public static string GetAbsolutePathAtDynamicData(string localPath)
        {
            // Path.Combine returns localPath alone when it is rooted, so an absolute argument
            // bypasses the data root.
            return GetFullPathCrossplatform(Path.Combine(Global.DataPathDynamicAbsolute, localPath));
        }

        public static string GetAbsolutePathAtStaticData(string localPath)
        {
            return GetFullPathCrossplatform(Path.Combine(Global.DataPathStaticAbsolute, localPath));
        }

        public static string GetFullPathCrossplatform(string path)
        {
            if (OSHelper.IsUnixOrMacOSX)
            {
                // see http://stackoverflow.com/a/5059106
                if (path.StartsWith("~"))
                {
                    // Only a leading '~' is replaced, e.g. ~/Pictures with HOME=/home/u becomes
                    // /home/u/Pictures; backslashes are then turned into '/' so Windows-style
                    // separators still resolve.
                    path = Environment.GetEnvironmentVariable("HOME") + path.Substring(1);
                }

                path = path.Replace('\\', '/');
            }

            // Relative paths resolve against the process working directory, and '.' and '..'
            // segments are collapsed.
            return Path.GetFullPath(path);
        }
    }
}
