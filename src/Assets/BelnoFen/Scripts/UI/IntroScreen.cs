using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Input;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class IntroScreen : MonoBehaviour
    {
        public void OnAnimationEnd()
        {
            Global.Logger.Write("Intro completed", Assets.BelnoFen.GameEngine.Common.Logging.LogSeverity.Trace);
            SceneManager.LoadScene("Map");
            this.enabled = false;
        }

        private void Start()
        {
            BaseMusicManager<DinocideMusicManager>.Instance.PlayMusicById(MusicId.Intro, false);
        }

        private void Update()
        {
            // press start to skip intro clip
            if (!GameInput.IsGameKeyDown(GameKey.Start, true))
            {
                return;
            }

            if (Time.timeSinceLevelLoad < 2)
            {
                return;
            }

            Global.Logger.Write("Intro skipped", Assets.BelnoFen.GameEngine.Common.Logging.LogSeverity.Trace);
            this.OnAnimationEnd();
        }
    }
}
