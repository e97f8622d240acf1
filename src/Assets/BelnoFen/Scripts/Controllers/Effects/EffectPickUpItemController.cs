/*
 * Plays a one-off pickup effect. The first instance enabled becomes the static Instance.
 * ShowPickUpAnimation spawns a copy of EffectGameObject at the initiator's position and fires the
 * copy's Pickup trigger.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectPickUpItemController : MonoBehaviour
    {
        public static EffectPickUpItemController Instance;

        public GameObject EffectGameObject;

        private GameObject effectGameObjectClone;

        private Animator effectAnimator;

        void OnEnable()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowPickUpAnimation(GameObject initiator)
        {
            this.effectGameObjectClone = Instantiate(this.EffectGameObject);
            this.effectAnimator = this.effectGameObjectClone.GetComponent<Animator>();
            this.effectGameObjectClone.transform.position = initiator.transform.position;
            this.effectAnimator.SetTrigger("Pickup");
            // The coroutine waits 0.3 s and then schedules Destroy with a further 0.1 s delay, so
            // each copy lives about 0.4 s. Each coroutine gets its own clone, so overlapping calls
            // don't interfere.
            this.StartCoroutine(ShowTimer(this.effectGameObjectClone));
        }

        void DisableAfterShowed(GameObject effect)
        {
            Destroy(effect, 0.1f);
        }

        IEnumerator ShowTimer(GameObject effect)
        {
            yield return new WaitForSeconds(0.3f);

            this.DisableAfterShowed(effect);
        }
    }
}
