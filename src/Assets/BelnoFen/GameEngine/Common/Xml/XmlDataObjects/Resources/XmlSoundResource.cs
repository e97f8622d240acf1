namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources
{
    /// <summary>
    /// A sound file (Ogg Vorbis) of the virtual file system.
    /// </summary>
    public class XmlSoundResource : BaseXmlFileResource
    {
        public XmlSoundResource(XElementWrapper xEl)
            : base(xEl.Value)
        {
        }
    }
}
