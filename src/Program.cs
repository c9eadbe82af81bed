using Gtk;
using NLog;
using System;

namespace ProductionLineControl
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // 配置 NLog
            var config = new NLog.Config.LoggingConfiguration();
            // The date is fixed once at startup, so a run that passes midnight keeps writing to
            // the start day's file.
            var fileTarget = new NLog.Targets.FileTarget("logfile") { FileName = "logs/" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt" };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, fileTarget, "*");
            NLog.LogManager.Configuration = config;
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Info("应用程序开始启动！");

            // Init must come before any widget is created.
            Application.Init();
            new MainWindow();
            // Run blocks until Application.Quit is called from the window's DeleteEvent, so the
            // next log line is written only after the window closes.
            Application.Run();

            logger.Info("应用程序启动成功！");
        }
    }
}
