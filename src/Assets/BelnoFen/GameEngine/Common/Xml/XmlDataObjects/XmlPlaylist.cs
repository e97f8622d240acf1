using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;

namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects
{
    /// <summary>
    /// Music playlist, one per file in the music data folder:
    /// <code>
    /// &lt;playlist&gt;
    ///   &lt;header&gt;&lt;id&gt;MainMenu&lt;/id&gt;&lt;/header&gt;
    ///   &lt;data&gt;
    ///     &lt;mode&gt;RepeatOne&lt;/mode&gt;                  (Sequental, RepeatOne, Random, PlayOnlyOnce; default Sequental)
    ///     &lt;start_track&gt;First&lt;/start_track&gt;        (First, Random; default First)
    ///     &lt;seconds_to_continue&gt;30&lt;/seconds_to_continue&gt; (resume a track stopped less than that ago; 0 = never)
    ///     &lt;tracks&gt;&lt;track&gt;data/music/main_menu.ogg&lt;/track&gt;&lt;/tracks&gt;
    ///   &lt;/data&gt;
    /// &lt;/playlist&gt;
    /// </code>
    /// </summary>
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
            this.SecondsToContinue = data.Element("seconds_to_continue").ToUInt16WithDefault(0);
            this.Playlist = data.Element("tracks")
                                .Elements("track")
                                .Select(el => new XmlMusicResource(el))
                                .ToArray();
        }

        public enum PlayMode
        {
            /// <summary>
            /// The tracks one after another, then again from the first.
            /// </summary>
            Sequental,

            /// <summary>
            /// The current track is looped.
            /// </summary>
            RepeatOne,

            /// <summary>
            /// A random track after each one.
            /// </summary>
            Random,

            /// <summary>
            /// The track is played once, then the music stops.
            /// </summary>
            PlayOnlyOnce
        }

        public enum PlaylistStartTrack
        {
            First,

            Random
        }

        /// <summary>
        /// When enabled, the playlist starts with the track stopped most recently (if it stopped less than <see cref="SecondsToContinue"/> ago).
        /// </summary>
        public bool IsContinueEnabled
        {
            get { return this.SecondsToContinue > 0; }
        }

        public override string ToString()
        {
            return this.ID;
        }
    }
}
