/*
 * A focusable row in the gamepad remap menu. It pairs a game key and an action id with a label
 * that SetButtonText updates.
 */
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.GamepadRemapMenu
{
    public class GamepadMapItem : MonoBehaviour, IAtomicFocusableControl
    {
        public GameKey ActionGameKey;

        public Text ItemButtonText;

        /// <summary>
        /// Serialized so the id set in the Inspector is kept; ActionId reads and writes it.
        /// </summary>
        [SerializeField]
        private int actionId;

        public int ActionId
        {
            get => this.actionId;
            set => this.actionId = value;
        }

        public bool IsFocused { get; set; }

        public void SetButtonText(string text)
        {
            this.ItemButtonText.text = text;
        }
    }
}
