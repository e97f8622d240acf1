using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;

namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
    /// <summary>
    /// Adds no members; behaves exactly as the MountModel it derives from.
    /// </summary>
    public class MountTyranoModel : MountModel
    {
    }
}
