/*
 * In-game world map menu. Escape and the menu key both close it, and returning to the main menu
 * saves the game first.
 */
namespace Assets.BelnoFen.Scripts.UI.Controls
{
    using Assets.BelnoFen.Scripts.UI.WorldMap;

    public class WorldMapMenu : BaseInGameMenu
    {
        public void OnReturnToMainMenu()
        {
            // Saving happens before the scene load replaces the current scene.
            SaveGameUtility.Save();

            SceneManager.LoadScene("MainMenu");
        }

        protected override void OnEscape()
        {
            this.CloseMenu();
        }

        public override void OnMenuKey()
        {
            this.CloseMenu();
        }
    }
}
