/*
 * Generic food item with a satiety value of 30 and a price of 3, both fixed in the constructor and
 * the Price override.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.FoodObjects
{
    [Serializable]
    public class ObjectFoodGeneric : BaseFood
    {
        public ObjectFoodGeneric()
        {
            Name = "Generic Food";
            SatietyValue = 30;
        }

        public override int Price => 3;
    }
}
