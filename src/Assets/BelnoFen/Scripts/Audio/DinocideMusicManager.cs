/*
 * Plays music for a MusicId by looking up the playlist of the same name in the loaded XML data and
 * passing it to the base music manager. It also keeps the music source's own volume equal to a
 * clamped multiplier. PlayMusicById stores the id and loop flag, and UpdateMusic resolves them.
 * That method does nothing until both an id and a music source exist, and it logs when data or the
 * playlist is missing. The volume is re-applied every frame, and the base per-frame logic runs
 * only while looping is on.
 */
namespace Assets.BelnoFen.Scripts.Audio
{
    using Assets.BelnoFen.GameEngine.Common.Logging;
    using Assets.BelnoFen.GameEngine.Common.Unity.Audio;
    using Assets.BelnoFen.Scripts.Enums;
    using Assets.BelnoFen.Scripts.Xml;
    using static Assets.BelnoFen.Scripts.Global;

    public class DinocideMusicManager : BaseMusicManager<DinocideMusicManager>
    {
        private MusicId? currentMusicId;

        private bool isLoop = true;

        private float volumeMultiplier = 1f;

        public float VolumeMultiplier
        {
            get
            {
                return this.volumeMultiplier;
            }

            set
            {
                this.volumeMultiplier = AudioSystem.ClampVolume(value);
                this.ApplyVolumeMultiplier();
            }
        }

        /// <summary>
        /// The id is stored even when playback can't start yet, so a later UpdateMusic call can
        /// retry it.
        /// </summary>
        public void PlayMusicById(MusicId musicId, bool isLoop)
        {
            this.currentMusicId = musicId;
            this.isLoop = isLoop;
            this.UpdateMusic();
        }

        public override void UpdateMusic()
        {
            if (this.currentMusicId == null || this.musicSource == null)
            {
                return;
            }

            var musicId = this.currentMusicId.Value;
            var xmlDataProvider = XmlDataProvider.Instance;
            if (xmlDataProvider == null)
            {
                Logger.Write("Music data isn't loaded; can't play music: " + musicId, LogSeverity.Warning);
                return;
            }

            // The enum name is the lookup key, so MusicId.WorldMap looks up "WorldMap", and
            // XmlMusic matches it ignoring case.
            var playlist = xmlDataProvider.XmlMusic.FindPlaylist(musicId.ToString());
            if (playlist == null)
            {
                Logger.Write("No playlist for music: " + musicId, LogSeverity.Error);
                return;
            }

            this.SetPrimaryMusic(playlist);
            // Applies the multiplier at once instead of waiting for the next Update.
            this.ApplyVolumeMultiplier();
        }

        protected override void Update()
        {
            // Runs before the loop check so volume changes still apply when the base update is
            // skipped.
            this.ApplyVolumeMultiplier();

            if (!this.isLoop)
            {
                // the track plays once: nothing follows it
                return;
            }

            base.Update();
        }

        private void ApplyVolumeMultiplier()
        {
            // Writes only when the value differs, skipping the assignment on frames where it
            // already matches.
            if (this.musicSource != null && this.musicSource.VolumeSelf != this.volumeMultiplier)
            {
                this.musicSource.VolumeSelf = this.volumeMultiplier;
            }
        }
    }
}
