/*
 * An empty marker interface that declares no members, so implementing it adds nothing to call.
 */
namespace Assets.BelnoFen.Scripts.Interfaces
{
    public interface IDynamicObjectModel
    {
    }
}
