/*
 * Holds static state for the running session: weapons, mounts and gems collected but not yet
 * saved, the spawn mount and weapon, the active player and mount models, and an optional speedrun
 * session. CollectItem and RemoveItem adjust the temporary counts. Outside a speedrun, FinishLevel
 * marks the node completed, merges the temporary items into the save container through
 * AddItemsToCamp, saves, and clears them. It then starts a coroutine that after 3.8 seconds either
 * notifies the speedrun or loads the map. A null SpeedrunSession means normal play.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.Threading;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.SceneManagers.Shop;
using Assets.BelnoFen.Scripts.Speedrun;
using Assets.BelnoFen.Scripts.Utilities;
using Assets.BelnoFen.Scripts.Xml;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public static class GameSessionModel
    {
        public static string  CurrentSceneId;
        public static int     GameSlotId;
        public static GameObject SpawnMount;

        public static BaseWeaponModel SpawnWeapon;

        public static SpeedrunSession SpeedrunSession;

        /// <summary>
        /// Counts per weapon name of pickups made in the current level that are not yet merged into
        /// the save.
        /// </summary>
        public static Dictionary<string, int> TempMounts = new Dictionary<string, int>();

        public static Dictionary<string, int> TempWeapons = new Dictionary<string, int>();

        public static ComeBackFromShopData ComeBackFromShopData { get; set; }

        /// <summary>
        /// This class only ever sets it to true, in FinishLevel; nothing here resets it.
        /// </summary>
        public static bool ExitTriggered = false;

        /// <summary>
        /// CleanupSession clears SpeedrunSession, which turns this back to false.
        /// </summary>
        public static bool IsSpeedrun => GameSessionModel.SpeedrunSession != null;

        public static MountModel MountModel { get; set; }

        public static PlayerModel PlayerModel { get; set; }

        /// <summary>
        /// The setter raises GemsCountChanged only on a real change, so setting 0 while already at
        /// 0 notifies no one.
        /// </summary>
        public static int TempGems
        {
            get => GameSessionModel.tempGems;
            set
            {
                if (GameSessionModel.tempGems == value)
                {
                    return;
                }

                GameSessionModel.tempGems = value;
                GameSessionModel.GemsCountChanged?.Invoke(GameSessionModel.tempGems);
            }
        }

        private static int tempGems;

        public static event System.Action<int> GemsCountChanged;

        /// <summary>
        /// Each key from either dictionary maps to the sum of its Find results in both. For
        /// example, if Find yields 0 for a missing key, saved {Gun:2} and temporary {Gun:1, Axe:1}
        /// give {Gun:3, Axe:1}.
        /// </summary>
        public static void AddItemsToCamp()
        {
            var savedWeapons = SaveGameDataContainer.Weapons;
            var savedMounts = SaveGameDataContainer.Mounts;

            // Mech is dropped before merging, so this method never adds it to the saved mounts.
            GameSessionModel.TempMounts.Remove("Mech");

            // Both save dictionaries are replaced by new ones built with ToDictionary rather than
            // edited in place.
            SaveGameDataContainer.Weapons = savedWeapons
                                                            .Keys.Union(GameSessionModel.TempWeapons.Keys)
                                                            .ToDictionary(key => key,
                                                                          key => GameSessionModel.TempWeapons
                                                                                                 .Find(key)
                                                                              + savedWeapons.Find(key));

            SaveGameDataContainer.Mounts = savedMounts
                                                           .Keys.Union(GameSessionModel.TempMounts.Keys)
                                                           .ToDictionary(key => key,
                                                                         key => GameSessionModel.TempMounts.Find(key)
                                                                             + savedMounts.Find(key));

            SaveGameDataContainer.Gems += GameSessionModel.TempGems;

            // Zeroing goes through the property, so GemsCountChanged fires if any gems were
            // collected.
            GameSessionModel.TempGems = 0;

            GameSessionModel.TempWeapons.Clear();
            GameSessionModel.TempMounts.Clear();
        }

        public static void CleanupSession()
        {
            SpeedrunSession = null;
        }

        /// <summary>
        /// Unlike AddItemsToCamp, this also clears the spawn mount and weapon, and it drops the
        /// temporary gems without saving them.
        /// </summary>
        public static void ClearCampItems()
        {
            GameSessionModel.TempGems = 0;
            GameSessionModel.SpawnMount = null;
            GameSessionModel.SpawnWeapon = null;

            GameSessionModel.TempWeapons.Clear();
            GameSessionModel.TempMounts.Clear();
        }

        /// <summary>
        /// Counts are keyed by the data object's Name. The first pickup of a name adds 1 and later
        /// ones increment it. An object holding both components is counted in both dictionaries.
        /// </summary>
        public static void CollectItem(ICampItem item)
        {
            if (item == null || item.Self == null)
            {
                return;
            }

            var weapon   = item.Self.GetComponent<BaseWeaponModel>();
            var mount = item.Self.GetComponent<MountModel>();

            if (weapon != null)
            {
                var containsWeapon = GameSessionModel.TempWeapons.ContainsKey(weapon.AbstractWeaponDataObject.Name);
                if (containsWeapon)
                {
                    GameSessionModel.TempWeapons[weapon.AbstractWeaponDataObject.Name]
                        = GameSessionModel.TempWeapons[weapon.AbstractWeaponDataObject.Name] + 1;
                }
                else
                {
                    GameSessionModel.TempWeapons.Add(weapon.AbstractWeaponDataObject.Name, 1);
                }
            }

            if (mount != null)
            {
                var containsMounts = GameSessionModel.TempMounts.ContainsKey(mount.DataObject.Name);
                if (containsMounts)
                {
                    GameSessionModel.TempMounts[mount.DataObject.Name]
                        = GameSessionModel.TempMounts[mount.DataObject.Name] + 1;
                }
                else
                {
                    GameSessionModel.TempMounts.Add(mount.DataObject.Name, 1);
                }
            }
        }

        /// <summary>
        /// Uses the mount's model while one is set, otherwise the player's. A dead character makes
        /// the call do nothing.
        /// </summary>
        public static void FinishLevel()
        {
            var playerModel = GameSessionModel.MountModel ?? PlayerModel;

            if (playerModel.DataObject.IsDead)
            {
                return;
            }

            if (!GameSessionModel.IsSpeedrun)
            {
                var levelRecord = SaveGameDataContainer.CompletedLevels;
                if (!levelRecord.Exists(item => item == SaveGameDataContainer.CurrentNodeId))
                {
                    var nodes       = XmlDataProvider.Instance.XmlOther.WorldMap.Nodes;
                    // First throws InvalidOperationException if no world-map node matches the
                    // current id.
                    var currentNode = nodes.First(item => item.Id == SaveGameDataContainer.CurrentNodeId);

                    levelRecord.Add(SaveGameDataContainer.CurrentNodeId);
                }

                // AddItemsToCamp has already emptied the temporary items; ClearCampItems, called
                // after the save, also resets the spawn mount and weapon.
                GameSessionModel.AddItemsToCamp();
                SaveGameUtility.Save();
                GameSessionModel.ClearCampItems();
            }

            GameSessionModel.ExitTriggered = true;

            // The coroutine runs on Main.Instance, because a static class cannot start one itself.
            Main.Instance.StartCoroutine(GameSessionModel.FinishLevelCoroutine());

            BaseMusicManager<DinocideMusicManager>.Instance.PlayMusicById(MusicId.Victory, false);

            // Freezes the character so it cannot act during the victory delay.
            playerModel.UpdateEnabled = false;
            playerModel.CanMove   = false;
            playerModel.CanJump   = false;
            playerModel.IsStarving = false;
            playerModel.MovementController.OnLevelFinish();
        }

        /// <summary>
        /// In normal play, death returns straight to the map without merging or clearing the
        /// temporary items here.
        /// </summary>
        public static void OnPlayerCharacterDeath()
        {
            if (GameSessionModel.SpeedrunSession == null)
            {
                SceneManager.LoadScene(nameof(SceneId.Map));
            }
            else
            {
                GameSessionModel.SpeedrunSession.OnDeath();
            }
        }

        /// <summary>
        /// Lowers a count by 1 but never below 0, and leaves the key in place at 0. Names that were
        /// never collected are ignored.
        /// </summary>
        public static void RemoveItem(ICampItem item)
        {
            if (item == null || item.Self == null)
            {
                return;
            }

            var weapon   = item.Self.GetComponent<BaseWeaponModel>();
            var mount = item.Self.GetComponent<MountModel>();

            if (weapon != null)
            {
                var containsWeapon = GameSessionModel.TempWeapons.ContainsKey(weapon.AbstractWeaponDataObject.Name);
                if (containsWeapon)
                {
                    GameSessionModel.TempWeapons[weapon.AbstractWeaponDataObject.Name]
                        = GameSessionModel.TempWeapons[weapon.AbstractWeaponDataObject.Name] - 1;

                    if (GameSessionModel.TempWeapons[weapon.AbstractWeaponDataObject.Name] < 0)
                    {
                        GameSessionModel.TempWeapons[weapon.AbstractWeaponDataObject.Name] = 0;
                    }
                }
            }

            if (mount != null)
            {
                var containsMounts = GameSessionModel.TempMounts.ContainsKey(mount.DataObject.Name);
                if (containsMounts)
                {
                    GameSessionModel.TempMounts[mount.DataObject.Name]
                        = GameSessionModel.TempMounts[mount.DataObject.Name] - 1;

                    if (GameSessionModel.TempMounts[mount.DataObject.Name] < 0)
                    {
                        GameSessionModel.TempMounts[mount.DataObject.Name] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Waits 3.8 seconds through Wait.ForRealSeconds on Main.Instance, then hands control to
        /// the speedrun or returns to the map.
        /// </summary>
        private static IEnumerator FinishLevelCoroutine()
        {
            yield return Wait.ForRealSeconds(Main.Instance, 3.8f);

            if (GameSessionModel.IsSpeedrun)
            {
                GameSessionModel.SpeedrunSession.OnLevelFinished();
            }
            else
            {
                SceneManager.LoadScene(nameof(SceneId.Map));
            }
        }
    }
}
