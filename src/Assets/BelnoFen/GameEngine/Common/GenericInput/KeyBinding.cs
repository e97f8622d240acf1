/*
 * Holds an action's primary and alternate Unity key, either of which may be null. The file also
 * defines a KeyCode comparer based on the key's integer value, which the input class uses for its
 * held-key set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.BelnoFen.GameEngine.Common.GenericInput
{
    public struct KeyBinding
    {
        public readonly KeyCode? AltKey;

        public readonly KeyCode? Key;

        public KeyBinding(KeyCode? key, KeyCode? altKey)
        {
            this.Key = key;
            this.AltKey = altKey;
        }

        public KeyBinding(KeyCode? key)
        {
            this.Key = key;
            this.AltKey = null;
        }

        /// <summary>
        /// Prefers the primary key and returns null only when both keys are null; PressKey then has
        /// nothing to press.
        /// </summary>
        public KeyCode? GetKey()
        {
            return this.Key ?? this.AltKey;
        }

        /// <summary>
        /// A missing key is shown as --none--; this text appears in the input class's log message
        /// when a default is restored.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "Key: {0}, AltKey: {1}",
                this.Key == null ? "--none--" : this.Key.ToString(),
                this.AltKey == null ? "--none--" : this.AltKey.ToString());
        }
    }

    internal class KeyCodeDefaultComparer : IEqualityComparer<KeyCode>
    {
        public bool Equals(KeyCode x, KeyCode y)
        {
            return x == y;
        }

        public int GetHashCode(KeyCode obj)
        {
            return (int)obj;
        }
    }
}
