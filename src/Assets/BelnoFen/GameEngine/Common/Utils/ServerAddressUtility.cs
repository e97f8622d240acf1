/*
 * Splits "host:port" strings, falling back to a default port, and normalizes them by leaving out
 * the port when it equals that default.
 */
namespace Assets.BelnoFen.GameEngine.Common.Utils
{
    using System;

    public static class ServerAddressUtility
    {
        /// <summary>
        /// Public and mutable; changing it also changes which port NormalizeAddress omits.
        /// </summary>
        public static ushort DefaultGameServerPort = 5000;

        public static string NormalizeAddress(string address)
        {
            var addressString = ParseAddress(address, out var port);
            // E.g. "host:5000" becomes "host", while "host:7000" stays "host:7000".
            return port == DefaultGameServerPort
                       ? addressString
                       : addressString + ":" + port;
        }

        public static string ParseAddress(string hostAndPort, out ushort port)
        {
            // Empty parts are dropped, so input that is empty or only colons leaves no parts, and
            // indexing [0] throws. Parts beyond the second are ignored, and a port that does not
            // parse as ushort, e.g. "70000", falls back to the default.
            var splitted = hostAndPort.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            var host = splitted[0];

            if ((splitted.Length < 2) || !ushort.TryParse(splitted[1], out port))
            {
                port = DefaultGameServerPort;
            }

            return host;
        }
    }
}
