/*
 * Searches a transform hierarchy: downward through descendants by name, or upward through the
 * parent chain for a component.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Extensions
{
    using UnityEngine;

    public static class TransformExtensions
    {
        /// <summary>
        /// Depth-first search: each child is checked before its own descendants, then the next
        /// sibling. The first match wins, the starting transform itself is never compared, and null
        /// means no match.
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
        /// Checks the transform itself first, then each parent up to the root. Returns null when
        /// none of them has the component.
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
