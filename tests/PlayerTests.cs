/*
 * Runs a player character in a level built from code. Each test gets a fresh Level whose Build is
 * registered as the scene builder, and its PlayerSpawn creates the player, the HUD and a stone
 * weapon under a camera kept inside bounds. Steps advances the frame loop one fixed step at a time
 * and can resend collision or trigger messages before each step, so surfaces such as ice,
 * quicksand, swamp, water, platforms and lava act on the player as if it were touching them. Hold
 * sets a key that stays down until released. The constructor and Dispose reset input and the
 * static session's spawn choices and load another scene, because that session state outlives a
 * test. Asserted ranges leave room for step rounding.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.Scripts;
using Assets.BelnoFen.Scripts.Camera;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.Controllers.Triggers;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Dinocide.Tests.SceneParts;

namespace Dinocide.Tests
{
    public class PlayerTests : IDisposable
    {
        private const string LevelName = "Level_PlayerTest";

        /// <summary>
        /// Kept so tests can add surfaces, enemies, weapons and mounts to the running level.
        /// </summary>
        private readonly Level level;

        /// <summary>
        /// xUnit makes a new instance per test, so every test registers and loads a freshly built
        /// level.
        /// </summary>
        public PlayerTests()
        {
            GameBoot.EnsureBooted();
            Input.ResetInputAxes();
            this.level = new Level();
            UnityEngine.SceneManagement.SceneManager.RegisterSceneBuilder(LevelName, this.level.Build);
            UnityEngine.SceneManagement.SceneManager.LoadScene(LevelName);
            Steps(1);
            // Real frames of one fixed step each run until the load fade ends, so tests start with
            // the player in control.
            RunRealFramesUntil(() => !SceneManager.IsFadeOut, Time.fixedDeltaTime);
        }

        private PlayerModel Player
        {
            // Read from the static session each time, so after a reload it returns the newly
            // spawned player.
            get { return GameSessionModel.PlayerModel; }
        }

        public void Dispose()
        {
            Input.ResetInputAxes();
            // Clearing these makes the next test spawn without the mount and weapon chosen here.
            GameSessionModel.SpawnMount = null;
            GameSessionModel.SpawnWeapon = null;
            UnityEngine.SceneManagement.SceneManager.LoadScene("PlayerTestsDone");
            Steps(1);
        }

        [Fact]
        public void HoldingRightRunsRightFacingRightAndReleasingStops()
        {
            var start = this.Player.transform.position.x;
            // The player starts facing left, so the asserts show that running right turns the
            // player around, including the sprite's scale sign.
            this.Player.IsFacingRight = false;

            Hold(KeyCode.RightArrow, true);
            Steps(60);
            Hold(KeyCode.RightArrow, false);
            Steps(2);
            var stopped = this.Player.transform.position.x;
            Steps(10);

            // The range is centred on 12, the MovementSpeed set in MakeCharacter.
            Assert.InRange(stopped - start, 11.5f, 12.5f);
            // Two steps after release the player has stopped: ten more steps do not move it.
            Assert.Equal(stopped, this.Player.transform.position.x, 3);
            Assert.True(this.Player.IsFacingRight);
            Assert.True(this.Player.transform.localScale.x > 0);
        }

        [Fact]
        public void JumpLiftsTheGroundedPlayerButNotAgainInTheAir()
        {
            var start = this.Player.transform.position.y;

            Hold(KeyCode.Space, true);
            Steps(25);
            Hold(KeyCode.Space, false);
            Steps(5);
            var top = this.Player.transform.position.y;
            var falling = this.Player.MovementController.PlayerRigidbody2D.velocity.y;
            // Jump is pressed again while airborne; the fall keeps speeding up, so no second jump
            // starts.
            Hold(KeyCode.Space, true);
            Steps(3);

            Assert.True(top - start > 3f);
            Assert.False(this.Player.IsGrounded);
            Assert.True(falling < 0f);
            Assert.True(this.Player.MovementController.PlayerRigidbody2D.velocity.y < falling);
        }

        [Fact]
        public void OnIceThePlayerKeepsSlidingAfterTheKeyIsReleased()
        {
            var ice = this.level.Surface("Ice", typeof(EffectSlidingController));
            // The contact is built from the player's box collider and resent before every step,
            // because the surface only acts while touched.
            var contact = new Collision2D(this.Player.GetComponent<BoxCollider2D>());
            Action onIce = () => ice.SendMessage("OnCollisionStay2D", contact);

            Hold(KeyCode.D, true);
            Steps(10, onIce);
            Hold(KeyCode.D, false);
            Steps(2, onIce);
            var released = this.Player.transform.position.x;
            Steps(25, onIce);

            // After the key is released the player slides on, about 5 units in 25 steps.
            Assert.InRange(this.Player.transform.position.x - released, 4.5f, 5.5f);
        }

        [Fact]
        public void QuicksandAndSwampSlowThePlayerAndTheSwampHurts()
        {
            var quicksand = this.level.Surface("Quicksand", typeof(QuickSandEnvironment));
            var swamp = this.level.Surface("Swamp", typeof(SwampEnvironment));
            var body = this.Player.GetComponent<BoxCollider2D>();

            var x = this.Player.transform.position.x;
            var y = this.Player.transform.position.y;
            Hold(KeyCode.RightArrow, true);
            // The same 60 steps of running that cover about 12 units on plain ground cover about 5
            // here, and the player sinks 2 to 5 units.
            Steps(60, () => quicksand.SendMessage("OnTriggerStay2D", body));
            Assert.InRange(this.Player.transform.position.x - x, 4.5f, 5.5f);
            Assert.InRange(y - this.Player.transform.position.y, 2f, 5f);

            x = this.Player.transform.position.x;
            var health = this.Player.DataObject.Health;
            // In the swamp the player covers about 10 units and loses exactly 1 health over 60
            // steps, then stays immortal, which blocks further damage.
            Steps(60, () => swamp.SendMessage("OnTriggerStay2D", body));
            Assert.InRange(this.Player.transform.position.x - x, 9.5f, 10.5f);
            Assert.Equal(health - 1f, this.Player.DataObject.Health);
            Assert.True(this.Player.DataObject.Immortal);
        }

        [Fact]
        public void UnderWaterThePlayerSwimsUpFromMidWaterAndDownWithDown()
        {
            var water = this.level.Surface("Water", typeof(EnterToWaterTrigger));
            // The trigger expects the Body child's collider; the player is then raised 20 units to
            // be in mid-water.
            water.SendMessage("OnTriggerEnter2D", this.Player.transform.Find("Body").GetComponent<Collider2D>());
            this.Player.transform.position += new Vector3(0f, 20f);
            Steps(5);
            var y = this.Player.transform.position.y;

            Hold(KeyCode.C, true);
            Steps(10);
            Hold(KeyCode.C, false);
            var up = this.Player.transform.position.y;
            Hold(KeyCode.S, true);
            Steps(60);

            Assert.True(up - y > 1f);
            Assert.True(this.Player.GetComponent<Animator>().IsTriggerSet("SwimmingUp"));
            // Layer 1 holds the Swim state added in MakeCharacter, and its full weight shows the
            // swim animation is active.
            Assert.Equal(1f, this.Player.GetComponent<Animator>().GetLayerWeight(1));
            // Holding S for 60 steps drives the player down faster than 8 units per second.
            Assert.True(this.Player.MovementController.PlayerRigidbody2D.velocity.y < -8f);
        }

        [Fact]
        public void PlatformsMoveByTheirSettingsAndAThroughPlatformPullsThePlayerWhileStoodOn()
        {
            var platform = this.level.Surface("Platform", typeof(PlatformMovementController), typeof(Rigidbody2D));
            // With gravity off, only the movement controller moves the platform; after 150 steps
            // it has dropped about its Distance of 2.
            platform.GetComponent<Rigidbody2D>().gravityScale = 0f;
            platform.GetComponent<PlatformMovementController>().Distance = 2f;
            var through = this.level.Surface("Through", typeof(ThroughPlatformController));
            var contact = new Collision2D(this.Player.GetComponent<BoxCollider2D>());
            var body = this.Player.MovementController.PlayerRigidbody2D;
            var startY = platform.transform.position.y;

            Steps(150);
            var lowest = platform.transform.position.y;
            through.SendMessage("OnCollisionEnter2D", contact);
            Steps(1);
            var standing = body.gravityScale;
            through.SendMessage("OnCollisionExit2D", contact);
            Steps(1);

            Assert.InRange(startY - lowest, 1.9f, 2.5f);
            // Standing on the through platform gives the player gravity scale 1, and leaving it
            // sets the scale to 0.
            Assert.Equal(1f, standing);
            Assert.Equal(0f, body.gravityScale);

            var next = this.level.Surface("Through next", typeof(ThroughPlatformController));
            next.SendMessage("OnCollisionEnter2D", contact);
            Steps(1);
            next.SendMessage("OnCollisionExit2D", contact);
            // Leaving one through platform while entering another keeps gravity at 1, so an exit
            // does not cancel a newer contact.
            through.SendMessage("OnCollisionEnter2D", contact);
            Steps(2);
            Assert.Equal(1f, body.gravityScale);
        }

        [Fact]
        public void AnEnemyTouchHurtsAndBlinksThePlayerThenImmortalForAWhile()
        {
            // The enemy deals 20 damage per touch.
            var enemy = this.level.Enemy(20);
            Steps(1);
            var renderer = this.Player.GetComponent<SpriteRenderer>();

            this.Player.SendMessage("OnTriggerEnter2D", enemy);
            Steps(1);
            var blinkColor = renderer.material.color;
            // A second touch right after the first deals no damage: health stays at 80.
            this.Player.SendMessage("OnTriggerEnter2D", enemy);

            Assert.Equal(80f, this.Player.DataObject.Health);
            // The hit starts a red blink, which ends in white after 30 steps.
            Assert.Equal(Color.red, blinkColor);
            Steps(30);
            Assert.Equal(Color.white, renderer.material.color);
            Steps(60);
            this.Player.SendMessage("OnTriggerEnter2D", enemy);
            // After 60 more steps immortality has ended, and a touch hurts again: 80 minus 20
            // gives at most 60.
            Assert.True(this.Player.DataObject.Health <= 60f);
        }

        [Fact]
        public void AttackSpendsEnergyWhichComesBackAndTheHudShowsHealthEnergyAndGems()
        {
            var gui = PlayerGUIController.Instance;
            // The HUD's controls are private fields, read through reflection.
            var energyBar = (Slider)Field(gui, "energybarSlider");
            var healthBar = (Slider)Field(gui, "healthbarSlider");
            var gems = (Text)Field(gui, "gemsCounter");
            Assert.Equal(100f, healthBar.maxValue);
            Assert.Equal("0", gems.text);

            Hold(KeyCode.X, true);
            Steps(1);
            Hold(KeyCode.X, false);
            var spent = this.Player.DataObject.Energy;
            var shown = energyBar.value;
            var enemy = this.level.Enemy(30);
            Steps(1);
            this.Player.SendMessage("OnTriggerEnter2D", enemy);
            ((ICharacterPlayerModel)this.Player).CollectGem(3);
            Steps(1);

            // One attack spends about 30 energy, which the bar shows; an enemy touch of 30 leaves
            // health at 70, and three gems show as "3".
            Assert.InRange(spent, 70f, 71f);
            Assert.Equal(spent, shown);
            Assert.Equal(70f, healthBar.value);
            Assert.Equal("3", gems.text);
            Steps(60);
            // Within 60 steps energy refills to 100, both in the data and on the bar.
            Assert.Equal(100f, this.Player.DataObject.Energy);
            Assert.Equal(100f, energyBar.value);
            // Gems are session state, so they are reset for later tests.
            GameSessionModel.TempGems = 0;
        }

        [Fact]
        public void TheHudHiddenAndShownAgainShowsThePlayersHealth()
        {
            var gui = PlayerGUIController.Instance;
            var enemy = this.level.Enemy(30);
            // The HUD is hidden for a frame and shown again before the hit, and its health bar
            // must still follow the change.
            gui.gameObject.SetActive(false);
            Steps(1);
            gui.gameObject.SetActive(true);
            this.Player.SendMessage("OnTriggerEnter2D", enemy);
            Steps(1);

            Assert.Equal(70f, ((Slider)Field(gui, "healthbarSlider")).value);
        }

        [Fact]
        public void AtZeroHealthThePlayerDiesAndTheGameGoesToTheMap()
        {
            var lava = this.level.Surface("Lava", typeof(EffectLavaDamageController));
            var animator = this.Player.GetComponent<Animator>();
            Global.Logger.Write("Test: the player goes into lava", LogSeverity.Important);

            lava.SendMessage("OnTriggerEnter2D", this.Player.GetComponent<BoxCollider2D>());
            // Lava kills in one step: the dead flag, the Death animator bool and layer 17 are all
            // set.
            Steps(1);

            Assert.True(this.Player.DataObject.IsDead);
            Assert.True(animator.GetBool("Death"));
            Assert.Equal(17, this.Player.gameObject.layer);
            GameBoot.RunSeconds(3f);
            // After three seconds the game should go to the map; real frames run until that scene
            // is loaded and its fade has ended.
            RunRealFramesUntil(() => Application.loadedLevelName == "Map" && !SceneManager.IsFadeOut, Time.fixedDeltaTime);
            Assert.Equal("Map", Application.loadedLevelName);
            Global.Logger.Write("Test: the map is shown", LogSeverity.Important);
            var log = GameBoot.WaitForLog("Test: the map is shown");
            // Only the log after the lava marker is searched, so a refused scene switch from
            // earlier tests does not count.
            Assert.DoesNotContain("Ignoring switching scene", log.Substring(log.LastIndexOf("Test: the player goes into lava")));
        }

        [Fact]
        public void LavaSparesATyranoMount()
        {
            GameSessionModel.SpawnMount = this.level.Mount();
            // The scene is reloaded so the spawn places the mount chosen above.
            UnityEngine.SceneManagement.SceneManager.LoadScene(LevelName);
            Steps(1);
            var lava = this.level.Surface("Lava", typeof(EffectLavaDamageController));

            lava.SendMessage("OnTriggerEnter2D", GameSessionModel.MountModel.GetComponent<BoxCollider2D>());

            // The mount's collider touched the lava, and its health stays at 100.
            Assert.Equal(100f, GameSessionModel.MountModel.DataObject.Health);
        }

        [Fact]
        public void FallingBelowTheCameraBoundsKillsThePlayer()
        {
            // The camera bounds span y from -50 to 50 (centre 0, height 100), so y -60 lies below
            // them.
            this.Player.transform.position = new Vector3(20f, -60f);
            Steps(1);

            Assert.True(this.Player.DataObject.IsDead);
        }

        [Fact]
        public void TheCameraFollowsThePlayerWithinItsBounds()
        {
            var camera = CameraMovementController.Instance.transform;
            Hold(KeyCode.RightArrow, true);
            Steps(50);
            // While running, the camera stays centred on the player's x.
            Assert.Equal(this.Player.transform.position.x, camera.position.x, 3);

            Hold(KeyCode.RightArrow, false);
            this.Player.transform.position = new Vector3(-5f, 1f);
            Steps(2);
            // With the player at -5 the camera stops at 15, which is 25 right of the bounds' left
            // edge at -10.
            Assert.Equal(15f, camera.position.x, 3);
            this.Player.transform.position = new Vector3(-30f, 1f);
            Steps(1);
            // A player moved to -30 is put back at -10, the bounds' left edge.
            Assert.Equal(-10f, this.Player.transform.position.x, 3);
        }

        [Fact]
        public void SpawnPlacesThePlayerWithTheSessionsWeaponAndMount()
        {
            var spawn = UnityEngine.Object.FindObjectOfType<PlayerSpawn>();
            Assert.True((spawn.transform.position - this.Player.transform.position).magnitude < 0.1f);
            // The spawned player is on layer 8 and carries the level's Stone weapon.
            Assert.Equal(8, this.Player.gameObject.layer);
            Assert.Equal("Stone", WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObject.Name);

            Hold(KeyCode.X, true);
            Steps(1);
            // The attack spends energy, so the 100 checked after the reload shows a freshly
            // spawned player.
            Assert.True(this.Player.DataObject.Energy < 100f);

            GameSessionModel.SpawnWeapon = this.level.Weapon<WeaponAxeModel>("Axe");
            GameSessionModel.SpawnMount = this.level.Mount();
            UnityEngine.SceneManagement.SceneManager.LoadScene(LevelName);
            Steps(1);

            var gui = PlayerGUIController.Instance;
            var mount = GameSessionModel.MountModel;
            Assert.Equal(100f, this.Player.DataObject.Energy);
            // The weapon's name comes from the axe model's data, not the object name "Axe", and
            // the HUD shows that weapon's icon.
            Assert.Equal("Stone Axe", WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObject.Name);
            Assert.Same(WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObjectIcon, ((Image)Field(gui, "playerWeaponIcon")).sprite);
            // While riding, the player object is inactive; the mount stands at the spawn point and
            // the camera follows it.
            Assert.False(this.Player.gameObject.activeSelf);
            Assert.True(this.Player.IsRidingMount);
            Assert.True((spawn.transform.position - mount.transform.position).magnitude < 0.1f);
            Assert.Same(mount.transform, CameraMovementController.Instance.Target);
            Assert.NotNull(((Image)Field(gui, "mountWeaponIcon")).sprite);
        }

        private static void Hold(KeyCode key, bool isDown)
        {
            // The key stays in this state across steps until it is set again.
            Input.SetKey(key, isDown);
        }

        /// <summary>Runs frames of one fixed step each; before each, what the engine would send after the last step.</summary>
        private static void Steps(int count, Action contacts = null)
        {
            for (var i = 0; i < count; i++)
            {
                // Messages go out before the frame, matching the order in which the engine reports
                // contacts from the previous step.
                contacts?.Invoke();
                FrameLoop.RunFrame(Time.fixedDeltaTime);
            }
        }

        /// <summary>
        /// Makes the prefabs once per test and registers them under resource paths; Build then puts
        /// the scene objects in place on every load of the level.
        /// </summary>
        private sealed class Level
        {
            private readonly PlayerModel playerPrefab = MakePlayer();

            /// <summary>
            /// Built through Prefab with a Gui tree, and only the controller is kept.
            /// </summary>
            private readonly PlayerGUIController guiPrefab = Prefab("Prefabs/UI/PlayerGUI", Gui()).GetComponent<PlayerGUIController>();

            private readonly BaseWeaponModel stonePrefab;

            /// <summary>
            /// Set by Build, so Surface works only after the level has been loaded.
            /// </summary>
            private GameObject ground;

            public Level()
            {
                // Set here rather than in an initializer, because Weapon is an instance method,
                // which a field initializer cannot call.
                this.stonePrefab = this.Weapon<WeaponStoneModel>("Stone");
            }

            public void Build()
            {
                var camera = new GameObject("Main Camera") { tag = "MainCamera" };
                camera.AddComponent<PixelPerfectWatcher>();
                var follower = camera.AddComponent<CameraMovementController>();
                var bounds = new GameObject("CameraBounds").AddComponent<BoxCollider2D>();
                bounds.isTrigger = true;
                bounds.transform.position = new Vector3(90f, 0f);
                // The bounds span x from -10 to 190 and y from -50 to 50.
                bounds.size = new Vector2(200f, 100f);
                follower.CameraBounds = bounds;

                new GameObject("GUI Camera", typeof(UnityEngine.Camera), typeof(GUICameraSingletone));
                new GameObject("ScreenStateWatcher", typeof(ScreenStateWatcher));

                this.ground = new GameObject("Ground") { layer = GroundLayer };
                this.ground.transform.position = new Vector3(90f, -20f);
                // The ground spans x from -10 to 190, and its top is at y 0.
                this.ground.AddComponent<BoxCollider2D>().size = new Vector2(200f, 40f);

                var spawnObject = new GameObject("PlayerSpawn");
                // The spawn stays inactive until its prefabs are set, so it finds all three when
                // it becomes active.
                spawnObject.SetActive(false);
                spawnObject.transform.position = new Vector3(20f, 1f);
                var spawn = spawnObject.AddComponent<PlayerSpawn>();
                spawn.PlayerPrefab = this.playerPrefab;
                spawn.GUIManagerPrefab = this.guiPrefab;
                spawn.DefaultWeapon = this.stonePrefab;
                spawnObject.SetActive(true);
            }

            public GameObject Surface(string name, params Type[] components)
            {
                // Each call adds a new surface under the ground, on the ground layer, so the
                // player's GroundCheck counts it as ground.
                var surface = Child(this.ground, name, 0f, 19.5f);
                surface.layer = GroundLayer;
                surface.AddComponent<BoxCollider2D>().size = new Vector2(200f, 1f);
                foreach (var component in components)
                {
                    surface.AddComponent(component);
                }

                return surface;
            }

            public Collider2D Enemy(int damage)
            {
                var enemy = new GameObject("Enemy") { tag = "Enemy" };
                // The enemy stays inactive while its model and data are set; the Rigidbody2D is
                // read after EnemyModel is added, not added here.
                enemy.SetActive(false);
                var model = enemy.AddComponent<EnemyModel>();
                model.DataObject = new CharacterMonster { HealthMax = 10f };
                model.Damage = damage;
                enemy.GetComponent<Rigidbody2D>().isKinematic = true;
                enemy.SetActive(true);
                // The collider is added last and returned, since tests pass it in trigger messages
                // to the player.
                return enemy.AddComponent<BoxCollider2D>();
            }

            public T Weapon<T>(string name)
                where T : BaseWeaponModel
            {
                var weapon = new GameObject(name) { tag = "PlayerWeapon" };
                weapon.SetActive(false);
                weapon.AddComponent<Rigidbody2D>().isKinematic = true;
                weapon.AddComponent<CircleCollider2D>();
                weapon.AddComponent<SpriteRenderer>();
                weapon.AddComponent<WeaponController>();
                var model = weapon.AddComponent<T>();
                // The icon field is set through reflection, with a sprite named after the weapon
                // so tests can tell the icons apart.
                SetField(model, "WeaponIcon", new Sprite { name = name });
                // Registered under the weapon path so spawning can load it by name.
                Resources.Register("Prefabs/PlayerWeapons/" + name, weapon);
                weapon.SetActive(true);
                return model;
            }

            public GameObject Mount()
            {
                var mount = MakeCharacter<MountTyranoModel>("Tyrano");
                var attack = Child(mount.gameObject, "TaleWave");
                attack.AddComponent<WeaponTaleWaveModel>().WeaponIcon = new Sprite { name = "TaleWave" };
                // The mount's currentWeapon field is set to the TaleWave child, whose icon the HUD
                // shows for the mount.
                SetField(mount, "currentWeapon", attack.transform);
                Resources.Register("Prefabs/Mounts/Tyrano", mount.gameObject);
                mount.gameObject.SetActive(true);
                return mount.gameObject;
            }

            private static PlayerModel MakePlayer()
            {
                var player = MakeCharacter<PlayerModel>("a_player");
                player.gameObject.AddComponent<CircleCollider2D>();
                // Registered under the player prefab path.
                Resources.Register("Prefabs/Player/a_player", player.gameObject);
                player.gameObject.SetActive(true);
                return player;
            }

            private static T MakeCharacter<T>(string name)
                where T : PlayerModel
            {
                var character = new GameObject(name) { tag = "Player" };
                character.SetActive(false);
                character.AddComponent<SpriteRenderer>();
                var animator = character.AddComponent<Animator>();
                animator.AddState("Idle");
                // The Swim state lives on animator layer 1, whose weight the water test reads.
                animator.AddState("Swim", 1);
                character.AddComponent<Rigidbody2D>();
                character.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
                Child(character, "Body").AddComponent<BoxCollider2D>().isTrigger = true;
                character.transform.Find("Body").gameObject.tag = "Player";
                var model = character.AddComponent<T>();
                model.DataObject = new CharacterPlayer { Name = name, HealthMax = 100f };
                model.GroundCheck = Child(character, "GroundCheck", 0f, -1f).transform;
                // The ground mask holds only GroundLayer, matching the layer given to the ground
                // and every surface.
                model.WhatIsGround = 1 << GroundLayer;
                character.AddComponent<PlayerMovementController>().MovementSpeed = 12f;
                character.AddComponent<EffectBlinkController>();
                return model;
            }
        }
    }
}
