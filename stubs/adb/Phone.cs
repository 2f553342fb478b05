// Stand-in for an Android phone (used by the adb stand-in and its phone helper server).
// A phone is a folder <root>/<serial>/ holding:
//   getprop.txt   key=value lines, answered by "shell getprop"
//   phone.txt     key=value lines: state (device|offline), imei, android_id, sdcard (phone path of the
//                 card, or "none" = no card, or "disk" = card mounted on the PC), sdsize, romsize (bytes)
//   sdcard/       the card's files (phone path <sdcard>/x is sdcard/x; /sdcard/x too)
//   apps/<package>.apk    installed user apps; system/<package>.apk  system apps
//   root/         any other phone path (/data/x is root/data/x)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs
{
    public class Phone
    {
        public string Serial, Dir;

        public Phone(string root, string serial) { Serial = serial; Dir = Path.Combine(root, serial); }

        /// <summary>The phones' root: ADB_STUB_PHONES, else the folder "phones" beside this exe.</summary>
        public static string Root
        {
            get
            {
                string r = Environment.GetEnvironmentVariable("ADB_STUB_PHONES");
                if (string.IsNullOrEmpty(r)) r = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "phones");
                return r;
            }
        }

        public static List<Phone> All()
        {
            List<Phone> l = new List<Phone>();
            if (Directory.Exists(Root))
                foreach (string d in Directory.GetDirectories(Root).OrderBy(x => x))
                    if (!Path.GetFileName(d).StartsWith(".")) l.Add(new Phone(Root, Path.GetFileName(d)));
            return l;
        }

        static Dictionary<string, string> ReadKv(string file)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) d[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            return d;
        }

        public Dictionary<string, string> Props { get { return ReadKv(Path.Combine(Dir, "getprop.txt")); } }

        public string Info(string key, string dflt)
        {
            string v;
            return ReadKv(Path.Combine(Dir, "phone.txt")).TryGetValue(key, out v) ? v : dflt;
        }

        public void SetInfo(string key, string value)
        {
            string file = Path.Combine(Dir, "phone.txt");
            List<string> lines = File.Exists(file) ? File.ReadAllLines(file).Where(l => !l.StartsWith(key + "=")).ToList() : new List<string>();
            lines.Add(key + "=" + value);
            File.WriteAllLines(file, lines.ToArray());
        }

        public string State { get { return Info("state", "device"); } }
        public string SdPath { get { return Info("sdcard", "/mnt/sdcard"); } }
        public string Card { get { return Path.Combine(Dir, "sdcard"); } }
        public long SdSize { get { return long.Parse(Info("sdsize", "2147483648")); } }
        public long RomSize { get { return long.Parse(Info("romsize", "536870912")); } }

        /// <summary>Local file for a phone path.</summary>
        public string Map(string phonePath)
        {
            string p = phonePath.Replace('\\', '/').TrimEnd('/');
            foreach (string prefix in new string[] { SdPath.TrimEnd('/'), "/sdcard" })
                if (p == prefix || p.StartsWith(prefix + "/"))
                    return Path.Combine(Card, p.Substring(prefix.Length).TrimStart('/'));
            return Path.Combine(Path.Combine(Dir, "root"), p.TrimStart('/'));
        }

        /// <summary>True when the phone path lies on the card.</summary>
        public bool OnCard(string phonePath)
        {
            string full = Path.GetFullPath(Map(phonePath));
            return full == Path.GetFullPath(Card) || full.StartsWith(Path.GetFullPath(Card) + "/");
        }

        public static long DirSize(string dir)
        {
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) : 0;
        }

        public long SdFree { get { return SdSize - DirSize(Card); } }
        public long RomFree { get { return RomSize - DirSize(Path.Combine(Dir, "apps")) - DirSize(Path.Combine(Dir, "system")) - DirSize(Path.Combine(Dir, "root")); } }

        /// <summary>Installed app file, user apps first; null if not installed.</summary>
        public string AppFile(string package)
        {
            foreach (string d in new string[] { "apps", "system" })
            {
                string f = Path.Combine(Path.Combine(Dir, d), package + ".apk");
                if (File.Exists(f)) return f;
            }
            return null;
        }

        public string[] Apps(bool system)
        {
            string d = Path.Combine(Dir, system ? "system" : "apps");
            return Directory.Exists(d) ? Directory.GetFiles(d, "*.apk").OrderBy(x => x).ToArray() : new string[0];
        }

        /// <summary>Installs an APK as adb's package manager does; returns "Success" or "Failure [INSTALL_...]".</summary>
        public string Install(string apkFile, bool replace)
        {
            Apk apk;
            try { apk = Apk.Read(apkFile); }
            catch { return "Failure [INSTALL_FAILED_INVALID_ZIP_FILE]"; }
            int sdk;
            string sdkText;
            if (Props.TryGetValue("ro.build.version.sdk", out sdkText) && int.TryParse(sdkText, out sdk) && apk.MinSdk > sdk)
                return "Failure [INSTALL_FAILED_OLDER_SDK]";
            string old = AppFile(apk.Package);
            if (old != null && !replace)
                return "Failure [INSTALL_FAILED_ALREADY_EXISTS]";
            long len = new FileInfo(apkFile).Length;
            if (len > RomFree + (old != null ? new FileInfo(old).Length : 0))
                return "Failure [INSTALL_FAILED_INSUFFICIENT_STORAGE]";
            string target = old ?? Path.Combine(Path.Combine(Dir, "apps"), apk.Package + ".apk");
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(apkFile, target, true);
            return "Success";
        }

        /// <summary>Uninstalls a user app; returns "Success" or "Failure".</summary>
        public string Uninstall(string package)
        {
            string f = Path.Combine(Path.Combine(Dir, "apps"), package + ".apk");
            if (!File.Exists(f)) return "Failure";
            File.Delete(f);
            return "Success";
        }
    }
}
