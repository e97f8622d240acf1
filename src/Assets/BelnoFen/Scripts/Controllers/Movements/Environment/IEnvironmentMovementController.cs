/*
 * A contract of three operations, Apply, Move and MoveDown, each given the
 * PlayerMovementController to act on.
 */
namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    public interface IEnvironmentMovementController
    {
        void Apply(PlayerMovementController movementController);

        void Move(PlayerMovementController movementController);

        void MoveDown(PlayerMovementController movementController);
    }
}
