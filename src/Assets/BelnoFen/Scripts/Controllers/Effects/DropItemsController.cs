/*
 * When DropItem is called, spawns one clone of every prefab in DroppedItems at this object's x and
 * y. Each clone is thrown with a random velocity plus an upward-biased impulse, so every prefab
 * needs a Rigidbody2D.
 */
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class DropItemsController : MonoBehaviour
    {
        public GameObject[] DroppedItems;

        public float droppedItemJumpImpulseMin = 2f;

        public float droppedItemJumpImpulseMax = 4f;

        public float droppedItemJumpAngleMin = -90f;

        public float droppedItemJumpAngleMax = 90f;

        void Start()
        {

        }

        void Update()
        {

        }

        public void DropItem()
        {
            if (DroppedItems.Length > 0)
            {
                foreach (var droppedItem in DroppedItems)
                {
                    // The Vector3(x, y) constructor leaves z at 0, so clones are placed on the z =
                    // 0 plane.
                    var droppedItemCloned = Instantiate(droppedItem, new Vector3(this.transform.position.x, this.transform.position.y), Quaternion.identity);
                    var droppedItemCloneRigidbody2D = droppedItemCloned.GetComponent<Rigidbody2D>();
                    
                    // Integer Random.Range excludes its maximum, so the base vector has x in -5..4
                    // and y in 1..4. It is then rotated about the z axis by a random angle between
                    // the min and max angles.
                    Vector3 droppedItemVelocity = Quaternion.AngleAxis(MathUtilities.RandomFloat(this.droppedItemJumpAngleMin, droppedItemJumpAngleMax), Vector3.forward) * 
                        new Vector3(Random.Range(-5, 5), Random.Range(1, 5));

                    droppedItemCloneRigidbody2D.velocity = droppedItemVelocity * Random.Range(this.droppedItemJumpImpulseMin, this.droppedItemJumpImpulseMax);

                    // Random.Range(-1, 2) yields -1, 0 or 1 sideways, and the upward part is ten
                    // times a random impulse: 20 to 40 with the defaults.
                    droppedItemCloneRigidbody2D.AddForce(new Vector2(Random.Range(-1, 2), Random.Range(this.droppedItemJumpImpulseMin, this.droppedItemJumpImpulseMax) * 10), ForceMode2D.Impulse);
                }
            }
        }
    }
}
