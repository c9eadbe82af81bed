/*
 * Integration tests that run the application's real entry point and drive its GTK main window. The
 * first test points KANBAN_SERVER at a local HTTP listener, and a GLib timer closes the window
 * once a request arrives or 60 seconds pass. It then checks the request path and the log lines
 * written while the window was open. The second test clicks the shutdown button with a stub sudo
 * first on PATH.
 */
using Gtk;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProductionLineControl.Tests
{
    public class ProgramTests
    {
        [Fact]
        public async Task StartLoadsKanbanPageAndEndsWhenWindowCloses()
        {
            // Binding to port 0 gets a free port, and stopping the probe releases it for
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string server = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add(server + "/");
            listener.Start();
            var request = listener.GetContextAsync();
            Environment.SetEnvironmentVariable("KANBAN_SERVER", server);
            string log = Path.Combine(AppContext.BaseDirectory, "logs", DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            // Deleting today's log leaves only this run's lines for the assertions.
            if (File.Exists(log))
                File.Delete(log);
            string logWhileOpen = null;
            var deadline = DateTime.Now.AddSeconds(60);
            GLib.Timeout.Add(100, () =>
            {
                // Returning true keeps the timer firing every 100 ms.
                if (!request.IsCompleted && DateTime.Now < deadline)
                    return true;
                // FileShare.ReadWrite lets the read succeed while the log may still be open for
                // writing.
                using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    logWhileOpen = reader.ReadToEnd();
                Window.ListToplevels().OfType<MainWindow>().Single().Close();
                return false;
            });

            // Blocks until the main window closes.
            typeof(MainWindow).Assembly.EntryPoint.Invoke(null, null);

            Assert.True(request.IsCompleted, "the kanban server got no request");
            Assert.Equal("/", (await request).Request.Url.AbsolutePath);
            Assert.Contains("应用程序开始启动！", logWhileOpen);
            Assert.Contains("网页Url:" + server + "/#/kanban?lineCode=CX01&stationCode=GW01获取成功！", logWhileOpen);
            Assert.Contains("应用程序启动成功！", logWhileOpen);
        }

        [Fact]
        public void ShutdownButtonRunsShutdownCommand()
        {
            Environment.SetEnvironmentVariable("KANBAN_SERVER", "http://127.0.0.1:9");
            // The ':' separator assumes a Unix PATH.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs")) + ":" + Environment.GetEnvironmentVariable("PATH"));
            File.Delete("sudo.log");
            Application.Init();
            var window = new MainWindow();

            ((Box)window.Child).Children.OfType<Button>().Single(b => b.Label == "关机").Click();

            // Polls for up to 10 seconds in case the command runs after Click returns.
            bool ran = SpinWait.SpinUntil(() => File.Exists("sudo.log") && File.ReadAllText("sudo.log") == "shutdown -h now\n", 10000);
            window.Destroy();
            Assert.True(ran, "sudo.log does not hold the shutdown command");
        }
    }
}
