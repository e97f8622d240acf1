/*
 * Immutable stop record kept per music resource: the Time.time of the interruption and the clip
 * position, in seconds, reached at that moment.
 */
namespace Assets.BelnoFen.GameEngine.Common.Unity.Audio
{
    internal struct MusicTrackStopInfo
    {
        public readonly float LastPlayedGameTime;

        public readonly float TrackStopTime;

        public MusicTrackStopInfo(float lastPlayedGameTime, float trackStopTime)
        {
            this.LastPlayedGameTime = lastPlayedGameTime;
            this.TrackStopTime = trackStopTime;
        }
    }
}
