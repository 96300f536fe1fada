/*
 * Shared static helpers for the WPF views. They register dependency properties, walk the visual
 * tree up or down to find an element of a given type, and turn operation result codes and uptimes
 * into display text. They also read and write string values under HKEY_LOCAL_MACHINE, and
 * translate between navigation page types and left menu ids in both directions. The console
 * launcher uses the same registry pattern to find its executable path and reports problems through
 * warning dialogs instead of exceptions.
 */
using Microsoft.Win32;
using static TeldaLio.Utilites.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using vSpaceConsoleCore;
using NavigationFactory = TeldaLio.Navigation.NavigationFactory;

namespace TeldaLio
{
    public static class Utils
    {
        #region Public Methods
        /// <summary>
        /// The property type comes from T, so the default must be of that type; callers that pass 0
        /// get an int property. The metadata holds only the default value, with no change callback
        /// or coercion.
        /// </summary>
        public static DependencyProperty RegisterDependencyProperty<T>(string name, Type ownerType, T defaultValue = default(T))
        {
            return DependencyProperty.Register(
                name,
                typeof(T),
                ownerType,
                new FrameworkPropertyMetadata(defaultValue)
                );
        }

        /// <summary>
        /// Finds a Parent of a given item on the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <param name="child">A direct or indirect child of the
        /// queried item.</param>
        /// <returns>The first parent item that matches the submitted
        /// type parameter. If not matching item can be found, a null
        /// reference is being returned.</returns>
        public static T FindParent<T>(DependencyObject child) where T:DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
      
      //we've reached the end of the tree
            if (parentObject == null) return null;
      
      //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            
            // Each call climbs one ancestor, so the nearest match wins. The starting child itself
            // is never tested.
            if (parent != null)
                return parent;
            else
                return FindParent<T>(parentObject);
        }

        /// <summary>
        /// Searches depth-first, checking a child before its descendants and finishing one child's
        /// whole subtree before moving to the next child. The starting object itself is not tested,
        /// and null comes back when nothing matches.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);

                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// An empty path from a missing registry key or value fails File.Exists, which leads to the
        /// "not found" warning.
        /// </summary>
        public static void LaunchVSpaceManagerConsole()
        {
            String vSpaceManagerPath = GetvSpaceManagerPath();

            if (File.Exists(vSpaceManagerPath))
            {
                Process VSpaceManagerProcess = new Process();
                VSpaceManagerProcess.StartInfo.FileName = vSpaceManagerPath;

                // Process.Start returns false when no new process was started, and that case gets
                // its own warning.
                if (!VSpaceManagerProcess.Start())
                    Views.Dialogs.WarningDialogView.ShowWarningDialog("Failed to run vSpaceManager.exe.", "");
            }
            else
            {
                Views.Dialogs.WarningDialogView.ShowWarningDialog("vSpaceManager.exe was not found.", "");
            }
        }

