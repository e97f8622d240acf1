/*
 * A boss fireball that flies along the vector from its spawn point to TargetPosition, turned to
 * face that vector. Any "Player" trigger it touches takes Damage. It is destroyed 2 seconds after
 * Start through a global CoroutineManager.
 */
using System.Collections;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.E1BOSS_LavaDragon
{
    public class BossFireball : MonoBehaviour
    {
        public int Damage;
        
        public float Speed;

        /// <summary>
        /// This is the spawn-minus-target offset, worked out when TargetPosition is set. Update
        /// moves the fireball by its negative, so speed grows with the length of this offset and
        /// the fireball keeps going past the target.
        /// </summary>
        private Vector3 distance;

        private Vector3 startPosition;

        private Vector3 targetPosition;

        public Vector3 StartPosition
        {
            get { return this.startPosition; }
            set
            {
                this.startPosition = value;
            }
        }

        public Vector3 TargetPosition
        {
            get { return this.targetPosition; }
            set
            {
                this.targetPosition = value;
                // This uses the current transform position, so TargetPosition must be set after
                // the object sits at its start point; StartPosition does not enter into it.
                this.distance = this.transform.position - this.targetPosition;
            }
        }

        private IEnumerator DestroyDelay()
        {
            yield return new WaitForSeconds(2f);
            Destroy(gameObject);
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.tag != "Player")
            {
                return;
            }
            var player = collider2D.gameObject.GetComponent<PlayerModel>();
            if (player)
            {
                player.TakeDamage(Damage, gameObject);
            }
        }

        // Use this for initialization
        private void Start()
        {
            // The destroy timer runs on a global coroutine host rather than on this object.
            GlobalSingleton<CoroutineManager>.Instance.StartUnityCoroutine(DestroyDelay);
        }

        // Update is called once per frame
        private void Update()
        {
            // The angle uses the spawn-minus-target offset, so the sprite's facing is set from
            // that vector and not from the direction of travel.
            var angle = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
            this.transform.rotation = Quaternion.Euler(0, 0, angle);
            this.transform.Translate(-distance * Time.deltaTime * Speed, Space.World);
        }
    }
}
