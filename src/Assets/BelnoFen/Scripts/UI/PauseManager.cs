/*
 * Holds the game's pause state statically. PauseGame stops scaled time, lowers the music to a
 * third, and switches off movement, jumping, attacks and updates on the player and mount models
 * where they exist; UnpauseGame reverses each step. Update is not a Unity callback here and acts
 * only when something calls it. Outside the editor it ties cursor visibility and audio muting to
 * window focus, and it opens the in-game menu when focus is lost.
 */
using Assets.BelnoFen.GameEngine.Common.Logging;
using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
using Assets.BelnoFen.Scripts.Audio;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI
{
    public static class PauseManager
    {
        private static bool gameIsPaused;

        public static bool GameIsPaused
        {
            get { return gameIsPaused; }
        }

        public static void PauseGame()
        {
            Global.Logger.Write("Game paused", LogSeverity.Trace);

            // With timeScale 0, deltaTime-based motion and scaled WaitForSeconds stop until
            // UnpauseGame sets it back to 1.
            Time.timeScale = 0;

            BaseMusicManager<DinocideMusicManager>.Instance.VolumeMultiplier = 0.33f;

            if (GameSessionModel.PlayerModel != null)
            {
                GameSessionModel.PlayerModel.CanJump = false;
                GameSessionModel.PlayerModel.CanMove = false;
                GameSessionModel.PlayerModel.CanAttack = false;
                GameSessionModel.PlayerModel.UpdateEnabled = false;
            }

            if (GameSessionModel.MountModel != null)
            {
                GameSessionModel.MountModel.CanJump = false;
                GameSessionModel.MountModel.CanMove = false;
                GameSessionModel.MountModel.CanAttack = false;
                GameSessionModel.MountModel.UpdateEnabled = false;
            }

            gameIsPaused = true;
        }

        public static void UnpauseGame()
        {
            Global.Logger.Write("Game resumed (unpaused)", LogSeverity.Trace);

            Time.timeScale = 1;
            BaseMusicManager<DinocideMusicManager>.Instance.VolumeMultiplier = 1.0f;

            if (GameSessionModel.PlayerModel != null)
            {
                // Flags are set to true unconditionally, not restored to the values they had
                // before the pause.
                GameSessionModel.PlayerModel.CanJump = true;
                GameSessionModel.PlayerModel.CanMove = true;
                GameSessionModel.PlayerModel.CanAttack = true;
                GameSessionModel.PlayerModel.UpdateEnabled = true;
            }

            if (GameSessionModel.MountModel != null)
            {
                GameSessionModel.MountModel.CanJump = true;
                GameSessionModel.MountModel.CanMove = true;
                GameSessionModel.MountModel.CanAttack = true;
                GameSessionModel.MountModel.UpdateEnabled = true;
            }

            gameIsPaused = false;
        }

        public static void Update()
        {
            if (Application.isEditor)
                return;

			Cursor.visible = !Global.IsFocused;

			var isFocused = Global.IsFocused;
			var isNotFocused = !isFocused;

			AudioSystem.Instance.MuteSounds = isNotFocused;
			AudioSystem.Instance.MuteMusic = isNotFocused;

			// An existing InGameMenu or an already paused game blocks this, so repeated frames
			// without focus do not stack menus.
			if (!isFocused && Global.IsGameLevelScene && GameObject.FindObjectOfType<InGameMenu>() == null && !gameIsPaused)
				InGameMenu.ShowMenu();
        }
    }
}
