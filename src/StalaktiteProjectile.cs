/*
 * Environment projectile that destroys itself three seconds after DestroyStalaktite is called.
 */
using Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles;
using UnityEngine;

public class StalaktiteProjectile : EnvironmentProjectilesController
{
    private float time = 3;
    
    public void DestroyStalaktite()
    {
        Destroy(gameObject, time);
    }
}
