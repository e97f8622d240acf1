/*
 * Big green gem with a GemValue of 10, set once in the constructor; its price stays 0.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.GemObjects
{
    [Serializable]
    public class GemGreenBig : BaseGem
    {
        public GemGreenBig()
        {
            Name = "Green Big Gem";
            GemValue = 10;
        }
    }
}
