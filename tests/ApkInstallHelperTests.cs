/*
 * xUnit tests open the ApkInstallHelper window on generated APKs and drive it as a user would: its
 * labels and permission list, installing to a phone chosen in SelectPhoneForm, starting the main
 * program, and registering a file type in the registry. Modal dialogs are answered by a Windows
 * Forms timer that scans Application.OpenForms on the UI thread while the click that opened them
 * is still being handled. One test runs the executable itself with a missing file and reads back,
 * through domain data, the message it showed and everything it wrote to the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using ApkInstallHelper;
using Xunit;

[Collection("Phones")]
public class ApkInstallHelperTests : PhoneTest
{
    /// <summary>
    /// Shows the window for apk before handing it back, so tests read its labels after its load has
    /// run.
    /// </summary>
    static ApkInstallHelper.ApkInstallHelper Open(string apk)
    {
        ApkInstallHelper.ApkInstallHelper f = new ApkInstallHelper.ApkInstallHelper(apk);
        f.Show();
        Ui.Pump(() => false, 200);
        return f;
    }

    /// <summary>
    /// Yields every control below c, depth first, each parent before its children; this reaches
    /// buttons nested inside panels on the dialogs.
    /// </summary>
    static IEnumerable<Control> All(Control c)
    {
        return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
    }

    /// <summary>Clicks 安装到手机, picks phone `serial` in SelectPhoneForm (null: cancels it) and returns the text of the
    /// "结果" message box (null if none came).</summary>
    static string Install(Form f, string serial)
    {
        // msg stays null until the result box appears; together with a cancel, it is what ends the
        // wait below.
        string msg = null;
        // A Forms timer ticks on the UI thread, so it can find and click the modal dialogs that
        // open while But_Install's click is still being handled.
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        t.Tick += (s, e) =>
        {
            // OpenForms is copied with ToList because closing a box inside the loop changes that
            // collection.
            foreach (Form d in Application.OpenForms.Cast<Form>().ToList())
            {
                if (d is SelectPhoneForm)
                {
                    // once the phones are listed
                    RadioButton rb = All(d).OfType<RadioButton>().FirstOrDefault(r => ((AnDroidClient)r.Tag).AdbId == (serial ?? "apk2a"));
                    // No matching radio button yet means the list is still filling, so the form is
                    // left for the next tick; for a cancel the apk2a row is waited for, so the
                    // phones are listed before 取消 is clicked.
                    if (rb == null) continue;
                    rb.Checked = true;
                    All(d).OfType<Button>().First(b => b.Text == (serial == null ? "取消" : "确定")).PerformClick();
                }
                else if (d.GetType().Name == "MessageBoxForm" && d.Text == "结果")
                {
                    // The box's text is read from its msgbox_text field, and the box is closed so
                    // the install handler can go on.
                    msg = Ui.Get<string>(d, "msgbox_text");
                    d.Close();
                }
            }
        };
        t.Start();
        Ui.Get<Button>(f, "But_Install").PerformClick();
        // For a cancel no box comes, so the condition is already true through serial == null;
        // otherwise it waits up to 30 s for the result.
        Ui.Pump(() => msg != null || serial == null, 30000);
        t.Stop();
        return msg;
    }

    /// <summary>
    /// Path where a phone keeps an installed package; the tests use it to see which phone got the
    /// APK.
    /// </summary>
    static string App(string serial, string package)
    {
        return Path.Combine(Phones.Root, serial, "apps", package + ".apk");
    }

    [Fact]
    public void ShowsDetailsAndPermissions()
    {
        // Of the four permissions, the app's own one is missing from permInfo.xml and is skipped;
        // minSdk 8 must show as Android 2.2.
        string apk = Phones.Apk(Path.Combine(Phones.Temp(), "myqq_demo_application.apk"), "com.t.myqq", "myqq", "2.5.1", 8,
            "com.t.myqq.permission.OWN", "android.permission.INTERNET", "android.permission.READ_CONTACTS", "android.permission.SEND_SMS");
        ApkInstallHelper.ApkInstallHelper f = Open(apk);
        // The file name is cut to its first 15 characters plus ... to fit the label.
        Assert.Equal("myqq_demo_appli...", Ui.Get<Label>(f, "Lab_FileName").Text);
        Assert.Equal("myqq", Ui.Get<Label>(f, "Lab_Softname").Text);
        Assert.Equal("com.t.myqq", Ui.Get<Label>(f, "Lab_Pak").Text);
        Assert.Equal("2.5.1", Ui.Get<Label>(f, "Lab_Vi").Text);
        Assert.Equal("Android 2.2", Ui.Get<Label>(f, "Lab_Sdkvi").Text);
        // The size label uses the same formatting as AdbHelper.GetSizeByString applied to the
        // file's byte length.
        Assert.Equal(AdbHelper.GetSizeByString(new FileInfo(apk).Length.ToString()), Ui.Get<Label>(f, "Lab_Size").Text);
        Assert.Equal(new Size(8, 8), Ui.Get<PictureBox>(f, "pictureBox1").Image.Size);
        // the text is seen: dark pixels on screen where the name is (the form's black ForeColor)
        Bitmap shown = GarviLin.MyOpaqueLayer.GetWindow(Ui.Get<Label>(f, "Lab_Softname").Handle);
        // Every pixel index is scanned; one pixel with brightness under 0.3 is enough to show that
        // the label painted its text.
        Assert.Contains(Enumerable.Range(0, shown.Width * shown.Height), i => shown.GetPixel(i % shown.Width, i / shown.Width).GetBrightness() < 0.3f);

        // a permission permInfo.xml lacks is skipped; level 1 rows first, as found, with the warning mark; then the level 0 rows
        Panel p = Ui.Get<Panel>(f, "Pan_Permission");
        // Empty labels are left out; each permission gives a name row and then a description row,
        // whose line breaks are removed before comparing.
        Label[] rows = p.Controls.OfType<Label>().Where(l => l.Text != "").ToArray();
        Assert.Equal(new[] { "读取联系人数据", "允许程序读取手机中保存的所有联系人，可能把您的数据发送给他人。", "发送短信", "允许程序发送短信，可能产生意外费用。",
            "访问网络", "允许程序打开网络连接，可能产生流量费用。" }, rows.Select(l => l.Text.Replace("\r\n", "")));
        // Each warning icon sits 8 px above its level 1 name row, and there are only two, because
        // the level 0 row gets none.
        Assert.Equal(new[] { rows[0].Top - 8, rows[2].Top - 8 }, p.Controls.OfType<PictureBox>().Select(b => b.Top));
        f.Close();
    }

    [Fact]
    public void InstallsToThePhonePickedAndCancelInstallsNothing()
    {
        Phones.Make("apk2a", "Acme", "A2");
        Phones.Make("apk2b", "Acme", "B2");
        string apk = Phones.Apk(Path.Combine(Phones.Temp(), "pick.apk"), "com.t.pick");
        ApkInstallHelper.ApkInstallHelper f = Open(apk);
        // Cancelling must install nothing and leave the install button enabled for another try.
        Assert.Null(Install(f, null));
        Assert.False(File.Exists(App("apk2a", "com.t.pick")));
        Assert.True(Ui.Get<Button>(f, "But_Install").Enabled);

        // Picking apk2b installs only there, and the result text appears both in the box and in
        // Lab_Insatllendinfo.
        Assert.Equal("安装成功", Install(f, "apk2b"));
        Assert.Equal("安装成功", Ui.Get<Label>(f, "Lab_Insatllendinfo").Text);
        Assert.True(File.Exists(App("apk2b", "com.t.pick")));
        Assert.False(File.Exists(App("apk2a", "com.t.pick")));
        // the window closes by itself about 4 s after success
        Assert.True(Ui.Pump(() => f.IsDisposed, 8000));
    }

    [Fact]
    public void InstallFailureShowsItsMessage()
    {
        Phones.Make("apk2f");
        ApkInstallHelper.ApkInstallHelper f = Open(Phones.Apk(Path.Combine(Phones.Temp(), "newer.apk"), "com.t.newer", minSdk: 14));
        // An SDK too new for the phone puts the failure prefix in the box, while the label says
        // 安装失败 and the button is enabled again.
        Assert.StartsWith("您的手机系统版本低于软件所需版本", Install(f, "apk2f"));
        Assert.Equal("安装失败", Ui.Get<Label>(f, "Lab_Insatllendinfo").Text);
        Assert.True(Ui.Get<Button>(f, "But_Install").Enabled);
        Assert.False(File.Exists(App("apk2f", "com.t.newer")));
        f.Close();
    }

    [Fact]
    public void StartHelperStartsTheMainProgram()
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SolmerexLittleHelper.exe");
        // The processes listed before the click let the one started by the button be told apart
        // from any already running.
        List<int> before = Ui.Started(exe).ToList();
        ApkInstallHelper.ApkInstallHelper f = Open(Phones.Apk(Path.Combine(Phones.Temp(), "s.apk"), "com.t.s"));
        Ui.Get<Button>(f, "But_StarHelper").PerformClick();
        int pid = 0;
        Assert.True(Ui.Pump(() => (pid = Ui.Started(exe).Except(before).FirstOrDefault()) != 0, 5000));
        // It is killed so the main program does not outlive the test.
        Process.GetProcessById(pid).Kill();
        f.Close();
    }

    [Fact]
    public void RegistersAndRemovesAFileTypeThatHasSubkeys()
    {
        // The extension key is given an OpenWithProgids subkey first, and SaveReg is expected to
        // remove it while pointing the key at Exec.
        Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(".tapk").CreateSubKey("OpenWithProgids");
        ApkInstallHelper.ApkInstallHelper.SaveReg("/opt/ApkInstallHelper.exe", ".tapk");
        Assert.Equal("Exec", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(".tapk").GetValue(""));
        Assert.Null(Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(".tapk\\OpenWithProgids"));
        // Both the program path and %1 are quoted, so paths with spaces are passed as single
        // arguments.
        Assert.Equal("\"/opt/ApkInstallHelper.exe\" \"%1\"", Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Exec\\shell\\open\\command").GetValue(""));
        Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(".tapk\\OpenWithProgids");
        // DelReg must remove the extension key even though it has a subkey again.
        ApkInstallHelper.ApkInstallHelper.DelReg(".tapk");
        Assert.Null(Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(".tapk"));
    }

    /// <summary>
    /// Runs inside the program's domain before the program starts: console output goes to a
    /// StringWriter kept in domain data, and a timer records and closes any message box.
    /// </summary>
    static void AnswerMessageBox()
    {
        StringWriter output = new StringWriter();
        // Both streams share one writer, so output on either one fails the empty check.
        Console.SetOut(output);
        Console.SetError(output);
        AppDomain.CurrentDomain.SetData("output", output);
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        t.Tick += (s, e) =>
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            if (box == null) return;
            AppDomain.CurrentDomain.SetData("message", Ui.Get<string>(box, "msgbox_text"));
            box.Close();
        };
        t.Start();
    }

    [Fact]
    public void MissingFileIsReportedAndTheProgramEnds()
    {
        string apk = Path.Combine(Phones.Temp(), "none.apk");
        // In a domain of its own: the window's Application.Exit closes every form of its domain.
        AppDomain d = AppDomain.CreateDomain("apk", null, AppDomain.CurrentDomain.SetupInformation);
        Thread t = new Thread(() =>
        {
            d.DoCallBack(AnswerMessageBox);
            d.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApkInstallHelper.exe"), new[] { apk });
        });
        // Windows Forms windows and their message loop need an STA thread.
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        // The program must end by itself once its box is closed, within 30 s.
        Assert.True(t.Join(30000));
        // The box text names the missing path; it is read from domain data after the run.
        Assert.Equal(apk + "文件无法打开！", d.GetData("message"));
        // the window closed without an error; Mono's X11 driver may note its input method setup on stderr at random
        Assert.Equal("", d.GetData("output").ToString().Replace("Could not set X locale modifiers\n", ""));
        AppDomain.Unload(d);
    }
}
