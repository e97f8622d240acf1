/*
 * At start, collects every LavaInstance with EnableMoving set under this object. After two seconds
 * it raises this object on each physics step, carrying that lava with it, until its y reaches
 * StopYPosition.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Controllers.Objects
{
    public class LavaMover : MonoBehaviour
    {
        private LavaInstance[] lava;
        private GameObject lavaContainer;
        private float moveStep = 5;
        public float StopYPosition = 1;

        private void Start()
        {
            lava = FindObjectsOfType<LavaInstance>();
            lavaContainer = gameObject;

            foreach (var lavaElement in lava)
            {
                if (lavaElement.EnableMoving)
                {
                    lavaElement.transform.parent = lavaContainer.transform;
                }
            }

            StartCoroutine(MoveLava());
        }

        private IEnumerator MoveLava()
        {
            yield return new WaitForSeconds(2f);
            while (transform.position.y < StopYPosition)
            {
                yield return new WaitForFixedUpdate();
                // moveStep is in units per second, so with 5 and a 0.02 s fixed step the container
                // climbs 0.1 units per step.
                lavaContainer.transform.position += new Vector3(0, moveStep) * Time.fixedDeltaTime;
            }
        }
    }
}
