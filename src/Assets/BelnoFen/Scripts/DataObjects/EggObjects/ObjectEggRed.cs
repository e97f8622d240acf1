/*
 * Red egg item: sets its name on construction and overrides Price to return 20.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EggObjects
{
    [Serializable]
    public class ObjectEggRed : BaseEgg
    {
        public ObjectEggRed()
        {
            Name = "Red Egg";
        }
        
        public override int Price => 20;

    }
}
