/*
 * Wraps either one stored device profile or one live device's settings. It holds a
 * DeviceConfiguration (cfg_) or a DeviceConfigurationRx (cfg_rx_) and copies selected fields into
 * flat properties for the views. Device IDs of 500 and above use the Rx configuration and lower
 * IDs use the other; the record constructor, Save and SaveAsNewProfile all branch on that same
 * test. The Save* and Set* methods only edit the held configuration object in memory, and nothing
 * reaches storage or hardware until Save, SaveAsNewProfile or Delete calls App.Core. Whether a
 * DeviceViewModel was supplied decides where Save goes: with one it pushes to the device by serial
 * number, and without one it updates the profile record by Id.
 */
using TeldaLio.Utilites;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.Devices;
using TeldaLio.ViewModels.Devices.Profile.Rx300;
using TeldaLio.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using vSpaceConsoleCore;

namespace TeldaLio.Models
{
    /// <summary>
    /// Provide intarface against core.DeviceConfiguration
    /// </summary>
    public class ProfileWrapper : IDeviceLeftMenuObject
    {
        #region Members
        /// <summary>
        /// Only one of cfg_ and cfg_rx_ is set on a given instance. The device constructors set the
        /// one matching their argument type, and the record constructor picks by DeviceId &gt;=
        /// 500. Methods in the Leaf/Loaricy region read cfg_ and those in the Rx region read
        /// cfg_rx_, so callers must stay in the region that matches the device.
        /// </summary>
        private DeviceConfiguration cfg_;
        private DeviceConfigurationRx cfg_rx_;

        public DeviceConfiguration Cfg { get { return cfg_; } }
        public DeviceConfigurationRx CfgRx { get { return cfg_rx_; } }
        /// <summary>
        /// Raised by SaveInformation and SaveGeneralInfo only when the name actually changes, after
        /// ProfileName and the configuration's name_ are updated, so handlers already see the new
        /// MenuLabel.
        /// </summary>
        public event EventHandler OnRenameEvent;

        public Rx300 Rx300 { get; set; }
        public DeviceViewModel DeviceViewModel { get; }

        /// <summary>
        /// Held as int but filled from a uint record ID in the record constructor; Save and Delete
        /// cast it back to uint for App.Core.
        /// </summary>
        public int Id { get; set; } //Id in device profiles t-table
        public string ProfileName { get; set; }
        public int ConfigVersion { get; set; }
        public string MenuLabel => ProfileName;

        //Leaf, Loarity devices
        public string ModelName { get; set; }             //Device model name
        public bool IsAutoconnectToGroup { get; set; }       //Automatically connect
        public string AutoConnectGroupName { get; set; }     //Group name to connect
        public bool IsAutoDiscoveredConnection { get; set; } //Device automatically discover visible servers
        public bool IsIpAddressOrHostname { get; set; }     //Allow user to manually enter IP address or hostname to connect
        public bool IsServerGroupList { get; set; }     //Allow user to manually select available group of servers
        public int SelectedResolutionIndex { get; set; } //Selected resolution index
        public int SleepIdleIndex { get; set; }      //Sleep if idle for minutes
        /// <summary>
        /// True only for the MX100 and M300 model IDs; it reads DeviceId on every call rather than
        /// keeping a stored flag.
        /// </summary>
        public bool IsDeviceModelM { get { return DeviceId == (uint)DevicesModels.MX100 || DeviceId == (uint)DevicesModels.M300; } }
        public bool IsUsbAudioRedirection { get; set; }  //Usb audio redirection
        public bool IsRequirePassword { get; set; }      //Require password to edit device settings
        public string DevicePassword { get; set; }        //Password to connect device control via console
        public bool IsAutomaticalyUpdate { get; set; }    //Automaticaly update
        public bool IsUpdateThroughLan { get; set; }     //Allow update through LAN after automatic check
        public bool IsUpdateThroughFtp { get; set; }    //Predefine FTP server
        public string FTPUrl { get; set; }          //FTP server url
        public string FTPUsername { get; set; }     //FTP server user name
        public string FTPPassword { get; set; }     //FTP server password
        public bool IsDHCPSettings { get; set; }      //Automatically (DHCP)
        /// <summary>
        /// These network fields hold the configuration's uint addresses cast to int. In the default
        /// unchecked context a value above int.MaxValue comes out negative, so 4294967295 becomes
        /// -1, while SaveNetworkOptions takes uint values again.
        /// </summary>
        public int NetworkIpAddress { get; set; }      //IP address
        public int NetworkSubnetMask { get; set; }     //Subnet mask
        public int NetworkGateway { get; set; }        //Gateway
        public int NetworkDns1 { get; set; }           //First local server DNS
        public int NetworkDns2 { get; set; }           //Second local server DNS

        //RX300
        public static Dictionary<uint, string> DeviceModelNames = new Dictionary<uint, string>() {
            { (uint)DevicesModels.L250, "L250" },
            { (uint)DevicesModels.L300, "L300" },
            { (uint)DevicesModels.L350, "L350" },
            { (uint)DevicesModels.M300, "M300" },
            { (uint)DevicesModels.MX100, "MX100" },
            { (uint)DevicesModels.RX300,"RX300" },
            { (uint)DevicesModels.LEAF400,"L400" },
        };
        /// <summary>
        /// Keys are minutes and 0 means never. The default idle_timeout_to_sleep_ of 20 set by both
        /// default factories matches the "20 minutes" entry.
        /// </summary>
        public static Dictionary<int,string> SleepIfIdleTimeouts = new Dictionary<int, string>() {
            { 3, "3 minutes" },
            { 5, "5 minutes" },
            { 10, "10 minutes" },
            { 20, "20 minutes" },
            { 30, "30 minutes" },
            { 45, "45 minutes" },
            { 60, "1 hour" },
            { 90, "1.5 hour" },
            { 120, "2 hours" },
            { 0, "Never" }
        };
        /// <summary>
        /// Chooses both the configuration type (500 and above go with cfg_rx_) and the model label.
        /// The Rx code also tests raw values 750, 800, 850 and 900, which appear nowhere in
        /// DeviceModelNames.
        /// </summary>
        public uint DeviceId { get; set; }   //Device id
        public bool IsEnableDualUserMode { get; set; }
        #endregion

