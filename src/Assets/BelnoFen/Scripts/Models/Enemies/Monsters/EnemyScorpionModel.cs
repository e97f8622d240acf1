/*
 * Scorpion enemy with no members of its own, using EnemyModel unchanged.
 */
using UnityEngine;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Monsters
{
    public class EnemyScorpionModel : EnemyModel
    {

    }
}
