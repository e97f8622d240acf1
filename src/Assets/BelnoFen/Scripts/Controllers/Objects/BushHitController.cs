/*
 * Turns a bush into a one-time food source. A trigger entry by anything carrying BaseWeaponModel
 * plays a sound, spawns DropItem 3 units above the bush, switches the sprite to EmptyBush and
 * moves the bush to layer 15. isHarvested blocks repeats, but it is set only when DropItem is
 * assigned. Without DropItem, later hits replay the sound and sprite swap.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class BushHitController : MonoBehaviour
    {
        public GameObject DropItem;
        public Sprite EmptyBush;
        private bool isHarvested = false;
        /// <summary>
        /// Vertical distance above the bush's position where the dropped item appears.
        /// </summary>
        private float offset = 3F;

        private void DropFood()
        {
            if (DropItem)
            {
                Instantiate(DropItem,
                    new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + offset),
                    Quaternion.identity);
                isHarvested = true;
            }
            gameObject.GetComponent<SpriteRenderer>().sprite = EmptyBush;
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            GameObject collisionObject = collider2D.gameObject;
            BaseWeaponModel baseWeaponModel = collisionObject.GetComponent<BaseWeaponModel>();

            // Only weapon objects harvest; other colliders entering the trigger are ignored.
            if (baseWeaponModel != null)
            {
                if (!isHarvested)
                {
                    AudioSystem.PlaySound(SoundAction.d_generic_interaction_01);
                    DropFood();
                    gameObject.layer = 15;
                }
            }
        }
    }
}
