using static TeldaLio.Utilites.Enums;

namespace TeldaLio.ViewModels.Devices.Profile.Rx300
{
    public class AutomaticConnectionItem
    {
        #region Properties
        /// <summary>
        /// Gets the full display name, includes the name and the IP address
        /// </summary>
        public string DisplayName
        {
            get
            {
                string displayName = Name;
                // Only server entries show the address; every other type returns Name unchanged,
                // which may be null.
                if (Type == AutomaticConnectionType.Server)
                {
                    // A null or empty name drops the name and the space, so "Cam1" gives "Cam1
                    // [addr]" and null gives "[addr]". A null address concatenates as empty,
                    // giving "[]".
                    displayName = string.IsNullOrEmpty(Name) ? "[" + IpAdressStr + "]" : Name + " [" + IpAdressStr + "]";
                }
                return displayName;
            }
        }
        /// <summary>
        /// the friendly name of the device, in case of automatic discovery
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// ip address string
        /// </summary>
        public string IpAdressStr { get; set; }
        /// <summary>
        /// the connection type
        /// </summary>
        public AutomaticConnectionType Type { get; set; }
        #endregion

        #region Construction
        public AutomaticConnectionItem(string name, AutomaticConnectionType type, string ipStr = "")
        {
            Name = name;
            Type = type;
            IpAdressStr = ipStr;
        }
        #endregion

        #region Methods
        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The exact runtime type must match, so a derived instance never equals a base
            // instance.
            if (this.GetType() != other.GetType())
            {
                return false;
            }
            return Equals(other as AutomaticConnectionItem);
        }

        public bool Equals(AutomaticConnectionItem other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // we next check if one string is null and the other isnt.
            bool nameEqual = false;
            // Null and empty count as the same missing value, so a null name equals an empty one.
            if (string.IsNullOrEmpty(this.Name) || string.IsNullOrEmpty(other.Name))
            {
                nameEqual = (string.IsNullOrEmpty(this.Name) && string.IsNullOrEmpty(other.Name)); // i.e. if both null are equal
            }
            else
            {
                // Case-sensitive ordinal comparison.
                nameEqual = (this.Name == other.Name);
            }

            bool ipAdressEqual = false;
            if (string.IsNullOrEmpty(this.IpAdressStr) || string.IsNullOrEmpty(other.IpAdressStr))
            {
                ipAdressEqual = (string.IsNullOrEmpty(this.IpAdressStr) && string.IsNullOrEmpty(other.IpAdressStr)); // i.e. if both null are equal
            }
            else
            {
                ipAdressEqual = (this.IpAdressStr == other.IpAdressStr);
            }

            // Type does not take part, so entries with the same name and address are equal
            // whatever their connection type.
            return nameEqual && ipAdressEqual;
        }

        public override int GetHashCode()
        {
            // Null and empty hash alike, as Equals treats them; Type is left out as in Equals.
            return (Name ?? "").GetHashCode() ^ (IpAdressStr ?? "").GetHashCode();
        }
        #endregion
    }
}
