// Stand-in for UnityEngine.SerializeField, written for this project (Dinocide scripts on .NET); not Unity's code.
// Marks a private field that Instantiate copies like a public one.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
