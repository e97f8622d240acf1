// Stand-in for UnityEngine.SpaceAttribute, written for this project (Dinocide scripts on .NET); not Unity's code.
// Lays out the editor's inspector; a player does nothing with it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}
