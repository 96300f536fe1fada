/*
 * Edits a server's user session settings by keeping each value twice: a bound working value and a
 * stored copy of what the server last held. The constructor reads seven parameters through
 * App.Core.ServerParameterGet, converts them into booleans, minutes and a policy name, and copies
 * them into the stored fields. SettingsChanged compares the two sets, and
 * ApplyUserSessionsSettings writes only the differing values back, one by one, updating each
 * stored copy on success and stopping at the first error. Property setters go through
 * ChangePropertyValue with OnUserSessionsSettingsChanged, so the page can react to edits.
 */
namespace TeldaLio.ViewModels.Servers.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using TeldaLio.Utilites;
    using TeldaLio.Views.Dialogs;
    using vSpaceConsoleCore;

    public class UserSessionsViewModel : BaseServerSettingsViewModel
    {
        #region Private Fields:
        private string _server_id;
        private bool is_set_like_device_name_;
        private int cleanup_timeout_;
        private int login_timeout_;
        private bool is_display_desktop_wallpaper_;
        private bool is_display_last_user_name_;
        private bool is_ask_permissions_;

        /// <summary>
        /// Snapshots of the last values read from or written to the server; SettingsChanged
        /// compares the working properties against these.
        /// </summary>
        private bool IsSetLikeDeviceNameStored;
        private int CleanupTimeoutStored;
        private int LoginTimeoutStored;
        private bool IsDisplayDesktopWallpaperStored;
        private bool IsDisplayLastUserNameStored;
        private bool IsAskPermissionsStored;
        
        #endregion

        #region Public Properties:
        public VoidDelegate OnUserSessionsSettingsChanged { get; set; }

        public bool IsSetLikeDeviceName
        {
            get { return is_set_like_device_name_;  }
            set
            {
                // NotIsSetLikeDeviceName is computed from this value, so its change must be raised
                // here for bindings to it to update.
                this.ChangePropertyValue(ref is_set_like_device_name_, value, this.OnUserSessionsSettingsChanged);
                OnPropertyChanged("NotIsSetLikeDeviceName");
                OnPropertyChanged("IsSetLikeDeviceName");
            }
        }

        public bool NotIsSetLikeDeviceName => !IsSetLikeDeviceName;

        public int CleanupTimeout
        {
            get { return cleanup_timeout_; }
            set { this.ChangePropertyValue(ref cleanup_timeout_, value, this.OnUserSessionsSettingsChanged); }
        }

        public int LoginTimeout
        {
            get { return login_timeout_; }
            set { this.ChangePropertyValue(ref login_timeout_, value, this.OnUserSessionsSettingsChanged); }
        }

        public bool IsDisplayDesktopWallpaper
        {
            get { return is_display_desktop_wallpaper_; }
            set { this.ChangePropertyValue(ref is_display_desktop_wallpaper_, value, this.OnUserSessionsSettingsChanged); }
        }

        public bool IsDisplayLastUserName
        {
            get { return is_display_last_user_name_; }
            set { this.ChangePropertyValue(ref is_display_last_user_name_, value, this.OnUserSessionsSettingsChanged); }
        }

        public bool IsAskPermissions
        {
            get { return is_ask_permissions_; }
            set { this.ChangePropertyValue(ref is_ask_permissions_, value, this.OnUserSessionsSettingsChanged); }
        }

        /// <summary>
        /// The policy is held as one of the display strings in SendMessagePolicyNames and is mapped
        /// to and from SendMessageMode only when talking to the server. Before any read it is
        /// "Disabled".
        /// </summary>
        private string send_message_policy_ = "Disabled";
        private string SendMessagePolicyStored = "Disabled";
        public static List<string> SendMessagePolicyNames { get; } = new List<string>() { "Disabled", "Point to Point", "Full (Broadcast)" };
        public string SendMessagePolicy
        {
           get { return send_message_policy_; }
            set { this.ChangePropertyValue(ref send_message_policy_, value, this.OnUserSessionsSettingsChanged); }
        }
        #endregion

        #region Public Methods:
        public bool SettingsChanged()
        {
            // True when any one of the seven working values differs from its stored copy.
            return !(IsSetLikeDeviceName == IsSetLikeDeviceNameStored
                && CleanupTimeout == CleanupTimeoutStored
                && LoginTimeout == LoginTimeoutStored
                && IsDisplayDesktopWallpaper == IsDisplayDesktopWallpaperStored
                && IsDisplayLastUserName == IsDisplayLastUserNameStored
                && IsAskPermissions == IsAskPermissionsStored) ||
                SendMessagePolicy != SendMessagePolicyStored;
        }

        public void UpdateProperties()
        {
            // WPF bindings read a null property name in a change notification as all properties
            // changed, so every bound value is re-read.
            OnPropertyChanged(null);
        }

        public void ApplyUserSessionsSettings()
        {
            // Returns before any server call when nothing differs, showing the nothing-to-apply
            // message.
            if (!this.SettingsChanged())
            {
                WarningDialogView.ShowWarningDialog((string)Application.Current.Resources["NothingToApplyText"], "");
                return;
            }
                        
            int value;
            // error stays 0 while writes succeed, and each later step checks it, so the first
            // failing ServerParameterSet skips all remaining writes. A failed or skipped value
            // keeps its old stored copy, so SettingsChanged stays true and the next apply retries
            // it. For example, if the cleanup write returns 5, the login timeout and any later
            // changes are not sent, and the dialog reports code 5.
            int error = 0;

            if (!(this.IsSetLikeDeviceName == this.IsSetLikeDeviceNameStored))
            {
                value = this.IsSetLikeDeviceName ? 1 : 0;
                // Booleans are sent as 1 or 0. The stored copy is updated only when the server
                // accepts the value with a 0 return.
                if ((error = App.Core.ServerParameterSet(_server_id, ServerParameterId.CLIENT_IS_SET_NAME_TO_HOSTNAME, 0, value)) == 0)
                    this.IsSetLikeDeviceNameStored = this.IsSetLikeDeviceName;
            }
            
            if ((error == 0) && !(this.CleanupTimeout == this.CleanupTimeoutStored))
            {
                // For example, 30 minutes is sent as 1800.
                value = this.CleanupTimeout * 60; // minutes to seconds
                if ((error = App.Core.ServerParameterSet(_server_id, ServerParameterId.MAX_SESSION_TIME, 0, value)) == 0)
                    this.CleanupTimeoutStored = this.CleanupTimeout;
            }
            
            if ((error == 0) && !(this.LoginTimeout == this.LoginTimeoutStored))
            {
                value = this.LoginTimeout * 60; // minutes to seconds
                if ((error = App.Core.ServerParameterSet(_server_id, ServerParameterId.SERVER_REQUEST_TIMEOUT, 0, value)) == 0)
                    this.LoginTimeoutStored = this.LoginTimeout;
            }
            
            if ((error == 0) && !(this.IsDisplayDesktopWallpaper == this.IsDisplayDesktopWallpaperStored))
            {
                value = this.IsDisplayDesktopWallpaper ? 1 : 0;
                if ((error = App.Core.ServerParameterSet(_server_id, ServerParameterId.USE_WALLPAPER, 0, value)) == 0)
                    this.IsDisplayDesktopWallpaperStored = this.IsDisplayDesktopWallpaper;
            }
            
            if ((error == 0) && !(this.IsDisplayLastUserName == this.IsDisplayLastUserNameStored))
            {
                value = this.IsDisplayLastUserName ? 1 : 0;
                if ((error = App.Core.ServerParameterSet(_server_id, ServerParameterId.SHOW_LAST_USER, 0, value)) == 0)
                    this.IsDisplayLastUserNameStored = this.IsDisplayLastUserName;
            }
            
            if ((error == 0) && !(this.IsAskPermissions == this.IsAskPermissionsStored))
            {
                value = this.IsAskPermissions ? 1 : 0;
                if ((error = App.Core.ServerParameterSet(_server_id, ServerParameterId.ALLOW_PERMISSION, 0, value)) == 0)
                    this.IsAskPermissionsStored = this.IsAskPermissions;
            }

            if ((error == 0) && (SendMessagePolicy != SendMessagePolicyStored))
            {
                // Any string other than the two named policies is sent as Disabled.
                if (SendMessagePolicy == "Point to Point") value = (int)SendMessageMode.PointToPoint;
                else if (SendMessagePolicy == "Full (Broadcast)") value = (int)SendMessageMode.Public;
                else value = (int)SendMessageMode.Disabled;
                if ((error = App.Core.ServerParameterSet(_server_id, ServerParameterId.SEND_MESSAGE_MODE, 0, value)) == 0)
                    SendMessagePolicyStored = SendMessagePolicy;
            }

            // Invoked whether or not the writes succeeded, so listeners see whichever stored
            // copies did change.
            this.OnUserSessionsSettingsChanged();
            if(error == 0)
                WarningDialogView.ShowWarningDialog("User Sessions settings successfully applied.", "vSpace Console");
            else
                WarningDialogView.ShowWarningDialog(string.Format("Failed to apply User Sessions settings.\nError code: {0}", error), "");
        }     
        #endregion

        #region Constructors:

        public UserSessionsViewModel(string ServerId)
            : base()
        {            
            this._server_id = ServerId;
            int value = 0;
            // A failed read leaves the property at its default. value is shared across reads and
            // may still hold the previous parameter's number, but it is used only when the read
            // returned 0.
            if (App.Core.ServerParameterGet(this._server_id, ServerParameterId.CLIENT_IS_SET_NAME_TO_HOSTNAME, 0, ref value) == 0)            
                this.IsSetLikeDeviceName = (value == 0) ? false : true;
            if (App.Core.ServerParameterGet(this._server_id, ServerParameterId.MAX_SESSION_TIME, 0, ref value) == 0)
                this.CleanupTimeout = value / 60;
            if (App.Core.ServerParameterGet(this._server_id, ServerParameterId.SERVER_REQUEST_TIMEOUT, 0, ref value) == 0)
                this.LoginTimeout = value / 60;
            if (App.Core.ServerParameterGet(this._server_id, ServerParameterId.USE_WALLPAPER, 0, ref value) == 0)
                this.IsDisplayDesktopWallpaper = (value == 0) ? false : true;
            if (App.Core.ServerParameterGet(this._server_id, ServerParameterId.SHOW_LAST_USER, 0, ref value) == 0)
                this.IsDisplayLastUserName = (value == 0) ? false : true;
            if (App.Core.ServerParameterGet(this._server_id, ServerParameterId.ALLOW_PERMISSION, 0, ref value) == 0)
                this.IsAskPermissions = (value == 0) ? false : true;

            if (App.Core.ServerParameterGet(this._server_id, ServerParameterId.SEND_MESSAGE_MODE, 0, ref value) == 0)
            {
                // Unknown mode values are shown as Disabled.
                if (value == (int)SendMessageMode.PointToPoint)
                    this.SendMessagePolicy = "Point to Point";
                else if (value == (int)SendMessageMode.Public)
                    this.SendMessagePolicy = "Full (Broadcast)";
                else
                    this.SendMessagePolicy = "Disabled";
            }

            // Taken after every read, so a freshly loaded page reports no changes.
            this.IsSetLikeDeviceNameStored = this.IsSetLikeDeviceName;
            this.CleanupTimeoutStored = this.CleanupTimeout;
            this.LoginTimeoutStored = this.LoginTimeout;
            this.IsDisplayDesktopWallpaperStored = this.IsDisplayDesktopWallpaper;
            this.IsDisplayLastUserNameStored = this.IsDisplayLastUserName;
            this.IsAskPermissionsStored = this.IsAskPermissions;
            this.SendMessagePolicyStored = this.SendMessagePolicy;
        }

        #endregion
    }
}
