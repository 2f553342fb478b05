// Stand-in for the phone helper app (com.jalleto.helper) that listens on the phone's tcp:10000,
// reached through "adb forward". Serves 127.0.0.1:<port> for one phone folder (Phone.cs). One request
// per connection: a UTF-8 line "Name:arg\n". Replies as the program reads them:
//   framed = 4-byte big-endian length + UTF-8 text; file = 8-byte big-endian length + raw bytes.
// Requests seen in the program: GetSDCardState, GetEbook:<dir>, GetEbookLast:<dir>,
// RenameEbook:<src>;<dest>, GetPerssion:<pkg>, CreatDir:<dir>, getInstalledApp:S|U, GetFile:<path>,
// WriteFile:<dir>/<name>:<len>, WriteEbook:<dir>/<name>:<len>, InstallWifiAPK:<path>.
// Requests chosen for code the program lacks (listed in stubs/README.md): DisConnect,
// CancelNotification, GetIcon:<pkg> (file reply), GetMemory, DeleteFile:<path>, GetAndroidID.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

namespace Stubs
{
    static class HelperServer
    {
        static Phone phone;

        // The types the program offers and lists (EBookManager's strfilter).
        static readonly string[] Books = { ".txt", ".chm", ".umd", ".ndz", ".jar", ".epub", ".fb2", ".lit", ".lrf", ".mob", ".pdb",
            ".pdf", ".pmlz", ".rb", ".rtf", ".tcr", ".doc", ".docx", ".ceb", ".pdg", ".stk" };
        static readonly string[] Videos = { ".mp4", ".3gp", ".avi", ".rmvb", ".flv", ".mkv", ".wmv", ".mov" };
        static readonly string[] Pictures = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
        static readonly string[] Music = { ".mp3", ".wma", ".wav", ".aac", ".ogg", ".amr", ".m4a" };
        static readonly string[] Dangerous = { "SEND_SMS", "READ_SMS", "CALL_PHONE", "READ_CONTACTS", "WRITE_CONTACTS",
            "READ_PHONE_STATE", "RECORD_AUDIO", "CAMERA", "ACCESS_FINE_LOCATION", "INSTALL_PACKAGES" };

