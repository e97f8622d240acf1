/*
 * Holds two global, settable client thread helper references, Current and Static, both null until
 * assigned.
 */
using Assets.BelnoFen.GameEngine.Common.Threading;

namespace Assets.BelnoFen.GameEngine.Common
{
    public static class ClientThreading
    {
        public static IClientThreadHelper Current { get; set; }

        public static IClientThreadHelper Static { get; set; }
    }
}
