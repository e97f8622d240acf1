using Assets.BelnoFen.GameEngine.Common.Logging;
using Rewired;
using System.IO;
using System.Linq;
using System.Text;
using Assets.BelnoFen.GameEngine.Common;
using UnityEngine;

namespace Assets.BelnoFen.Scripts.UI.GamepadRemapMenu
{
    public class GamepadWatcher : MonoBehaviour
    {
        public static void LoadControllersMap()
        {
            string xmlMapString = string.Empty;
            if (File.Exists(GamepadRebinder.MapFilePath))
            {
                xmlMapString = Encoding.Unicode.GetString(File.ReadAllBytes(GamepadRebinder.MapFilePath));
            }

            if (xmlMapString.Length == 0)
            {
                Global.Logger.Write("Cannot load controller map: no controller map found", LogSeverity.Trace);
                return;
            }

            Player player = ReInput.players.GetPlayer("Player0");
            Joystick joystick = player.controllers.Joysticks.FirstOrDefault();

            if (joystick == null)
            {
                Global.Logger.Write("Cannot load controller map: no gamepad connected", LogSeverity.Trace);
                return;
            }

            player.controllers.maps.ClearMaps(ControllerType.Joystick, true);
            player.controllers.maps.AddMapFromXml(ControllerType.Joystick, joystick.id, xmlMapString);

            Global.Logger.Write("Gamepad control map loaded", LogSeverity.Trace);
        }

        private void JoystickConnected(ControllerStatusChangedEventArgs args)
        {
            Global.Logger.Write("Gamepad detected", LogSeverity.Trace);
            LoadControllersMap();
        }

        private void OnDisable()
        {
            ReInput.ControllerConnectedEvent -= this.JoystickConnected;
        }

        private void OnEnable()
        {
            ReInput.ControllerConnectedEvent += this.JoystickConnected;
        }

        private void Start()
        {
            LoadControllersMap();
        }
    }
}
