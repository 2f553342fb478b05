// Stand-in for FtpFileManager.exe, a separate tool the program only starts (ToolsForm,
// AdbHelper.OpenFtpFileManager). Shows a window listing the folder given on the command line (or the
// current one); closing it ends the program.
using System;
using System.IO;
using System.Windows.Forms;

namespace Stubs
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form f = new Form();
            f.Text = "FtpFileManager";
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            string dir = args.Length > 0 ? args[0] : Environment.CurrentDirectory;
            try { list.Items.AddRange(Directory.GetFileSystemEntries(dir)); }
            catch (Exception ex) { list.Items.Add(ex.Message); }
            f.Controls.Add(list);
            Application.Run(f);
        }
    }
}
