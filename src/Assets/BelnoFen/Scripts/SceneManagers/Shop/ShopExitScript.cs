/*
 * Shop-side exit. Pressing Up refreshes the saved return data and loads the level scene recorded
 * on entry; it throws if no return data was saved.
 */
using Assets.BelnoFen.Scripts.UI;

namespace Assets.BelnoFen.Scripts.SceneManagers.Shop
{
    public class ShopExitScript : BaseShopEnterLeaveScript
    {
        protected override void InvokeAction()
        {
            if (GameSessionModel.ComeBackFromShopData == null)
            {
                throw new System.Exception("No data saved to come back from shop!");
            }

            GameSessionModel.ComeBackFromShopData.SaveGoFromShop();
            SceneManager.LoadScene(GameSessionModel.ComeBackFromShopData.LevelSceneName);
        }
    }
}
