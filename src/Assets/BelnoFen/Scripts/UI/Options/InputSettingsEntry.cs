/*
 * Shows one row of the input settings list: the localized name of a game key and the names of its
 * primary and alternate key codes. Setting either property redraws the row, and its two edit
 * buttons pass the row's game key to the delegates the owner supplies.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.GenericInput;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.Options
{
    public class InputSettingsEntry : MonoBehaviour
    {
        public Action<GameKey> ActionEditPrimaryKey;

        public Action<GameKey> ActionEditSecondaryKey;
        
        public Text TextKey;

        public Text TextKeyAlt;

        public Text TextTitle;

        private GameKey gameKey;

        private KeyBinding keyBinding;

        public GameKey GameKey
        {
            get
            {
                return this.gameKey;
            }

            set
            {
                this.gameKey = value;
                this.Refresh();
            }
        }

        public KeyBinding KeyBinding
        {
            get
            {
                return this.keyBinding;
            }

            set
            {
                this.keyBinding = value;
                this.Refresh();
            }
        }
        
        public void OnEditPrimaryKey()
        {
            // Throws if ActionEditPrimaryKey is unassigned, so the owner must set both delegates
            // before the buttons can be clicked.
            this.ActionEditPrimaryKey(this.GameKey);
        }

        public void OnEditSecondaryKey()
        {
            this.ActionEditSecondaryKey(this.GameKey);
        }

        private string GetKeyTitle(KeyCode? key)
        {
            return key == null ? "<none>" : key.Value.ToString();
        }

        private void Refresh()
        {
            this.TextTitle.text = this.gameKey.GetLocalized();

            this.TextKey.text = this.GetKeyTitle(this.KeyBinding.Key);

            this.TextKeyAlt.text = this.GetKeyTitle(this.KeyBinding.AltKey);
        }
    }
}
