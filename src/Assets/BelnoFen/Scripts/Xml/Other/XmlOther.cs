namespace Assets.BelnoFen.Scripts.Xml.Other
{
    /// <summary>
    /// Game data of the "other" folder.
    /// </summary>
    public class XmlOther
    {
        public XmlOther(XmlWorldMap worldMap)
        {
            this.WorldMap = worldMap;
        }

        public XmlWorldMap WorldMap { get; }
    }
}
