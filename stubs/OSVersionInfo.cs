// Stand-in for the OS-name helper the program was built with on Windows: only the Name that
// BoundsUtilities reads, worked out from Environment.OSVersion.
using System;

namespace SyraTra
{
    static class OSVersionInfo
    {
        public static string Name
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;

                if (os.Platform != PlatformID.Win32NT)
                {
                    return os.Platform.ToString();
                }

                switch (os.Version.Major + "." + os.Version.Minor)
                {
                    case "5.1": return "Windows XP";
                    case "6.0": return "Windows Vista";
                    case "6.1": return "Windows 7";
                    case "6.2": return "Windows 8";
                    case "6.3": return "Windows 8.1";
                    case "10.0": return "Windows 10";
                    default: return "Windows NT " + os.Version;
                }
            }
        }
    }
}