        //Methods

        #region Public methods
        public static DeviceConfiguration CreateDefaultCfg(string Name, uint DeviceId)
        {
            // Seeds a new non-Rx profile. Fields not assigned here keep whatever
            // DeviceConfiguration's constructor gives them. The argument order (Name, DeviceId) is
            // the reverse of CreateDefaultCfgRx.
            DeviceConfiguration defCfg = new DeviceConfiguration();

            defCfg.name_ = Name;
            defCfg.show_auto_detected_servers_ = 1;
            defCfg.allow_manual_server_connections_ = 1;
            defCfg.connect_specified_group_ = 1;
            defCfg.auto_connect_group_name_ = "";
            defCfg.idle_timeout_to_sleep_ = 20;
            defCfg.password_ = "";
            // InitDeviceConfiguration reads 4 as LAN update, and SaveUpdateOptions writes 4 for
            // LAN, so a new profile starts on LAN updates.
            defCfg.update_method_ = 4;
            defCfg.ftp_url_ = "";
            defCfg.ftp_user_ = "";
            defCfg.ftp_password_ = "";
            defCfg.device_id_ = DeviceId;
            return defCfg;
        }

        public static DeviceConfigurationRx CreateDefaultCfgRx(uint DeviceId, string Name)
        {
            // Builds a complete Rx default in which every string is set, both automatic-login
            // slots are allocated with empty strings and the group list is empty.
            DeviceConfigurationRx Ret = new DeviceConfigurationRx();
            Ret.mode_ = "vspace";
            Ret.name_ = Name;
            Ret.password_enabled_ = false;
            Ret.password_hash_ = "";
            Ret.show_auto_detected_servers_ = true;
            Ret.allow_manual_server_connections_ = true;
            Ret.auto_connect_ = false;
            Ret.auto_connect_type_ = "group";
            Ret.auto_connect_group_ = "";
            Ret.auto_connect_server_address_ = "";
            Ret.auto_connect_server_name_ = "";
            Ret.enable_dual_user_mode_ = false;
            Ret.cache_selected_server_address_ = false;
            Ret.groups_ = new List<vSpaceServerGroupRx>();
            Ret.auto_login_ = new AutomaticLogin();
            Ret.auto_login_.domain_name_ = "";
            Ret.auto_login_.user_name_ = "";
            Ret.auto_login_.user_password_ = "";
            Ret.auto_login_.kiosk_mode_app_ = "";
            Ret.auto_login_.kiosk_mode_folder_ = "";

            Ret.auto_login2_ = new AutomaticLogin();
            Ret.auto_login2_.domain_name_ = "";
            Ret.auto_login2_.user_name_ = "";
            Ret.auto_login2_.user_password_ = "";
            Ret.auto_login2_.kiosk_mode_app_ = "";
            Ret.auto_login2_.kiosk_mode_folder_ = "";

            Ret.idle_timeout_to_sleep_ = 20;
            Ret.multi_monitor_mode_ = "extend";
            Ret.primary_display_resolution_ = "Automatic";
            Ret.secondary_display_resolution_ = "Automatic";
            // cfg_ver_ depends only on the device ID. RX300 gets 15; IDs 800, 750 and 850 get 14;
            // every other ID, LEAF400 and 900 included, gets 10. InitDeviceConfigurationRx later
            // exposes this value as ConfigVersion.
            if (DeviceId == (uint)DevicesModels.RX300)
            {
                Ret.cfg_ver_ = 15;
            }
            else if (DeviceId == 800u || DeviceId == 750u || DeviceId == 850u)
            {
                Ret.cfg_ver_ = 14;
            }
            else if (DeviceId == 900u)
            {
                Ret.cfg_ver_ = 10;
            }
            else if (DeviceId == (uint)DevicesModels.LEAF400)
            {
                Ret.cfg_ver_ = 10;
            }
            else
            {
                Ret.cfg_ver_ = 10;
            }
            Ret.secondary_display_position_ = "right";
            Ret.audio_toolbar_icon_ = true;
            // Each priority list is stored in order and ends with "none"; SaveAudioSettings later
            // replaces these lists as a whole.
            Ret.audio_input_priority_ = new List<string>(new string[] { "USB", "Bluetooth", "none" });
            Ret.audio_output_priority_ = new List<string>(new string[] { "USB", "Bluetooth", "HDMI", "Analog", "none" });
            Ret.rxdevice_id_ = DeviceId;
            return Ret;

        }

        /// <summary>
        /// Stored added and discovered servers registered in manager
        /// </summary>
        /// <returns></returns>
        public static List<ServerModel> GetServersNamesList()
        {
            // App.Core fills the list with the servers the manager knows, and each becomes a
            // ServerModel of computer name and IP address. A manager with no servers yields an
            // empty list.
            List<ServerModel> Ret = new List<ServerModel> { };
            List<ServerInformation> server_list = new List<ServerInformation>();
            App.Core.ManagerServers(server_list);
            foreach (ServerInformation server in server_list)
            {
                Ret.Add(new ServerModel(server.computer_name_, server.ip_address_));
            }

            return Ret;
        }

        /// <summary>
        /// True when a stored profile already has this name (the match is case-sensitive).
        /// </summary>
        public static bool ProfileNameExists(string profileName)
        {
            List<Tuple<uint, uint, string>> DeviceProfiles = new List<Tuple<uint, uint, string>>();
            App.Core.DeviceProfiles(DeviceProfiles);
            // Each call queries App.Core afresh, so the answer reflects the database at call time.
            // Item2 of the same tuples is what Delete collects as each profile's device ID.
            return DeviceProfiles.Any(Profile => profileName == Profile.Item3);
        }

