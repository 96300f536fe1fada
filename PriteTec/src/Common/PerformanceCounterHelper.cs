using System.Collections.Generic;
using System.Diagnostics;

namespace PriteTec.Common
{
    /// <summary>
    /// Priming, reading and closing of performance counters, one at a time or as a group.
    /// </summary>
    public static class PerformanceCounterHelper
    {
        /// <summary>
        /// Takes the first sample of rate counters, whose first NextValue has nothing to compare.
        /// </summary>
        public static void PeformNext(params PerformanceCounter[] counters)
        {
            PeformNext(new List<PerformanceCounter>(counters));
        }

        public static void PeformNext(List<PerformanceCounter> counters)
        {
            foreach (PerformanceCounter counter in counters)
            {
                counter.NextValue();
            }
        }

        public static float GetNextValue(PerformanceCounter counter)
        {
            return counter.NextValue();
        }

        /// <summary>
        /// The sum of the counters' next values, e.g. the bytes of every network adapter.
        /// </summary>
        public static float GetNextValue(List<PerformanceCounter> counters)
        {
            float sum = 0;
            foreach (PerformanceCounter counter in counters)
            {
                sum += counter.NextValue();
            }
            return sum;
        }

        public static void Close(PerformanceCounter counter)
        {
            if (counter != null)
            {
                counter.Close();
                counter.Dispose();
            }
        }

        public static void Close(List<PerformanceCounter> counters)
        {
            if (counters != null)
            {
                counters.ForEach(Close);
            }
        }
    }
}
