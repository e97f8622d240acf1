/*
 * Drives a three-stage sand worm boss fight from four spawn groups. Update calls ApplyBehavior
 * every frame, but it acts only while _pauseActivity is false. At that point it starts the
 * coroutine for the current stage, which sets the flag at once, and tints every object in the
 * manager's BossObjects with that stage's color. A stage coroutine loops on timed waits and spawns
 * worms through the spawn helpers. When the boss crosses a health threshold, it advances _stage
 * and clears the flag, so the next frame starts the following stage. SwitchSpawnModeDelay toggles
 * _spawnAll in the background, which chooses between single worms and whole groups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.GameEngine.Common.Utils;
using Assets.BelnoFen.Scripts.Controllers.Effects;
using Assets.BelnoFen.Scripts.Enums.Characters;
using Assets.BelnoFen.Scripts.SceneManagers;
using Random = Assets.BelnoFen.GameEngine.Common.Utils.Random;
namespace Assets.BelnoFen.Scripts.Models.Enemies.Bosses.SandWorm
{
    /// <summary>
    /// Контролирует поведение босса
    /// </summary>

    public class SandWormBehavior : MonoBehaviour
    {
        /// <summary>
        /// Spawn groups are picked in pairs, bottom with top and right with left, and the worms of
        /// a chosen group are found as its SandWormBoss children.
        /// </summary>
        public SandWormSpawn BottomSpawnObjects;
        public SandWormSpawn LeftSpawnObjects;
        public SandWormSpawn RightSpawnObjects;
        public SandWormSpawn TopSpawnObjects;

        /// <summary>
        /// Set only for the span of one spawn call, to tell GetRandomSpawn which pair to pick, and
        /// cleared again before that call returns.
        /// </summary>
        private bool _bottomIsActive;

        /// <summary>
        /// Set by each stage coroutine on entry and cleared only when it hands over to the next
        /// stage, so one stage coroutine runs at a time; stage three never clears it.
        /// </summary>
        private bool _pauseActivity;
        private bool _rightIsActive;
        private Direction _spawnDirection;
        /// <summary>
        /// Written by SwitchSpawnModeDelay and read by every stage loop; it is true for a 3-second
        /// window out of each 18 seconds.
        /// </summary>
        private bool _spawnAll;

        /// <summary>
        /// Goes from 1 to 3; only the stage coroutines advance it.
        /// </summary>
        private int _stage = 1;

        private Color _stageColor = new Color();

        private void ApplyBehavior()
        {
            // Once the manager reports no boss health left, no new stage starts and nothing is
            // recolored.
            if (SceneSingleton<BossLevelManager>.Instance.BossHp <= 0) return; //Bot Ded, cut all the code
            if (_pauseActivity) return;

            // StartCoroutine runs the stage body up to its first yield right away, so
            // _pauseActivity is already true when this method returns and the next frames do
            // nothing.
            switch (_stage)
            {
                case 1:
                    StartCoroutine(StageOne());
                    _stageColor = Color.white;
                    break;
                case 2:
                    StartCoroutine(StageTwo());
                    _stageColor = Color.blue;
                    break;
                case 3:
                    StartCoroutine(StageThree());
                    _stageColor = Color.magenta;
                    break;
            }
            // Recoloring happens once per stage start, on both the material and the blink
            // controller's base color, so blinking settles back to the stage color.
            foreach (var o in SceneSingleton<BossLevelManager>.Instance.BossObjects)
            {
                var r = o.GetComponent<SpriteRenderer>();
                o.GetComponent<EffectBlinkController>().SetBaseColor(_stageColor);
                r.material.color = _stageColor;
            }
        }

        /// <summary>
        /// The pair comes from whichever flag the caller set, and the random pick decides the
        /// actual side, so a Top request and a Bottom request behave alike.
        /// </summary>
        private SandWormSpawn GetRandomSpawn()
        {
            List<SandWormSpawn> downSpawns = new List<SandWormSpawn>();
            if (_bottomIsActive)
                downSpawns = new List<SandWormSpawn>
                             {BottomSpawnObjects, TopSpawnObjects};
            if (_rightIsActive)
                downSpawns = new List<SandWormSpawn>
                             {RightSpawnObjects, LeftSpawnObjects};
            return downSpawns[Random.Range(0, downSpawns.Count)];
        }

        private SandWormBoss GetRandomWormFromDirection(SandWormSpawn directionGroup)
        {
            var wormGameObjects = directionGroup.GetComponentsInChildren<SandWormBoss>();
            // Returns null when the group has no worm; SpawnRandomWormFromDirection checks for
            // that before use.
            return wormGameObjects.Length == 0 ? null : wormGameObjects[Random.Range(0, wormGameObjects.Length)];
        }

        private SandWormBoss[] GetAllWormsFromDirection(SandWormSpawn directionGroup)
        {
            SandWormBoss[] wormGameObjects = directionGroup.GetComponentsInChildren<SandWormBoss>();
            // An empty result becomes null, and SpawnAllFromDirection guards against both null and
            // empty.
            return wormGameObjects.Length == 0 ? null : wormGameObjects;
        }

        /// <summary>
        /// For count rounds, each round picks a side of the requested axis anew and shows one
        /// random worm there with the stay animation; a round on an empty side does nothing.
        /// </summary>
        private void SpawnRandomWormFromDirection(Direction direction, int count = 1)
        {
            switch (direction)
            {
                case Direction.Bottom:
                    _bottomIsActive = true;
                    break;
                case Direction.Top:
                    _bottomIsActive = true;
                    break;
                case Direction.Right:
                    _rightIsActive = true;
                    break;
                case Direction.Left:
                    _rightIsActive = true;
                    break;
            }
            for (int i = 0; i < count; i++)
            {
                SandWormBoss spawnedWorm = GetRandomWormFromDirection(GetRandomSpawn());
                if (!ReferenceEquals(spawnedWorm, null))
                    spawnedWorm.SpawnAndStay();
            }
            // Clearing both flags means the next spawn call starts with neither pair selected.
            _bottomIsActive = false;
            _rightIsActive = false;
        }

        /// <summary>
        /// Picks one side of the requested axis and plays the show-and-hide animation on all of its
        /// worms at once.
        /// </summary>
        private void SpawnAllFromDirection(Direction direction)
        {
            switch (direction)
            {
                case Direction.Bottom:
                    _bottomIsActive = true;
                    break;
                case Direction.Top:
                    _bottomIsActive = true;
                    break;
                case Direction.Right:
                    _rightIsActive = true;
                    break;
                case Direction.Left:
                    _rightIsActive = true;
                    break;
            }

            SandWormBoss[] worms = GetAllWormsFromDirection(GetRandomSpawn());
            if (worms != null && worms.Length > 0)
            {
                foreach (SandWormBoss wormBoss in worms)
                    wormBoss.SpawnAndHide();
            }

            _bottomIsActive = false;
            _rightIsActive = false;
        }

        #region STAGES

        /// <summary>
        /// Stage one also starts the endless spawn-mode timer, which keeps running through the
        /// later stages.
        /// </summary>
        private IEnumerator StageOne()
        {
            _pauseActivity = true;
            StartCoroutine(SwitchSpawnModeDelay());
            while (_stage == 1)
            {
                // The threshold is checked at the top of each pass, after the previous pass's
                // waits and spawn; with MaxBossHp 100, stage two begins once BossHp is 60 or less.
                if (SceneSingleton<BossLevelManager>.Instance.BossHp <=
                    SceneSingleton<BossLevelManager>.Instance.MaxBossHp * .6f)
                {
                    _stage = 2;
                    _pauseActivity = false;
                    break;
                }
                // A pass lasts 2 seconds for a single worm, or 5 seconds when _spawnAll is true at
                // the check.
                yield return new WaitForSeconds(2);
                if (_spawnAll)
                {
                    yield return new WaitForSeconds(3);
                    SpawnAllFromDirection((Direction)Random.Range(0, 3));
                }
                else
                {
                    SpawnRandomWormFromDirection((Direction)Random.Range(0, 3));
                }
            }
        }

        private IEnumerator StageThree()
        {
            _pauseActivity = true;
            float effectSpawnDelay = _spawnAll ? 2.5f : 0.5f;
            // Stage three ends only when the boss dies; a pass lasts 0.5 seconds, or 1.5 seconds
            // for a full-group spawn.
            while (_stage == 3 && SceneSingleton<BossLevelManager>.Instance.BossHp > 0)
            {
                yield return new WaitForSeconds(0.5f);

                if (_spawnAll)
                {
                    yield return new WaitForSeconds(1);
                    SpawnAllFromDirection((Direction)Random.Range(0, 3));
                }
                else
                {
                    SpawnRandomWormFromDirection((Direction)Random.Range(0, 3));
                }
            }
        }

        private IEnumerator StageTwo()
        {
            _pauseActivity = true;
            while (_stage == 2)
            {
                // With MaxBossHp 100, stage three begins once BossHp is 30 or less.
                if (SceneSingleton<BossLevelManager>.Instance.BossHp <=
                    SceneSingleton<BossLevelManager>.Instance.MaxBossHp * .3f)
                {
                    _stage = 3;
                    _pauseActivity = false;
                    break;
                }
                // A pass lasts 1 second, or 4 seconds when the whole group spawns.
                yield return new WaitForSeconds(1);
                if (_spawnAll)
                {
                    yield return new WaitForSeconds(3);
                    SpawnAllFromDirection((Direction)Random.Range(0, 3));
                }
                else
                {
                    SpawnRandomWormFromDirection((Direction)Random.Range(0, 3));
                }
            }
        }

        #endregion

        /// <summary>
        /// Each cycle gives 15 seconds of single spawns, then 3 seconds with _spawnAll set. Because
        /// the stage loops wait before reading the flag, a full-group spawn happens only when a
        /// check falls inside that window.
        /// </summary>
        private IEnumerator SwitchSpawnModeDelay()
        {
            while (true)
            {
                yield return new WaitForSeconds(15);
                _spawnAll = true;
                yield return new WaitForSeconds(3);
                _spawnAll = false;
            }
        }

        private void Update()
        {
            ApplyBehavior();
        }
    }
}