        public ProfileWrapper SaveAsNewProfile(string ProfileName)
        {
            //Check name
            if (ProfileNameExists(ProfileName))
            {
                // A duplicate name stops the save before anything is written, and the null return
                // tells the caller no profile was created.
                WarningDialogView.ShowWarningDialog("The name already exists. Please, enter different name.", "");
                return null;
            }

            // uint.MaxValue is the failure value from DeviceProfileAdd. It is preset here and
            // tested after the add.
            uint NewRecordId = uint.MaxValue;
            string OldName;
            // The live configuration is renamed in place because DeviceProfileAdd stores the whole
            // object, name included. OldName keeps the previous name so a failed add can be
            // undone.
            if (DeviceId >= 500)
            {
                OldName = cfg_rx_.name_;
                cfg_rx_.name_ = ProfileName;

                NewRecordId = App.Core.DeviceProfileAdd(cfg_rx_);
            }
            else
            {
                OldName = cfg_.name_;
                cfg_.name_ = ProfileName;

                NewRecordId = App.Core.DeviceProfileAdd(cfg_);
            }
            // On failure the rename is rolled back. On success the configuration keeps the new
            // name, while this wrapper's ProfileName is left unchanged.
            if (NewRecordId == uint.MaxValue)
            {
                if (DeviceId >= 500) cfg_rx_.name_ = OldName;
                else cfg_.name_ = OldName;

                WarningDialogView.ShowWarningDialog("Failed to store device profile in database.", "");
                return null;
            }

            // Records the model ID among models that have profiles; Delete later rebuilds this
            // collection from the database.
            App.AvailableProfileModels.Add(DeviceId);
            // The record constructor re-reads the stored copy from the database, so the returned
            // wrapper does not share this wrapper's configuration object.
            ProfileWrapper Ret = new ProfileWrapper(NewRecordId, DeviceId, ProfileName);
            // The menu item is added only when the devices window exists; the new wrapper is
            // returned either way.
            if (App.DevicesMainWindow != null)
            {
                App.DevicesMainWindow.LeftDevicesMenuViewModel.AddMenuItem(LeftDeviceMenuItemTypeAndUiState.Profile, Ret);

            }

            return Ret;
        }

        /// <summary>
        /// Returns true when the push or update succeeded, including when the device reports that
        /// no change was needed. Returns false after showing the failure reason.
        /// </summary>
        public bool Save()
        {
            //If configuration from device
            if (DeviceViewModel != null)
            {
                // NULL_CALLBACK is only a starting value; both branches overwrite it with the
                // result of DeviceConfigurationSet.
                var Ret = OperationResult.NULL_CALLBACK;
                if (DeviceId >= 500) Ret = App.Core.DeviceConfigurationSet(DeviceViewModel.SerialNo, cfg_rx_);
                else Ret = App.Core.DeviceConfigurationSet(DeviceViewModel.SerialNo, cfg_);

                // NO_UPDATE_NEEDED is shown to the user but counted as success.
                if (Ret == OperationResult.NO_UPDATE_NEEDED)
                {
                    WarningDialogView.ShowWarningDialog("Device is already configured as requested.", "");
                    return true;
                }
                else if (Ret == OperationResult.SUCCESS)
                {
                    // After a successful push, an Rx device is probed again at once. Other devices
                    // first ask about a reboot and are probed only when the answer is not Yes; on
                    // Yes, Reboot takes the place of the probe.
                    if (DeviceId >= 500)
                    {
                        App.Core.DeviceProbe(DeviceViewModel.IpAddress);
                    }
                    else
                    {
                        WarningDialogView _dialog = new WarningDialogView(
                            "vSpace Console",
                            "New settings are pushed to device. Some settings may require device reboot for changes to take effect.\n\nReboot the device now?",
                            "Yes",
                            "No");

                        var Dialogresult = _dialog.ShowDialog();
                        // Any dialog result other than true, No included, leads to the probe
                        // branch.
                        if (Dialogresult == true)
                        {
                            DeviceViewModel.Reboot();
                        }
                        else
                        {
                            App.Core.DeviceProbe(DeviceViewModel.IpAddress);
                        }
                    }

                    return true;
                }
                else
                {
                    // The result code is turned into text for the message. The caller gets false,
                    // and the configuration object still holds the edits that were not applied.
                    WarningDialogView.ShowWarningDialog("Failed to push settings to device.\nReason: " + Utils.OperationResultCodeToString(Ret), "");
                    return false;
                }
            }
            //If configurtion from profile
            else
            {
                // The profile path writes the whole configuration to record Id, using the overload
                // that matches the device's configuration type.
                bool Ret = false;
                if (DeviceId >= 500) Ret = App.Core.DeviceProfileUpdate((uint)Id, cfg_rx_);
                else Ret = App.Core.DeviceProfileUpdate((uint)Id, cfg_);
                if (Ret)
                {
                    WarningDialogView.ShowWarningDialog("Settings successfully applied.", "vSpace Console");
                }
                else
                {
                    WarningDialogView.ShowWarningDialog("Failed to store device profile in database.", "");
                }
                // The profile path returns whether the database update succeeded, as the device
                // path returns whether the push did.
                return Ret;
            }
        }

        /// <summary>
        /// After a successful delete, the model collection is cleared and refilled with Item2 from
        /// every remaining profile, one entry per profile. A failed delete changes nothing and
        /// shows no message.
        /// </summary>
        public void Delete()
        {
            if (App.Core.DeviceProfileDelete((uint)Id))
            {
                List<Tuple<uint, uint, string>> DeviceProfiles = new List<Tuple<uint, uint, string>>();
                App.Core.DeviceProfiles(DeviceProfiles);

                App.AvailableProfileModels.Clear();
                foreach (var Profile in DeviceProfiles)
                {
                    App.AvailableProfileModels.Add(Profile.Item2);
                }
            }
        }
        #endregion

