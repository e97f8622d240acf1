/*
 * Base class for weapon components that can appear as camp items. It exposes the weapon's data
 * object and one icon, which serves as both the available and the unavailable camp sprite. Fire
 * checks its inputs, the projectile limit and the energy in that order, spends the energy, and
 * only then calls the subclass's OnFire.
 */
using Assets.BelnoFen.Scripts.DataObjects.BaseObjects;
using Assets.BelnoFen.Scripts.DataObjects.CharacterObjects;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Interfaces
{
    public abstract class BaseWeaponModel : MonoBehaviour, ICampItem
    {
        /// <summary>
        /// Fire only reads this count against ProjectilesCountMax; updating it is left to
        /// subclasses.
        /// </summary>
        protected int projectilesCounter;

        public abstract BaseWeapon AbstractWeaponDataObject { get; }

        public virtual Sprite AbstractWeaponDataObjectIcon
        {
            get { return null; }
        }

        public virtual Transform CachedTransform
        {
            get { return this.transform; }
        }

        public virtual GameObject GameObject
        {
            get { return this.gameObject; }
        }

        public virtual string PrefabName
        {
            get { return this.name; }
        }

        public GameObject Self
        {
            get { return this.gameObject; }
        }

        public Sprite GetItemCampAvailableSprite()
        {
            return this.AbstractWeaponDataObjectIcon;
        }

        /// <summary>
        /// Returns the same icon as the available sprite, so the camp menu shows no sprite change
        /// when the count reaches zero.
        /// </summary>
        public Sprite GetItemCampNotAvailableSprite()
        {
            return this.AbstractWeaponDataObjectIcon;
        }

        public bool Fire(CharacterPlayer playerCharacter, GameObject playerGameObject, Transform weaponTransform, bool isFacingRight)
        {
            var weaponData = this.AbstractWeaponDataObject;
            if (weaponData == null || playerCharacter == null || playerGameObject == null)
            {
                return false;
            }

            // A maximum of 0 or less means no limit; with a maximum of 3 and the counter at 3, the
            // shot is refused.
            if (weaponData.ProjectilesCountMax > 0 && this.projectilesCounter >= weaponData.ProjectilesCountMax)
            {
                return false;
            }

            // Energy equal to the cost is enough: a cost of 5 with 5 energy fires and leaves 0.
            if (weaponData.EnergyPerShot > playerCharacter.Energy)
            {
                return false;
            }

            playerCharacter.Energy -= weaponData.EnergyPerShot;
            // Energy is already spent when OnFire runs, and Fire returns true whatever OnFire
            // does.
            this.OnFire(playerCharacter, playerGameObject, weaponTransform, isFacingRight);
            return true;
        }

        protected virtual void OnFire(CharacterPlayer playerCharacter, GameObject playerGameObject, Transform weaponTransform, bool isFacingRight)
        {
        }
    }
}
