namespace Assets.BelnoFen.Scripts.UI
{
    /// <summary>
    /// A single shared instance behind a private constructor, whose LoadScene passes the scene name
    /// straight to SceneManager.LoadScene.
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
