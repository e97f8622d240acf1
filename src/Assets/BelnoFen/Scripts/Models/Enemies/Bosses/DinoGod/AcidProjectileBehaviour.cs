/*
 * Boss acid shot. Setting TargetPosition fixes a vector from the target to the shot's current
 * position. Each frame the shot turns to that vector's angle and translates by its negative,
 * scaled by speed and frame time. It damages a player who enters its trigger and destroys itself
 * two seconds after Start.
 */
using System.Collections;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod
{
    public class AcidProjectileBehaviour : MonoBehaviour
    {
        // from boss
        private Vector3 startPosition;

        public Vector3 StartPosition
        {
            get { return startPosition; }
            set { startPosition = value; }
        }

        private Vector3 targetPosition;

        public Vector3 TargetPosition
        {
            get { return targetPosition;}
            set
            {
                targetPosition = value;
                // Computed from the position at the moment of assignment, so the shot must already
                // be at its start position when the target is set.
                distance = transform.position - targetPosition;
            }
        }

        private Vector3 distance;

        private float speed = 1;

        private int damage = 15;

        void Start()
        {
            CoroutineManager.Instance.StartUnityCoroutine(DestroyDelay);
        }

        void Update()
        {
            // Example: a target down-left of the shot gives positive x and y in distance, and when
            // they are equal the angle is 45 degrees.
            float angle = Mathf.Atan2(distance.y, distance.x)*Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0, 0, angle);
            transform.Translate(-distance*Time.deltaTime*speed);
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag == "Player")
            {
                var player = collider2D.gameObject.GetComponent<PlayerModel>();
                if (player != null)
                {
                    player.TakeDamage(damage, gameObject);
                }
            }
        }

        private IEnumerator DestroyDelay()
        {
            yield return new WaitForSeconds(2);
            Destroy(gameObject);
        }
    }
}
