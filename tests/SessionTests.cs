using System;
using System.IO;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.Speedrun;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.UI.GameEndScreen;
using Assets.BelnoFen.Scripts.UI.Localization;
using Assets.BelnoFen.Scripts.UI.StartGameMenu;
using Assets.BelnoFen.Scripts.UI.WorldMap;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Dinocide.Tests.SceneParts;
using Object = UnityEngine.Object;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Dinocide.Tests
{
    /// <summary>
    /// The game session: save slots on the main menu, the world map, pause and the in-game menu, the level's end and
    /// the end screens, each in a scene built as the game's scenes hold them.
    /// </summary>
    public class SessionTests : IDisposable
    {
        /// <summary>
        /// Every scene the game switches to in these tests gets the shared controls by default. A
        /// test registering its own builder for a name replaces this one.
        /// </summary>
        private static readonly string[] SceneNames = { "Intro", "Map", "CampScreen", "Level1", "FinalScreen", "GameEndScreen" };

        public SessionTests()
        {
            // xUnit makes a new instance for each test, so this runs before each one. EnsureBooted
            // lets only the first call boot.
            GameBoot.EnsureBooted();
            foreach (var name in SceneNames)
            {
                SceneManager.RegisterSceneBuilder(name, BuildControls);
            }

            // Reset before the test as well, so leftovers of another test class do not count
            // either.
            ResetSession();
        }

        private static string SavesFolder
        {
            get { return Path.Combine(GameBoot.DynamicDataPath, "Saves"); }
        }

        public void Dispose()
        {
            // Keys a failed test left held would otherwise be pressed in the next test.
            foreach (var key in new[] { KeyCode.Return, KeyCode.DownArrow, KeyCode.LeftArrow })
            {
                UnityEngine.Input.SetKey(key, false);
            }

            // Focus is given back so a test that broadcast its loss leaves no muted audio behind.
            FrameLoop.Broadcast("OnApplicationFocus", true);
            ResetSession();
            // An empty builder, so the next test starts from a scene with nothing in it.
            LoadScene("SessionTests.Empty", () => { });
            GameBoot.RunSeconds(0.5f);
            // Reset again after those frames, so whatever ran during them leaves nothing for the
            // next test.
            ResetSession();
        }

        [Fact]
        public void NewGameInAnEmptySlotStartsTheIntroAndTheSavedProgressComesBackWhenTheSlotIsContinued()
        {
            // ResetSession deleted the saves folder, so slot 0 is free here.
            var slot = LoadMainMenu().First();
            Assert.True(slot.ButtonNewGameControl.gameObject.activeSelf);
            Assert.False(slot.ButtonContinueControl.gameObject.activeSelf);
            Assert.Equal("SlotFree0", slot.IconControl.sprite.name);

            slot.ButtonNewGameControl.onClick.Invoke();
            Object.FindObjectOfType<AtomicMessagebox>().PositiveButtonControl.onClick.Invoke();
            WaitForScene("Intro");

            // Progress set once the Intro has loaded, saved to slot 0's file, then wiped from
            // memory. The values checked after Continue can then only come from the file.
            SaveGameDataContainer.CompletedLevels.Add(101);
            SaveGameDataContainer.CurrentNodeId = 102;
            SaveGameDataContainer.Gems = 42;
            SaveGameDataContainer.Weapons["Spear"] = 2;
            SaveGameDataContainer.Mounts["Raptor"] = 1;
            SaveGameUtility.Save();
            Assert.True(File.Exists(Path.Combine(SavesFolder, "GameSave0.sav")));
            SaveGameDataContainer.Reset();

            slot = LoadMainMenu().First();
            Assert.True(slot.ButtonContinueControl.gameObject.activeSelf);
            Assert.Equal("SlotUsed0", slot.IconControl.sprite.name);
            slot.ButtonContinueControl.onClick.Invoke();
            Object.FindObjectOfType<AtomicMessagebox>().PositiveButtonControl.onClick.Invoke();
            WaitForScene("Map");
            Assert.Equal(new[] { 101 }, SaveGameDataContainer.CompletedLevels);
            Assert.Equal(102, SaveGameDataContainer.CurrentNodeId);
            Assert.Equal(42, SaveGameDataContainer.Gems);
            Assert.Equal(2, SaveGameDataContainer.Weapons["Spear"]);
            Assert.Equal(1, SaveGameDataContainer.Mounts["Raptor"]);
        }

        [Fact]
        public void ASaveThatCannotWriteItsTemporaryFileKeepsTheSlotsPreviousSave()
        {
            SaveGameDataContainer.Gems = 42;
            SaveGameUtility.Save();
            // A directory in place of the temporary file makes the second save throw. The slot
            // must then still load the first save's 42, not 50.
            Directory.CreateDirectory(Path.Combine(SavesFolder, "GameSave0.sav.temp"));
            SaveGameDataContainer.Gems = 50;
            Assert.ThrowsAny<Exception>(SaveGameUtility.Save);

            SaveGameUtility.Load();
            Assert.Equal(42, SaveGameDataContainer.Gems);
        }

        [Fact]
        public void DeletingASlotAsksFirstAndOnYesRemovesItsFileAndShowsTheSlotFree()
        {
            GameSessionModel.GameSlotId = 1;
            SaveGameDataContainer.Gems = 5;
            SaveGameUtility.Save();
            var slots = LoadMainMenu();
            // Three slots; only slot 1, saved just above, is used.
            Assert.Equal(new[] { false, true, false }, slots.Select(s => s.IsSlotUsed));

            slots[1].ButtonDeleteGameControl.onClick.Invoke();
            var dialog = Object.FindObjectOfType<AtomicMessagebox>();
            Assert.Equal("Delete this saved game? It cannot be undone.", dialog.Text);
            // The dialog selects Yes first, so Return confirms.
            Assert.Same(dialog.PositiveButtonControl.gameObject, EventSystem.current.currentSelectedGameObject);
            dialog.NegativeButtonControl.onClick.Invoke();
            // One frame for the dialog to close before the next one opens.
            GameBoot.RunFrames(1);
            Assert.True(SaveGameUtility.IsSaveExists(1));

            slots[1].ButtonDeleteGameControl.onClick.Invoke();
            Object.FindObjectOfType<AtomicMessagebox>().PositiveButtonControl.onClick.Invoke();
            Assert.False(SaveGameUtility.IsSaveExists(1));
            Assert.False(slots[1].IsSlotUsed);
            Assert.Equal("SlotFree1", slots[1].IconControl.sprite.name);
            // Deleting the slot also clears the in-memory data.
            Assert.Equal(0, SaveGameDataContainer.Gems);
        }

        [Fact]
        public void WorldMapOpensTheNodesTheCompletedLevelsUnlockMovesAlongLinksWithTheArrowsAndEntersANode()
        {
            SaveGameDataContainer.CompletedLevels.AddRange(new[] { 101, 102 });
            SaveGameDataContainer.CurrentNodeId = 102;
            var map = LoadMap();
            var nodes = map.PanelNodes.GetComponentsInChildren<MapNodeControl>().ToDictionary(n => (int)n.Node.Id);
            Assert.Equal(new[] { 101, 102, 103, 104 }, nodes.Keys);
            // With 101 and 102 completed, only 103 and 104 are available, and focus starts on 103,
            // not on the current node 102.
            Assert.Equal(new[] { false, false, true, true }, nodes.Values.Select(n => n.IsAvailable));
            Assert.Equal(
                new[] { "Link #101->102", "Link #102->103", "Link #102->104", "Link #103->104" },
                map.PanelLinks.GetComponentsInChildren<MapLinkControl>().Select(l => l.name));
            Assert.True(nodes[103].IsFocused);
            AssertMusic(Assets.BelnoFen.Scripts.Enums.MusicId.WorldMap);

            Press(KeyCode.DownArrow);
            Assert.Same(nodes[104].gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.True(nodes[104].IsFocused && !nodes[103].IsFocused);
            // Left from 104 leaves the selection on 104.
            Press(KeyCode.LeftArrow);
            Assert.Same(nodes[104].gameObject, EventSystem.current.currentSelectedGameObject);

            // Clicking 102, which is not available, does not leave the map; only the click on 104
            // does.
            nodes[102].OnClick();
            nodes[104].OnClick();
            WaitForScene("CampScreen");
            Assert.Equal(104, SaveGameDataContainer.CurrentNodeId);
            Assert.Equal("Level4", GameSessionModel.CurrentSceneId);
        }

        [Fact]
        public void ANodesCampShowsTheSavedMountsAndWeaponsAndStartTakesThePickedOnesIntoTheNodesLevel()
        {
            // Prefabs are registered under the paths the camp and the player spawn load them by.
            var stone = Prefab("Prefabs/PlayerWeapons/Stone", Weapon<WeaponStoneModel>("Stone"));
            Prefab("Prefabs/PlayerWeapons/Axe", Weapon<WeaponAxeModel>("Axe"));
            var fireball = Prefab("Prefabs/MountWeapons/Fireball", Weapon<WeaponFireballModel>("Fireball", "MountProjectile"));
            foreach (var mount in new[] { Mount<MountTyranoModel>("Tyrano", fireball), Mount<MountRaptorModel>("Raptor", fireball) })
            {
                mount.GetComponent<MountModel>().ItemCampAvailableSprite = new Sprite { name = mount.name };
                mount.GetComponent<MountModel>().ItemCampNotAvailableSprite = new Sprite { name = mount.name + " taken" };
                Prefab("Prefabs/Mounts/" + mount.name, mount);
            }

            var player = Prefab("Prefabs/Player/a_player", Character<PlayerModel>("a_player", "Player"));
            var gui = Prefab("Prefabs/GUI/PlayerGUI", Gui());
            SaveGameDataContainer.Mounts["Tyrano"] = 1;
            SaveGameDataContainer.Mounts["Raptor"] = 1;
            SaveGameDataContainer.Weapons["Stone Axe"] = 1;

            LoadMap().PanelNodes.GetComponentInChildren<MapNodeControl>().OnClick();
            CampMenu camp = null;
            // The camp's builder is registered before the wait, so the game's own switch builds
            // it.
            WaitForScene("CampScreen", () => camp = BuildCamp());
            var items = camp.PanelMounts.GetComponentsInChildren<Button>().Concat(camp.PanelWeapons.GetComponentsInChildren<Button>()).ToArray();
            Func<Button, string> shown = item => item.GetComponent<Image>().sprite.name + " " + item.GetComponentInChildren<Text>().text;
            Assert.Equal(new[] { "Tyrano 1", "Raptor 1", "Axe icon 1" }, items.Select(shown));
            Assert.Same(items[0].gameObject, EventSystem.current.currentSelectedGameObject);

            // Start with nothing picked only shows a message.
            camp.OnStart();
            var message = Object.FindObjectOfType<AtomicMessagebox>();
            Assert.Equal("Please select a mount or a weapon first.", message.Text);
            message.PositiveButtonControl.onClick.Invoke();
            items[0].onClick.Invoke();
            items[2].onClick.Invoke();
            // A picked item shows its taken sprite and a count one lower.
            Assert.Equal(new[] { "Tyrano taken 0", "Raptor 1", "Axe icon 0" }, items.Select(shown));

            camp.OnStart();
            GameBoot.RunFrames(1);
            camp.OnStart();
            WaitForScene("Level1", () => { BuildLevel(); MainCamera(); Spawn(stone, player, gui); });
            Assert.IsType<MountTyranoModel>(GameSessionModel.MountModel);
            Assert.True(GameSessionModel.PlayerModel.IsRidingMount);
            Assert.Equal("Stone Axe", WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObject.Name);
            // Tyrano leaves the save (1 to 0) and is held in TempMounts while in the level; Raptor
            // stays at 1.
            Assert.Equal(new[] { 0, 1 }, SaveGameDataContainer.Mounts.Values);
            Assert.Equal(0, SaveGameDataContainer.Weapons["Stone Axe"]);
            Assert.Equal(1, GameSessionModel.TempMounts["Tyrano"]);
            Assert.Equal(1, GameSessionModel.TempWeapons["Stone Axe"]);
        }

        [Fact]
        public void WorldMapMenuOpensOnStartPausesAndReturnsToTheMainMenuSavingTheGame()
        {
            LoadMap();
            Press(KeyCode.Return);
            var menu = Object.FindObjectOfType<WorldMapMenu>();
            Assert.NotNull(menu);
            // The world map menu pauses by stopping time.
            Assert.Equal(0, Time.timeScale);

            menu.OnReturnToMainMenu();
            WaitForScene("MainMenu");
            Assert.True(SaveGameUtility.IsSaveExists(0));
            // Leaving for the main menu saves slot 0 and gives time back.
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void WorldMapOfAFinishedGameGoesToTheFinalScreenWhoseMessageLeadsToTheMainMenuAfterItsDelay()
        {
            // With these levels completed and node 105 current, the map goes straight to the final
            // screen.
            SaveGameDataContainer.CompletedLevels.AddRange(new[] { 101, 102, 104, 105 });
            SaveGameDataContainer.CurrentNodeId = 105;
            LoadMap();
            WaitForScene(
                "FinalScreen",
                () =>
                {
                    BuildControls();
                    new GameObject("FinalScreen").AddComponent<Assets.BelnoFen.Scripts.FinalScreen.FinalScreen>();
                });
            var message = Object.FindObjectOfType<AtomicMessagebox>();
            Assert.StartsWith("Congratulations!", message.Text);

            Press(KeyCode.Return);
            // A Return within the delay leaves the message open; only the one after 3 seconds
            // closes it.
            Assert.NotNull(Object.FindObjectOfType<AtomicMessagebox>());
            GameBoot.RunSeconds(3);
            Press(KeyCode.Return);
            WaitForScene("MainMenu");
        }

        [Fact]
        public void StartInALevelPausesWithTheMenuStartAgainResumesAndExitAsksThenSavesAndLoadsTheMap()
        {
            LoadScene("Level1", BuildLevel);
            Press(KeyCode.Return);
            Assert.NotNull(Object.FindObjectOfType<InGameMenu>());
            Assert.True(PauseManager.GameIsPaused);
            Assert.Equal(0, Time.timeScale);
            // Paused music plays at a third of its volume, checked to 3 decimals.
            Assert.Equal(0.33f, DinocideMusicManager.Instance.VolumeMultiplier, 3);

            Press(KeyCode.Return);
            Assert.Null(Object.FindObjectOfType<InGameMenu>());
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(1f, DinocideMusicManager.Instance.VolumeMultiplier);

            Press(KeyCode.Return);
            Object.FindObjectOfType<InGameMenu>().OnReturnToWorldMap();
            var dialog = Object.FindObjectOfType<AtomicMessagebox>();
            Assert.Equal("Exit to the world map? The level progress will be lost.", dialog.Text);
            dialog.PositiveButtonControl.onClick.Invoke();
            WaitForScene("Map");
            Assert.True(SaveGameUtility.IsSaveExists(0));
        }

        [Fact]
        public void SpeedrunExitAsksItsOwnQuestionAndGoesToTheMainMenuWithoutSaving()
        {
            GameSessionModel.SpeedrunSession = new SpeedrunSession(0);
            LoadScene("Level1", BuildLevel);
            var menu = (InGameMenu)InGameMenu.ShowMenu();
            GameBoot.RunFrames(1);
            Assert.Equal("Exit to main menu", menu.ButtonReturnToMainMenu.GetComponentInChildren<Text>().text);

            menu.OnReturnToWorldMap();
            var dialog = Object.FindObjectOfType<AtomicMessagebox>();
            Assert.Equal("Exit the speedrun? The run will be over.", dialog.Text);
            dialog.PositiveButtonControl.onClick.Invoke();
            WaitForScene("MainMenu");
            // A speedrun exit writes no save.
            Assert.False(SaveGameUtility.IsSaveExists(0));
        }

        [Fact]
        public void LosingTheFocusInALevelMutesAndOpensTheMenuWhichStartThenCloses()
        {
            LoadScene("Level1", BuildLevel);
            FrameLoop.Broadcast("OnApplicationFocus", false);
            Assert.True(AudioSystem.Instance.MuteMusic && AudioSystem.Instance.MuteSounds);
            Assert.NotNull(Object.FindObjectOfType<InGameMenu>());
            Assert.True(PauseManager.GameIsPaused);

            FrameLoop.Broadcast("OnApplicationFocus", true);
            Assert.False(AudioSystem.Instance.MuteMusic);
            Press(KeyCode.Return);
            Assert.Null(Object.FindObjectOfType<InGameMenu>());
            Assert.False(PauseManager.GameIsPaused);
        }

        [Fact]
        public void FinishingALevelRecordsItKeepsTheCollectedItemsSavesThemAndReturnsToTheMap()
        {
            PlayerModel player = null;
            // The level is loaded first, so its start cannot overwrite the collected items set
            // below.
            LoadScene("Level1", () => player = BuildLevelWithPlayer());
            SaveGameDataContainer.CurrentNodeId = 101;
            SaveGameDataContainer.Weapons["Spear"] = 1;
            GameSessionModel.TempWeapons["Spear"] = 2;
            GameSessionModel.TempMounts["Raptor"] = 1;
            GameSessionModel.TempMounts["Mech"] = 1;
            GameSessionModel.TempGems = 7;

            GameSessionModel.FinishLevel();
            // A finished level stops the player's updates.
            Assert.False(player.UpdateEnabled);
            AssertMusic(Assets.BelnoFen.Scripts.Enums.MusicId.Victory);
            Press(KeyCode.Return);
            Assert.Null(Object.FindObjectOfType<InGameMenu>());

            SaveGameDataContainer.Reset();
            SaveGameUtility.Load();
            Assert.Equal(new[] { 101 }, SaveGameDataContainer.CompletedLevels);
            // 1 saved plus 2 collected gives 3.
            Assert.Equal(3, SaveGameDataContainer.Weapons["Spear"]);
            // Of the two temporary mounts, only Raptor ends up in the save.
            Assert.Equal(new[] { "Raptor" }, SaveGameDataContainer.Mounts.Keys);
            Assert.Equal(7, SaveGameDataContainer.Gems);
            Assert.Equal(0, GameSessionModel.TempGems);
            // After 3.7 s the game is still in the level; the switch to the map comes later.
            GameBoot.RunSeconds(3.7f);
            Assert.Equal("Level1", Application.loadedLevelName);
            WaitForScene("Map");
        }

        [Fact]
        public void ADeadPlayerFinishesNothingAndDeathOutsideASpeedrunLeadsBackToTheMap()
        {
            PlayerModel player = null;
            LoadScene("Level1", () => player = BuildLevelWithPlayer());
            // Health 0 makes the player dead, so FinishLevel neither records nor saves.
            player.DataObject.Health = 0;
            GameSessionModel.FinishLevel();
            Assert.Empty(SaveGameDataContainer.CompletedLevels);
            Assert.False(SaveGameUtility.IsSaveExists(0));

            GameSessionModel.OnPlayerCharacterDeath();
            WaitForScene("Map");
        }

        [Fact]
        public void GameEndScreenScrollsShowsItsCloseButtonAfterTheTextAndCloseGoesToTheMainMenu()
        {
            GameEndScreen screen = null;
            LoadScene(
                "GameEndScreen",
                () =>
                {
                    BuildControls();
                    var root = new GameObject("GameEndScreen");
                    root.SetActive(false);
                    root.AddComponent<Animation>();
                    screen = root.AddComponent<GameEndScreen>();
                    screen.AtomicScrollbar = Child<AtomicScrollbar>(root, "Scrollbar");
                    screen.ButtonClose = Child<Button>(root, "Close");
                    // Close starts disabled; it must become enabled only once the text has
                    // scrolled to its end.
                    screen.ButtonClose.interactable = false;
                    root.SetActive(true);
                });
            GameBoot.RunSeconds(0.3f);
            // At start the scrollbar is at 1.
            Assert.Equal(1f, screen.AtomicScrollbar.Value);
            AssertMusic(Assets.BelnoFen.Scripts.Enums.MusicId.GameEnd);

            screen.SendMessage("AnimationEnd");
            GameBoot.RunSeconds(3.2f);
            // 3.2 s after AnimationEnd, Close is still disabled while text remains.
            Assert.False(screen.ButtonClose.interactable);
            UnityEngine.Input.SetKey(KeyCode.DownArrow, true);
            GameBoot.RunSeconds(2);
            UnityEngine.Input.SetKey(KeyCode.DownArrow, false);
            GameBoot.RunFrames(2);
            // Holding Down for 2 s scrolls to 0, which enables Close and selects it.
            Assert.Equal(0f, screen.AtomicScrollbar.Value, 3);
            Assert.True(screen.ButtonClose.interactable);
            Assert.Same(screen.ButtonClose.gameObject, EventSystem.current.currentSelectedGameObject);

            screen.Close();
            WaitForScene("MainMenu");
        }

        /// <summary>The session of a fresh start (other tests finish levels, ride mounts and save games too): no speedrun,
        /// player, mount or level exit, nothing collected or saved, the first slot, the main menu's music.</summary>
        private static void ResetSession()
        {
            GameSessionModel.SpeedrunSession = null;
            GameSessionModel.PlayerModel = null;
            GameSessionModel.MountModel = null;
            GameSessionModel.ExitTriggered = false;
            GameSessionModel.ClearCampItems();
            GameSessionModel.GameSlotId = 0;
            SaveGameDataContainer.Reset();
            DinocideMusicManager.Instance.PlayMusicById(Assets.BelnoFen.Scripts.Enums.MusicId.MainMenu, true);
            // Directory.Delete throws for a missing folder, hence the check. It is recursive
            // because the folder holds save files.
            if (Directory.Exists(SavesFolder))
            {
                Directory.Delete(SavesFolder, true);
            }
        }

        /// <summary>The main menu scene (the host's first scene) with its start game menu open; the slots it shows.</summary>
        private static SlotControl[] LoadMainMenu()
        {
            SceneManager.LoadScene("MainMenu");
            // One frame lets the menu's objects start before it is looked up. The second frame
            // lets the slots be built.
            GameBoot.RunFrames(1);
            Object.FindObjectOfType<MenuActionsController>().ShowStartGameMenu();
            GameBoot.RunFrames(1);
            return Object.FindObjectOfType<SlotsListControl>().GetComponentsInChildren<SlotControl>();
        }

        private static WorldMapControl LoadMap()
        {
            WorldMapControl map = null;
            LoadScene(
                "Map",
                () =>
                {
                    BuildControls();
                    new GameObject("InGameMenuHandler").AddComponent<InGameMenuHandler>();
                    var root = new GameObject("WorldMap");
                    root.SetActive(false);
                    map = root.AddComponent<WorldMapControl>();
                    var panel = Child<RectTransform>(root, "Panel");
                    panel.sizeDelta = new Vector2(1280, 720);
                    map.PanelLinks = Child<RectTransform>(panel.gameObject, "Links");
                    map.PanelNodes = Child<RectTransform>(panel.gameObject, "Nodes");

                    // Adding a RectTransform to the new object replaces its Transform. The node
                    // prefab stays inactive until Register.
                    var node = Prefab<RectTransform>("Node").gameObject.AddComponent<MapNodeControl>();
                    node.SpriteAvailable = new Sprite { name = "Available" };
                    node.SpriteFinished = new Sprite { name = "Finished" };
                    node.SpriteFocused = new Sprite { name = "Focused" };
                    map.MapNodeControlPrefab = Register(node);
                    map.MapLinkControlPrefab = Register(Prefab<RectTransform>("Link").gameObject.AddComponent<MapLinkControl>());
                    root.SetActive(true);
                });
            return map;
        }

        /// <summary>The camp screen: its panels of mounts and weapons, the item prefab (a button with its count) and Start.</summary>
        private static CampMenu BuildCamp()
        {
            BuildControls();
            var root = new GameObject("Camp");
            root.SetActive(false);
            var camp = root.AddComponent<CampMenu>();
            camp.PanelMounts = Child<Transform>(root, "Mounts");
            camp.PanelWeapons = Child<Transform>(root, "Weapons");
            camp.ButtonStart = Child<Button>(root, "Start");
            Child<AtomicText>(camp.ButtonStart.gameObject, "Text").gameObject.AddComponent<AtomicLocalizeText>().Key =
                Assets.BelnoFen.Scripts.Enums.UILocalizationKeys.CampMenu_Button_Start;
            var item = Prefab<Button>("CampItem");
            item.gameObject.AddComponent<Image>();
            Child<AtomicText>(item.gameObject, "Count");
            camp.ItemControlPrefab = Register(item);
            root.SetActive(true);
            return camp;
        }

        /// <summary>A level's menu objects: the in-game menu handler with the controls of every scene.</summary>
        private static void BuildLevel()
        {
            BuildControls();
            new GameObject("InGameMenuHandler").AddComponent<InGameMenuHandler>();
        }

        /// <summary>A level with its player (the player's own components; GameSessionModel gets it as it starts).</summary>
        private static PlayerModel BuildLevelWithPlayer()
        {
            BuildLevel();
            var root = new GameObject("Player");
            root.SetActive(false);
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<Animator>();
            var player = root.AddComponent<PlayerModel>();
            player.DataObject = new CharacterPlayer { HealthMax = 100 };
            player.GroundCheck = Child<Transform>(root, "GroundCheck");
            root.AddComponent<PlayerMovementController>();
            root.SetActive(true);
            GameSessionModel.PlayerModel = player;
            return player;
        }

        /// <summary>What every scene holds: the event system, the focus manager and the prefabs of ControlsPrefabs.</summary>
        private static void BuildControls()
        {
            // StandaloneInputModule is what turns key presses into UI navigation and submit.
            new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
            new GameObject("FocusManager").AddComponent<FocusManager>();
            var prefabs = new GameObject("ControlsPrefabs").AddComponent<ControlsPrefabs>();

            var box = Prefab<AtomicMessagebox>("Messagebox");
            box.TextControl = Child<AtomicText>(box.gameObject, "Text").GetComponent<Text>();
            box.ControlScrollRect = box.gameObject.AddComponent<ScrollRect>();
            box.AtomicScrollbar = Child<AtomicScrollbar>(box.gameObject, "Scrollbar");
            box.ControlScrollbar = box.AtomicScrollbar.GetComponent<Scrollbar>();
            box.PositiveButtonControl = Child<Button>(box.gameObject, "Yes");
            box.NegativeButtonControl = Child<Button>(box.gameObject, "No");
            // The buttons' listeners are wired as the scene's prefab wires them, so clicking Yes
            // or No runs the box's actions.
            box.PositiveButtonControl.onClick.AddListener(box.ExecutePositiveAction);
            box.NegativeButtonControl.onClick.AddListener(box.ExecuteNegativeAction);
            Child<AtomicLocalizeText>(box.PositiveButtonControl.gameObject, "Text");
            Child<AtomicLocalizeText>(box.NegativeButtonControl.gameObject, "Text");
            prefabs.MessageboxPrefab = Register(box);

            var menu = Prefab<InGameMenu>("InGameMenu");
            var panel = Child<Transform>(menu.gameObject, "Panel").gameObject;
            menu.Visual = panel;
            menu.ButtonReturnToMainMenu = Child<Button>(panel, "ExitToMap");
            Child<AtomicLocalizeText>(menu.ButtonReturnToMainMenu.gameObject, "Text");
            Child<Button>(panel, "Resume");
            prefabs.InGameMenuPrefab = Register(menu);

            var mapMenu = Prefab<WorldMapMenu>("WorldMapMenu");
            Child<Button>(mapMenu.gameObject, "MainMenu");
            prefabs.WorldMapMenu = Register(mapMenu);
        }

        /// <summary>The game's switch to the scene (its builder, when given, is what it holds), and a frame there.</summary>
        private static void WaitForScene(string name, Action build = null)
        {
            // Inside this class, this overload is the one called, not SceneParts.WaitForScene. It
            // waits one frame after the switch rather than for the fade.
            if (build != null)
            {
                SceneManager.RegisterSceneBuilder(name, build);
            }

            RunRealFramesUntil(() => Application.loadedLevelName == name);
            Assert.Equal(name, Application.loadedLevelName);
            GameBoot.RunFrames(1);
        }

        private static T Register<T>(T prefab)
            where T : Component
        {
            // Each prefab is registered under the path prefix plus its object's name, before
            // activation.
            Resources.Register("Prefabs/SessionTests/" + prefab.name, prefab.gameObject);
            prefab.gameObject.SetActive(true);
            return prefab;
        }
    }
}
