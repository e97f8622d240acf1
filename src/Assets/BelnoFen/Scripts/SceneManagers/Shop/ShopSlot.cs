/*
 * Displays and sells one shop item. Setting Item instantiates the prefab under the slot with its
 * colliders turned off and shows the price. When something enters the slot's trigger and there is
 * enough money, the price is charged from temporary gems first and saved gems second, the game is
 * saved and the item's colliders are switched on. If money is short, the manager's warning blink
 * plays instead. Update removes the price display once the item instance is gone.
 */
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.DataObjects;
using Assets.BelnoFen.Scripts.Enums.Sounds;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.SceneManagers.Shop
{
    public class ShopSlot : MonoBehaviour
    {
        public Text PriceText;

        private bool isItemDestroyed;

        private ShopLevelManager.ShopItem item;

        private GameObject itemInstance;

        public ShopLevelManager.ShopItem Item
        {
            get
            {
                return this.item;
            }

            set
            {
                this.item = value;

                // The instance is parented to the slot and placed at its local origin, so it sits
                // exactly on the slot.
                this.itemInstance = Instantiate(this.item.Prefab);

                this.itemInstance.transform.parent = this.transform;
                this.itemInstance.transform.localPosition = Vector3.zero;
                // Colliders stay off until the item has been paid for.
                this.SetCollidersMode(false);

                this.PriceText.text = this.item.Price.ToString();
            }
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            // An empty slot has nothing to sell.
            if (this.itemInstance == null)
            {
                return;
            }

            // Available money is saved gems plus this session's temporary gems.
            var availableMoney = SaveGameDataContainer.Gems + GameSessionModel.TempGems;

            var price = this.item.Price;
            if (availableMoney < price)
            {
                Global.Logger.Write(
                    string.Format(
                        "Shop: purchase not allowed {1}. Total money available: {0}", availableMoney, this.item));
                this.GetComponentInParent<ShopLevelManager>().StartNotEnoughMoneyBlinking();
                return;
            }
            
            Global.Logger.Write(
                    string.Format(
                        "Shop: purchase allowed {1}. Total money available: {0}", availableMoney, this.item));

            // Temporary gems are spent first. With price 5 and TempGems 3, the else branch runs:
            // price becomes 2, TempGems becomes 0 and saved Gems drop by 2. With price 2 and
            // TempGems 3, only TempGems falls, to 1.
            if (price < GameSessionModel.TempGems)
            {
                GameSessionModel.TempGems -= price;
            }
            else
            {
                price -= GameSessionModel.TempGems;
                GameSessionModel.TempGems = 0;
                SaveGameDataContainer.Gems -= price;
            }

            SaveGameUtility.Save();

            this.SetCollidersMode(true);

            AudioSystem.PlaySound(SoundAction.a_buy_item);
        }

        private void SetCollidersMode(bool isEnabled)
        {
            var allColliders = this.itemInstance.GetComponentsInChildren<Collider2D>(true);
            foreach (var collider2D in allColliders)
            {
                collider2D.enabled = isEnabled;
            }
        }

        private void Update()
        {
            if (this.isItemDestroyed)
            {
                return;
            }
            
            if (this.itemInstance == null)
            {
                // Destroys the label's parent, which is the whole price display; isItemDestroyed
                // makes this happen only once.
                if (this.PriceText != null)
                {
                    Destroy(this.PriceText.transform.parent.gameObject);
                }

                this.isItemDestroyed = true;
            }
        }
    }
}
