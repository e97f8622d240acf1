/*
 * Persistent singleton that loads GameInput once, in the surviving instance's Awake, and advances
 * it every frame.
 */
using Assets.BelnoFen.Scripts.Utilities;

namespace Assets.BelnoFen.Scripts.Input
{
    public class GameInputUpdater : GlobalSingleton<GameInputUpdater>
    {
        protected override void Awake()
        {
            base.Awake();
            // A duplicate destroyed by the base fails this check and skips loading.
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
