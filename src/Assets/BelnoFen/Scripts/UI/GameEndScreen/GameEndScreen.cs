/*
 * Runs the end-of-game screen. On start it plays the end music and the object's default animation,
 * and sets the scrollbar to 1 after a short timed delay. Held Up or Down keys scroll the view, but
 * only once AnimationEnd has marked the fade-in done. The close button becomes usable only after
 * the scrollbar value has dropped to 0.
 */
using System.Collections;
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.GameEndScreen
{
    public class GameEndScreen : MonoBehaviour
    {
        /// <summary>
        /// The value is driven both by the delayed set to 1 in Start and by the player's scrolling,
        /// and AnimationEnd waits on it.
        /// </summary>
        public AtomicScrollbar AtomicScrollbar;

        public UnityEngine.UI.Button ButtonClose;

        /// <summary>
        /// Filled in Start, so AnimationEnd relies on Start having run first.
        /// </summary>
        private Animation cachedAnimation;

        private bool isFadeInCompleted;

        /// <summary>
        /// Leaves by loading the main menu scene, named after the SceneId enum member.
        /// </summary>
        public void Close()
        {
            SceneManager.LoadScene(nameof(SceneId.MainMenu));
        }

        /// <summary>
        /// Sets the flag first so Update accepts scroll input during the 3-second pause and the
        /// wait after it. The loop checks the value once per frame, so the button appears on the
        /// first frame the value is 0 or lower.
        /// </summary>
        private IEnumerator AnimationEnd()
        {
            this.isFadeInCompleted = true;

            yield return new WaitForSeconds(3f);

            while (this.AtomicScrollbar.Value > 0)
            {
                yield return Wait.ForEndOfFrame;
            }

            this.ButtonClose.interactable = true;

            FocusManager.Focus(this.ButtonClose);

            this.cachedAnimation.Play("GameEndScreenShowButton");
        }

        private void Start()
        {
            ClientThreading.Current.ExecuteTimed(() => { this.AtomicScrollbar.Value = 1; }, 100);

            BaseMusicManager<DinocideMusicManager>.Instance.PlayMusicById(MusicId.GameEnd, true);

            this.cachedAnimation = this.GetComponent<Animation>();
            this.cachedAnimation.Play();
        }

        private void Update()
        {
            if (!this.isFadeInCompleted)
            {
                return;
            }

            // Up is checked first and returns, so holding both keys only scrolls up.
            if (GameInput.IsGameKeyHold(GameKey.Up))
            {
                this.AtomicScrollbar.ScrollUp();
                return;
            }

            if (GameInput.IsGameKeyHold(GameKey.Down))
            {
                this.AtomicScrollbar.ScrollDown();
            }
        }
    }
}
