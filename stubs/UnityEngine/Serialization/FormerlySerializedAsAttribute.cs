// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute, written for this project (Dinocide scripts on .NET);
// not Unity's code. Marks a field with the name it was saved under before; it holds that name.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
            this.oldName = oldName;
        }

        public string oldName { get; private set; }
    }
}
