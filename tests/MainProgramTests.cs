using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using BraneTor;
using GarviLin;
using Microsoft.Win32;
using TaskManager;
using Xunit;

/// <summary>Quitting the main program (Application.Exit) closes every form of the test host and kills the adb
/// helpers, so these tests run alone.</summary>
[CollectionDefinition("MainProgram", DisableParallelization = true)]
public class MainProgramCollection { }

/// <summary>The main program (006 BraneTor): MainForm driven in the test host under Xvfb.</summary>
[Collection("MainProgram")]
public class MainProgramTests : PhoneTest
{
    static MainForm Open() { return WebDownloadTests.Open(null); }

    /// <summary>
    /// Reads the private field named field from o; the tests use it to reach controls and sub-pages
    /// that the forms keep private.
    /// </summary>
    static T Get<T>(object o, string field) { return Ui.Get<T>(o, field); }

    /// <summary>
    /// The device tabs follow the phone connection, so a tab's enabled state is the signal polled
    /// to see whether a phone is connected.
    /// </summary>
    static bool Enabled(MainForm f, string tab) { return Get<TitileButton>(f, tab).Enabled; }

    /// <summary>Picks a phone on the home page (its picture, pb_1 ... pb_4) and waits until it is connected.</summary>
    public static void Pick(MainForm f, string picture)
    {
        // The phone pictures belong to selectPhone, which sits inside the home page bp.
        SelectPhone sp = Get<SelectPhone>(Get<BasePage>(f, "bp"), "selectPhone");
        // A new free port is set before the click, so the forward that the click starts uses a
        // port nothing else holds.
        AdbHelper.PORT = Phones.FreePort();
        // The picture is driven by raising OnMouseDown directly at a point inside it, not by a
        // click.
        Ui.Raise(Get<PictureBox>(sp, picture), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        // Tb_SoftManager becomes enabled once the connection is made; the wait gives up after 60
        // seconds and fails the test.
        Assert.True(Ui.Pump(() => Enabled(f, "Tb_SoftManager"), 60000));
    }

    static void Call(object o, string method, params object[] args)
    {
        // Only non-public instance methods are looked up; any other name makes GetMethod return
        // null, and Invoke then throws a NullReferenceException.
        o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
    }

    /// <summary>Runs action while a timer lets answer() handle the first open form of type T.</summary>
    static T WithDialog<T>(Action action, Action<T> answer) where T : Form
    {
        T seen = null;
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        // A modal dialog blocks action until it closes. The Forms timer ticks on the UI thread
        // inside the dialog's own message loop, so answer can act on the dialog while it is open.
        t.Tick += (s, e) =>
        {
            T d = Application.OpenForms.OfType<T>().FirstOrDefault();
            // Forms that are not yet shown are skipped, and the timer keeps ticking until one
            // becomes visible.
            if (d == null || !d.Visible) return;
            // The timer stops before answer runs, so the dialog is answered only once even if
            // answer pumps messages.
            t.Stop();
            seen = d;
            answer(d);
        };
        t.Start();
        action();
        // If no dialog ever appeared, seen stays null; callers assert on that.
        t.Stop();
        return seen;
    }

    [Fact]
    public void StartUpOpensWindowClosesSplashRegistersApkWritesMd5OnceAndSendsActivation()
    {
        // The md5 list is deleted first, so finding it after Open shows that start-up wrote it.
        string md5 = Path.Combine(Application.StartupPath, "FileSample_md5.xml");
        File.Delete(md5);
        // A one-shot HTTP server on loopback port 18090 stands in for the activation service. It
        // accepts one connection, keeps the request line and answers 200 with the body "ok".
        TcpListener server = new TcpListener(IPAddress.Loopback, 18090);
        server.Start();
        string request = null;
        Thread th = new Thread(() =>
        {
            using (TcpClient c = server.AcceptTcpClient())
            {
                NetworkStream s = c.GetStream();
                request = new StreamReader(s).ReadLine();
                byte[] r = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 2\r\n\r\nok");
                s.Write(r, 0, r.Length);
            }
        });
        // The thread is a background thread, so a connection that never arrives cannot keep the
        // process alive.
        th.IsBackground = true;
        th.Start();

        // the save folder's attributes are set up to the save folder itself, not on the folders above it
        string parent = Phones.Temp() + "\\p";
        System.IO.Directory.CreateDirectory(parent + "\\save\\Download");
        // The folder above the save folder is made read-only. The check afterwards that it is
        // still read-only shows that start-up changed attributes only on the save folder.
        File.SetAttributes(parent, FileAttributes.ReadOnly | FileAttributes.Directory);
        SettingTools.Configration.Savepath = parent + "\\save";
        // The splash is shown before the window opens, so the test can check that opening the
        // window closes it.
        SplashScreen.ShowSplashScreen();
        MainForm f = Open();
        // The Join result is not checked; if no request arrives within 10 seconds, request stays
        // null and the StartsWith assertion below fails.
        th.Join(10000);
        server.Stop();
        Assert.True(File.GetAttributes(parent).HasFlag(FileAttributes.ReadOnly));
        // The read-only flag is cleared again so the temp folder can be deleted later.
        File.SetAttributes(parent, FileAttributes.Directory);

        Assert.Null(typeof(SplashScreen).GetField("splash", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        foreach (string tab in new[] { "TB_BasePage", "Tb_WebDownLoad", "Tb_SoftManager", "TB_ImageManager", "TB_SoundManager",
            "TB_EbookManager", "TB_ToolsManager", "Tb_Menu", "Tb_Min", "Tb_Normal", "Tb_Close", "Tb_ClientSelect" })
            Assert.True(Get<TitileButton>(f, tab).Visible, tab);
        Assert.True(f.taskManagerEx1.Visible);
        // With no phone connected, every device tab starts disabled.
        Assert.False(Enabled(f, "Tb_SoftManager") || Enabled(f, "TB_ImageManager") || Enabled(f, "TB_SoundManager") || Enabled(f, "TB_EbookManager"));

        // The default value of .apk names a file type. The open command of that type must run
        // ApkInstallHelper.exe with the clicked file passed as a quoted %1.
        using (RegistryKey apk = Registry.ClassesRoot.OpenSubKey(".apk"))
        using (RegistryKey cmd = Registry.ClassesRoot.OpenSubKey(apk.GetValue("") + "\\shell\\open\\command"))
            Assert.Equal("\"" + Application.StartupPath + "\\ApkInstallHelper.exe\" \"%1\"", cmd.GetValue(""));
        Assert.Contains("path=\"SolmerexLittleHelper.exe\"", File.ReadAllText(md5));
        Assert.StartsWith("GET /helper/actived", request);

        // The write time is taken after the first open. A second open and close must leave it
        // unchanged, so the md5 list is written only when it is missing.
        DateTime written = File.GetLastWriteTimeUtc(md5);
        Ui.Close(f);
        Ui.Close(Open());
        Assert.Equal(written, File.GetLastWriteTimeUtc(md5));
    }

    [Fact]
    public void PickingAPhoneEnablesDeviceTabsAndLosingItResetsTheWindow()
    {
        // Two phones with the same brand and different models, each with the helper package
        // installed.
        foreach (string serial in new[] { "main1", "main2" })
        {
            Phones.Make(serial, "Acme", serial == "main1" ? "A1" : "B2");
            Phones.Install(serial, "com.jalleto.helper");
        }
        // The card holds 1048576 bytes and 262144 of them are taken: 1048576 − 262144 = 786432
        // bytes, which is 768 KB, the value strsdfree must show.
        Phones.Set("main2", "sdsize", "1048576");
        File.WriteAllBytes(Phones.Card("main2", "a.mp3"), new byte[262144]);
        MainForm f = Open();
        BasePage bp = Get<BasePage>(f, "bp");
        SelectPhone sp = Get<SelectPhone>(bp, "selectPhone");
        // PList names each phone by its brand and model.
        Assert.Equal(new[] { "Acme A1", "Acme B2" }, sp.PList.Select(p => p.devicename));

        // pb_2 is the second picture, here the phone main2.
        Pick(f, "pb_2");
        Assert.True(Enabled(f, "TB_ImageManager") && Enabled(f, "TB_SoundManager") && Enabled(f, "TB_EbookManager"));
        Assert.Equal("main2", AdbHelper.selectedadc.AdbId);
        Assert.Equal("768.00KB", AdbHelper.ClientPrememorry.strsdfree);
        Assert.Equal("512.00MB", AdbHelper.ClientPrememorry.strmfree);

        // The memory panel shows on a device page and is hidden on the home page.
        Ui.Click(f, "TB_ImageManager");
        Assert.Equal(FormType.ImageManager, MainForm.ft);
        Assert.True(Get<Panel>(f, "Pan_ShowMemory").Visible);
        Ui.Click(f, "TB_BasePage");
        Assert.Equal(FormType.BasePage, MainForm.ft);
        Assert.False(Get<Panel>(f, "Pan_ShowMemory").Visible);

        System.IO.Directory.Delete(Path.Combine(Phones.Root, "main2"), true);
        Ui.Click(sp, "TB_FindClient");
        Assert.True(Ui.Pump(() => !Enabled(f, "Tb_SoftManager"), 60000));
        Assert.Null(AdbHelper.selectedadc);
        // Child index 0 is the top of the z-order, so the offline panel covers the home page.
        Assert.Equal(0, bp.Controls.GetChildIndex(bp.Panel_OffLine));
        // The phone list shrinks to the single phone left.
        Assert.True(Ui.Pump(() => sp.PList.Count == 1, 60000));

        Pick(f, "pb_1");
        // Once a phone is picked, the offline panel is no longer on top.
        Assert.NotEqual(0, bp.Controls.GetChildIndex(bp.Panel_OffLine));
        Ui.Click(f, "TB_SoundManager");
        // Tb_ClientSelect on a device page returns to the home page and puts the offline panel
        // back on top.
        Ui.Click(f, "Tb_ClientSelect");
        Assert.Equal(FormType.BasePage, MainForm.ft);
        Assert.Equal(0, bp.Controls.GetChildIndex(bp.Panel_OffLine));
    }

    /// <summary>The colour on screen at (x, y) of the page area (FormPanel), as the X server shows it.</summary>
    static int Shown(MainForm f, int x, int y)
    {
        // The captured window is what the display shows, so a page hidden under another page does
        // not appear in it. This lets the test tell which page is on top.
        using (System.Drawing.Bitmap b = MyOpaqueLayer.GetWindow(Get<Panel>(f, "FormPanel").Handle))
            return b.GetPixel(x, y).ToArgb();
    }

    [Fact]
    public void EachTabShowsItsOwnPageOnTop()
    {
        Phones.Make("tab1");
        Phones.Install("tab1", "com.jalleto.helper");
        MainForm f = Open();
        Pick(f, "pb_1");
        // The expected backgrounds are white for the home page and the system control colour for
        // the tools page.
        int white = System.Drawing.Color.White.ToArgb(), tools = System.Drawing.SystemColors.Control.ToArgb();
        Ui.Click(f, "Tb_SoftManager");
        // The apps page is recognised by a dark pixel, with brightness below 0.3, at (500, 50),
        // not by an exact colour.
        Assert.True(Ui.Pump(() => System.Drawing.Color.FromArgb(Shown(f, 500, 50)).GetBrightness() < 0.3f), "apps page");
        Ui.Click(f, "TB_ToolsManager");
        Assert.True(Ui.Pump(() => Shown(f, 500, 300) == tools), "tools page");
        Ui.Click(f, "TB_BasePage");
        Assert.True(Ui.Pump(() => Shown(f, 500, 300) == white), "home page");
        // Returning to the tools page after the home page checks that the page is brought forward
        // again, not only when it is first shown.
        Ui.Click(f, "TB_ToolsManager");
        Assert.True(Ui.Pump(() => Shown(f, 500, 300) == tools), "tools page again");
    }

    [Fact]
    public void AppsPageShowsIconsSearchesAndUninstallsByTheRowsDeleteButton()
    {
        Phones.Make("apps1");
        foreach (string package in new[] { "com.jalleto.helper", "com.t.alpha", "com.t.beta" })
            Phones.Install("apps1", package);
        // Three installed packages plus this APK, labelled "Weather", make the four rows expected
        // below.
        Phones.Apk(Path.Combine(Phones.Root, "apps1", "apps", "com.acme.wx.apk"), "com.acme.wx", "Weather");
        SettingTools.Configration.Savepath = Phones.Temp();
        MainForm f = Open();
        Pick(f, "pb_1");
        Ui.Click(f, "Tb_SoftManager");
        SoftManager sm = Get<SoftManager>(f, "sm");
        SoftListControl sl = Get<SoftListControl>(sm, "softListControl1");
        ListViewPr list = sl.listViewPr1;
        // Column 3 of each row holds the package name.
        Func<string[]> packages = () => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray();
        Assert.True(Ui.Pump(() => packages().Length == 4));
        // each row shows its app's icon on screen
        foreach (ListViewItem item in list.Items.Cast<ListViewItem>().ToList())
            Assert.True(Ui.Pump(() =>
            {
                using (System.Drawing.Bitmap shown = MyOpaqueLayer.GetWindow(list.Handle))
                    return Enumerable.Range(0, 100).Any(x => shown.GetPixel(x, item.Bounds.Y + 22).ToArgb() == Phones.Icon.ToArgb());
            }), item.SubItems[3].Text + " icon");

        SearchBox search = Get<SearchBox>(sm, "searchBox");
        // The search text is set directly on AT_Text after Lab_search is clicked; changing the
        // text drives the filter.
        Ui.Click(search, "Lab_search");
        RichTextBox text = Get<RichTextBox>(search, "AT_Text");
        text.Text = "beta";
        // "beta" matches a package name; "Weather" matches only the APK's label.
        Assert.True(Ui.Pump(() => packages().SequenceEqual(new[] { "com.t.beta" })));
        text.Text = "Weather";
        Assert.True(Ui.Pump(() => packages().SequenceEqual(new[] { "com.acme.wx" })));
        text.Text = "zzz";
        // Text with no match shows the info label and empties the list; clearing the text brings
        // back all four rows.
        Assert.True(Ui.Pump(() => Get<Label>(sl, "Lab_SerachInfo").Visible));
        Assert.Empty(packages());
        text.Text = "";
        Assert.True(Ui.Pump(() => packages().Length == 4));

        // the row is picked, then its delete button pressed: the app is uninstalled and its row goes
        System.Drawing.Rectangle row = list.Items.Cast<ListViewItem>().First(i => i.SubItems[3].Text == "com.t.beta").Bounds;
        // A click 300 pixels into the row selects it. A mouse-down 70 pixels left of the row's
        // right edge then presses that row's delete button.
        Ui.Raise(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, row.X + 300, row.Y + row.Height / 2, 0));
        Ui.Raise(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, row.Right - 70, row.Y + row.Height / 2, 0));
        Assert.True(Ui.Pump(() => packages().Length == 3 && !packages().Contains("com.t.beta")));
        Assert.False(File.Exists(Path.Combine(Phones.Root, "apps1", "apps", "com.t.beta.apk")));
    }

    [Fact]
    public void WindowButtonsDragTrayAndMenu()
    {
        MainForm f = Open();
        System.Drawing.Point at = f.Location;
        // Pressing at (10, 10) and moving to (30, 25) must move the window by (20, 15).
        Ui.Raise(f, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
        Ui.Raise(f, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 25, 0));
        Ui.Raise(f, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 30, 25, 0));
        Assert.Equal(new System.Drawing.Point(at.X + 20, at.Y + 15), f.Location);

        // Without a window manager Xvfb keeps the window's state: the buttons' own work is checked.
        Ui.Click(f, "Tb_Normal");
        // Assert.Same checks that the icon is the very maximize bitmap instance, not an equal
        // copy. The maximum size is limited to the screen's working area.
        Assert.Same(StaticImageTools.MainForm_TbMax, Get<System.Drawing.Bitmap>(Get<TitileButton>(f, "Tb_Normal"), "ico"));
        Assert.Equal(Screen.PrimaryScreen.WorkingArea.Size, f.MaximumSize);
        Ui.Click(f, "Tb_Min");

        MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        // Each left click on the tray icon toggles the window: hidden, then shown in normal state,
        // then hidden again. The tray menu's open item shows it once more.
        Call(f, "notifyIcon1_MouseClick", null, left);
        Assert.False(f.Visible);
        Call(f, "notifyIcon1_MouseClick", null, left);
        Assert.True(f.Visible);
        Assert.Equal(FormWindowState.Normal, f.WindowState);
        Call(f, "notifyIcon1_MouseClick", null, left);
        Assert.False(f.Visible);
        Get<ToolStripMenuItem>(f, "openToolStripMenuItem").PerformClick();
        Assert.True(f.Visible);

        Ui.Click(f, "Tb_Menu");
        Assert.True(Get<ContextMenuStrip>(f, "Cms_Mune").Visible);
        // Each of the two menu items opens its dialog; WithDialog closes it, and a non-null result
        // proves the dialog appeared.
        Assert.NotNull(WithDialog<Setting>(() => Get<ToolStripMenuItem>(f, "设置ToolStripMenuItem").PerformClick(), d => d.Close()));
        Assert.NotNull(WithDialog<AboutSoftWare>(() => Get<ToolStripMenuItem>(f, "关于ToolStripMenuItem").PerformClick(), d => d.Close()));
        Ui.Click(f, "Tb_Menu");
        Get<ToolStripMenuItem>(f, "意见反馈ToolStripMenuItem1").PerformClick();
        Assert.False(Get<ContextMenuStrip>(f, "Cms_Mune").Visible);
    }

