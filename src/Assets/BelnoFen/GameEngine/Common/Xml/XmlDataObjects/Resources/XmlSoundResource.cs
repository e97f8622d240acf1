/*
 * Treats a sound element's text as a file path, trimmed and resolved by the base class.
 */
namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources
{
    public class XmlSoundResource : BaseXmlFileResource
    {
        public XmlSoundResource(XElementWrapper xEl)
            : base(xEl.Value)
        {
        }
    }
}
