/*
 * Converts IPv4 addresses and subnet masks between dotted strings and uint values. On a
 * little-endian host, IpStrToUint puts the first octet in the low byte and UintToDisplayStr reads
 * that form back. UintToCompareState re-packs it with the first octet high, so integer order
 * follows address order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows;

namespace TeldaLio
{
    public class IpAddressHelper
    {
        #region Public Methods

        /// <summary>
        /// Returns 33 masks. The first is 0xFFFFFFFE (/31), and each later entry is shifted left
        /// once more, giving /30, /29 and so on down to 0.
        /// </summary>
        public static List<uint> GetMaskUintList()
        {
            List<uint> MaskList = new List<uint>();

            uint Mask = 0xFFFFFFFE;

            MaskList.Add(Mask);

            for(int i = 0; i < 32; i++)
            {
                Mask <<= 1;
                MaskList.Add(Mask);
            }

            return MaskList;
        }

        public static String GetMaskDisplayStr(uint mask)
        {
            byte[] ValueBytes = BitConverter.GetBytes(mask);

            int ZeroBitCount = 0;
            for (int i = 0; i < 4; i++)
            {
                BitArray arr = new BitArray(new byte[] { ValueBytes[i] });
                foreach (bool val in arr)
                {
                    if (!val)
                        ZeroBitCount++;
                }
            }

            return ("/" + (32 - ZeroBitCount) + " " + String.Join<byte>(".", BitConverter.GetBytes(mask).Reverse()));
        }

        public static String UintToDisplayStr(uint ip)
        {
            // Parsing the decimal text makes the uint's high byte the first octet. The reversal
            // below then prints the low byte first, so 0x0101A8C0 shows as 192.168.1.1.
            IPAddress Address = System.Net.IPAddress.Parse(ip.ToString());

            var DisplayIp = BitConverter.ToInt32((Address.GetAddressBytes().Reverse()).ToArray(), 0);

            return new System.Net.IPAddress(BitConverter.GetBytes(DisplayIp)).ToString();
        }

        public static uint UintToCompareState(uint ip)
        {
            IPAddress Address = new IPAddress(ip);

            return BitConverter.ToUInt32((Address.GetAddressBytes().Reverse()).ToArray(), 0);
        }

        public static uint IpStrToUint(String ipStr)
        {
            var ip = IPAddress.Parse(ipStr);

            return BitConverter.ToUInt32(ip.GetAddressBytes(), 0);
        }
        #endregion Public Methods

    }
}
