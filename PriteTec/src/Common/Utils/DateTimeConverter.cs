using System;
using System.Diagnostics;

namespace PriteTec.Common.Utils
{
    /// <summary>
    /// Unix times are in milliseconds.
    /// </summary>
    public static class DateTimeConverter
    {
        public static long GetCurrentUnixTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static long DateTimeToUnixTime(DateTime dateTime)
        {
            return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Time since the machine started (the stopwatch clock counts from boot).
        /// </summary>
        public static TimeSpan GetUptime()
        {
            return TimeSpan.FromSeconds(Stopwatch.GetTimestamp() / (double)Stopwatch.Frequency);
        }
    }
}
