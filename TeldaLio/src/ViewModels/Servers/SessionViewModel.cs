/*
 * Adapts a core SessionData record for display. Each getter reads the current Session, so values
 * are never cached, and swapping the record with Update refreshes the whole row.
 */
using System;
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Servers
{
    /// <summary>
    /// One row of the sessions grid over the core's SessionData; Update swaps the data in place.
    /// </summary>
    public class SessionViewModel : SimpleBaseViewModel
    {
        public SessionData Session { get; private set; }

        public SessionViewModel(SessionData session)
        {
            Session = session;
        }

        /// <summary>
        /// The core's session id is cast to int for the grid column.
        /// </summary>
        public int SessionId { get { return (int)Session.session_id_; } }

        public string SessionName { get { return Session.session_name_; } }

        public string State { get { return Session.connected_ ? "Connected" : "Disconnected"; } }

        public string DeviceName { get { return Session.device_name_; } }

        public string DeviceModel { get { return Session.device_model_; } }

        public string UserName { get { return Session.user_name_; } }

        /// <summary>
        /// A zero serial number is shown as an empty cell rather than "0".
        /// </summary>
        public string SerialNumber { get { return Session.serial_number_ == 0 ? "" : Session.serial_number_.ToString(); } }

        public string IPAddress { get { return Session.ip_address_; } }

        public string StartTime { get { return Session.start_time_; } }

        public string DeviceUSB { get { return Session.device_usb_; } }

        public string MacAddress { get { return Session.mac_address_; } }

        /// <summary>
        /// The token is shown as uppercase hexadecimal with no prefix; for example, 255 becomes
        /// "FF".
        /// </summary>
        public string SecurityToken { get { return String.Format("{0:X}", Session.token_); } }

        public void Update(SessionData session)
        {
            Session = session;
            // A null property name tells WPF binding that every property changed, so all columns
            // re-read the new Session.
            OnPropertyChanged(null);
        }
    }
}
