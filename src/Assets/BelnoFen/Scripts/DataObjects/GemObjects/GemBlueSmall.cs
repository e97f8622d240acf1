/*
 * Small blue gem with a GemValue of 1, set once in the constructor; its price stays 0.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [Serializable]
    public class GemBlueSmall : BaseGem
    {
        public GemBlueSmall()
        {
            Name = "Blue Small Gem";
            GemValue = 1;
        }
    }
}
