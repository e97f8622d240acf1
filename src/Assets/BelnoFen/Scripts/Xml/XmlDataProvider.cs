/*
 * Builds the game's sound, music and world map data from the shared XML files. ReloadData runs the
 * three parsers in order into shared error and warning lists and stores the results in its
 * properties. It returns every parsed object as one list. The constructor triggers a reload
 * through the base, so the properties are filled once construction ends.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
using Assets.BelnoFen.Scripts.Xml.Music;
using Assets.BelnoFen.Scripts.Xml.Other;
using Assets.BelnoFen.Scripts.Xml.Parsing;
using Assets.BelnoFen.Scripts.Xml.Sounds;

namespace Assets.BelnoFen.Scripts.Xml
{
    public class XmlDataProvider : BaseXmlDataProvider
    {
        public XmlDataProvider(XmlFilesProvider xmlFilesProvider)
            : base(xmlFilesProvider)
        {
            this.Reload();
        }

        /// <summary>
        /// Set from outside; DinocideMusicManager treats null as data not yet loaded.
        /// </summary>
        public static XmlDataProvider Instance { get; set; }

        public XmlMusic XmlMusic { get; private set; }

        public XmlOther XmlOther { get; private set; }

        public XmlSounds XmlSounds { get; private set; }

        protected override List<BaseXmlObject> ReloadData(out IList<string> err, out IList<string> warns)
        {
            var errors = new List<string>();
            var warnings = new List<string>();
            // The out parameters point to the same lists the parsers fill, so messages added below
            // reach the caller.
            err = errors;
            warns = warnings;

            var soundsLists = new XmlSoundsListParser(this).Parse(this.xmlFilesProvider, errors, warnings);
            var playlists = new XmlPlaylistParser(this).Parse(this.xmlFilesProvider, errors, warnings);
            var worldMaps = new XmlWorldMapParser(this).Parse(this.xmlFilesProvider, errors, warnings);

            this.XmlSounds = new XmlSounds(soundsLists.Values);
            this.XmlMusic = new XmlMusic(playlists);
            // Takes one world map from the parsed set; with none, XmlOther holds null.
            this.XmlOther = new XmlOther(worldMaps.Values.FirstOrDefault());

            return soundsLists.Values.Cast<BaseXmlObject>()
                              .Concat(playlists.Values)
                              .Concat(worldMaps.Values)
                              .ToList();
        }
    }
}