        /// <summary>
        /// OK and COMPLETE share one text. The NONE and FIRMWARE_UNEXPECTED texts also serve as
        /// prefixes for codes that have no entry of their own.
        /// </summary>
        static private Dictionary<OperationResult, string> G_ResultMessages = new Dictionary<OperationResult, string>()
        {
            { OperationResult.OPERATION_RESULT_COMPLETE, "Function completed successfully" },
            { OperationResult.OPERATION_RESULT_DEVICE_IS_NOT_FOUND, "Device is not found" },
            { OperationResult.OPERATION_RESULT_RECEIVE_TIMEOUT_EXPIRED, "UDP error or data receive timeout expired" },
            { OperationResult.OPERATION_RESULT_API_IS_NOT_INITIALIZED, "The API is not initialized" },
            { OperationResult.OPERATION_RESULT_SERVER_GROUPS_ARE_NOT_APPLIED, "Cannot push device server groups" },
            { OperationResult.OPERATION_RESULT_EMPTY_OR_INVALID_NAME, "Empty or longer than 63 characters device name" },
            { OperationResult.OPERATION_RESULT_SERVER_GROUPS_ARE_NOT_EXIST, "Empty or not existing server group" },
            { OperationResult.OPERATION_RESULT_EMPTY_OR_INVALID_USER_NAME, "Empty or invalid user name" },
            { OperationResult.OPERATION_RESULT_EMPTY_IP_ADDRESS, "Empty static IP address" },
            { OperationResult.OPERATION_RESULT_EMPTY_GATEWAY_IP_ADDRESS, "Empty Gateway IP address" },
            { OperationResult.OPERATION_RESULT_EMPTY_DNS1_IP_ADDRESS, "Empty DNS1 IP address" },
            { OperationResult.OPERATION_RESULT_EMPTY_DNS2_IP_ADDRESS, "Empty DNS2 IP address" },
            { OperationResult.OPERATION_RESULT_EMPTY_OR_INVALID_PASSWORD, "Empty or invalid device password" },
            { OperationResult.OPERATION_RESULT_INVALID_FTP_URL, "Invalid FTP URL" },
            { OperationResult.OPERATION_RESULT_INVALID_IDLE_TIMEOUT, "Invalid idle timeout" },
            { OperationResult.OPERATION_RESULT_INVALID_SERVER_GROUP_NAME, "Server group name can contain from 1 to 64 alpha-numeric and underscore ('_') characters" },
            { OperationResult.OPERATION_RESULT_DUPLICATE_SERVER_GROUP_NAME, "Server groups contain duplicate group names" },
            { OperationResult.OPERATION_RESULT_INVALID_SERVER_NAME, "Server name can contain from 1 to 64 printable characters" },
            { OperationResult.OPERATION_RESULT_MISMATCHED_MODEL_NAME, "Profile and device must be same model" },
            { OperationResult.OPERATION_RESULT_FIRMWARE_UNEXPECTED, "Unexpected firmware error." },
            { OperationResult.OPERATION_RESULT_FIRMWARE_DEVICE_IS_BUSY, "Changing device configuration is not possible while the device has an active user session. Please try again later." },
            { OperationResult.OPERATION_RESULT_FIRMWARE_ERROR, "Firmware error" },
            { OperationResult.OPERATION_RESULT_INVALID_RECEIVE_DATA, "Invalid data received from firmware" },
            { OperationResult.OPERATION_RESULT_INVALID_ARG_VALUE, "Invalid argument value" },
            { OperationResult.OPERATION_RESULT_OUT_OF_MEMORY, "Out of memory" },
            { OperationResult.OPERATION_RESULT_OK, "Function completed successfully" },
            { OperationResult.OPERATION_RESULT_WRONG_CONFIG_DATA_FORMAT_OLD_SAVED, "Old configuration data format required" },
            { OperationResult.OPERATION_RESULT_WRONG_CONFIG_DATA_FORMAT_NEW_SAVED, "New configuration data format required" },
            { OperationResult.OPERATION_RESULT_EMPTY_OR_NULL_TIMEOUT, "Timeout required" },
            { OperationResult.OPERATION_RESULT_NONE, "No result yet" },
        };

        /// <summary>
        /// Resolves a code in three steps: an exact table entry, then the firmware range, then the
        /// "No result yet" fallback. The range test compares underlying enum values, so it depends
        /// on their declared order. Both ends of the range have their own entries, so only codes
        /// strictly between them with no entry reach the second branch. That branch produces
        /// "Unexpected firmware error.(X)", where X is the enum name if defined or else its number.
        /// </summary>
        public static string OperationResultCodeToString(OperationResult Result)
        {
            if (G_ResultMessages.ContainsKey(Result))
            {
                return G_ResultMessages[Result];
            }
            else if (Result >= OperationResult.OPERATION_RESULT_FIRMWARE_UNEXPECTED
                && Result <= OperationResult.OPERATION_RESULT_FIRMWARE_ERROR)
            {
                return G_ResultMessages[OperationResult.OPERATION_RESULT_FIRMWARE_UNEXPECTED] +
                    String.Format("({0})", Result);
            }
            else
            {
                return G_ResultMessages[OperationResult.OPERATION_RESULT_NONE] +
                   String.Format("({0})", Result);
            }
        }

        /// <summary>
        /// The argument is in seconds, and only the two largest units are shown. For example, 90061
        /// gives "1d 1h 1m", 3725 gives "1h 2m" and 125 gives "2m 5s". Negative values fall through
        /// to the last branch, so -5 gives "-5s".
        /// </summary>
        public static string UptimeToString(int time)
        {
            if (time >= 86400)
                return String.Format("{0}d {1}h {2}m", time / 86400, (time % 86400) / 3600, ((time % 86400) % 3600) / 60);
            else if (time >= 3600)
                return String.Format("{0}h {1}m", time / 3600, (time % 3600) / 60);
            else if (time >= 60)
                return String.Format("{0}m {1}s", time / 60, time % 60);
            else
                return String.Format("{0}s", time);
        }

