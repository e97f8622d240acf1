/*
 * Parses a playlist definition from its data element. Play mode, start track and continue delay
 * each take a default when absent or blank, and every track child becomes a music resource path.
 * The ID inherited from the base is also the playlist's string form.
 */
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;

namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects
{
    public sealed class XmlPlaylist : BaseXmlObject
    {
        public readonly PlayMode Mode;

        public readonly XmlMusicResource[] Playlist;

        public readonly ushort SecondsToContinue;

        public readonly PlaylistStartTrack StartTrack;

        public XmlPlaylist(XElementWrapper xEl)
            : base(xEl)
        {
            var data = xEl.Element("data");
            this.Mode = data.Element("mode").ToEnumWithDefault(PlayMode.Sequental);
            this.StartTrack = data.Element("start_track").ToEnumWithDefault(PlaylistStartTrack.First);
            // The default of 0 leaves IsContinueEnabled false.
            this.SecondsToContinue = data.Element("seconds_to_continue").ToUInt16WithDefault(0);
            // Tracks keep document order, and each track's text becomes one resource path.
            this.Playlist = data.Element("tracks")
                                .Elements("track")
                                .Select(el => new XmlMusicResource(el))
                                .ToArray();
        }

        public enum PlayMode
        {
            Sequental,

            RepeatOne,

            Random,

            PlayOnlyOnce
        }

        public enum PlaylistStartTrack
        {
            First,

            Random
        }

        public bool IsContinueEnabled
        {
            // Any positive delay enables continue; 0, the parsed default, disables it.
            get { return this.SecondsToContinue > 0; }
        }

        public override string ToString()
        {
            return this.ID;
        }
    }
}
