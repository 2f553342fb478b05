/*
 * xUnit tests drive the AdbTools layer against phones that Phones.Make prepares by serial. They
 * check AnDroidClient for one device (version, IMEI, install, uninstall, port forwarding, starting
 * the helper app) and the static AdbHelper for the selected device (card discovery, listing,
 * pulling, icons, sizes). Many tests use AdbHelper's static state, such as selectedadc, SelectID,
 * PORT, SdCard and ClientDiskName, so each test that relies on it sets it first instead of
 * depending on test order. The Phones collection keeps these classes from running in parallel.
 * Further tests cover settings read back in a fresh AppDomain, Proxy.WebRequest against a local
 * HttpListener, and the APK, zip and sound helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AdbTools;
using Xunit;

[Collection("Phones")]
public class AdbToolsTests : PhoneTest
{
    /// <summary>
    /// Prepares the phone for serial and returns a client bound to it by AdbId; nothing else is
    /// set, so tests that need a port or a card state set it themselves.
    /// </summary>
    static AnDroidClient Client(string serial)
    {
        Phones.Make(serial);
        AnDroidClient c = new AnDroidClient();
        c.AdbId = serial;
        return c;
    }

    [Fact]
    public void SystemVersionAndImei()
    {
        AnDroidClient c = Client("ver1");
        // The IMEI is set before GetIMEI runs so the value read back can be compared exactly; the
        // test expects 2.3.4 from a phone made with defaults.
        Phones.Set("ver1", "imei", "358240051111110");
        c.GetClientSystem();
        c.GetIMEI();
        Assert.Equal("2.3.4", c.SystemVersion);
        Assert.Equal("358240051111110", c.IMEI);
    }

    [Fact]
    public void InstallSucceedsAndOlderSdkFails()
    {
        AnDroidClient c = Client("inst1");
        string dir = Phones.Temp();
        // install returns a message string instead of throwing; success is the exact text 安装成功,
        // and the package then shows up under Phones.Root/serial/apps, named by package.
        Assert.Equal("安装成功", c.install(Phones.Apk(Path.Combine(dir, "a.apk"), "com.t.a"), true));
        Assert.True(File.Exists(Path.Combine(Phones.Root, "inst1", "apps", "com.t.a.apk")));
        // An APK that needs minSdk 14 is refused on this 2.3.4 phone, and only the message's fixed
        // prefix is compared.
        Assert.StartsWith("您的手机系统版本低于软件所需版本", c.install(Phones.Apk(Path.Combine(dir, "b.apk"), "com.t.b", minSdk: 14), true));
        // A path with Chinese is installed from a copy in a folder that a fresh machine lacks.
        string copies = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RentetixLittleHelper");
        // Deleting the folder first makes the install take the path where that folder has to be
        // created, not one that an earlier run left behind.
        if (System.IO.Directory.Exists(copies)) System.IO.Directory.Delete(copies, true);
        Assert.Equal("安装成功", c.install(Phones.Apk(Path.Combine(dir, "安装包.apk"), "com.t.c"), true));
    }

    [Fact]
    public void Uninstall()
    {
        AnDroidClient c = Client("unin1");
        Phones.Install("unin1", "com.t.u");
        // The first uninstall returns ErrorType.Noting; the second, with the package already gone,
        // returns 卸载失败.
        Assert.Equal(ErrorType.Noting, c.Uninstall("com.t.u"));
        Assert.Equal(ErrorType.卸载失败, c.Uninstall("com.t.u"));
        c.AdbId = "gone1";   // adb: "error: device not found" on stderr only
        // The result must come out as a failure even though stdout stays empty.
        Assert.Equal(ErrorType.卸载失败, c.Uninstall("com.t.u"));
    }

    [Fact]
    public void ForwardPortThenConnect()
    {
        AnDroidClient c = Client("fwd1");
        // A free local port keeps the forward from clashing with other tests; ForwardPort has to
        // run before Connect, which talks to localhost on that port.
        c.PORT = Phones.FreePort();
        c.ForwardPort();
        string msg = "GetSDCardState";
        // Connect sends msg and writes the reply back into the same ref string; GetSDCardState is
        // answered with the card path.
        c.Connect("localhost", ref msg, 5000);
        Assert.Equal("/mnt/sdcard", msg);

        // A forwarded port whose phone app is not listening accepts and closes at once: Connect gives up after outtime.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        // The accept loop closes each connection at once and ends when l.Stop makes
        // AcceptTcpClient throw; it runs as a background thread so it cannot keep the process
        // alive.
        new Thread(() => { try { while (true) l.AcceptTcpClient().Close(); } catch (SocketException) { } }) { IsBackground = true }.Start();
        // The client and the static AdbHelper point at the same listener, so both Connect paths
        // are checked against it.
        c.PORT = AdbHelper.PORT = ((IPEndPoint)l.LocalEndpoint).Port;
        string a = "GetSDCardState", b = a;
        // Both calls share one background thread so that Join can bound them: with outtime 1000
        // each, 15000 ms leaves room, and a hang fails the assertion instead of blocking the run.
        Thread t = new Thread(() => { c.Connect("localhost", ref a, 1000); AdbHelper.Connect("localhost", ref b, 1000); }) { IsBackground = true };
        t.Start();
        Assert.True(t.Join(15000));
        l.Stop();
        // On timeout Connect does not throw; it writes the exception text into the ref string,
        // which is why a and b are searched for TimeoutException.
        Assert.Contains("TimeoutException", a);
        Assert.Contains("TimeoutException", b);
    }

    [Fact]
    public void FindSdCardOnItsThreeReplies()
    {
        Phones.Make("sd1");
        // The assertions after Phones.Connect read AdbHelper.selectedadc, so connecting is what
        // selects sd1 and fills SdCard and iffindCard.
        Phones.Connect("sd1");
        Assert.Equal(SDCardState.charge, AdbHelper.selectedadc.clientSDCardState);
        Assert.Equal("/mnt/sdcard", AdbHelper.SdCard.Path);
        Assert.True(AdbHelper.iffindCard);

        // Each card reply is set on the phone in turn and FindSdCard is run again: none clears
        // iffindCard, and disk switches the card to a PC drive.
        Phones.Set("sd1", "sdcard", "none");
        AdbHelper.FindSdCard();
        Assert.Equal(SDCardState.none, AdbHelper.selectedadc.clientSDCardState);
        Assert.False(AdbHelper.iffindCard);

        Phones.Set("sd1", "sdcard", "disk");
        // ClientDiskName must be set before FindSdCard, because in the disk case the card's path
        // becomes that drive name.
        AdbHelper.ClientDiskName = "E:\\";
        AdbHelper.FindSdCard();
        Assert.Equal(SDCardState.ClientDisk, AdbHelper.selectedadc.clientSDCardState);
        Assert.Equal("E:\\", AdbHelper.SdCard.Path);
    }

    [Fact]
    public void StartHelperApp()
    {
        AnDroidClient c = Client("start1");
        // Before the helper package is installed the start returns false; once it is installed,
        // the same call returns true.
        Assert.False(c.StartElnozoPC());
        Phones.Install("start1", "com.jalleto.helper");
        Assert.True(c.StartElnozoPC());
    }

    [Fact]
    public void GetClientListsPhonesWithBrandAndModel()
    {
        Phones.Make("list1", "Acme", "A1");
        Phones.Make("list2", "Zeta", "Z9");
        // GetClient lists every connected serial; Contains is used because phones from other tests
        // may also be in the list.
        List<AnDroidClient> l = AdbHelper.GetClient();
        Assert.Contains(l, c => c.AdbId == "list1" && c.Brand == "Acme" && c.Model == "A1");
        Assert.Contains(l, c => c.AdbId == "list2" && c.Brand == "Zeta" && c.Model == "Z9");
    }

    [Fact]
    public void PullFileCreatesTheLocalFolder()
    {
        Phones.Make("pull1");
        System.IO.Directory.CreateDirectory(Phones.Card("pull1", "Ebook"));
        File.WriteAllText(Phones.Card("pull1", "Ebook/a.txt"), "book");
        // selectedadc is cleared and SelectID is set, so the pull has to go by SelectID.
        AdbHelper.selectedadc = null;
        AdbHelper.SelectID = "pull1";
        // The x folder does not exist yet; reading the file back shows that PullFile creates it.
        string local = Path.Combine(Phones.Temp(), "x", "a.txt");
        AdbHelper.PullFile("/mnt/sdcard/Ebook/a.txt", local);
        Assert.Equal("book", File.ReadAllText(local));
    }

    [Fact]
    public void UninstallThroughAdbHelper()
    {
        AdbHelper.selectedadc = Client("unin2");
        Phones.Install("unin2", "com.t.v");
        // Through AdbHelper, the same successful uninstall is reported as 属性就绪 rather than as
        // AnDroidClient's Noting.
        Assert.Equal(ErrorType.属性就绪, AdbHelper.Uninstall("com.t.v"));
    }

    [Fact]
    public void GetSizeByString()
    {
        // 1536 / 1024 = 1.5, shown with two decimals as 1.50KB; an empty string counts as zero and
        // gives 0B.
        Assert.Equal("1.50KB", AdbHelper.GetSizeByString("1536"));
        Assert.Equal("0B", AdbHelper.GetSizeByString(""));
    }

    [Fact]
    public void GetIconForApkSavesTheIcon()
    {
        Phones.Make("ico1");
        Phones.Install("ico1", "com.t.i");
        Phones.Connect("ico1");
        // The save path includes folders that do not exist yet; GetIconForApk returns the path it
        // saved to, and 8 is the width that APKHelper.GetIco also reads from generated APKs.
        string save = Path.Combine(Phones.Temp(), "ICO", "ico1", "com.t.i1.0.ico");
        Assert.Equal(save, AdbHelper.GetIconForApk("com.t.i", save));
        using (Bitmap b = new Bitmap(save)) Assert.Equal(8, b.Width);
    }

    [Fact]
    public void SavedSettingsAreInForceAtStart()
    {
        // A clone is changed and saved so the shared Configration object stays as it was; the
        // finally block saves that object back, restoring the settings file.
        SettingTools st = (SettingTools)SettingTools.Configration.Clone();
        st.CloseToClose = CloseType.ClostToHiden;
        st.SetProxy = true;
        st.ProxyServer = "127.0.0.1";
        st.ProxyPort = "3128";
        st.Savepath = Phones.Temp();
        st.SaveSetting();
        try
        {
            // A new domain starts SettingTools as the program's start does.
            AppDomain d = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            d.DoCallBack(ReadSettings);
            // CloseToClose was saved as ClostToHiden, yet the new domain reads MinToNotify, while
            // the proxy address and Savepath come back as saved.
            Assert.Equal((int)CloseType.MinToNotify + " http://127.0.0.1:3128/ " + st.Savepath, d.GetData("read"));
            AppDomain.Unload(d);
        }
        finally
        {
            SettingTools.Configration.SaveSetting();
        }
    }

    /// <summary>
    /// Runs inside the new domain and passes its readings back through SetData, since a DoCallBack
    /// delegate returns nothing.
    /// </summary>
    static void ReadSettings()
    {
        SettingTools c = SettingTools.Configration;
        AppDomain.CurrentDomain.SetData("read", (int)c.CloseToClose + " " + Proxy.GetProxy().Address + " " + c.Savepath);
    }

    [Fact]
    public void WebRequestReadsTheBodyOrFalse()
    {
        int port = Phones.FreePort();
        HttpListener l = new HttpListener();
        l.Prefixes.Add("http://127.0.0.1:" + port + "/");
        l.Start();
        // The listener serves a single request and replies with hello followed by whether the
        // User-Agent contains MSIE 6.0, so the body shows the header that WebRequest sends.
        ThreadPool.QueueUserWorkItem(_ =>
        {
            HttpListenerContext ctx = l.GetContext();
            byte[] b = Encoding.UTF8.GetBytes("hello " + ctx.Request.UserAgent.Contains("MSIE 6.0"));
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        });
        Assert.Equal("hello True", Proxy.WebRequest("http://127.0.0.1:" + port + "/x"));
        l.Stop();
        // A port with nothing listening makes WebRequest return the string false instead of
        // throwing.
        Assert.Equal("false", Proxy.WebRequest("http://127.0.0.1:" + Phones.FreePort() + "/x"));
    }

    [Fact]
    public void SoundItemDurationInMs()
    {
        // 185001 is read as milliseconds: 185.001 s is 3 min 5.001 s, and the expected 00:03:06
        // shows that a partial second counts as a whole one.
        Assert.Equal("00:03:06", new SoundItem("t", "/mnt/sdcard/a.mp3", "185001", "s", "1", "mp3", "a").Duration);
    }

    [Fact]
    public void ApkInfoAndIcon()
    {
        string apk = Phones.Apk(Path.Combine(Phones.Temp(), "q.apk"), "com.t.q", "Q Demo", "2.1");
        string pkg, label, ver;
        // GetAPKInfor returns the package, label and version through out parameters, in that
        // order.
        APKHelper.GetAPKInfor(apk, out pkg, out label, out ver);
        Assert.Equal(new[] { "com.t.q", "Q Demo", "2.1" }, new[] { pkg, label, ver });
        Assert.Equal(8, APKHelper.GetIco(apk).Width);
    }

    [Fact]
    public void ZipThenUnZipEbook()
    {
        string src = Phones.Temp(), disk = Phones.Temp();
        File.WriteAllText(Path.Combine(src, "book.txt"), "text");
        Phones.Apk(Path.Combine(src, "x.apk"), "com.t.z");
        string cover = Path.Combine(src, "book.jpg");
        // The cover is a copy of the APK's bytes, not a real picture; the byte comparison below
        // only needs its content carried through unchanged.
        File.Copy(Path.Combine(src, "x.apk"), cover);
        ZipClass.ZipFile(Path.Combine(src, "book.zip"), 9, 0x19000, new[] { Path.Combine(src, "book.txt"), cover });
        string book, pic;
        // UnZipEbook puts the text in the given Ebook folder and the cover in a sibling EbookImage
        // folder, renamed to .png even though its source was .jpg.
        APKHelper.UnZipEbook(Path.Combine(src, "book.zip"), Path.Combine(disk, "Ebook"), out book, out pic);
        Assert.Equal(Path.Combine(disk, "Ebook", "book.txt"), book);
        Assert.Equal("text", File.ReadAllText(book));
        Assert.Equal(Path.Combine(disk, "EbookImage", "book.png"), pic);
        Assert.Equal(File.ReadAllBytes(cover), File.ReadAllBytes(pic));
    }
}
