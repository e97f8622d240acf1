/*
 * Exposes player character data, plus collecting a gem by integer value and eating food by float
 * value.
 */
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;

namespace Assets.BelnoFen.Scripts.Interfaces
{
    public interface ICharacterPlayerModel
    {
        CharacterPlayer AbstractBaseCharacterModel { get; }

        void CollectGem(int value);

        void EatFood(float value);
    }
}
