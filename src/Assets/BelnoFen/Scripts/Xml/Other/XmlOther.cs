/*
 * Groups the world map data, which XmlDataProvider may pass in as null.
 */
namespace Assets.BelnoFen.Scripts.Xml.Other
{
    public class XmlOther
    {
        public XmlOther(XmlWorldMap worldMap)
        {
            this.WorldMap = worldMap;
        }

        public XmlWorldMap WorldMap { get; }
    }
}
