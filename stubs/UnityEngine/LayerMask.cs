// Stand-in for UnityEngine.LayerMask, written for this project (Dinocide scripts on .NET); not Unity's code.
// A set of layers as bits of an int: bit n set = layer n included.
using System;

namespace UnityEngine
{
    public struct LayerMask : IEquatable<LayerMask>
    {
        private int mask;

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            var layerMask = default(LayerMask);
            layerMask.mask = intVal;
            return layerMask;
        }

        public bool Equals(LayerMask other)
        {
            return this.mask == other.mask;
        }

        public override bool Equals(object obj)
        {
            return obj is LayerMask other && this.Equals(other);
        }

        public override int GetHashCode()
        {
            return this.mask;
        }
    }
}
