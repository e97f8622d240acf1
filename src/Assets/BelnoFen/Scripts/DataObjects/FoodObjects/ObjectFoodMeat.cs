/*
 * Meat food item with a satiety value of 100 and a price of 5, both fixed in the constructor and
 * the Price override.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using System;

namespace Assets.BelnoFen.Scripts.DataObjects.FoodObjects
{
    [Serializable]
    public class ObjectFoodMeat : BaseFood
    {
        public ObjectFoodMeat()
        {
            Name = "Meat";
            SatietyValue = 100;
        }

        public override int Price => 5;
    }
}
