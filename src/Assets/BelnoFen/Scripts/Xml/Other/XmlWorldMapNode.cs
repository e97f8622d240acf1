using System;
using System.Linq;
using Assets.BelnoFen.GameEngine.Common.Xml;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Primitives;

namespace Assets.BelnoFen.Scripts.Xml.Other
{
    /// <summary>
    /// A node of the world map, a level to play:
    /// <code>
    /// &lt;node&gt;
    ///   &lt;id&gt;101&lt;/id&gt;
    ///   &lt;scene&gt;Level1&lt;/scene&gt;
    ///   &lt;position&gt;&lt;x&gt;100&lt;/x&gt;&lt;y&gt;200&lt;/y&gt;&lt;/position&gt;
    ///   &lt;next&gt;102;103&lt;/next&gt;
    /// &lt;/node&gt;
    /// </code>
    /// </summary>
    public sealed class XmlWorldMapNode
    {
        public readonly ushort Id;

        /// <summary>
        /// The nodes opened when this node's level is finished.
        /// </summary>
        public readonly ushort[] NextNodesIds;

        /// <summary>
        /// Position of the node on the map panel.
        /// </summary>
        public readonly XmlVector2 Position;

        /// <summary>
        /// Name of the level scene the node leads to.
        /// </summary>
        public readonly string SceneId;

        public XmlWorldMapNode(XElementWrapper xEl)
        {
            this.Id = xEl.Element("id").ToUInt16();
            this.SceneId = xEl.Element("scene").Value.Trim();
            this.Position = new XmlVector2(xEl.Element("position"));

            this.NextNodesIds = xEl.Element("next")
                                   .ToStringWithDefault(string.Empty)
                                   .Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                                   .Select(ushort.Parse)
                                   .ToArray();
        }
    }
}
