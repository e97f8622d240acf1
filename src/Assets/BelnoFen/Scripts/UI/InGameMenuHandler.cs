/*
 * Each frame, a Start key press closes the stored menu, or closes the open InGameMenu when the
 * game is paused with none stored, or otherwise opens one with ShowMenu and stores it.
 */
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI.WorldMap;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class InGameMenuHandler : MonoBehaviour
    {
        BaseInGameMenu currentMenu;
        
        private void Update()
        {
            if (GameInput.IsGameKeyDown(GameKey.Start, true))
            {
                // "Closing by start button"
                if (currentMenu != null)
                    currentMenu.OnMenuKey();
                else
                    // "Closing by escape"
                    if (PauseManager.GameIsPaused)
                        FindObjectOfType<InGameMenu>().OnMenuKey();
                    else
                        //"Opening the menu"
                        currentMenu = InGameMenu.ShowMenu();
            }
        }
    }
}
