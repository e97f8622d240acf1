/*
 * Orders GameObjects by name through string.CompareTo, which compares using the current culture;
 * one shared instance is exposed as Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities
{
    public class GameObjectComparer : IComparer<GameObject>
    {
        public static readonly GameObjectComparer Instance = new GameObjectComparer();

        public int Compare(GameObject x, GameObject y)
        {
            return x.name.CompareTo(y.name);
        }
    }
}
