/*
 * Once movement is enabled, leaving every camera's view marks the penguin dead, so the shared
 * Update then removes it.
 */
using UnityEngine;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers;
using Assets.BelnoFen.Scripts.Enums.Characters;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyPenguinModel : EnemyModel
    {
        private void OnBecameInvisible()
        {
            if (CanMove)
                DataObject.IsDead = true;
        }
    }
}
