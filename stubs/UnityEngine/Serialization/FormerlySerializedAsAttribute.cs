// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute, written for this project (Dinocide scripts on .NET);
// not Unity's code. src/ imports the namespace but marks no field with it, so the attribute holds nothing.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
