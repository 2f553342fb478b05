// Stand-in for the web store's server (the download page's "/helper/install/id/<id>" links and the files
// they point to), which can't be had. A small HTTP server on 127.0.0.1 that describes and serves the files
// of one folder:
//   <root>/<class>/<id>.<type>    one item per file; <class> is soft, game, wallpaper, ebook, audio or video
//   <root>/pic/<id>.<ext>         optional picture (e.g. an e-book's cover)
// GET /helper/install/.../id/<id>[/attach_id/<aid>]  ->  <main><class/><name/><type/><down_url/><pic/><size/></main>
//     (attach_id wins over id, as MainForm.DownloadFile reads it); 404 for an unknown id.
// GET /file/<class>/<file>, GET /pic/<file>  ->  the file's bytes (a "Range: bytes=N-" request gets the rest from N).
// Usage: WebStore.exe [root] [port]   (or STORE_ROOT / STORE_PORT; defaults: "store" beside the exe, 18090).
// It runs until killed or until the root folder is deleted.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;

namespace WebStore
{
    static class Program
    {
        static string root;
        static string baseUrl;

        static void Main(string[] args)
        {
            root = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("STORE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "store");
            string port = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("STORE_PORT");
            if (string.IsNullOrEmpty(port))
                port = "18090";
            baseUrl = "http://127.0.0.1:" + port;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl + "/");
            listener.Start();
            Console.WriteLine("store " + Path.GetFullPath(root) + " on " + baseUrl);
            // The server ends once its folder is gone (as the phone helper does).
            Thread watch = new Thread(() => { while (Directory.Exists(root)) Thread.Sleep(2000); Environment.Exit(0); });
            watch.IsBackground = true;
            watch.Start();
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Answer(ctx);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
                ctx.Response.Close();
            }
        }

        static void Answer(HttpListenerContext ctx)
        {
            string[] parts = ctx.Request.Url.AbsolutePath.Split('/');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = Uri.UnescapeDataString(parts[i]);
            if (parts.Length > 2 && parts[1] == "helper" && parts[2] == "install")
            {
                string id = null;
                for (int i = 0; i + 1 < parts.Length; i++)
                {
                    if (parts[i] == "id" && id == null) id = parts[i + 1];
                    if (parts[i] == "attach_id") id = parts[i + 1];
                }
                string file = id == null ? null : FindItem(id);
                if (file == null)
                {
                    ctx.Response.StatusCode = 404;
                    return;
                }
                Send(ctx, Encoding.UTF8.GetBytes(Describe(file, id)), "text/xml; charset=utf-8");
            }
            else if (parts.Length == 4 && parts[1] == "file")
                SendFile(ctx, Path.Combine(root, parts[2], parts[3]));
            else if (parts.Length == 3 && parts[1] == "pic")
                SendFile(ctx, Path.Combine(root, "pic", parts[2]));
            else
                ctx.Response.StatusCode = 404;
        }

        /// <summary>The item file &lt;root&gt;/&lt;class&gt;/&lt;id&gt;.* (not under pic/).</summary>
        static string FindItem(string id)
        {
            if (!Directory.Exists(root))
                return null;
            foreach (string dir in Directory.GetDirectories(root))
            {
                if (Path.GetFileName(dir) == "pic")
                    continue;
                foreach (string f in Directory.GetFiles(dir, id + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == id)
                        return f;
            }
            return null;
        }

        static string Describe(string file, string id)
        {
            string clas = Path.GetFileName(Path.GetDirectoryName(file));
            string pic = "";
            string picDir = Path.Combine(root, "pic");
            if (Directory.Exists(picDir))
                foreach (string p in Directory.GetFiles(picDir, id + ".*"))
                    if (Path.GetFileNameWithoutExtension(p) == id)
                        pic = baseUrl + "/pic/" + Uri.EscapeDataString(Path.GetFileName(p));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><main>"
                + "<class>" + SecurityElement.Escape(clas) + "</class>"
                + "<name>" + SecurityElement.Escape(id) + "</name>"
                + "<type>" + SecurityElement.Escape(Path.GetExtension(file).TrimStart('.')) + "</type>"
                + "<down_url>" + SecurityElement.Escape(baseUrl + "/file/" + Uri.EscapeDataString(clas) + "/" + Uri.EscapeDataString(Path.GetFileName(file))) + "</down_url>"
                + "<pic>" + SecurityElement.Escape(pic) + "</pic>"
                + "<size>" + new FileInfo(file).Length + "</size>"
                + "</main>";
        }

        static void SendFile(HttpListenerContext ctx, string path)
        {
            if (!File.Exists(path))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            byte[] data = File.ReadAllBytes(path);
            long from = 0;
            string range = ctx.Request.Headers["Range"];
            if (range != null && range.StartsWith("bytes=") && range.EndsWith("-"))
            {
                from = Math.Min(long.Parse(range.Substring(6, range.Length - 7)), data.Length);
                ctx.Response.StatusCode = 206;
                ctx.Response.AddHeader("Content-Range", "bytes " + from + "-" + (data.Length - 1) + "/" + data.Length);
            }
            byte[] rest = new byte[data.Length - from];
            Array.Copy(data, from, rest, 0, rest.Length);
            Send(ctx, rest, "application/octet-stream");
        }

        static void Send(HttpListenerContext ctx, byte[] body, string contentType)
        {
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
