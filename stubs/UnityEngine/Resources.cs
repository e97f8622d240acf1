// Stand-in for UnityEngine.Resources, written for this project (Dinocide scripts on .NET); not Unity's code.
// Assets are engine data: Load/LoadAll answer with what the host or a test registered under a path
// ("Fonts/Arial", "Prefabs/Mounts/Raptor"...). A component type finds that component on a registered GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly List<KeyValuePair<string, Object>> Assets = new List<KeyValuePair<string, Object>>();

        /// <summary>
        /// Makes an asset loadable under a path (without extension, '/' separated), as a Resources folder holds it.
        /// A GameObject registered so becomes a prefab: it leaves the scene and only its clones live in it.
        /// An asset of the same type registered again under the same path replaces the one before.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            (asset as GameObject)?.MarkAsAsset();
            Assets.RemoveAll(a => a.Key == Normalize(path) && a.Value.GetType() == asset.GetType());
            Assets.Add(new KeyValuePair<string, Object>(Normalize(path), asset));
        }

        public static T Load<T>(string path)
            where T : Object
        {
            var normalized = Normalize(path);
            return Assets.Where(a => a.Key == normalized).Select(a => As<T>(a.Value)).FirstOrDefault(a => a != null);
        }

        public static T[] LoadAll<T>(string path)
            where T : Object
        {
            var folder = Normalize(path);
            return Assets.Where(a => IsInFolder(a.Key, folder))
                         .Select(a => As<T>(a.Value))
                         .Where(a => a != null)
                         .ToArray();
        }

        private static bool IsInFolder(string assetPath, string folder)
        {
            return folder.Length == 0 || assetPath == folder
                   || assetPath.StartsWith(folder + "/", StringComparison.Ordinal);
        }

        private static T As<T>(Object asset)
            where T : Object
        {
            if (asset == null)
            {
                return null;
            }

            if (asset is T found)
            {
                return found;
            }

            var gameObject = asset as GameObject;
            return gameObject != null && typeof(Component).IsAssignableFrom(typeof(T))
                       ? (T)(Object)gameObject.GetComponent(typeof(T))
                       : null;
        }

        private static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').Trim('/');
        }
    }
}
