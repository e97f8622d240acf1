/*
 * Plugs playlists into the generic BaseXmlParser by giving it the provider, the music data folder
 * from VirtualDataPaths, and a factory that builds an XmlPlaylist from each wrapped element.
 */
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;
using Assets.BelnoFen.Scripts.Helpers;

namespace Assets.BelnoFen.Scripts.Xml.Parsing
{
    public class XmlPlaylistParser : BaseXmlParser<XmlPlaylist, XmlDataProvider>
    {
        public XmlPlaylistParser(XmlDataProvider provider)
            : base(provider)
        {
        }

        protected override string DataFolder
        {
            get { return VirtualDataPaths.MusicPath; }
        }

        protected override XmlPlaylist ParseXml(XElementWrapper el)
        {
            return new XmlPlaylist(el);
        }

        /// <summary>
        /// Adds no check of its own and answers null for every object.
        /// </summary>
        protected override bool? SpecialFieldValidate(object obj)
        {
            return null;
        }
    }
}
