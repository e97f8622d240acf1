/*
 * Tests pickups, weapons, mounts, breakable objects and hazards in a level built in code. The
 * constructor builds prefabs by hand and registers them under the game's resource paths, registers
 * BuildLevel as the builder for Level_Items and loads that level. So every test starts with a
 * camera, ground, an effects object, and a player spawned with the stone weapon and the GUI. Game
 * logic is triggered by sending OnTriggerEnter2D or OnCollisionEnter2D messages directly or by
 * pressing keys; then GameBoot advances time and the assertions read GameSessionModel,
 * WeaponManager, SaveGameDataContainer and the objects' data. Dispose clears the input, loads an
 * empty scene and clears camp items, so no session state carries over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.DataObjects.WeaponObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Objects.Dynamic;
using Assets.BelnoFen.Scripts.Models.Objects.Egg;
using Assets.BelnoFen.Scripts.Models.Objects.Food;
using Assets.BelnoFen.Scripts.Models.Objects.Gem;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using UnityEngine.UI;
using Xunit;
using static Dinocide.Tests.SceneParts;
using Object = UnityEngine.Object;

namespace Dinocide.Tests
{
    public class ItemsTests : IDisposable
    {
        /// <summary>
        /// Name under which BuildLevel is registered and then loaded.
        /// </summary>
        private const string LevelName = "Level_Items";
        /// <summary>
        /// Layer for the test wall; the ice wall's obstacle mask is 1 &lt;&lt; 10, that is 1024, so
        /// only colliders on this layer block its blocks.
        /// </summary>
        private const int WallLayer = 10;

        /// <summary>
        /// Rebuilt for each test by RegisterPrefabs; static so the static helpers Ride and PickUp
        /// can reach them.
        /// </summary>
        private static GameObject playerPrefab, guiPrefab, effectPrefab, stonePrefab, arrowPrefab, boomerangPrefab;
        private static GameObject tyranoPrefab, raptorPrefab, styrakoPrefab, gemPrefab, foodPrefab;

        /// <summary>
        /// Set by BuildLevel during the load; a ridden mount is parented under its transform.
        /// </summary>
        private PlayerSpawn spawn;

        public ItemsTests()
        {
            GameBoot.EnsureBooted();
            RegisterPrefabs();
            // Camp items are cleared before the level loads, so the player starts without them.
            GameSessionModel.ClearCampItems();
            // The builder must be registered before LoadLevel, or loading the name would find
            // nothing to build.
            SceneManager.RegisterSceneBuilder(LevelName, this.BuildLevel);
            LoadLevel(LevelName);
        }

        /// <summary>
        /// The player of the current session, read anew on each use, since the model changes with
        /// each loaded level.
        /// </summary>
        private static PlayerModel Player => GameSessionModel.PlayerModel;

        public void Dispose()
        {
            // Tests set keys directly; if an assertion fails while a key is held, this clears it
            // before the next test.
            Input.ResetInputAxes();
            SceneManager.LoadScene("Empty");
            GameBoot.RunFrames(1);
            // Cleared again after the scene change, so items a test gave do not reach the next
            // one.
            GameSessionModel.ClearCampItems();
        }

        [Fact]
        public void AnEggGivesItsMountWhoseAttackSpendsEnergyAndTheMountIsLostWhenItDies()
        {
            // The egg turns the player into the mount: the player object is hidden, the mount sits
            // under the spawn, and the session counts one Tyrano.
            var mount = Ride(tyranoPrefab);

            Assert.IsType<MountTyranoModel>(mount);
            Assert.False(Player.gameObject.activeSelf);
            Assert.True(Player.IsRidingMount);
            Assert.Same(this.spawn.transform, mount.transform.parent);
            Assert.Equal(1, GameSessionModel.TempMounts["Tyrano"]);

            // Two presses fire a single fireball, which flies right and starts ahead of the mount;
            // the shot leaves its energy between 40 and 45.
            Press(KeyCode.Z, 2);
            Press(KeyCode.Z, 2);
            var fireball = Projectiles<WeaponFireballModel>().Single();
            Assert.True(fireball.GetComponent<Rigidbody2D>().velocity.x > 0);
            Assert.True(fireball.transform.position.x > mount.transform.position.x);
            Assert.InRange(mount.DataObject.Energy, 40f, 45f);

            // Damage far beyond its energy kills the mount; two frames let it be removed, and the
            // player comes back with health between 45 and 50, while the mount count returns to 0.
            mount.DataObject.TakeDamage(1000);
            GameBoot.RunFrames(2);
            Assert.True(mount == null);
            Assert.Null(GameSessionModel.MountModel);
            Assert.True(Player.gameObject.activeSelf);
            Assert.False(Player.IsRidingMount);
            Assert.InRange(Player.DataObject.Health, 45f, 50f);
            Assert.Equal(0, GameSessionModel.TempMounts["Tyrano"]);
        }

        [Fact]
        public void RaptorClawsJumpAtAnEnemyHitItAndJumpBack()
        {
            var raptor = (MountRaptorModel)Ride(raptorPrefab);
            var enemy = Enemy(20);

            // Z held for two frames starts the leap: forward speed, the claw trigger switched on,
            // energy down to 55–60.
            Input.SetKey(KeyCode.Z, true);
            GameBoot.RunFrames(2);
            Input.SetKey(KeyCode.Z, false);
            var body = raptor.GetComponent<Rigidbody2D>();
            Assert.True(body.velocity.x > 0);
            Assert.True(raptor.AttackTriggerCollider.enabled);
            Assert.InRange(raptor.DataObject.Energy, 55f, 60f);

            // The hit is delivered to the claw object itself: the enemy goes from 20 to 15 health,
            // and the raptor's horizontal speed turns negative, back away from it.
            raptor.AttackTriggerCollider.gameObject.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
            Assert.Equal(15f, enemy.DataObject.Health);
            Assert.True(body.velocity.x < 0);

            // After 0.6 seconds the claws are off again, and the raptor can attack again.
            GameBoot.RunSeconds(0.6f);
            Assert.False(raptor.AttackTriggerCollider.enabled);
            Assert.True(raptor.CanAttack);
        }

        [Fact]
        public void StyrakoIceWallBuildsItsBlocksWhereThereIsRoom()
        {
            var wall = Make("Wall", typeof(BoxCollider2D));
            wall.layer = WallLayer;
            wall.GetComponent<BoxCollider2D>().size = new Vector2(1f, 10f);
            // A one-unit-wide wall ten units high is placed at x 2.5 on WallLayer, in the
            // direction the mount faces.
            Live(wall).transform.position = new Vector3(2.5f, 0f);
            var mount = Ride(styrakoPrefab);

            Press(KeyCode.Z, 2);
            GameBoot.RunSeconds(0.6f);
            // Block positions are taken relative to the mount, rounded to whole units and sorted;
            // Assert.Equal compares them with the expected sequence, including the two blocks at
            // 0.
            var blocks = Projectiles<WeaponIceWallModel>().Select(b => (int)Math.Round(b.transform.position.x - mount.transform.position.x)).OrderBy(x => x);

            Assert.Equal(new[] { -3, -2, -1, 0, 0, 1 }, blocks);
        }

        [Fact]
        public void WeaponsAreListedSwitchedOnPickupAndFiredInTheFacingDirectionUpToTheirLimit()
        {
            var names = WeaponManager.GetAllPlayerWeapons().Select(w => w.AbstractWeaponDataObject.Name);
            // Only the three weapons registered here may be listed, and the player spawns holding
            // Stone.
            Assert.Subset(names.ToHashSet(), new HashSet<string> { "Stone", "Arrow", "Boomerang" });
            Assert.Equal("Stone", WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObject.Name);

            // Picking up the arrow switches to it at once, counts it in TempWeapons and removes
            // the object lying on the ground.
            var lying = PickUp(arrowPrefab);
            Assert.Equal("Arrow", WeaponManager.Instance.CurrentPlayerWeapon.AbstractWeaponDataObject.Name);
            Assert.Equal(1, GameSessionModel.TempWeapons["Arrow"]);
            Assert.True(lying == null);

            Press(KeyCode.X, 2);
            Assert.True(Projectiles<WeaponArrowModel>().Single().GetComponent<Rigidbody2D>().velocity.x > 0);
            // LeftArrow held for two frames turns the player to face left.
            Input.SetKey(KeyCode.LeftArrow, true);
            GameBoot.RunFrames(2);
            Input.SetKey(KeyCode.LeftArrow, false);
            Press(KeyCode.X, 2);
            Press(KeyCode.X, 2);
            Press(KeyCode.X, 2);

            // Four shots give only three arrows: the first still flies right, and of the three
            // left shots only two fire, so three arrows at once is the limit.
            var arrows = Projectiles<WeaponArrowModel>().Select(a => a.GetComponent<Rigidbody2D>().velocity.x).ToArray();
            Assert.Equal(3, arrows.Length);
            Assert.Equal(2, arrows.Count(vx => vx < 0));
        }

        [Fact]
        public void AProjectileHittingAnEnemyDamagesItAndIsDestroyedButNotByWhatItIgnores()
        {
            var enemy = Enemy(3);
            Press(KeyCode.X, 2);
            var stone = Projectiles<WeaponStoneModel>().Single();

            // The stone ignores the player's own collider and is still there two frames later.
            stone.SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            GameBoot.RunFrames(2);
            Assert.False(stone == null);

            stone.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
            GameBoot.RunFrames(2);
            // The hit takes the enemy from 3 to 1, and the stone is destroyed.
            Assert.Equal(1f, enemy.DataObject.Health);
            Assert.True(stone == null);
        }

        [Fact]
        public void TheBoomerangFliesOutAndReturnsToThePlayer()
        {
            PickUp(boomerangPrefab);
            Press(KeyCode.X, 2);
            var boomerang = Projectiles<WeaponBoomerangModel>().Single();

            var farthest = 0f;
            // The loop stops when the boomerang is gone or after 120 frames, and records its
            // farthest distance ahead of the player.
            for (var frame = 0; frame < 120 && boomerang != null; frame++)
            {
                farthest = Math.Max(farthest, boomerang.transform.position.x - Player.transform.position.x);
                GameBoot.RunFrames(1);
            }

            // It flew between 15 and 21 units out, was gone within the loop, and a new throw gives
            // exactly one boomerang again.
            Assert.InRange(farthest, 15f, 21f);
            Assert.True(boomerang == null);
            Press(KeyCode.X, 2);
            Assert.Single(Projectiles<WeaponBoomerangModel>());
        }

        [Fact]
        public void AReturningBoomerangThatTouchesThePlayerIsCaughtAndTheWeaponKept()
        {
            PickUp(boomerangPrefab);
            var weapon = WeaponManager.Instance.CurrentPlayerWeapon;
            Press(KeyCode.X, 2);
            var boomerang = Projectiles<WeaponBoomerangModel>().Single();
            // 40 frames put the boomerang on its way before the player's collider is sent to the
            // weapon's object.
            GameBoot.RunFrames(40);

            weapon.gameObject.SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            GameBoot.RunFrames(1);

            Assert.True(boomerang == null);
            // The catch destroys the thrown boomerang, but the player keeps the same weapon
            // object, and it is still alive.
            Assert.Same(weapon, WeaponManager.Instance.CurrentPlayerWeapon);
            Assert.False(weapon == null);
        }

        [Fact]
        public void GemsAddTheirValueAndFoodRestoresHealth()
        {
            var counted = -1;
            // The handler keeps the last value reported; it is removed right after the pickup,
            // because the event lives on the static GameSessionModel.
            Action<int> counter = value => counted = value;
            GameSessionModel.GemsCountChanged += counter;
            var gem = Object.Instantiate(gemPrefab);
            gem.SendMessage("OnCollisionEnter2D", new Collision2D(Player.GetComponent<BoxCollider2D>()));
            GameSessionModel.GemsCountChanged -= counter;

            Assert.Equal(10, GameSessionModel.TempGems);
            Assert.Equal(10, counted);
            // The GUI shows the saved gems plus the 10 picked up in this level.
            Assert.Equal((SaveGameDataContainer.Gems + 10).ToString(), GuiText("Gems"));

            Player.DataObject.Health = 40f;
            var food = Object.Instantiate(foodPrefab);
            food.SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            // Food adds 30, from 40 to 70, at once; the gem and food objects are only gone after a
            // frame.
            Assert.Equal(70f, Player.DataObject.Health);
            GameBoot.RunFrames(1);
            Assert.True(gem == null && food == null);
        }

        [Fact]
        public void HitBushesCrystalsAndStonesBreakAndDropTheirItems()
        {
            var stone = Projectile(stonePrefab, "PlayerWeapon");
            var bush = Live(Make("Bush", typeof(SpriteRenderer), typeof(BushHitController)));
            bush.GetComponent<BushHitController>().DropItem = foodPrefab;
            // Two hits from a player weapon break the bush: it drops one food and moves to layer
            // 15.
            bush.SendMessage("OnTriggerEnter2D", stone);
            bush.SendMessage("OnTriggerEnter2D", stone);
            Assert.Single(Object.FindObjectsOfType<FoodGenericModel>());
            Assert.Equal(15, bush.layer);

            var crystal = Make("Crystal", typeof(SpriteRenderer), typeof(EffectBlinkController), typeof(DropItemsController));
            crystal.GetComponent<DropItemsController>().DroppedItems = new[] { gemPrefab };
            // With HitQty 1 the crystal survives the first hit and breaks on the second, dropping
            // its one gem, which is worth 10 when touched.
            crystal.AddComponent<CrystalHitController>().HitQty = 1;
            Live(crystal);
            GameBoot.RunFrames(1);
            crystal.SendMessage("OnTriggerEnter2D", stone);
            GameBoot.RunFrames(1);
            Assert.False(crystal == null);
            crystal.SendMessage("OnTriggerEnter2D", stone);
            GameBoot.RunFrames(1);
            Assert.True(crystal == null);
            var dropped = Object.FindObjectsOfType<GemBlueBigModel>().Single();
            dropped.SendMessage("OnCollisionEnter2D", new Collision2D(Player.GetComponent<BoxCollider2D>()));
            Assert.Equal(10, GameSessionModel.TempGems);

            var rock = Live(Make("Rock", typeof(BreakableStoneController)));
            // A rock ignores the PlayerWeapon tag and only breaks from a projectile tagged
            // MountProjectile.
            rock.SendMessage("OnTriggerEnter2D", stone);
            GameBoot.RunFrames(1);
            Assert.False(rock == null);
            rock.SendMessage("OnTriggerEnter2D", Projectile(stonePrefab, "MountProjectile"));
            GameBoot.RunFrames(1);
            Assert.True(rock == null);
        }

        [Fact]
        public void SpikesCampfiresAndRisingLavaHurtThePlayer()
        {
            var contact = new Collision2D(Player.GetComponent<BoxCollider2D>());
            var spikes = Live(Make("Spikes", typeof(SpikesModel)));
            spikes.GetComponent<SpikesModel>().Damage = 20;
            var fire = Live(Make("Campfire", typeof(CampFireModel)));
            fire.GetComponent<CampFireModel>().Damage = 10;

            spikes.SendMessage("OnCollisionEnter2D", contact);
            // Spikes worth 20 leave health between 77 and 80 and stop the player moving.
            Assert.InRange(Player.DataObject.Health, 77f, 80f);
            Assert.False(Player.CanMove);
            fire.SendMessage("OnCollisionEnter2D", contact);
            // While the player cannot move, the campfire does no damage; after 1.6 seconds it can
            // move, and the fire's 10 damage lands.
            Assert.InRange(Player.DataObject.Health, 77f, 80f);
            GameBoot.RunSeconds(1.6f);
            Assert.True(Player.CanMove);
            fire.SendMessage("OnCollisionEnter2D", contact);
            Assert.InRange(Player.DataObject.Health, 60f, 70f);

            var mover = Make("Lava", typeof(LavaMover));
            mover.GetComponent<LavaMover>().StopYPosition = 0;
            // The mover starts 20 units down with a stop height of 0; it is made live after the
            // lava part, so the part exists when it starts.
            mover.transform.position = new Vector3(0, -20);
            var lava = Live(Make("LavaPart", typeof(BoxCollider2D), typeof(LavaInstance), typeof(EffectLavaDamageController)));
            lava.transform.position = new Vector3(0, -20);
            Live(mover);
            GameBoot.RunSeconds(3f);
            Assert.Same(mover.transform, lava.transform.parent);
            // After 3 seconds the lava part hangs under the mover and has risen to between -16 and
            // -14; touching it kills the player.
            Assert.InRange(lava.transform.position.y, -16f, -14f);
            lava.SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            Assert.True(Player.DataObject.IsDead);
        }

        [Fact]
        public void TheLevelExitFinishesTheLevelSavesTheGemsAndGoesToTheMap()
        {
            var gemsBefore = SaveGameDataContainer.Gems;
            // Seven gems collected in the level must be added to the saved total when the exit is
            // reached.
            GameSessionModel.TempGems = 7;
            var exit = Live(Make("Exit", typeof(BoxCollider2D), typeof(LevelExitController)));

            exit.SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            // The exit switches its collider off, so it cannot fire again, adds the gems, marks
            // the current node completed and writes the save for this slot.
            Assert.False(exit.GetComponent<Collider2D>().enabled);
            Assert.Equal(gemsBefore + 7, SaveGameDataContainer.Gems);
            Assert.Contains(SaveGameDataContainer.CurrentNodeId, SaveGameDataContainer.CompletedLevels);
            Assert.True(GameSessionModel.ExitTriggered);
            Assert.True(System.IO.File.Exists(GameBoot.DynamicDataPath + "/Saves/GameSave" + GameSessionModel.GameSlotId + ".sav"));

            // After 3.8 seconds the game has started loading the Map scene, which WaitForScene
            // waits for.
            GameBoot.RunSeconds(3.8f);
            WaitForScene("Map");

            // the game's scene change left its fade object (DontDestroyOnLoad): it goes with this test's save data
            Object.DestroyImmediate(GameObject.Find("SceneManager"));
            // Resets the save data this test changed, so gems and completed levels don't carry
            // into later tests.
            SaveGameDataContainer.Reset();
        }

        private static MountModel Ride(GameObject mountPrefab)
        {
            // The egg is sent the player's collider directly; two frames let it hatch the mount
            // and vanish.
            var egg = Live(Make("Egg", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(EggRedModel)));
            egg.GetComponent<EggRedModel>().MauntGameObject = mountPrefab;
            egg.SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            GameBoot.RunFrames(2);
            Assert.True(egg == null);
            return GameSessionModel.MountModel;
        }

        private static GameObject PickUp(GameObject weaponPrefab)
        {
            // The weapon is placed at x 3, and after a frame the player is sent its collider, so
            // the pickup runs through the player's trigger handler, not the weapon's.
            var lying = Object.Instantiate(weaponPrefab, new Vector3(3f, 0f), Quaternion.identity);
            GameBoot.RunFrames(1);
            Player.gameObject.SendMessage("OnTriggerEnter2D", lying.GetComponent<Collider2D>());
            GameBoot.RunFrames(1);
            return lying;
        }

        private static Collider2D Projectile(GameObject prefab, string tag)
        {
            var projectile = Object.Instantiate(prefab);
            // The tag decides what a target accepts, e.g. the rock breaks only from
            // MountProjectile.
            projectile.tag = tag;
            return projectile.GetComponent<Collider2D>();
        }

        private static T[] Projectiles<T>()
            where T : BaseWeaponModel
        {
            // Only instances whose weapon data reports IsPicked are returned; the tests count
            // their shots with this.
            return Object.FindObjectsOfType<T>().Where(w => w.AbstractWeaponDataObject.IsPicked).ToArray();
        }

        private static EnemyModel Enemy(float health)
        {
            var enemy = Make("Enemy", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(EnemyModel));
            enemy.tag = "Enemy";
            // Kinematic so the enemy does not fall or get pushed by hits; the tests expect Health
            // to start at HealthMax, e.g. 20 before the claws take it to 15.
            enemy.GetComponent<Rigidbody2D>().isKinematic = true;
            enemy.GetComponent<EnemyModel>().DataObject = new CharacterMonster { Name = "Snake", HealthMax = health };
            return Live(enemy).GetComponent<EnemyModel>();
        }

        private static string GuiText(string name)
        {
            // Single throws if no Text has that name, or more than one does.
            return PlayerGUIController.Instance.GetComponentsInChildren<Text>().Single(t => t.name == name).text;
        }

        private void BuildLevel()
        {
            MainCamera();

            var effects = Make("Effects", typeof(EffectPickUpItemController), typeof(EffectDestroyThingController));
            effects.GetComponent<EffectPickUpItemController>().EffectGameObject = effectPrefab;
            effects.GetComponent<EffectDestroyThingController>().EffectGameObject = effectPrefab;
            Live(effects);

            Ground();
            // The stone passed here is the weapon the player starts with.
            this.spawn = Spawn(stonePrefab, playerPrefab, guiPrefab);
        }

        /// <summary>The prefabs, registered for each test: other tests register theirs under the game's paths too.</summary>
        private static void RegisterPrefabs()
        {
            // Each prefab is built and registered under the game's own path, so the game's lookups
            // find these objects.
            effectPrefab = Prefab("Prefabs/Effects/Effect", Make("Effect", typeof(Animator)));
            playerPrefab = Prefab("Prefabs/Player/a_player", Character<PlayerModel>("a_player", "Player", canSwim: true));
            guiPrefab = Prefab("Prefabs/GUI/PlayerGUI", Gui());

            stonePrefab = Prefab("Prefabs/PlayerWeapons/Stone", Weapon<WeaponStoneModel>("Stone"));
            arrowPrefab = Prefab("Prefabs/PlayerWeapons/Arrow", Weapon<WeaponArrowModel>("Arrow"));
            var boomerang = Weapon<WeaponBoomerangModel>("Boomerang");
            // Collisions don't destroy the boomerang, and its 10-second lifetime outlasts the
            // 120-frame flight test, so it only goes by coming back or being caught.
            boomerang.GetComponent<WeaponController>().DestroyByCollision = false;
            boomerang.GetComponent<WeaponController>().DestroingTime = 10f;
            Child(boomerang, "Sprite");
            boomerangPrefab = Prefab("Prefabs/PlayerWeapons/Boomerang", boomerang);

            // Mount weapons carry the MountProjectile tag; the fireball gets speed 20 and data
            // loaded through Serialized.
            var fireball = Weapon<WeaponFireballModel>("Fireball", "MountProjectile");
            fireball.GetComponent<WeaponFireballModel>().DataObject = Serialized<ObjectWeaponFireball>();
            fireball.GetComponent<WeaponFireballModel>().ProjectileSpeed = 20f;
            tyranoPrefab = Prefab("Prefabs/Mounts/Tyrano", Mount<MountTyranoModel>("Tyrano", Prefab("Prefabs/MountWeapons/Fireball", fireball)));

            var clawsIcon = Weapon<WeaponClawsModel>("Claws", "MountProjectile");
            clawsIcon.GetComponent<WeaponClawsModel>().DataObject = new ObjectWeaponClaws();
            var raptor = Mount<MountRaptorModel>("Raptor", Prefab("Prefabs/MountWeapons/Claws", clawsIcon));
            // The raptor's attack collider sits on a child with WeaponRaptorClaws, which is where
            // the raptor test sends the enemy's collider.
            var claws = Child(raptor, "AttackTrigger");
            raptor.GetComponent<MountRaptorModel>().AttackTriggerCollider = claws.AddComponent<BoxCollider2D>();
            claws.AddComponent<WeaponRaptorClaws>();
            raptorPrefab = Prefab("Prefabs/Mounts/Raptor", raptor);

            var iceWall = Weapon<WeaponIceWallModel>("IceWall", "MountProjectile", typeof(WeaponIceWallController));
            var iceWallModel = iceWall.GetComponent<WeaponIceWallModel>();
            iceWallModel.DataObject = Serialized<ObjectWeaponIceWall>();
            // The blocks get the WallLayer mask and a 5-second lifetime, so they still exist when
            // counted after 0.6 seconds.
            iceWallModel.ProjectilesQty = 4;
            iceWallModel.WhatIsColldier = 1 << WallLayer;
            iceWall.GetComponent<WeaponController>().DestroingTime = 5f;
            styrakoPrefab = Prefab("Prefabs/Mounts/Styrako", Mount<MountStyrakoModel>("Styrako", Prefab("Prefabs/MountWeapons/IceWall", iceWall)));

            // Gem and food get a Rigidbody2D and a CircleCollider2D so they can take the collision
            // and trigger messages of the tests.
            gemPrefab = Prefab("Prefabs/Items/GemBlueBig", Make("GemBlueBig", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(GemBlueBigModel)));
            foodPrefab = Prefab("Prefabs/Items/Food", Make("Food", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(FoodGenericModel)));
        }
    }
}
