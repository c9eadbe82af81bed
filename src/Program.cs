/*
 * Sets up NLog to write Debug through Fatal messages to one file per day under logs, then starts
 * GTK, builds the main window and runs the main loop until it quits.
 */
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
            var fileTarget = new NLog.Targets.FileTarget("logfile") { FileName = "logs/${shortdate}.txt" };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, fileTarget, "*");
            NLog.LogManager.Configuration = config;
            Logger logger = LogManager.GetCurrentClassLogger();
            logger.Info("应用程序开始启动！");

            // GTK must be initialized before any widget is created.
            Application.Init();
            new MainWindow();
            logger.Info("应用程序启动成功！");
            Application.Run();
        }
    }
}
