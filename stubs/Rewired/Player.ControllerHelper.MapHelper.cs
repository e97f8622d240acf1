// Stand-in for Rewired.Player.ControllerHelper.MapHelper (the Rewired input plug-in), written for this project; not Rewired's code.
// The controller maps of a player: listed, cleared by controller type, added from saved XML.
using System.Collections.Generic;

namespace Rewired
{
    public sealed partial class Player
    {
        public sealed partial class ControllerHelper
        {
            public sealed class MapHelper
            {
                private readonly ControllerHelper controllers;

                private readonly List<ControllerMap> maps = new List<ControllerMap>();

                internal MapHelper(ControllerHelper controllers)
                {
                    this.controllers = controllers;
                }

                public IEnumerable<ControllerMap> GetAllMaps()
                {
                    return this.maps.ToArray();
                }

                /// <summary>
                /// Removes the maps of every controller of the type. Every map of this stand-in can be assigned by the
                /// user, so userAssignableOnly changes nothing.
                /// </summary>
                public void ClearMaps(ControllerType controllerType, bool userAssignableOnly)
                {
                    this.maps.RemoveAll(m => m.controllerType == controllerType);
                }

                /// <summary>
                /// Adds a map read from XML (as written by ControllerMap.ToXmlString) for a controller of the player;
                /// false when the player has no such controller or the text is not a map.
                /// </summary>
                public bool AddMapFromXml(ControllerType controllerType, int controllerId, string xmlString)
                {
                    var controller = this.controllers.GetController(controllerType, controllerId);
                    if (controller == null || string.IsNullOrEmpty(xmlString))
                    {
                        return false;
                    }

                    var map = ControllerMap.FromXmlString(xmlString, controllerType, controller);
                    if (map == null)
                    {
                        return false;
                    }

                    this.maps.Add(map);
                    return true;
                }

                internal void AddMap(ControllerMap map)
                {
                    this.maps.Add(map);
                }

                internal void RemoveMapsOf(Controller controller)
                {
                    this.maps.RemoveAll(m => m.Controller == controller);
                }
            }
        }
    }
}
