/*
 * Breaks a crystal after repeated hits from colliders tagged PlayerWeapon or MountProjectile that
 * carry BaseWeaponModel. Every counted hit blinks the crystal. The hit that finds hitCounter equal
 * to HitQty drops items, plays the break sound and destroys the crystal. Start caches the drop and
 * blink components from the same object and pauses the editor when either is missing.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Interfaces;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class CrystalHitController : MonoBehaviour
    {
        public int HitQty = 1;
        private int hitCounter = 0;
        private DropItemsController dropItemsController;
        private EffectBlinkController blinkController;
        private bool broken = false;

        private void Start()
        {
            dropItemsController = GetComponent<DropItemsController>();
            blinkController = GetComponent<EffectBlinkController>();
            // Debug.Break pauses play in the editor so the missing component is noticed before a
            // hit dereferences it.
            if (!dropItemsController)
            {
                Debug.Log("DropItemsController not assigned!");
                Debug.Break();
            }
            if (!blinkController)
            {
                Debug.Log("EffectBlinkController not assigned!");
                Debug.Break();
            }
        }

        private void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag == "PlayerWeapon" || collider2D.gameObject.tag == "MountProjectile")
            {
                GameObject collisionObject = collider2D.gameObject;
                BaseWeaponModel baseWeaponModel = collisionObject.GetComponent<BaseWeaponModel>();
                

                if (baseWeaponModel != null && !broken)
                {
                    // Clamps the counter back to HitQty and sets broken, which blocks every later
                    // hit.
                    if (hitCounter > HitQty)
                    {
                        hitCounter = HitQty;
                        broken = true;
                    }
                    StartCoroutine(blinkController.CharacterBlink());
                    // The counter starts at 0 and is checked before it grows, so the crystal
                    // breaks on hit HitQty + 1. With HitQty 1, the first hit only blinks and the
                    // second breaks it.
                    if (hitCounter == HitQty)
                    {
                        dropItemsController.DropItem();
                        AudioSystem.PlaySound(SoundAction.d_crystal_break_01);
                        Destroy(gameObject);
                    }
                    // Still runs after Destroy, because Unity removes the object only at the end
                    // of the frame.
                    hitCounter++;
                }
            }
        }
    }
}
