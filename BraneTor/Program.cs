/*
 * Lets only one instance run, shows the splash, then runs MainForm until it closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BraneTor
{
    static class Program
    {
        /// <summary>
        /// 操作系统版本（主窗体据此判断是否为XP）
        /// </summary>
        public static OperatingSystem os = Environment.OSVersion;

        /// <summary>
        /// 单实例互斥量，ApkInstallHelper 通过同名互斥量判断主程序是否已运行
        /// </summary>
        private static Mutex mutex;

        [STAThread]
        static void Main()
        {
            bool isSet;
            // isSet is false when another process already owns the named mutex; that instance
            // keeps running and this one exits.
            mutex = new Mutex(false, "www.jalleto.com", out isSet);
            if (!isSet)
            {
                return;//已经运行
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SplashScreen.ShowSplashScreen();
            Application.Run(new MainForm());
            // Keeps the mutex reachable until the message loop ends, so it is not collected and
            // released early.
            GC.KeepAlive(mutex);
        }
    }
}
