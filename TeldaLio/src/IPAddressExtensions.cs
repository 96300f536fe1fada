using System;
using System.Linq;
using System.Net;

namespace TeldaLio
{
    /// <summary>
    /// Subnet arithmetic on IPv4 addresses, beside TeldaLio.IpAddressHelper.
    /// </summary>
    public static class IPAddressExtensions
    {
        /// <summary>
        /// Broadcast address of the address's subnet; the mask is a number with the network bits
        /// high (0xFFFFFF00 for /24), so 192.168.1.10 gives 192.168.1.255.
        /// </summary>
        public static IPAddress GetLastHostAddress(this IPAddress address, uint subnetMask)
        {
            byte[] bytes = address.GetAddressBytes();
            byte[] mask = BitConverter.GetBytes(subnetMask).Reverse().ToArray();
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] |= (byte)~mask[i];
            return new IPAddress(bytes);
        }

        public static bool IsInSameSubnet(this IPAddress address, IPAddress address2, IPAddress subnetMask)
        {
            byte[] first = address.GetAddressBytes(), second = address2.GetAddressBytes(), mask = subnetMask.GetAddressBytes();
            for (int i = 0; i < first.Length; i++)
            {
                if ((first[i] & mask[i]) != (second[i] & mask[i]))
                    return false;
            }
            return true;
        }
    }
}
