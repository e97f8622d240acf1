namespace Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources
{
    /// <summary>
    /// A music track file (Ogg Vorbis) of the virtual file system.
    /// </summary>
    public class XmlMusicResource : BaseXmlFileResource
    {
        public XmlMusicResource(XElementWrapper xEl)
            : base(xEl.Value)
        {
        }
    }
}
