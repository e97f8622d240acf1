/*
 * Enemy with no behavior beyond the shared EnemyModel.
 */
using UnityEngine;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyFrogModel : EnemyModel
    {
    }
}
