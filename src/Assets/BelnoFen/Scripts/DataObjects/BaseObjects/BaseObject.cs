/*
 * Root item type with a public Name and a Price that is 0 unless overridden.
 */
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.BaseObjects
{
    [Serializable]
    public class BaseObject
    {
        public string Name;
        public virtual int Price => 0;
    }
}
