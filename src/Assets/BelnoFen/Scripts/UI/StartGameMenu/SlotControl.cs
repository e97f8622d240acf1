/*
 * Drives one save-slot entry with continue, delete and new-game buttons, a selector highlight and
 * an icon. OnStartGame and OnDeleteGame raise StartGame and DeleteGame with SlotId, so one handler
 * can serve every slot. Update polls the three buttons' focus each frame, and IsFocused touches
 * the selector and button children only when the value changes. IsSlotUsed and IsSlotSelected
 * write the same button states, so whichever is set last decides what shows.
 */
using System;
using Assets.BelnoFen.Scripts.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.StartGameMenu
{
    public class SlotControl : MonoBehaviour
    {
        public Button ButtonContinueControl;

        public Button ButtonDeleteGameControl;

        public Button ButtonNewGameControl;

        public Image IconControl;

        public Image SelectorControl;

        /// <summary>
        /// Starts true so that the first unfocused Update goes through the setter and hides the
        /// selector and the button children.
        /// </summary>
        private bool isFocused = true;

        private bool isSlotSelected;

        private bool isSlotUsed;

        public event Action<byte> DeleteGame;

        public event Action<byte> StartGame;

        public Sprite ImageSprite
        {
            get { return IconControl.sprite; }
            set { IconControl.sprite = value; }
        }

        public bool IsFocused
        {
            get { return isFocused; }
            set
            {
                if (isFocused == value)
                {
                    return;
                }

                isFocused = value;
                SelectorControl.enabled = isFocused;
                // Only child 0 of each button is toggled, which leaves the button itself active.
                ButtonContinueControl.transform.GetChild(0).gameObject.SetActive(isFocused);
                ButtonDeleteGameControl.transform.GetChild(0).gameObject.SetActive(isFocused);
            }
        }

        public bool IsSlotSelected
        {
            get { return isSlotSelected; }
            set
            {
                // Shows all three buttons when selected and hides all of them otherwise.
                isSlotSelected = value;
                ButtonContinueControl.gameObject.SetActive(isSlotSelected);
                ButtonDeleteGameControl.gameObject.SetActive(isSlotSelected);
                ButtonNewGameControl.gameObject.SetActive(isSlotSelected);
            }
        }

        public bool IsSlotUsed
        {
            get { return isSlotUsed; }
            set
            {
                // A used slot offers continue and delete; a free slot offers only a new game.
                isSlotUsed = value;
                ButtonContinueControl.gameObject.SetActive(IsSlotUsed);
                ButtonDeleteGameControl.gameObject.SetActive(IsSlotUsed);
                ButtonNewGameControl.gameObject.SetActive(!IsSlotUsed);
            }
        }

        public byte SlotId { get; set; }

        public void OnDeleteGame()
        {
            var deleteGameHandler = DeleteGame;
            if (deleteGameHandler != null)
            {
                deleteGameHandler(SlotId);
            }
        }

        public void OnStartGame()
        {
            var startGameHandler = StartGame;
            if (startGameHandler != null)
            {
                startGameHandler(SlotId);
            }
        }

        private void Update()
        {
            IsFocused = ButtonContinueControl.IsFocused()
                        || ButtonNewGameControl.IsFocused()
                        || ButtonDeleteGameControl.IsFocused();
        }
    }
}
