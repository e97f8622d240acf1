// Stand-in for UnityEngine.HideInInspector, written for this project (Dinocide scripts on .NET); not Unity's code.
// Hides a field in the editor's inspector; a player does nothing with it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
