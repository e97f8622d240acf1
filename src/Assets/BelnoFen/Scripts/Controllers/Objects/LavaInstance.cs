/*
 * Lava marker; LavaMover parents only the instances with EnableMoving set to its rising container.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class LavaInstance : SceneSingleton<LavaInstance>
    {
        public bool EnableMoving = true;
    }
}
