/*
 * Wraps the Scrollbar on the same object and lets key input step its value by ScrollSpeed. Each
 * step plays a UI sound and, when AutoHideArrows is on, shows or hides the arrow buttons for the
 * new position. One static frame counter is shared by every instance, so all scrollbars together
 * take at most one step every six frames.
 */
namespace Assets.BelnoFen.Scripts.UI.Controls
{
    using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
    using Assets.BelnoFen.Scripts.Enums.Sounds;
    using static Assets.BelnoFen.Scripts.Global;

    using UnityEngine;
    using UnityEngine.UI;

    [ExecuteInEditMode]
    [RequireComponent(typeof(Scrollbar))]
    public class AtomicScrollbar : MonoBehaviour
    {
        /// <summary>
        /// The gap is compared with &lt;=, so a step needs at least six frames. Example: after a
        /// scroll at frame 100, frame 105 is skipped and frame 106 is allowed.
        /// </summary>
        public const int MinimumFramesBetweenScroll = 5;

        public const float ScrollSpeed = 0.1f;

        /// <summary>
        /// Static, so scrolling one scrollbar also throttles all the others.
        /// </summary>
        private static int lastScrollFrameNumber = 0;

        public bool AutoHideArrows = false;

        public Button ButtonArrowDown;

        public Button ButtonArrowUp;

        private Scrollbar scrollbar;

        public float Value
        {
            get
            {
                return this.scrollbar.value;
            }

            set
            {
                // Equal values return early, so the arrow buttons are not refreshed for nothing.
                if (this.scrollbar.value == value)
                {
                    return;
                }

                this.scrollbar.value = value;
                this.UpdateButtons();
            }
        }

        public void ScrollDown()
        {
            if (this.scrollbar.value <= 0)
            {
                return;
            }

            // The throttle is checked only after the bounds check, so calls made at an end do not
            // use up a scroll slot.
            if (IsSkipScrollNow())
            {
                return;
            }


            // Example: at 0.05 a step gives -0.05, which Unity's Scrollbar clamps to 0.
            this.scrollbar.value -= ScrollSpeed;
            AudioSystem.PlaySound(SoundUI.MenuItemFocused);
            this.UpdateButtons();
        }

        public void ScrollUp()
        {
            if (this.scrollbar.value >= 1)
            {
                return;
            }

            if (IsSkipScrollNow())
            {
                return;
            }


            this.scrollbar.value += ScrollSpeed;
            AudioSystem.PlaySound(SoundUI.MenuItemFocused);
            this.UpdateButtons();
        }

        private static bool IsSkipScrollNow()
        {
            var currentFrameNumber = Time.frameCount;
 
            // Because the counter starts at 0, scrolls in frames 0 to 5 of the game are skipped.
            var isSkipScroll = currentFrameNumber - lastScrollFrameNumber <= MinimumFramesBetweenScroll;

            if (isSkipScroll) return true;
            
            
            lastScrollFrameNumber = currentFrameNumber;

            return false;
        }

        private void Awake()
        {
            this.scrollbar = this.GetComponent<Scrollbar>();
        }

        private void Start()
        {
            this.UpdateButtons();
        }

        private void UpdateButtons()
        {
            // With AutoHideArrows off, the arrow buttons are never touched and may be left
            // unassigned.
            if (!this.AutoHideArrows)
            {
                return;
            }

            this.ButtonArrowDown.gameObject.SetActive(this.scrollbar.value > 0);
            this.ButtonArrowUp.gameObject.SetActive(this.scrollbar.value < 1);
        }
    }
}
