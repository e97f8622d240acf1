/*
 * An ice wall projectile that can flip horizontally and switch to WallSprite before its timed
 * destruction. When DestroyByCollision is set, it destroys itself on physical collision with any
 * object outside layer 11.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class WeaponIceWallController : WeaponController
    {
        public Sprite WallSprite;

        public void FlipSprite(float time)
        {
            // With DestroingTime 0.5 and time 20, the flip waits 0.5 − 0.2 − 0.167, about 0.13
            // seconds.
            StartCoroutine(FlipSpriteBefore(DestroingTime - time / 100 - DestroingTime / 3));
        }

        private IEnumerator FlipSpriteBefore(float time)
        {
            yield return new WaitForSeconds(time);
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
            GetComponent<SpriteRenderer>().sprite = WallSprite;
        }
        
        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (DestroyByCollision && collision2D.gameObject.layer != 11)
            {
                Destroy(gameObject);
            }
        }
    }
}