        /// <summary>
        /// Reads only from HKEY_LOCAL_MACHINE. A failure to open the key is swallowed, and it, a
        /// missing key and a missing value all return an empty string. Non-string values come back
        /// through ToString; for example, a DWORD returns its decimal digits.
        /// </summary>
        public static string GetRegistryValue(String path, String keyname)
        {
            string value = string.Empty;

            RegistryKey rKey = null;
            try
            {
                rKey = Registry.LocalMachine.OpenSubKey(path);
            }
            catch { }

            if (rKey != null)
            {
                value = rKey.GetValue(keyname, string.Empty).ToString();
                rKey.Close();
            }

            return value;
        }

        public static void WriteRegistryValue(String path, String keyname, String value)
        {
            RegistryKey rKey = null;
            try
            {
                // Opens the key writable. If opening fails or the key does not exist, nothing is
                // written and nothing is reported, because the subkey is never created here.
                rKey = Registry.LocalMachine.OpenSubKey(path, true);
            }
            catch { }

            if (rKey != null)
            {
                // Passing a string value stores it as a string-typed registry value.
                rKey.SetValue(keyname, value);
                rKey.Close();
            }
        }

        /// <summary>
        /// Inverse of ConvertDeviceMenuIdToPageType for the five mapped pages; any other page type
        /// yields Unknown.
        /// </summary>
        public static LeftDeviceMenuItemTypeAndUiState ConvertPageTypeToDeviceMenuId(this NavigationFactory.PageType pageType)
        {
            switch (pageType)
            {
                case NavigationFactory.PageType.AllDevices:
                    return LeftDeviceMenuItemTypeAndUiState.AllDevices;
                case NavigationFactory.PageType.LanDevices:
                    return LeftDeviceMenuItemTypeAndUiState.Lan;
                case NavigationFactory.PageType.Subnets:
                    return LeftDeviceMenuItemTypeAndUiState.Subnet;
                case NavigationFactory.PageType.Groups:
                    return LeftDeviceMenuItemTypeAndUiState.DevicesGroup;
                case NavigationFactory.PageType.Profile:
                    return LeftDeviceMenuItemTypeAndUiState.Profile;
                default:
                    return LeftDeviceMenuItemTypeAndUiState.Unknown;
            }
        }

        /// <summary>
        /// Inverse of ConvertPageTypeToDeviceMenuId for the five mapped ids; any other id yields
        /// PageType.Unknown.
        /// </summary>
        public static NavigationFactory.PageType ConvertDeviceMenuIdToPageType(this LeftDeviceMenuItemTypeAndUiState menuType)
        {
            switch (menuType)
            {
                case LeftDeviceMenuItemTypeAndUiState.AllDevices:
                    return NavigationFactory.PageType.AllDevices;
                case LeftDeviceMenuItemTypeAndUiState.Lan:
                    return NavigationFactory.PageType.LanDevices;
                case LeftDeviceMenuItemTypeAndUiState.Subnet:
                    return NavigationFactory.PageType.Subnets;
                case LeftDeviceMenuItemTypeAndUiState.DevicesGroup:
                    return NavigationFactory.PageType.Groups;
                case LeftDeviceMenuItemTypeAndUiState.Profile:
                    return NavigationFactory.PageType.Profile;
                default:
                    return NavigationFactory.PageType.Unknown;
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Reads the console path from a fixed Multiuser key. It returns an empty string when the
        /// key or the value is absent or unreadable, and the caller relies on File.Exists to reject
        /// that case.
        /// </summary>
        private static string GetvSpaceManagerPath()
        {
            string path = string.Empty;

            RegistryKey rKey = null;
            try
            {
                rKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Multiuser");
            }
            catch { }

            if (rKey != null)
            {
                string spath = rKey.GetValue("currentPathVspaceManager", string.Empty).ToString(); ;
                rKey.Close();

                if (!string.IsNullOrEmpty(spath))
                {
                    path = spath;
                }
            }

            return path;
        }

        #endregion Private Methods

    }

}
