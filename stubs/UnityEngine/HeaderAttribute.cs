// Stand-in for UnityEngine.HeaderAttribute, written for this project (Dinocide scripts on .NET); not Unity's code.
// Lays out the editor's inspector; a player does nothing with it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
