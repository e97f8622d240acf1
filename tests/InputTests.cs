/*
 * Drives the game's input layer end to end inside a booted game, with keyboard keys simulated
 * through UnityEngine.Input.SetKey and virtual gamepads connected through Rewired. Each test
 * advances the game with GameBoot frame by frame and then checks GameInput, the controls menu and
 * its keybinder dialog, the gamepad rebinder, the gamepad watcher, the menu gamepad item or the
 * screenshot watcher. Press and Connect record every key and pad they touch, so Dispose can
 * release them, load an empty scene and save the default bindings. That way the next test starts
 * with default bindings both in memory and on disk. Scenes come either from the game's MainMenu or
 * from SceneParts.LoadScene with a builder callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.GenericInput;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Enums.Config;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.GamepadRemapMenu;
using Assets.BelnoFen.Scripts.UI.Options;
using Assets.BelnoFen.Scripts.Utilities;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Dinocide.Tests.SceneParts;
using Object = UnityEngine.Object;

namespace Dinocide.Tests
{
    public class InputTests : IDisposable
    {
        /// <summary>
        /// Element table for every virtual pad; the ids here are the ones the tests pass to
        /// SetAxisValue and SetButtonValue: 0 and 1 are the left stick axes, 4 to 7 the buttons A,
        /// B, X and Start.
        /// </summary>
        private static readonly ControllerElementIdentifier[] PadElements =
            {
                new ControllerElementIdentifier(0, "Left Stick X", ControllerElementType.Axis),
                new ControllerElementIdentifier(1, "Left Stick Y", ControllerElementType.Axis),
                new ControllerElementIdentifier(4, "Button A", ControllerElementType.Button),
                new ControllerElementIdentifier(5, "Button B", ControllerElementType.Button),
                new ControllerElementIdentifier(6, "Button X", ControllerElementType.Button),
                new ControllerElementIdentifier(7, "Start", ControllerElementType.Button)
            };

        /// <summary>
        /// Every key Press touched, in either direction, possibly more than once; Dispose sets each
        /// one up again, so no key stays held into the next test, and a duplicate only repeats the
        /// release.
        /// </summary>
        private readonly List<KeyCode> pressedKeys = new List<KeyCode>();

        /// <summary>
        /// Pads connected through Connect, which Dispose disconnects.
        /// </summary>
        private readonly List<Joystick> pads = new List<Joystick>();

        public InputTests()
        {
            // Every test needs the booted game before it touches GameInput, Global.Config or
            // scenes.
            GameBoot.EnsureBooted();
        }

        public void Dispose()
        {
            this.pressedKeys.ForEach(k => UnityEngine.Input.SetKey(k, false));
            this.pads.ForEach(ReInput.controllers.DisconnectJoystick);
            // An empty scene removes the menus, dialogs and watchers the test built, before the
            // bindings are reset below.
            LoadScene("InputTests.Empty", () => { });
            GameBoot.RunSeconds(0.5f);
            // Resetting and saving writes the defaults back to the settings file, so a rebinding
            // made here (V, X, a gamepad map) does not reach tests that create a new GameInput and
            // Load it.
            GameInput.Instance.SetDefaultBinding();
            GameInput.Instance.Save();
        }

        [Fact]
        public void JumpKeyHeldIsDownInItsFirstFrameHoldWhileHeldUpWhenReleasedAndAPressCanBeConsumed()
        {
            // Press runs one frame after setting the key, so this checks the frame the key went
            // down, where Down and Hold are both true.
            this.Press(KeyCode.C, true);
            Assert.True(GameInput.IsGameKeyDown(GameKey.Jump_C) && GameInput.IsGameKeyHold(GameKey.Jump_C));
            // In the second frame with C still held, Down is over and only Hold remains.
            GameBoot.RunFrames(1);
            Assert.False(GameInput.IsGameKeyDown(GameKey.Jump_C));
            Assert.True(GameInput.IsGameKeyHold(GameKey.Jump_C));
            this.Press(KeyCode.C, false);
            Assert.True(GameInput.IsGameKeyUp(GameKey.Jump_C));
            Assert.False(GameInput.IsGameKeyHold(GameKey.Jump_C));

            // Space is Jump_C's alternative key by default (see the defaults test), and
            // ReleaseGameKeyDown consumes that press within the same frame.
            this.Press(KeyCode.Space, true);
            GameInput.ReleaseGameKeyDown(GameKey.Jump_C);
            Assert.False(GameInput.IsGameKeyDown(GameKey.Jump_C));
            this.Press(KeyCode.Space, false);
            this.Press(KeyCode.Space, true);
            // A fresh press reports Down to the call with true, which, as the next assertion
            // shows, also consumes it, so the plain call right after returns false.
            Assert.True(GameInput.IsGameKeyDown(GameKey.Jump_C, true));
            Assert.False(GameInput.IsGameKeyDown(GameKey.Jump_C));
        }

        [Fact]
        public void ControlsMenuRebindsAKeyThroughTheDialogSavesItAndANewStartLoadsIt()
        {
            LoadMainMenu();
            var menu = InputSettingsMenu.ShowMenu();
            // One frame lets the menu build its entries before Entry searches them.
            GameBoot.RunFrames(1);
            var entry = Entry(menu, GameKey.Ability_A);
            // J is Ability_A's default alternative key; its primary default is Z, checked after
            // the reload below.
            Assert.Equal("J", entry.TextKeyAlt.text);

            entry.TextKeyAlt.GetComponent<Button>().onClick.Invoke();
            // Ten frames give the InputKeybinderDialog time to appear after the click.
            GameBoot.RunFrames(10);
            Assert.NotNull(Object.FindObjectOfType<InputKeybinderDialog>());
            this.Press(KeyCode.V, true);
            this.Press(KeyCode.V, false);
            // Press and release of V are enough for the dialog to take the key and close.
            Assert.Null(Object.FindObjectOfType<InputKeybinderDialog>());
            Assert.Equal("V", entry.TextKeyAlt.text);

            menu.ButtonSave.onClick.Invoke();
            GameBoot.RunFrames(1);
            // The menu is a destroyed Unity object, which only compares equal to null through
            // Unity's overloaded ==, so Assert.Null would not see it.
            Assert.True(menu == null);
            this.Press(KeyCode.V, true);
            Assert.True(GameInput.IsGameKeyDown(GameKey.Ability_A));
            // Settings.xml has a single input element with one child per game key, and the
            // alternative key is stored in its alt_key attribute.
            var saved = XDocument.Load(Path.Combine(GameBoot.DynamicDataPath, "Settings.xml"));
            Assert.Equal("V", saved.Descendants("input").Single().Element("Ability_A").Attribute("alt_key").Value);

            // The booted config is kept and restored in finally, even if an assertion fails, so
            // later tests keep the global config the game booted with.
            var bootConfig = Global.Config;
            try
            {
                // A new config read from the saved file and a new GameInput loaded from it act as
                // a fresh start, apart from the running instance.
                Global.Config = new ConfigDinocide("Settings.xml");
                Assert.True(Global.Config.LoadSettings());
                var input = new GameInput();
                input.Load();
                // Only the alternative key changed, and the primary Z survives the round trip.
                Assert.Equal(KeyCode.Z, input.GetKeyBinding(GameKey.Ability_A).Key);
                Assert.Equal(KeyCode.V, input.GetKeyBinding(GameKey.Ability_A).AltKey);
            }
            finally
            {
                Global.Config = bootConfig;
            }
        }

        [Fact]
        public void KeybinderDialogCancelsOnEscapeWarnsOnAKeyInUseAndTheSecondPressTakesItFromTheMenusSave()
        {
            LoadMainMenu();
            var menu = InputSettingsMenu.ShowMenu();
            GameBoot.RunFrames(1);
            var entry = Entry(menu, GameKey.Jump_C);

            var key = entry.TextKey.GetComponent<Button>();
            key.onClick.Invoke();
            GameBoot.RunFrames(10);
            // Escape cancels the dialog, and the binding keeps its C.
            this.Press(KeyCode.Escape, true);
            this.Press(KeyCode.Escape, false);
            Assert.Null(Object.FindObjectOfType<InputKeybinderDialog>());
            Assert.Equal("C", entry.TextKey.text);

            key.onClick.Invoke();
            GameBoot.RunFrames(10);
            // X is Attack_B's key, so the first press only shows the warning and leaves the dialog
            // open.
            this.Press(KeyCode.X, true);
            this.Press(KeyCode.X, false);
            var dialog = Object.FindObjectOfType<InputKeybinderDialog>();
            Assert.Equal("This key is already bound to " + GameKey.Attack_B.GetLocalized(), dialog.Text.text);
            // The same key pressed again confirms it despite the warning and closes the dialog.
            this.Press(KeyCode.X, true);
            this.Press(KeyCode.X, false);
            // Again Unity's overloaded == is needed to see the destroyed dialog as null.
            Assert.True(dialog == null);
            Assert.Equal("X", entry.TextKey.text);

            // the key stays with the game key bound first; the other keeps its alternative key
            menu.ButtonSave.onClick.Invoke();
            Assert.Equal(KeyCode.X, GameInput.Instance.GetKeyBinding(GameKey.Attack_B).Key);
            Assert.Null(GameInput.Instance.GetKeyBinding(GameKey.Jump_C).Key);
            Assert.Equal(KeyCode.Space, GameInput.Instance.GetKeyBinding(GameKey.Jump_C).AltKey);
        }

        [Fact]
        public void SavedBindingsMissingAGameKeyGetItsDefaultIfFreeAndUnreadableOnesFallBackToTheDefaults()
        {
            // A separate GameInput loads straight from the Input setting; Dispose saves the
            // defaults, which overwrites what is set here.
            var input = new GameInput();
            // Only Left's primary key is saved: Left gets Z without an alternative, Ability_A
            // loses its default Z because Left holds it and keeps only J, and Jump_C, not in the
            // XML, keeps C and Space.
            Global.Config.SetSetting(GameSetting.Input, "<Left key=\"Z\" />");
            input.Load();
            Assert.Equal(new KeyBinding(KeyCode.Z, null), input.GetKeyBinding(GameKey.Left));
            Assert.Equal(new KeyBinding(null, KeyCode.J), input.GetKeyBinding(GameKey.Ability_A));
            Assert.Equal(new KeyBinding(KeyCode.C, KeyCode.Space), input.GetKeyBinding(GameKey.Jump_C));

            // Truncated XML cannot be read, so every game key returns to its defaults, e.g. Left
            // to LeftArrow and A, Ability_A to Z and J.
            Global.Config.SetSetting(GameSetting.Input, "<Left key=");
            input.Load();
            Assert.Equal(new KeyBinding(KeyCode.LeftArrow, KeyCode.A), input.GetKeyBinding(GameKey.Left));
            Assert.Equal(new KeyBinding(KeyCode.Z, KeyCode.J), input.GetKeyBinding(GameKey.Ability_A));
        }

        [Fact]
        public void GamepadRebinderMapsTheStickAndButtonsWritesTheMapAndTheWatcherLoadsItForTheNextGamepad()
        {
            // The pad is connected before the menus load, so the rebinder opens with a gamepad
            // present.
            var pad = this.Connect();
            LoadMainMenu();
            var menu = Object.FindObjectOfType<MenuActionsController>();
            menu.ShowOptionsMenu();
            var rebinder = GamepadMenu.ShowMenu();
            GameBoot.RunFrames(1);
            // Before the remap, item 0 shows the stick and item 4 shows Button A.
            Assert.Equal("Left Stick", rebinder.MapItems[0].ItemButtonText.text);
            Assert.Equal("Button A", rebinder.MapItems[4].ItemButtonText.text);

            // The focused button starts the capture, which the next frame begins.
            rebinder.FocusedButton.onClick.Invoke();
            GameBoot.RunFrames(1);
            // Each tuple is an axis id and a value; each push is held one frame and released one
            // frame, so the rebinder sees separate movements.
            foreach (var push in new[] { (1, 1f), (1, -1f), (0, -1f), (0, 1f) })
            {
                pad.SetAxisValue(push.Item1, push.Item2);
                GameBoot.RunFrames(1);
                pad.SetAxisValue(push.Item1, 0f);
                GameBoot.RunFrames(1);
            }

            // Buttons go in the order Start, A, B, X by the element ids above; afterwards item 4
            // reads Button X, and element 6 later acts as Jump_C.
            foreach (var button in new[] { 7, 4, 5, 6 })
            {
                pad.SetButtonValue(button, true);
                GameBoot.RunFrames(1);
                pad.SetButtonValue(button, false);
                GameBoot.RunFrames(1);
            }

            Assert.Equal("Done! Your gamepad is set up.", rebinder.NoticeText.text);
            Assert.Equal("Button X", rebinder.MapItems[4].ItemButtonText.text);
            Assert.Equal(Path.Combine(GameBoot.DynamicDataPath, "GamepadSettings.xml"), GamepadRebinder.MapFilePath);
            Assert.True(File.Exists(GamepadRebinder.MapFilePath));
            GameBoot.RunSeconds(0.4f); // the input stays captured a while after the remap
            // Space closes the rebinder, and the options menu, MenuObjects[1], is shown again.
            this.Press(KeyCode.Space, true);
            Assert.True(rebinder == null);
            Assert.True(menu.MenuObjects[1].activeSelf);

            ReInput.controllers.DisconnectJoystick(pad);
            // Only a GamepadWatcher exists in this scene; the first pad is gone, so the watcher
            // must handle the pad connected after it starts.
            LoadScene("InputTests.Watcher", () => new GameObject("GamepadWatcher").AddComponent<GamepadWatcher>());
            GameBoot.RunSeconds(0.4f);
            var nextPad = this.Connect();
            // Element 6, Button X, now triggers Jump_C and no longer Ability_A, which shows the
            // watcher loaded the written map.
            nextPad.SetButtonValue(6, true);
            GameBoot.RunFrames(2);
            Assert.True(GameInput.IsGameKeyHold(GameKey.Jump_C));
            Assert.False(GameInput.IsGameKeyHold(GameKey.Ability_A));
            // Axis 1 at -1 makes Down.
            nextPad.SetAxisValue(1, -1f);
            GameBoot.RunFrames(1);
            Assert.True(GameInput.IsGameKeyDown(GameKey.Down));
        }

        [Fact]
        public void GamepadRebinderOpenedWithNoGamepadShowsItsWelcomeIgnoresRebindAndCloses()
        {
            LoadMainMenu();
            Object.FindObjectOfType<MenuActionsController>().ShowOptionsMenu();
            var rebinder = GamepadMenu.ShowMenu();
            GameBoot.RunFrames(1);
            // With no pad connected, the rebinder shows its welcome text.
            Assert.Equal("Press Rebind to set up the buttons of your gamepad.", rebinder.NoticeText.text);

            rebinder.FocusedButton.onClick.Invoke();
            GameBoot.RunFrames(1);
            // Rebind does nothing without a pad, and input stays uncaptured, so Space below
            // reaches the rebinder and closes it.
            Assert.False(GameInput.Instance.IsInputCaptured);
            this.Press(KeyCode.Space, true);
            Assert.True(rebinder == null);
        }

        [Fact]
        public void MenuGamepadItemFollowsTheGamepadConnectingAndDisconnecting()
        {
            Button button = null;
            LoadScene(
                "InputTests.Menu",
                () =>
                {
                    var item = new GameObject("GamepadMenuItem");
                    // The item stays inactive while its parts are added, so MenuGamepadObserver
                    // only starts when the text and button exist.
                    item.SetActive(false);
                    Child<AtomicText>(item, "Text");
                    button = item.AddComponent<Button>();
                    item.AddComponent<MenuGamepadObserver>();
                    item.SetActive(true);
                });
            var text = button.GetComponentInChildren<AtomicText>();
            // No pad is connected at the start, so the item is inactive and styled as such.
            Assert.False(button.interactable);
            Assert.Equal(AtomicTextStyleId.MenuItemInactive, text.StyleId);

            // Connecting and disconnecting change the item at once, with no frame run in between.
            var pad = this.Connect();
            Assert.True(button.interactable);
            Assert.Equal(AtomicTextStyleId.MenuItem, text.StyleId);

            ReInput.controllers.DisconnectJoystick(pad);
            Assert.False(button.interactable);
            Assert.Equal(AtomicTextStyleId.MenuItemInactive, text.StyleId);
        }

        [Fact]
        public void ScreenshotKeyWritesAnImageShowsTheMessageAndAPressDuringTheMessageWaitsAFrame()
        {
            LoadScene(
                "InputTests.Screenshot",
                () =>
                {
                    BuildScreenshotScene();
                    new GameObject("ScreenshotWatcher").AddComponent<ScreenshotWatcher>();
                });
            // The folder may not exist yet; the files already there are excluded, so the single
            // new file is the screenshot.
            var before = Directory.Exists(PathHelper.ScreenshotsFolder) ? Directory.GetFiles(PathHelper.ScreenshotsFolder) : new string[0];

            this.Press(KeyCode.F12, true);
            // Press runs one frame, and in it F12 has already written the image.
            var shot = Directory.GetFiles(PathHelper.ScreenshotsFolder).Except(before).Single();
            Assert.Matches(@"Dinocide_Screenshot_.+\.png$", shot);
            Assert.True(new FileInfo(shot).Length > 0);
            var message = ScreenshotCapturedMessage.Instance;
            Assert.NotNull(message);

            this.Press(KeyCode.F12, false);
            // A second capture while the message shows removes it in that frame and brings it back
            // in the next frame; after 1.6 seconds it is gone.
            this.Press(KeyCode.Print, true);
            Assert.Null(ScreenshotCapturedMessage.Instance);
            GameBoot.RunFrames(1);
            Assert.NotNull(ScreenshotCapturedMessage.Instance);
            GameBoot.RunSeconds(1.6f);
            Assert.Null(ScreenshotCapturedMessage.Instance);
        }

        private static void LoadMainMenu()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
            // One frame lets the loaded MainMenu scene become active.
            GameBoot.RunFrames(1);
        }

        private static void BuildScreenshotScene()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var prefabs = new GameObject("ControlsPrefabs").AddComponent<ControlsPrefabs>();
            prefabs.ScreenshotCapturedMessagePrefab = Prefab<ScreenshotCapturedMessage>("ScreenshotCapturedMessage");
            Resources.Register("Prefabs/InputTests/ScreenshotCapturedMessage", prefabs.ScreenshotCapturedMessagePrefab.gameObject);
            prefabs.ScreenshotCapturedMessagePrefab.gameObject.SetActive(true);
        }

        private static InputSettingsEntry Entry(InputSettingsMenu menu, GameKey gameKey)
        {
            // Single throws if no entry, or more than one, has that game key.
            return menu.ParentForControlsEntries.GetComponentsInChildren<InputSettingsEntry>().Single(e => e.GameKey == gameKey);
        }

        private void Press(KeyCode key, bool isDown)
        {
            this.pressedKeys.Add(key);
            UnityEngine.Input.SetKey(key, isDown);
            // Each call runs exactly one frame, so the state right after reflects the frame in
            // which the key changed.
            GameBoot.RunFrames(1);
        }

        private Joystick Connect()
        {
            // Connecting with the shared element table gives every test pad the same element ids.
            var pad = ReInput.controllers.ConnectJoystick(PadElements);
            this.pads.Add(pad);
            return pad;
        }
    }
}
