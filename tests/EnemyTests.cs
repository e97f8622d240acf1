/*
 * Integration tests that boot the game, load an empty test level and build each enemy, boss,
 * projectile and player from bare GameObjects in code. Every test follows the same order: call
 * Level, create objects while they are inactive, wire their fields and prefabs, activate them,
 * then advance the engine with GameBoot frame helpers and assert positions, health, animator
 * triggers and spawned objects. Animation events and trigger callbacks are not left to the engine.
 * The tests deliver them with SendMessage once RunUntilTouching finds the bounds overlapping.
 * Fixed Random seeds keep the boss attack choices repeatable between runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Controllers.Movements.EnemiesMovementControllers;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Enums.Characters;
using Assets.BelnoFen.Scripts.Models.Enemies;
using Assets.BelnoFen.Scripts.Models.Enemies.Bosses;
using Assets.BelnoFen.Scripts.Models.Enemies.Bosses.DinoGod;
using Assets.BelnoFen.Scripts.Models.Enemies.Bosses.SandWorm;
using Assets.BelnoFen.Scripts.Models.Enemies.Bosses.E1BOSS_LavaDragon;
using Assets.BelnoFen.Scripts.Models.Enemies.Monsters;
using Assets.BelnoFen.Scripts.Controllers.Movements;
using Assets.BelnoFen.Scripts.Controllers.Objects;
using Assets.BelnoFen.Scripts.Controllers.Objects.EnvironmentProjectiles;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon;
using Assets.BelnoFen.Scripts.Models.Objects.Weapon.Enemies;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.SceneManagers;
using Assets.BelnoFen.Scripts.UI;
using UnityEngine;
using Xunit;
using static Dinocide.Tests.SceneParts;
using Object = UnityEngine.Object;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

namespace Dinocide.Tests
{
    /// <summary>
    /// Each test reloads EnemyTestLevel through Level, so objects created by one test do not carry
    /// into the next. Resources registrations and the booted game itself are shared across tests.
    /// </summary>
    public class EnemyTests
    {
        /// <summary>
        /// Layer indices used both as GameObject layers and, shifted as 1 &lt;&lt; layer, as the
        /// masks handed to ground checks, wall detectors and player detection.
        /// </summary>
        private const int PlayerLayer = 8;
        private const int EnemyLayer = 9;
        private const int GroundLayer = 10;
        private const int WallLayer = 11;

        /// <summary>
        /// The left wall spans x -3.5 to -2.5, because a BoxCollider2D is centred on its position,
        /// and the ground spans -6 to 4. The near caterpillar can therefore only turn at the wall
        /// or at the ledge.
        /// </summary>
        [Fact]
        public void WalkingMonsterPatrolsBetweenAWallAndALedge()
        {
            Level();
            Block("Ground", new Vector3(-1f, -1f), new Vector2(10f, 1f), GroundLayer); // a ledge at x = 4
            Block("Wall", new Vector3(-3f, 0f), new Vector2(1f, 4f), WallLayer);
            var enemy = Monster<EnemyCaterpillarModel>("Caterpillar", Vector3.zero);
            var movement = enemy.gameObject.AddComponent<EnemyMovementController>();
            movement.Speed = 2f;
            // MovingDistance 20 is larger than the walkable span, so only the wall and the ledge
            // can make this caterpillar turn.
            movement.MovingDistance = 20f;
            // Only the wall layer counts as an obstacle here. The ground on layer 10 sits below
            // the detector and must not stop the caterpillar.
            movement.WhatIsLet = 1 << WallLayer;
            enemy.gameObject.SetActive(true);
            // This ground is created after the first caterpillar is activated, so it cannot affect
            // the first caterpillar's start.
            Block("FarGround", new Vector3(-30f, -1f), new Vector2(20f, 1f), GroundLayer); // from -40 to -20
            var far = Monster<EnemyCaterpillarModel>("FarCaterpillar", new Vector3(-30f, 0f));
            var farMovement = far.gameObject.AddComponent<EnemyMovementController>();
            farMovement.Speed = 2f;
            // With a 2-unit patrol distance and no wall, the expected turns are at -32 and -28,
            // which is ±2 around its start at -30.
            farMovement.MovingDistance = 2f;
            far.gameObject.SetActive(true);

            // Records the lowest and highest x over 10 simulated seconds, about 600 frames at 1/60
            // s. That covers several trips across the 5-unit span at speed 2.
            var (minX, maxX) = Track(() => enemy.transform.position.x, 10f);

            Assert.InRange(maxX, 4.1f, 4.4f);   // its ground check leaves the ground past the ledge
            // The detector child sits 0.7 to the left of the body. Its 0.5-radius edge touches the
            // wall face at -2.5 when the body is at -2.5 + 0.5 + 0.7 = -1.3, which is the middle
            // of the expected range.
            Assert.InRange(minX, -1.4f, -1.2f); // its detector (0.7 ahead, radius 0.5) meets the wall at -2.5
            (minX, maxX) = Track(() => far.transform.position.x, 6f);
            // The same Track helper is reused. The tuple is reassigned so the far caterpillar's
            // run starts from fresh extremes.
            Assert.InRange(minX, -32.2f, -31.9f); // it turns back at its patrol distance, left of x = 0 too
            Assert.InRange(maxX, -28.1f, -27.8f);
        }

        [Fact]
        public void FlyingMonstersFollowTheirMovementType()
        {
            Level();
            // The player is placed about 11.2 units from the crow, inside its 30-unit detect
            // distance, and well away from the bat.
            Player(new Vector3(-10f, -5f));
            var bat = Monster<EnemyBatModel>("Bat", new Vector3(0f, 10f));
            var sine = bat.gameObject.AddComponent<EnemyFlyingMovementController>();
            sine.MovementType = EnemyFlyingMovementController.EnemiesMovementType.Sin;
            sine.Speed = 2f;
            var crow = Monster<EnemyCrowModel>("Crow", Vector3.zero);
            var dive = crow.gameObject.AddComponent<EnemyFlyingMovementController>();
            dive.MovementType = EnemyFlyingMovementController.EnemiesMovementType.Dive;
            dive.Speed = 5f;
            dive.PlayerDetectDistance = 30f;
            bat.gameObject.SetActive(true);
            crow.gameObject.SetActive(true);

            // Two seconds at speed 2 moves the bat about 4 units in x, which the x assertion below
            // checks. The y range covers the sine around its start height of 10.
            var (minY, maxY) = Track(() => bat.transform.position.y, 2f);

            Assert.InRange(minY, 4.9f, 5.5f);   // a sine wave of magnitude 5
            Assert.InRange(maxY, 14.5f, 15.1f);
            Assert.InRange(bat.transform.position.x, 3.5f, 4.5f); // drifting on at its speed
            // An exact comparison: the crow must end precisely at the player's y, not merely near
            // it.
            Assert.Equal(-5f, crow.transform.position.y); // dived down to where it saw the player, then flies on
            Assert.Equal(EnemyFlyingMovementController.EnemiesMovementType.Normal, dive.MovementType);
        }

        [Fact]
        public void LavaDropsAndIciclesFallOnThePlayerHurtItAndAreDestroyed()
        {
            Level();
            var player = Player(Vector3.zero);
            // The ground spans y -10.5 to -9.5 under both hazards. The icicle must reach it within
            // 3 seconds to be destroyed.
            var ground = Block("Ground", new Vector3(0f, -10f), new Vector2(40f, 1f), GroundLayer);
            var lava = Prefab<LavaProjectile>("LavaDrop");
            // Gravity is turned on for the drops only; Prefab gives every other projectile
            // gravityScale 0.
            lava.GetComponent<Rigidbody2D>().gravityScale = 1f;
            lava.GetComponent<LavaProjectile>().Damage = 10;
            var spawner = new GameObject("LavaPit").AddComponent<ProjectileSpawnController>();
            spawner.transform.position = new Vector3(0f, -6f);
            spawner.ProjectileObject = lava;
            spawner.SpawnDelay = 2f;
            // The icicle is inactive until both colliders and its component are configured, so its
            // setup runs with the values below.
            var icicle = Inactive("Icicle", new Vector3(8f, 6f), "Untagged", 0);
            icicle.AddComponent<CircleCollider2D>().radius = 0.5f;
            // This 1 x 12 box centred at y 6 spans y 0 to 12. It overlaps the player's default 1 x
            // 1 box once the player stands at x 8, y 0.
            icicle.AddComponent<BoxCollider2D>().size = new Vector2(1f, 12f); // its detector reaches down to the player
            var falling = icicle.AddComponent<IcicleProjectile>();
            falling.Damage = 15;
            falling.FallSpeed = 6f;
            icicle.SetActive(true);

            // The 1.1 s run passes the spawner's first spawn. By 3.1 s, after one more 2-second
            // interval, there must be exactly two drops.
            GameBoot.RunSeconds(1.1f);
            Assert.Single(Object.FindObjectsOfType<LavaProjectile>()); // after the start delay
            GameBoot.RunSeconds(2f);
            var drops = Object.FindObjectsOfType<LavaProjectile>();
            Assert.Equal(2, drops.Length); // and one more each interval, thrown up
            // Single requires exactly one drop that is still rising, which is the newest.
            // Selecting by velocity avoids depending on the order FindObjectsOfType returns.
            var thrown = drops.Single(d => d.GetComponent<Rigidbody2D>().velocity.y > 0f);
            Assert.True(RunUntilTouching(thrown.GetComponent<Collider2D>(), player.GetComponent<Collider2D>(), 1f));
            // The trigger is delivered by hand once the bounds overlap. One more frame lets the
            // drop's destruction take effect before the null check.
            thrown.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
            GameBoot.RunFrames(1);
            // 100 maximum health minus the drop's Damage of 10 gives 90.
            Assert.Equal(90f, player.DataObject.Health);
            Assert.True(thrown == null);

            // Waits 2 s before moving the player to x 8, under the icicle's detector.
            GameBoot.RunSeconds(2f);
            player.transform.position = new Vector3(8f, 0f);
            // The first message is the detector contact that releases the icicle. The later
            // messages are the hits on the player and then on the ground.
            icicle.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>()); // the player walks under it
            Assert.True(RunUntilTouching(icicle.GetComponent<CircleCollider2D>(), player.GetComponent<Collider2D>(), 1f));
            icicle.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
            // 90 minus the icicle's Damage of 15 gives 75.
            Assert.Equal(75f, player.DataObject.Health);
            // From about y 0 to the ground's top at -9.5 at FallSpeed 6 takes roughly 1.6 s,
            // inside the 3-second limit.
            Assert.True(RunUntilTouching(icicle.GetComponent<CircleCollider2D>(), ground.GetComponent<Collider2D>(), 3f));
            icicle.SendMessage("OnTriggerEnter2D", ground.GetComponent<Collider2D>());
            GameBoot.RunFrames(1);
            Assert.True(icicle == null);
        }

        [Fact]
        public void LavaDragonRunsItsAttackCycleAndItsDefeatEndsTheBossLevel()
        {
            Level();
            // Fixes the dragon's random attack choices so the attack counts asserted after the
            // loop are repeatable.
            UnityEngine.Random.seed = 7;
            var player = Player(new Vector3(-10f, 0f));
            var weapons = Weapons();
            DestroyEffects();
            // The dragon starts with 4 health, so two stones at 2 damage each defeat it.
            var dragon = Monster<BossModel>("LavaDragon", Vector3.zero, health: 4, tag: "Boss");
            dragon.GetComponent<BoxCollider2D>().size = new Vector2(4f, 4f);
            var body = dragon.GetComponent<Animator>();
            var clips = new[] { "FireFireball", "FireThreeFireballs", "MoveLeft", "MoveRight" };
            // Adds the four attack and move clips as states on the body animator, so triggers and
            // Play calls on them have a state to reach.
            Array.ForEach(clips, clip => body.AddState(clip));

            dragon.gameObject.AddComponent<LavaDragon>();
            var behaviour = dragon.gameObject.AddComponent<LavaDragonBehaviour>();
            behaviour.EyeAnimator = Child(dragon.gameObject, "Eye", 0f, 1f).AddComponent<Animator>();
            behaviour.HeadAnimator = Child(dragon.gameObject, "Head", 0f, 1f).AddComponent<Animator>();
            // The mouth child sits 2 units to the player's side of the body, so fireballs start on
            // the side where the player waits.
            behaviour.FireballSpawnLocation = Child(dragon.gameObject, "Mouth", -2f).transform;
            behaviour.PrefabFireball = Prefab<BossFireball>("Fireball").GetComponent<BossFireball>();
            behaviour.PrefabFireball.Damage = 20;
            behaviour.PrefabFireball.Speed = 0.5f;
            var tongue = Child(dragon.gameObject, "Tongue", -2f, -1f).AddComponent<LavaDragonTongue>();
            tongue.SegmentsCount = 4;
            // A single segment configuration with count coefficient 1 is shared across the
            // tongue's 4 segments. Attack and idle phases each last 1 second.
            tongue.TongueSegmentConfigs = new[] { new TongueSegmentConfig { Radius = 0.5f, CountCoefficient = 1f } };
            tongue.TimeAttackDuration = 1f;
            tongue.TimeIdleDuration = 1f;
            tongue.OffsetXMax = 4f;
            behaviour.LavaDragonTongue = tongue;
            dragon.gameObject.SetActive(true);
            var level = new GameObject("BossLevelManager").AddComponent<BossLevelManager>();
            // The level manager tracks this boss's health and runs the end of the level when it
            // reaches zero.
            level.Boss = dragon;

            // Its body's clips, as the engine plays them: a trigger enters its state, whose events fire the
            // fireballs, and the clip goes back to Idle after a second.
            int fireballs = 0, tongueAttacks = 0, moves = 0;
            // 1500 frames, 25 simulated seconds. Every frame the loop acts as the animator would:
            // it consumes triggers, plays the clip, and sends the fireball events.
            for (var frame = 0; frame < 60 * 25; frame++)
            {
                GameBoot.RunFrames(1);
                foreach (var clip in clips.Where(body.IsTriggerSet))
                {
                    body.ResetTrigger(clip);
                    body.Play(clip);
                    moves += clip.StartsWith("Move") ? 1 : 0;
                    // FireFireball fires one fireball and FireThreeFireballs fires three. Move
                    // clips fire none, so the counter adds 0 for them.
                    for (var i = clip == "FireFireball" ? 1 : clip == "FireThreeFireballs" ? 3 : 0; i > 0; i--, fireballs++)
                    {
                        behaviour.SendMessage("FireFireball");
                    }
                }

                // Returns any finished clip to Idle. This lets the behaviour see that the attack
                // ended and choose the next one.
                if (!body.GetCurrentAnimatorStateInfo(0).IsName("Idle") && body.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                {
                    body.Play("Idle");
                }

                // Counts frames, not separate attacks, in which the tongue is attacking at its
                // full length scale.
                tongueAttacks += tongue.IsAttackMode && tongue.CurrentLengthScale >= tongue.LengthScaleMax ? 1 : 0;
            }

            Assert.True(fireballs >= 2);
            Assert.True(tongueAttacks > 0); // the tongue stretched out to its full length
            Assert.Equal(1, moves);         // after three attacks it swims to the other side

            behaviour.SendMessage("FireFireball");
            // Single requires that no fireball from the attack cycle is still alive at this point.
            var fireball = Object.FindObjectsOfType<BossFireball>().Single();
            Assert.True(RunUntilTouching(fireball.GetComponent<Collider2D>(), player.GetComponent<Collider2D>(), 1f));
            fireball.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
            // 100 minus the fireball's Damage of 20 gives 80.
            Assert.Equal(80f, player.DataObject.Health);

            // Stones hit the boss: its level's health goes down, and at zero the boss dies and the level is won.
            player.gameObject.AddComponent<PlayerMovementController>().enabled = false; // it would fall: no ground contacts here
            // A stone does 2, so BossHp goes from 4 to 2, and the hit turns the dragon's colour
            // red.
            ThrowStoneAt(player, weapons, dragon.GetComponent<Collider2D>());
            Assert.Equal(2f, level.BossHp);
            Assert.Equal(Color.red, dragon.GetComponent<Renderer>().material.color);
            // Half a second passes between the stones, and the second stone brings BossHp to zero.
            GameBoot.RunSeconds(0.5f);
            ThrowStoneAt(player, weapons, dragon.GetComponent<Collider2D>());
            GameBoot.RunFrames(2);
            Assert.True(dragon == null);
            // The test expects the win to add 101 to the completed levels and write the first save
            // slot under the booted game's data folder.
            Assert.Contains(101, SaveGameDataContainer.CompletedLevels);
            Assert.True(File.Exists(Path.Combine(GameBoot.DynamicDataPath, "Saves", "GameSave0.sav")));
            GameBoot.RunSeconds(4f); // then the scene fades out, by the clock
            // The scene change is awaited in real frames until the Map scene is loaded.
            RunRealFramesUntil(() => Application.loadedLevelName == "Map");
            Assert.Equal("Map", Application.loadedLevelName);
        }

        [Fact]
        public void DinoGodAttacksByTurnsAndItsPipkaClosesAfterTakingDamage()
        {
            Level();
            // Seed 1 fixes which attacks the god chooses during the 31-second loop.
            UnityEngine.Random.seed = 1;
            Player(new Vector3(-10f, 0f));
            // A camera tagged MainCamera is created before the god is activated.
            new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
            var god = Inactive("DinoGod", new Vector3(10f, 0f), "Boss", EnemyLayer);
            var body = Child(god, "Body").AddComponent<Animator>();
            // The head child sits 8 units above the god. Both the cloud spawner and the spit
            // spawner get it as BossHead.
            var head = Child(god, "Head", 0f, 8f);
            var clouds = Child(god, "Clouds").AddComponent<AcidCloudsSpawn>();
            clouds.BossHead = head;
            clouds.AcidCloud = Prefab<AcidCloudBehaviour>("AcidCloud");
            clouds.AcidCloud.AddComponent<Animator>();
            var spit = Child(god, "Spit").AddComponent<AcidProjectilesSpawn>();
            spit.BossHead = head;
            spit.AcidProjectileObject = Prefab<AcidProjectileBehaviour>("AcidProjectile");
            var pipka = Monster<DinoGod>("RedPipka", new Vector3(10f, 2f), health: 40, tag: "Boss");
            pipka.GetComponent<Animator>().AddState("Stage", 3);
            pipka.gameObject.AddComponent<RedPipka>();
            // Keeps the pipka's world position of (10, 2) when it is parented under the god.
            pipka.transform.SetParent(god.transform, true);
            pipka.gameObject.SetActive(true);
            var behaviour = god.AddComponent<DinoGodBehavior>();
            behaviour.RedPipka = pipka.gameObject;
            var level = new GameObject("BossLevelManager").AddComponent<BossLevelManager>();
            level.Boss = pipka;
            var stalactites = new GameObject("Ceiling").AddComponent<StalaktiteSpawn>();
            stalactites.Stalaktite = Prefab<StalaktiteProjectile>("Stalactite");
            stalactites.Stalaktite.GetComponent<Rigidbody2D>().isKinematic = true;
            stalactites.Stalaktite.GetComponent<Rigidbody2D>().gravityScale = 1f;
            // Layer 0 keeps the area out of the ground mask. Its two Point children at x -2 and 2
            // are where stalactites hang.
            stalactites.StalaktiteArea = Block("Area", new Vector3(0f, 10f), new Vector2(1f, 1f), 0);
            Child(stalactites.StalaktiteArea, "Point", -2f);
            Child(stalactites.StalaktiteArea, "Point", 2f);
            god.SetActive(true);

            var attacks = new HashSet<string>();
            // 1860 frames, 31 seconds. The loop records body attack triggers as soon as they are
            // set, and records clouds and projectiles while any exist.
            for (var frame = 0; frame < 60 * 31; frame++)
            {
                GameBoot.RunFrames(1);
                attacks.UnionWith(new[] { "FistsAttack", "LeftHand", "RightHand" }.Where(body.IsTriggerSet));
                attacks.UnionWith(Object.FindObjectsOfType<AcidCloudBehaviour>().Select(c => "clouds"));
                attacks.UnionWith(Object.FindObjectsOfType<AcidProjectileBehaviour>().Select(c => "projectiles"));
            }

            // The hand triggers may also appear, but only clouds, projectiles and FistsAttack are
            // required.
            Assert.Superset(new HashSet<string> { "clouds", "projectiles", "FistsAttack" }, attacks);

            // The fists shake the cave (the clip's event): its stalactites drop, then grow again.
            var hanging = Object.FindObjectsOfType<StalaktiteProjectile>();
            Assert.Equal(2, hanging.Length); // at the area's two points, none at the area itself
            stalactites.SendMessage("DropStalaktites");
            // The test expects that within 2 s both stalactites have fallen below y 9 from the
            // area at y 10, and that 1.1 s later both are destroyed.
            GameBoot.RunSeconds(2f);
            Assert.All(hanging, h => Assert.True(h.transform.position.y < 9f));
            GameBoot.RunSeconds(1.1f);
            Assert.All(hanging, h => Assert.True(h == null));
            // About 2 s after the destruction, two new stalactites exist at the points again.
            GameBoot.RunSeconds(2f);
            Assert.Equal(2, Object.FindObjectsOfType<StalaktiteProjectile>().Length);

            level.OnBossHit(10); // as the player's weapon reports a hit on a "Boss"
            GameBoot.RunFrames(1);
            // 40 starting health minus 10 gives 30. The hit also disables the pipka's collider, so
            // further hits cannot land while it is closed.
            Assert.Equal(30f, level.BossHp);
            Assert.False(pipka.GetComponent<Collider2D>().enabled);
            Assert.False(pipka.GetComponent<Animator>().GetBool("Opened"));
            Assert.Equal(1f, pipka.GetComponent<Animator>().GetLayerWeight(1)); // its first wounded stage
            // Five and a half seconds covers the five-second closed period with a margin.
            GameBoot.RunSeconds(5.5f);
            Assert.True(pipka.GetComponent<Animator>().GetBool("Opened")); // it opens again after five seconds
            // Only after this event, normally sent by the opening clip, does the next hit close
            // the pipka again.
            pipka.SendMessage("ResetDamageCounter"); // its opening clip's event
            level.OnBossHit(10);
            GameBoot.RunSeconds(1f);
            Assert.False(pipka.GetComponent<Animator>().GetBool("Opened")); // closed again for five seconds
        }

        [Fact]
        public void SandWormsEmergeAroundTheArenaAndChangeStageAsTheBossWeakens()
        {
            Level();
            // Seed 3 fixes which worms rise and how.
            UnityEngine.Random.seed = 3;
            Player(Vector3.zero).gameObject.AddComponent<PlayerMovementController>().enabled = false; // for the level's end
            DestroyEffects();
            // The template worm sits far below at y -50 and holds the boss health of 10. The later
            // type check excludes it from the count of spawned worms.
            var template = Monster<SandWormBoss>("SandWorm", new Vector3(0f, -50f), health: 10, tag: "Boss");
            template.gameObject.SetActive(true);
            var level = new GameObject("BossLevelManager").AddComponent<BossLevelManager>();
            level.Boss = template;
            var behaviour = new GameObject("SandWorms").AddComponent<SandWormBehavior>();
            // Builds one spawn per Direction value. Each spawn has one point 5 units to the side
            // and is stored in the behaviour's matching field found by reflection. A Direction
            // value without a field named after it plus "SpawnObjects" makes SetValue throw.
            foreach (Direction direction in Enum.GetValues(typeof(Direction)))
            {
                var spawn = Child(behaviour.gameObject, direction.ToString()).AddComponent<SandWormSpawn>();
                spawn.Direction = direction;
                spawn.SpawnPoints = new[] { Child(spawn.gameObject, "Point", 5f) };
                typeof(SandWormBehavior).GetField(direction + "SpawnObjects").SetValue(behaviour, spawn);
            }

            GameBoot.RunSeconds(5f);
            // Reference comparison with the template separates the template from the four worms
            // that rose.
            var worms = Object.FindObjectsOfType<SandWormBoss>().Where(w => w != template).ToArray();
            Assert.Equal(4, worms.Length); // one at each spawn point
            Assert.Equal(4, level.BossObjects.Count);
            Assert.Contains(worms, w => w.GetComponent<Animator>().IsTriggerSet("ShowAndStay"));
            Assert.Equal(Color.white, worms[0].GetComponent<Renderer>().material.color);

            // Colours follow health: 10 is white, 5 after this hit is blue, and 2 after the next
            // is magenta.
            level.OnBossHit(5);
            GameBoot.RunSeconds(3f);
            Assert.Equal(Color.blue, worms[0].GetComponent<Renderer>().material.color);
            level.OnBossHit(3);
            GameBoot.RunSeconds(3f);
            Assert.Equal(Color.magenta, worms[0].GetComponent<Renderer>().material.color);
            level.OnBossHit(2); // the boss dies: after the worms' last round no worm comes out any more
            GameBoot.RunSeconds(2f);
            // After the boss dies the worms still exist. Their triggers are cleared, and a further
            // 3 s must set no ShowAndStay or ShowAndHide trigger.
            worms = Object.FindObjectsOfType<SandWormBoss>();
            Assert.NotEmpty(worms);
            Array.ForEach(worms, w => w.ResetTriggers());
            GameBoot.RunSeconds(3f);
            Assert.DoesNotContain(worms, w => w.GetComponent<Animator>().IsTriggerSet("ShowAndStay") || w.GetComponent<Animator>().IsTriggerSet("ShowAndHide"));
        }

        [Fact]
        public void MonstersThatDetectThePlayerAttackAsTheirModelsSay()
        {
            Level();
            // The player at x 6 is within detection range of every monster placed around it.
            var player = Player(new Vector3(6f, 0f));
            var polyp = Monster<EnemyPolypModel>("Polyp", Vector3.zero);
            polyp.PolypWeapon = Prefab<WeaponPolypProjectile>("PolypProjectile");
            var alot = Monster<EnemyAlotModel>("Alot", new Vector3(0f, 10f));
            alot.AlotBeam = Prefab<WeaponAlotBeam>("AlotBeam");
            var banshee = Monster<EnemyBansheeModel>("Banshee", new Vector3(0f, -20f));
            banshee.BansheeProjectile = Prefab<WeaponBansheeProjectile>("BansheeProjectile");
            var skeleton = Monster<EnemyHatSkeletonModel>("Skeleton", new Vector3(12f, 0f));
            skeleton.HatGameObject = Prefab<WeaponSkeletonHat>("SkeletonHat");
            skeleton.HeadGameObject = Prefab<WeaponSkeletonHead>("SkeletonHead");
            var creeper = Monster<EnemyCreeperModel>("Creeper", new Vector3(3f, 0f));
            creeper.CreepThorn = Prefab<WeaponCreepThorn>("CreepThorn");
            foreach (var monster in new EnemyModel[] { polyp, alot, banshee, skeleton, creeper })
            {
                monster.gameObject.SetActive(true);
            }

            // Two frames let every monster see the player and start its attack.
            GameBoot.RunFrames(2);

            // The polyp and the alot shoot by their own code; the banshee and the skeleton start their attack
            // animations, whose events (sent here as the engine's clips would) throw their projectiles.
            var shot = Object.FindObjectsOfType<WeaponPolypProjectile>().Single();
            Assert.Single(Object.FindObjectsOfType<WeaponAlotBeam>());
            Assert.True(banshee.GetComponent<Animator>().IsTriggerSet("Attack"));
            banshee.SendMessage("CreateProjectile");
            Assert.Single(Object.FindObjectsOfType<WeaponBansheeProjectile>());
            Assert.True(skeleton.GetComponent<Animator>().IsTriggerSet("ThrowHat"));
            skeleton.SendMessage("ThrowHat");
            // Two frames after the hat is thrown, the skeleton must already be asking to throw its
            // head.
            GameBoot.RunFrames(2);
            Assert.True(skeleton.GetComponent<Animator>().IsTriggerSet("ThrowHead"));
            skeleton.SendMessage("ThrowHead");
            // The skeleton at x 12 throws its head toward the player at x 6, so the head's x
            // velocity is negative.
            Assert.True(Object.FindObjectsOfType<WeaponSkeletonHead>().Single().GetComponent<Rigidbody2D>().velocity.x < 0f);
            Assert.True(creeper.GetComponent<Animator>().IsTriggerSet("PlayerDetected"));
            // The test expects one wound to spread 5 thorns.
            creeper.TakeDamage(1); // each wound spreads its thorns
            Assert.Equal(5, Object.FindObjectsOfType<WeaponCreepThorn>().Length);

            // The polyp's shot reaches the player and hurts it by its weapon's damage, then is gone.
            Assert.True(RunUntilTouching(shot.GetComponent<Collider2D>(), player.GetComponent<Collider2D>(), 1f));
            shot.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
            GameBoot.RunFrames(1);
            // 100 minus 20 gives 80. The shot's damage here comes from its weapon, not from the
            // model's Damage of 10.
            Assert.Equal(80f, player.DataObject.Health);
            Assert.True(shot == null);
        }

        [Fact]
        public void ThePlayersWeaponHurtsAndBlinksAMonsterAndKillsItAtZeroHealth()
        {
            Level();
            var player = Player(new Vector3(-3f, 0f));
            var weapons = Weapons();
            DestroyEffects();
            // 3 health against a stone's 2 damage: the first stone leaves 1 and the second kills.
            var enemy = Monster<EnemyCaterpillarModel>("Caterpillar", new Vector3(5f, 0f), health: 3);
            enemy.gameObject.SetActive(true);
            GameBoot.RunFrames(2);

            ThrowStoneAt(player, weapons, enemy.GetComponent<Collider2D>());
            Assert.Equal(1f, enemy.DataObject.Health); // a stone does 2
            Assert.Equal(Color.red, enemy.GetComponent<Renderer>().material.color);
            // Half a second ends the red blink.
            GameBoot.RunSeconds(0.5f);
            Assert.Equal(Color.white, enemy.GetComponent<Renderer>().material.color);

            ThrowStoneAt(player, weapons, enemy.GetComponent<Collider2D>());
            GameBoot.RunFrames(2);
            Assert.True(enemy == null);
            // The death shows exactly one DestroyEffect copy, looked up by name prefix.
            Assert.Single(Object.FindObjectsOfType<Animator>().Where(a => a.name.StartsWith("DestroyEffect")));
        }

        /// <summary>
        /// Every test starts here. The one frame after LoadScene lets the scene finish loading,
        /// since Unity completes a LoadScene call on a later frame.
        /// </summary>
        private static void Level()
        {
            GameBoot.EnsureBooted();
            SceneManager.LoadScene("EnemyTestLevel");
            GameBoot.RunFrames(1);
        }

        /// <summary>
        /// The box collider is centred on the position, so a block covers position ± size / 2.
        /// </summary>
        private static GameObject Block(string name, Vector3 position, Vector2 size, int layer)
        {
            var block = new GameObject(name) { layer = layer };
            block.transform.position = position;
            block.AddComponent<BoxCollider2D>().size = size;
            return block;
        }

        /// <summary>
        /// The object is deactivated before the caller adds components. Awake and OnEnable then
        /// wait for the caller's SetActive(true), after all fields are set.
        /// </summary>
        private static GameObject Inactive(string name, Vector3 position, string tag, int layer)
        {
            var gameObject = new GameObject(name) { tag = tag, layer = layer };
            gameObject.SetActive(false);
            gameObject.transform.position = position;
            return gameObject;
        }

        private static PlayerModel Player(Vector3 position)
        {
            // Gravity is off so the player stays where it is placed. Tests that need the player to
            // move set its position directly.
            var gameObject = Inactive("Player", position, "Player", PlayerLayer);
            gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            gameObject.AddComponent<BoxCollider2D>();
            gameObject.AddComponent<SpriteRenderer>();
            var animator = gameObject.AddComponent<Animator>();
            animator.AddState("Idle");
            animator.AddState("Attack", 1);
            gameObject.AddComponent<EffectBlinkController>();
            var player = gameObject.AddComponent<PlayerModel>();
            player.DataObject = new CharacterPlayer { HealthMax = 100 };
            // The ground check sits 0.6 below the centre, just under the default 1 x 1 box.
            player.GroundCheck = Child(gameObject, "GroundCheck", 0f, -0.6f).transform;
            player.WhatIsGround = 1 << GroundLayer;
            player.IsStarving = false;
            gameObject.SetActive(true);
            return player;
        }

        private static GameObject Prefab<T>(string name, string tag = "Untagged")
            where T : Component
        {
            // Templates are registered under a path prefixed with Prefabs/EnemyTests/ and are left
            // active at the origin.
            var gameObject = Inactive(name, Vector3.zero, tag, 0);
            gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            gameObject.AddComponent<T>();
            // Any BaseWeaponModel template not tagged PlayerWeapon also gets the enemy weapon
            // controller.
            if (typeof(BaseWeaponModel).IsAssignableFrom(typeof(T)) && tag != "PlayerWeapon")
            {
                gameObject.AddComponent<EnemyWeaponController>();
            }

            Resources.Register("Prefabs/EnemyTests/" + name, gameObject);
            gameObject.SetActive(true);
            return gameObject;
        }

        private static void DestroyEffects()
        {
            // Installs a destroy-effect spawner whose effect is a bare Animator template named
            // DestroyEffect. The kill test counts copies of it by that name.
            new GameObject("Effects").AddComponent<EffectDestroyThingController>().EffectGameObject = Prefab<Animator>("DestroyEffect");
        }

        private static WeaponManager Weapons()
        {
            // the manager loads the weapon by its name from the game's own folder: this stone replaces another test's
            var stone = Inactive("Stone", Vector3.zero, "PlayerWeapon", 12);
            // Unlike the Prefab templates, the stone keeps its Rigidbody2D's default gravity.
            stone.AddComponent<Rigidbody2D>();
            stone.AddComponent<CircleCollider2D>().isTrigger = true;
            stone.AddComponent<WeaponStoneModel>();
            stone.AddComponent<WeaponController>().DestroingTime = 4f;
            Resources.Register("Prefabs/PlayerWeapons/Stone", stone);
            stone.SetActive(true);

            var manager = new GameObject("WeaponManager").AddComponent<WeaponManager>();
            // The manager is initialised with the stone model, so CurrentPlayerWeapon is the stone
            // used by ThrowStoneAt.
            manager.Init(stone.GetComponent<WeaponStoneModel>());
            return manager;
        }

        private static void ThrowStoneAt(PlayerModel player, WeaponManager weapons, Collider2D target)
        {
            // The frame before firing lets earlier stones and hits settle. The snapshot then lets
            // Except isolate the one stone this throw creates.
            GameBoot.RunFrames(1);
            var before = Object.FindObjectsOfType<WeaponStoneModel>();
            Assert.True(weapons.CurrentPlayerWeapon.Fire(player.DataObject, player.gameObject, null, true));
            var stone = Object.FindObjectsOfType<WeaponStoneModel>().Except(before).Single();
            // Up to 5 s of flight. The trigger message is sent only after the bounds overlap.
            Assert.True(RunUntilTouching(stone.GetComponent<Collider2D>(), target, 5f));
            stone.SendMessage("OnTriggerEnter2D", target);
        }

        private static (float, float) Track(Func<float> value, float seconds)
        {
            // Both extremes start from the value before any frame runs. Each frame then widens
            // them, so a still value returns (v, v).
            float min = value(), max = min;
            // Time is accumulated in float steps of 1/60, so the frame count can come out one more
            // than seconds × 60.
            for (var time = 0f; time < seconds; time += GameBoot.FrameSeconds)
            {
                GameBoot.RunFrames(1);
                (min, max) = (Math.Min(min, value()), Math.Max(max, value()));
            }

            return (min, max);
        }

        private static bool RunUntilTouching(Collider2D a, Collider2D b, float seconds)
        {
            // Overlap is checked before each frame, so colliders that already touch return true
            // without advancing time. After the time limit the method returns false, and the
            // callers assert on that.
            for (var time = 0f; time < seconds; time += GameBoot.FrameSeconds)
            {
                Bounds x = a.bounds, y = b.bounds;
                // An axis-aligned box overlap test on the world bounds, inclusive, so boxes that
                // only touch at an edge count.
                if (x.min.x <= y.max.x && y.min.x <= x.max.x && x.min.y <= y.max.y && y.min.y <= x.max.y)
                {
                    return true;
                }

                GameBoot.RunFrames(1);
            }

            return false;
        }

        /// <summary>A monster as a level holds it (inactive until the caller has added the rest and activates it).</summary>
        private static T Monster<T>(string name, Vector3 position, int health = 3, string tag = "Enemy")
            where T : EnemyModel
        {
            // Monsters go on the enemy layer with gravity off, a default collider, Idle and Moving
            // states, and a blink controller. The model's fields are set before the caller
            // activates the object.
            var gameObject = Inactive(name, position, tag, EnemyLayer);
            gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            gameObject.AddComponent<BoxCollider2D>();
            gameObject.AddComponent<SpriteRenderer>();
            var animator = gameObject.AddComponent<Animator>();
            animator.AddState("Idle");
            animator.AddState("Moving");
            gameObject.AddComponent<EffectBlinkController>();
            var model = gameObject.AddComponent<T>();
            // Every monster deals 10 by default and detects only the player layer.
            model.DataObject = new CharacterMonster { HealthMax = health };
            model.Damage = 10;
            model.DetectLayerMask = 1 << PlayerLayer;
            // The ground probe is 0.6 below the centre with radius 0.2. The obstacle detector is
            // 0.7 to the left, the side the wall test relies on.
            model.GroundCheck = Child(gameObject, "GroundCheck", 0f, -0.6f).transform;
            model.GroundRadius = 0.2f;
            model.WhatIsGround = 1 << GroundLayer;
            model.ColliderDetector = Child(gameObject, "ColliderDetector", -0.7f).transform;
            return model;
        }
    }
}
