/*
 * Converts an XmlVector2 to a Unity Vector2, taking 0 for a missing X or Y.
 */
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Primitives;
using UnityEngine;

namespace Assets.BelnoFen.GameEngine.Common.Unity.Extensions
{
    public static class XmlVector2Extensions
    {
        public static Vector2 ToUnityVector2(this XmlVector2 vector)
        {
            return new Vector2(vector.X ?? 0f, vector.Y ?? 0f);
        }
    }
}
