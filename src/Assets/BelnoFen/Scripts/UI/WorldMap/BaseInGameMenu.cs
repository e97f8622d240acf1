/*
 * Base for in-game menus: subclasses decide what the menu key and escape do, and Update calls
 * OnEscape when GameKey.Jump_C is pressed. CloseMenu unpauses the game, closes any open message
 * box and destroys the menu object.
 */
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI.WorldMap
{
    public abstract class BaseInGameMenu : MonoBehaviour
    {
        public abstract void OnMenuKey();

        public void CloseMenu()
        {
            PauseManager.UnpauseGame();

            var messageBox = FindObjectOfType<AtomicMessagebox>();
            if (messageBox)
            {
                messageBox.Close();
            }

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Each time the menu is enabled, its default control is selected for keyboard or gamepad
        /// navigation. If no Button exists among the children, the lookup yields null and this line
        /// throws.
        /// </summary>
        public void OnEnable()
        {
            var selectable = GetDefaultSelectionControl();
            EventSystem.current.SetSelectedGameObject(selectable.gameObject);
        }

        protected abstract void OnEscape();

        protected virtual Selectable GetDefaultSelectionControl()
        {
            return this.GetComponentInChildren<Button>();
        }

        protected virtual void Update()
        {
            if (GameInput.IsGameKeyDown(GameKey.Jump_C, true))
            {
                this.OnEscape();
            }
        }
    }
}
