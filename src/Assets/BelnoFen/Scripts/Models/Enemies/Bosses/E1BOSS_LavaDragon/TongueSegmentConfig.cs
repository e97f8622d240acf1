/*
 * Serializable settings for one tongue segment: radius, sprite and count coefficient, editable in
 * Unity's inspector.
 */
using System;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.E1BOSS_LavaDragon
{
    [Serializable]
    public struct TongueSegmentConfig
    {
        public float Radius;

        public Sprite Sprite;

        public float CountCoefficient;
    }
}
