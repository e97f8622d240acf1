namespace Assets.BelnoFen.GameEngine.Common.Unity.Extensions
{
    using UnityEngine;

    /// <summary>
    /// Searches of the transform hierarchy.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary>
        /// Finds a descendant (child, grandchild...) by name, depth first; null when there is none.
        /// </summary>
        public static Transform FindChildRecursive(this Transform transform, string name)
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }

                var found = child.FindChildRecursive(name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the component on the transform's object or on the nearest of its parents; null when there is none.
        /// </summary>
        public static T FindParentComponentRecursive<T>(this Transform transform)
            where T : Component
        {
            for (var current = transform; current != null; current = current.parent)
            {
                var component = current.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }

            return null;
        }
    }
}
