// Test helper: phones for the adb stand-in (bin/tools/adb.exe, see stubs/README.md) and test APKs.
//   Phones.Root                 this test run's phones root; ADB_STUB_PHONES points at it (deleted at exit)
//   Phones.Make(serial, brand = "Acme", model = "A1", sdk = 10, release = "2.3.4")
//                               a phone folder (getprop.txt, phone.txt, sdcard/); returns the folder
//   Phones.Set(serial, key, value)  a phone.txt value: state, imei, android_id, sdcard (path|none|disk), sdsize, romsize
//   Phones.Card(serial, path = "")  local file or folder for a path on the card (path relative to /mnt/sdcard)
//   Phones.Apk(file, package, label = "App", version = "1.0", minSdk = 4, params permissions)
//                               a test APK: zip of a text AndroidManifest.xml + res/drawable/icon.png (8x8, Phones.Icon); returns file
//   Phones.Install(serial, package, system = false)  puts an APK of that package on the phone (no adb)
//   Phones.Connect(serial)      forwards a free port, starts the helper and sets AdbHelper's state
//                               (selectedadc, SelectID, PORT, hostName, iffindClient, SdCard) as the program does
//   Phones.FreePort()           a free local TCP port
//   Phones.Temp()               a new empty temp folder (under Root)
//   Phones.Clear()              no phones and nothing connected (PhoneTest calls it before each test)
// Touching Phones also gives the test AppDomain's BaseDirectory the trailing '/' it has on Windows.
// AdbHelper's state is static: test classes that connect a phone share [Collection("Phones")] so they do not run at once.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using AdbTools;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>Base of the test classes that drive phones or the main window: each test begins with no phones and nothing
/// connected, and ends with its windows closed once the threads they keep have ended.</summary>
public abstract class PhoneTest : IDisposable
{
    protected PhoneTest() { Phones.Clear(); }

    public void Dispose() { Ui.CloseAll(); }
}

public static class Phones
{
    /// <summary>The colour of the test APKs' icons.</summary>
    public static readonly Color Icon = Color.FromArgb(200, 40, 40);

    public static readonly string Root = Path.Combine(Path.GetTempPath(), "phones-" + Process.GetCurrentProcess().Id);

    static Phones()
    {
        // Roots of earlier runs whose process is gone: deleting them ends their helper servers.
        foreach (string old in System.IO.Directory.GetDirectories(Path.GetTempPath(), "phones-*"))
        {
            int pid;
            if (!int.TryParse(Path.GetFileName(old).Substring(7), out pid)) continue;
            try { Process.GetProcessById(pid); }
            catch (ArgumentException) { try { System.IO.Directory.Delete(old, true); } catch { } }
        }
        System.IO.Directory.CreateDirectory(Root);
        // Under Mono the test host's AppDomain base lacks the trailing separator that Windows gives it and that
        // "BaseDirectory + \"tools\\adb.exe\"" relies on.
        string appBase = AppDomain.CurrentDomain.BaseDirectory;
        if (!appBase.EndsWith("/") && !appBase.EndsWith("\\"))
        {
            object setup = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain, null);
            ((AppDomainSetup)setup).ApplicationBase = appBase + Path.DirectorySeparatorChar;
        }
        Environment.SetEnvironmentVariable("ADB_STUB_PHONES", Root);
        // The helper servers end once their phone folders are gone.
        EventHandler end = (s, e) => { try { System.IO.Directory.Delete(Root, true); } catch { } };
        AppDomain.CurrentDomain.DomainUnload += end;
        AppDomain.CurrentDomain.ProcessExit += end;
    }

    /// <summary>Deletes the phone folders (their helper servers end) and clears AdbHelper's connection.</summary>
    public static void Clear()
    {
        foreach (string d in System.IO.Directory.GetDirectories(Root))
            if (!Path.GetFileName(d).StartsWith(".")) System.IO.Directory.Delete(d, true);
        AdbHelper.iffindClient = AdbHelper.iffindCard = false;
        AdbHelper.selectedadc = null;
        AdbHelper.SelectID = AdbHelper.ClientDiskName = null;
        AdbHelper.SdCard = null;
    }

    public static string Make(string serial, string brand = "Acme", string model = "A1", int sdk = 10, string release = "2.3.4")
    {
        string dir = Path.Combine(Root, serial);
        System.IO.Directory.CreateDirectory(Path.Combine(dir, "sdcard"));
        File.WriteAllText(Path.Combine(dir, "getprop.txt"), "ro.product.brand=" + brand + "\nro.product.model=" + model
            + "\nro.build.version.sdk=" + sdk + "\nro.build.version.release=" + release + "\n");
        File.WriteAllText(Path.Combine(dir, "phone.txt"), "state=device\n");
        return dir;
    }

    public static void Set(string serial, string key, string value)
    {
        File.AppendAllText(Path.Combine(Path.Combine(Root, serial), "phone.txt"), key + "=" + value + "\n");
    }

    public static string Card(string serial, string path = "")
    {
        return Path.Combine(Path.Combine(Path.Combine(Root, serial), "sdcard"), path);
    }

    public static string Apk(string file, string package, string label = "App", string version = "1.0", int minSdk = 4, params string[] permissions)
    {
        StringBuilder m = new StringBuilder("<manifest xmlns:android=\"http://schemas.android.com/apk/res/android\" package=\"" + package
            + "\" android:versionCode=\"1\" android:versionName=\"" + version + "\">\n<uses-sdk android:minSdkVersion=\"" + minSdk + "\"/>\n");
        foreach (string p in permissions) m.Append("<uses-permission android:name=\"" + p + "\"/>\n");
        m.Append("<application android:label=\"" + label + "\" android:icon=\"res/drawable/icon.png\"/>\n</manifest>\n");
        MemoryStream png = new MemoryStream();
        using (Bitmap b = new Bitmap(8, 8))
        {
            using (Graphics g = Graphics.FromImage(b)) g.Clear(Icon);
            b.Save(png, ImageFormat.Png);
        }
        using (ZipOutputStream z = new ZipOutputStream(File.Create(file)))
        {
            foreach (var e in new[] { Tuple.Create("AndroidManifest.xml", Encoding.UTF8.GetBytes(m.ToString())), Tuple.Create("res/drawable/icon.png", png.ToArray()) })
            {
                z.PutNextEntry(new ZipEntry(e.Item1));
                z.Write(e.Item2, 0, e.Item2.Length);
            }
        }
        return file;
    }

    public static void Install(string serial, string package, bool system = false)
    {
        string dir = Path.Combine(Path.Combine(Root, serial), system ? "system" : "apps");
        System.IO.Directory.CreateDirectory(dir);
        Apk(Path.Combine(dir, package + ".apk"), package, package.Substring(package.LastIndexOf('.') + 1));
    }

    public static AnDroidClient Connect(string serial)
    {
        AnDroidClient c = new AnDroidClient();
        c.AdbId = serial;
        c.Id = serial;
        c.PORT = FreePort();
        c.ForwardPort();
        AdbHelper.selectedadc = c;
        AdbHelper.SelectID = serial;
        AdbHelper.PORT = c.PORT;
        AdbHelper.iffindClient = true;
        AdbHelper.FindSdCard();
        return c;
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public static string Temp()
    {
        string d = Path.Combine(Root, ".tmp", Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(d);
        return d;
    }
}
