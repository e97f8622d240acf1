// Stand-in for Rewired.ReInput (the Rewired input plug-in), written for this project; not Rewired's code.
// The entry point of the input system: its players, controllers and actions, which the host or a test declares (as the
// Rewired input manager of the game's scene would), and the events sent when a joystick comes or goes.
using System;

namespace Rewired
{
    public static partial class ReInput
    {
        private static readonly PlayerHelper PlayersHelper = new PlayerHelper();

        private static readonly ControllerHelper ControllersHelper = new ControllerHelper();

        private static readonly MappingHelper MappingHelperInstance = new MappingHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;

        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        /// <summary>Whether the input system has started (<see cref="Initialize"/>).</summary>
        public static bool isReady { get; private set; }

        public static PlayerHelper players
        {
            get { return PlayersHelper; }
        }

        public static ControllerHelper controllers
        {
            get { return ControllersHelper; }
        }

        public static MappingHelper mapping
        {
            get { return MappingHelperInstance; }
        }

        /// <summary>Starts the input system, once its players and actions are declared (host or test).</summary>
        public static void Initialize()
        {
            isReady = true;
        }

        internal static void OnControllerConnected(Controller controller)
        {
            ControllerConnectedEvent?.Invoke(
                new ControllerStatusChangedEventArgs());
        }

        internal static void OnControllerDisconnected(Controller controller)
        {
            ControllerDisconnectedEvent?.Invoke(
                new ControllerStatusChangedEventArgs());
        }
    }
}
