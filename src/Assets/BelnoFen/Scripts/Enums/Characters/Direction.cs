/*
 * Four facing directions, with Top fixed at 0 and the rest following in order.
 */
namespace Assets.BelnoFen.Scripts.Enums.Characters
{
    public enum Direction
    {
        Top = 0,
        Bottom,
        Right,
        Left
    }
}
