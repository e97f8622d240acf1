/*
 * Holds a bump distance, a cached player reference and a distance multiplier; the class defines no
 * methods, so it has no behaviour of its own.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectBumpController : MonoBehaviour
    {
        public float BumpDistance = 1f;

        private PlayerModel player = null;

        float distanceMultiplier = 10f;
    }
}
