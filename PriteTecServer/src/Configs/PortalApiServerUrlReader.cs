/*
 * Reads the portal URL from the MPortalURL value under a fixed HKLM key and returns only its host
 * name, which PortalClientFactory uses to address the portal. The registry view follows the
 * operating system's bitness, so a 32-bit process on 64-bit Windows still reads the 64-bit hive.
 */
using PriteTec.Common;
using NLog;
using System;
using Microsoft.Win32;

namespace PriteTec.Server.Configs
{
    public class PortalApiServerUrlReader
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static string KEY_PATH = @"SOFTWARE\GarroVia\vSpace Manager Software";


        public static string GetPortalHost()
        {
            try
            {
                using (var key = GetRegistryKey(KEY_PATH))
                {
                    // A missing key gives null, while a missing value or an unparsable URL throws
                    // and ends in the catch with an empty string, so callers can get two different
                    // empty results.
                    if( key != null ) {

                        // Only Host is kept; the scheme, port and path of the stored URL are
                        // dropped.
                        return new Uri(key.GetValue("MPortalURL").ToString()).Host;

                    }
                    else {
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
              NcLogger.Error(logger, e.StackTrace);
              return string.Empty;
            }
        }
 
        private static RegistryKey GetRegistryKey(string keyPath)
        {
            RegistryView view = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;            
            var rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);

            // An empty path returns the hive root itself; otherwise OpenSubKey gives null when the
            // subkey does not exist.
            if( !string.IsNullOrEmpty( keyPath ) ) {
                return rkey.OpenSubKey(keyPath);
            } else
            {
                return rkey;
            }
        }        
    }
}
