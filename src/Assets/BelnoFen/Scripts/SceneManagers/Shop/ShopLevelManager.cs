/*
 * Runs the shop scene. Start plays the store music, clears the starving flags and fills the slots
 * with three random items: a weapon picked from the save data's weapon keys, an egg for a mount
 * picked from its mount keys, and a food priced 3 or more. A weapon or egg that can't be found is
 * replaced by food priced 1 to 2. Each ShopSlot gets a ShopItem holding a prefab and a price, and
 * slots call StartNotEnoughMoneyBlinking when a purchase is refused. Update keeps the mount from
 * starving for as long as the shop is open.
 */
using System;
using System.Collections;
using System.Linq;

using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Audio;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Interfaces;
using Assets.BelnoFen.Scripts.Models.BaseModels;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.UI.Controls;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.SceneManagers.Shop
{
    public class ShopLevelManager : SceneSingleton<ShopLevelManager>
    {
        /// <summary>
        /// Lower bound for the third slot's food; GetRandomFood(3, int.MaxValue) accepts any food
        /// whose price is 3 or more.
        /// </summary>
        private const int BigFoodStartingPrice = 3;

        public ShopSlot[] ShopSlots;

        public Text TextControlNotEnoughMoney;

        /// <summary>
        /// Shows the warning and runs 8 colour fades of 0.15 s each, about 1.2 s in total, then
        /// hides the text again and waits one more step.
        /// </summary>
        public IEnumerator NotEnoughMoneyBlinkingCoroutine()
        {
            this.TextControlNotEnoughMoney.enabled = true;
            var atomicText = this.TextControlNotEnoughMoney.GetComponent<AtomicText>();
            // AtomicText stays off while the colours fade and is switched back on at the end.
            atomicText.enabled = false;

            var duration = 0.15f;
            var wait = new WaitForSeconds(duration);

            var lightRedColor = new Color(1, 0.5f, 0.5f);
            for (var i = 0; i < 4 * 2; i++)
            {
                // Even i fades to light red and odd i to white: i = 0 is red, 1 is white, and so
                // on until 7, which is white.
                this.TextControlNotEnoughMoney.CrossFadeColor(i % 2 != 0 ? Color.white : lightRedColor, duration, false, false);
                yield return wait;
            }

            this.TextControlNotEnoughMoney.enabled = false;
            // The colour is reset to white so the next blink starts from a clean state.
            this.TextControlNotEnoughMoney.color = Color.white;
            atomicText.enabled = true;
            yield return wait;
        }

        public void StartNotEnoughMoneyBlinking()
        {
            // Stops a blink that is already running, so repeated refusals restart the effect
            // instead of overlapping; this stops every coroutine on the manager.
            this.StopAllCoroutines();
            this.StartCoroutine(this.NotEnoughMoneyBlinkingCoroutine());
        }

        #region Unity events

        private void Start()
        {
            DinocideMusicManager.Instance.PlayMusicById(Enums.MusicId.Store, true);
            this.TextControlNotEnoughMoney.enabled = false;

            #region If we entered this scene directly through edit mode and not first starting main scene

            // An empty scene id means the session was never set up. Outside the editor that is an
            // error; inside the editor, save slot 0 is loaded instead.
            if (string.IsNullOrEmpty(GameSessionModel.CurrentSceneId))
            {
                if (!Application.isEditor)
                {
                    throw new Exception("Impossible - game session model is empty");
                }

                GameSessionModel.GameSlotId = 0;
                SaveGameUtility.Load();
            }

            #endregion
            // The player's starving flag is cleared once on entry, while the mount's is cleared
            // here and then again every frame in Update.
            GameSessionModel.PlayerModel.IsStarving = false;
            var mountModel = GameSessionModel.MountModel;
            // Unity's implicit bool check is false for both null and destroyed objects.
            if (mountModel)
            {
                mountModel.IsStarving = false;
            }

            // The order must match ShopSlots: index 0 is the weapon or food, 1 is the mount egg or
            // food, 2 is the big food.
            var items = new[]
                            {
                                // weapon or small food
                                this.GetRandomWeaponOrSmallFood(),
                                // mount or small food
                                this.GetRandomMountOrSmallFood(),
                                // food (big only)
                                this.GetRandomFood(BigFoodStartingPrice, int.MaxValue)
                            };

            Global.Logger.Write("Shop: random items for purchase: " + items.GetJoinedString(", "));

            // Items are assigned by index from a three-element array, so ShopSlots may hold at
            // most three slots.
            for (var i = 0; i < this.ShopSlots.Length; i++)
            {
                var shopSlot = this.ShopSlots[i];

                shopSlot.Item = items[i];
            }
        }

        private void Update()
        {
            var mountModel = GameSessionModel.MountModel;
            if (mountModel)
            {
                mountModel.IsStarving = false;
            }
        }

        #endregion

        #region Private members

        private ShopItem GetRandomFood(int minPriceInclusive, int maxPriceInclusive)
        {
            // Loads every prefab under Resources/Prefabs/Food and keeps those priced within
            // min..max inclusive, then picks one at random; every food prefab needs an IFoodModel.
            var allFoodPrefabs = Resources.LoadAll<GameObject>("Prefabs/Food");
            var foodPrefab =
                allFoodPrefabs.Where(
                    f =>
                        {
                            var abstractFoodDataObjectPrice =
                                f.GetComponent<IFoodModel>().AbstractFoodDataObject.Price;
                            return minPriceInclusive <= abstractFoodDataObjectPrice
                                   && abstractFoodDataObjectPrice <= maxPriceInclusive;
                        }).TakeByRandom();
            return new ShopItem(foodPrefab, foodPrefab.GetComponent<IFoodModel>().AbstractFoodDataObject.Price);
        }

        private ShopItem GetRandomMountOrSmallFood()
        {
            ShopItem? data = null;

            // When no id comes back (null), the slot falls back to food priced 1 to 2.
            var randomMountId = SaveGameDataContainer.Mounts.Keys.TakeByRandom();
            if (randomMountId != null)
            {
                var eggs = Resources.LoadAll<GameObject>("Prefabs/Eggs");
                // Finds the egg whose hatched mount's data name matches the id, ignoring case;
                // each egg is read through IEggModel and its mount prefab's MountModel.
                var eggWithMount = eggs.FirstOrDefault(w => w.GetComponent<IEggModel>().GetMountPrefab().GetComponent<MountModel>().DataObject.Name.Equals(randomMountId, StringComparison.OrdinalIgnoreCase));

                if (eggWithMount != null)
                {
                    data = new ShopItem(eggWithMount.gameObject, eggWithMount.GetComponent<IEggModel>().GetDataObject().Price);
                }
            }

            // The nullable value records whether an egg was found; without one, the slot gets
            // cheap food.
            return data.HasValue ? data.Value : this.GetRandomFood(1, 2);
        }

        private ShopItem GetRandomWeaponOrSmallFood()
        {
            ShopItem? data = null;

            var randomWeaponId = SaveGameDataContainer.Weapons.Keys.TakeByRandom();
            if (randomWeaponId != null)
            {
                var allWeapons = WeaponManager.GetAllPlayerWeapons();
                // Only a weapon whose name matches, ignoring case, and whose price is above 0 can
                // be sold; a free weapon leads to the food fallback.
                var weaponWithId =
                    allWeapons.FirstOrDefault(
                        w => w.AbstractWeaponDataObject.Name.Equals(randomWeaponId, StringComparison.OrdinalIgnoreCase) && w.AbstractWeaponDataObject.Price > 0);
                if (weaponWithId != null)
                {
                    data = new ShopItem(weaponWithId.gameObject, weaponWithId.AbstractWeaponDataObject.Price);
                }
            }

            return data.HasValue ? data.Value : this.GetRandomFood(1, 2);
        }

        #endregion

        #region Nested

        /// <summary>
        /// Pairs the prefab a slot instantiates with the gem price it displays and charges.
        /// </summary>
        public struct ShopItem
        {
            public readonly GameObject Prefab;
            public readonly int Price;

            public ShopItem(GameObject prefab, int price)
            {
                this.Prefab = prefab;
                this.Price = price;
            }

            public override string ToString()
            {
                return string.Format("Prefab={0} with price={1}", this.Prefab, this.Price);
            }
        }

        #endregion
    }
}
