using NLog;

namespace PriteTec.Common
{
    /// <summary>
    /// Writes one line to the caller's logger at the given level.
    /// </summary>
    public static class NcLogger
    {
        public static void Debug(Logger logger, string message)
        {
            logger.Debug(message);
        }

        public static void Info(Logger logger, string message)
        {
            logger.Info(message);
        }

        public static void Warn(Logger logger, string message)
        {
            logger.Warn(message);
        }

        public static void Error(Logger logger, string message)
        {
            logger.Error(message);
        }
    }
}
