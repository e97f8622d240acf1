// Stand-in for UnityEngine.HideFlags, written for this project (Dinocide scripts on .NET); not Unity's code.
// An object whose flags hold DontSave survives scene loads.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        DontSave = 52,
        HideAndDontSave = 61
    }
}
