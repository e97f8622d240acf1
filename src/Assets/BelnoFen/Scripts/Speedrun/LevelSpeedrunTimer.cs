/*
 * Counts physics steps while the active character (the mount if present, otherwise the player) has
 * updates enabled. TimeElapsed turns that count into time by multiplying it by the fixed timestep,
 * so 3000 steps at 0.02 s give 60 s.
 */
using System;

using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.Models.Player.Mounts;
using Assets.BelnoFen.Scripts.UI;

using UnityEngine;

namespace Assets.BelnoFen.Scripts.Speedrun
{
    public class LevelSpeedrunTimer : SceneSingleton<LevelSpeedrunTimer>
    {
        private int fixedFramesElapsed;

        public int FixedFramesElapsed
        {
            get
            {
                return this.fixedFramesElapsed;
            }
        }

        public TimeSpan TimeElapsed
        {
            get
            {
                // Uses the current Time.fixedDeltaTime, so changing the timestep rescales every
                // frame already counted.
                return TimeSpan.FromSeconds(this.fixedFramesElapsed * (double)Time.fixedDeltaTime);
            }
        }

        #region Unity events

        public void FixedUpdate()
        {
            var playerModel = GameSessionModel.MountModel ?? GameSessionModel.PlayerModel;
            if (playerModel.UpdateEnabled)
            {
                this.fixedFramesElapsed++;
            }
        }

        private void Start()
        {
            Global.Logger.Write("Speedrun timer started");
        }

        #endregion
    }
}
