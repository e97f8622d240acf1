// Stand-in for Rewired.ControllerMap (the Rewired input plug-in), written for this project; not Rewired's code.
// The bindings of one controller for a player: a list of action element maps the game reads, clears, creates, and saves
// to / loads from XML (this stand-in's own XML form).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Rewired
{
    public sealed class ControllerMap
    {
        private const string RootElementName = "ControllerMap";

        private const string ElementMapElementName = "ActionElementMap";

        private readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();

        internal ControllerMap(ControllerType controllerType, Controller controller)
        {
            this.controllerType = controllerType;
            this.Controller = controller;
        }

        internal ControllerType controllerType { get; private set; }

        public IEnumerable<ActionElementMap> AllMaps
        {
            get { return this.elementMaps.ToArray(); }
        }

        /// <summary>The controller the map belongs to (none for the default map that ReInput.mapping holds).</summary>
        internal Controller Controller { get; private set; }

        public void ClearElementMaps()
        {
            this.elementMaps.Clear();
        }

        /// <summary>Binds an element of the controller to an action; false when the controller has no such element.</summary>
        public bool CreateElementMap(
            int actionId,
            Pole axisContribution,
            int elementIdentifierId,
            ControllerElementType elementType,
            AxisRange axisRange,
            bool invert)
        {
            if (this.Controller != null)
            {
                var identifier = this.Controller.GetElementIdentifierById(elementIdentifierId);
                if (identifier == null || identifier.elementType != elementType)
                {
                    return false;
                }
            }

            this.elementMaps.Add(
                new ActionElementMap(this, actionId, axisContribution, elementIdentifierId, elementType, axisRange, invert));
            return true;
        }

        public string ToXmlString()
        {
            var root = new XElement(
                RootElementName,
                new XAttribute("controllerType", this.controllerType),
                this.elementMaps.Select(
                    m => new XElement(
                        ElementMapElementName,
                        new XAttribute("actionId", m.actionId),
                        new XAttribute("elementType", m.ElementType),
                        new XAttribute("elementIdentifierId", m.ElementIdentifierId),
                        new XAttribute("axisRange", m.AxisRange),
                        new XAttribute("axisContribution", m.AxisContribution),
                        new XAttribute("invert", m.Invert))));
            return root.ToString();
        }

        /// <summary>A map for the controller with the bindings of another (the default map given to a new joystick).</summary>
        internal ControllerMap CopyFor(Controller controller)
        {
            var copy = new ControllerMap(this.controllerType, controller);
            foreach (var map in this.elementMaps)
            {
                copy.CreateElementMap(
                    map.actionId,
                    map.AxisContribution,
                    map.ElementIdentifierId,
                    map.ElementType,
                    map.AxisRange,
                    map.Invert);
            }

            return copy;
        }

        /// <summary>Reads a map written by ToXmlString for the controller; null when the text is not such a map.</summary>
        internal static ControllerMap FromXmlString(string xmlString, ControllerType controllerType, Controller controller)
        {
            try
            {
                var root = XElement.Parse(xmlString);
                if (root.Name.LocalName != RootElementName)
                {
                    return null;
                }

                var map = new ControllerMap(controllerType, controller);
                foreach (var element in root.Elements(ElementMapElementName))
                {
                    map.CreateElementMap(
                        (int)element.Attribute("actionId"),
                        ParseEnum<Pole>(element, "axisContribution"),
                        (int)element.Attribute("elementIdentifierId"),
                        ParseEnum<ControllerElementType>(element, "elementType"),
                        ParseEnum<AxisRange>(element, "axisRange"),
                        (bool?)element.Attribute("invert") ?? false);
                }

                return map;
            }
            catch (Exception ex) when (ex is XmlException || ex is FormatException || ex is ArgumentNullException)
            {
                return null;
            }
        }

        private static T ParseEnum<T>(XElement element, string attributeName)
            where T : struct
        {
            var attribute = element.Attribute(attributeName);
            return attribute != null && Enum.TryParse(attribute.Value, out T value) ? value : default(T);
        }
    }
}
