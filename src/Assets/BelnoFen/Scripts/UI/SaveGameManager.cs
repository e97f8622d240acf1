/*
 * Lets any caller announce a save-game change to all GameSaveUpdate subscribers through a
 * scene-wide singleton.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;

namespace Assets.BelnoFen.Scripts.UI
{
    public class SaveGameManager : SceneSingleton<SaveGameManager>
    {
        public event Action GameSaveUpdate;

        public void OnGameSaveUpdate()
        {
            // Copying first keeps the null check and the call on one delegate.
            var saveGameUpdateHandler = GameSaveUpdate;
            if (saveGameUpdateHandler != null)
            {
                saveGameUpdateHandler();
            }
        }
    }
}
