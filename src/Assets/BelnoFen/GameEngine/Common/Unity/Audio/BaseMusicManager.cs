/*
 * Plays background music from XML playlists as a scene-persistent singleton that owns a
 * MusicSource component. A primary playlist sets the normal music, and a temporary playlist can
 * override it until it is cleared, at which point the primary playlist's current track is played
 * again. Both are held as MusicTrack cursors, and every switch goes to MusicSource.PlayMusic with
 * the NoQueue mode, which replaces whatever is playing. Update polls the source each frame and
 * advances the active playlist once nothing is playing, loading or paused. Awake creates the
 * source and then asks the derived class, through UpdateMusic, to choose the first playlist.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    using Assets.BelnoFen.GameEngine.Common.Logging;
    using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
    using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;
    using static Assets.BelnoFen.Scripts.Global;
    using UnityEngine;

    /// <summary>
    /// T should be the derived manager type, because Awake stores `this as T`, which yields null
    /// for any T the object cannot be cast to.
    /// </summary>
    public abstract class BaseMusicManager<T> : MonoBehaviour where T : class
    {
        public static T Instance { get; private set; }

        /// <summary>
        /// Created in Awake, so calls that reach it before Awake has run find it null.
        /// </summary>
        protected MusicSource musicSource;

        /// <summary>
        /// Cursor into the normal playlist; it is used whenever no temporary playlist is active.
        /// </summary>
        private MusicTrack primaryPlaylistTrack;

        /// <summary>
        /// When set, it takes precedence over the primary playlist in Update, so its tracks keep
        /// advancing instead of the primary ones.
        /// </summary>
        private MusicTrack tempPlaylistTrack;

        public void PauseMusic()
        {
            if (this.musicSource != null)
            {
                this.musicSource.Pause();
            }
        }

        public void PlaySpecificPlaylist(XmlPlaylist playlist)
        {
            this.SetPrimaryMusic(playlist);
        }

        public void ResumeMusic()
        {
            if (this.musicSource != null)
            {
                this.musicSource.Resume();
            }
        }

        public abstract void UpdateMusic();

        protected void SetPrimaryMusic(XmlPlaylist xmlPlaylist)
        {
            // A null playlist logs an error and silences the music rather than keeping the old one
            // playing.
            if (xmlPlaylist == null)
            {
                Logger.Write("Playlist is null", LogSeverity.Error);
                this.musicSource.StopPlaying();
                return;
            }

            // Playlists are compared by reference, so passing the active playlist again does not
            // restart its track, but an equal copy of it does.
            if (this.primaryPlaylistTrack != null && ReferenceEquals(this.primaryPlaylistTrack.XmlPlaylist, xmlPlaylist))
            {
                return;
            }

            Logger.Write("Primary playlist switched to: " + xmlPlaylist, LogSeverity.Debug);
            var track = new MusicTrack(xmlPlaylist);
            this.primaryPlaylistTrack = track;

            // clear temp playlist
            this.tempPlaylistTrack = null;

            // CurrentMusic stays null when the playlist has no entries, because
            // MusicTrack.SetTrack returns early on an empty array.
            if (track.CurrentMusic != null)
            {
                if (this.musicSource == null)
                {
                    throw new System.Exception("Music source is null");
                }

                this.musicSource.PlayMusic(
                    track.CurrentMusic,
                    AudioQueueMode.NoQueue,
                    MusicTranslationMode.NoTranslation,
                    track.XmlPlaylist.Mode == XmlPlaylist.PlayMode.RepeatOne,
                    track.XmlPlaylist.SecondsToContinue);
            }
            else
            {
                this.musicSource.StopPlaying();
            }
        }

        protected void SetTempMusic(XmlPlaylist xmlPlaylist)
        {
            // This reference check comes before the null check, so passing null while no temporary
            // playlist is active still takes the branch below and reissues the primary track.
            if (this.tempPlaylistTrack != null && ReferenceEquals(this.tempPlaylistTrack.XmlPlaylist, xmlPlaylist))
            {
                return;
            }

            if (xmlPlaylist == null)
            {
                this.tempPlaylistTrack = null;

                if (this.primaryPlaylistTrack != null && this.primaryPlaylistTrack.CurrentMusic != null)
                {
                    Logger.Write(
                        "Temp playlist stop. Primary playlist resume: " + this.primaryPlaylistTrack.XmlPlaylist + ". Track: " + this.primaryPlaylistTrack.CurrentMusic.LocalPath,
                        LogSeverity.Debug);
                    this.musicSource.PlayMusic(
                        this.primaryPlaylistTrack.CurrentMusic,
                        AudioQueueMode.NoQueue,
                        MusicTranslationMode.NoTranslation,
                        this.primaryPlaylistTrack.XmlPlaylist.Mode == XmlPlaylist.PlayMode.RepeatOne,
                        this.primaryPlaylistTrack.XmlPlaylist.SecondsToContinue);
                }
                else
                {
                    Logger.Write("Temp playlist stop", LogSeverity.Debug);
                    this.musicSource.StopPlaying();
                }

                return;
            }

            Logger.Write("Temp playlist switched to: " + xmlPlaylist.ID, LogSeverity.Debug);
            var track = new MusicTrack(xmlPlaylist);
            this.tempPlaylistTrack = track;

            this.musicSource.PlayMusic(
                track.CurrentMusic,
                AudioQueueMode.NoQueue,
                MusicTranslationMode.NoTranslation,
                track.XmlPlaylist.Mode == XmlPlaylist.PlayMode.RepeatOne,
                track.XmlPlaylist.SecondsToContinue);
        }

        /// <summary>
        /// This method is called when Unity calls Update.  It determines
        /// if we are at the end of a track, and if so it loads the next as
        /// per the current playlist.
        /// </summary>
        protected virtual void Update()
        {
            // IsPlaying also counts a clip that is still loading, so a load in progress does not
            // trigger an advance.
            if (this.musicSource.IsPlaying || this.musicSource.IsPaused)
            {
                return;
            }

            var track = this.tempPlaylistTrack ?? this.primaryPlaylistTrack;
            // A PlayOnlyOnce playlist leaves the music silent after its track ends.
            if (track == null || track.XmlPlaylist == null || track.XmlPlaylist.Mode == XmlPlaylist.PlayMode.PlayOnlyOnce)
            {
                return;
            }

            track.LoadNextTrack();
            var music = track.CurrentMusic;
            if (music == null)
            {
                throw new System.Exception("Playlist is empty!");
            }

            this.musicSource.PlayMusic(
                music,
                AudioQueueMode.NoQueue,
                MusicTranslationMode.NoTranslation,
                track.XmlPlaylist.Mode == XmlPlaylist.PlayMode.RepeatOne,
                track.XmlPlaylist.SecondsToContinue);
        }

        /// <summary>
        /// The first instance becomes the singleton and survives scene loads. Any later copy
        /// destroys its own game object. UpdateMusic runs last because it needs the music source
        /// that was added just before.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }

            Instance = this as T;

            DontDestroyOnLoad(this.gameObject);

            this.musicSource = this.gameObject.AddComponent<MusicSource>();

            this.UpdateMusic();
        }
    }
}
