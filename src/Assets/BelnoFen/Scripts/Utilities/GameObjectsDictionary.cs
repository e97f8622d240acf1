/*
 * Name-keyed store of GameObjects offering an existence check, add and count. Add throws on a
 * duplicate or null name, as Dictionary.Add does.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Utilities {
    public class GameObjectsDictionary
    {
        protected Dictionary<string, GameObject> dictionary = new Dictionary<string, GameObject>();
        public bool ItemExists(string itemName)
        {
            return dictionary.ContainsKey(itemName);
        }
        public void Add(string name, GameObject item)
        {
            dictionary.Add(name, item);
        }

        public int Count()
        {
            return dictionary.Count;
        }
    }
}
