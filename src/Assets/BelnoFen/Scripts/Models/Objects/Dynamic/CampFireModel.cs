/*
 * Campfire object that binds BaseDynamicObjectModel to the ObjectCampFire data type and adds
 * nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.DynamicObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Dynamic
{
    public class CampFireModel : BaseDynamicObjectModel<ObjectCampFire>
    {

    }
}
