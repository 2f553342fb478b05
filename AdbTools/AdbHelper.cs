/*
 * Keeps the state of the selected phone in static fields shared across the process: serial, client
 * object, SD card, connection flags and memory summary. Command-line work goes through RunAdb,
 * which runs the bundled adb and returns its stdout. Talk with the phone-side helper app goes over
 * TCP to hostName:PORT; requests are UTF-8 lines and replies begin with a big-endian length.
 * GetClient lists devices and restores the selection state around the listing, and FindClient
 * picks the first device when none is selected. FindSdCard and Uninstall delegate to selectedadc,
 * so they do nothing until it is set.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AdbTools
{
    /// <summary>
    /// 当前连接的手机及其共享状态，和对 adb、手机助手的常用操作
    /// </summary>
    public static class AdbHelper
    {
        /// <summary>
        /// 手机助手的地址（USB方式为 localhost，经 adb forward 转发）
        /// </summary>
        public static string hostName = "localhost";
        /// <summary>
        /// 转发到手机 tcp:10000 的本地端口
        /// </summary>
        public static int PORT = 12580;
        /// <summary>
        /// 是否已连接手机
        /// </summary>
        public static bool iffindClient;
        /// <summary>
        /// 是否已找到SD卡
        /// </summary>
        public static bool iffindCard;
        /// <summary>
        /// SD卡根目录（手机路径，或磁盘方式下的盘符）
        /// </summary>
        public static Directory SdCard;
        /// <summary>
        /// 当前手机的 adb 序列号
        /// </summary>
        public static string SelectID;
        /// <summary>
        /// 当前手机
        /// </summary>
        public static AnDroidClient selectedadc;
        /// <summary>
        /// SD卡作为磁盘挂载时的盘符，如 "E:\"
        /// </summary>
        public static string ClientDiskName;
        /// <summary>
        /// 当前手机的内存使用情况
        /// </summary>
        public static Prememorry ClientPrememorry = new Prememorry();

        /// <summary>
        /// Resolved on every use from the startup folder's tools subfolder, not from the apktool
        /// folder that aapt uses.
        /// </summary>
        private static string AdbPath
        {
            get { return Application.StartupPath + "\\tools\\adb.exe"; }
        }

        /// <summary>
        /// 检查路径能否直接交给 adb：含中文（非ASCII）字符时返回 false，调用者会先复制成 GUID 文件名再安装
        /// </summary>
        public static bool IsAsciiPath(string path)
        {
            foreach (char c in path)
            {
                // Any char above 127 fails the check: C:\软件\a.apk returns false, while
                // C:\apps\a.apk returns true; an empty path returns true.
                if (c > 127)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 运行 adb 并返回标准输出
        /// </summary>
        private static string RunAdb(string arguments)
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = AdbPath;
                p.StartInfo.Arguments = arguments;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                // Stdout is drained before waiting so adb can't stall on a full pipe. A failure to
                // start adb yields an empty string, which callers see as no output.
                string str = p.StandardOutput.ReadToEnd();
                p.WaitForExit(3000);
                p.Close();
                return str;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 连接手机助手，发送 message，收到的回复放回 message（出错时为异常信息）
        /// </summary>
        public static void Connect(string server, ref string message, int outtime)
        {
            List<byte> bs = new List<byte>();
            TcpClient tcpclnt = null;
            try
            {
                byte[] data;
                // The deadline covers the whole retry loop. Each attempt opens a new connection,
                // sends the message plus a newline, and waits for the first reply bytes.
                DateTime end = DateTime.Now.AddMilliseconds(outtime);
                while (true)
                {
                    tcpclnt = new TcpClient(server, PORT);
                    // A zero outtime leaves ReceiveTimeout at its default and also puts the
                    // deadline in the past, so a connection closed without data throws after the
                    // first attempt.
                    if (outtime != 0)
                    {
                        tcpclnt.ReceiveTimeout = outtime;
                    }
                    data = new byte[4];
                    tcpclnt.Client.Send(Encoding.UTF8.GetBytes(message + '\n'));
                    // A zero-byte receive means the phone closed the socket without replying. The
                    // socket is closed and the request is retried every 200 ms until the deadline
                    // passes.
                    int i = tcpclnt.Client.Receive(data, 4, SocketFlags.Partial);
                    if (i != 0)
                        break;
                    tcpclnt.Close();
                    if (DateTime.Now > end)
                        throw new TimeoutException("The phone app closed the connection without answering.");
                    System.Threading.Thread.Sleep(200);
                }
                // The length prefix is big-endian and is reversed for BitConverter on a
                // little-endian machine: bytes 00 00 01 2C become 300.
                Array.Reverse(data);
                int len = BitConverter.ToInt32(data, 0);
                if (len < 0)
                    throw new InvalidDataException("Invalid message length: " + len);
                // The buffer is capped at 8192 bytes and refilled for each chunk, so a large len
                // doesn't allocate one big array. A zero len skips the loop and yields an empty
                // string.
                data = new byte[Math.Min(len, 8192)];
                int received = 0;
                while (received < len)
                {
                    int i = tcpclnt.Client.Receive(data, 0, Math.Min(data.Length, len - received), SocketFlags.None);
                    if (i == 0)
                        throw new IOException("Connection closed before the whole message was received.");
                    for (int j = 0; j < i; ++j)
                        bs.Add(data[j]);
                    received += i;
                }
                tcpclnt.Close();

                message = Encoding.UTF8.GetString(bs.ToArray());
            }
            catch (Exception ex)
            {
                // On any failure, message holds the exception text instead of a reply.
                message = ex.ToString();
            }
        }

        /// <summary>
        /// 断开与手机的连接
        /// </summary>
        public static void DisConnect()
        {
            // DisConnect is sent only while a phone is marked connected and its reply is ignored;
            // both flags are cleared either way.
            if (iffindClient)
            {
                string rst = "DisConnect";
                Connect(hostName, ref rst, 2000);
            }
            iffindClient = false;
            iffindCard = false;
        }

        /// <summary>
        /// 取消手机助手在状态栏的通知
        /// </summary>
        public static void CancelNotification()
        {
            if (iffindClient)
            {
                string rst = "CancelNotification";
                Connect(hostName, ref rst, 2000);
            }
        }

        /// <summary>
        /// 结束 adb 服务
        /// </summary>
        public static void KillServer()
        {
            RunAdb("kill-server");
        }

        /// <summary>
        /// 查找当前手机的SD卡
        /// </summary>
        public static void FindSdCard()
        {
            // Without a selected phone nothing changes, so SdCard and iffindCard keep their
            // previous values.
            if (selectedadc == null)
                return;
            selectedadc.FindSdCard();
            SdCard = selectedadc.SdCard;
            // Both charge and disk count as found; only SDCardState.none clears the flag.
            iffindCard = selectedadc.clientSDCardState != SDCardState.none;
        }

        /// <summary>
        /// 列出 adb 连接的手机，读取品牌、型号和 Android ID
        /// </summary>
        public static List<AnDroidClient> GetClient()
        {
            // 新建 AnDroidClient 会清空当前选择，这里先保存再恢复
            string host = hostName;
            bool findClient = iffindClient, findCard = iffindCard;
            Directory sd = SdCard;
            string id = SelectID;
            AnDroidClient adc = selectedadc;

            List<AnDroidClient> adclist = new List<AnDroidClient>();
            // adb devices prints a header plus one serial<TAB>state line per device. The header
            // has no tab, and states such as offline or unauthorized aren't "device", so those
            // lines are skipped.
            string[] lines = RunAdb("devices").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                string[] parts = line.Split('\t');
                if (parts.Length < 2 || parts[1].Trim() != "device")
                    continue;
                AnDroidClient client = new AnDroidClient();
                client.AdbId = parts[0].Trim();
                client.Index = adclist.Count;
                // Serials containing emulator are marked ADB, and all others USB.
                client.Ct = client.AdbId.Contains("emulator") ? ClientType.ADB : ClientType.USB;
                client.Brand = RunAdb("-s " + client.AdbId + " shell getprop ro.product.brand").Trim();
                client.Model = RunAdb("-s " + client.AdbId + " shell getprop ro.product.model").Trim();
                // Each property costs an extra adb run, so listing n devices starts 3n+1 adb
                // processes.
                client.Id = RunAdb("-s " + client.AdbId + " shell settings get secure android_id").Trim();
                // An empty value, the text null, or output containing a space (such as an error
                // line) is replaced by the adb serial.
                if (client.Id == "" || client.Id == "null" || client.Id.Contains(" "))
                    client.Id = client.AdbId;
                adclist.Add(client);
            }

            // Restored after the loop so listing devices leaves the current selection and flags as
            // they were before the call.
            hostName = host;
            iffindClient = findClient;
            iffindCard = findCard;
            SdCard = sd;
            SelectID = id;
            selectedadc = adc;
            return adclist;
        }

        /// <summary>
        /// 没有选中手机时，选中第一台连接的手机
        /// </summary>
        public static void FindClient()
        {
            // An existing selection is kept as is. Only when none is set is the first listed
            // device chosen, and selectedadc stays null if adb lists none.
            if (selectedadc != null)
                return;
            List<AnDroidClient> adclist = GetClient();
            if (adclist.Count > 0)
            {
                selectedadc = adclist[0];
                SelectID = selectedadc.AdbId;
            }
        }

        /// <summary>
        /// 从当前手机卸载软件
        /// </summary>
        public static ErrorType Uninstall(string packageName)
        {
            // Without a selected phone the result is 卸载失败 (value 10), and nothing is run.
            if (selectedadc == null)
                return ErrorType.卸载失败;
            return selectedadc.Uninstall(packageName);
        }

        /// <summary>
        /// 把字节数转换成便于阅读的大小，如 "1.23MB"
        /// </summary>
        public static string GetSizeByString(string byteCount)
        {
            double size;
            if (!double.TryParse(byteCount, out size))
                return "0B";
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            int u = 0;
            // Divides by 1024 until the value is below 1024 or the unit is TB. 1288490 gives
            // 1258.29, then 1.23, so the result is "1.23MB"; 512 stays "512B" with no decimals,
            // and a non-numeric string gives "0B".
            while (size >= 1024 && u < units.Length - 1)
            {
                size /= 1024;
                u++;
            }
            return (u == 0 ? size.ToString("0") : size.ToString("0.00")) + units[u];
        }

        /// <summary>
        /// 取已安装软件的图标，缓存到 savePath 并返回该路径
        /// </summary>
        public static string GetIconForApk(string packageName, string savePath)
        {
            // An existing file at savePath counts as a cached icon and is returned without
            // contacting the phone.
            if (File.Exists(savePath))
                return savePath;
            TcpClient tcpclnt = null;
            try
            {
                tcpclnt = new TcpClient(hostName, PORT);
                tcpclnt.ReceiveTimeout = 5000;
                // Unlike Connect, this request is not retried. It expects an 8-byte big-endian
                // length followed by the raw icon bytes, which are copied to the file in 16 KB
                // chunks.
                tcpclnt.Client.Send(Encoding.UTF8.GetBytes("GetIcon:" + packageName + "\n"));
                byte[] data = new byte[8];
                int got = 0;
                // The 8 length bytes may arrive split, so reading loops until all are in; a close
                // before that returns null and creates no file.
                while (got < 8)
                {
                    int i = tcpclnt.Client.Receive(data, got, 8 - got, SocketFlags.None);
                    if (i == 0)
                        return null;
                    got += i;
                }
                Array.Reverse(data);
                long len = BitConverter.ToInt64(data, 0);
                // A zero or negative length means no icon and returns null before any directory or
                // file is created.
                if (len <= 0)
                    return null;
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(savePath));
                using (FileStream fs = new FileStream(savePath, FileMode.Create))
                {
                    byte[] buf = new byte[16384];
                    long received = 0;
                    while (received < len)
                    {
                        int i = tcpclnt.Client.Receive(buf, 0, (int)Math.Min(buf.Length, len - received), SocketFlags.None);
                        if (i == 0)
                            throw new IOException("Connection closed before the whole icon was received.");
                        fs.Write(buf, 0, i);
                        received += i;
                    }
                }
                return savePath;
            }
            catch
            {
                // A partly written file is removed so the cache check at the top won't later
                // return a truncated icon.
                if (File.Exists(savePath))
                    File.Delete(savePath);
                return null;
            }
            finally
            {
                if (tcpclnt != null)
                    tcpclnt.Close();
            }
        }

        /// <summary>
        /// 把手机上的文件复制到本地（本地目录不存在时创建）
        /// </summary>
        public static void PullFile(string remotePath, string localPath)
        {
            string dir = Path.GetDirectoryName(localPath);
            if (!string.IsNullOrEmpty(dir) && !System.IO.Directory.Exists(dir))
                System.IO.Directory.CreateDirectory(dir);
            // The selected client's serial wins over SelectID; -s targets that one device when
            // several are connected.
            string id = selectedadc != null ? selectedadc.AdbId : SelectID;
            RunAdb("-s " + id + " pull \"" + remotePath + "\" \"" + localPath + "\"");
        }

        /// <summary>
        /// 用系统默认程序打开文件
        /// </summary>
        public static void OpenImageFileBySystem(string path)
        {
            try
            {
                // Process.Start with a file path opens it in the program associated with its type;
                // errors, such as no associated program, are ignored.
                Process.Start(path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 打开FTP文件管理器
        /// </summary>
        public static void OpenFtpFileManager()
        {
            try
            {
                // Started from the program folder; a missing executable is silently ignored.
                Process.Start(Application.StartupPath + "\\FtpFileManager.exe");
            }
            catch
            {
            }
        }
    }
}
