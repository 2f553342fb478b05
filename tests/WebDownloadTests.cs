/*
 * Tests how MainForm handles store links. A local store server process serves a temp folder of
 * sample files. MainForm opens with a made phone, and its private navigating handler is invoked by
 * reflection. Tests then poll with Ui.Pump for files on the phone card or under Savepath, and for
 * the task list count. The static store URL and process are shared by every test in the class, and
 * the StoreEnd fixture kills the process afterwards. When no phone is connected, a WinForms timer
 * clicks a button on the message box while the handler runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using BraneTor;
using GarviLin;
using Xunit;

/// <summary>The download page's store links (MainForm.webBrowser1_Navigating / DownloadFile) against the store stand-in
/// (bin/WebStore.exe) and the stand-in phone.</summary>
[Collection("Phones")]
public class WebDownloadTests : PhoneTest, IClassFixture<WebDownloadTests.StoreEnd>
{
    /// <summary>
    /// Once set, store makes Store return at once, so the server starts at most once per class run.
    /// </summary>
    static string store;
    static Process storeProcess;

    /// <summary>Ends the store stand-in after the class's tests.</summary>
    public class StoreEnd : IDisposable
    {
        /// <summary>
        /// As the class fixture, this runs after all the class's tests; it does nothing if Store
        /// never started the server.
        /// </summary>
        public void Dispose() { if (storeProcess != null) storeProcess.Kill(); }
    }

    /// <summary>Starts the store stand-in once, serving soft/Game1.apk, wallpaper/Sky.png, audio/Tune.mp3,
    /// video/Clip.mp4, ebook/Tale.txt with cover pic/Tale.png.</summary>
    static string Store()
    {
        if (store != null) return store;
        string root = Phones.Temp();
        foreach (string d in new[] { "soft", "wallpaper", "audio", "video", "ebook", "pic" }) System.IO.Directory.CreateDirectory(Path.Combine(root, d));
        Phones.Apk(Path.Combine(root, "soft", "Game1.apk"), "com.web.game");
        Png(Path.Combine(root, "wallpaper", "Sky.png"));
        File.WriteAllBytes(Path.Combine(root, "audio", "Tune.mp3"), new byte[] { 1, 2, 3 });
        File.WriteAllBytes(Path.Combine(root, "video", "Clip.mp4"), new byte[] { 4, 5 });
        File.WriteAllText(Path.Combine(root, "ebook", "Tale.txt"), "once upon a time");
        Png(Path.Combine(root, "pic", "Tale.png"));
        int port = Phones.FreePort();
        storeProcess = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebStore.exe"), "\"" + root + "\" " + port) { UseShellExecute = false });
        store = "http://127.0.0.1:" + port;
        // Polls for up to 20 s until the server answers a known link; a WebException means it
        // isn't listening yet.
        Assert.True(Ui.Pump(() => { try { new WebClient().DownloadString(store + "/helper/install/id/Tale"); return true; } catch (WebException) { return false; } }, 20000));
        return store;
    }

    static void Png(string file)
    {
        // A blank 20x20 bitmap is enough to give a valid PNG file.
        using (Bitmap b = new Bitmap(20, 20)) b.Save(file, ImageFormat.Png);
    }

    /// <summary>MainForm, once its home page has listed the phones, with the phone serial (made by the caller) connected
    /// as BasePage connects it; serial null: none connected.</summary>
    public static MainForm Open(string serial)
    {
        MainForm.ft = FormType.BasePage;
        MainForm f = new MainForm();
        f.Show();
        BasePage bp = Ui.Get<BasePage>(f, "bp");
        // Waits up to 60 s until scanThread exists and has ended, so the phone list is complete
        // before it is checked.
        Assert.True(Ui.Pump(() => { Thread t = Ui.Get<Thread>(bp, "scanThread"); return t != null && !t.IsAlive; }, 60000));
        if (serial != null)
        {
            // The made phone must appear in the scanned list before it is connected and the form
            // told of the change.
            Assert.Contains(Ui.Get<SelectPhone>(bp, "selectPhone").PList, p => p.sid == serial);
            Phones.Connect(serial);
            f.ChangeConnectState();
        }
        return f;
    }

    static MainForm OpenWithStore(string serial)
    {
        Store();
        // With a null serial a phone named web0 is still made, but Open gets null, so none is
        // connected.
        Phones.Make(serial ?? "web0");
        // A fresh temp Savepath keeps one test's downloads from satisfying another's checks.
        SettingTools.Configration.Savepath = Phones.Temp();
        return Open(serial);
    }

    /// <summary>The store page's browser navigating to url, as MainForm's handler sees it; returns whether it navigates.</summary>
    static bool Navigate(MainForm f, string url)
    {
        WebPage wb = Ui.Get<WebPage>(f, "wb");
        WebBrowserNavigatingEventArgs e = new WebBrowserNavigatingEventArgs(new Uri(url), "");
        typeof(MainForm).GetMethod("webBrowser1_Navigating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { wb.Wb_Jalleto, e });
        // The handler sets Cancel when it takes a link over, so false means the link was handled
        // rather than browsed to.
        return !e.Cancel;
    }

    static int Tasks(MainForm f) { return f.taskManagerEx1.TP.listViewEx.Items.Count; }

    /// <summary>
    /// For example, Download("Sky-Sky.png") gives Savepath\Download\Sky-Sky.png.
    /// </summary>
    static string Download(string file) { return Path.Combine(SettingTools.Configration.Savepath, "Download", file); }

    [Fact]
    public void WithAPhoneSoftInstallsAndMediaGoToTheirFolders()
    {
        MainForm f = OpenWithStore("web1");
        foreach (string id in new[] { "Game1", "Sky", "Tune", "Clip" })
            Assert.False(Navigate(f, store + "/helper/install/id/" + id));
        // The length of 2 matches the two bytes written at setup, showing the whole clip was
        // copied.
        Assert.True(Ui.Pump(() => File.Exists(Path.Combine(Phones.Root, "web1", "apps", "com.web.game.apk"))
            && File.Exists(Phones.Card("web1", "WallPaper/Sky.png")) && File.Exists(Phones.Card("web1", "Music/Tune.mp3"))
            && File.Exists(Phones.Card("web1", "Video/Clip.mp4")) && new FileInfo(Phones.Card("web1", "Video/Clip.mp4")).Length == 2, 60000));
        // A downloaded copy is also kept under Savepath as id-filename.
        Assert.True(File.Exists(Download("Tune-Tune.mp3")));
    }

    [Fact]
    public void AnEbookLinkPushesBookAndCoverAndTheEbookPageShowsIt()
    {
        MainForm f = OpenWithStore("web2");
        Ui.Click(f, "TB_EbookManager");
        EBookManager eb = Ui.Get<EBookManager>(f, "ebook");
        // Ebook links name the book through attach_id; id is 0 here.
        Navigate(f, store + "/helper/install/attach_id/Tale/id/0");
        ListView list = Ui.Get<ListView>(eb, "ListV_Ebook");
        Assert.True(Ui.Pump(() => list.Items.Cast<ListViewItem>().Any(i => i.Text == "Tale"), 60000));
        Assert.Equal("once upon a time", File.ReadAllText(Phones.Card("web2", "Ebook/Tale.txt")));
        Assert.True(File.Exists(Phones.Card("web2", "EbookImage/Tale.png")));
    }

    /// <summary>Navigates with no phone, answering the ShowMessageBox with the given button.</summary>
    static void NavigateAnswering(MainForm f, string url, string button)
    {
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        // A Forms timer ticks on the UI thread, so it can only fire while the handler is pumping
        // messages, such as during a modal box.
        t.Tick += (s, e) =>
        {
            ShowMessageBox mb = Application.OpenForms.OfType<ShowMessageBox>().FirstOrDefault(x => x.Visible);
            if (mb == null) return;
            // Stopped before the click so the button is pressed only once.
            t.Stop();
            Ui.Click(mb, button);
        };
        t.Start();
        Navigate(f, url);
        t.Stop();
    }

    [Fact]
    public void WithoutAPhoneTheAnswersConnectDownloadOnlyOrCancel()
    {
        MainForm f = OpenWithStore(null);
        Ui.Click(f, "Tb_WebDownLoad");
        NavigateAnswering(f, store + "/helper/install/id/Sky", "Tb_Client");
        Assert.Equal(FormType.BasePage, MainForm.ft);
        NavigateAnswering(f, store + "/helper/install/id/Sky", "Tb_Cancel");
        // A condition that is never true just waits 1 s, giving a wrongly started download time to
        // show in the task list.
        Ui.Pump(() => false, 1000);
        Assert.Equal(0, Tasks(f));
        NavigateAnswering(f, store + "/helper/install/id/Sky", "Tb_DownLoad");
        Assert.True(Ui.Pump(() => File.Exists(Download("Sky-Sky.png")), 30000));
        // Only the download answer adds a task; the connect and cancel answers added none.
        Assert.Equal(1, Tasks(f));
    }

    [Fact]
    public void ALinkWithoutAnIdDoesNothingAndOtherUrlsNavigate()
    {
        MainForm f = OpenWithStore("web3");
        // A link without an id segment is still cancelled, yet starts no task.
        Assert.False(Navigate(f, store + "/helper/install/name/Sky"));
        Ui.Pump(() => false, 1000);
        Assert.Equal(0, Tasks(f));
        WebPage wb = Ui.Get<WebPage>(f, "wb");
        // The tip timer is switched off first so the later check proves navigating to a plain page
        // switched it back on.
        wb.Tm_ShowTip.Enabled = false;
        Assert.True(Navigate(f, store + "/helper/soft/index"));
        Assert.True(wb.Tm_ShowTip.Enabled);
    }
}
