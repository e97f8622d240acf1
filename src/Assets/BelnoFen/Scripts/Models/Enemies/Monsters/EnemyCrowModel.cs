/*
 * Enemy with no behavior beyond the shared EnemyModel.
 */
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyCrowModel : EnemyModel
    {
    }
}
