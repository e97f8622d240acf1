/*
 * Meat food pickup that binds BaseFoodModel to ObjectFoodMeat and adds nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.FoodObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Food
{
    public class FoodMeatModel : BaseFoodModel<ObjectFoodMeat>
    {

    }
}
