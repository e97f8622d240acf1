namespace Assets.BelnoFen.Scripts.Controllers.Movements.Environment
{
    /// <summary>
    /// How the player moves in one kind of surroundings (ground, ice, quicksand, swamp, water):
    /// PlayerMovementController applies it when the surroundings change and lets it move the player each step.
    /// </summary>
    public interface IEnvironmentMovementController
    {
        /// <summary>Sets the movement values of the surroundings on the controller.</summary>
        void Apply(PlayerMovementController movementController);

        /// <summary>Moves the player one fixed step by the current direction.</summary>
        void Move(PlayerMovementController movementController);

        /// <summary>Moves the player down while the down key is held (in water).</summary>
        void MoveDown(PlayerMovementController movementController);
    }
}
