/*
 * Reads one world map node: a numeric id, a scene id, a position and the ids of the nodes it links
 * to.
 */
using System;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Primitives;

namespace Assets.BelnoFen.Scripts.Xml.Other
{
    public sealed class XmlWorldMapNode
    {
        public readonly ushort Id;

        public readonly ushort[] NextNodesIds;

        public readonly XmlVector2 Position;

        public readonly string SceneId;

        public XmlWorldMapNode(XElementWrapper xEl)
        {
            this.Id = xEl.Element("id").ToUInt16();
            this.SceneId = xEl.Element("scene").Value.Trim();
            this.Position = new XmlVector2(xEl.Element("position"));

            // The ids may be separated by semicolons, commas or spaces, and runs of separators are
            // ignored, so "2; 3,4" gives 2, 3 and 4. A missing element gives no links, while a
            // non-numeric entry throws from ushort.Parse.
            this.NextNodesIds = xEl.Element("next")
                                   .ToStringWithDefault(string.Empty)
                                   .Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                                   .Select(ushort.Parse)
                                   .ToArray();
        }
    }
}
