/*
 * Tests two game flows against scenes built in code: entering the shop from a level, buying with
 * gems and returning to the same spot, and a speedrun over every world-map level that ends on the
 * results screen. The constructor boots the game, registers the prefabs once per process, clears
 * camp items and registers builders for the level, shop and final-screen scenes. Each test then
 * loads scenes by name, so the builders make them on demand. Dispose resets the session, destroys
 * the leftover fade object and loads "Empty", so the next test starts with no scene objects from
 * this one.
 */
using System;
using System.Linq;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Objects.Egg;
using Assets.BelnoFen.Scripts.Models.Objects.Food;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.SceneManagers.Shop;
using Assets.BelnoFen.Scripts.Speedrun;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;
using Assets.BelnoFen.Scripts.Utilities;
using Assets.BelnoFen.Scripts.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Dinocide.Tests.SceneParts;
using Object = UnityEngine.Object;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Dinocide.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it, so the constructor and
    /// Dispose bracket every test.
    /// </summary>
    public class ShopSpeedrunTests : IDisposable
    {
        private const string LevelName = "Level_ShopSpeedrun";

        /// <summary>
        /// Static, so they outlive test instances; RegisterPrefabs fills them once and treats a
        /// non-null playerPrefab as "all done".
        /// </summary>
        private static GameObject playerPrefab, guiPrefab, stonePrefab, rowPrefab;

        /// <summary>
        /// Index i pairs with MarkSprites[i] in BuildFinalScreen; each sprite is named after its
        /// mark, so assertions read the mark back from the sprite's name.
        /// </summary>
        private static readonly string[] MarkNames = { "S", "A", "B", "C", "D" };

        private static readonly Sprite[] MarkSprites = MarkNames.Select(m => new Sprite { name = m }).ToArray();

        public ShopSpeedrunTests()
        {
            GameBoot.EnsureBooted();
            // Must run before any scene loads, because every builder's Spawn reads the static
            // prefabs.
            RegisterPrefabs();
            GameSessionModel.ClearCampItems();
            // Registered again by each test, so the builders always use this class's static
            // prefabs.
            SceneManager.RegisterSceneBuilder(LevelName, BuildLevel);
            SceneManager.RegisterSceneBuilder("Shop", BuildShop);
            SceneManager.RegisterSceneBuilder("SpeedrunFinalScreen", BuildFinalScreen);
        }

        /// <summary>
        /// Replaced by a new model when a level is reloaded; the speedrun test compares references
        /// to detect that reload.
        /// </summary>
        private static PlayerModel Player => GameSessionModel.PlayerModel;

        public void Dispose()
        {
            Input.ResetInputAxes();
            GameSessionModel.CleanupSession();
            // Clears state the shop test sets, so a later test does not come back to the level
            // from the shop.
            GameSessionModel.ComeBackFromShopData = null;
            GameSessionModel.CurrentSceneId = null;
            // the game's scene change left its fade object (DontDestroyOnLoad): it goes before the next scene would fade in
            Object.DestroyImmediate(GameObject.Find("SceneManager"));
            SceneManager.LoadScene("Empty");
            GameBoot.RunFrames(1);
            GameSessionModel.ClearCampItems();
            SaveGameDataContainer.Reset();
        }

        [Fact]
        public void TheShopIsEnteredFromALevelSellsForGemsAndIsLeftBackToWhereThePlayerWas()
        {
            // Saved gems 12 against prices 10 and 20: the 20-gem egg is too dear, and the 10-gem
            // arrow is affordable.
            SaveGameDataContainer.Weapons = new System.Collections.Generic.Dictionary<string, int> { { "Arrow", 1 } };
            SaveGameDataContainer.Mounts = new System.Collections.Generic.Dictionary<string, int> { { "Raptor", 1 } };
            SaveGameDataContainer.Gems = 12;
            GameSessionModel.CurrentSceneId = LevelName;
            LoadLevel(LevelName);
            // Moves the parent to a known spot so the return position can be checked after leaving
            // the shop.
            Player.transform.parent.position = new Vector3(5f, 2f);
            var door = GameObject.Find("ShopDoor");
            Assert.Equal("opened", door.GetComponent<SpriteRenderer>().sprite.name);

            // SendMessage calls the trigger handler directly, with no physics step.
            door.SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            PressUpAndWaitFor("Shop");
            Assert.Equal(LevelName, GameSessionModel.ComeBackFromShopData.LevelSceneName);

            var slots = Object.FindObjectOfType<ShopLevelManager>().ShopSlots;
            // The first two prices are fixed; slot 2's food costs 3 or 5, so either is accepted.
            Assert.Equal(new[] { "10", "20" }, slots.Take(2).Select(s => s.PriceText.text));
            Assert.Contains(slots[2].PriceText.text, new[] { "3", "5" });
            Assert.NotNull(slots[1].GetComponentInChildren<EggRedModel>());
            Assert.NotNull(slots[2].GetComponentInChildren<IFoodModel>());
            var notEnough = Object.FindObjectOfType<ShopLevelManager>().TextControlNotEnoughMoney;
            Assert.False(notEnough.enabled);

            // 12 saved gems are below the price of 20: the message shows, no gems are taken, and
            // the egg's collider stays off so it can't be picked up.
            slots[1].OnTriggerEnter2D(Player.GetComponent<BoxCollider2D>());
            GameBoot.RunFrames(1);
            Assert.True(notEnough.enabled);
            Assert.Equal(12, SaveGameDataContainer.Gems);
            Assert.False(slots[1].GetComponentInChildren<Collider2D>(true).enabled);
            // The message is gone again after 1.5 s.
            GameBoot.RunSeconds(1.5f);
            Assert.False(notEnough.enabled);

            // 4 + 12 = 16 covers the arrow's price of 10: the 4 temporary gems go first, then 6
            // saved gems, leaving 12 - 6 = 6.
            GameSessionModel.TempGems = 4;
            var arrow = slots[0].GetComponentInChildren<WeaponArrowModel>();
            Assert.False(arrow.GetComponent<Collider2D>().enabled);
            slots[0].OnTriggerEnter2D(Player.GetComponent<BoxCollider2D>());
            // Buying turns the arrow's collider on, so the player can now pick it up.
            Assert.True(arrow.GetComponent<Collider2D>().enabled);
            Assert.Equal(0, GameSessionModel.TempGems);
            Assert.Equal(6, SaveGameDataContainer.Gems);

            GameObject.Find("ShopExit").SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            PressUpAndWaitFor(LevelName);
            Assert.Equal(5f, Player.transform.parent.position.x);
            // x is restored exactly; y lies a little above the 2 the player left from, within
            // 2.5–3.
            Assert.InRange(Player.transform.parent.position.y, 2.5f, 3f);
            Assert.Null(GameSessionModel.ComeBackFromShopData);
            // Once used, the door shows the closed sprite.
            Assert.Equal("closed", GameObject.Find("ShopDoor").GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void ASpeedrunTimesEachLevelCountsItsDeathsOnceAndShowsEachLevelsTimeAndMarkAndTheTotal()
        {
            // Every world-map scene gets the same test level, so the run can pass through all of
            // them.
            var levels = XmlDataProvider.Instance.XmlOther.WorldMap.Nodes.Select(n => n.SceneId).ToList();
            foreach (var level in levels)
            {
                SceneManager.RegisterSceneBuilder(level, BuildLevel);
            }

            GameSessionModel.SpeedrunSession = new SpeedrunSession(0);
            LoadLevel(levels[0]);
            // One second of game time shows as 00:01.xxx.
            GameBoot.RunSeconds(1f);
            Assert.Matches(@"^00:01\.\d\d\d$", Object.FindObjectOfType<SpeedrunGUICotroller>().TimeTextControl.text);

            // the dead player calls OnPlayerCharacterDeath each frame from 3 s on, until the level is loaded again
            var dead = Player;
            dead.DataObject.IsDead = true;
            // 3.2 s passes the 3 s point, then real frames run until the session holds a new
            // player model.
            GameBoot.RunSeconds(3.2f);
            RunRealFramesUntil(() => Player != dead);
            WaitForScene(levels[0]);
            // The timer restarts with the reloaded level.
            Assert.Matches(@"^00:00\.", Object.FindObjectOfType<SpeedrunGUICotroller>().TimeTextControl.text);

            foreach (var next in levels.Skip(1).Append("SpeedrunFinalScreen"))
            {
                GameBoot.RunSeconds(0.5f);
                GameObject.Find("Exit").SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
                // 0.5 s in each level, then the exit and 3.9 s of game time before the next scene
                // is awaited.
                GameBoot.RunSeconds(3.9f);
                WaitForScene(next);
            }

            var rows = GameObject.Find("Results").GetComponentsInChildren<SpeedrunResultsRow>();
            Assert.Equal(levels.Select((l, i) => "LEVEL " + (i + 1)), rows.Select(r => r.TextTitle));
            // The first level, with its failed try, gets A; each later 0.5 s level gets S.
            Assert.Equal(new[] { "A", "S", "S", "S", "S" }, rows.Select(r => r.SpriteResultMark.name));
            var times = rows.Select(r => TimeSpan.ParseExact(r.TextTime, @"mm\:ss\.fff", null)).ToList();
            Assert.InRange(times[0].TotalSeconds, 4.5, 5.5); // the failed try (1 s alive, 3 s dead, the fade out) and the 0.5 s one
            // Checked to two decimal places.
            Assert.All(times.Skip(1), t => Assert.Equal(0.5, t.TotalSeconds, 2));
            var total = GameObject.Find("Total").GetComponentInChildren<SpeedrunResultsRow>();
            Assert.Equal("TOTAL", total.TextTitle);
            // The total row shows the sum of the row times, formatted as the session formats them.
            Assert.Equal(SpeedrunSession.FormatTime(times.Aggregate((a, b) => a + b)), total.TextTime);
            Assert.Equal("A", total.SpriteResultMark.name);

            var screen = Object.FindObjectOfType<SpeedrunFinalScreen>();
            screen.OnContinueButtonClick();
            // A click right after the screen opens does not leave it; after 2 s a second click
            // goes to MainMenu.
            GameBoot.RunFrames(2);
            Assert.Equal("SpeedrunFinalScreen", Application.loadedLevelName);
            GameBoot.RunSeconds(2f);
            screen.OnContinueButtonClick();
            WaitForScene("MainMenu");
        }

        /// <summary>
        /// The key is held for two frames; WaitForScene runs the frames that follow, including the
        /// one that sees it released.
        /// </summary>
        private static void PressUpAndWaitFor(string scene)
        {
            Input.SetKey(KeyCode.UpArrow, true);
            GameBoot.RunFrames(2);
            Input.SetKey(KeyCode.UpArrow, false);
            WaitForScene(scene);
        }

        /// <summary>
        /// Camera, ground, timer, exit and shop door first; the spawn comes last and creates the
        /// player and HUD from the prefabs.
        /// </summary>
        private static void BuildLevel()
        {
            MainCamera();
            var parallax = Make("Parallax Camera", typeof(Camera), typeof(ParallaxCameraController));
            parallax.GetComponent<ParallaxCameraController>().ParallaxCamera = parallax.GetComponent<Camera>();
            Live(parallax);

            Ground();

            Live(Make("SpeedrunTimer", typeof(LevelSpeedrunTimer)));
            Live(Make("Exit", typeof(BoxCollider2D), typeof(LevelExitController)));
            var door = Make("ShopDoor", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ShopEnterScript));
            // Sprites named "opened" and "closed" let the tests read the door's state.
            door.GetComponent<ShopEnterScript>().SpriteDoorOpened = new Sprite { name = "opened" };
            door.GetComponent<ShopEnterScript>().SpriteDoorClosed = new Sprite { name = "closed" };
            Live(door);
            Spawn(stonePrefab, playerPrefab, guiPrefab);
        }

        private static void BuildShop()
        {
            var camera = Live(Make("Main Camera", typeof(Camera), typeof(GUICameraSingletone), typeof(ScreenStateWatcher)));
            camera.tag = "MainCamera";
            var shop = Make("Shop", typeof(ShopLevelManager));
            var manager = shop.GetComponent<ShopLevelManager>();
            // Three slots, each with a price Text under its own PriceTag sibling, all set before
            // Live(shop) so the manager's Awake sees them.
            manager.ShopSlots = Enumerable.Range(0, 3).Select(i =>
            {
                var slot = Child(shop, "Slot" + i).AddComponent<ShopSlot>();
                slot.PriceText = Child(Child(shop, "PriceTag" + i), "Price").AddComponent<Text>();
                return slot;
            }).ToArray();
            var notEnough = Child(shop, "NotEnoughMoney");
            notEnough.AddComponent<Text>();
            // The NotEnoughMoney object carries both Text and AtomicText; the manager gets its
            // Text.
            notEnough.AddComponent<AtomicText>();
            manager.TextControlNotEnoughMoney = notEnough.GetComponent<Text>();
            Live(shop);
            Live(Make("ShopExit", typeof(BoxCollider2D), typeof(ShopExitScript)));
            Spawn(stonePrefab, playerPrefab, guiPrefab);
        }

        private static void BuildFinalScreen()
        {
            // The EventSystem lets the Continue button receive UI events.
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            var screenObject = Make("SpeedrunFinalScreen", typeof(Canvas), typeof(SpeedrunFinalScreen));
            var screen = screenObject.GetComponent<SpeedrunFinalScreen>();
            screen.MarkSpriteArray = MarkNames.Select((m, i) => new MarkSpriteBinding { Mark = m, Sprite = MarkSprites[i] }).ToArray();
            // Level rows go under "Results" and the total row under "Total"; the test finds them
            // there by name.
            screen.ResultsVerticalGroupTransform = Child(screenObject, "Results").transform;
            screen.ResultsTotalVerticalGroupTransform = Child(screenObject, "Total").transform;
            screen.SpeedrunResultsRowPrefab = rowPrefab.GetComponent<SpeedrunResultsRow>();
            Child(screenObject, "Continue").AddComponent<Button>();
            Live(screenObject);
        }

        private static void RegisterPrefabs()
        {
            // Prefab registrations outlive the test instances, so the set is built only once.
            if (playerPrefab != null)
            {
                return;
            }

            stonePrefab = Shared("Prefabs/PlayerWeapons/Stone", () => Weapon<WeaponStoneModel>("Stone"));
            Shared("Prefabs/PlayerWeapons/Arrow", () => Weapon<WeaponArrowModel>("Arrow"));
            playerPrefab = Prefab("ShopSpeedrunTests/a_player", Character<PlayerModel>("a_player", "Player"));

            var speedrunGui = Make("SpeedrunGUI", typeof(Canvas), typeof(SpeedrunGUICotroller));
            speedrunGui.GetComponent<SpeedrunGUICotroller>().TimeTextControl = Child(speedrunGui, "Time").AddComponent<Text>();
            // The speedrun HUD is registered as a prefab of its own, and the player HUD refers to
            // it.
            guiPrefab = Prefab("ShopSpeedrunTests/PlayerGUI", Gui(Prefab("ShopSpeedrunTests/SpeedrunGUI", speedrunGui)));

            var row = Make("Row", typeof(SpeedrunResultsRow));
            row.GetComponent<SpeedrunResultsRow>().ImageControlResultMark = Child(row, "Mark").AddComponent<Image>();
            row.GetComponent<SpeedrunResultsRow>().TextControlTime = Child(row, "Time").AddComponent<Text>();
            row.GetComponent<SpeedrunResultsRow>().TextControlTitle = Child(row, "Title").AddComponent<Text>();
            rowPrefab = Prefab("ShopSpeedrunTests/Row", row);

            var raptor = Make("Raptor", typeof(MountRaptorModel));
            raptor.GetComponent<MountRaptorModel>().DataObject = new CharacterPlayer { Name = "Raptor" };
            var egg = Make("EggRed", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(EggRedModel));
            // The red egg gives the Raptor mount; its data object carries the name "Raptor".
            egg.GetComponent<EggRedModel>().MauntGameObject = Prefab("ShopSpeedrunTests/Raptor", raptor);
            Prefab("Prefabs/Eggs/EggRed", egg);
            // The food prefabs fill the shop's third slot, priced 3 or 5.
            Prefab("Prefabs/Food/Food", Make("Food", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(FoodGenericModel)));
            Prefab("Prefabs/Food/Meat", Make("Meat", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(FoodMeatModel)));
        }

        /// <summary>A prefab other areas' tests register under the same path too: the one registered first serves all.</summary>
        private static GameObject Shared(string path, Func<GameObject> make)
        {
            // Load gives null while nothing is registered at the path, so make runs only the first
            // time.
            return Resources.Load<GameObject>(path) ?? Prefab(path, make());
        }
    }
}
