/*
 * Detects the host operating system once, in the static constructor, and exposes it through
 * OperatingSystem and the Is* flags built on it, plus a pointer-size check for a 64-bit process.
 * Detection runs in a fixed order: a backslash directory separator means Windows, then a libc
 * uname call that reports Darwin means Mac, then a Unix platform ID means Unix, and anything else
 * is Other. The Mac test must run before the Unix test because it accepts hosts whose platform ID
 * reads Unix.
 */
namespace Assets.BelnoFen.GameEngine.Common.Helpers
{
    using System;
    using System.Runtime.InteropServices;

    using OperatingSystem = Assets.BelnoFen.GameEngine.Common.Enums.OperatingSystem;

    public static class OSHelper
    {
        /// <summary>
        /// Set only by the static constructor, so every property below reads the same value for the
        /// life of the process.
        /// </summary>
        private static readonly OperatingSystem operatingSystem;

        static OSHelper()
        {
            if (System.IO.Path.DirectorySeparatorChar == '\\')
            {
                operatingSystem = OperatingSystem.Windows;
            }
            else if (IsRunningOnMac())
            {
                operatingSystem = OperatingSystem.Mac;
            }
            else if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                operatingSystem = OperatingSystem.Unix;
            }
            else
            {
                operatingSystem = OperatingSystem.Other;
            }
        }

        public static bool Is64Bit
        {
            get
            {
                // A pointer is 4 bytes in a 32-bit process; any other size counts as 64-bit.
                return IntPtr.Size != 4;
            }
        }

        public static bool IsMacOSX
        {
            get
            {
                return OperatingSystem == OperatingSystem.Mac;
            }
        }

        public static bool IsUnix
        {
            get
            {
                return OperatingSystem == OperatingSystem.Unix;
            }
        }

        public static bool IsUnixOrMacOSX
        {
            get
            {
                return OperatingSystem == OperatingSystem.Unix || OperatingSystem == OperatingSystem.Mac;
            }
        }

        public static bool IsWindows
        {
            get
            {
                return OperatingSystem == OperatingSystem.Windows;
            }
        }

        public static OperatingSystem OperatingSystem
        {
            get
            {
                return operatingSystem;
            }
        }

        [DllImport("libc")]
        private static extern int uname(IntPtr buf);

        private static bool IsRunningOnMac()
        {
            var platform = Environment.OSVersion.Platform;
            if (platform != PlatformID.MacOSX && platform != PlatformID.Unix)
            {
                return false;
            }

            var buffer = IntPtr.Zero;
            try
            {
                // uname fills a struct whose first field is the null-terminated system name, so
                // reading the buffer as an ANSI string yields just that name; 8192 bytes leaves
                // room for the whole struct.
                buffer = Marshal.AllocHGlobal(8192);
                if (uname(buffer) == 0)
                {
                    var result = Marshal.PtrToStringAnsi(buffer);
                    if (result == "Darwin")
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // ignore
            }
            finally
            {
                if (buffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            // Any failure ends here as false, including a missing libc or a non-zero uname result,
            // so the constructor falls through to the Unix check.
            return false;
        }
    }
}
