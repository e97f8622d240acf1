/*
 * Flashes the object's renderer between red and a base colour. A coroutine swaps the material
 * colour every BlinkIntervalTime until BlinkTime has passed, then leaves the base colour set.
 */
using UnityEngine;
using System.Collections;

namespace Assets.BelnoFen.Scripts.Controllers.Effects
{
    public class EffectBlinkController : MonoBehaviour
    {
        private Renderer rend;
        /// <summary>
        /// Index 0 is the flash colour and index 1 the base colour, which SetBaseColor replaces and
        /// which is also applied when the blink ends.
        /// </summary>
        Color[] colors = new Color[] { Color.red, Color.white };

        public float BlinkIntervalTime = .05f;

        public float BlinkTime = .25f;

        public bool Enabled = true;

        public void SetBaseColor(Color color)
        {
            this.colors[1] = color;
        }

        public IEnumerator CharacterBlink()
        {
            if (this.Enabled is false)
            {
                yield break;
            }
            this.rend = GetComponent<Renderer>();

            float elapsedTime = 0;

            int index = 0;
            // With the defaults, elapsed time grows by 0.05 per step against a limit of 0.25,
            // giving about five swaps starting on red; accumulated float error can add one more
            // step.
            while (elapsedTime < this.BlinkTime)
            {
                this.rend.material.color = colors[index % 2];

                elapsedTime += BlinkIntervalTime;

                index++;

                yield return new WaitForSeconds(this.BlinkIntervalTime);
            }

            this.rend.material.color = colors[1];
        }

        public void Blink()
        {
            StartCoroutine(this.CharacterBlink());
        }
    }
}
