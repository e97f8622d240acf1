/*
 * Spikes object that binds BaseDynamicObjectModel to the ObjectSpikes data type and adds nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.EggObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.DataObjects.DynamicObjects;

namespace Assets.BelnoFen.Scripts.Models.Objects.Dynamic
{
    public class SpikesModel : BaseDynamicObjectModel<ObjectSpikes>
    {

    }
}
