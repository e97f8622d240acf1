using System;
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;

namespace Assets.BelnoFen.Scripts.Xml.Music
{
    /// <summary>
    /// The music playlists by id (the ids are the names of the game's music ids, case-insensitive).
    /// </summary>
    public class XmlMusic
    {
        public XmlMusic(IDictionary<string, XmlPlaylist> playlists)
        {
            this.Playlists = new Dictionary<string, XmlPlaylist>(playlists, StringComparer.OrdinalIgnoreCase);
        }

        public IDictionary<string, XmlPlaylist> Playlists { get; }

        /// <summary>
        /// Gets the playlist by its id, or null if there is none.
        /// </summary>
        public XmlPlaylist FindPlaylist(string id)
        {
            return id != null && this.Playlists.TryGetValue(id, out var playlist)
                       ? playlist
                       : null;
        }
    }
}
