/*
 * Reads string values from one fixed key under HKEY_LOCAL_MACHINE. A missing key yields null,
 * while a missing value or any exception is logged and yields an empty string.
 */
using System;
using NLog;
using PriteTec.Common;
using Microsoft.Win32;

namespace PriteTec.Agent.Logic.Config
{
    class RegistryValueReader
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private static string KEY_PATH = @"SYSTEM\CurrentControlSet\Control\Multiuser\";

        public static string GetValue(string key)
        {
            try
            {
                using (RegistryKey rKey = GetRegistryKey(KEY_PATH))
                {
                    if (null != rKey)
                    {
                        return rKey.GetValue(key).ToString();
                    }
                }
                
                return null;
            }
            catch (Exception e)
            {
                NcLogger.Error(logger, e.StackTrace);
            }

            return string.Empty;
        }

        static RegistryKey GetRegistryKey(string keyPath)
        {
            // Choosing the 64-bit view on a 64-bit OS keeps a 32-bit process from being redirected
            // to the WOW6432Node copy of the key.
            RegistryKey hk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            
            return string.IsNullOrEmpty(keyPath)
                       ? hk
                       : hk.OpenSubKey(keyPath);
        }
    }
}
