using UnityEngine;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Enemies.Monsters;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyAnomalokarisModel : EnemyModel
    {

    }
}
