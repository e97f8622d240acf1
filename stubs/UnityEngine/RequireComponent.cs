// Stand-in for UnityEngine.RequireComponent, written for this project (Dinocide scripts on .NET); not Unity's code.
// AddComponent adds the required components first. Unity allows it several times on one class.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
            this.Types = new[] { requiredComponent };
        }

        internal Type[] Types { get; private set; }
    }
}
