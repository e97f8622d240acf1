/*
 * Records the current mount and weapon as spawn data for returning from the shop, by finding the
 * prefab whose data-object name matches. Mount prefabs are loaded from Resources under
 * Prefabs/Mounts, and weapons come from WeaponManager.GetAllPlayerWeapons. When no match is found,
 * the miss is logged and the previous spawn value stays as it was.
 */
using System.Linq;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public static class GameSessionModelHelper
    {
        public static void SaveCurrentMountToGameSessionSpawnData()
        {
            // With no active mount, SpawnMount is left unchanged rather than cleared.
            if (GameSessionModel.MountModel != null)
            {
                // Loads every mount prefab on each call just to find one by name.
                var allMounts = Resources.LoadAll<MountModel>("Prefabs/Mounts");
                var current   = allMounts.FirstOrDefault(m => m.DataObject.Name == GameSessionModel.MountModel.DataObject.Name);

                if (current != null)
                {
                    GameSessionModel.SpawnMount = current.Self;
                }
                else
                {
                    Global.Logger.Write("Cannot find prefab to restore mount on shop comeback: "
                                        + GameSessionModel.MountModel);
                }
            }
        }

        public static void SaveCurrentWeaponToGameSessionSpawnData()
        {
            var current = WeaponManager.Instance.CurrentPlayerWeapon;
            var data    = current.AbstractWeaponDataObject;

            // A Stone weapon is never stored, so SpawnWeapon keeps whatever value it already had.
            if (data.Name != "Stone")
            {
                var weapon = WeaponManager.GetAllPlayerWeapons()
                                          .FirstOrDefault(w => w.AbstractWeaponDataObject.Name == data.Name);

                if (weapon != null)
                {
                    GameSessionModel.SpawnWeapon = weapon;
                }
                else
                {
                    Global.Logger.Write("Cannot find prefab to restore weapon on shop comeback: " + current);
                }
            }
        }
    }
}
