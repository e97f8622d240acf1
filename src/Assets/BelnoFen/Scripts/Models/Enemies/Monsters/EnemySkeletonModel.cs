/*
 * Skeleton enemy that declares nothing itself, so all of its behaviour is inherited unchanged from
 * the EnemyModel base class.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using UnityEngine;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon.Enemies;
using Assets.BelnoFen.Scripts.Interfaces;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemySkeletonModel : EnemyModel
    {
    }
}
