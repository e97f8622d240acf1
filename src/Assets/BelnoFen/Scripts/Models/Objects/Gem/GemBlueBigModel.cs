/*
 * Large blue gem that binds BaseGemModel to GemBlueBig and adds nothing.
 */
using Assets.BelnoFen.Scripts.DataObjects.GemObjects;
using Assets.BelnoFen.Scripts.Models.BaseModels;

namespace Assets.BelnoFen.Scripts.Models.Objects.Gem
{
    public class GemBlueBigModel : BaseGemModel<GemBlueBig>
    {

    }
}