        public static int Run(Phone p, int port)
        {
            phone = p;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            // A server this one replaces may still hold the port for a moment.
            for (int i = 0; ; i++)
            {
                try { listener.Start(); break; }
                catch (SocketException) { if (i == 30) throw; Thread.Sleep(100); }
            }
            string pidFile = Path.Combine(Program.ServersDir, port + ".pid");
            int me = Process.GetCurrentProcess().Id;
            // Runs while its pid file names it (adb kill-server or a new forward removes it) and the phone
            // folder exists.
            Thread watch = new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(300);
                    try { if (File.ReadAllText(pidFile).Split(' ')[0] == me.ToString() && System.IO.Directory.Exists(phone.Dir)) continue; }
                    catch { }
                    Environment.Exit(0);
                }
            });
            watch.IsBackground = true;
            watch.Start();
            while (true)
            {
                TcpClient c = listener.AcceptTcpClient();
                Thread t = new Thread(() => Serve(c));
                t.IsBackground = true;
                t.Start();
            }
        }

        static void Serve(TcpClient c)
        {
            try
            {
                using (c)
                {
                    NetworkStream s = c.GetStream();
                    string req = ReadLine(s);
                    if (req == null) return;
                    int i = req.IndexOf(':');
                    string name = i < 0 ? req : req.Substring(0, i);
                    string arg = i < 0 ? "" : req.Substring(i + 1);
                    Handle(s, name, arg);
                }
            }
            catch { }
        }

        static string ReadLine(NetworkStream s)
        {
            List<byte> b = new List<byte>();
            int x;
            while ((x = s.ReadByte()) >= 0 && x != '\n') b.Add((byte)x);
            if (x < 0 && b.Count == 0) return null;
            return Encoding.UTF8.GetString(b.ToArray()).TrimEnd('\r');
        }

        static void Framed(NetworkStream s, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            byte[] len = BitConverter.GetBytes(body.Length);
            Array.Reverse(len);
            s.Write(len.Concat(body).ToArray(), 0, 4 + body.Length);
        }

        static void SendFile(NetworkStream s, byte[] data)
        {
            byte[] len = BitConverter.GetBytes((long)(data == null ? 0 : data.Length));
            Array.Reverse(len);
            s.Write(len, 0, 8);
            if (data != null && data.Length > 0) s.Write(data, 0, data.Length);
        }

        static void Handle(NetworkStream s, string name, string arg)
        {
            switch (name)
            {
                case "GetSDCardState":
                    string sd = phone.SdPath;
                    Framed(s, sd == "none" ? "SdCard不存在" : sd == "disk" ? "磁盘驱动器" : sd.TrimEnd('/'));
                    break;
                case "GetEbook":
                    Framed(s, Ebooks(arg, false));
                    break;
                case "GetEbookLast":
                    Framed(s, Ebooks(arg, true));
                    break;
                case "RenameEbook":
                    Framed(s, Rename(arg));
                    break;
                case "GetPerssion":
                    Framed(s, Permissions(arg));
                    break;
                case "CreatDir":
                    System.IO.Directory.CreateDirectory(phone.Map(arg));
                    Framed(s, "创建成功");
                    break;
                case "getInstalledApp":
                    InstalledApps(s, arg == "S");
                    break;
                case "GetFile":
                    string f = phone.Map(arg);
                    SendFile(s, File.Exists(f) ? File.ReadAllBytes(f) : null);
                    break;
                case "WriteFile":
                case "WriteEbook":
                    Write(s, arg, name == "WriteEbook");
                    break;
                case "InstallWifiAPK":
                    string apk = phone.Map(arg);
                    if (File.Exists(apk)) phone.Install(apk, true);
                    break;
                case "DisConnect":
                    Framed(s, "断开连接");
                    break;
                case "CancelNotification":
                    Framed(s, "取消通知");
                    break;
                case "GetIcon":
                    SendFile(s, Icon(arg));
                    break;
                case "GetMemory":
                    Framed(s, Memory());
                    break;
                case "DeleteFile":
                    Framed(s, Delete(arg));
                    break;
                case "GetAndroidID":
                    Framed(s, phone.Info("android_id", phone.Serial));
                    break;
                default:
                    Framed(s, "未知命令");
                    break;
            }
        }

        static string X(string tag, object v) { return "<" + tag + ">" + SecurityElement.Escape(v.ToString()) + "</" + tag + ">"; }

        /// <summary>Books in a card folder; recent = changed in the last 7 days.</summary>
        static string Ebooks(string dir, bool lastOnly)
        {
            string local = phone.Map(dir);
            List<FileInfo> all = System.IO.Directory.Exists(local)
                ? new DirectoryInfo(local).GetFiles().Where(fi => Books.Contains(fi.Extension.ToLower())).OrderBy(fi => fi.Name).ToList()
                : new List<FileInfo>();
            List<FileInfo> last = all.Where(fi => fi.LastWriteTime > DateTime.Now.AddDays(-7)).ToList();
            List<FileInfo> list = lastOnly ? last : all;
            if (list.Count == 0) return "电子书为空";
            StringBuilder sb = new StringBuilder("<response><body><EbookCount>" + X("AllCount", all.Count) + X("LastCount", last.Count) + "</EbookCount>");
            string d = dir.TrimEnd('/');
            foreach (FileInfo fi in list)
            {
                string bookName = Path.GetFileNameWithoutExtension(fi.Name);
                string image = d + "Image/" + bookName + ".png";
                sb.Append("<Ebook>" + X("name", fi.Name) + X("ebookpath", d + "/" + fi.Name)
                    + X("imagepath", File.Exists(phone.Map(image)) ? image : "") + X("length", fi.Length)
                    + X("uploadtime", fi.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss")) + X("type", fi.Extension.TrimStart('.').ToLower()) + "</Ebook>");
            }
            return sb.Append("</body></response>").ToString();
        }

        static string Rename(string arg)
        {
            string[] p = arg.Split(';');
            string src = phone.Map(p[0]), dest = phone.Map(p[1]);
            if (!File.Exists(src)) return "文件不存在";
            if (File.Exists(dest)) return "文件已存在";
            File.Move(src, dest);
            // The book's cover (<dir>Image/<book name>.png) takes the new name too.
            Func<string, string> cover = b => phone.Map(b.Substring(0, b.LastIndexOf('/')) + "Image/" + Path.GetFileNameWithoutExtension(b) + ".png");
            if (File.Exists(cover(p[0])))
            {
                File.Delete(cover(p[1]));
                File.Move(cover(p[0]), cover(p[1]));
            }
            return "重命名成功";
        }

        static string Permissions(string package)
        {
            string f = phone.AppFile(package);
            if (f == null) return "";
            List<string> items = new List<string>();
            foreach (string perm in Apk.Read(f).Permissions)
            {
                string title = perm.Substring(perm.LastIndexOf('.') + 1);
                items.Add(title + ":" + perm + ":" + (Dangerous.Contains(title) ? "1" : "0"));
            }
            return string.Join(",", items.ToArray());
        }

        static void InstalledApps(NetworkStream s, bool system)
        {
            string[] user = phone.Apps(false), sys = phone.Apps(true);
            Framed(s, user.Length + ":" + sys.Length);
            foreach (string f in system ? sys : user)
            {
                Apk a = Apk.Read(f);
                string path = system ? "/system/app/" + a.Package + ".apk" : "/data/app/" + a.Package + "-1.apk";
                Framed(s, "<response><body><item>" + X("packname", a.Package) + X("ver", a.VersionName) + X("size", new FileInfo(f).Length)
                    + X("owner", system ? "system" : "user") + X("appname", a.Label == "" ? a.Package : a.Label) + X("app_path", path) + "</item></body></response>");
            }
        }

        /// <summary>WriteFile / WriteEbook: status byte, the data, then the final path(s), then close.</summary>
        static void Write(NetworkStream s, string arg, bool ebook)
        {
            int c = arg.LastIndexOf(':');
            long len = long.Parse(arg.Substring(c + 1));
            string target = arg.Substring(0, c);
            string dir = target.Substring(0, Math.Max(0, target.LastIndexOf('/')));
            string fileName = target.Substring(target.LastIndexOf('/') + 1);
            string local = phone.Map(target);
            byte status;
            if (fileName == "" || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || fileName.IndexOfAny(new char[] { '\\', '*', '?', '"', '<', '>', '|' }) >= 0) status = 3;
            else if (!phone.OnCard(target)) status = 4;
            else if (File.Exists(local)) status = 1;
            else if (len > phone.SdFree) status = 2;
            else status = 0;
            s.WriteByte(status);
            if (status != 0) return;

            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(local));
            using (FileStream fs = File.Create(local))
            {
                byte[] buf = new byte[16384];
                long got = 0;
                while (got < len)
                {
                    int n = s.Read(buf, 0, (int)Math.Min(buf.Length, len - got));
                    if (n == 0) throw new IOException("closed early");
                    fs.Write(buf, 0, n);
                    got += n;
                }
            }
            if (!ebook)
            {
                Framed(s, target);
                return;
            }
            // The e-book package holds the book and maybe a cover: the book goes to <dir>, the cover
            // to <dir>Image/<book name>.png.
            string book = "", pic = "";
            using (ZipArchive zip = ZipFile.OpenRead(local))
            {
                ZipArchiveEntry b = zip.Entries.FirstOrDefault(e => Books.Contains(Path.GetExtension(e.Name).ToLower()));
                if (b != null)
                {
                    book = dir + "/" + b.Name;
                    System.IO.Directory.CreateDirectory(Path.GetDirectoryName(phone.Map(book)));
                    b.ExtractToFile(phone.Map(book), true);
                    ZipArchiveEntry cover = zip.Entries.FirstOrDefault(e => e != b && e.Name != "");
                    if (cover != null)
                    {
                        pic = dir + "Image/" + Path.GetFileNameWithoutExtension(b.Name) + ".png";
                        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(phone.Map(pic)));
                        cover.ExtractToFile(phone.Map(pic), true);
                    }
                }
            }
            File.Delete(local);
            Framed(s, book + ";" + pic);
        }

        static byte[] Icon(string package)
        {
            string f = phone.AppFile(package);
            if (f == null) return null;
            string icon = Apk.Read(f).Icon;
            return icon == "" ? null : Apk.Entry(f, icon);
        }

        /// <summary>"sum,video,pictures,books,other,music,free" in bytes for the card, ";", then the same for the phone.</summary>
        static string Memory()
        {
            return Figures(new string[] { phone.Card }, phone.SdPath == "none" ? 0 : phone.SdSize) + ";"
                + Figures(new string[] { Path.Combine(phone.Dir, "root"), Path.Combine(phone.Dir, "apps"), Path.Combine(phone.Dir, "system") }, phone.RomSize);
        }

        static string Figures(string[] dirs, long total)
        {
            long mov = 0, pic = 0, book = 0, other = 0, mu = 0;
            foreach (string d in dirs.Where(System.IO.Directory.Exists))
                foreach (FileInfo fi in new DirectoryInfo(d).GetFiles("*", SearchOption.AllDirectories))
                {
                    string e = fi.Extension.ToLower();
                    if (Videos.Contains(e)) mov += fi.Length;
                    else if (Pictures.Contains(e)) pic += fi.Length;
                    else if (Books.Contains(e)) book += fi.Length;
                    else if (Music.Contains(e)) mu += fi.Length;
                    else other += fi.Length;
                }
            long free = Math.Max(0, total - mov - pic - book - other - mu);
            return string.Join(",", new long[] { total, mov, pic, book, other, mu, free }.Select(v => v.ToString()).ToArray());
        }

        static string Delete(string path)
        {
            string f = phone.Map(path);
            if (File.Exists(f)) { File.Delete(f); return "删除成功"; }
            if (System.IO.Directory.Exists(f)) { System.IO.Directory.Delete(f, true); return "删除成功"; }
            return "删除失败";
        }
    }
}
