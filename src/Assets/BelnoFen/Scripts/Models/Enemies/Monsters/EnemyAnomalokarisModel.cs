/*
 * Enemy with no behavior beyond the shared EnemyModel.
 */
using UnityEngine;
using Assets.BelnoFen.Scripts.Models.Enemies;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyAnomalokarisModel : EnemyModel
    {

    }
}
