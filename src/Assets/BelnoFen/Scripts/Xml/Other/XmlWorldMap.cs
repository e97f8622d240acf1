/*
 * Parses a world map definition: each node element under data/nodes becomes an XmlWorldMapNode, in
 * document order.
 */
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;

namespace Assets.BelnoFen.Scripts.Xml.Other
{
    public sealed class XmlWorldMap : BaseXmlObject
    {
        public readonly XmlWorldMapNode[] Nodes;

        public XmlWorldMap(XElementWrapper xEl)
            : base(xEl)
        {
            // A node that fails to parse throws out of this constructor, so the whole map fails.
            this.Nodes = xEl.Element("data")
                            .Element("nodes")
                            .Elements("node")
                            .Select(el => new XmlWorldMapNode(el))
                            .ToArray();
        }
    }
}
