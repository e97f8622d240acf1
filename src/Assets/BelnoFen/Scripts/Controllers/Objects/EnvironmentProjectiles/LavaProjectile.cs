/*
 * A lava projectile with the shared heading and player-damage behaviour that removes itself five
 * seconds after it starts.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles
{
    public class LavaProjectile : EnvironmentProjectilesController
    {
        private float destroyTime = 5;
        private void Start()
        {
            Destroy(gameObject, destroyTime);
        }
    }
}
