/*
 * Tracks a speedrun over the world map's levels in node order, adding up each level's time over
 * all its tries and counting its deaths. A death or a finished level first records the current
 * scene's LevelSpeedrunTimer, once per timer instance, then reloads the same level or loads the
 * next one. After the last level it shows the final screen instead. The results are a total time,
 * a letter mark for each level taken from its death count, and an overall mark taken from the mean
 * grade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Xml;

namespace Assets.BelnoFen.Scripts.Speedrun
{
    public class SpeedrunSession
    {
        /// <summary>
        /// Indexed by grade from GetGrade: grade 0 is "S" and grade 4 is "D".
        /// </summary>
        private static readonly string[] Marks = { "S", "A", "B", "C", "D" };

        private readonly List<string> levelScenes;

        private readonly List<TimeSpan> timePerLevel;

        private readonly List<int> deathsPerLevel;

        private int currentLevelIndex;

        private LevelSpeedrunTimer recordedTimer;

        public SpeedrunSession(int startLevelIndex)
        {
            // The list of levels in world-map node order; the time and death lists built below
            // have one entry per level at the same index.
            this.levelScenes = XmlDataProvider.Instance.XmlOther.WorldMap.Nodes.Select(n => n.SceneId).ToList();
            this.timePerLevel = this.levelScenes.Select(s => TimeSpan.Zero).ToList();
            this.deathsPerLevel = this.levelScenes.Select(s => 0).ToList();
            this.currentLevelIndex = startLevelIndex;
        }

        public static string FormatTime(TimeSpan time)
        {
            var totalMinutes = (int)Math.Floor(time.TotalMinutes);
            // Minutes are not wrapped at 60: 65 minutes 3.25 seconds gives "65:03.250".
            return string.Format("{0:00}:{1:00}.{2:000}", totalMinutes, time.Seconds, time.Milliseconds);
        }

        public void OnDeath()
        {
            if (!this.RecordTry())
            {
                return;
            }

            this.deathsPerLevel[this.currentLevelIndex]++;
            // A death reloads the same level, and that level's time keeps adding up.
            SceneManager.LoadScene(this.levelScenes[this.currentLevelIndex]);
        }

        public void OnLevelFinished()
        {
            if (!this.RecordTry())
            {
                return;
            }

            this.currentLevelIndex++;
            // Going past the last index ends the run, and the final screen is shown instead of a
            // scene.
            if (this.currentLevelIndex < this.levelScenes.Count)
            {
                SceneManager.LoadScene(this.levelScenes[this.currentLevelIndex]);
            }
            else
            {
                SpeedrunFinalScreen.Show();
            }
        }

        public TimeSpan GetTotalTime()
        {
            return this.timePerLevel.Aggregate(TimeSpan.Zero, (sum, time) => sum + time);
        }

        public string GetTotalMark()
        {
            // Ceiling rounds toward the worse mark: grades 0, 1 and 1 average to 0.67, which gives
            // 1, or "A". With no levels, Average has nothing to average and throws.
            var mean = Enumerable.Range(0, this.levelScenes.Count).Select(this.GetGrade).Average();
            return Marks[(int)Math.Ceiling(mean)];
        }

        public IList<string> GetMarksPerLevel()
        {
            return Enumerable.Range(0, this.levelScenes.Count).Select(i => Marks[this.GetGrade(i)]).ToList();
        }

        public IList<TimeSpan> GetTimeElapsedPerLevel()
        {
            return this.timePerLevel.ToList();
        }

        public void GenerateTestData()
        {
            var random = new Random();
            for (var i = 0; i < this.levelScenes.Count; i++)
            {
                // Test data gives each level 30 to 240 seconds and 0 to 5 deaths.
                this.timePerLevel[i] = TimeSpan.FromMilliseconds(random.Next(30000, 240000));
                this.deathsPerLevel[i] = random.Next(0, 6);
            }

            // Sets the index past the last level, as a finished run would leave it.
            this.currentLevelIndex = this.levelScenes.Count;
        }

        private int GetGrade(int levelIndex)
        {
            var deaths = this.deathsPerLevel[levelIndex];
            // 0 to 2 deaths give grades 0 to 2 ("S" to "B"), 3 or 4 deaths give 3 ("C"), and 5 or
            // more give 4 ("D").
            return deaths <= 2 ? deaths : deaths <= 4 ? 3 : 4;
        }

        /// <summary>Once a try: a level's timer is recorded once, however often the try's end is reported.</summary>
        private bool RecordTry()
        {
            var timer = SceneSingleton<LevelSpeedrunTimer>.Instance;
            // The same timer instance means this try's end was already recorded; a reloaded scene
            // brings a new timer.
            if (timer == this.recordedTimer)
            {
                return false;
            }

            this.recordedTimer = timer;
            // Adds to the level's time rather than replacing it, so every try of the level counts.
            this.timePerLevel[this.currentLevelIndex] += timer.TimeElapsed;
            return true;
        }
    }
}
