/*
 * Reads an Android package file's details and installs it on a phone. The constructor resolves the
 * path and loads a permission catalogue from permInfo.xml into PermissionDictionary. On load the
 * form shows the file size, runs aapt "d badging", lowercases its output and passes it through a
 * fixed chain of parsers that fill the labels, the icon and the permission panel. Installing runs
 * on a background thread against the chosen AnDroidClient and reports back on the UI thread, where
 * success starts a countdown that closes the form. Static helpers also write a file-type
 * association to the registry and fetch shell icons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using AdbTools;

using ICSharpCode.SharpZipLib.Zip;

using Microsoft.Win32;

namespace ApkInstallHelper
{
    public partial class ApkInstallHelper : Form
    {
        /// <summary>
        /// SHGetFileInfo fills the SHFILEINFO passed by reference and returns zero on failure,
        /// which GetFileIcon and GetDirectoryIcon turn into a null result.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        /// <summary>
        /// FindWindow matches on both window class and title. It is used by But_StarHelper_Click to
        /// locate an already running helper window.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Keys are permission names lowercased on load, so they match the lowercased aapt output.
        /// A duplicate name in the XML makes Add throw inside the constructor's try, which stops
        /// loading at that entry.
        /// </summary>
        Dictionary<string, Permission> PermissionDictionary = new Dictionary<string, Permission>();
        /// <summary>
        /// Set by the first successful device choice and reused by every later install, so the
        /// picker is shown only until a device has been chosen.
        /// </summary>
        AnDroidClient selectAdc;//保留下的手机
        String filepath;
        FileInfo apkFile;
        /// <summary>
        /// When this is non-null at close, ApkInstallHelper_FormClosed deletes that file.
        /// </summary>
        string newpath;
        int FormState;
        /// <summary>
        /// Field initializers run before the constructor body, so a missing icon file fails
        /// construction. The icon's width also sets the x offset of every permission title, so
        /// titles line up whether or not a row has an icon.
        /// </summary>
        Bitmap warningIcon = new Bitmap(Application.StartupPath + "/images/Littleicons/warning_32.png");
        /// <summary>
        /// Holds 还行 permissions until GetPermission has finished, so they are drawn below all 危险
        /// rows.
        /// </summary>
        List<Permission> PermissionList = new List<Permission>();
        /// <summary>
        /// The y position in Pan_Permission where the next permission row starts.
        /// DrawPermissionItem advances it after each row.
        /// </summary>
        int rowTop = 10;
        /// <summary>
        /// Written by the install worker thread and read by InstallEnd after Invoke has moved
        /// control back to the UI thread.
        /// </summary>
        string InstallMessage = string.Empty;
        /// <summary>
        /// Countdown for timer1, which ticks every 1000 ms. The label shows 3, 2, 1, 0 on four
        /// ticks, and the fourth tick closes the form.
        /// </summary>
        int time = 3;

        /// <summary>
        /// The field order and the fixed string sizes of 260 and 80 follow the Win32 SHFILEINFO
        /// layout. Marshal.SizeOf of this struct is passed as cbSizeFileInfo.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Values are ORed into uFlags. SHGFI_LARGEICON is zero, so adding it leaves the flags
        /// unchanged.
        /// </summary>
        public enum SHGFI
        {
            SHGFI_ICON = 0x000000100,
            SHGFI_LARGEICON = 0x000000000,///默认
            SHGFI_USEFILEATTRIBUTES = 0x000000010
        }

        public ApkInstallHelper(String _filepath)
        {
            InitializeComponent();
            if (!File.Exists(_filepath))
            {
                // If the raw path is not found, it is passed through the system default code page
                // and checked again. Characters that code page cannot hold are replaced in the
                // result.
                byte[] bytes = Encoding.Default.GetBytes(_filepath);
                filepath = Encoding.Default.GetString(bytes);

                if (!File.Exists(filepath))
                {
                    MessageBox.Show(filepath + "文件无法打开！");
                    Application.Exit();
                }
            }
            else
            {
                filepath = _filepath;
            }

            // A missing child node or a non-numeric level throws, and the empty catch leaves only
            // the entries added before that point.
            try
            {
                string filename = Path.GetFileName(filepath);
                // Example: a 20-character name is shown as its first 15 characters plus "...", 18
                // characters in all.
                if (filename.Length > 15)
                {
                    filename = filename.Substring(0, 15) + "...";
                }
                Lab_FileName.Text = filename;

                XmlDocument xml = new XmlDocument();
                xml.Load(Application.StartupPath + "\\permInfo.xml");
                XmlNodeList permlist = xml.SelectNodes("response/Permission");
                foreach (XmlNode permnode in permlist)
                {
                    Permission p = new Permission();
                    string name = permnode.SelectSingleNode("name").InnerText.ToLower();
                    string perstring = permnode.SelectSingleNode("perstring").InnerText;
                    string grostring = permnode.SelectSingleNode("grostring").InnerText;
                    int level = int.Parse(permnode.SelectSingleNode("level").InnerText);
                    p.Name = name;
                    p.PermissionInfo = perstring;
                    p.Grostring = grostring;
                    // A level of 0 maps to 还行 and any other number maps to 危险.
                    if (level == 0)
                    {
                        p.Level = WoringType.还行;
                    }
                    else
                    {
                        p.Level = WoringType.危险;
                    }
                    PermissionDictionary.Add(p.Name, p);
                }
            }
            catch 
            { 
            }

        }
        private void ApkInstallHelper_Load(object sender, EventArgs e)
        {
            // A missing file was reported by the constructor, whose Application.Exit does not stop the
            // message loop that starts after it: the window closes here instead.
            if (File.Exists(filepath))
            {
                // apkFile must be set before GetAPKInfor, because GetIco reads apkFile.FullName.
                apkFile = new FileInfo(filepath);
                // AdbHelper.GetSizeByString receives the byte count as a decimal string.
                Lab_Size.Text= AdbHelper.GetSizeByString(apkFile.Length.ToString());
                // If parsing throws, the labels keep whatever text they already had, which may be
                // the designer's placeholder values.
                try
                {
                    GetAPKInfor();
                }
                catch 
                { 
                }
            }
            else
                Close();
        }

        /// <summary>
        /// Runs aapt on the UI thread. ReadToEnd blocks until aapt closes its output, so the form
        /// stays unresponsive while the file is parsed.
        /// </summary>
        private void GetAPKInfor()
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "\\apktool\\aapt.exe";
            // The path is quoted only when it contains a space. Otherwise it is passed bare.
            if (filepath.Contains(" "))
            {
                proc.StartInfo.Arguments = "d badging \"" + filepath + "\"";
            }
            else
            {
                proc.StartInfo.Arguments = "d badging " + filepath;
            }
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            proc.Start();
            String outputText = proc.StandardOutput.ReadToEnd();
            if (outputText == null)
            {
                return;
            }
            // The text is encoded with the default code page and the bytes are decoded as UTF-8.
            // It is then lowercased, so all later key searches use lowercase keys and every
            // extracted value, including the icon path and the label, is lowercase too.
            byte[] bytes = Encoding.Default.GetBytes(outputText);
            outputText = Encoding.UTF8.GetString(bytes);
            outputText = outputText.ToLower();
            // GetName must run before GetLabel, which falls back to Lab_Pak.Text. An exception in
            // any step is caught in ApkInstallHelper_Load and skips all later steps.
            GetVersionName(outputText);
            GetName(outputText);
            GetLabel(outputText);
            GetIco(outputText);
            GetSdkVi(outputText);
            GetPermission(outputText);
            // 危险 permissions were already drawn inside GetPermission, so these 还行 rows follow them
            // in the panel.
            foreach (Permission p in PermissionList)
            {
                DrawPermissionItem(p);
            }
        }

        private void DrawPermission()
        { 

        }

        /// <summary>
        /// Handles one permission per call and recurses on the text after it, so the recursion
        /// depth equals the number of "uses-permission:'" markers. Example:
        /// "uses-permission:'android.permission.internet'" yields the name
        /// android.permission.internet, which is then looked up in PermissionDictionary.
        /// </summary>
        private void GetPermission(String output)
        {
            string key = "uses-permission:'";
            int index = output.IndexOf(key, 0, output.Length);
            if (index < 0)
            {
                return;
            }
            // Drops everything up to and including the key, so the name starts at index 0 and
            // index becomes the position of its closing quote.
            output = output.Substring(index + key.Length, output.Length - index - key.Length);
            index = output.IndexOf("'", 0, output.Length);
            string name = output.Substring(0, index);
            Permission p;
            if (PermissionDictionary.ContainsKey(name))
            {
                p = PermissionDictionary[name];
            }
            else {
                // A permission that permInfo.xml does not list is skipped; the scan goes on.
                GetPermission(output.Substring(index + 1));
                return;
            }
            // A name that appears twice in the output is queued or drawn twice, because nothing
            // tracks names already handled.
            if (p.Level == WoringType.还行)
            {
                PermissionList.Add(p);
            }
            else
            {
                DrawPermissionItem(p);
            }
            output = output.Substring(index + 1, output.Length - index - 1);
            GetPermission(output);
        }

        /// <summary>
        /// Lays out one permission row at vertical offset rowTop. The title sits at rowTop+8 and the
        /// description at rowTop+15+17. rowTop then moves below the description plus 5 px.
        /// </summary>
        private void DrawPermissionItem(Permission p)
        {
            // Only 危险 rows get the warning icon, placed at x = 5 on the row's top line.
            if (p.Level == WoringType.危险)
            {
                PictureBox warningPicture = new PictureBox();
                warningPicture.Image = warningIcon;
                warningPicture.SizeMode = PictureBoxSizeMode.AutoSize;
                warningPicture.Location = new Point(5, rowTop);
                Pan_Permission.Controls.Add(warningPicture);
            }
            Label title = new Label();
            title.Text = p.PermissionInfo;
            // The x offset is 5 + icon width + 10. Because title.Size is fixed at 200 x 17,
            // title.Height below is always 17, so the description sits at rowTop + 32.
            title.Location = new Point(5 + warningIcon.Width + 10, rowTop + 8);
            title.Font = new Font(this.Font, FontStyle.Bold);
            Graphics g = this.CreateGraphics();
            title.Size = new Size(200, 17);
            Pan_Permission.Controls.Add(title);
            Label description = new Label();
            description.Text = p.Grostring;
            description.Location = new Point(20, rowTop + 15 + title.Height);
            string wrapped = string.Empty;
            string line = string.Empty;
            // With the designer sizes, Pan_Permission is 270 px wide and the description starts at
            // x = 20, so lines wrap at 270 - 20 - 35 = 215 px.
            int width = Pan_Permission.Width - description.Location.X - 35;
            // Builds the text one character at a time. When the measured line exceeds the width,
            // that line, including the character that crossed the limit, is closed with CRLF. At
            // the last index the unfinished line is appended. An empty Grostring produces an empty
            // label.
            for (int i = 0; i < description.Text.Length; i++)
            {
                line += description.Text[i];
                SizeF length = g.MeasureString(line, this.Font);
                if (length.ToSize().Width > width)
                {
                    line += "\r\n";
                    wrapped += line;
                    line = string.Empty;
                    continue;
                }
                if (i == description.Text.Length - 1)
                {
                    wrapped += line;
                    break;
                }
            }
            description.Text = wrapped;
            // Sizing the label from the wrapped text makes its height grow with the number of
            // lines.
            description.Size = g.MeasureString(description.Text, this.Font).ToSize();

            Pan_Permission.Controls.Add(description);
            // Example: with rowTop 10 the title is at 18 and the description at 42. If the
            // description measures 34 px high, the next row starts at 42 + 34 + 5 = 81.
            rowTop = description.Location.Y + description.Height + 5;
        }

        private void GetVersionName(String output)
        {
            String key = "versionname";
            int start = output.IndexOf(key, 0, output.Length);
            if (start < 0)
            {
                return;
            }
            // Takes the text up to the end of the line and then the first quoted value in it. If
            // the match is on a last line with no CRLF, lineEnd is -1 and Substring throws.
            int lineEnd = output.IndexOf("\r\n", start);
            String line = output.Substring(start, lineEnd - start);
            int open = line.IndexOf("'", 0);
            int close = line.IndexOf("'", open + 1);
            Lab_Vi.Text = line.Substring(open + 1, close - open - 1);
        }

        /// <summary>
        /// The value is read from the first "package: name" up to the next space. Example:
        /// "package: name='com.example.app' versioncode='3'" gives com.example.app.
        /// </summary>
        private void GetName(String output)
        {
            String key = "package: name";
            int start = output.IndexOf(key, 0, output.Length);
            if (start < 0)
            {
                return;
            }
            int end = output.IndexOf(" ", start + key.Length);
            string field = output.Substring(start, end - start);
            int open = field.IndexOf("'", 0);
            int close = field.IndexOf("'", open + 1);
            Lab_Pak.Text = field.Substring(open + 1, close - open - 1);
        }

        /// <summary>
        /// Unlike GetName, this reads up to the next quote rather than the next space, so a label
        /// containing spaces comes through whole. Example: "application: label='my app'" gives my
        /// app.
        /// </summary>
        private void GetLabel(String output)
        {
            String key = "application: label";
            int start = output.IndexOf(key, 0, output.Length);
            if (start == -1)
            {
                Lab_Softname.Text = Lab_Pak.Text;
                return;
            }
            int open = output.IndexOf("'", start + key.Length);
            int close = output.IndexOf("'", open + 1);
            Lab_Softname.Text = output.Substring(open + 1, close - open - 1);
        }

        /// <summary>
        /// Uses the first "icon" anywhere in the output, then the quoted value up to the next
        /// space. Example: "icon='res/drawable/icon.png'" gives res/drawable/icon.png, which is
        /// then looked up inside the package. The result of UnZipFile is ignored, so a failure only
        /// leaves pictureBox1 empty.
        /// </summary>
        private void GetIco(String output)
        {
            String key = "icon";
            int start = output.IndexOf(key, 0, output.Length);
            if (start < 0)
            {
                return;
            }
            int end = output.IndexOf(" ", start + key.Length);
            string field = output.Substring(start, end - start);
            int open = field.IndexOf("'", 0);
            int close = field.IndexOf("'", open + 1);
            String iconpath = field.Substring(open + 1, close - open - 1);
            String err = "";
            UnZipFile(apkFile.FullName, iconpath, out err);
        }

        /// <summary>
        /// 从zip格式的文件中读取图标。
        /// </summary>
        /// <param name="zipFilePath">压缩文件路径</param>
        /// <param name="icopath">图标在压缩文件中的路径</param>
        /// <param name="err">错误信息</param>
        /// <returns>读取是否成功</returns>
        public bool UnZipFile(string zipFilePath,string icopath, out string err)
        {
            err = "";
            if (zipFilePath == string.Empty)
            {
                err = "压缩文件不能为空！";
                return false;
            }
            if (!File.Exists(zipFilePath))
            {
                err = "压缩文件不存在！";
                return false;
            }
            //读取压缩文件(zip文件)
            try
            {
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFilePath)))
                {
                    ZipEntry theEntry;
                    // Walks the entries in stream order and stops at the first whose name equals
                    // icopath exactly. Since icopath is lowercase, only entry names written in
                    // lowercase can match.
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (icopath.Equals(theEntry.Name))
                        {
                            string directoryName = Path.GetDirectoryName(theEntry.Name);
                            string fileName = Path.GetFileName(theEntry.Name);
                            if (!directoryName.EndsWith("\\"))
                            {
                                directoryName += "\\";
                            }
                            // An entry with an empty file name is a directory, so it is skipped
                            // and the scan continues.
                            if (fileName != string.Empty)
                            {
                                // The bitmap keeps a copy of the entry's data: GDI+ reads from its
                                // stream for as long as the bitmap lives, and the zip stream is closed
                                // at the end of the using block.
                                MemoryStream icon = new MemoryStream();
                                // CopyTo reads only the current entry's data from the
                                // ZipInputStream.
                                s.CopyTo(icon);
                                Bitmap bitmap = new Bitmap(icon,false);
                                pictureBox1.Image = bitmap;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }
            // Returns true even when no entry matched, in which case pictureBox1 is left
            // unchanged.
            return true;
        }

        /// <summary>
        /// Example: "sdkversion:'8'" gives "8", which is shown as Android 2.2. Any value outside 1
        /// to 9, such as 15, is shown as just "Android".
        /// </summary>
        private void GetSdkVi(String output)
        {
            String key = "sdkversion";
            int start = output.IndexOf(key, 0, output.Length);
            if (start < 0)
            {
                return;
            }
            int end = output.IndexOf(" ", start + key.Length);
            string field = output.Substring(start, end - start);
            int open = field.IndexOf("'", 0);
            int close = field.IndexOf("'", open + 1);
            String sdkini = field.Substring(open + 1, close - open - 1);
            switch (sdkini)
            {
                case "1":
                    sdkini = "Android 1.0";
                    break;
                case "2":
                    sdkini = "Android 1.1";
                    break;
                case "3":
                    sdkini = "Android 1.5";
                    break;
                case "4":
                    sdkini = "Android 1.6";
                    break;
                case "5":
                    sdkini = "Android 2.0";
                    break;
                case "6":
                    sdkini = "Android 2.01";
                    break;
                case "7":
                    sdkini = "Android 2.1";
                    break;
                case "8":
                    sdkini = "Android 2.2";
                    break;
                case "9":
                    sdkini = "Android 2.3";
                    break;
                default:
                    sdkini = "Android";
                    break;
            }
            Lab_Sdkvi.Text =sdkini;
        }

        /// <summary>
        /// Points a file type at an executable. The HKCR type key gets the default value "Exec",
        /// and HKCR\Exec\shell\open\command gets a command such as "C:\x\app.exe" "%1", so opening
        /// such a file runs the program with the file's path. Opening HKCR for writing needs
        /// elevated rights, and a failure there shows a message and writes nothing.
        /// </summary>
        public static void SaveReg(string p_Filename, string p_FileTypeName)
        {

            RegistryKey root;
            RegistryKey fileKey;
                try
                {
                    root = Registry.ClassesRoot.OpenSubKey("", true);
                    fileKey = root.OpenSubKey(p_FileTypeName);
                    if (fileKey != null) root.DeleteSubKeyTree(p_FileTypeName);//删除旧注册表项
                    root.CreateSubKey(p_FileTypeName);
                }
                catch
                {
                    MessageBox.Show("权限不足，请切换Admin 用户再试");
                    return;
                }
            fileKey = root.OpenSubKey(p_FileTypeName, true);
            fileKey.SetValue("", "Exec");

            // An existing Exec key is deleted and rebuilt, so no verbs from an earlier
            // registration remain under it.
            fileKey = root.OpenSubKey("Exec", true);//尝试删除原有的子键
            if (fileKey != null) root.DeleteSubKeyTree("Exec");

            root.CreateSubKey("Exec");
            fileKey = root.OpenSubKey("Exec", true);
            fileKey.CreateSubKey("shell");
            fileKey = fileKey.OpenSubKey("shell", true);
            fileKey.CreateSubKey("open");
            fileKey = fileKey.OpenSubKey("open", true);
            fileKey.CreateSubKey("command");
            fileKey = fileKey.OpenSubKey("command", true);
            String command = "\"" + p_Filename + "\" \"%1\"";
            fileKey.SetValue("", command);
        }

        /// <summary>
        /// Removes the two keys that SaveReg writes: the type key and the shared Exec key.
        /// </summary>
        public static void DelReg(string p_FileTypeName) {
            RegistryKey root = Registry.ClassesRoot.OpenSubKey("", true);
            RegistryKey fileKey = root.OpenSubKey(p_FileTypeName);
            if (fileKey != null) root.DeleteSubKeyTree(p_FileTypeName);//删除旧注册表项
            // fileKey was read before the deletion above, so Exec is removed only when the type
            // key existed.
            if (fileKey != null) root.DeleteSubKeyTree("Exec");
        }


        private void But_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// With SHGFI_USEFILEATTRIBUTES, attributes 0 are used instead of reading the path, so the
        /// icon is chosen from the name's extension and the file need not exist.
        /// </summary>
        public static Icon GetFileIcon(string p_Path)
        {
            SHFILEINFO shfi = new SHFILEINFO();

            if (SHGetFileInfo(p_Path, 0, ref shfi,
               (uint)Marshal.SizeOf(shfi),
               (uint)(SHGFI.SHGFI_ICON | SHGFI.SHGFI_USEFILEATTRIBUTES)).Equals(IntPtr.Zero))
                return null;
            return Icon.FromHandle(shfi.hIcon);
        }


        public static Icon GetDirectoryIcon()
        {
            SHFILEINFO shfi = new SHFILEINFO();
            if (SHGetFileInfo("", 0, ref shfi,
               (uint)Marshal.SizeOf(shfi),
               (uint)(SHGFI.SHGFI_ICON | SHGFI.SHGFI_LARGEICON)).Equals(IntPtr.Zero))
                return null;
            return Icon.FromHandle(shfi.hIcon);
        }

        /// <summary>
        /// If the device dialog is closed without a choice, selectAdc stays null and nothing
        /// happens. The next click opens the dialog again.
        /// </summary>
        private void But_Install_Click(object sender, EventArgs e)
        {
            if (selectAdc == null)
            {
                SelectPhoneForm selectdeviceForm = new SelectPhoneForm();
                selectdeviceForm.ShowDialog();
                selectAdc = selectdeviceForm.Selectedadc;
            }
            if (selectAdc != null)
            {
                // All three buttons stay disabled until InstallEnd runs. They are enabled again
                // only on failure.
                But_Close.Enabled = false;
                But_Install.Enabled = false;
                But_StarHelper.Enabled = false;
                pictureBox3.Show();
                // A background thread keeps the form responsive during the install and does not
                // keep the process alive after the window closes.
                Thread t = new Thread(install);
                t.IsBackground = true;
                t.Start();
            }
        }

        public void install()
        {
            InstallMessage = selectAdc.install(filepath,true);
            // Invoke runs InstallEnd on the UI thread and blocks this worker until it returns,
            // including while the result message box is open.
            this.Invoke(new EventHandler(InstallEnd));
        }

        private void InstallEnd(object o, EventArgs e) {
            Lab_Insatllendinfo.Show();
            // Only this exact reply counts as success. Every other message shows the failure text
            // and re-enables the buttons for another try.
            if (InstallMessage.Equals("安装成功"))
            {
                Lab_Insatllendinfo.Text = InstallMessage;
                Lab_InfoClose.Show();
                // Starts the countdown in timer1_Tick. The buttons stay disabled, so the form
                // closes on its own.
                timer1.Enabled = true;
            }
            else
            {
                But_Close.Enabled = true;
                But_Install.Enabled = true;
                But_StarHelper.Enabled = true;
                Lab_Insatllendinfo.Text = "安装失败";
            }
            pictureBox3.Hide();
            MessageBox.Show(InstallMessage, "结果");
        }

        private void ApkInstallHelper_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (newpath != null)
            {
                File.Delete(newpath);
            }
        }

        /// <summary>
        /// Uninstalls the package named in Lab_Pak. 属性就绪 is treated as success, and any other
        /// ErrorType is shown by its enum name. FormState becomes 3 either way.
        /// </summary>
        private void UninstallSoft() {
            AdbHelper.FindClient();
            ErrorType err = AdbHelper.Uninstall(Lab_Pak.Text);
            if (err != ErrorType.属性就绪)
            {
                MessageBox.Show(err.ToString());
            }
            else {
                MessageBox.Show(Lab_Softname.Text + "卸载成功!");
            }
            FormState = 3;
        }

        private void But_StarHelper_Click(object sender, EventArgs e)
        {
            Boolean createdNew;
            new Mutex(false, "www.jalleto.com", out createdNew);
            // createdNew is false when another process already created this named mutex. In that case
            // the running window is brought forward instead of starting a second copy. ShowWindow
            // with 1 shows it normally. If no window matches, the handle is zero and nothing is
            // shown.
            if (createdNew == false)
            {
                IntPtr hWnd_littlehelper = FindWindow("WindowsForms10.Window.8.app.0.33c0d9d", "傲游手机助手");
                ShowWindow(hWnd_littlehelper, 1);
                return;
            }
            // Reached only when this process created the named mutex, meaning no other holder
            // exists. The executable is started from the application's base directory.
            System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + "SolmerexLittleHelper.exe");
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The label is updated before time is decremented, so it shows the value for the
            // current second. The form closes once time drops below zero.
            Lab_InfoClose.Text = "安装完成,将在"+time.ToString()+"秒后关闭";
            time--;
            if (time < 0) {
                timer1.Enabled = false;
                this.Close();
            }
        }

    }
}
