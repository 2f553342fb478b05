/*
 * Represents one Android device driven through adb.exe in the tools folder beside the application,
 * holding its identity, model, screen and storage details and running adb commands against it.
 * Every adb command is scoped with "-s AdbId", so AdbId must be set before any of those methods is
 * called. Both constructors reset shared static state on AdbHelper, so creating any client affects
 * every other one. ForwardPort maps the local PORT to device port 10000, after which Connect
 * exchanges one length-prefixed message with the app on the device. FindSdCard instead goes
 * through AdbHelper.Connect and records the storage state.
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
    public class AnDroidClient
    {
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        private string imei;
        /// <summary>
        /// 安卓客户端IMEI
        /// </summary>
        public string IMEI
        {
            get { return imei; }
            set { imei = value; }
        }

        private string adbid;
        /// <summary>
        /// 安卓客户端ADBID
        /// </summary>
        public string AdbId
        {
            get { return adbid; }
            set { adbid = value; }
        }

        /// <summary>
        /// Directory here is a type built from a name and a time, not the static
        /// System.IO.Directory, so install has to name System.IO.Directory in full.
        /// </summary>
        private Directory sdCard;
        /// <summary>
        /// 安卓客户端SD卡
        /// </summary>
        public Directory SdCard
        {
            get { return sdCard; }
            set { sdCard = value; }
        }

        private string id;
        /// <summary>
        /// 安卓客户端Android ID
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        private string driverId;

        public string DriverId
        {
            get { return driverId; }
            set { driverId = value; }
        }

        private string model;
        /// <summary>
        /// 机型
        /// </summary>
        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        private string brand;
        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand
        {
            get { return brand; }
            set { brand = value; }
        }

        private string system;
        /// <summary>
        /// 系统版本
        /// </summary>
        public string SystemVersion
        {
            get { return system; }
            set { system = value; }
        }

        private string[] contacts;
        /// <summary>
        /// 安卓机联系人 0= 姓名 1= 电话
        /// </summary>
        public string[] Contacts
        {
            get { return contacts; }
            set { contacts = value; }
        }

        private string[] message;
        /// <summary>
        /// 安卓机短信 
        /// </summary>
        public string[] Message
        {
            get { return message; }
            set { message = value; }
        }

        private int softCount;
        /// <summary>
        /// 客户端已经安装的软件总数
        /// </summary>
        public int SoftCount
        {
            get { return softCount; }
            set { softCount = value; }
        }

        private bool haveSdcard;
        /// <summary>
        /// 该设备是否存在内置存储卡
        /// </summary>
        public bool HaveSdcard
        {
            get { return haveSdcard; }
            set { haveSdcard = value; }
        }

        private int w;
        /// <summary>
        /// 屏幕尺寸 宽 默认像素
        /// </summary>
        public int W
        {
            get { return w; }
            set { w = value; }
        }

        private int h;
        /// <summary>
        /// 屏幕尺寸 高 默认像素
        /// </summary>
        public int H
        {
            get { return h; }
            set { h = value; }
        }

        private NetType clientNetType;
        /// <summary>
        /// 客户端连接方式
        /// </summary>
        public NetType ClientNetType
        {
            get { return clientNetType; }
            set { clientNetType = value; }
        }

        /// <summary>
        /// Stays ClientType.未装驱动 until a caller assigns Ct; nothing in this class changes it.
        /// </summary>
        private ClientType ct = ClientType.未装驱动;

        /// <summary>
        /// 客户端构造函数Adb连接USB方式
        /// </summary>
        public AnDroidClient()
        {
            // With USB the device ports are forwarded onto this machine, so the shared AdbHelper
            // host is localhost.
            AdbHelper.hostName = "localhost";
            clientNetType = NetType.USB;

            // These AdbHelper members are static, so this reset clears the found flags, card and
            // selection for all clients, not just this one.
            AdbHelper.iffindClient = false;
            AdbHelper.iffindCard = false;
            AdbHelper.SdCard = null;
            AdbHelper.SelectID = null;
            AdbHelper.selectedadc = null;
        }
        /// <summary>
        /// 客户端构造函数Adb连接WiFi方式
        /// </summary>
        public AnDroidClient(string ipstr)
        {
            // For WiFi the given address becomes the shared AdbHelper host, and FindSdCard later
            // connects to whatever host is stored there.
            AdbHelper.hostName = ipstr;
            clientNetType = NetType.WiFi;


            AdbHelper.iffindClient = false;
            AdbHelper.iffindCard = false;
            AdbHelper.SdCard = null;
            AdbHelper.SelectID = null;
            AdbHelper.selectedadc = null;
        }

        /// <summary>
        /// Public as well as wrapped by the property; FindSdCard is the only code here that assigns
        /// it.
        /// </summary>
        public SDCardState clientSDCardState;
        /// <summary>
        /// 客户端状态
        /// </summary>
        public SDCardState ClientSDCardState
        {
            get { return clientSDCardState; }
            set { clientSDCardState = value; }
        }
        /// <summary>
        /// 客户端绑定的端口
        /// </summary>
        private int pORT = 0;

        /// <summary>
        /// Local TCP port for this device, 0 until assigned. ForwardPort and Connect both read it,
        /// so it must be set before either is called, and both must see the same value.
        /// </summary>
        public int PORT
        {
            get { return pORT; }
            set { pORT = value; }
        }
        /// <summary>
        /// 转发端口
        /// </summary>
        public void ForwardPort()
        {
            // Runs "adb -s AdbId forward tcp:PORT tcp:10000" and blocks until adb exits; its
            // output is not read. For example, PORT 12580 makes localhost:12580 reach port 10000
            // on the device.
            Process p = new Process();
            p.StartInfo.FileName = Application.StartupPath + "\\tools\\adb.exe";
            p.StartInfo.Arguments = "-s " + AdbId + " ";
            p.StartInfo.Arguments += "forward tcp:" + PORT.ToString() + " tcp:10000";
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();
            p.WaitForExit();
        }
        /// <summary>
        /// 设置默认安装位置
        /// </summary>
        /// <param name="station"></param>
        public void SetInstallLocation(string station)
        {
            // Passes station unchanged to "pm setInstallLocation" on the device; the result is
            // neither checked nor returned.
            Process p = new Process();
            p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "tools\\adb.exe";
            p.StartInfo.Arguments = "-s " + AdbId + " ";
            p.StartInfo.Arguments += "shell pm setInstallLocation " + station;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();
            string strRst;
            // Output is read to the end and discarded so adb cannot stall on a full redirected
            // pipe; the wait afterwards is capped at 3 seconds.
            strRst = p.StandardOutput.ReadLine();
            while (strRst != null)
            {
                strRst = p.StandardOutput.ReadLine();
            }
            p.WaitForExit(3000);
        }

        /// <summary>
        /// 获取系统
        /// </summary>
        public void GetClientSystem()
        {

            // Reads the ro.build.version.release property. If adb prints nothing, SystemVersion
            // keeps whatever value it had before.
            Process p = new Process();
            p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "tools\\adb.exe";
            //获取Android手机当前操作系统的版本：
            p.StartInfo.Arguments = "-s " + AdbId + " ";
            p.StartInfo.Arguments += "shell getprop ro.build.version.release";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();
            string strRst = null;
            strRst = p.StandardOutput.ReadLine();
            while (strRst != null)
            {
                // Blank lines are skipped; each non-empty line overwrites SystemVersion, so the
                // last one wins.
                if (!strRst.Equals(""))
                {
                    this.SystemVersion = strRst;
                }
                strRst = p.StandardOutput.ReadLine();
            }
            p.WaitForExit(3000);
        }
        /// <summary>
        /// 获取IMEI
        /// </summary>
        public void GetIMEI()
        {
            try
            {
                // Scans "dumpsys iphonesubinfo" output for the first line containing "Device ID"
                // and stops reading there. When no line matches, imei keeps its previous value;
                // only an exception sets it to null.
                Process p = new Process();
                p.StartInfo.FileName = Application.StartupPath + "\\tools\\adb.exe";
                p.StartInfo.Arguments = "-s " + AdbId + " ";
                p.StartInfo.Arguments += "shell dumpsys iphonesubinfo";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                string strRst = null;
                strRst = p.StandardOutput.ReadLine();
                while (strRst != null)
                {
                    if (strRst.Contains("Device ID"))
                    {
                        // Takes the trimmed text after the first '=': "Device ID = 42" gives "42".
                        // A line without '=' makes IndexOf return -1, so the whole trimmed line is
                        // kept.
                        imei = strRst.Substring(strRst.IndexOf('=') + 1).Trim();
                        break;
                    }
                    strRst = p.StandardOutput.ReadLine();
                }
            }
            catch
            {
                imei = null;
            }

        }
        /// <summary>
        /// 卸载软件
        /// </summary>
        /// <param name="softname">软件名 或 软件包名</param>
        public ErrorType Uninstall(string softname)
        {
            // The name is wrapped in quotes so adb receives it as one argument even if it contains
            // spaces.
            Process p = new Process();
            p.StartInfo.FileName = Application.StartupPath + "\\tools\\adb.exe";
            p.StartInfo.Arguments = "-s " + AdbId + " ";
            p.StartInfo.Arguments += "uninstall \"" + softname + "\"";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();
            // Only a "Success" line yields Noting; a "Failure" line or output with neither marker
            // (adb's error on stderr, empty stdout) yields 卸载失败.
            ErrorType result = ErrorType.卸载失败;
            string strRst = null;
            strRst = p.StandardOutput.ReadLine();
            while (strRst != null)
            {
                // "succe" is matched case-insensitively, but "Failure" only in that exact case.
                if (strRst.ToLower().Contains("succe"))
                {
                    result = ErrorType.Noting;
                    break;
                }
                if (strRst.Contains("Failure"))
                {
                    result = ErrorType.卸载失败;
                    break;
                }
                strRst = p.StandardOutput.ReadLine();
            }
            // Close releases this Process object without waiting for adb to exit.
            p.Close();
            return result;
        }
        /// <summary>
        /// 安装软件
        /// </summary>
        public string install(string filepath, bool ifcover)
        {
            // Returns a user-facing message rather than a status code. It builds "adb -s AdbId
            // install [-r] "path"" and reads stdout line by line. The first line containing one of
            // the listed INSTALL_ codes selects that code's message and stops reading. A line
            // containing "Success" ends the loop as a success, and stdout ending with neither
            // yields the device-error message at the end. Several codes share one message, such as
            // the four storage-related ones. Copy failures in the non-ASCII branch are not caught
            // and reach the caller.
            Process p = new Process();
            p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "tools\\adb.exe";
            string sp = string.Empty;
            p.StartInfo.Arguments = "-s " + AdbId + " ";
            p.StartInfo.Arguments += "install ";

            // -r lets adb replace an already installed package; without it the arguments simply
            // carry an extra space before the path.
            if (ifcover)
                p.StartInfo.Arguments += "-r";
            // One branch copies the APK to a GUID-named file and installs the copy; the other
            // installs the path as given.
            if (!AdbHelper.IsAsciiPath(filepath))
            {
                // Runs when AdbHelper.IsAsciiPath rejects the path. CreateDirectory does nothing
                // if the folder exists, and the GUID name keeps File.Copy, which refuses to
                // overwrite, from meeting an existing file.
                System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\RentetixLittleHelper");
                sp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\RentetixLittleHelper\\" + Guid.NewGuid().ToString() + ".apk";
                File.Copy(filepath, sp);
                p.StartInfo.Arguments += " \"" + sp + "\"";
            }
            else
            {
                p.StartInfo.Arguments += " \"" + filepath + "\"";
            }
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();
            string strRst = null;
            string result = null;
            // The code checks run before the loop condition, so a line carrying both an error code
            // and "Success" reports the error. End of output breaks before the condition, so the
            // condition never sees null.
            do
            {
                strRst = p.StandardOutput.ReadLine();
                if (strRst == null)
                {
                    break;
                }
                else
                if (strRst.Contains("INSTALL_FAILED_INSUFFICIENT_STORAGE"))
                {
                    result = "您的手机存储空间不足，请卸载一些应用程序或者清理一下文件后再来试试";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_DEXOPT"))
                {
                    result = "您的手机存储空间不足，请卸载一些应用程序或者清理一下文件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_DEVICE_NOSPACE"))
                {
                    result = "您的手机存储空间不足，请卸载一些应用程序或者清理一下文件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_DEVICE_COPY_FAILED"))
                {
                    result = "您的手机存储空间不足，请卸载一些应用程序或者清理一下文件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_DEVICES_NOT_FOUND"))
                {
                    result = "无法找到您的手机，请重新插拔USB连线，或更换USB插口，尝试成功连接您的手机后再进行尝试安装。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_DEVICE_OFFLINE"))
                {
                    result = "无法找到您的手机，请重新插拔USB连线，或更换USB插口，尝试成功连接您的手机后再进行尝试安装。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_UPDATE_INCOMPATIBLE"))
                {
                    result = "更新不完整，请卸载该软件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_CONFLICTING_PROVIDER"))
                {
                    result = "软件供应商冲突，有可能与手机冲突无法解决，请卸载该软件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES"))
                {
                    result = "文件认证不一致，请卸载该软件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_ALREADY_EXISTS"))
                {
                    result = "目标应用程序已经存在。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_INVALID_ZIP_FILE"))
                {
                    result = "非法的zip文件！请确认您的应用程序安装包是否损坏后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_OLDER_SDK"))
                {
                    result = "您的手机系统版本低于软件所需版本，请尝试刷新或者更新您的手机Android系统，来解决安装失败问题，友情提示：刷机有风险，需谨慎操作或在有经验的朋友帮助下操作。";
                    break;
                }
                else if (strRst.Contains("INSTALL_PARSE_FAILED_NO_CERTIFICATES"))
                {
                    result = "您所安装的应用未通过认证，无法安装!请进入【系统设置】-【应用程序】-（【安装与调试】）-勾选【未知源】/【未知来源】（允许安装非官方Android市场的应用程序）。";

                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_CONTAINER_ERROR"))
                {
                    result = "容器错误\r\n，解决方案：\r\n第一步：用数据线将手机连上电脑，连接方式调整为“磁盘驱动器”方式；\r\n第二步：用电脑的资源管理器进入SD卡下.android_secure目录（手机上的资源管理器看不到这个文件）；\r\n第三步：查找“smdl2tmp1.asec”文件，将其删除掉。（请注意文件名的第四个字母是小写的L）。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_MEDIA_UNAVAILABLE"))
                {
                    result = "SD卡为大容量存储模式,无法安装到SD卡！";
                    break;
                }

            } while (!strRst.Contains("Success"));
            // strRst is non-null with no message only when the loop ended on a "Success" line. For
            // example, stdout "Success" matches no code, fails the while test and lands here.
            if (strRst != null && result == null)
                result = "安装成功";
            // Waits at most 200 ms for adb before the temporary copy is removed. Delete errors are
            // swallowed, so a copy can be left behind.
            p.WaitForExit(200);
            if (!string.IsNullOrEmpty(sp))
                try
                {
                    File.Delete(sp);
                }
                catch
                {
                    
                }
            // Null here means stdout ended without any recognized code and without "Success".
            if (result == null)
            {
                result = "设备异常,请重新插拔！";
            }
            return result;
        }
        /// <summary>
        /// 安装软件
        /// </summary>
        public string install(Process p, string filepath, bool ifcover)
        {
            // Same flow as the other overload, but the caller supplies the Process and so keeps a
            // reference to the running adb instance. Unlike that overload, this one does not wait
            // for adb to exit before deleting the temporary copy.
            p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "tools\\adb.exe";
            string sp = string.Empty;
            p.StartInfo.Arguments = "-s " + AdbId + " ";
            p.StartInfo.Arguments += "install ";

            if (ifcover)
                p.StartInfo.Arguments += "-r";
            if (!AdbHelper.IsAsciiPath(filepath))
            {
                // Copies go to a different CommonApplicationData subfolder than the other overload.
                System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BraneTor");
                sp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BraneTor\\" + Guid.NewGuid().ToString() + ".apk";
                File.Copy(filepath, sp);
                p.StartInfo.Arguments += " \"" + sp + "\"";
            }
            else
            {
                p.StartInfo.Arguments += " \"" + filepath + "\"";
            }
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();
            string strRst = null;
            string result = null;
            do
            {
                strRst = p.StandardOutput.ReadLine();
                if (strRst == null)
                {
                    break;
                }
                else
                if (strRst.Contains("INSTALL_FAILED_INSUFFICIENT_STORAGE"))
                {
                    result = "您的手机存储空间不足，请卸载一些应用程序或者清理一下文件后再来试试";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_DEXOPT"))
                {
                    result = "您的手机存储空间不足，请卸载一些应用程序或者清理一下文件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_DEVICE_NOSPACE"))
                {
                    result = "您的手机存储空间不足，请卸载一些应用程序或者清理一下文件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_DEVICE_COPY_FAILED"))
                {
                    result = "您的手机存储空间不足，请卸载一些应用程序或者清理一下文件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_DEVICES_NOT_FOUND"))
                {
                    result = "无法找到您的手机，请重新插拔USB连线，或更换USB插口，尝试成功连接您的手机后再进行尝试安装。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_DEVICE_OFFLINE"))
                {
                    result = "无法找到您的手机，请重新插拔USB连线，或更换USB插口，尝试成功连接您的手机后再进行尝试安装。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_UPDATE_INCOMPATIBLE"))
                {
                    result = "更新不完整，请卸载该软件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_CONFLICTING_PROVIDER"))
                {
                    result = "软件供应商冲突，有可能与手机冲突无法解决，请卸载该软件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_PARSE_FAILED_INCONSISTENT_CERTIFICATES"))
                {
                    result = "文件认证不一致，请卸载该软件后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_ALREADY_EXISTS"))
                {
                    result = "目标应用程序已经存在。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_INVALID_ZIP_FILE"))
                {
                    result = "非法的zip文件！请确认您的应用程序安装包是否损坏后再来试试。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_OLDER_SDK"))
                {
                    result = "您的手机系统版本低于软件所需版本，请尝试刷新或者更新您的手机Android系统，来解决安装失败问题，友情提示：刷机有风险，需谨慎操作或在有经验的朋友帮助下操作。";
                    break;
                }
                else if (strRst.Contains("INSTALL_PARSE_FAILED_NO_CERTIFICATES"))
                {
                    result = "您所安装的应用未通过认证，无法安装!请进入【系统设置】-【应用程序】-（【安装与调试】）-勾选【未知源】/【未知来源】（允许安装非官方Android市场的应用程序）。";

                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_CONTAINER_ERROR"))
                {
                    result = "容器错误\r\n，解决方案：\r\n第一步：用数据线将手机连上电脑，连接方式调整为“磁盘驱动器”方式；\r\n第二步：用电脑的资源管理器进入SD卡下.android_secure目录（手机上的资源管理器看不到这个文件）；\r\n第三步：查找“smdl2tmp1.asec”文件，将其删除掉。（请注意文件名的第四个字母是小写的L）。";
                    break;
                }
                else if (strRst.Contains("INSTALL_FAILED_MEDIA_UNAVAILABLE"))
                {
                    result = "SD卡为大容量存储模式,无法安装到SD卡！";
                    break;
                }

            } while (!strRst.Contains("Success"));
            if (strRst != null && result == null)
                result = "安装成功";
            // Deletion happens as soon as the output ends, with no wait for the process, and
            // failures are ignored.
            if (!string.IsNullOrEmpty(sp))
                try
                {
                    File.Delete(sp);
                }
                catch
                {

                }
            if (result == null)
            {
                result = "设备异常,请重新插拔！";
            }
            return result;
        }
        /// <summary>
        /// 查找内置SD卡
        /// </summary>
        public void FindSdCard()
        {
            // Sends the request "GetSDCardState" through AdbHelper.Connect to the shared host with
            // a 10 second timeout, and the reply comes back in rst. Every branch creates a fresh
            // SdCard with the same name and time; the branches differ only in Path and state.
            string rst = "GetSDCardState";

            AdbHelper.Connect(AdbHelper.hostName, ref rst, 10000);

            // A reply equal to this marker maps to SDCardState.none, and the marker text itself
            // becomes the Path. The disk marker takes its Path from AdbHelper.ClientDiskName
            // instead.
            if (rst.Equals("SdCard不存在"))
            {
                SdCard = new Directory("sdcard", "1970-7-1");
                SdCard.Path = rst;
                clientSDCardState = SDCardState.none;
            }
            else
                if (rst.Equals("磁盘驱动器"))
                {
                    SdCard = new Directory("sdcard", "1970-7-1");
                    SdCard.Path = AdbHelper.ClientDiskName;
                    clientSDCardState = SDCardState.disk;
                }
                else
                {
                    // Any other reply, whatever its text, is taken as the card path and sets
                    // SDCardState.charge.
                    SdCard = new Directory("sdcard", "1970-7-1");
                    SdCard.Path = rst;
                    clientSDCardState = SDCardState.charge;
                }
        }
        /// <summary>
        /// 连接客户端转发后端口
        /// </summary>
        public void Connect(string server, ref string message, int outtime)
        {
            // Sends message plus '\n' in UTF-8 and reads a 4-byte length prefix. It then reads
            // exactly that many bytes and decodes them as UTF-8 into message. On any exception,
            // message is replaced by the exception's text, so callers receive either the reply or
            // an error description through the same ref parameter.
            List<byte> bs = new List<byte>();
            TcpClient tcpclnt = null;
            try
            {
                byte[] data;
                // Reconnects and resends whenever the first receive returns 0 bytes (the phone app is
                // not listening yet), pausing between tries, until outtime has passed.
                DateTime end = DateTime.Now.AddMilliseconds(outtime);
                while (true)
                {
                    tcpclnt = new TcpClient(server, PORT);
                    // With outtime 0 the receive timeout stays at its default, which waits
                    // indefinitely. The deadline also equals the start time, so the first empty
                    // reply throws the TimeoutException.
                    if (outtime != 0)
                    {
                        tcpclnt.ReceiveTimeout = outtime;
                    }
                    data = new byte[4];
                    tcpclnt.Client.Send(Encoding.UTF8.GetBytes(message + '\n'));
                    // Receive returns 0 when the app closes the connection without sending
                    // anything.
                    int i = tcpclnt.Client.Receive(data, 4, SocketFlags.Partial);
                    if (i != 0)
                        break;
                    tcpclnt.Close();
                    if (DateTime.Now > end)
                        throw new TimeoutException("The phone app closed the connection without answering.");
                    System.Threading.Thread.Sleep(200);
                }
                // BitConverter follows the machine's byte order, so on a little-endian host
                // reversing makes the prefix read as big-endian. For example, bytes 00 00 01 2C
                // become 2C 01 00 00, giving 300.
                Array.Reverse(data);
                int len = BitConverter.ToInt32(data, 0);
                if (len < 0)
                    throw new InvalidDataException("Invalid message length: " + len);
                // The buffer is capped at 8192 bytes and reused for each chunk. A 20000-byte reply
                // is requested as 8192, 8192 and then 3616 bytes, or in more reads if the socket
                // returns less. A length of 0 skips the loop, and message becomes an empty string.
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

                // Chunks are gathered in bs and decoded only once complete, so a multi-byte UTF-8
                // character split across reads still decodes correctly.
                message = Encoding.UTF8.GetString(bs.ToArray());
            }
            catch (Exception ex)
            {
                message = ex.ToString();
            }
        }
        /// <summary>
        /// 启动客户端应用程序
        /// </summary>
        public bool StartElnozoPC()
        {
            // Launches a fixed activity with "am start -n" and reads all of stdout. It returns
            // false only if that output contains "Error", so empty output counts as success.
            // stderr is not read.
            Process p = new Process();
            p.StartInfo.FileName = Application.StartupPath + "\\tools\\adb.exe";
            p.StartInfo.Arguments = "-s " + AdbId + " ";
            p.StartInfo.Arguments += "shell am start -n com.jalleto.helper/com.jalleto.helper.MainActivity";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();

            string str = p.StandardOutput.ReadToEnd();
            p.Close();
            if (str.Contains("Error"))
                return false;
            return true;
        }
        /// <summary>
        /// 客户端类型
        /// </summary>
        public ClientType Ct
        {
            get { return ct; }
            set { ct = value; }
        }
        /// <summary>
        /// Holds any caller data; nothing in this class reads it.
        /// </summary>
        private object tag;

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

    }
}
