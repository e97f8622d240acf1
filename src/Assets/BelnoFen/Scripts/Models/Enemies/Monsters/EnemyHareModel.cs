using UnityEngine;
using Assets.BelnoFen.Scripts.Models.Enemies.Monsters;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyHareModel : EnemyModel
    {
    }
}
