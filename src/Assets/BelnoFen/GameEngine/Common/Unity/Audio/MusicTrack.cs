/*
 * Keeps a cursor into an XML playlist's array of music resources. If continuing is enabled, the
 * constructor starts on the most recently interrupted track that is still within the playlist's
 * window. Otherwise it starts on a random track or the first track. LoadNextTrack then moves the
 * cursor according to the play mode, and SetTrack is the only place that changes the index and
 * CurrentMusic.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using System;

    using Assets.BelnoFen.GameEngine.Common.Extensions;
    using Assets.BelnoFen.GameEngine.Common.Logging;
    using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
    using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;
    using static Assets.BelnoFen.Scripts.Global;

    using Random = Assets.BelnoFen.GameEngine.Common.Utils.Random;

    public class MusicTrack
    {
        /// <summary>
        /// Stays -1 until SetTrack succeeds, which never happens for an empty playlist.
        /// </summary>
        private int currentIndex = -1;

        public MusicTrack(XmlPlaylist xmlPlaylist)
        {
            if (xmlPlaylist == null)
            {
                throw new Exception("XmlPlaylist is null");
            }

            this.XmlPlaylist = xmlPlaylist;

            if (this.XmlPlaylist.IsContinueEnabled)
            {
                XmlMusicResource startTrack = null;

                float lastTrackStopTime = 0;
                // Keeps the track with the latest interruption time among the recent ones; ties
                // keep the earlier entry. For example, if A was interrupted at game time 50 and B
                // at 80, both within the window, B is chosen.
                foreach (var track in this.XmlPlaylist.Playlist)
                {
                    float lastPlayedGameTime;
                    float trackStopTime;
                    MusicSource.FindRecent(track, this.XmlPlaylist.SecondsToContinue, out lastPlayedGameTime, out trackStopTime);
                    if (lastPlayedGameTime <= 0 || lastPlayedGameTime <= lastTrackStopTime)
                    {
                        continue;
                    }

                    lastTrackStopTime = lastPlayedGameTime;
                    startTrack = track;
                }

                if (startTrack != null)
                {
                    // IndexOf returns the first match, so a resource listed twice resumes at its
                    // first position.
                    var index = Array.IndexOf(this.XmlPlaylist.Playlist, startTrack);
                    this.SetTrack(index);
                    return;
                }
            }
                
            // pick random track
            if (xmlPlaylist != null && xmlPlaylist.StartTrack == XmlPlaylist.PlaylistStartTrack.Random)
            {
                this.SetTrack(Random.Next(0, xmlPlaylist.Playlist.Length));
            }
            else
            {
                this.SetTrack(0);
            }
        }

        public XmlMusicResource CurrentMusic { get; private set; }

        public void LoadNextTrack()
        {
            Logger.Write("Loading next music track...", LogSeverity.Debug);

            switch (this.XmlPlaylist.Mode)
            {
                // Both modes step forward and wrap around; for example, with 3 tracks, index 2
                // becomes 3 and then 0. Looping a single track is left to the audio source.
                case XmlPlaylist.PlayMode.Sequental:
                case XmlPlaylist.PlayMode.RepeatOne:
                    var nextIndex = this.currentIndex + 1;
                    // ReSharper disable once ConvertIfStatementToSwitchStatement
                    if (nextIndex >= this.XmlPlaylist.Playlist.Length)
                    {
                        nextIndex = 0;
                    }
  
                    this.SetTrack(nextIndex);

                    break;

                case XmlPlaylist.PlayMode.Random:
                    // A random pick can repeat the current track. Modes not listed here leave the
                    // cursor unchanged.
                    var randomIndex = Random.Instance.Next(0, this.XmlPlaylist.Playlist.Length);
                    this.SetTrack(randomIndex);
                    break;
            }
        }

        private void SetTrack(int index)
        {
            // An empty playlist leaves both the index and CurrentMusic as they were.
            if (this.XmlPlaylist == null || this.XmlPlaylist.Playlist.Length == 0)
            {
                return;
            }

            // Indexes past the end wrap to 0; for example, index 4 on a 3-track playlist plays the
            // first track.
            if (index >= this.XmlPlaylist.Playlist.Length)
            {
                index = 0;
            }

            this.currentIndex = index;
            var track = this.XmlPlaylist.Playlist[index];

            // For a null entry the index still moves, but CurrentMusic keeps the previous track.
            if (track != null)
            {
                this.CurrentMusic = track;
                Logger.Write("Next track is " + track.FullPath + ". Playlist: " + this.XmlPlaylist.ID, LogSeverity.Debug);
            }
            else
            {
                Logger.Write("Next track is null. Playlist: " + this.XmlPlaylist.ID, LogSeverity.Error);
            }
        }

        public readonly XmlPlaylist XmlPlaylist;
    }
}
