/*
 * Shows the speedrun results. Start builds a sprite lookup from the mark bindings, focuses a child
 * button, and adds one row per level plus a total row from the session's times and marks. Times of
 * zero or fewer ticks are shown as a placeholder. In the editor a missing session is replaced by
 * test data; elsewhere it throws. Continue returns to the main menu, but only once 2 seconds of
 * real time have passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Assets.BelnoFen.Scripts.UI;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.BelnoFen.Scripts.Speedrun
{
    public class SpeedrunFinalScreen : MonoBehaviour
    {
        /// <summary>
        /// Shown instead of a formatted time whenever a time has zero or negative ticks.
        /// </summary>
        private const string NoTimeText = "--:--.---";

        public MarkSpriteBinding[] MarkSpriteArray;

        public Transform ResultsTotalVerticalGroupTransform;

        public Transform ResultsVerticalGroupTransform;

        public SpeedrunResultsRow SpeedrunResultsRowPrefab;

        /// <summary>
        /// Built in Start. Duplicate marks in MarkSpriteArray make ToDictionary throw, and any mark
        /// the session returns must be a key here, or the lookup in AddResultsRow throws.
        /// </summary>
        private Dictionary<string, Sprite> markSpriteDictionary;

        private float timeStarted;

        public static void Show()
        {
            SceneManager.LoadScene("SpeedrunFinalScreen");
        }

        public void OnContinueButtonClick()
        {
            // realtimeSinceStartup ignores time scale, so the 2 s guard holds even when the game
            // is paused by time scale.
            if (Time.realtimeSinceStartup - this.timeStarted < 2)
            {
                // ignore click, because continue button is pressed right away
                return;
            }

            SceneManager.LoadScene("MainMenu");
        }

        private void AddResultsRow(string time, string title, string mark, Transform parent)
        {
            var row = Instantiate(this.SpeedrunResultsRowPrefab);
            row.TextTime = time;
            row.TextTitle = title;
            row.SpriteResultMark = this.markSpriteDictionary[mark];
            // Passing false keeps the prefab's local layout instead of its world position when it
            // joins the vertical group.
            row.transform.SetParent(parent, false);
        }

        #region Unity events

        private void Start()
        {
            this.markSpriteDictionary =
                this.MarkSpriteArray.ToDictionary(m => m.Mark, m => m.Sprite);

            this.timeStarted = Time.realtimeSinceStartup;
            FocusManager.Focus(this.GetComponentInChildren<Button>());

            var speedrunSession = GameSessionModel.SpeedrunSession;
            if (speedrunSession == null)
            {
                if (!Application.isEditor)
                {
                    throw new Exception("No speedrun session available");
                }

                speedrunSession = new SpeedrunSession(0);
                speedrunSession.GenerateTestData();
            }

            var marksPerLevel = speedrunSession.GetMarksPerLevel();
            var timePerLevel = speedrunSession.GetTimeElapsedPerLevel();

            // The row count follows the time list; marksPerLevel is read with the same index, so
            // it must be at least as long.
            var levelsCount = timePerLevel.Count;
            for (var i = 0; i < levelsCount; i++)
            {
                var time = timePerLevel[i];
                var timeText = time.Ticks <= 0 ? NoTimeText : SpeedrunSession.FormatTime(time);
                var mark = marksPerLevel[i];
                // Titles are 1-based: index 0 becomes "LEVEL 1".
                this.AddResultsRow(timeText, "LEVEL " + (i + 1), mark, this.ResultsVerticalGroupTransform);
            }

            var totalTime = speedrunSession.GetTotalTime();
            var totalTimeText = totalTime.Ticks <= 0 ? NoTimeText : SpeedrunSession.FormatTime(totalTime);
            var totalMark = speedrunSession.GetTotalMark();
            this.AddResultsRow(totalTimeText, "TOTAL", totalMark, this.ResultsTotalVerticalGroupTransform);
        }

        #endregion
    }
}