    [Fact]
    public void CloseWarnsOfTasksAsksWithAndWithoutRememberAndQuits()
    {
        // The close setting is saved here and restored and written in finally, because this test
        // changes it.
        CloseType saved = SettingTools.Configration.CloseToClose;
        // The listener never answers, so the download started below stays unfinished.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            MainForm f = Open();
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.download;
            oi.ft = TaskManager.FileType.Ordinary;
            oi.Class = TaskManager.FileType.Install;
            oi.name = "slow";
            oi.sid = "1";
            oi.url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/slow.apk";
            oi.localPath = Path.Combine(Phones.Temp(), "slow.apk");
            f.taskManagerEx1.FileDownload(oi);
            // With an unfinished task, Close shows a message box whose text starts with the given
            // warning, and the window stays open.
            Assert.StartsWith("任务管理器中还有未完成任务", Ui.AnswerMessageBox(() => Ui.Click(f, "Tb_Close")));
            Assert.True(f.Visible);
            Ui.Close(f);

            // In Ask mode, Close opens a CloseDialog.
            SettingTools.Configration.CloseToClose = CloseType.Ask;
            f = Open();
            WithDialog<CloseDialog>(() => Ui.Click(f, "Tb_Close"), d =>
            {
                // With remember unchecked, the default choice hides the window and the setting
                // stays Ask.
                Get<CheckBox>(d, "Cb_Reme").Checked = false;
                Get<Button>(d, "Bu_OK").PerformClick();
            });
            Assert.False(f.Visible);
            Assert.Equal(CloseType.Ask, SettingTools.Configration.CloseToClose);

            Phones.Make("mainq");
            // The phone's forwarded port accepts a connection now. Its refusal at the end shows
            // that quitting removed the forward.
            int port = Phones.Connect("mainq").PORT;
            new TcpClient("127.0.0.1", port).Close();
            WithDialog<CloseDialog>(() => Ui.Click(f, "Tb_Close"), d =>
            {
                // Choosing close with remember checked stores CloseApplication, disposes the form
                // and ends the phone connection.
                Get<RadioButton>(d, "Rb_Close").Checked = true;
                Get<CheckBox>(d, "Cb_Reme").Checked = true;
                Get<Button>(d, "Bu_OK").PerformClick();
            });
            Assert.Equal(CloseType.CloseApplication, SettingTools.Configration.CloseToClose);
            Assert.True(f.IsDisposed);
            Assert.False(AdbHelper.iffindClient);
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
        }
        finally
        {
            silent.Stop();
            SettingTools.Configration.CloseToClose = saved;
            SettingTools.Configration.SaveSetting();
        }
    }
}
