/*
 * Every frame, writes the scene timer's elapsed time into the text control, formatted by
 * SpeedrunSession.FormatTime.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.Speedrun
{
    public class SpeedrunGUICotroller : MonoBehaviour
    {
        public Text TimeTextControl;

        #region Unity events

        private void Update()
        {
            var timeElapsed = SceneSingleton<LevelSpeedrunTimer>.Instance.TimeElapsed;
            this.TimeTextControl.text = SpeedrunSession.FormatTime(timeElapsed);
        }

        #endregion
    }
}
