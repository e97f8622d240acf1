using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Unity.MonoBehaviours;
using Assets.BelnoFen.Scripts.UI;
using Assets.BelnoFen.Scripts.Xml;

namespace Assets.BelnoFen.Scripts.Speedrun
{
    /// <summary>
    /// One run through the levels of the world map in their order. The time of a level is what its
    /// LevelSpeedrunTimer counted, summed over every try (a death restarts the level); a level's mark
    /// comes from the deaths in it, from "S" (none) down to "D".
    /// </summary>
    public class SpeedrunSession
    {
        private static readonly string[] Marks = { "S", "A", "B", "C", "D" };

        private readonly List<string> levelScenes;

        private readonly List<TimeSpan> timePerLevel;

        private readonly List<int> deathsPerLevel;

        private readonly List<bool> finishedLevels;

        private int currentLevelIndex;

        public SpeedrunSession(int startLevelIndex)
        {
            this.levelScenes = ReadLevelScenes();
            this.timePerLevel = this.levelScenes.Select(s => TimeSpan.Zero).ToList();
            this.deathsPerLevel = this.levelScenes.Select(s => 0).ToList();
            this.finishedLevels = this.levelScenes.Select(s => false).ToList();
            this.currentLevelIndex = Math.Max(0, startLevelIndex);
        }

        public int CurrentLevelIndex
        {
            get { return this.currentLevelIndex; }
        }

        public bool IsFinished
        {
            get { return this.currentLevelIndex >= this.levelScenes.Count; }
        }

        /// <summary>"mm:ss.fff"; minutes go past 59 rather than into hours.</summary>
        public static string FormatTime(TimeSpan time)
        {
            var totalMinutes = (int)Math.Floor(time.TotalMinutes);
            return string.Format("{0:00}:{1:00}.{2:000}", totalMinutes, time.Seconds, time.Milliseconds);
        }

        /// <summary>Keeps the time of the failed try and restarts the level.</summary>
        public void OnDeath()
        {
            if (this.IsFinished)
            {
                return;
            }

            this.AddCurrentLevelTime();
            this.deathsPerLevel[this.currentLevelIndex]++;
            SceneManager.LoadScene(this.levelScenes[this.currentLevelIndex]);
        }

        /// <summary>Records the level's time and goes to the next level, or to the results after the last one.</summary>
        public void OnLevelFinished()
        {
            if (this.IsFinished)
            {
                return;
            }

            this.AddCurrentLevelTime();
            this.finishedLevels[this.currentLevelIndex] = true;
            this.currentLevelIndex++;
            if (this.IsFinished)
            {
                SpeedrunFinalScreen.Show();
            }
            else
            {
                SceneManager.LoadScene(this.levelScenes[this.currentLevelIndex]);
            }
        }

        public TimeSpan GetTotalTime()
        {
            return this.timePerLevel.Aggregate(TimeSpan.Zero, (sum, time) => sum + time);
        }

        /// <summary>The mark of the whole run: the mean of the level marks, rounded down to the worse one.</summary>
        public string GetTotalMark()
        {
            if (this.levelScenes.Count == 0)
            {
                return Marks[Marks.Length - 1];
            }

            var grades = Enumerable.Range(0, this.levelScenes.Count).Select(this.GetGrade).ToList();
            var mean = (int)Math.Ceiling(grades.Average());
            return Marks[Math.Min(mean, Marks.Length - 1)];
        }

        public IList<string> GetMarksPerLevel()
        {
            return Enumerable.Range(0, this.levelScenes.Count).Select(i => Marks[this.GetGrade(i)]).ToList();
        }

        public IList<TimeSpan> GetTimeElapsedPerLevel()
        {
            return this.timePerLevel.ToList();
        }

        /// <summary>Fills the session with a finished run of made-up times and deaths (to look at the results screen).</summary>
        public void GenerateTestData()
        {
            if (this.levelScenes.Count == 0)
            {
                for (var i = 0; i < 10; i++)
                {
                    this.levelScenes.Add("Level" + (i + 1));
                    this.timePerLevel.Add(TimeSpan.Zero);
                    this.deathsPerLevel.Add(0);
                    this.finishedLevels.Add(false);
                }
            }

            var random = new Random(this.levelScenes.Count);
            for (var i = 0; i < this.levelScenes.Count; i++)
            {
                this.timePerLevel[i] = TimeSpan.FromMilliseconds(random.Next(30000, 240000));
                this.deathsPerLevel[i] = random.Next(0, 6);
                this.finishedLevels[i] = true;
            }

            this.currentLevelIndex = this.levelScenes.Count;
        }

        private static List<string> ReadLevelScenes()
        {
            var provider = XmlDataProvider.Instance;
            if (provider == null || provider.XmlOther == null || provider.XmlOther.WorldMap == null)
            {
                return new List<string>();
            }

            return provider.XmlOther.WorldMap.Nodes.Select(n => n.SceneId).Where(s => !string.IsNullOrEmpty(s)).ToList();
        }

        /// <summary>0 = "S" ... last = "D"; a level not finished gets the worst grade.</summary>
        private int GetGrade(int levelIndex)
        {
            if (!this.finishedLevels[levelIndex])
            {
                return Marks.Length - 1;
            }

            var deaths = this.deathsPerLevel[levelIndex];
            return deaths <= 0 ? 0 : deaths == 1 ? 1 : deaths == 2 ? 2 : deaths <= 4 ? 3 : 4;
        }

        private void AddCurrentLevelTime()
        {
            var timer = SceneSingleton<LevelSpeedrunTimer>.Instance;
            if (timer != null)
            {
                this.timePerLevel[this.currentLevelIndex] += timer.TimeElapsed;
            }
        }
    }
}