        #region Leaf/Loaricy
        /// <summary>
        /// Renames a non-Rx profile in memory only; the new name reaches storage on the next Save.
        /// An unchanged name is ignored and raises no event.
        /// </summary>
        public void SaveInformation(string Name)
        {
            if (ProfileName != Name)
            {
                ProfileName = Name;
                cfg_.name_ = Name;
                OnRenameEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each flag is kept as a bool property and written to cfg_ as 1 or 0; for example,
        /// ConnectAutomatically true sets auto_connect_ to 1.
        /// </summary>
        public void SaveConnectionOptions(bool ConnectAutomatically, string AutoConnectGroup, bool AutoDiscoveredConnection, bool IpAddressOrHostname, bool ServerGroupList)
        {
            IsAutoconnectToGroup = ConnectAutomatically;
            AutoConnectGroupName = AutoConnectGroup;
            IsAutoDiscoveredConnection = AutoDiscoveredConnection;
            IsIpAddressOrHostname = IpAddressOrHostname;
            IsServerGroupList = ServerGroupList;

            cfg_.auto_connect_ = (uint)(IsAutoconnectToGroup == true ? 1 : 0);
            cfg_.auto_connect_group_name_ = AutoConnectGroupName;
            cfg_.show_auto_detected_servers_ = (uint)(IsAutoDiscoveredConnection == true ? 1 : 0);
            cfg_.allow_manual_server_connections_ = (uint)(IsIpAddressOrHostname == true ? 1 : 0);
            cfg_.connect_specified_group_ = (uint)(IsServerGroupList == true ? 1 : 0);
        }

        /// <summary>
        /// For leaf/loaritty device
        /// </summary>
        /// <param name="ServerGroups"></param>
        public void SaveServerGroups(List<ServerGroupModel> ServerGroups)
        {
            // The existing list object is cleared and refilled rather than replaced, so anything
            // holding cfg_.groups_ sees the new contents. A null list is created first.
            if (cfg_.groups_ != null)
            {
                cfg_.groups_.Clear();
            }
            else
            {
                cfg_.groups_ = new List<vSpaceServerGroup>();
            }
            foreach (ServerGroupModel Group in ServerGroups)
            {
                vSpaceServerGroup CfgGroup = new vSpaceServerGroup();
                CfgGroup.group_name_ = Group.GroupName;
                CfgGroup.server_name_list_ = new List<string>();
                foreach (ServerModel Server in Group.Servers)
                {
                    // Only server names are stored for these devices, so each ServerModel's
                    // address is dropped here, and ReadServerGroups rebuilds the servers with an
                    // empty address.
                    CfgGroup.server_name_list_.Add(Server.ServerName);
                }
                cfg_.groups_.Add(CfgGroup);
            }
        }

        /// <summary>
        /// For leaf/loaritty device
        /// </summary>
        /// <returns></returns>
        public List<ServerGroupModel> ReadServerGroups()
        {
            // Returns one ServerGroupModel per stored group, in stored order. A null group list
            // gives an empty result.
            List<ServerGroupModel> Ret = new List<ServerGroupModel>();
            if (cfg_.groups_ != null)
            {
                foreach (vSpaceServerGroup Group in cfg_.groups_)
                {
                    ServerGroupModel Gmodel = new ServerGroupModel(Group.group_name_);

                    foreach (string Server in Group.server_name_list_)
                    {
                        Gmodel.Servers.Add(new ServerModel(Server, ""));
                    }
                    Ret.Add(Gmodel);
                }
            }
            return Ret;
        }

        /// <summary>
        /// Used by Leaf/loaritty device
        /// </summary>
        /// <returns></returns>
        public List<string> GetNotEmptyServerGrops()
        {
            List<string> groups = new List<string>();

            if (cfg_ != null && cfg_.groups_ != null)
            {
                foreach (var group in cfg_.groups_)
                {
                    // Groups whose server list is null or empty are skipped, so the result can be
                    // shorter than cfg_.groups_.
                    if (group.server_name_list_ != null && group.server_name_list_.Count > 0)
                    {
                        groups.Add(group.group_name_);
                    }
                }
            }

            return groups;
        }

        /// <summary>
        /// Used by Leaf/loaritty device
        /// </summary>
        /// <returns></returns>
        public List<ServerModel> GetServerNameList()
        {
            // With no device (profile editing), servers come from the manager. With a device, they
            // come from cfg_.servers_, which RefreshDiscoveredServerList fills.
            if (DeviceViewModel == null)
            {
                return GetServersNamesList();
            }

            List<ServerModel> servers = new List<ServerModel>();
            if (cfg_ != null && cfg_.servers_ != null)
            {
                foreach (var server in cfg_.servers_)
                {
                    servers.Add(new ServerModel(server, ""));
                }
            }
            return servers;
        }

        /// <summary>
        /// Used by Leaf/loaritty device
        /// </summary>
        public void RefreshDiscoveredServerList()
        {
            // Does nothing for profiles. For a device it asks for a fresh discovery, blocks the
            // calling thread for two seconds, then fetches the list and replaces cfg_.servers_ as
            // a whole. If either call fails, the reason is shown and the old list stays.
            if (DeviceViewModel != null)
            {
                OperationResult result = App.Core.DeviceDiscoveredServerListRefresh(DeviceViewModel.SerialNo);

                // A result of 0 (SUCCESS) counts as success here.
                if (result != OperationResult.SUCCESS)
                {
                    WarningDialogView.ShowWarningDialog("Failed to refresh list of servers visible by device.\nReason: " + Utils.OperationResultCodeToString(result), "");
                    return;
                }

                System.Threading.Thread.Sleep(2000); //Wait for discovery

                List<string> output = new List<string>();
                result = App.Core.DeviceDiscoveredServerList(DeviceViewModel.SerialNo, output);

                if (result != OperationResult.SUCCESS)
                {
                    WarningDialogView.ShowWarningDialog("Failed to get list of servers visible by device.\nReason: " + Utils.OperationResultCodeToString(result), "");
                    return;
                }

                //Update servers
                if (cfg_ != null)
                    cfg_.servers_ = output;
            }
        }

        public void SaveLoginSettings(int SelectedResolutionIdx, int SleepIfIdleFor, bool UsbAudioRedirection)
        {
            // SleepIdleIndex holds the same value that is written to idle_timeout_to_sleep_, for
            // example 20 from the default. The resolution index goes to selected_resolution_id_
            // unchanged.
            SelectedResolutionIndex = SelectedResolutionIdx;
            SleepIdleIndex = SleepIfIdleFor;
            IsUsbAudioRedirection = UsbAudioRedirection;

            cfg_.selected_resolution_id_ = (uint)SelectedResolutionIndex;
            cfg_.idle_timeout_to_sleep_ = (uint)SleepIdleIndex;
            cfg_.usb_redirection_enabled_ = (uint)(UsbAudioRedirection == true ? 1 : 0);
        }

        public List<string> GetResolutionCollection()
        {
            // Each supported resolution becomes "width x height" in the device's list order; width
            // 1920 and height 1080 give "1920 x 1080". A missing list gives an empty collection.
            List<string> ResolutionCollection = new List<string>();
            if (cfg_ != null && cfg_.supported_resolutions_ != null)
            {
                foreach (var Resolution in cfg_.supported_resolutions_)
                {
                    ResolutionCollection.Add(Resolution.width_.ToString() + " x " + Resolution.height_.ToString());
                }
            }
            return ResolutionCollection;
        }

        public vSpaceConsoleCore.AutomaticLogin GetLoginOptionByIndex(int Idx)
        {
            // An index outside auto_login_ yields a new default AutomaticLogin that is not part of
            // cfg_, so changes made to it are not kept.
            vSpaceConsoleCore.AutomaticLogin login = new AutomaticLogin();
            if (Idx >= 0 && cfg_.auto_login_.Count > Idx)
            {
                login = cfg_.auto_login_[Idx];
            }
            return login;
        }

        public void SetLoginOptionByIndex(int Idx, bool AutoLogin, string Domain, string User, string Pass, bool Kiosk, string App, string Folder)
        {
            // Out-of-range indexes are ignored. Credentials are written only when AutoLogin is
            // true, and the kiosk app and folder only when Kiosk is true, so turning either off
            // keeps the previous values in the configuration.
            if (Idx >= 0 && cfg_.auto_login_.Count > Idx)
            {
                cfg_.auto_login_[Idx].auto_logon_ = AutoLogin;
                if (AutoLogin == true)
                {
                    cfg_.auto_login_[Idx].domain_name_ = Domain;
                    cfg_.auto_login_[Idx].user_name_ = User;
                    cfg_.auto_login_[Idx].user_password_ = Pass;
                }
                cfg_.auto_login_[Idx].kiosk_mode_enabled_ = Kiosk;
                if (Kiosk == true)
                {
                    cfg_.auto_login_[Idx].kiosk_mode_app_ = App;
                    cfg_.auto_login_[Idx].kiosk_mode_folder_ = Folder;
                }
            }
        }

        public void SetLoginOption(bool AutoLogin, string Domain, string User, string Pass, bool Kiosk, string App, string Folder)
        {
            // Always targets slot 0, so nothing changes when auto_login_ is empty.
            SetLoginOptionByIndex(0, AutoLogin, Domain, User, Pass, Kiosk, App, Folder);
        }


        public void SavePasswordOptions(bool RequirePassword, string Password)
        {
            // The flag is written to cfg_ as 1 or 0, and the password string is copied to both the
            // property and cfg_.password_ as given.
            IsRequirePassword = RequirePassword;
            DevicePassword = Password;

            cfg_.password_enabled_ = (uint)(IsRequirePassword == true ? 1 : 0);
            cfg_.password_ = DevicePassword;
        }

        public void SaveUpdateOptions(bool UpdateAutomaticaly, bool UpdateThroughLan, string FtpUrl, string FtpUserName, string FtpPassword)
        {
            IsAutomaticalyUpdate = UpdateAutomaticaly;
            IsUpdateThroughLan = UpdateThroughLan;
            // LAN and FTP exclude each other: update_method_ becomes 4 for LAN and 16 otherwise,
            // and InitDeviceConfiguration reads 4 as LAN and any other value as FTP. FTP details
            // are copied only in the FTP case, so choosing LAN leaves the earlier FTP values in
            // cfg_.
            IsUpdateThroughFtp = !UpdateThroughLan;

            cfg_.auto_update_enabled_ = (uint)(UpdateAutomaticaly == true ? 1 : 0);
            cfg_.update_method_ = (uint)(UpdateThroughLan == true ? 4 : 16);
            if (IsUpdateThroughFtp == true)
            {
                FTPUrl = FtpUrl;
                FTPUsername = FtpUserName;
                FTPPassword = FtpPassword;

                cfg_.ftp_url_ = FtpUrl;
                cfg_.ftp_user_ = FtpUserName;
                cfg_.ftp_password_ = FtpPassword;
            }
        }

        public void SaveNetworkOptions(bool DHCPSettings, uint NetworkAddress, uint SubnetMask, uint Gateway, uint Dns1, uint Dns2)
        {
            IsDHCPSettings = DHCPSettings;

            // With DHCP on, only the flag changes; the static address fields in both the
            // properties and cfg_ keep their earlier values.
            cfg_.ip_address_is_dynamic_ = (uint)(DHCPSettings == true ? 1 : 0);
            if (DHCPSettings == false)
            {
                NetworkIpAddress = (int)NetworkAddress;
                NetworkSubnetMask = (int)SubnetMask;
                NetworkGateway = (int)Gateway;
                NetworkDns1 = (int)Dns1;
                NetworkDns2 = (int)Dns2;

                cfg_.static_ip_address_ = NetworkAddress;
                cfg_.subnet_mask_ = SubnetMask;
                cfg_.default_gateway_ip_address_ = Gateway;
                cfg_.dns1_address_ = Dns1;
                cfg_.dns2_address_ = Dns2;
            }
        }
        #endregion

        #region Rx
        /// <summary>
        /// Rx version of the general settings. ApplicationMode picks mode_ "application" over
        /// "vspace", the password flag is always written, and the rename follows the same
        /// changed-only rule as SaveInformation.
        /// </summary>
        public void SaveGeneralInfo(string Name,
            bool ApplicationMode,
            bool RequirePassword,
            string Password)
        {
            // New settings done from edit
            if (ApplicationMode) cfg_rx_.mode_ = "application";
            else cfg_rx_.mode_ = "vspace";
            cfg_rx_.password_enabled_ = RequirePassword;
            IsRequirePassword = RequirePassword;
            // A null or empty password leaves password_hash_ and DevicePassword as they were, so
            // saving with a blank field keeps the current value; any other string is stored as
            // passed.
            if (!String.IsNullOrEmpty(Password))
            {
                cfg_rx_.password_hash_ = Password;
                DevicePassword = Password;
            }

            if (ProfileName != Name)
            {
                ProfileName = Name;
                cfg_rx_.name_ = Name;
                OnRenameEvent?.Invoke(this, EventArgs.Empty);
            }

        } //For RX

        /// <summary>
        /// Returns the raw mode_ string, which is "vspace" or "application" when it was set through
        /// this class.
        /// </summary>
        public string GetOperationMode()
        {
            return cfg_rx_.mode_;
        }

        public void SaveConnectionSettings(bool ConnectAutomatically, bool ShowAutoDetectedServers, bool AllowManualServerConnections, string AutoconnectName, string Type, string IpAddress)
        {
            cfg_rx_.show_auto_detected_servers_ = ShowAutoDetectedServers;
            cfg_rx_.allow_manual_server_connections_ = AllowManualServerConnections;
            cfg_rx_.auto_connect_ = ConnectAutomatically;
            cfg_rx_.auto_connect_type_ = Type;
            // Type "group" sends the name to auto_connect_group_, and any other type sends it to
            // auto_connect_server_name_; whichever field is not used keeps its old value. The
            // address is written in both cases.
            if (Type == "group")
            {
                cfg_rx_.auto_connect_group_ = AutoconnectName;
            }
            else
            {
                cfg_rx_.auto_connect_server_name_ = AutoconnectName;
            }
            cfg_rx_.auto_connect_server_address_ = IpAddress;

            // IsServerGroupList takes AllowManualServerConnections, matching
            // InitDeviceConfigurationRx, which fills it from allow_manual_server_connections_.
            IsAutoconnectToGroup = ConnectAutomatically;
            IsAutoDiscoveredConnection = ShowAutoDetectedServers;
            IsServerGroupList = AllowManualServerConnections;
        }

        /// <summary>
        /// These getters return the raw cfg_rx_ values written by SaveConnectionSettings. A profile
        /// built from CreateDefaultCfgRx returns "group" and empty strings.
        /// </summary>
        public string GetAutoType()
        {
            return cfg_rx_.auto_connect_type_;
        }
        public string GetAutoGroup()
        {
            return cfg_rx_.auto_connect_group_;
        }

        public string GetAutoServerName()
        {
            return cfg_rx_.auto_connect_server_name_;
        }

        public string GetAutoServerIP()
        {
            return cfg_rx_.auto_connect_server_address_;
        }

        public List<AutomaticConnectionItem> GetNotEmptyGroups()
        {
            List<AutomaticConnectionItem> Ret = new List<AutomaticConnectionItem>();
            if (cfg_rx_.groups_ != null)
            {
                foreach (vSpaceServerGroupRx Group in cfg_rx_.groups_)
                {
                    // Each group with at least one server becomes a Group item labelled with the
                    // group name and carrying an empty address.
                    if (Group.servers_.Count > 0)
                    {
                        Ret.Add(new AutomaticConnectionItem(Group.group_name_, AutomaticConnectionType.Group, ""));
                    }
                }
            }
            return Ret;
        }

        public List<AutomaticConnectionItem> GetNotEmptyServers()
        {
            List<AutomaticConnectionItem> Ret = new List<AutomaticConnectionItem>();

            List<ServerInformation> Srvrs = new List<ServerInformation>();
            // Unlike GetNotEmptyGroups, no filter is applied here: every server the manager
            // reports becomes a Server item carrying its IP address.
            App.Core.ManagerServers(Srvrs);

            foreach (ServerInformation Serv in Srvrs)
            {
                Ret.Add(new AutomaticConnectionItem(Serv.computer_name_, AutomaticConnectionType.Server, Serv.ip_address_));
            }

            return Ret;
        }

        public void SetServerGroups(List<ServerGroupModel> ServerGroups)
        {
            // Uses the same clear-and-refill as SaveServerGroups, but each server keeps its name
            // and address as a tuple, so GetServerGroups can restore both.
            if (cfg_rx_.groups_ != null)
            {
                cfg_rx_.groups_.Clear();
            }
            else
            {
                cfg_rx_.groups_ = new List<vSpaceServerGroupRx>();
            }
            foreach (ServerGroupModel Group in ServerGroups)
            {
                vSpaceServerGroupRx CfgGroup = new vSpaceServerGroupRx();
                CfgGroup.group_name_ = Group.GroupName;
                CfgGroup.servers_ = new List<Tuple<string, string>>();
                foreach (ServerModel Server in Group.Servers)
                {
                    CfgGroup.servers_.Add(new Tuple<string, string>(Server.ServerName, Server.IpAdressStr));
                }
                cfg_rx_.groups_.Add(CfgGroup);
            }
        }

        /// <summary>
        /// Rebuilds one ServerGroupModel per stored group, using Item1 as the server name and Item2
        /// as the address. A null list gives an empty result.
        /// </summary>
        public List<ServerGroupModel> GetServerGroups()
        {
            List<ServerGroupModel> Ret = new List<ServerGroupModel>();
            if (cfg_rx_.groups_ == null)
            {
                return Ret;
            }

            foreach (vSpaceServerGroupRx Group in cfg_rx_.groups_)
            {
                ServerGroupModel Gmodel = new ServerGroupModel(Group.group_name_);

                foreach (Tuple<string, string> Server in Group.servers_)
                {
                    Gmodel.Servers.Add(new ServerModel(Server.Item1, Server.Item2));
                }
                Ret.Add(Gmodel);
            }
            return Ret;
        }

        public void SetAutomaticLogin(bool AutomaticLoginEnabled, string Domain, string User, string Password, bool KioskModeEnabled, string Program, string Folder)
        {
            // All seven fields are overwritten every time, unlike SetLoginOptionByIndex, which
            // skips the credentials and kiosk values when their flags are off. Only auto_login_ is
            // touched; auto_login2_ keeps its values.
            cfg_rx_.auto_login_.auto_logon_ = AutomaticLoginEnabled;
            cfg_rx_.auto_login_.domain_name_ = Domain;
            cfg_rx_.auto_login_.user_name_ = User;
            cfg_rx_.auto_login_.user_password_ = Password;
            cfg_rx_.auto_login_.kiosk_mode_enabled_ = KioskModeEnabled;
            cfg_rx_.auto_login_.kiosk_mode_app_ = Program;
            cfg_rx_.auto_login_.kiosk_mode_folder_ = Folder;
        }

        public vSpaceConsoleCore.AutomaticLogin GetAutomaticLogin()
        {
            return cfg_rx_.auto_login_;
        }

        public void SaveDisplaySettings(
            bool First,
            bool Horizontal,
            bool MirrorDisplay,
            string PrimaryDisplayResolution,
            string SecondaryDisplayResolution,
            string MirrorDisplayResolution,
            int IdleTimeoutToSleep)
        {
            // The timeout is written first, then the mode. Mirror uses MirrorDisplayResolution for
            // both outputs, while extend takes the separate primary and secondary values.
            cfg_rx_.idle_timeout_to_sleep_ = (uint)IdleTimeoutToSleep;

            if (MirrorDisplay)
            {
                cfg_rx_.multi_monitor_mode_ = "mirror";
                cfg_rx_.primary_display_resolution_ = MirrorDisplayResolution;
                cfg_rx_.secondary_display_resolution_ = MirrorDisplayResolution;
            }
            else
            {
                cfg_rx_.multi_monitor_mode_ = "extend";
                cfg_rx_.primary_display_resolution_ = PrimaryDisplayResolution;
                cfg_rx_.secondary_display_resolution_ = SecondaryDisplayResolution;
            }

            // The position comes from two flags: First with Horizontal gives "right", First alone
            // gives "bottom", Horizontal alone gives "left", and neither gives "top". For example,
            // First=false with Horizontal=true stores "left".
            if (First)
            {
                if (Horizontal)
                {
                    cfg_rx_.secondary_display_position_ = "right";
                }
                else
                {
                    cfg_rx_.secondary_display_position_ = "bottom";
                }
            }
            else
            {
                if (Horizontal)
                {
                    cfg_rx_.secondary_display_position_ = "left";
                }
                else
                {
                    cfg_rx_.secondary_display_position_ = "top";
                }
            }
        }

        /// <summary>
        /// Returns the multi_monitor_mode_ string ("mirror" or "extend" when set here), not a bool.
        /// </summary>
        public string GetMirrorDisplay()
        {
            return cfg_rx_.multi_monitor_mode_;
        }

        public string GetPrimaryDisplayResolution()
        {
            return cfg_rx_.primary_display_resolution_;
        }

        public string GetSecondaryDisplayResolution()
        {
            return cfg_rx_.secondary_display_resolution_;
        }

        public string GetSecondaryDisplayPosition()
        {
            return cfg_rx_.secondary_display_position_;
        }

        /// <summary>
        /// Returns idle_timeout_to_sleep_, the same field SaveDisplaySettings writes from
        /// IdleTimeoutToSleep.
        /// </summary>
        public uint GetScreenSaverTimeout()
        {
            return cfg_rx_.idle_timeout_to_sleep_;
        }

        public void SaveAudioSettings(List<string> OutputPriority, List<string> InputPriority, bool ShowAudioSourceButton)
        {
            // The lists are stored by reference, and the getters below return those same List
            // instances, so later changes a caller makes to them also change cfg_rx_.
            cfg_rx_.audio_output_priority_ = OutputPriority;
            cfg_rx_.audio_input_priority_ = InputPriority;
            cfg_rx_.audio_toolbar_icon_ = ShowAudioSourceButton;
        }

        public List<string> GetAudioOutputPriority()
        {
            return cfg_rx_.audio_output_priority_;
        }
        public List<string> GetAudioInputPriority()
        {
            return cfg_rx_.audio_input_priority_;
        }
        public bool GetShowAudioSourceButton()
        {
            return cfg_rx_.audio_toolbar_icon_;
        }
        #endregion

        #region Constructors


        /// <summary>
        /// Copies cfg_ into the flat properties. Some flags read any nonzero value as true, but USB
        /// redirection, password, auto update and DHCP need exactly 1; a stored 2 therefore reads
        /// as true for auto_connect_ but false for password_enabled_. An ID missing from
        /// DeviceModelNames leaves ModelName null, because TryGetValue sets its out value to
        /// default on a miss.
        /// </summary>
        private void InitDeviceConfiguration()
        {
            string deviceName = "";
            ProfileWrapper.DeviceModelNames.TryGetValue(DeviceId, out deviceName);

            ModelName = deviceName;
            // ProfileName is taken from the configuration's name_, replacing the Name that the
            // record constructor set earlier.
            ProfileName = cfg_.name_;
            IsAutoconnectToGroup = cfg_.auto_connect_ == 0 ? false : true;
            AutoConnectGroupName = cfg_.auto_connect_group_name_;
            IsAutoDiscoveredConnection = cfg_.show_auto_detected_servers_ == 0 ? false : true;
            IsIpAddressOrHostname = cfg_.allow_manual_server_connections_ == 0 ? false : true;
            IsServerGroupList = cfg_.connect_specified_group_ == 0 ? false : true;
            SelectedResolutionIndex = (int)cfg_.selected_resolution_id_;
            SleepIdleIndex = (int)cfg_.idle_timeout_to_sleep_;
            IsUsbAudioRedirection = cfg_.usb_redirection_enabled_ == 1 ? true : false;
            IsRequirePassword = cfg_.password_enabled_ == 1 ? true : false;
            DevicePassword = cfg_.password_;
            IsAutomaticalyUpdate = cfg_.auto_update_enabled_ == 1 ? true : false;
            IsUpdateThroughLan = cfg_.update_method_ == 4 ? true : false;
            IsUpdateThroughFtp = !IsUpdateThroughLan;
            FTPUrl = cfg_.ftp_url_;
            FTPUsername = cfg_.ftp_user_;
            FTPPassword = cfg_.ftp_password_;
            IsDHCPSettings = cfg_.ip_address_is_dynamic_ == 1 ? true : false;
            NetworkIpAddress = (int)cfg_.static_ip_address_;
            NetworkSubnetMask = (int)cfg_.subnet_mask_;
            NetworkGateway = (int)cfg_.default_gateway_ip_address_;
            NetworkDns1 = (int)cfg_.dns1_address_;
            NetworkDns2 = (int)cfg_.dns2_address_;
            IsEnableDualUserMode = false;
        }

        //RX300
        private void InitDeviceConfigurationRx()
        {

            // ID 750 gets a fixed label instead of the dictionary lookup; all other IDs go through
            // the same lookup as the non-Rx path.
            string deviceName = "";
            if (DeviceId == 750u)
            {
                deviceName = "LEAFOS(PI4)";
            }
            else
            {
                ProfileWrapper.DeviceModelNames.TryGetValue(DeviceId, out deviceName);
            }

            ModelName = deviceName;
            ProfileName = cfg_rx_.name_;
            IsRequirePassword = cfg_rx_.password_enabled_;
            DevicePassword = cfg_rx_.password_hash_;
            IsAutoconnectToGroup = cfg_rx_.auto_connect_;
            IsAutoDiscoveredConnection = cfg_rx_.show_auto_detected_servers_;
            IsServerGroupList = cfg_rx_.allow_manual_server_connections_;
            IsEnableDualUserMode = cfg_rx_.enable_dual_user_mode_;
            // ConfigVersion comes from cfg_ver_, for example 15 for an RX300 profile built by
            // CreateDefaultCfgRx.
            ConfigVersion = (int)cfg_rx_.cfg_ver_;
            // Rx300 is created last, after the properties above are set, and is given this
            // wrapper.
            Rx300 = new Rx300(this);
        }

        /// <summary>
        /// Constructor for device control
        /// </summary>
        /// <param name="Dwm"></param>
        /// <param name="Cfg"></param>
        public ProfileWrapper(DeviceViewModel Dwm, DeviceConfiguration Cfg)
        {
            // Keeping the view model makes Save push to the device. DeviceId is taken from the
            // configuration's device_id_, not from the caller.
            DeviceViewModel = Dwm;
            cfg_ = Cfg;
            DeviceId = cfg_.device_id_;
            InitDeviceConfiguration();
        }

        /// <summary>
        /// Constructor for device control
        /// </summary>
        /// <param name="Dwm"></param>
        /// <param name="Cfg"></param>
        public ProfileWrapper(DeviceViewModel Dwm, DeviceConfigurationRx Cfg)
        {
            // Only cfg_rx_ is set here, and the ID is read from rxdevice_id_.
            DeviceViewModel = Dwm;
            cfg_rx_ = Cfg;
            DeviceId = Cfg.rxdevice_id_;
            InitDeviceConfigurationRx();
        }

        /// <summary>
        /// Constructor as a profile preview.
        /// Takes settings from device profiles DB
        /// </summary>
        /// <param name="RecordId"></param>
        /// <param name="DevId"></param>
        /// <param name="Name"></param>
        public ProfileWrapper(uint RecordId, uint DevId, string Name)
        {
            // No DeviceViewModel is set, so Save writes back to record RecordId. DevId decides
            // which configuration type is allocated and filled by DeviceProfileRead, and the
            // matching Init method then copies it into the properties.
            Id = (int)RecordId;
            DeviceId = DevId;
            ProfileName = Name;
            if (DeviceId >= 500)
            {
                cfg_rx_ = new DeviceConfigurationRx();
                App.Core.DeviceProfileRead(RecordId, cfg_rx_);
                InitDeviceConfigurationRx();
            }
            else
            {
                cfg_ = new DeviceConfiguration();
                App.Core.DeviceProfileRead(RecordId, cfg_);
                InitDeviceConfiguration();
            }
        }
        #endregion
    }
}
