/*
 * Starts the install helper window for one APK. The APK comes from the first argument or, without
 * arguments, from a file dialog; cancelling the dialog exits without showing any window.
 */
using System;
using System.Windows.Forms;

namespace ApkInstallHelper
{
    static class Program
    {
        /// <summary>
        /// 以 apk 路径启动（文件关联 "%1"）时直接打开；无参数（工具页）时先选择一个 apk。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string path;
            if (args.Length > 0)
            {
                // Only args[0] is used; any further arguments are ignored.
                path = args[0];
            }
            else
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "APK文件(*.apk)|*.apk";
                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                path = ofd.FileName;
            }
            Application.Run(new ApkInstallHelper(path));
        }
    }
}
