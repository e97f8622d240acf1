/*
 * Moves a platform down by Distance from its start and back up again by steering its rigidbody
 * velocity in FixedUpdate. With Loop set, it snaps back to the start after each descent instead.
 * Start records the start and target positions and fetches the rigidbody. Collisions track the
 * touching player object, and leaving the trigger re-enables the parent's edge colliders.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Movements
{
    public class PlatformMovementController : MonoBehaviour
    {
        /// <summary>
        /// 3600 seconds for the debug line.
        /// </summary>
        private const int DebugLineDuration = 60*60;
        public float Distance = 1f;
        public float MovingSpeed = 1f;
        public bool Loop = false;

        private Rigidbody2D platformRigidbody2D;

        private GameObject player;
        private bool reached;

        private Vector3 startPosition;
        private Vector3 targetPosition;

        private void FixedUpdate()
        {
            // While reached is false the platform descends; once below the target, it either
            // teleports to the start (Loop) or switches to ascending.
            if (!reached)
            {
                if (transform.position.y >= targetPosition.y)
                {
                    MovePlatform(-1);
                }
                else if (Loop)
                {
                    transform.position = startPosition;
                }
                else
                {
                    reached = true;
                }
            }
            else
            {
                // Ascends until above the start height, then switches back to descending.
                if (transform.position.y <= startPosition.y)
                {
                    MovePlatform(1);
                }
                else
                {
                    reached = false;
                }
            }
        }

        private void MovePlatform(int direction)
        {
            // Velocity eases toward the target speed by a fraction fixedDeltaTime of the gap each
            // step; MovingSpeed 1 at a 0.02 step targets 2 units per second and closes 2% of the
            // gap.
            platformRigidbody2D.velocity = Vector2.Lerp(platformRigidbody2D.velocity,
                Vector2.up*direction*MovingSpeed*Time.fixedDeltaTime*100f, Time.fixedDeltaTime);
        }

        private void OnCollisionEnter2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                player = collision2D.gameObject;
            }
        }

        private void OnCollisionExit2D(Collision2D collision2D)
        {
            if (collision2D.gameObject.tag == "Player")
            {
                player = null;
            }
        }

        private void OnTriggerExit2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag == "Player")
            {
                // Needs a parent transform; the search covers the parent and its active
                // descendants.
                EdgeCollider2D[] edgeColliders = gameObject.transform.parent.GetComponentsInChildren<EdgeCollider2D>();
                foreach (EdgeCollider2D edgeCollider2D in edgeColliders)
                {
                    edgeCollider2D.enabled = true;
                }
            }
        }

        private void Start()
        {
            startPosition = transform.position;
            targetPosition = new Vector3(startPosition.x, startPosition.y - Distance);
            platformRigidbody2D = GetComponent<Rigidbody2D>();
            Debug.DrawLine(startPosition, targetPosition, Color.green, DebugLineDuration);
        }
    }
}
