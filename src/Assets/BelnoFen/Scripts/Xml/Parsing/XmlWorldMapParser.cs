using System.Collections.Generic;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.Scripts.Xml.Other;

namespace Assets.BelnoFen.Scripts.Xml.Parsing
{
    public class XmlWorldMapParser : BaseXmlParser<XmlWorldMap, XmlDataProvider>
    {
        public XmlWorldMapParser(XmlDataProvider provider)
            : base(provider)
        {
        }

        protected override string DataFolder
        {
            get { return "data/other/"; }
        }

        protected override XmlWorldMap ParseXml(XElementWrapper el)
        {
            var worldMap = new XmlWorldMap(el);
            if (worldMap.Nodes.Length == 0)
            {
                this.tempErrorsList.Add("World map has no nodes");
            }

            var ids = new HashSet<ushort>();
            foreach (var node in worldMap.Nodes)
            {
                if (!ids.Add(node.Id))
                {
                    this.tempErrorsList.Add($"Node id {node.Id} is used twice");
                }
            }

            foreach (var node in worldMap.Nodes)
            {
                foreach (var nextId in node.NextNodesIds.Where(id => !ids.Contains(id)))
                {
                    this.tempErrorsList.Add($"Node {node.Id} leads to unknown node {nextId}");
                }
            }

            return worldMap;
        }

        protected override bool? SpecialFieldValidate(object obj)
        {
            return null;
        }
    }
}
