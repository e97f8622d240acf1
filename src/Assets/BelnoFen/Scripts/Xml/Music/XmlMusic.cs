/*
 * Holds playlists by id in a case-insensitive copy of the given dictionary, so a lookup of
 * "worldmap" finds "WorldMap". FindPlaylist returns null for a null or unknown id.
 */
using System;
using System.Collections.Generic;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;

namespace Assets.BelnoFen.Scripts.Xml.Music
{
    public class XmlMusic
    {
        public XmlMusic(IDictionary<string, XmlPlaylist> playlists)
        {
            this.Playlists = new Dictionary<string, XmlPlaylist>(playlists, StringComparer.OrdinalIgnoreCase);
        }

        public IDictionary<string, XmlPlaylist> Playlists { get; }

        public XmlPlaylist FindPlaylist(string id)
        {
            return id != null && this.Playlists.TryGetValue(id, out var playlist)
                       ? playlist
                       : null;
        }
    }
}
