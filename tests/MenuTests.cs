/*
 * Drives the main menu, message boxes, intro screen, scene fades and video settings through key
 * presses and button clicks, then checks focus, shown text, saved settings and screen state.
 * LoadMainMenu boots the game, loads MainMenu and stores its MenuActionsController in the static
 * menu field, which the tests then read. Click invokes a button's onClick and runs one frame so
 * its effects show before the asserts. Press comes from SceneParts. Tests that change shared
 * state, such as the quitting flag, the screen mode or a running fade, put it back or wait it out
 * so later tests start clean.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.Options;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Dinocide.Tests.SceneParts;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;
using GameScenes = Assets.BelnoFen.Scripts.UI.SceneManager;

namespace Dinocide.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Shared by all tests and replaced on each LoadMainMenu, so it is valid only after that
        /// call.
        /// </summary>
        private static MenuActionsController menu;

        [Fact]
        public void MainMenuFocusMovesWithTheKeysItsButtonsOpenTheMenusAndReturnAndQuitQuits()
        {
            LoadMainMenu();
            var mainButtons = menu.MenuObjects[0].GetComponentsInChildren<Button>();
            // Entering the main menu focuses its first button.
            Assert.Same(mainButtons[0].gameObject, FocusManager.Instance.SelectedObject);
            Assert.Equal("v1.0.6 Demo", menu.VersionText.text);
            AssertMusic(MusicId.MainMenu);

            Press(KeyCode.DownArrow);
            Assert.Same(mainButtons[1].gameObject, FocusManager.Instance.SelectedObject);
            // AtomicText's focus state follows the keyboard focus from one button to the next.
            Assert.False(mainButtons[0].GetComponentInChildren<AtomicText>().IsFocused);
            Assert.True(mainButtons[1].GetComponentInChildren<AtomicText>().IsFocused);

            // The third main button opens menu object 1, hides the main panel and focuses that
            // panel's slider first.
            Click(mainButtons[2]);
            Assert.False(menu.MenuObjects[0].activeSelf);
            Assert.Same(menu.MenuObjects[1].GetComponentInChildren<Slider>().gameObject, EventSystem.current.currentSelectedGameObject);
            // The config file is deleted before pressing C, so its reappearance proves that
            // backing out of this menu saves the settings.
            File.Delete(Global.Config.FilePath);
            Press(KeyCode.C);
            Assert.True(menu.MenuObjects[0].activeSelf);
            Assert.True(File.Exists(Global.Config.FilePath));

            Click(mainButtons[0]);
            Assert.True(menu.MenuObjects[3].activeSelf);
            Press(KeyCode.C);

            // The fourth main button opens the extras panel, menu object 2.
            Click(mainButtons[3]);
            var extras = menu.MenuObjects[2].GetComponentsInChildren<Button>();
            Click(extras[0]);
            var credits = UnityEngine.Object.FindObjectOfType<AtomicMessagebox>();
            Assert.Contains("BelnoFen Studio", credits.Text);
            Assert.Equal("Close", credits.PositiveButtonControl.GetComponentInChildren<Text>().text);
            Press(KeyCode.C);
            // C closes the credits box and leaves the extras panel open.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<AtomicMessagebox>());
            Assert.True(menu.MenuObjects[2].activeSelf);
            Click(extras[1]);
            Click(extras[2]);
            // Only the last two opened URLs are compared, so URLs opened earlier in the run do not
            // matter.
            Assert.Equal(new[] { "https://belnofen.com/blog", "https://belnofen.com/dinocide" }, Application.OpenedUrls.Skip(Application.OpenedUrls.Count - 2));
            Press(KeyCode.C);
            Assert.True(menu.MenuObjects[0].activeSelf);

            // the booted game stays alive: its Main sits out the quit message
            Main.Instance.gameObject.SetActive(false);
            // The fifth main button quits.
            Click(mainButtons[4]);
            Assert.True(FrameLoop.IsQuitting);
            // IsQuitting is static, so it is reset through reflection with a null target;
            // otherwise later tests would see a loop that is quitting.
            typeof(FrameLoop).GetProperty(nameof(FrameLoop.IsQuitting)).SetValue(null, false);
            Main.Instance.gameObject.SetActive(true);
        }

        [Fact]
        public void MessageboxShowsItsTextFocusesTheAskedButtonAndRunsTheButtonsActions()
        {
            LoadMainMenu();
            // Each action appends its mark, so ran records which actions ran and in what order.
            var ran = string.Empty;

            // With these arguments the default No label is shown and focus starts on the negative
            // button.
            var box = Show(AtomicMessagebox.ShowMessage("Delete?", () => ran += "yes", () => ran += "no", null, null, false));
            Assert.Equal("Delete?", box.TextControl.text);
            Assert.Equal("No", box.NegativeButtonControl.GetComponentInChildren<Text>().text);
            Assert.Same(box.NegativeButtonControl.gameObject, FocusManager.Instance.SelectedObject);
            Click(box.PositiveButtonControl);
            Assert.Equal("yes", ran);
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // this checks that clicking closes the box.
            Assert.True(box == null);

            // Passing a positive label replaces the default one and moves the first focus to the
            // positive button.
            box = Show(AtomicMessagebox.ShowMessage("Sure?", () => ran += "+", () => ran += "-", "Go"));
            Assert.Equal("Go", box.PositiveButtonControl.GetComponentInChildren<Text>().text);
            Assert.Same(box.PositiveButtonControl.gameObject, FocusManager.Instance.SelectedObject);
            Press(KeyCode.Return);
            Assert.Equal("yes-", ran);

            // without a negative action its button is hidden and the keys run the positive one, once the input delay is over
            box = Show(AtomicMessagebox.ShowMessage("Done", () => ran += "!"));
            Assert.False(box.NegativeButtonControl.gameObject.activeSelf);
            // For one second the box ignores keys: the first C leaves ran and the box unchanged.
            box.InputDelay = 1f;
            Press(KeyCode.C);
            Assert.Equal("yes-", ran);
            Assert.False(box == null);
            // After the delay, the same key runs the positive action and destroys the box.
            GameBoot.RunSeconds(1f);
            Press(KeyCode.C);
            Assert.Equal("yes-!", ran);
            Assert.True(box == null);
        }

        [Fact]
        public void IntroGoesToTheMapWhenItsAnimationEndsOrStartIsPressedAfterTwoSeconds()
        {
            GameBoot.EnsureBooted();
            // Both scenes are built as single objects, so only IntroScreen decides when to move
            // on.
            EngineScenes.RegisterSceneBuilder("Intro", () => new GameObject("Intro", typeof(Animator), typeof(IntroScreen)));
            EngineScenes.RegisterSceneBuilder("Map", () => new GameObject("Map"));

            EngineScenes.LoadScene("Intro");
            GameBoot.RunFrames(2);
            // This Return comes too early, so after 30 more frames the intro is still loaded.
            Press(KeyCode.Return);
            GameBoot.RunFrames(30);
            Assert.Equal("Intro", Application.loadedLevelName);
            GameBoot.RunSeconds(2f);
            Press(KeyCode.Return);
            WaitForSceneChange();
            Assert.Equal("Map", Application.loadedLevelName);

            EngineScenes.LoadScene("Intro");
            GameBoot.RunFrames(2);
            // The second run ends the intro through its animation-end message instead of a key.
            GameObject.Find("Intro").SendMessage("OnAnimationEnd");
            WaitForSceneChange();
            Assert.Equal("Map", Application.loadedLevelName);
        }

        [Fact]
        public void GameSceneSwitchFadesOutLoadsTheSceneRunsTheLevelLoadedActionAndFadesIn()
        {
            GameBoot.EnsureBooted();
            EngineScenes.RegisterSceneBuilder("Map", () => new GameObject("Map"));
            EngineScenes.RegisterSceneBuilder("Shop", () => new GameObject("Shop"));
            EngineScenes.LoadScene("Map");
            WaitForSceneChange(); // the fade that a scene load starts (or one left by another test) is over

            // A second load asked for during the running switch has no effect: the scene ends as
            // Shop, not Intro.
            GameScenes.LoadScene("Shop");
            GameScenes.LoadScene("Intro");
            // The fade component sits on the object named SceneManager and is checked below after
            // it has been destroyed.
            var fade = GameObject.Find("SceneManager").GetComponent<SceneChangeFadeEffect>();
            RunRealFrames(10);
            var image = fade.GetComponent<Image>();
            // Ten frames in, the fade is partly opaque, input is captured and the old scene is
            // still loaded.
            Assert.InRange(image.color.a, 0.05f, 0.99f);
            Assert.True(GameInput.Instance.IsInputCaptured);
            Assert.Equal("Map", Application.loadedLevelName);

            // Once Shop is loaded, IsFadeOut is still true, input is released, and the new scene's
            // object exists.
            Assert.True(RunRealFramesUntil(() => Application.loadedLevelName == "Shop"));
            Assert.True(GameScenes.IsFadeOut);
            Assert.False(GameInput.Instance.IsInputCaptured);
            Assert.NotNull(GameObject.Find("Shop"));

            Assert.True(RunRealFramesUntil(() => !GameScenes.IsFadeOut));
            // When IsFadeOut turns false, the fade component has been destroyed.
            Assert.True(fade == null);
            Assert.Equal("Shop", Application.loadedLevelName);
        }

        [Fact]
        public void VideoSwitchersCycleTheModesShowTheirNamesSaveThemAndApplyThemToTheScreen()
        {
            LoadMainMenu();
            // The third main button opens the options, which hold both switchers.
            Click(menu.MenuObjects[0].GetComponentsInChildren<Button>()[2]);
            var screenMode = menu.GetComponentInChildren<ScreenModeSwitcherControl>();
            var renderMode = menu.GetComponentInChildren<RenderModeSwitcherControl>();
            Assert.Equal("Windowed", screenMode.ValueControl.text);
            Assert.Equal("Pixel perfect", renderMode.ValueControl.text);

            // Two Down presses reach the screen mode switcher, and Right moves it to the next
            // mode.
            Press(KeyCode.DownArrow);
            Press(KeyCode.DownArrow);
            Press(KeyCode.RightArrow);
            Assert.Equal("Fullscreen", screenMode.ValueControl.text);
            // Setting reads the file each time, so these checks cover what was saved, not only
            // what is shown.
            Assert.Equal("Fullscreen", Setting("screen_mode"));
            Assert.True(Screen.fullScreen);
            Assert.Equal(1920, Screen.width);

            Press(KeyCode.DownArrow);
            // In fullscreen the render switcher can be used, and Right cycles Stretched then
            // Smooth; Left goes back to Stretched.
            Assert.True(renderMode.GetComponent<Button>().interactable);
            Press(KeyCode.RightArrow);
            Assert.Equal("Stretched", renderMode.ValueControl.text);
            Assert.Equal("Stretched", Setting("render_mode"));
            Press(KeyCode.RightArrow);
            Assert.Equal("Smooth", renderMode.ValueControl.text);
            Press(KeyCode.LeftArrow);
            Assert.Equal(GameRenderMode.Stretched, VideoSettingsManager.RenderMode);

            // back to windowed: the render mode is Normal there, and its switcher is off
            Press(KeyCode.UpArrow);
            Press(KeyCode.LeftArrow);
            GameBoot.RunFrames(1);
            Assert.Equal("Windowed", Setting("screen_mode"));
            // The saved value Normal is shown as Pixel perfect, and the disabled switcher keeps
            // that label.
            Assert.Equal("Normal", Setting("render_mode"));
            Assert.Equal("Pixel perfect", renderMode.ValueControl.text);
            Assert.False(renderMode.GetComponent<Button>().interactable);
            Assert.False(Screen.fullScreen);
            Assert.Equal(1600, Screen.width);
        }

        [Fact]
        public void ScreenModeNoticeShowsTheModesAndTheWatcherTakesAChangedScreen()
        {
            LoadMainMenu();
            var notice = new GameObject("Notice");
            // The object stays inactive until TextControl is set, so the notice's enable-time code
            // finds its text control.
            notice.SetActive(false);
            notice.AddComponent<CanvasGroup>();
            notice.AddComponent<ScreenModeNotice>().TextControl = notice.AddComponent<Text>();
            notice.SetActive(true);
            Assert.Equal("Screen mode: windowed. Render mode: pixel perfect. Change them in the options.", notice.GetComponent<Text>().text);

            var guiCamera = new GameObject("GUICamera", typeof(UnityEngine.Camera), typeof(GUICameraSingletone));
            // The GUI camera singleton is pointed at its own camera, which the canvas should pick
            // up.
            guiCamera.GetComponent<GUICameraSingletone>().GUICamera = guiCamera.GetComponent<UnityEngine.Camera>();
            new GameObject("Watchers", typeof(ScreenStateWatcher), typeof(PixelPerfectWatcher));
            var canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(PixelPerfectCanvas)).GetComponent<Canvas>();
            // worldCamera is cleared, so the later Same check shows that the watchers assigned it.
            canvas.worldCamera = null;
            GameBoot.RunFrames(1);

            // 1280 wide fullscreen is requested, but the width read back is 1920, so the watcher
            // applies its own fullscreen size.
            Screen.SetResolution(1280, 720, true);
            GameBoot.RunFrames(2);
            Assert.Equal(GameScreenMode.Fullscreen, VideoSettingsManager.ScreenMode);
            Assert.Equal("Fullscreen", Setting("screen_mode"));
            Assert.Equal(1920, Screen.width);
            // After the change the canvas renders through the GUI camera in ScreenSpaceCamera
            // mode.
            Assert.Same(guiCamera.GetComponent<UnityEngine.Camera>(), canvas.worldCamera);
            Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
            // Puts the screen back to windowed for later tests.
            VideoSettingsManager.ScreenMode = GameScreenMode.Windowed;
        }

        private static void LoadMainMenu()
        {
            GameBoot.EnsureBooted();
            EngineScenes.LoadScene("MainMenu");
            // Two frames let the menu start before its controller is looked up.
            GameBoot.RunFrames(2);
            menu = UnityEngine.Object.FindObjectOfType<MenuActionsController>();
        }

        private static AtomicMessagebox Show(AtomicMessagebox box)
        {
            // Two frames let the box build and take focus; the same box is returned so calls can
            // be nested.
            GameBoot.RunFrames(2);
            return box;
        }

        private static void Click(Button button)
        {
            button.onClick.Invoke();
            GameBoot.RunFrames(1);
        }

        private static string Setting(string name)
        {
            return XDocument.Load(Global.Config.FilePath).Descendants(name).Single().Value;
        }

        private static void WaitForSceneChange()
        {
            // One frame lets a pending load begin, and then real frames run until no fade is
            // active and its effect object is gone; the assert fails if that never happens.
            GameBoot.RunFrames(1);
            Assert.True(RunRealFramesUntil(() => !GameScenes.IsFadeOut && UnityEngine.Object.FindObjectOfType<SceneChangeFadeEffect>() == null));
        }
    }
}
