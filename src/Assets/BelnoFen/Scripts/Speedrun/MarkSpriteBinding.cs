/*
 * Serializable pairing of a mark string with a sprite, editable in the inspector.
 */
using System;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Speedrun
{
    [Serializable]
    public struct MarkSpriteBinding
    {
        public string Mark;

        public Sprite Sprite;
    }
}
