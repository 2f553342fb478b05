/*
 * Shows a small centred borderless window with a startup message and closes it on request. A
 * single static field holds the window between the two calls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraneTor
{
    /// <summary>
    /// 启动画面：Main 在创建主窗体之前显示，主窗体加载完毕后关闭
    /// </summary>
    public static class SplashScreen
    {
        private static Form splash;

        public static void ShowSplashScreen()
        {
            splash = new Form();
            splash.FormBorderStyle = FormBorderStyle.None;
            splash.StartPosition = FormStartPosition.CenterScreen;
            splash.ShowInTaskbar = false;
            splash.Size = new Size(360, 120);
            splash.BackColor = Color.White;
            Label lab = new Label();
            lab.Dock = DockStyle.Fill;
            lab.TextAlign = ContentAlignment.MiddleCenter;
            lab.Text = "手机助手 正在启动...";
            splash.Controls.Add(lab);
            splash.Show();
            // DoEvents lets the window paint before the main thread goes on to build MainForm.
            Application.DoEvents();
        }

        public static void CloseSplashScreen()
        {
            // The null check makes repeated calls, or a close with nothing shown, harmless.
            if (splash != null)
            {
                splash.Close();
                splash.Dispose();
                splash = null;
            }
        }

    }
}
