/*
 * Level-side shop door. Awake shows the opened sprite when no return data exists. Otherwise it
 * shows the closed sprite and removes this script, so the door can't be used again after returning
 * from the shop. Pressing Up inside the trigger records a fresh ComeBackFromShopData and loads the
 * Shop scene.
 */
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.SceneManagers.Shop
{
    public class ShopEnterScript : BaseShopEnterLeaveScript
    {
        public Sprite SpriteDoorClosed;

        public Sprite SpriteDoorOpened;

        protected override void InvokeAction()
        {
            GameSessionModel.ComeBackFromShopData = new ComeBackFromShopData();
            SceneManager.LoadScene("Shop");
        }

        private void Awake()
        {
            var spriteRendererDoor = this.GetComponent<SpriteRenderer>();
            if (GameSessionModel.ComeBackFromShopData == null)
            {
                spriteRendererDoor.sprite = this.SpriteDoorOpened;
                Global.Logger.Write("Level shop door opened");
            }
            else
            {
                spriteRendererDoor.sprite = this.SpriteDoorClosed;
                Global.Logger.Write("Level shop door closed");
                Object.Destroy(this);
            }
        }
    }
}
