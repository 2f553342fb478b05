// Stand-in for apktool\aapt.exe (Android Asset Packaging Tool). Answers "d badging <apk>" in the old
// aapt line format (CRLF), from the test APK's plain-text AndroidManifest.xml (see ../adb/Apk.cs).
using System;
using System.Text;

namespace Stubs
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            if (args.Length != 3 || args[0] != "d" || args[1] != "badging")
            {
                Console.Error.WriteLine("usage: aapt d badging <apk>");
                return 1;
            }
            Apk a;
            try { a = Apk.Read(args[2].Replace('\\', System.IO.Path.DirectorySeparatorChar)); }
            catch (Exception ex)
            {
                Console.Error.WriteLine("ERROR: dump failed because no AndroidManifest.xml found (" + ex.Message + ")");
                return 1;
            }
            Console.Write("package: name='" + a.Package + "' versionCode='" + a.VersionCode + "' versionName='" + a.VersionName + "'\r\n");
            Console.Write("sdkVersion:'" + a.MinSdk + "'\r\n");
            foreach (string p in a.Permissions) Console.Write("uses-permission:'" + p + "'\r\n");
            Console.Write("application: label='" + a.Label + "' icon='" + a.Icon + "'\r\n");
            // Real aapt names the activity that the manifest gives the launcher intent filter, but
            // this stub always prints the package name plus .MainActivity.
            Console.Write("launchable activity name='" + a.Package + ".MainActivity'label='" + a.Label + "' icon=''\r\n");
            Console.Write("main\r\n");
            return 0;
        }
    }
}
