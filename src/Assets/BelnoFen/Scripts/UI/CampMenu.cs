/*
 * Lets the player pick at most one mount and one weapon from the saved stock before a level
 * starts. Start builds one button for each saved name that has a matching prefab. OnItemClick
 * toggles the pick for that item's kind, and Refresh redraws the counts, treating a picked item as
 * already taken. OnStart then deducts the picks from the saved counts, passes them to the game
 * session, loads the current scene and disables the menu, so a second press does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Helpers;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.UI
{
    public class CampMenu : MonoBehaviour
    {
        public Button ButtonStart;

        public Button ItemControlPrefab;

        public Transform PanelMounts;

        public Transform PanelWeapons;

        /// <summary>
        /// Keys are only items that had a prefab, so GetCount always looks up names present in the
        /// save data.
        /// </summary>
        private readonly Dictionary<ICampItem, Button> itemControls = new Dictionary<ICampItem, Button>();

        /// <summary>
        /// Null means no mount is picked; pickedWeapon follows the same rule.
        /// </summary>
        private ICampItem pickedMount;

        private ICampItem pickedWeapon;

        public void OnStart()
        {
            if (!this.enabled)
            {
                return;
            }

            // Starting with nothing picked is blocked only while some item still has stock; with
            // an empty stock the level starts without picks.
            if (this.pickedMount == null && this.pickedWeapon == null && this.itemControls.Keys.Any(item => this.GetCount(item) > 0))
            {
                AtomicMessagebox.ShowMessage(Localizer.Get(UILocalizationKeys.CampMenu_Messagebox_PleaseSelect));
                return;
            }

            foreach (var item in new[] { this.pickedMount, this.pickedWeapon }.Where(item => item != null))
            {
                // The saved count drops by one, for example from 2 to 1, and the item is recorded
                // with the session.
                GetCamp(item)[GetName(item)] -= 1;
                GameSessionModel.CollectItem(item);
            }

            GameSessionModel.SpawnMount = this.pickedMount?.Self;
            // A non-mount pick always comes from the weapon list built in Start, and a null pick
            // stays null.
            GameSessionModel.SpawnWeapon = (BaseWeaponModel)this.pickedWeapon;

            SceneManager.LoadScene(GameSessionModel.CurrentSceneId);
            // Disabled after the load so the enabled check at the top ignores repeated presses.
            this.enabled = false;
        }

        private static Dictionary<string, int> GetCamp(ICampItem item)
        {
            // Any item that is not a mount is treated as a weapon.
            return item is MountModel ? SaveGameDataContainer.Mounts : SaveGameDataContainer.Weapons;
        }

        private static string GetName(ICampItem item)
        {
            var mount = item as MountModel;
            return mount != null ? mount.DataObject.Name : ((BaseWeaponModel)item).AbstractWeaponDataObject.Name;
        }

        private void AddItem(ICampItem item, Transform panel)
        {
            if (item == null)
            {
                return;
            }

            var control = Instantiate(this.ItemControlPrefab);
            control.transform.SetParent(panel, false);
            control.GetComponentInChildren<AtomicText>().StyleId = AtomicTextStyleId.CampCountText;
            control.onClick.AddListener(() => this.OnItemClick(item));
            this.itemControls.Add(item, control);
        }

        private int GetCount(ICampItem item)
        {
            var isPicked = item == this.pickedMount || item == this.pickedWeapon;
            // Subtracts the pending pick, so a saved count of 1 shows 0 while that item is picked.
            return GetCamp(item)[GetName(item)] - (isPicked ? 1 : 0);
        }

        private void OnItemClick(ICampItem item)
        {
            // Mounts and weapons have separate pick slots, so picking a weapon leaves the mount
            // pick unchanged.
            var picked = item is MountModel ? this.pickedMount : this.pickedWeapon;
            // Clicking the picked item unpicks it. Another item becomes the pick only if it still
            // has stock, which replaces any earlier pick of that kind; otherwise the click changes
            // nothing.
            if (picked == item)
            {
                picked = null;
            }
            else if (this.GetCount(item) > 0)
            {
                picked = item;
            }

            if (item is MountModel)
            {
                this.pickedMount = picked;
            }
            else
            {
                this.pickedWeapon = picked;
            }

            this.Refresh();
        }

        private void Refresh()
        {
            foreach (var pair in this.itemControls)
            {
                var count = this.GetCount(pair.Key);
                // The available sprite is used only while at least one item remains after picks.
                pair.Value.GetComponent<Image>().sprite = count > 0
                                                              ? pair.Key.GetItemCampAvailableSprite()
                                                              : pair.Key.GetItemCampNotAvailableSprite();
                pair.Value.GetComponentInChildren<Text>().text = count.ToString();
            }
        }

        private void Start()
        {
            // Mount prefabs come from Resources; a saved name with no matching prefab gives null,
            // and AddItem skips it.
            var mounts = Resources.LoadAll<MountModel>("Prefabs/Mounts");
            foreach (var name in SaveGameDataContainer.Mounts.Keys)
            {
                this.AddItem(mounts.FirstOrDefault(m => m.DataObject.Name == name), this.PanelMounts);
            }

            var weapons = WeaponManager.GetAllPlayerWeapons();
            foreach (var name in SaveGameDataContainer.Weapons.Keys)
            {
                this.AddItem(weapons.FirstOrDefault(w => w.AbstractWeaponDataObject.Name == name), this.PanelWeapons);
            }

            this.Refresh();

            // Focuses the first item button, or Start when no item button was created.
            FocusManager.Focus(this.itemControls.Count > 0 ? this.itemControls.Values.First() : this.ButtonStart);
        }
    }
}
