/*
 * Builds a maximized GTK window that shows a kanban web page in an embedded WebKit view, with a
 * shutdown button packed below it. The page address uses the KANBAN_SERVER environment variable if
 * set, otherwise a built-in default server, and always appends a fixed line and station query.
 * Closing the window stops the GTK main loop.
 */
using Gtk;
using WebKit;
using NLog;

namespace ProductionLineControl
{
    public class MainWindow : Window
    {
        private WebView webView;
        private Button shutdownBtn;
        private readonly Logger logger = LogManager.GetCurrentClassLogger();

        public MainWindow() : base("WinForms模拟浏览器")
        {
            // 设置窗口大小
            SetDefaultSize(800, 600);

            // 关闭窗口时退出应用程序
            DeleteEvent += (o, args) => Application.Quit();

            // 创建垂直布局
            VBox vbox = new VBox(false, 2);

            // 构建 URL
            string url = (System.Environment.GetEnvironmentVariable("KANBAN_SERVER") ?? "http://192.168.0.17:8888") + "/#/kanban?lineCode=CX01&stationCode=GW01";
            logger.Info("网页Url:" + url + "获取成功！");

            // 创建 WebView 实例
            webView = new WebView();
            // 加载网页
            webView.LoadUri(url);
            // This runs right after LoadUri returns, so it only records that loading was started,
            // not that the page finished loading.
            logger.Info("加载网页成功！");

            // 将 WebView 添加到布局中
            vbox.PackStart(webView, true, true, 0);

            // 创建关机按钮
            shutdownBtn = new Button("关机");
            shutdownBtn.Clicked += (sender, e) =>
            {
                // 执行关机命令
                System.Diagnostics.Process.Start("sudo", "shutdown -h now");
                this.logger.Info("关机命令发送成功！");
            };
            // 将关机按钮添加到布局中
            vbox.PackStart(shutdownBtn, false, false, 0);

            // 将布局添加到窗口中
            Add(vbox);
            ShowAll();
            Maximize();
        }
    }
}
