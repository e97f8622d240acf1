/*
 * Jitters a UI element every frame by placing it at a random local offset of up to MaxDistance on
 * x and y, with z kept at 0.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.BelnoFen.Scripts.UI
{
    public class ScreenShakes : MonoBehaviour
    {
        public float MaxDistance;

        private RectTransform rectTransform;

        private void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        private float GetRandomOffset()
        {
            // Random.value 0.75 with MaxDistance 10 gives an offset of 5.
            return (Random.value - 0.5f) * MaxDistance * 2;
        }

        private void Update()
        {
            var x = GetRandomOffset();
            var y = GetRandomOffset();
            rectTransform.localPosition = new Vector3(x, y, 0);
        }
    }
}
