/*
 * Green egg item: sets its name on construction and overrides Price to return 20.
 */
using System;
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;

namespace Assets.BelnoFen.Scripts.DataObjects.EggObjects
{
    [Serializable]
    public class ObjectEggGreen : BaseEgg
    {
        public ObjectEggGreen()
        {
            Name = "Green Egg";
        }
        
        public override int Price => 20;
    }
}
