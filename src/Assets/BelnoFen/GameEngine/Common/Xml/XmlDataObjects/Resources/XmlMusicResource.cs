/*
 * Treats a music element's text as a file path, trimmed and resolved by the base class.
 */
namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources
{
    public class XmlMusicResource : BaseXmlFileResource
    {
        public XmlMusicResource(XElementWrapper xEl)
            : base(xEl.Value)
        {
        }
    }
}
