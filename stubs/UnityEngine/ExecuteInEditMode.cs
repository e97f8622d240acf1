// Stand-in for UnityEngine.ExecuteInEditMode, written for this project (Dinocide scripts on .NET); not Unity's code.
// Runs a behaviour in the editor too; a player does nothing with it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
