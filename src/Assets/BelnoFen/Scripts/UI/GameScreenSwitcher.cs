namespace Assets.BelnoFen.Scripts.UI
{
    /// <summary>
    /// Switches the game to another screen (scene), with the fade of the scene manager.
    /// </summary>
    public sealed class GameScreenSwitcher
    {
        public static readonly GameScreenSwitcher Instance = new GameScreenSwitcher();

        private GameScreenSwitcher()
        {
        }

        public void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
