/*
 * Plays a one-off destroy effect. The first instance to be enabled becomes the static Instance.
 * ShowDestroyAnimation spawns a copy of EffectGameObject at the initiator's position, fires the
 * copy's Destroy trigger and removes it half a second later.
 */
using UnityEngine;
using System.Collections;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectDestroyThingController : MonoBehaviour
    {
        public static EffectDestroyThingController Instance;

        public GameObject EffectGameObject;

        private Animator effectAnimator;

        private GameObject effectGameObjectClone;

        void OnEnable()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowDestroyAnimation(GameObject initiator)
        {
            this.effectGameObjectClone = Instantiate(this.EffectGameObject);
            this.effectAnimator = this.effectGameObjectClone.GetComponent<Animator>();
            this.effectGameObjectClone.transform.position = initiator.transform.position;
            this.effectAnimator.SetTrigger("Destroy");
            // The clone is handed to the coroutine rather than read back from the field, so
            // overlapping calls each destroy their own copy even though the field only holds the
            // latest one.
            this.StartCoroutine(ShowTimer(this.effectGameObjectClone));
        }

        void DestroyEffect(GameObject effect)
        {
            Destroy(effect);
        }

        IEnumerator ShowTimer(GameObject effectGameObjectClone)
        {
            yield return new WaitForSeconds(0.5f);

            this.DestroyEffect(effectGameObjectClone);
        }
    }
}
