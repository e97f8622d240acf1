using Assets.BelnoFen.Scripts.Utilities;

namespace Assets.BelnoFen.Scripts.Input
{
    /// <summary>
    /// Kept for the whole game (GameInitializer creates it once the config is loaded): loads the saved key bindings and
    /// updates GameInput at each frame.
    /// </summary>
    public class GameInputUpdater : GlobalSingleton<GameInputUpdater>
    {
        protected override void Awake()
        {
            base.Awake();
            if (Instance == this)
            {
                GameInput.Instance.Load();
            }
        }

        private void Update()
        {
            GameInput.Instance.Update();
        }
    }
}
