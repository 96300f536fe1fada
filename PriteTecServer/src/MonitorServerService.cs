/*
 * Runs the monitor server as a Windows service. OnStart installs an app-domain unhandled-exception
 * handler, obtains the shared MonitorServerManager and starts it. OnStop removes the handler and
 * stops the manager. If Start returns false, a separate thread asks the service controller to stop
 * this same service after a short delay, so OnStart can return first.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;

using NLog;

using PriteTec.Common;

namespace PriteTec.Server
{
    public partial class MonitorServerService : ServiceBase
    {
        //global application logger
        private static Logger logger = LogManager.GetCurrentClassLogger();

        //エラーハンドラ
        private static UnhandledExceptionEventHandler exHandler;

        /// <summary>
        /// Static so that OnStop can reach the manager started in OnStart; it stays null if OnStart
        /// never reached GetInstance, hence the null check in OnStop.
        /// </summary>
        private static MonitorServerManager monitorManager;

        public MonitorServerService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            NcLogger.Debug(logger, 
                "OnStart() : " + args?.ToString());

            //未処理例外をキャッチするよう設定
            InitExceptionHandler();

            monitorManager = MonitorServerManager.GetInstance();

            bool ret = monitorManager.Start();
            NcLogger.Debug(logger, "OnStart() Result : " + ret.ToString());

            //起動失敗時はサービスの自動停止を行う
            if (!ret)
            {
                // Stopping runs on its own thread so that OnStart is not blocked and can finish
                // before the stop request is made.
                Thread closeServiceThread = new Thread(
                    new ParameterizedThreadStart(CloseService));
                closeServiceThread.Start(this.ServiceName);
            }
        }


        protected override void OnPause()
        {
            NcLogger.Debug(logger, "OnPause()");
        }


        protected override void OnStop()
        {
            NcLogger.Debug(logger, "OnStop() Started");

            //未処理例外ハンドラを除去
            CloseExceptionHandler();

            if (monitorManager != null)
                monitorManager.Stop();

            NcLogger.Debug(logger, "OnStop() Ended");
        }


        protected override void OnShutdown()
        {
            NcLogger.Debug(logger, "OnShutdown()");
        }



        /// <summary>
        /// 未処理例外ハンドラの設定
        /// </summary>
        private void InitExceptionHandler()
        {
            // The delegate is created once and reused, so the instance added with += is the same
            // one that CloseExceptionHandler later removes with -=.
            if (exHandler == null)
            {
                exHandler = 
                    new UnhandledExceptionEventHandler(
                        PriteTecExceptionHandler.Handle_UnhandledException);
            }

            // 未処理例外ハンドラを追加する
            AppDomain.CurrentDomain.UnhandledException += exHandler;
        }

        /// <summary>
        /// 未処理例外ハンドラの除去
        /// </summary>
        private void CloseExceptionHandler()
        {
            if (exHandler == null)
                return;

            // 未処理例外ハンドラを除去する
            AppDomain.CurrentDomain.UnhandledException -= exHandler;
        }



        /// <summary>
        /// サービスの停止
        /// </summary>
        /// <param name="serviceNameObj">サービス名オブジェクト</param>
        private static void CloseService(object serviceNameObj)
        {
            ServiceController service = new ServiceController(
                serviceNameObj.ToString());

            try
            {
                //OnStart()終了待ち
                Thread.Sleep(2000);

                // Waits up to 10000 ms (10 s) for the Stopped status; a timeout or controller
                // failure goes to the catch, which only logs the stack trace.
                TimeSpan timeout = TimeSpan.FromMilliseconds(10000);

                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (Exception ex)
            {
                NcLogger.Error(logger, ex.StackTrace);
            }
        }
    }
}
