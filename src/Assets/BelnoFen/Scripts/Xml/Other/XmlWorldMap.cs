using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects;

namespace Assets.BelnoFen.Scripts.Xml.Other
{
    /// <summary>
    /// The world map: its nodes in play order (the first is where a new game starts, the last is the final level).
    /// <code>
    /// &lt;world_map&gt;
    ///   &lt;header&gt;&lt;id&gt;world_map&lt;/id&gt;&lt;/header&gt;
    ///   &lt;data&gt;&lt;nodes&gt;&lt;node&gt;...&lt;/node&gt;&lt;/nodes&gt;&lt;/data&gt;
    /// &lt;/world_map&gt;
    /// </code>
    /// </summary>
    public sealed class XmlWorldMap : BaseXmlObject
    {
        public readonly XmlWorldMapNode[] Nodes;

        public XmlWorldMap(XElementWrapper xEl)
            : base(xEl)
        {
            this.Nodes = xEl.Element("data")
                            .Element("nodes")
                            .Elements("node")
                            .Select(el => new XmlWorldMapNode(el))
                            .ToArray();
        }
    }
}
