/*
 * Pause menu for a level: ShowMenu pauses the game and instantiates the world-map menu in the
 * "Map" scene or this menu in a game level scene. From it the player can open an options menu
 * inside the same panel, which hides Visual until the options menu is destroyed, or confirm
 * leaving the level. Leaving saves progress and loads the Map scene, except in speedrun mode,
 * which loads MainMenu without saving.
 */
using Assets.BelnoFen.GameEngine.Common;
using Assets.BelnoFen.GameEngine.Common.Unity;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.Localization;
using Assets.BelnoFen.Scripts.UI.Options;
using Assets.BelnoFen.Scripts.UI.WorldMap;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI
{
    public class InGameMenu : BaseInGameMenu
    {
        public Button ButtonReturnToMainMenu;

        public OptionsMenu OptionsMenuPrefab;

        public GameObject Visual;

        private OptionsMenu optionsMenuInstance;

        private Transform panel;

        public static BaseInGameMenu ShowMenu()
        {
            // Returns null without pausing once exit has been triggered, and likewise outside the
            // map and game level scenes.
            if (GameSessionModel.ExitTriggered)
            {
                return null;
            }

            if (Application.loadedLevelName == "Map")
            {
                PauseManager.PauseGame();
                return Instantiate<WorldMapMenu>(ControlsPrefabs.Instance.WorldMapMenu);
            }
            else if (Global.IsGameLevelScene)
            {
                PauseManager.PauseGame();
                return Instantiate(ControlsPrefabs.Instance.InGameMenuPrefab);
            }

            return null;
        }

        public override void OnMenuKey()
        {
            this.CloseMenu();
        }

        public void OnOpenOptions()
        {
            this.Visual.SetActive(false);

            // The options menu is hidden language selector and all placed under panel, which Start
            // takes from the first child.
            this.optionsMenuInstance = Instantiate(this.OptionsMenuPrefab);
            this.optionsMenuInstance.HideLanguageSelector();

            // Assigning transform.parent keeps the world transform, so local scale is reset to one
            // to fit the panel.
            this.optionsMenuInstance.transform.parent = this.panel;
            this.optionsMenuInstance.transform.localScale = Vector3.one;

            Slider[] sliders =this.optionsMenuInstance.GetComponentsInChildren<Slider>();

            // set focus to first slider
            GameObject firstFocusedObject = sliders.First().gameObject;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firstFocusedObject);

            // The last Button of the options menu is taken as its cancel button; clicking it runs
            // CloseOptionsMenu.
            Button cancelButton = this.optionsMenuInstance.GetComponentsInChildren<Button>().Last();
            
            cancelButton.onClick.AddListener(() => this.CloseOptionsMenu());
        }

        public void OnReturnToWorldMap()
        {
            var text = GameSessionModel.IsSpeedrun
                           ? UILocalizationKeys.MainMenu_Speedrun_Mode_ExitSpeedrunConfirmation
                           : UILocalizationKeys.InGameMenu_ExitToWorldMapConfirmation;

            // Yes runs DoExitFromLevel; No passes an empty action.
            AtomicMessagebox message = AtomicMessagebox.ShowMessage(
                Localizer.Get(text),
                this.DoExitFromLevel,
                () => { },
                Localizer.Get(UILocalizationKeys.Button_Yes),
                Localizer.Get(UILocalizationKeys.Button_No),
                true);

            message.DisableScrolling();
        }

        /// <summary>
        /// The last Button under this menu is the default selection, and it is selected again when
        /// the options menu closes.
        /// </summary>
        protected override Selectable GetDefaultSelectionControl()
        {
            return GetComponentsInChildren<Button>().Last();
        }

        protected override void OnEscape()
        {
            // Unity's null check treats a destroyed options menu as null, so this runs only while
            // one is open.
            if (this.optionsMenuInstance != null)
            {
                this.CloseOptionsMenu();
            }
            this.CloseMenu();
        }

        private void CloseOptionsMenu()
        {
            Destroy(this.optionsMenuInstance.gameObject);
            this.Visual.SetActive(true);
            GameObject defaultControl = this.GetDefaultSelectionControl().gameObject;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(defaultControl);
        }

         /// <summary>
         /// Speedrun exits skip saving and load MainMenu; otherwise progress is saved and camp
         /// items cleared before the Map scene loads.
         /// </summary>
         private void DoExitFromLevel()
         {
             if (GameSessionModel.IsSpeedrun)
             {
                     SceneManager.LoadScene("MainMenu");
                    return;
             }

             // save the game progress
             SaveGameUtility.Save();
             // clean camp state
             GameSessionModel.ClearCampItems();

             SceneManager.LoadScene("Map");

         }

        

        private void Start()
        {
            this.panel = this.transform.GetChild(0);

            // In speedrun mode the return button is relabelled to exit to the main menu, and
            // Refresh applies the new key.
            if (GameSessionModel.IsSpeedrun)
            {
                var localize = this.ButtonReturnToMainMenu.GetComponentInChildren<AtomicLocalizeText>();
                localize.Key = UILocalizationKeys.InGameMenu_ExitToMainMenu_Title;

                 localize.Refresh();
            }
        }
    }
}
