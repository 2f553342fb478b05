// Stand-in for tools\adb.exe (Android Debug Bridge). No device can be had here, so the phones are
// folders (see Phone.cs) under ADB_STUB_PHONES, else under "phones" beside this exe. It answers on
// stdout, as an old adb does, the command lines the program builds:
//   devices | version | start-server | kill-server | [-s <serial>] <command>, with command one of
//   shell getprop [key] | shell dumpsys iphonesubinfo | shell pm setInstallLocation N |
//   shell am start -n pkg/cls | shell settings get secure android_id | install [-r] <apk> |
//   uninstall [-k] <pkg> | pull <remote> <local> | push <local> <remote> | forward tcp:P tcp:10000
// "forward" starts, like adb's server, a background copy of this exe ("--helper <root> <serial> <port>")
// that serves the phone helper app's TCP protocol for that phone on 127.0.0.1:P (HelperServer.cs);
// its pid is kept in <temp>/adb-stub-servers/P.pid (one set per machine, as adb has one server) and it
// runs as long as that file names it and the phone folder exists. "kill-server" deletes those files,
// which ends the servers; a new forward on P replaces the server on P. "devices" also keeps Windows' USB
// entries of the phones whose card is mounted on the PC in the registry (UsbRegistry.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public static class Program
    {
        static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            if (args.Length == 4 && args[0] == "--helper")
                return HelperServer.Run(new Phone(args[1], args[2]), int.Parse(args[3]));

            List<string> a = args.ToList();
            string serial = null;
            if (a.Count >= 2 && a[0] == "-s") { serial = a[1]; a.RemoveRange(0, 2); }
            if (a.Count == 0) { Console.Error.WriteLine("Android Debug Bridge version 1.0.29"); return 1; }

            switch (a[0])
            {
                case "devices":
                    UsbRegistry.Update();
                    Console.Write("List of devices attached \r\n");
                    foreach (Phone ph in Phone.All()) Console.Write(ph.Serial + "\t" + ph.State + "\r\n");
                    Console.Write("\r\n");
                    return 0;
                case "version":
                    Console.Write("Android Debug Bridge version 1.0.29\r\n");
                    return 0;
                case "start-server":
                    return 0;
                case "kill-server":
                    KillServers();
                    return 0;
            }

            Phone phone = FindPhone(serial);
            if (phone == null)
            {
                Console.Error.WriteLine(serial == null ? "error: device not found" : "error: device not found");
                return 1;
            }
            switch (a[0])
            {
                case "shell": return Shell(phone, a.Skip(1).ToList());
                case "install": return Install(phone, a.Skip(1).ToList());
                case "uninstall":
                    Console.Write(phone.Uninstall(a.Last()) + "\r\n");
                    return 0;
                case "pull": return Pull(phone, a[1], a[2]);
                case "push": return Push(phone, a[1], a[2]);
                case "forward": return Forward(phone, a[1], a[2]);
            }
            Console.Error.WriteLine("adb: unknown command " + a[0]);
            return 1;
        }

        /// <summary>The phone named by -s, or the only attached phone.</summary>
        static Phone FindPhone(string serial)
        {
            List<Phone> all = Phone.All().Where(p => p.State == "device").ToList();
            if (serial == null) return all.Count == 1 ? all[0] : null;
            return all.FirstOrDefault(p => p.Serial == serial);
        }

        /// <summary>A path given on this computer's command line (written with \ by the program).</summary>
        static string Local(string p)
        {
            return Path.DirectorySeparatorChar == '/' ? p.Replace('\\', '/') : p;
        }

        static int Shell(Phone phone, List<string> a)
        {
            string cmd = string.Join(" ", a);
            if (a.Count >= 1 && a[0] == "getprop")
            {
                Dictionary<string, string> props = phone.Props;
                if (a.Count == 1)
                    foreach (KeyValuePair<string, string> kv in props) Console.Write("[" + kv.Key + "]: [" + kv.Value + "]\r\n");
                else
                {
                    string v;
                    Console.Write((props.TryGetValue(a[1], out v) ? v : "") + "\r\n");
                }
                return 0;
            }
            if (cmd == "dumpsys iphonesubinfo")
            {
                string imei = phone.Info("imei", "null");
                Console.Write("Phone Subscriber Info:\r\n  Phone Type = GSM\r\n  Device ID = " + imei + "\r\n");
                return 0;
            }
            if (cmd.StartsWith("pm setInstallLocation "))
            {
                phone.SetInfo("installLocation", a[2]);
                return 0;
            }
            if (cmd == "settings get secure android_id")
            {
                Console.Write(phone.Info("android_id", "null") + "\r\n");
                return 0;
            }
            if (a.Count >= 4 && a[0] == "am" && a[1] == "start" && a[2] == "-n")
            {
                string comp = a[3];
                string pkg = comp.Split('/')[0];
                string cls = comp.Substring(comp.IndexOf('/') + 1);
                if (cls.StartsWith(pkg)) cls = cls.Substring(pkg.Length);
                Console.Write("Starting: Intent { cmp=" + pkg + "/" + cls + " }\r\n");
                if (phone.AppFile(pkg) == null)
                    Console.Write("Error type 3\r\nError: Activity class {" + comp + "} does not exist.\r\n");
                return 0;
            }
            Console.Write("/system/bin/sh: " + a[0] + ": not found\r\n");
            return 0;
        }

        static int Install(Phone phone, List<string> a)
        {
            bool replace = a.Contains("-r");
            string apk = Local(a.Last());
            // Old adb printed the result some time after starting; callers attach their output
            // handlers after BeginOutputReadLine.
            Thread.Sleep(300);
            if (!File.Exists(apk))
            {
                Console.Write("can't find '" + a.Last() + "' to install\r\n");
                return 1;
            }
            long len = new FileInfo(apk).Length;
            Console.Write(Math.Max(1, len / 1024) + " KB/s (" + len + " bytes in 0.001s)\r\n");
            Console.Write("\tpkg: /data/local/tmp/" + Path.GetFileName(apk) + "\r\n");
            Console.Write(phone.Install(apk, replace) + "\r\n");
            return 0;
        }

        static int Pull(Phone phone, string remote, string local)
        {
            string src = phone.Map(remote);
            local = Local(local);
            if (!File.Exists(src))
            {
                Console.Error.Write("remote object '" + remote + "' does not exist\r\n");
                return 1;
            }
            if (Directory.Exists(local)) local = Path.Combine(local, Path.GetFileName(src));
            File.Copy(src, local, true);
            long len = new FileInfo(src).Length;
            Console.Write(Math.Max(1, len / 1024) + " KB/s (" + len + " bytes in 0.001s)\r\n");
            return 0;
        }

        static int Push(Phone phone, string local, string remote)
        {
            local = Local(local);
            if (!File.Exists(local))
            {
                Console.Error.Write("cannot stat '" + local + "': No such file or directory\r\n");
                return 1;
            }
            string dst = phone.Map(remote);
            if (remote.EndsWith("/") || Directory.Exists(dst)) dst = Path.Combine(dst, Path.GetFileName(local));
            Directory.CreateDirectory(Path.GetDirectoryName(dst));
            File.Copy(local, dst, true);
            long len = new FileInfo(local).Length;
            Console.Write(Math.Max(1, len / 1024) + " KB/s (" + len + " bytes in 0.001s)\r\n");
            return 0;
        }

        public static string ServersDir { get { return Path.Combine(Path.GetTempPath(), "adb-stub-servers"); } }

        static int Forward(Phone phone, string local, string remote)
        {
            if (!local.StartsWith("tcp:") || remote != "tcp:10000")
            {
                Console.Error.Write("error: cannot bind socket\r\n");
                return 1;
            }
            int port = int.Parse(local.Substring(4));
            Directory.CreateDirectory(ServersDir);
            string pidFile = Path.Combine(ServersDir, port + ".pid");
            Kill(pidFile, port);

            Process p = new Process();
            p.StartInfo.FileName = System.Reflection.Assembly.GetExecutingAssembly().Location;
            p.StartInfo.Arguments = "--helper \"" + Phone.Root + "\" \"" + phone.Serial + "\" " + port;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            File.WriteAllText(pidFile, p.Id + " " + phone.Serial);
            // Return once the port answers, as adb's server has it bound when forward returns.
            for (int i = 0; i < 100 && !p.HasExited; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); return 0; }
                catch { Thread.Sleep(100); }
            }
            Console.Error.Write("error: cannot bind socket\r\n");
            return 1;
        }

        /// <summary>Ends a helper server: it exits by itself once its pid file is gone.</summary>
        static void Kill(string pidFile, int port)
        {
            if (!File.Exists(pidFile)) return;
            File.Delete(pidFile);
            // Wait until the old server has let go of the port.
            for (int i = 0; i < 50; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); Thread.Sleep(100); }
                catch { return; }
            }
        }

        static void KillServers()
        {
            if (Directory.Exists(ServersDir))
                foreach (string f in Directory.GetFiles(ServersDir, "*.pid")) Kill(f, int.Parse(Path.GetFileNameWithoutExtension(f)));
        }
    }
}
