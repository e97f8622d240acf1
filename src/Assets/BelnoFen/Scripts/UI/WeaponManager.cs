/*
 * Keeps the player's active weapon and the mount's weapon as live instances created from weapon
 * prefabs, plus a name-keyed record of the weapons picked up in the scene. Init must run first. It
 * stores the default weapon, creates the dictionary that CollectWeapon uses, and instantiates the
 * default as the current weapon unless one is already set. LoadWeaponPrefab creates an instance
 * and leaves it in the weaponPrefab field, which CollectWeapon, Init and Update read right after
 * the call. Each change to the player or mount weapon is followed by a GUI icon refresh, and
 * OnProjectileDestroyed passes destroyed projectiles on to subscribers of the event.
 */
using System;
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Enums;
using Assets.BelnoFen.Scripts.Input;
using Assets.BelnoFen.Scripts.Interfaces;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public class WeaponManager: SceneSingleton<WeaponManager>
    {
        /// <summary>
        /// Folder under Resources; LoadWeaponPrefab appends the prefab name to it.
        /// </summary>
        private const string weaponPrefabsPath = "Prefabs/PlayerWeapons/";

        public event Action<GameObject> ProjectileDestroyed;

        private BaseWeaponModel currentMountWeaponComponent;
        private BaseWeaponModel currentPlayerWeapon;
        private BaseWeaponModel defaultPlayerWeapon;
        /// <summary>
        /// Scratch slot overwritten by every LoadWeaponPrefab call, so it holds only the most
        /// recently created instance.
        /// </summary>
        private BaseWeaponModel weaponPrefab;
        /// <summary>
        /// Keyed by the weapon data name, so picking up the same weapon twice adds nothing. The
        /// dictionary is created in Init, and the default weapon is never added to it.
        /// </summary>
        private Dictionary<String,BaseWeaponModel> weapons;

        public BaseWeaponModel CurrentPlayerWeapon
        {
            get { return this.currentPlayerWeapon; }
            set { this.currentPlayerWeapon = value; }
        }

        public BaseWeaponModel MountWeaponComponent
        {
            get { return this.currentMountWeaponComponent; }
        }

        public static BaseWeaponModel[] GetAllPlayerWeapons()
        {
            return Resources.LoadAll<BaseWeaponModel>("Prefabs/PlayerWeapons");
        }

        /// <summary>
        /// A name that is already recorded leaves the current weapon unchanged, but the picked-up
        /// object is still destroyed when destroyObject is true. A new name gets its own fresh
        /// instance, which becomes the current weapon.
        /// </summary>
        public void CollectWeapon(BaseWeaponModel weapon, bool destroyObject = true)
        {
            String weaponName = weapon.AbstractWeaponDataObject.Name;

            if (!weapons.ContainsKey(weaponName))
            {
                LoadWeaponPrefab(weapon);

                this.weapons.Add(weaponName, this.weaponPrefab);
                SetCurrentWeapon();
            }
            if (destroyObject)
                UnityEngine.Object.Destroy(weapon.GameObject);
        }

        public void Init(BaseWeaponModel defaultPlayerWeapon)
        {
            this.defaultPlayerWeapon = defaultPlayerWeapon;

            if (this.defaultPlayerWeapon == null)
            {
                throw new Exception("Default player weapon not set at WeaponManager");
            }

            this.weapons = new Dictionary<string, BaseWeaponModel>();

            if (null == this.currentPlayerWeapon)
            {
                LoadWeaponPrefab(this.defaultPlayerWeapon);

                this.currentPlayerWeapon = this.weaponPrefab;
            }
        }

        public void OnProjectileDestroyed(GameObject projectile)
        {
            // Copying the delegate to a local keeps the null check and the call working on the
            // same value.
            var callback = this.ProjectileDestroyed;
            if (callback != null)
                callback(projectile);
        }

        public void SetMountWeapon()
        {
            GameObject currentMountWeaponPrefab = GameSessionModel.MountModel.CurrentWeapon.gameObject;

            // Only one mount weapon instance is kept, so the old one is destroyed before its
            // replacement is created.
            if (this.currentMountWeaponComponent != null)
            {
                Destroy(this.currentMountWeaponComponent.gameObject);
            }

            GameObject mountWeaponPrefab = Instantiate(currentMountWeaponPrefab, new Vector3(-100, -100), Quaternion.identity);

            this.currentMountWeaponComponent = mountWeaponPrefab.GetComponent<BaseWeaponModel>();

            PlayerGUIController.Instance.UpdateMountWeaponIcon();
        }

        /// <summary>
        /// "(Clone)" is stripped so that an instance's name maps back to its prefab file, and the
        /// new copy is placed at (-100, -100).
        /// </summary>
        private void LoadWeaponPrefab(BaseWeaponModel weapon)
        {
            var prefab =
                Instantiate(Resources.Load<GameObject>(weaponPrefabsPath + weapon.PrefabName.Replace("(Clone)",String.Empty)),
                            new Vector3(-100, -100),
                            Quaternion.identity);

            this.weaponPrefab = prefab.GetComponent<BaseWeaponModel>();
        }

        private void SetCurrentWeapon()
        {
            this.CurrentPlayerWeapon = this.weaponPrefab;

            PlayerGUIController.Instance.UpdatePlayerWeaponIcon();
        }

        /// <summary>
        /// In any frame where the current weapon has become null, for example after it was
        /// destroyed, the default weapon is recreated. This relies on Init having set
        /// defaultPlayerWeapon.
        /// </summary>
        private void Update()
        {
            if (null == this.currentPlayerWeapon)
            {
                LoadWeaponPrefab(this.defaultPlayerWeapon);

                this.currentPlayerWeapon = this.weaponPrefab;
            }
        }
    }
}
