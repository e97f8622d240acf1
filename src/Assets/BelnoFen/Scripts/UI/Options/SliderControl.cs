/*
 * A MonoBehaviour whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class SliderControl : MonoBehaviour
    {
        #region Unity events

        private void Start()
        {
        }

        private void Update()
        {
        }

        #endregion
    }
}
