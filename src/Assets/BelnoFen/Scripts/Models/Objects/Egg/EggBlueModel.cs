/*
 * Blue egg that binds BaseEggModel to ObjectEggBlue and adds nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.EggObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Egg
{
    public class EggBlueModel : BaseEggModel<ObjectEggBlue>
    {

    }
}
