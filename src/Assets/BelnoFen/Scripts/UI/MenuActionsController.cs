/*
 * Drives the main menu screens. MenuObjects holds one panel per screen, and openedMenuIndex picks
 * the one that ShowMenu activates after hiding all the others. In this class index 0 is the main
 * menu, 1 options, 2 extras and 3 the save slot screen. Buttons call the Show methods, Return,
 * StartGame and the message box methods, while Update maps the Jump_C and Start keys to closing a
 * message box or going back. Starting a game stores the slot, loads its save and picks the next
 * scene.
 */
using System;
using System.Linq;
using System.Text;
using Assets.BelnoFen.GameEngine.Common.GenericInput;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.LanguageSelection;
using Assets.BelnoFen.Scripts.UI.Options;
using Assets.BelnoFen.Scripts.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI
{
    public class MenuActionsController : MonoBehaviour
    {
        private const int OptionsMenuIndex = 1;

        public GameObject[] MenuObjects;

        public Text VersionText;

        private Color defaultTextColor;

        /// <summary>
        /// Index into MenuObjects of the screen that ShowMenu activates; it must stay within the
        /// array bounds.
        /// </summary>
        private int openedMenuIndex;

        /// <summary>
        /// Only ever set to 0 in this class, so Return and the back key in Update always lead to
        /// the main menu.
        /// </summary>
        private int previousMenuIndex;

        /// <summary>
        /// Set once the options back button has its Return listener, so reopening the options
        /// screen does not add a second listener that would call Return twice per click.
        /// </summary>
        private bool isOptionsBackJoined;

        public void DeleteGame(byte slotId)
        {
            SaveGameUtility.DeleteSave(slotId);
            // Notifies the scene's save manager after the slot's save is deleted.
            SceneSingleton<SaveGameManager>.Instance.OnGameSaveUpdate();
        }

        public void QuitGame()
        {
            Application.Quit();
        }

        public void Return()
        {
            // Settings are saved when the options screen is left through Return.
            if (this.openedMenuIndex == OptionsMenuIndex)
            {
                Global.Config.SaveSettings();
            }
            this.openedMenuIndex = this.previousMenuIndex;
            this.ShowMenu();
        }

        public void ShowExtrasMenu()
        {
            this.openedMenuIndex = 2;
            this.ShowMenu();
        }

        public void ShowMainMenu()
        {
            this.ShowMenu();
        }

        public void ShowMenu()
        {
            // Hides every panel first, which also unpauses the game, so only one screen is visible
            // at a time.
            this.CloseAllMenu();

            var menu = this.MenuObjects[this.openedMenuIndex];
            if (menu.activeInHierarchy)
            {
                return;
            }

            menu.SetActive(true);

            // The first slider on the options screen, or the first button on any other screen,
            // receives keyboard and gamepad focus. First throws if the panel has no such child, so
            // each panel needs at least one.
            GameObject focusObject;
            if (this.openedMenuIndex == OptionsMenuIndex)
            {
                var sliders = menu.GetComponentsInChildren<Slider>();
                focusObject = sliders.First().gameObject;

                if (!this.isOptionsBackJoined)
                {
                    // Takes the last Button found on the options panel as its back button.
                    var back = menu.GetComponentsInChildren<Button>().Last();
                    back.onClick.AddListener(() => this.Return());
                    this.isOptionsBackJoined = true;
                }
            }
            else
            {
                var buttons = menu.GetComponentsInChildren<Button>();
                focusObject = buttons.First().gameObject;
            }

            BaseMusicManager<DinocideMusicManager>.Instance.PlayMusicById(MusicId.MainMenu, true);

            EventSystem.current.SetSelectedGameObject(focusObject);
        }

        public void ShowOptionsMenu()
        {
            this.openedMenuIndex = OptionsMenuIndex;
            this.ShowMenu();
        }

        public void ShowStartGameMenu()
        {
            this.openedMenuIndex = 3;
            this.ShowMenu();
        }

        public void ShowStartGameMessageBox(byte slotId)
        {
            var builder = new StringBuilder();
            builder.AppendLine("Welcome to Dinocide!")
                   .AppendLine()
                   .AppendLine("This demo contains only a few levels specifically designed for the purposes of this demo.")
                   .AppendLine()
                   .AppendLine("We hope that it can give you a good feel for the game and help you decide whether or not it is something you would enjoy!");
            
            var messageText = builder.ToString();

            // The OK callback starts the game in the chosen slot, so the slot is loaded only after
            // the message is acknowledged.
            var messageBox =
                AtomicMessagebox.ShowMessage(
                    messageText,
                    () =>
                        {
                            this.StartGame(slotId);
                        },
                    null,
                    Localizer.Get(UILocalizationKeys.Button_OK),
                    null,
                    true);

            // Left-aligns the message text and switches it to the credits style; Refresh then
            // applies the new style id.
            messageBox.TextControl.alignment = TextAnchor.UpperLeft;

            var textControl = messageBox.TextControl.GetComponent<AtomicText>();
            textControl.StyleId = AtomicTextStyleId.Credits;
            textControl.Refresh();
        }

        public void StartGame(byte slotId)
        {
            this.openedMenuIndex = 0;
            this.previousMenuIndex = 0;
            GameSessionModel.GameSlotId = slotId;
            SaveGameUtility.Load();

            // The intro plays when the first node of the world map is not yet among the save's
            // completed levels; otherwise the game goes straight to the map. For example, a fresh
            // save with no completed levels loads "Intro".
            if (!SaveGameDataContainer.CompletedLevels.Exists(id => id == XmlDataProvider.Instance.XmlOther.WorldMap.Nodes.First().Id))
            {
                SceneManager.LoadScene("Intro");
            }
            else
            {
                SceneManager.LoadScene("Map");
            }
        }

        public void StartSpeedRunMode()
        {
            var builder = new StringBuilder();
            builder.AppendLine("Speedrun mode is available in the full version of the game. It allows you to play through a specially designed sequence of levels competing to get the best time.");
            
            var messageText = builder.ToString();

            // This message box only informs, so its OK callback does nothing.
            var messageBox =
                AtomicMessagebox.ShowMessage(
                    messageText,
                    () =>
                    {
                    },
                    null,
                    Localizer.Get(UILocalizationKeys.Button_OK),
                    null,
                    true);

            messageBox.TextControl.alignment = TextAnchor.UpperLeft;

            var textControl = messageBox.TextControl.GetComponent<AtomicText>();
            textControl.StyleId = AtomicTextStyleId.Credits;
            textControl.Refresh();
        }

        private void CloseAllMenu()
        {
            foreach (var menu in this.MenuObjects)
            {
                menu.SetActive(false);
            }

            PauseManager.UnpauseGame();
        }

        private void Start()
        {
            this.openedMenuIndex = 0;
            this.previousMenuIndex = 0;

            this.ShowMenu();

            GameSessionModel.CleanupSession();

            this.VersionText.text = "v" + GameConstants.Version;

            // The flag is cleared first, so later starts of this controller do not reopen the
            // prompt unless it is set again.
            if (GameInitializer.IsRequiresLanguageSelection)
            {
                GameInitializer.IsRequiresLanguageSelection = false;
                LanguageSelectionMenu.ShowMenu();
            }
        }

        private void Update()
        {
            if (GameInput.IsGameKeyDown(GameKey.Jump_C, false) || GameInput.IsGameKeyDown(GameKey.Start, false))
            {
                // Jump_C or Start acts as a back key on any screen except the main one, unless a
                // language, gamepad or input settings overlay is open.
                if (this.openedMenuIndex != 0
                    && SceneSingleton<LanguageSelectionMenu>.Instance == null
                    && SceneSingleton<GamepadMenu>.Instance == null
                    && SceneSingleton<InputSettingsMenu>.Instance == null)
                {
                    // Both keys are released so that this press is used up by the back action.
                    GameInput.ReleaseGameKeyDown(GameKey.Jump_C);
                    GameInput.ReleaseGameKeyDown(GameKey.Start);

                    // An open message box takes priority: the first one found is closed instead of
                    // going back a screen.
                    if (FindObjectsOfType<AtomicMessagebox>().Length > 0)
                    {
                        var msg = FindObjectsOfType<AtomicMessagebox>().FirstOrDefault();
                        msg.Close();
                    }
                    else
                    {
                        this.Return();
                    }
                    return;
                }
            }

            // Outside the MainMenu scene, Start toggles the menu. On the main screen it shows or
            // hides the panels, and on any other screen it goes back to the previous one. In the
            // MainMenu scene the method stops here.
            if (!GameInput.IsGameKeyDown(GameKey.Start, false) || Application.loadedLevelName == "MainMenu")
            {
                return;
            }

            GameInput.ReleaseGameKeyDown(GameKey.Start);

            if (this.openedMenuIndex == 0)
            {
                if (!this.MenuObjects[this.openedMenuIndex].activeInHierarchy)
                {
                    this.ShowMainMenu();
                }
                else
                {
                    this.CloseAllMenu();
                }
            }
            else
            {
                this.openedMenuIndex = this.previousMenuIndex;
                this.ShowMenu();
            }
        }
    }
}
