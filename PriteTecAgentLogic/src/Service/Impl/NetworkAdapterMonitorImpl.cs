/*
 * Measures network throughput over the active adapters. GetActiveNics matches adapters that are up
 * and are not loopback or tunnel to instances of the Network Interface performance category,
 * converting each description to the counter's instance-name form. GetNetworkUsage then creates
 * sent and received counters for those instances and calls PeformNext on them. It waits one
 * second, reads them, and closes every counter afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;
using PriteTec.Agent.Logic.Model;
using PriteTec.Common;
using NLog;

namespace PriteTec.Agent.Logic.Service.Impl
{
    /// <summary>
    /// Names the three byte directions that match this class's sent, received and total counters.
    /// </summary>
    public enum NicIOType
    {
        Sent,
        Received,
        Total
    }
    public class NetworkAdapterMonitorImple
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private const string NETWORK_INTERFACE = "Network Interface";
        private const string NETWORK_BYTE_SENT = "Bytes Sent/sec";
        private const string NETWORK_BYTE_RECEIVED = "Bytes Received/sec";
        private const string NETWORK_BYTE_TOTAL = "Bytes Total/sec";

        /// <summary>
        /// Counter instance names replace characters that adapter descriptions may hold. For
        /// example, Intel(R) Adapter #2 becomes Intel[R] Adapter _2, and backslashes and slashes
        /// become underscores.
        /// </summary>
        private string GetExactNicName(string nicDesc)
        {
            return nicDesc.Replace("\\", "_").Replace("/", "_").Replace("(", "[").Replace(")", "]").Replace("#", "_");
        }

        public HashSet<string> GetActiveNics()
        {
            HashSet<string> nicSet = new HashSet<string>();

            HashSet<string> perfNicInstances = new HashSet<string>();
            try
            {
                //list active nics
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // The set holds converted names rather than raw descriptions, so they can be
                    // compared directly with counter instance names.
                    if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback
                        && adapter.NetworkInterfaceType != NetworkInterfaceType.Tunnel
                        && adapter.OperationalStatus == OperationalStatus.Up)
                    {
                        nicSet.Add(GetExactNicName(adapter.Description));
                        
                    }
                }


                // get from performance counter category as there are two lists are not same NIC, besides loop back, etc,
                // so here to con nic from perfCounter match the actual nics
                PerformanceCounterCategory perfCategory = new PerformanceCounterCategory(NETWORK_INTERFACE);
                // Only names present in both lists are kept. This drops counter instances for
                // adapters that are down or filtered out above, and adapters that have no counter
                // instance.
                foreach (string nicInstance in perfCategory.GetInstanceNames())
                {
                    if (nicSet.Contains(nicInstance))
                    {
                        perfNicInstances.Add(nicInstance); 
                    }
                }
            }
            catch (Exception e)
            {
                // On an error the instances matched so far are still returned, possibly none.
                NcLogger.Error(logger, e.StackTrace);
            }
            return perfNicInstances;
        }

        /// <summary>
        /// Builds one sent and one received counter per active NIC in the same loop, so both lists
        /// have the same length and order.
        /// </summary>
        private Tuple<List<PerformanceCounter>, List<PerformanceCounter>> GetMonitorCounters()
        {
            HashSet<string> nicSet = GetActiveNics();

            List<PerformanceCounter>  sentCounters = new List<PerformanceCounter>();
            List<PerformanceCounter>  receivedCounters = new List<PerformanceCounter>();
            foreach (string nicInstance in nicSet)
            {
                sentCounters.Add(new PerformanceCounter(NETWORK_INTERFACE, NETWORK_BYTE_SENT, nicInstance));
                receivedCounters.Add(new PerformanceCounter(NETWORK_INTERFACE, NETWORK_BYTE_RECEIVED, nicInstance));
            }
            return new Tuple<List<PerformanceCounter>, List<PerformanceCounter>>(sentCounters, receivedCounters);
        }

        /// <summary>
        /// Same as GetMonitorCounters, with a third list of Bytes Total/sec counters.
        /// </summary>
        private Tuple<List<PerformanceCounter>, List<PerformanceCounter>, List<PerformanceCounter>> GetMonitorCounterTuple()
        {
            HashSet<string> nicSet = GetActiveNics();

            List<PerformanceCounter> sentCounters = new List<PerformanceCounter>();
            List<PerformanceCounter> receivedCounters = new List<PerformanceCounter>();
            List<PerformanceCounter> totalCounters = new List<PerformanceCounter>();
            foreach (string nicInstance in nicSet)
            {
                sentCounters.Add(new PerformanceCounter(NETWORK_INTERFACE, NETWORK_BYTE_SENT, nicInstance));
                receivedCounters.Add(new PerformanceCounter(NETWORK_INTERFACE, NETWORK_BYTE_RECEIVED, nicInstance));
                totalCounters.Add(new PerformanceCounter(NETWORK_INTERFACE, NETWORK_BYTE_TOTAL, nicInstance));
            }
            return new Tuple<List<PerformanceCounter>, List<PerformanceCounter>, List<PerformanceCounter>>(sentCounters, receivedCounters, totalCounters);
        }

        public NetworkUsage GetNetworkUsage()
        {
            // Active NICs are looked up again on each call, so adapters that change state between
            // calls are picked up.
            Tuple<List<PerformanceCounter>, List<PerformanceCounter>> counterTuple = GetMonitorCounters();
            List<PerformanceCounter> sentCounters = counterTuple.Item1;
            List<PerformanceCounter> receivedCounters = counterTuple.Item2;

            try
            {
                PerformanceCounterHelper.PeformNext(sentCounters);
                PerformanceCounterHelper.PeformNext(receivedCounters);

                // The one-second pause between the two reads sets the sampling interval for these
                // per-second rates.
                Thread.Sleep(1000);

                float sentBytes = PerformanceCounterHelper.GetNextValue(sentCounters);
                float receivedBytes = PerformanceCounterHelper.GetNextValue(receivedCounters);

                // The casts to long drop any fraction of a byte per second.
                return new NetworkUsage()
                {
                    SentBytes = (long)sentBytes,
                    ReceivedBytes = (long)receivedBytes,
                   
                };
            }
            finally
            {
                // All counters are closed even when a read throws.
                PerformanceCounterHelper.Close(sentCounters);
                PerformanceCounterHelper.Close(receivedCounters);
              
            }

        }
    }
}
