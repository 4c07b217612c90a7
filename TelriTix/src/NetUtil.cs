/*
 * Reads the .NET Framework 4.x Release value from the 32-bit view of the local machine registry.
 * That value is mapped either to a version label or to a check for 4.5.2 or newer.
 */
namespace TelriTix
{
    public static class NetUtil
    {
        public static bool IsNETVersionHigherThen452()
        {
            bool bRet = false;

            // 379893 is the same threshold that GetNETVersionFromRegistry maps to 4.5.2, so a
            // missing key, which reads as 0, gives false.
            if (GetNETVersionKeyFromRegistry() >= 379893)
            {
                bRet = true;
            }
 

            return bRet;
        }

        public static string GetNETVersionFromRegistry()
        {
            // Opens the registry key for the .NET Framework entry.
            int releaseKey = GetNETVersionKeyFromRegistry();

            // Thresholds are tested from the highest down, so the first match is the newest
            // version at or below the key. A key of 0, or anything under 378389, gives "-".
            if (releaseKey >= 528040)
                return "4.8 or later";
            if (releaseKey >= 461808)
                return "4.7.2";
            if (releaseKey >= 461308)
                return "4.7.1";
            if (releaseKey >= 460798)
                return "4.7";
            if (releaseKey >= 394802)
                return "4.6.2";
            if (releaseKey >= 394254)
                return "4.6.1";
            if (releaseKey >= 393295)
                return "4.6";
            if (releaseKey >= 379893)
                return "4.5.2";
            if (releaseKey >= 378675)
                return "4.5.1";
            if (releaseKey >= 378389)
                return "4.5";

            return "-";
        }
        public static int GetNETVersionKeyFromRegistry()
        {
            int releaseKey=0;
            using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    // The value is cast straight to int, so it must be stored as a DWORD. An
                    // absent key or value leaves the result at 0.
                    releaseKey = (int)ndpKey.GetValue("Release");
                 
                 
                }
            }
 

            return releaseKey;
        }

    }

}
