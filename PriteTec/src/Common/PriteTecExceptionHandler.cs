/*
 * Logs an unhandled exception at error level through this class's logger; the handler's signature
 * matches AppDomain.UnhandledException.
 */
using System;
using NLog;

namespace PriteTec.Common
{
    public static class PriteTecExceptionHandler
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public static void Handle_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            NcLogger.Error(logger, "Unhandled exception : " + e.ExceptionObject);
        }
    }
}
