/*
 * Runs a popup queue of file jobs for a connected phone: converting video with ffmpeg, installing
 * APKs with adb, moving files over a TCP socket (or with plain file copies when the SD card state
 * is External) and downloading over HTTP with resume. Each public factory method adds a list row
 * with an embedded ProcWithWord bar, stores an OperateInfo in the row's Tag and queues a static
 * worker on the thread pool. Workers report through the bar's NowIndex and by setting et and
 * isFailed on that OperateInfo. Static semaphores and a mutex limit how many workers of a kind run
 * at once. Conversion and install keep their running process and row in static fields so
 * RemoveItem can kill them. A finished conversion or download carries on into a push or install on
 * the same worker thread.
 */
namespace TaskManager
{
    using AdbTools;
    using GarviLin;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using WebDownload;

    /// <summary>
    /// Borderless topmost popup that hides itself when it loses activation and grows upward with
    /// its list through ResetPos. Rows are never touched without casting their Tag to OperateInfo,
    /// so every row added to listViewEx must carry one.
    /// </summary>
    public class TaskPanel : Form
    {
        /// <summary>
        /// Pixel height of each list row, handed to SetItemHeight in the constructor so the
        /// embedded progress bar fits.
        /// </summary>
        private const int itemHeight = 64;
        private const int limitHeight = 300;
        /// <summary>
        /// Length in seconds of the file being converted, read from ffmpeg's stderr. Zero means
        /// "not known yet": ReadFFmpegOutput parses a Duration line only while this is zero, so the
        /// first one wins, and ConverterFile resets it to zero before each run.
        /// </summary>
        private static double Duration = 0.0;
        /// <summary>
        /// Seconds of output ffmpeg reports having written so far, taken from the "time=" field of
        /// its progress lines.
        /// </summary>
        private static double CurrentTime = 0.0;
        /// <summary>
        /// Folder set through SetSavePath; converted files are written here and the open-folder
        /// button shows it in Explorer.
        /// </summary>
        private string m_SavePath = string.Empty;
        /// <summary>
        /// Last non-empty stderr line received from the running ffmpeg conversion.
        /// </summary>
        private string strOutPut = "";
        /// <summary>
        /// Conversion progress as a fraction from 0 to 1, rounded to two decimals. It only grows
        /// during a run and is set back to 0 when the run ends or its process is killed.
        /// </summary>
        private static double Progress = 0.0;
        /// <summary>
        /// Last duration text built by FindFileDuration, in the form hours:minutes:seconds.
        /// </summary>
        private string TotalTime = "";
        private const int WM_ACTIVATE = 6;
        private const int WM_NCACTIVATE = 134;
        private IContainer components;
        /// <summary>
        /// The task list. Each row has four sub-items, its ProcWithWord bar embedded in column 1
        /// and an OperateInfo in Tag that the workers update.
        /// </summary>
        public ListViewEx listViewEx;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Button btn_clear;
        private System.Windows.Forms.Button btn_open;
        /// <summary>
        /// Bar of the conversion now running; ReadFFmpegOutput moves it, and ConverterFile replaces
        /// it at the start of each run.
        /// </summary>
        private ProcWithWord converterpw;

        /// <summary>
        /// Builds the popup and its five columns. The widths are set before the columns are added
        /// to the list.
        /// </summary>
        public TaskPanel()
        {
            this.InitializeComponent();
            base.TopMost = true;
            this.columnHeader1.Width = 50;
            this.columnHeader2.Width = 200;
            this.columnHeader3.Width = 25;
            // Zero widths hide the last two columns while keeping one column for each of the four
            // sub-items every row adds.
            this.columnHeader4.Width = 0;
            this.columnHeader5.Width = 0;
            this.listViewEx.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3, this.columnHeader4, this.columnHeader5 });
            this.listViewEx.SetItemHeight(itemHeight);
            // Workers on pool threads set bar values, tags and refreshes directly, so the
            // cross-thread check is switched off rather than marshalling through Invoke.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Milliseconds a conversion or duration probe may run: 7,200,000 ms is two hours.
        /// </summary>
        private static int TIME_OUT = 7200000;
        /// <summary>
        /// Running ffmpeg conversion, adb install and ffmpeg probe processes. They are static so
        /// RemoveItem can kill the conversion or install belonging to the row being removed.
        /// </summary>
        private static Process cp = null;
        private static Process ip = null;
        private static Process pt = null;
        /// <summary>
        /// Set once the conversion process has ended, so late stderr lines no longer move the bar.
        /// </summary>
        private static bool isOver = false;
        private static bool isDownLoadCancel = false;
        /// <summary>
        /// Concurrency gates created in the static constructor. spPush is shared by PushFileUSB,
        /// PushFileEbookUSB and OpenFile, spPull by PullFile, and spConverter by ConverterFile.
        /// </summary>
        private static Semaphore spDownLoad;
        private static Semaphore spPush;
        private static Semaphore spPull;
        private static Semaphore spConverter;
        /// <summary>
        /// A mutex must be released by the thread that acquired it; install takes and releases it
        /// on the same thread.
        /// </summary>
        private static Mutex spInstall;
        /// <summary>
        /// Row of the conversion that currently holds spConverter. RemoveItem compares against it
        /// before killing cp.
        /// </summary>
        private static System.Windows.Forms.ListViewItem converterlvi = null;
        /// <summary>
        /// State of the install that holds spInstall. It is kept in statics so the static adb
        /// output handler and ThreadInstallProgress can reach the current row, which works only
        /// because the mutex lets a single install run at a time.
        /// </summary>
        private static ErrorType installet = ErrorType.Noting;
        private static OperateInfo installoi = null;
        private static System.Windows.Forms.ListViewItem installlvi = null;
        private static ProcWithWord installpw = null;
        /// <summary>
        /// Temporary copy of the APK made for a path that IsAsciiPath rejects; empty when adb is
        /// given the original path.
        /// </summary>
        private static string newfilepath = string.Empty;

        /// <summary>
        /// Standard form disposal: the designer container is disposed only when disposing from
        /// code, then the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Worker for converter rows, queued by FileConverter or RetryItem. It validates the paths,
        /// runs ffmpeg to re-encode the input at the requested size into the save folder, and on
        /// success turns the row into a push of the new file. Any failure leaves et set and
        /// isFailed true on the row.
        /// </summary>
        public void ConverterFile(object o)
        {
            OperateInfo info = (OperateInfo) o;
            // Waits before touching any shared static (cp, converterlvi, Duration, isOver),
            // because those belong to whichever conversion holds the semaphore.
            spConverter.WaitOne();
            this.converterpw = info.pWord;
            int nXResolution = info.XResolution;
            int nYResolution = info.YResolution;
            converterlvi = info.lvi;
            ErrorType et = ErrorType.Noting;
            // Resets the per-run flags so ReadFFmpegOutput parses the new file's duration and
            // moves the bar again.
            isOver = false;
            Duration = 0.0;
            string inputFile = info.localPath;
            // The output keeps the device-side file name but lives in the save folder. For
            // example, save path D:\out and clientPath /sdcard/video/a.mp4 give D:\out\a.mp4.
            string outputFile = this.m_SavePath + @"\";
            outputFile = outputFile + Path.GetFileName(info.clientPath);
            // The checks run in order, and the first one that fails sets et and skips the rest,
            // including starting ffmpeg.
            if (!File.Exists(inputFile))
            {
                et = ErrorType.请检查输入文件路径;
            }
            else if (string.IsNullOrEmpty(outputFile.Trim()))
            {
                et = ErrorType.请检查输出文件路径;
            }
            else
            {
                string directoryName = Path.GetDirectoryName(outputFile);
                if (!System.IO.Directory.Exists(directoryName))
                {
                    et = ErrorType.请检查输出文件路径;
                }
                else
                {
                    string fileName = Path.GetFileName(outputFile);
                    if (string.IsNullOrEmpty(fileName.Trim()))
                    {
                        et = ErrorType.请检查输入文件名;
                    }
                    else
                    {
                        try
                        {
                            cp = new Process();
                            cp.StartInfo.CreateNoWindow = true;
                            cp.StartInfo.FileName = Application.StartupPath + @"\ffmpeg.exe";
                            cp.StartInfo.WorkingDirectory = Application.StartupPath;
                            cp.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            cp.StartInfo.UseShellExecute = false;
                            cp.StartInfo.RedirectStandardError = true;
                            // The handler is attached before Start. Lines reach it only after
                            // BeginErrorReadLine, because ffmpeg writes both its Duration header
                            // and its progress lines to stderr.
                            cp.ErrorDataReceived += new DataReceivedEventHandler(this.ReadFFmpegOutput);
                            string size = nXResolution.ToString() + "x" + nYResolution.ToString();
                            // Example: size 480x320 gives -i "in.avi" -vcodec mpeg4 -s 480x320 -y
                            // "D:\out\a.mp4". Here -y lets ffmpeg overwrite an existing output
                            // file without asking.
                            cp.StartInfo.Arguments = " -i \"" + inputFile + "\" -vcodec mpeg4  -s " + size + " -y  \"" + outputFile + "\"";
                            if (!cp.Start())
                            {
                                cp.Close();
                                cp.Dispose();
                                cp = null;
                                et = ErrorType.转换进程启动失败;
                            }
                            else
                            {
                                cp.BeginErrorReadLine();
                                // Returns when ffmpeg exits or after TIME_OUT. A process still
                                // running after that is closed or killed just below.
                                cp.WaitForExit(TIME_OUT);
                                // A hidden process started without a window has no main window, so
                                // CloseMainWindow returns false and the still-running conversion
                                // is killed and reported as failed.
                                if ((!cp.HasExited && !cp.CloseMainWindow()))
                                {
                                    et = ErrorType.转换操作失败;
                                    cp.Kill();
                                }
                                else
                                {
                                    // Stops the stderr handler from moving the bar any further and
                                    // clears Progress for the next conversion.
                                    isOver = true;
                                    Progress = 0.0;
                                    // ffmpeg failed (bad input) or was killed: its output is missing or cut short, nothing is pushed.
                                    if (cp.ExitCode != 0)
                                    {
                                        et = ErrorType.转换操作失败;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            et = ErrorType.未知异常;
                        }
                    }
                }
            }
            // Runs on every path. cp may already be null here if RemoveItem killed and cleared it.
            if (cp != null)
            {
                cp.Close();
                cp.Dispose();
                cp = null;
            }
            if (et != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                info.et = et;
                info.isFailed = true;
                converterlvi.Tag = info;
            }
            else
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                info.isFailed = false;
                info.et = ErrorType.Noting;
                // The same row is reused for the push: the bar restarts from 0 and localPath now
                // names the converted file, so the push sends the output and not the original.
                // clientPath still gives the device destination.
                info.pWord.NowIndex = 0;
                info.localPath = outputFile;
                info.isFinished = false;
                converterlvi.Tag = info;
                this.listViewEx.Refresh();
                // The push runs on this thread while spConverter is still held, so the next
                // conversion waits until this push has finished. If the SD card state is neither
                // Internal nor External, nothing is pushed.
                if (AdbHelper.selectedadc.clientSDCardState == SDCardState.Internal)
                {
                    info.type = OperateType.filePush;
                    PushFile(info);
                }
                else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.External)
                {
                    info.type = OperateType.FilePushdisc;
                    PushFiledisc(info);
                }
            }
            this.listViewEx.Refresh();
            // Released on every path, failed or not, so a queued conversion can start.
            spConverter.Release();
        }

        /// <summary>
        /// Adds a converter row and queues ConverterFile for it. It returns the row's bar so the
        /// caller can follow its progress.
        /// </summary>
        public ProcWithWord FileConverter(string sPath, string dPath, int nXResolution, int nYResolution)
        {
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem[] items = new System.Windows.Forms.ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.converter;
            oi.localPath = sPath;
            oi.clientPath = dPath;
            oi.pWord = pw;
            oi.ft = FileType.Video;
            oi.et = ErrorType.Noting;
            oi.XResolution = nXResolution;
            oi.YResolution = nYResolution;
            oi.lvi = lvi;
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            lvi.Tag = oi;
            lvi.ImageIndex = 0;
            items[0] = lvi;
            this.listViewEx.Items.AddRange(items);
            // AddRange appended the item, so its row index is the last one; the bar is embedded in
            // column 1 of that row.
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            // The OperateInfo also stays in the row's Tag, so RetryItem can queue the same object
            // again later.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.ConverterFile), oi);
            return pw;
        }

        /// <summary>
        /// Takes the seconds value of an ffmpeg progress line. Example: "frame=  100 fps= 25 size=
        /// 512kB time=4.00 bitrate= 1048.6kbits/s" becomes "4.00 " after cutting at "time=" and
        /// before "bitrate", then "4.00" once spaces are removed, which gives 4.0.
        /// </summary>
        private double ParseCurrentTime(string strCurrentTime)
        {
            string line = strCurrentTime;
            line = line.Substring(line.IndexOf("time=") + 5);
            line = line.Remove(line.IndexOf("bitrate"));
            line = line.Replace(" ", "");
            return Convert.ToDouble(line);
        }

        /// <summary>
        /// Converts a Duration header into seconds. Example: "  Duration: 00:01:30.50, start: 0.0"
        /// is cut at the first comma and has its spaces removed to give "Duration:00:01:30.50".
        /// Splitting on ':' gives fields 1 to 3, 00, 01 and 30.50, so the result is 0*3600 + 1*60 +
        /// 30.5 = 90.5.
        /// </summary>
        private double ParseDuration(string strDuration)
        {
            string line = strDuration;
            line = line.Remove(line.IndexOf(','));
            line = line.Replace(" ", "");
            string[] fields = line.Split(new char[] { ':' });
            string hours = fields[1];
            string minutes = fields[2];
            string seconds = fields[3];
            double duration = (Convert.ToDouble(hours) * 60.0) * 60.0;
            return (duration + (Convert.ToDouble(minutes) * 60.0) + Convert.ToDouble(seconds));
        }

        /// <summary>
        /// Adds a download row for a caller-filled OperateInfo (url, name, Class, GoOnWorking) and
        /// queues DownLoadFileReload. It returns null without adding anything when a queued row
        /// already covers the same file.
        /// </summary>
        public ProcWithWord FileDownload(OperateInfo oi)
        {
            System.Windows.Forms.ListViewItem item = null;
            System.Windows.Forms.ListViewItem[] items = null;
            ProcWithWord pw = null;
            foreach (System.Windows.Forms.ListViewItem queued in this.listViewEx.Items)
            {
                OperateInfo tag = (OperateInfo) queued.Tag;
                // Rows are compared by path without extension, so a.apk and a.apk.tmp, or a.mp4
                // and a.avi, count as the same file.
                string queuedPath = tag.localPath.Remove(tag.localPath.LastIndexOf("."));
                string newPath = oi.localPath.Remove(oi.localPath.LastIndexOf("."));
                // For e-books the queued file may be the zip that DownLoadFileReload builds from
                // the name, so the directory plus name is compared instead.
                if (oi.Class == FileType.Ebook)
                {
                    string directoryName = Path.GetDirectoryName(oi.localPath);
                    newPath = Path.Combine(directoryName, oi.name);
                }
                // This is a substring test: a queued C:\dl\abc rejects a new C:\dl\ab, because the
                // first contains the second.
                if (queuedPath.Contains(newPath))
                {
                    return null;
                }
            }
            item = new System.Windows.Forms.ListViewItem("");
            items = new System.Windows.Forms.ListViewItem[] { item };
            pw = new ProcWithWord();
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.SubItems.Add("");
            item.SubItems.Add("");
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = item;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            oi.pWord = pw;
            oi.lvi = item;
            oi.et = ErrorType.Noting;
            item.Tag = oi;
            item.ImageIndex = 0;
            items[0] = item;
            this.listViewEx.Items.AddRange(items);
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            // The caller's OperateInfo becomes the row's Tag as is. Its type and url are not set
            // here and must already be filled in.
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.DownLoadFileReload), oi);
            return pw;
        }

        /// <summary>
        /// Formats the Duration header of ffmpeg's output as hours:minutes:seconds, with the
        /// seconds rounded to two digits. Example: "Duration: 00:02:05.20, start..." gives
        /// "00:02:05". Output without either marker gives an empty string.
        /// </summary>
        private string FindFileDuration(string strOutPut)
        {
            string output = strOutPut;
            if (output.Contains("Duration") || output.Contains("start"))
            {
                output = output.Remove(0, output.IndexOf("Duration"));
                output = output.Remove(output.IndexOf(','));
                output = output.Replace(" ", "");
                string[] fields = output.Split(new char[] { ':' });
                string hours = fields[1];
                string minutes = fields[2];
                string seconds = fields[3];
                this.TotalTime = hours + ":";
                this.TotalTime = this.TotalTime + minutes + ":";
                this.TotalTime = this.TotalTime + Convert.ToDouble(seconds).ToString("00");
                return this.TotalTime;
            }
            return "";
        }

        /// <summary>
        /// Adds an install row for an APK and queues install. It returns null if any row's
        /// localPath already contains this path, including finished rows not yet cleared.
        /// </summary>
        public ProcWithWord FileInstall(string localPath)
        {
            foreach (System.Windows.Forms.ListViewItem queued in this.listViewEx.Items)
            {
                OperateInfo tag = (OperateInfo) queued.Tag;
                if (tag.localPath.Contains(localPath))
                {
                    return null;
                }
            }
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem[] items = new System.Windows.Forms.ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.install;
            oi.localPath = localPath;
            oi.clientPath = string.Empty;
            oi.pWord = pw;
            oi.ft = FileType.Software;
            oi.et = ErrorType.Noting;
            oi.XResolution = 0;
            oi.YResolution = 0;
            oi.lvi = lvi;
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            lvi.Tag = oi;
            lvi.ImageIndex = 0;
            items[0] = lvi;
            this.listViewEx.Items.AddRange(items);
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.install), oi);
            return pw;
        }

        /// <summary>
        /// Adds a row that copies a device file to localPath over the socket protocol and queues
        /// PullFile for it.
        /// </summary>
        public ProcWithWord FilePull(string localPath, string clientPath, FileType ft)
        {
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem[] items = new System.Windows.Forms.ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.filePull;
            oi.localPath = localPath;
            oi.clientPath = clientPath;
            oi.pWord = pw;
            oi.ft = ft;
            oi.et = ErrorType.Noting;
            oi.XResolution = 0;
            oi.YResolution = 0;
            oi.lvi = lvi;
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            lvi.Tag = oi;
            lvi.ImageIndex = 0;
            items[0] = lvi;
            this.listViewEx.Items.AddRange(items);
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.PullFile), oi);
            return pw;
        }

        /// <summary>
        /// Adds a row for a pull done as a plain file copy, used when the device storage is
        /// reachable as a local path, and queues PullFiledisc.
        /// </summary>
        public ProcWithWord FilePulldisc(string localPath, string clientPath, FileType ft)
        {
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem[] items = new System.Windows.Forms.ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.FilePulldisc;
            oi.localPath = localPath;
            oi.clientPath = clientPath;
            oi.pWord = pw;
            oi.ft = ft;
            oi.et = ErrorType.Noting;
            oi.XResolution = 0;
            oi.YResolution = 0;
            oi.lvi = lvi;
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            lvi.Tag = oi;
            lvi.ImageIndex = 0;
            items[0] = lvi;
            this.listViewEx.Items.AddRange(items);
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.PullFiledisc), oi);
            return pw;
        }

        /// <summary>
        /// Adds a row that sends localPath to clientPath on the device and queues PushFile, which
        /// picks the socket or file-copy route from the SD card state when it runs.
        /// </summary>
        public ProcWithWord FilePush(string localPath, string clientPath, FileType ft)
        {
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem[] items = new System.Windows.Forms.ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.filePush;
            oi.localPath = localPath;
            oi.clientPath = clientPath;
            oi.pWord = pw;
            oi.ft = ft;
            oi.et = ErrorType.Noting;
            oi.XResolution = 0;
            oi.YResolution = 0;
            oi.lvi = lvi;
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            oi.GoOnWorking = false;
            lvi.Tag = oi;
            lvi.ImageIndex = 0;
            items[0] = lvi;
            this.listViewEx.Items.AddRange(items);
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.PushFile), oi);
            return pw;
        }

        /// <summary>
        /// Adds a push row that always takes the file-copy route, queuing PushFiledisc whatever the
        /// current SD card state.
        /// </summary>
        public ProcWithWord FilePushdisc(string localPath, string clientPath, FileType ft)
        {
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem[] items = new System.Windows.Forms.ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.FilePushdisc;
            oi.localPath = localPath;
            oi.clientPath = clientPath;
            oi.pWord = pw;
            oi.ft = ft;
            oi.et = ErrorType.Noting;
            oi.XResolution = 0;
            oi.YResolution = 0;
            oi.lvi = lvi;
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            lvi.Tag = oi;
            lvi.ImageIndex = 0;
            items[0] = lvi;
            this.listViewEx.Items.AddRange(items);
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.PushFiledisc), oi);
            return pw;
        }

        /// <summary>
        /// Adds an e-book push row. Class is set to Ebook so that a retry of this filePush row goes
        /// back to PushFileEbook rather than PushFile.
        /// </summary>
        public ProcWithWord FilePushEbook(string localPath, string clientPath, FileType ft)
        {
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem[] items = new System.Windows.Forms.ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.filePush;
            oi.localPath = localPath;
            oi.clientPath = clientPath;
            oi.pWord = pw;
            oi.ft = ft;
            oi.Class = ft;
            oi.et = ErrorType.Noting;
            oi.XResolution = 0;
            oi.YResolution = 0;
            oi.lvi = lvi;
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            oi.GoOnWorking = false;
            lvi.Tag = oi;
            lvi.ImageIndex = 0;
            items[0] = lvi;
            this.listViewEx.Items.AddRange(items);
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.PushFileEbook), oi);
            return pw;
        }

        /// <summary>
        /// Adds a row that fetches a device file to localPath and then opens it with OpenFile.
        /// RetryItem has no branch for fileOpen, so a retried row of this kind is reset but not run
        /// again.
        /// </summary>
        public ProcWithWord FileOpen(string localPath, string clientPath, FileType ft)
        {
            System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem[] items = new System.Windows.Forms.ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = Color.White;
            pw.BeginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
            pw.EndLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(0xbc, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;
            pw.TaskComplete += new EventHandler(this.TaskComplete);
            OperateInfo oi = new OperateInfo();
            oi.type = OperateType.fileOpen;
            oi.localPath = localPath;
            oi.clientPath = clientPath;
            oi.pWord = pw;
            oi.ft = ft;
            oi.et = ErrorType.Noting;
            oi.XResolution = 0;
            oi.YResolution = 0;
            oi.lvi = lvi;
            oi.isFinished = false;
            oi.isFailed = false;
            oi.isRetry = false;
            lvi.Tag = oi;
            lvi.ImageIndex = 0;
            items[0] = lvi;
            this.listViewEx.Items.AddRange(items);
            int row = this.listViewEx.Items.Count - 1;
            this.listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            this.listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.OpenFile), oi);
            return pw;
        }

        /// <summary>
        /// Makes the form act as a popup: clicking anywhere outside it hides it.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.Hide();
            base.OnDeactivate(e);
        }

        /// <summary>
        /// Async stderr handler for the running conversion. It records the file length from the
        /// first Duration line and turns each later progress line into a bar position.
        /// </summary>
        private void ReadFFmpegOutput(object sender, DataReceivedEventArgs outLine)
        {
            if ((!string.IsNullOrEmpty(outLine.Data) && !isOver))
            {
                this.strOutPut = outLine.Data;
                // The Duration header is parsed only while Duration is still zero, so later lines
                // that happen to contain "start" do not overwrite it.
                if ((this.strOutPut.Contains("Duration") || this.strOutPut.Contains("start")) && (Duration == 0.0))
                {
                    // "Duration: N/A" (a stream that does not tell its length) leaves Duration 0: the bar does not move.
                    try
                    {
                        Duration = this.ParseDuration(this.strOutPut);
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (this.strOutPut.Contains("frame=") && this.strOutPut.Contains("time="))
                {
                    CurrentTime = this.ParseCurrentTime(this.strOutPut);
                    // Rounds to two decimals. Example: 4.0 s done of 90.5 s gives 0.0442, which
                    // becomes 0.04 and moves the bar to index 3.
                    double newProgress = Convert.ToDouble((CurrentTime / Duration).ToString("0.00"));
                    // Values outside (0, 1] and values that would move the bar backwards are
                    // ignored, so the bar only moves forward.
                    if (((newProgress <= 1.0) && (newProgress > 0.0)) && (newProgress > Progress))
                    {
                        Progress = newProgress;
                        if (this.converterpw != null)
                        {
                            // One is subtracted so the conversion itself tops out at 99 and never
                            // marks the row complete.
                            this.converterpw.NowIndex = ((int) (Progress * 100.0)) - 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must be called before conversions start; ConverterFile builds the output path from this
        /// value.
        /// </summary>
        public void SetSavePath(string path)
        {
            this.m_SavePath = path;
        }

        /// <summary>
        /// Handles a bar's TaskComplete event: it finds the bar's row, marks the OperateInfo
        /// finished and not failed, and passes it on through TaskCompleteEvent.
        /// </summary>
        private void TaskComplete(object sender, EventArgs e)
        {
            Control.CheckForIllegalCrossThreadCalls = false;
            // A negative result means the bar is no longer in any row, for instance after its row
            // was removed, and then nothing is updated or raised.
            int rowByControl = this.listViewEx.GetRowByControl((System.Windows.Forms.Control) sender);
            if (rowByControl >= 0)
            {
                System.Windows.Forms.ListViewItem item = this.listViewEx.Items[rowByControl];
                OperateInfo tag = (OperateInfo) item.Tag;
                tag.isFinished = true;
                tag.isFailed = false;
                item.Tag = tag;
                this.listViewEx.Refresh();
                // The event is raised with no null check, so a handler must be attached before any
                // task completes.
                this.TaskCompleteEvent(sender, tag);
            }
        }

        /// <summary>
        /// Raised with the removed row's OperateInfo before RemoveItem cancels that row's work.
        /// </summary>
        public event RemoveItemHandle RemoveItemEvent;

        /// <summary>
        /// Raised with the OperateInfo of each row whose bar reports completion.
        /// </summary>
        public event TaskCompleteHandle TaskCompleteEvent;

        /// <summary>
        /// Lays out the list at the top with the clear and open buttons below it. It wires
        /// ResetPos, RetryItemEvent and RemoveItemEvent from the list, plus Load and Paint. The
        /// list images stay null here until TaskPanel_Load assigns them.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_clear = new System.Windows.Forms.Button();
            this.btn_open = new System.Windows.Forms.Button();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.listViewEx = new TaskManager.ListViewEx();
            base.SuspendLayout();
            this.btn_clear.Location = new System.Drawing.Point(12, 70);
            this.btn_clear.Name = "btn_clear";
            this.btn_clear.Size = new System.Drawing.Size(100, 0x17);
            this.btn_clear.TabIndex = 1;
            this.btn_clear.Text = "清除已完成任务";
            this.btn_clear.UseVisualStyleBackColor = true;
            this.btn_clear.Click += new System.EventHandler(this.btn_clear_Click);
            this.btn_open.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(130, 135, 0x90);
            this.btn_open.Location = new System.Drawing.Point(0xbc, 70);
            this.btn_open.Name = "btn_open";
            this.btn_open.Size = new System.Drawing.Size(100, 0x17);
            this.btn_open.TabIndex = 2;
            this.btn_open.Text = "打开下载文件夹";
            this.btn_open.UseVisualStyleBackColor = true;
            this.btn_open.Click += new System.EventHandler(this.btn_open_Click);
            this.listViewEx.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewEx.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewEx.ImageAudio = null;
            this.listViewEx.ImageComplete = null;
            this.listViewEx.ImageEbook = null;
            this.listViewEx.ImageFile = null;
            this.listViewEx.ImageFileDownload = null;
            this.listViewEx.ImagePicture = null;
            this.listViewEx.ImageRemoveDown = null;
            this.listViewEx.ImageRemoveNomal = null;
            this.listViewEx.ImageRemoveOver = null;
            this.listViewEx.ImageSofeware = null;
            this.listViewEx.ImageVideo = null;
            this.listViewEx.Location = new System.Drawing.Point(0, 0);
            this.listViewEx.MultiSelect = false;
            this.listViewEx.Name = "listViewEx";
            this.listViewEx.OwnerDraw = true;
            this.listViewEx.Size = new System.Drawing.Size(300, 0x40);
            this.listViewEx.TabIndex = 0;
            this.listViewEx.UseCompatibleStateImageBehavior = false;
            this.listViewEx.View = System.Windows.Forms.View.Details;
            this.listViewEx.ResetPos += new System.EventHandler(this.ResetPos);
            this.listViewEx.RetryItemEvent += new ListViewEx.RetryItemHandle(this.RetryItem);
            this.listViewEx.RemoveItemEvent += new ListViewEx.RemoveItemHandle(this.RemoveItem);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.BackColor = System.Drawing.SystemColors.Control;
            base.ClientSize = new System.Drawing.Size(300, 100);
            base.Controls.Add(this.btn_open);
            base.Controls.Add(this.btn_clear);
            base.Controls.Add(this.listViewEx);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            base.Name = "TaskPanel";
            base.ShowInTaskbar = false;
            this.Text = "TaskPanel";
            base.Load += new System.EventHandler(this.TaskPanel_Load);
            base.Paint += new System.Windows.Forms.PaintEventHandler(this.TaskPanel_Paint);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Worker for install rows. It runs adb install for the selected device, reads the result
        /// from adb's output, and animates the bar meanwhile. It is reached from the thread pool
        /// (FileInstall, RetryItem) or directly from DownLoadFileReload.
        /// </summary>
        public static void install(object o)
        {
            // Only one install runs at a time, because all the install* statics describe the
            // single running install.
            spInstall.WaitOne();
            installoi = (OperateInfo) o;
            installlvi = installoi.lvi;
            installet = ErrorType.Noting;
            installpw = installoi.pWord;
            newfilepath = string.Empty;
            // Without a detected phone, no process is started and the row fails right away.
            if (!AdbHelper.iffindClient)
            {
                installet = ErrorType.没有检测到手机;
            }
            else
            {
                // Background thread that creeps the bar toward 99 while adb runs. It ends when an
                // error is recorded or the bar reaches 99.
                Thread thread = new Thread(new ParameterizedThreadStart(TaskPanel.ThreadInstallProgress));
                thread.IsBackground = true;
                thread.Start(o);
                try
                {
                using (ip = new Process())
                {
                    ip.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + @"tools\adb.exe";
                    // -s picks the selected device by its adb id, so the install goes there even
                    // when several devices are connected.
                    ip.StartInfo.Arguments = "-s " + AdbHelper.selectedadc.AdbId + " ";
                    string localPath = installoi.localPath;
                    // With the reinstall setting, -r asks adb to replace an app that is already
                    // installed.
                    if (SettingTools.Configration.Rinstall)
                    {
                        // A path rejected by IsAsciiPath is copied first to a new file with a GUID
                        // name in the common application data folder, and adb is given that copy.
                        // The copy is deleted afterwards.
                        if (!AdbHelper.IsAsciiPath(localPath))
                        {
                            newfilepath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\RentetixLittleHelper\" + Guid.NewGuid().ToString() + ".apk";
                            if (!System.IO.Directory.Exists(Path.GetDirectoryName(newfilepath)))
                            {
                                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(newfilepath));
                            }
                            File.Copy(localPath, newfilepath, true);
                            ip.StartInfo.Arguments += "install -r \"" + newfilepath + "\"";
                        }
                        else
                        {
                            ip.StartInfo.Arguments += "install -r \"" + localPath + "\"";
                        }
                    }
                    else if (!AdbHelper.IsAsciiPath(localPath))
                    {
                        newfilepath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\BraneTor\" + Guid.NewGuid().ToString() + ".apk";
                        if (!System.IO.Directory.Exists(Path.GetDirectoryName(newfilepath)))
                        {
                            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(newfilepath));
                        }
                        File.Copy(localPath, newfilepath, true);
                        ip.StartInfo.Arguments += "install \"" + newfilepath + "\"";
                    }
                    else
                    {
                        ip.StartInfo.Arguments += "install \"" + localPath + "\"";
                    }
                    // Both output streams are redirected and read asynchronously, so adb cannot
                    // block on a full pipe while WaitForExit waits.
                    ip.StartInfo.UseShellExecute = false;
                    ip.StartInfo.RedirectStandardInput = true;
                    ip.StartInfo.RedirectStandardOutput = true;
                    ip.StartInfo.RedirectStandardError = true;
                    ip.StartInfo.CreateNoWindow = true;
                    ip.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // stdout and stderr share one handler, because adb can print an INSTALL_FAILED
                    // line or Success on either.
                    ip.OutputDataReceived += new DataReceivedEventHandler(TaskPanel.process_OutputDataReceived);
                    ip.ErrorDataReceived += new DataReceivedEventHandler(TaskPanel.process_OutputDataReceived);
                    ip.Start();
                    ip.BeginOutputReadLine();
                    ip.BeginErrorReadLine();
                    // Waits with no time limit. RemoveItem can end the wait early by killing ip.
                    ip.WaitForExit();
                    // Clears the static before the status check, so RemoveItem no longer finds a
                    // process to kill for this row.
                    ip = null;
                    // adb ended without a result line (e.g. "error: device offline"): the install failed.
                    if ((installet == ErrorType.Noting) && !installoi.isFinished)
                    {
                        installet = ErrorType.安装失败;
                    }
                    // Removes the temporary APK copy, if one was made. A failed delete is ignored.
                    if (!string.IsNullOrEmpty(newfilepath))
                    {
                        try
                        {
                            if (File.Exists(newfilepath))
                            {
                                File.Delete(newfilepath);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                }
                catch (Exception)
                {
                    // The package could not be copied or adb not started: the row fails and the mutex is released.
                    ip = null;
                    installet = ErrorType.安装失败;
                }
            }
            // Writes the recorded error into the row so the list shows it as failed.
            if (installet != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                installoi.et = installet;
                installoi.isFailed = true;
                installlvi.Tag = installoi;
            }
            // Released on every path, after the error has been stored on the row.
            spInstall.ReleaseMutex();
        }

        /// <summary>
        /// Maps adb output lines to an install result. Only the first decisive line counts: once
        /// installet holds an error, later lines are ignored.
        /// </summary>
        private static void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if ((!string.IsNullOrEmpty(e.Data) && (installet == ErrorType.Noting)))
            {
                // The specific INSTALL_FAILED codes are tested before the generic INSTALL_FAILED
                // branch, so each of them gets its own error rather than the catch-all.
                if (e.Data.Contains("INSTALL_FAILED_ALREADY_EXISTS"))
                {
                    installet = ErrorType.文件已存在;
                }
                else if (e.Data.Contains("INSTALL_FAILED_INSUFFICIENT_STORAGE"))
                {
                    installet = ErrorType.手机内存不足;
                }
                else if (e.Data.Contains("INSTALL_FAILED_OLDER_SDK"))
                {
                    installet = ErrorType.手机版本过低;
                }
                else if (e.Data.Contains("INSTALL_FAILED_MISSING_SHARED_LIBRARY"))
                {
                    installet = ErrorType.您的手机缺少该apk所需的地图服务;
                }
                else if (e.Data.Contains("INSTALL_FAILED_DEXOPT") || e.Data.Contains("No space left on device"))
                {
                    installet = ErrorType.手机内存不足;
                }
                else if (e.Data.Contains("INSTALL_FAILED"))
                {
                    installet = ErrorType.安装失败;
                }
                else if (e.Data.Contains("Success"))
                {
                    installet = ErrorType.Noting;
                    installpw.NowIndex = 100;
                    if (File.Exists(newfilepath))
                    {
                        File.Delete(newfilepath);
                    }
                }
                // An error is written straight into the row, so the row shows as failed even
                // before adb exits.
                if (installet != ErrorType.Noting)
                {
                    installoi.et = installet;
                    installoi.isFailed = true;
                    installlvi.Tag = installoi;
                }
            }
        }

        /// <summary>
        /// Steps the bar up by one and sleeps NowIndex squared over two milliseconds after each
        /// step: 50 ms at index 10 and 1250 ms at 50. Going from 0 to 99 therefore takes about 164
        /// seconds, slowing as it nears the end.
        /// </summary>
        private static void ThreadInstallProgress(object o)
        {
            while ((installpw.NowIndex < 99) && (installet == ErrorType.Noting))
            {
                installpw.NowIndex++;
                Thread.Sleep((installpw.NowIndex * installpw.NowIndex) / 2);
            }
        }

        /// <summary>
        /// Worker for pull rows. It asks the device service for a file with a "GetFile:" line,
        /// reads an eight-byte size and then the contents into localPath.tmp, and renames that to
        /// localPath on success. Up to three pulls run at once.
        /// </summary>
        public static void PullFile(object o)
        {
            OperateInfo oi = (OperateInfo) o;
            spPull.WaitOne();
            string localPath = oi.localPath;
            string clientPath = oi.clientPath;
            ProcWithWord pw = oi.pWord;
            System.Windows.Forms.ListViewItem lvi = oi.lvi;
            TcpClient client = null;
            FileStream stream = null;
            ErrorType type = ErrorType.Noting;
            try
            {
                int tries = 0;
                Byte[] buffer;
                int readSize;
                // A connection whose first read returns nothing is closed and retried. With tries
                // counting from 0, the check fails ten times, so at most eleven connections are
                // tried, and the last one is kept even if it returned nothing.
                while (true)
                {
                    client = new TcpClient(AdbHelper.hostName, AdbHelper.PORT);
                    client.Client.Send(Encoding.UTF8.GetBytes("GetFile:" + clientPath + "\n"));
                    buffer = new byte[8];
                    readSize = client.Client.Receive(buffer, 8, SocketFlags.Partial);
                    if (readSize != 0)
                    {
                        break;
                    }
                    if (tries++ >= 10)
                    {
                        break;
                    }
                    client.Close();
                }
                // The size arrives most significant byte first. Reversing it lets BitConverter
                // read it on a little-endian machine.
                Array.Reverse(buffer);
                long fileSize = BitConverter.ToInt64(buffer, 0);
                // A zero size is reported as an empty file, and no local file is created. The
                // buffer is still all zeros when no connection returned data, so that case ends
                // here too.
                if (fileSize == 0L)
                {
                    client.Close();
                    type = ErrorType.文件为空;
                }
                else
                {
                    string directoryName = Path.GetDirectoryName(localPath);
                    if (!System.IO.Directory.Exists(directoryName))
                    {
                        System.IO.Directory.CreateDirectory(directoryName);
                    }
                    // Contents are read in 10240-byte chunks into a .tmp file, so an interrupted
                    // or cancelled pull never replaces an existing localPath.
                    buffer = new byte[0x2800];
                    string path = localPath + ".tmp";
                    stream = new FileStream(path, FileMode.Create);
                    long received = 0L;
                    while (received < fileSize)
                    {
                        readSize = client.Client.Receive(buffer);
                        if (readSize == 0)
                        {
                            throw new EndOfStreamException();
                        }
                        stream.Write(buffer, 0, readSize);
                        received += readSize;
                        // The bar is scaled to 95 during the transfer and reaches 100 only after
                        // the rename. Example: 10240 of 20000 bytes gives 10240*95/20000 = 48.
                        pw.NowIndex = (int) ((received * 0x5fL) / fileSize);
                        // Cancellation set by RemoveItem is checked after each chunk. A cancelled
                        // pull deletes its .tmp file and is not marked failed.
                        if (oi.isPullCancel)
                        {
                            break;
                        }
                    }
                    client.Close();
                    stream.Close();
                    if (oi.isPullCancel)
                    {
                        File.Delete(path);
                    }
                    else
                    {
                        // An existing file at localPath is deleted first, because File.Move does
                        // not overwrite.
                        if (File.Exists(localPath))
                        {
                            File.Delete(localPath);
                        }
                        File.Move(path, localPath);
                        pw.NowIndex = 100;
                    }
                }
            }
            catch
            {
                if (client != null)
                {
                    client.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
                // Any exception (connect, read, a stream that ends early, file access) closes what
                // is open and marks the row failed.
                type = ErrorType.异常结束;
            }
            if (type != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = type;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            else if (!oi.isPullCancel && (pw.NowIndex != 100))
            {
                // Covers a successful run that left the bar below 100, so the bar still shows
                // complete.
                pw.NowIndex = pw.Sum;
            }
            // Released on every path, including after a failure.
            spPull.Release();
        }

        /// <summary>
        /// File-copy pull for external storage: it copies clientPath to localPath, overwriting,
        /// with no semaphore and no socket. The bar shows only 20 and then 100, and a missing
        /// source marks the row failed.
        /// </summary>
        public static void PullFiledisc(object o)
        {
            try
            {
                OperateInfo oi = (OperateInfo) o;
                System.Windows.Forms.ListViewItem lvi = oi.lvi;
                ProcWithWord pw = oi.pWord;
                pw.NowIndex = 20;
                if (File.Exists(oi.clientPath))
                {
                    File.Copy(oi.clientPath, oi.localPath, true);
                    pw.NowIndex = 100;
                }
                else
                {
                    oi.et = ErrorType.异常结束;
                    oi.isFailed = true;
                    lvi.Tag = oi;
                }
            }
            catch
            {
                ((OperateInfo) o).et = ErrorType.异常结束;
                ((OperateInfo) o).isFailed = true;
            }
        }

        /// <summary>
        /// Worker for download rows. It fetches info.url into localPath, resuming any partial .tmp
        /// file, and then, when GoOnWorking is set, chains into a push, install or e-book package
        /// for the same row.
        /// </summary>
        public static void DownLoadFileReload(object o)
        {
            OperateInfo info = (OperateInfo) o;
            isDownLoadCancel = false;
            // If the target already exists, no request is made and the method goes straight to the
            // follow-up step.
            if (!File.Exists(info.localPath))
            {
                string path = info.localPath + ".tmp";
                long position = 0L;
                FileStream stream = null;
                // An existing .tmp is reopened and appended to, and position records how many
                // bytes are already on disk.
                if (File.Exists(path))
                {
                    stream = File.OpenWrite(path);
                    position = stream.Length;
                    // The stream opens at offset 0, so seeking by its length from the current
                    // position moves it to the end for appending.
                    stream.Seek(position, SeekOrigin.Current);
                }
                else
                {
                    stream = new FileStream(path, FileMode.Create);
                    position = 0L;
                }
                try
                {
                    HttpWebRequest request = (HttpWebRequest) WebRequest.Create(info.url);
                    if (SettingTools.Configration.SetProxy)
                    {
                        // The configured proxy is used only when the proxy setting is on;
                        // otherwise the request keeps its default proxy.
                        request.Proxy = Proxy.GetProxy();
                    }
                    // A Range header from position onward asks the server for only the missing
                    // bytes.
                    if (position > 0L)
                    {
                        request.AddRange((int) position);
                    }
                    WebResponse response = request.GetResponse();
                    Stream responseStream = response.GetResponseStream();
                    // Reads go through a 10,485,760-byte (10 MiB) buffer.
                    byte[] buffer = new byte[10485760];
                    // ContentLength is the length of this response, which is only the remaining
                    // part when resuming. Example: with 400 bytes already in .tmp and a
                    // Content-Length of 600, the loop runs until the file holds 1000 bytes.
                    for (int i = responseStream.Read(buffer, 0, buffer.Length); (stream.Length - position) < response.ContentLength; i = responseStream.Read(buffer, 0, buffer.Length))
                    {
                        // A cancel returns with the .tmp kept and the row left unmarked, so a
                        // later download of the same file resumes from there.
                        if (info.isDownLoadCancel)
                        {
                            stream.Close();
                            responseStream.Close();
                            return;
                        }
                        // A zero read before all the expected bytes arrived counts as a broken
                        // download and fails the row.
                        if (i == 0)
                        {
                            throw new EndOfStreamException();
                        }
                        stream.Write(buffer, 0, i);
                        info.pWord.NowIndex = Convert.ToInt32(stream.Length * 100.0 / response.ContentLength);
                    }
                    stream.Close();
                    responseStream.Close();
                }
                catch (Exception)
                {
                    stream.Close();
                    info.et = ErrorType.下载失败;
                    info.isFailed = true;
                    info.lvi.Tag = info;
                    info.lvi.ListView.Refresh();
                    return;
                }
                Control.CheckForIllegalCrossThreadCalls = false;
                // The completed .tmp becomes the real file: it is copied over any existing file
                // and then deleted.
                if (File.Exists(info.localPath + ".tmp"))
                {
                    File.Copy(info.localPath + ".tmp", info.localPath, true);
                    File.Delete(info.localPath + ".tmp");
                }
            }
            // With GoOnWorking the row is reset and reused for the follow-up step. The flag is
            // cleared first, so a retry of that step does not download again.
            if (info.GoOnWorking)
            {
                info.isFailed = false;
                info.et = ErrorType.Noting;
                info.pWord.NowIndex = 0;
                info.isFinished = false;
                info.GoOnWorking = false;
                info.lvi.ListView.Refresh();
                // The follow-up is chosen by Class. A Class with no case here does nothing, and
                // the row stays unfinished.
                switch (info.Class)
                {
                    case FileType.Image:
                        info.type = OperateType.filePush;
                        info.ft = FileType.Image;
                        info.lvi.Tag = info;
                        PushFile(info);
                        return;

                    case FileType.Audio:
                        info.type = OperateType.filePush;
                        info.ft = FileType.Audio;
                        info.lvi.Tag = info;
                        PushFile(info);
                        return;

                    case FileType.Video:
                        info.type = OperateType.filePush;
                        info.ft = FileType.Video;
                        info.lvi.Tag = info;
                        PushFile(info);
                        return;

                    // Software and Game both become an install; install is called on this thread
                    // and takes the install mutex.
                    case FileType.Software:
                    case FileType.Game:
                        info.type = OperateType.install;
                        info.ft = FileType.Software;
                        info.lvi.Tag = info;
                        install(info);
                        return;

                    case FileType.WifiSoftware:
                        info.type = OperateType.filePush;
                        info.ft = FileType.WifiSoftware;
                        info.lvi.Tag = info;
                        PushFile(info);
                        return;

                    // E-books are packed into name.zip next to the download, holding a name.txt
                    // copy of the text and, if its download succeeds, the cover from info.pic. An
                    // existing zip is reused as is.
                    case FileType.Ebook:
                    {
                        string directoryName = Path.GetDirectoryName(info.localPath);
                        string path = Path.Combine(directoryName, info.name + ".zip");
                        if (!File.Exists(path))
                        {
                            string coverPath = directoryName + @"\" + info.name + Path.GetExtension(info.pic);
                            string textPath = Path.GetDirectoryName(info.localPath) + @"\" + info.name + ".txt";
                            File.Copy(info.localPath, textPath, true);
                            if (AsyncDownLoadTools.DowloadFile(info.pic, coverPath))
                            {
                                info.pic = coverPath;
                                ZipClass.ZipFile(path, 9, 0x19000, new string[] { textPath, info.pic });
                            }
                            else
                            {
                                ZipClass.ZipFile(path, 9, 0x19000, new string[] { textPath });
                            }
                            // The temporary text copy is deleted once it is in the zip.
                            File.Delete(textPath);
                        }
                        info.localPath = path;
                        info.type = OperateType.filePush;
                        info.ft = FileType.Ebook;
                        info.lvi.Tag = info;
                        PushFileEbook(info);
                        return;
                    }
                }
            }
            else
            {
                // Without a follow-up step, the download itself completes the row.
                info.pWord.NowIndex = 100;
                info.isFinished = true;
                info.lvi.Tag = info;
            }
        }

        /// <summary>
        /// Chooses the push route from the selected device's SD card state at the time it runs:
        /// Internal goes over the socket and External by file copy. Any other state does nothing,
        /// and the row stays as it is.
        /// </summary>
        public static void PushFile(object o)
        {
            if (AdbHelper.selectedadc.clientSDCardState == SDCardState.Internal)
            {
                PushFileUSB(o);
            }
            else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.External)
            {
                PushFiledisc(o);
            }
        }

        /// <summary>
        /// File-copy push for external storage. It takes a device path from CopyFileReSetnameDisc,
        /// creates the folder if needed and copies localPath there, showing 20 and then 100 on the
        /// bar.
        /// </summary>
        public static void PushFiledisc(object o)
        {
            try
            {
                OperateInfo info = (OperateInfo) o;
                System.Windows.Forms.ListViewItem lvi = info.lvi;
                ProcWithWord pw = info.pWord;
                info.clientPath = APKHelper.CopyFileReSetnameDisc(info.clientPath);
                pw.NowIndex = 20;
                if (File.Exists(info.localPath))
                {
                    if (!System.IO.Directory.Exists(Path.GetDirectoryName(info.clientPath)))
                    {
                        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(info.clientPath));
                    }
                    // File.Copy without overwrite throws if the destination exists, and the catch
                    // then marks the row 异常结束.
                    File.Copy(info.localPath, info.clientPath);
                    pw.NowIndex = 100;
                }
                else
                {
                    info.et = ErrorType.异常结束;
                    info.isFailed = true;
                    lvi.Tag = info;
                }
            }
            catch
            {
                ((OperateInfo) o).et = ErrorType.异常结束;
                ((OperateInfo) o).isFailed = true;
            }
        }

        /// <summary>
        /// Socket push. It sends a "WriteFile:folder/name:length" request, reads a one-byte reply
        /// code, streams the file in 16 KiB chunks, and on the last chunk reads back the path the
        /// device stored it under. Pushes of this kind, e-book pushes and OpenFile run one at a
        /// time under spPush.
        /// </summary>
        public static void PushFileUSB(object o)
        {
            OperateInfo oi = (OperateInfo) o;
            spPush.WaitOne();
            ProcWithWord pw = oi.pWord;
            System.Windows.Forms.ListViewItem lvi = oi.lvi;
            string fileName = Path.GetFileName(oi.clientPath);
            // Cuts the file name and the separator before it. Example: "/sdcard/a/b.mp4" gives
            // name "b.mp4" and folder "/sdcard/a".
            string folder = oi.clientPath.Remove((oi.clientPath.Length - fileName.Length) - 1);
            TcpClient client = null;
            FileStream stream = null;
            ErrorType type = ErrorType.Noting;
            try
            {
                // A WifiSoftware file sent over an ADBSocket connection first has the device
                // create the download folder under the SD card path.
                if ((oi.ft == FileType.WifiSoftware) && (AdbHelper.selectedadc.ClientNetType == NetType.ADBSocket))
                {
                    string command = "CreatDir:" + AdbHelper.SdCard.Path + "/download";
                    AdbHelper.Connect(AdbHelper.hostName, ref command, 0x7d0);
                }
                stream = new FileStream(oi.localPath, FileMode.Open, FileAccess.Read);
                long length = stream.Length;
                int tries = 0;
                Byte[] buffer;
                int readSize;
                // The request is retried in the same way as in PullFile, with up to eleven
                // connections until one returns a byte.
                while (true)
                {
                    client = new TcpClient(AdbHelper.hostName, AdbHelper.PORT);
                    client.Client.Send(Encoding.UTF8.GetBytes(string.Concat(new object[] { "WriteFile:", folder, "/", fileName, ":", stream.Length, "\n" })));
                    buffer = new byte[1];
                    readSize = client.Client.Receive(buffer);
                    if (readSize != 0)
                    {
                        break;
                    }
                    if (tries++ >= 10)
                    {
                        break;
                    }
                    client.Close();
                }
                // Reply codes: 0 accepts the write; 1 to 4 map to the errors below (already
                // exists, no space, bad file name, no permission); any other value is a file
                // error.
                switch (buffer[0])
                {
                    case 0:
                        type = ErrorType.Noting;
                        // An empty file sends nothing after an accepted request and still counts
                        // as success.
                        if (length != 0L)
                        {
                            long sent = 0L;
                            while (sent < length)
                            {
                                buffer = new byte[0x4000];
                                readSize = stream.Read(buffer, 0, buffer.Length);
                                client.Client.Send(buffer, readSize, SocketFlags.Partial);
                                sent += readSize;
                                // The integer percentage reaches 100 only once every byte is sent.
                                // The device then answers with a four-byte big-endian length and
                                // that many bytes of path. Example: 100000 bytes move the bar to
                                // 16, 32, ... and then read the reply.
                                if ((((int) ((sent * 100L) / length))) == 100)
                                {
                                    buffer = new byte[4];
                                    client.ReceiveTimeout = 0xbb8;
                                    client.Client.Receive(buffer, 4, SocketFlags.Partial);
                                    Array.Reverse(buffer);
                                    int replyLength = BitConverter.ToInt32(buffer, 0);
                                    buffer = ReceiveReply(client.Client, replyLength);
                                    // The row's device path becomes the path the device reports,
                                    // so later steps use where the file really landed.
                                    oi.clientPath = Encoding.UTF8.GetString(buffer);
                                    stream.Close();
                                }
                                else
                                {
                                    pw.NowIndex = (int) ((sent * 100L) / length);
                                }
                                // Cancellation from RemoveItem is checked after each chunk. A
                                // cancelled push is not marked failed, and its bar is left where
                                // it stopped.
                                if (oi.isPushCancel)
                                {
                                    break;
                                }
                            }
                            // For a WifiSoftware file the device is then asked, on a fresh
                            // connection, to install the pushed APK.
                            if ((oi.ft == FileType.WifiSoftware) && (AdbHelper.selectedadc.ClientNetType == NetType.ADBSocket))
                            {
                                client = new TcpClient(AdbHelper.hostName, AdbHelper.PORT);
                                client.Client.Send(Encoding.UTF8.GetBytes("InstallWifiAPK:" + oi.clientPath + "\n"));
                            }
                        }
                        break;

                    case 1:
                        type = ErrorType.文件已存在;
                        break;

                    case 2:
                        type = ErrorType.手机内存不足;
                        break;

                    case 3:
                        type = ErrorType.请检查输入文件名;
                        break;

                    case 4:
                        type = ErrorType.没有该目录读写权限;
                        break;

                    default:
                        type = ErrorType.文件异常;
                        break;
                }
                client.Close();
                stream.Close();
            }
            catch
            {
                if (client != null)
                {
                    client.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
                // Any exception is reported as a file error after closing the socket and the file.
                type = ErrorType.文件异常;
            }
            if (type != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = type;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            else if (!oi.isPushCancel && (pw.NowIndex != 100))
            {
                pw.NowIndex = pw.Sum;
            }
            // Released on every path, letting the next socket push or open start.
            spPush.Release();
        }

        /// <summary>
        /// Reads exactly length bytes from the socket in chunks of at most 4096, or fewer if the
        /// peer closes first. A negative length throws. Example: 5000 bytes are read as 4096 and
        /// then 904.
        /// </summary>
        private static byte[] ReceiveReply(Socket socket, int length)
        {
            if (length < 0)
            {
                throw new InvalidDataException();
            }
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] chunk = new byte[0x1000];
                while (ms.Length < length)
                {
                    int count = (int) Math.Min((long) chunk.Length, length - ms.Length);
                    int read = socket.Receive(chunk, 0, count, SocketFlags.Partial);
                    if (read == 0)
                    {
                        break;
                    }
                    ms.Write(chunk, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Chooses the e-book route the same way PushFile does: Internal state pushes the zip over
        /// the socket, External state unpacks it by file copy, and any other state does nothing.
        /// </summary>
        public static void PushFileEbook(object o)
        {
            if (AdbHelper.selectedadc.clientSDCardState == SDCardState.Internal)
            {
                PushFileEbookUSB(o);
            }
            else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.External)
            {
                PushFileEbookDisc(o);
            }
        }

        /// <summary>
        /// Same socket transfer as PushFileUSB but with a "WriteEbook:" request. Its reply holds
        /// the stored path and, after a ';', a cover path, and it waits for one more message from
        /// the device before closing.
        /// </summary>
        public static void PushFileEbookUSB(object o)
        {
            OperateInfo oi = (OperateInfo) o;
            spPush.WaitOne();
            ProcWithWord pw = oi.pWord;
            System.Windows.Forms.ListViewItem lvi = oi.lvi;
            string fileName = Path.GetFileName(oi.clientPath);
            string folder = oi.clientPath.Remove((oi.clientPath.Length - fileName.Length) - 1);
            TcpClient client = null;
            FileStream stream = null;
            ErrorType type = ErrorType.Noting;
            try
            {
                stream = new FileStream(oi.localPath, FileMode.Open, FileAccess.Read);
                long length = stream.Length;
                int tries = 0;
                Byte[] buffer;
                int readSize;
                while (true)
                {
                    client = new TcpClient(AdbHelper.hostName, AdbHelper.PORT);
                    client.Client.Send(Encoding.UTF8.GetBytes(string.Concat(new object[] { "WriteEbook:", folder, "/", fileName, ":", stream.Length, "\n" })));
                    buffer = new byte[1];
                    readSize = client.Client.Receive(buffer);
                    if (readSize != 0)
                    {
                        break;
                    }
                    if (tries++ >= 10)
                    {
                        break;
                    }
                    client.Close();
                }
                switch (buffer[0])
                {
                    case 0:
                        type = ErrorType.Noting;
                        if (length != 0L)
                        {
                            long sent = 0L;
                            while (sent < length)
                            {
                                buffer = new byte[0x4000];
                                readSize = stream.Read(buffer, 0, buffer.Length);
                                client.Client.Send(buffer, readSize, SocketFlags.Partial);
                                sent += readSize;
                                if ((((int) ((sent * 100L) / length))) == 100)
                                {
                                    byte[] reply = new byte[4];
                                    client.ReceiveTimeout = 0xbb8;
                                    client.Client.Receive(reply, 4, SocketFlags.Partial);
                                    Array.Reverse(reply);
                                    int replyLength = BitConverter.ToInt32(reply, 0);
                                    reply = ReceiveReply(client.Client, replyLength);
                                    string replyText = Encoding.UTF8.GetString(reply);
                                    // The reply is split on ';'. The first field is the device
                                    // path and the second the cover. A missing, empty or "null"
                                    // cover field leaves pic empty; a missing field throws
                                    // IndexOutOfRange, which the catch turns into an empty pic.
                                    oi.clientPath = replyText.Split(new char[] { ';' })[0];
                                    try
                                    {
                                        if (replyText.Split(new char[] { ';' })[1] != null)
                                        {
                                            if ((replyText.Split(new char[] { ';' })[1] != "") && (replyText.Split(new char[] { ';' })[1] != "null"))
                                            {
                                                oi.pic = replyText.Split(new char[] { ';' })[1];
                                            }
                                            else
                                            {
                                                oi.pic = "";
                                            }
                                        }
                                        else
                                        {
                                            oi.pic = "";
                                        }
                                    }
                                    catch
                                    {
                                        oi.pic = "";
                                    }
                                    stream.Close();
                                }
                                else
                                {
                                    pw.NowIndex = (int) ((sent * 100L) / length);
                                }
                                if (oi.isPushCancel)
                                {
                                    break;
                                }
                            }
                            // Unless cancelled, blocks for one more message from the device before
                            // closing, so the device has finished handling the book first.
                            if (!oi.isPushCancel)
                            {
                                client.Client.Receive(buffer);
                            }
                        }
                        break;

                    case 1:
                        type = ErrorType.文件已存在;
                        break;

                    case 2:
                        type = ErrorType.手机内存不足;
                        break;

                    case 3:
                        type = ErrorType.请检查输入文件名;
                        break;

                    case 4:
                        type = ErrorType.没有该目录读写权限;
                        break;

                    default:
                        type = ErrorType.文件异常;
                        break;
                }
                client.Close();
                stream.Close();
            }
            catch
            {
                if (client != null)
                {
                    client.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
                type = ErrorType.文件异常;
            }
            if (type != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = type;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            else if (!oi.isPushCancel && (pw.NowIndex != 100))
            {
                pw.NowIndex = pw.Sum;
            }
            spPush.Release();
        }

        /// <summary>
        /// File-copy e-book push: UnZipEbook unpacks the zip into the folder of clientPath and
        /// returns the stored text and cover paths, which replace clientPath and pic on the row.
        /// </summary>
        public static void PushFileEbookDisc(object o)
        {
            try
            {
                OperateInfo oi = (OperateInfo) o;
                ProcWithWord pw = oi.pWord;
                System.Windows.Forms.ListViewItem lvi = oi.lvi;
                string clientPath = "";
                string pic = "";
                pw.NowIndex = 20;
                APKHelper.UnZipEbook(oi.localPath, Path.GetDirectoryName(oi.clientPath), out clientPath, out pic);
                oi.clientPath = clientPath;
                oi.pic = pic;
                pw.NowIndex = 100;
            }
            catch
            {
                ((OperateInfo) o).et = ErrorType.异常结束;
                ((OperateInfo) o).isFailed = true;
            }
        }

        /// <summary>
        /// Fetches a device file with the same "GetFile:" request as PullFile and then opens it
        /// with the system. Unlike PullFile it makes one connection attempt, writes straight to
        /// localPath, maps progress to 0-100, and waits on spPush.
        /// </summary>
        public static void OpenFile(object o)
        {
            OperateInfo oi = (OperateInfo) o;
            spPush.WaitOne();
            string localPath = oi.localPath;
            string clientPath = oi.clientPath;
            ProcWithWord pw = oi.pWord;
            System.Windows.Forms.ListViewItem lvi = oi.lvi;
            TcpClient client = null;
            FileStream stream = null;
            ErrorType type = ErrorType.Noting;
            try
            {
                client = new TcpClient(AdbHelper.hostName, AdbHelper.PORT);
                client.Client.Send(Encoding.UTF8.GetBytes("GetFile:" + clientPath + "\n"));
                Byte[] buffer = new byte[8];
                client.Client.Receive(buffer, 8, SocketFlags.Partial);
                Array.Reverse(buffer);
                long fileSize = BitConverter.ToInt64(buffer, 0);
                string directoryName = Path.GetDirectoryName(localPath);
                if (!System.IO.Directory.Exists(directoryName))
                {
                    System.IO.Directory.CreateDirectory(directoryName);
                }
                buffer = new byte[0x2800];
                // There is no .tmp step: an existing localPath is truncated as soon as the
                // transfer starts.
                stream = new FileStream(localPath, FileMode.Create);
                long received = 0L;
                while (received < fileSize)
                {
                    int readSize = client.Client.Receive(buffer);
                    if (readSize == 0)
                    {
                        throw new EndOfStreamException();
                    }
                    stream.Write(buffer, 0, readSize);
                    received += readSize;
                    pw.NowIndex = (int) ((received * 100L) / fileSize);
                    if (oi.isPullCancel)
                    {
                        break;
                    }
                }
                client.Close();
                stream.Close();
            }
            catch
            {
                if (client != null)
                {
                    client.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
                type = ErrorType.异常结束;
            }
            if (type != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = type;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            else if (!oi.isPullCancel && (pw.NowIndex != 100))
            {
                pw.NowIndex = pw.Sum;
            }
            spPush.Release();
            // Runs after the semaphore is released and whatever the outcome, so a failed or
            // cancelled fetch still tries to open what is at localPath.
            AdbHelper.OpenImageFileBySystem(localPath);
        }

        /// <summary>
        /// Handles a row being removed from the list. It raises RemoveItemEvent and then stops that
        /// row's work if it has not finished. Pull, push and download are stopped by flags their
        /// loops check; conversion and install are stopped by killing their process. Other row
        /// types run on to the end.
        /// </summary>
        private void RemoveItem(object sender, OperateInfo oi)
        {
            try
            {
                // RemoveItemEvent is raised before anything is cancelled and with no null check;
                // if it throws, the catch below kills any running conversion and install.
                this.RemoveItemEvent(sender, oi);
                if (!oi.isFinished)
                {
                    OperateType type = oi.type;
                    if (type == OperateType.converter)
                    {
                        // The process is killed only when this row owns the running conversion.
                        // Removing a queued conversion that is still waiting on spConverter does
                        // not stop it from running later.
                        if (((converterlvi == oi.lvi) && (cp != null)) && (!cp.HasExited))
                        {
                            Progress = 0.0;
                            cp.Kill();
                            cp = null;
                        }
                    }
                    else if (((type == OperateType.install) && (installlvi == oi.lvi)) && ((ip != null) && (!ip.HasExited)))
                    {
                        ip.Kill();
                        ip = null;
                    }
                    else if (type == OperateType.filePull)
                    {
                        oi.isPullCancel = true;
                    }
                    else if (type == OperateType.filePush)
                    {
                        oi.isPushCancel = true;
                    }
                    else if (type == OperateType.fileDownload)
                    {
                        oi.isDownLoadCancel = true;
                    }
                }
            }
            catch
            {
                // On any exception, every conversion and install process still referenced is
                // killed, whichever row it belongs to.
                if (cp != null)
                {
                    Progress = 0.0;
                    cp.Kill();
                }
                if (ip != null)
                {
                    ip.Kill();
                }
            }
        }

        /// <summary>
        /// Clears a failed row's error, rewinds its bar and queues the worker that matches its type
        /// again, reusing the same OperateInfo with isRetry set. A fileOpen row is reset but not
        /// queued.
        /// </summary>
        private void RetryItem(OperateInfo oi)
        {
            oi.isFailed = false;
            oi.et = ErrorType.Noting;
            oi.pWord.NowIndex = 0;
            oi.isRetry = true;
            // The row is found through the item's current index, because rows removed above it
            // shift the indices.
            this.listViewEx.Items[oi.lvi.Index].Tag = oi;
            if (oi.type == OperateType.install)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.install), oi);
            }
            else if (oi.type == OperateType.filePull)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.PullFile), oi);
            }
            else if (oi.type == OperateType.filePush)
            {
                // Push rows whose Class is Ebook go back to PushFileEbook; all other push rows go
                // to PushFile, which checks the SD card state again.
                ThreadPool.QueueUserWorkItem((oi.Class == FileType.Ebook) ? new WaitCallback(TaskPanel.PushFileEbook) : new WaitCallback(TaskPanel.PushFile), oi);
            }
            else if (oi.type == OperateType.converter)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.ConverterFile), oi);
            }
            else if (oi.type == OperateType.fileDownload)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.DownLoadFileReload), oi);
            }
            else if (oi.type == OperateType.FilePulldisc)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.PullFiledisc), oi);
            }
            else if (oi.type == OperateType.FilePushdisc)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(TaskPanel.PushFiledisc), oi);
            }
            this.listViewEx.Refresh();
        }

        /// <summary>
        /// Resizes the popup when the list's height changes, keeping the bottom edge in place and
        /// leaving a 36-pixel strip under the list for the buttons. Example: with a list 128 high
        /// the form becomes 164 high and its top moves to bottom - 164.
        /// </summary>
        private void ResetPos(object sender, EventArgs e)
        {
            this.btn_open.Hide();
            this.btn_clear.Hide();
            // Top is set first, from the old Bottom, and then Height, so the bottom edge ends
            // where it was. The buttons are hidden during the move and shown again afterwards.
            base.Top = base.Bottom - this.listViewEx.Height - 0x24;
            base.Height = this.listViewEx.Height + 0x24;
            System.Drawing.Point location = this.btn_open.Location;
            this.btn_open.Location = new System.Drawing.Point(location.X, base.ClientRectangle.Bottom - 30);
            location = this.btn_clear.Location;
            this.btn_clear.Location = new System.Drawing.Point(location.X, base.ClientRectangle.Bottom - 30);
            this.btn_open.Show();
            this.btn_clear.Show();
            base.Refresh();
        }

        /// <summary>
        /// Assigns the list's icons once the form loads; until then InitializeComponent has left
        /// them null.
        /// </summary>
        private void TaskPanel_Load(object sender, EventArgs e)
        {
            this.listViewEx.ImageAudio = StaticImageTools.TaskmanagerAudio;
            this.listViewEx.ImageComplete = StaticImageTools.TaskmanagerComplete;
            this.listViewEx.ImageFile = StaticImageTools.TaskmanagerFile;
            this.listViewEx.ImageEbook = StaticImageTools.TaskmanagerEbook;
            this.listViewEx.ImagePicture = StaticImageTools.Taskmanagerpicture;
            this.listViewEx.ImageRemoveDown = StaticImageTools.TaskmanagerRemoveDown;
            this.listViewEx.ImageRemoveNomal = StaticImageTools.TaskmanagerRemoveNormal;
            this.listViewEx.ImageRemoveOver = StaticImageTools.TaskmanagerRemoveHover;
            this.listViewEx.ImageSofeware = StaticImageTools.TaskmanagerSofeware;
            this.listViewEx.ImageVideo = StaticImageTools.TaskmanagerVideo;
            this.listViewEx.ImageFileDownload = StaticImageTools.TaskmanagerFileDownload;
        }

        /// <summary>
        /// Draws a one-pixel border. The rectangle is one pixel smaller than the form so its right
        /// and bottom edges fall inside the visible area.
        /// </summary>
        private void TaskPanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, base.Width - 1, base.Height - 1);
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(130, 0x87, 0x90)), rect);
        }

        /// <summary>
        /// Removes rows that are finished or whose bar reads 100. It walks backward so removing a
        /// row does not shift the indices still to be visited.
        /// </summary>
        private void btn_clear_Click(object sender, EventArgs e)
        {
            for (int i = this.listViewEx.Items.Count - 1; i >= 0; i--)
            {
                System.Windows.Forms.ListViewItem item = this.listViewEx.Items[i];
                OperateInfo tag = (OperateInfo) item.Tag;
                if ((tag.isFinished || (tag.pWord.NowIndex == 100)))
                {
                    this.listViewEx.RemoveItem(i);
                }
            }
        }

        /// <summary>
        /// Opens the save folder in Explorer. Only a null path is skipped.
        /// </summary>
        private void btn_open_Click(object sender, EventArgs e)
        {
            if (this.m_SavePath != null)
            {
                Process.Start("explorer", this.m_SavePath);
            }
        }

        /// <summary>
        /// Counts rows not marked finished, so failed and cancelled rows are counted too.
        /// </summary>
        public int GetUnfinishedTaskCount()
        {
            int count = 0;
            foreach (System.Windows.Forms.ListViewItem item in this.listViewEx.Items)
            {
                OperateInfo tag = (OperateInfo) item.Tag;
                if (!tag.isFinished)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// File size in mebibytes with two decimals: 5,242,880 bytes gives "5.00M".
        /// </summary>
        public string GetFileSize(string inputFile)
        {
            FileInfo info = new FileInfo(inputFile);
            return (info.Length / 1048576.0).ToString("0.00") + "M";
        }

        /// <summary>
        /// Reads the length of a media file by running ffmpeg with only an input and parsing the
        /// Duration line it prints. It returns an empty string if the file is missing, ffmpeg
        /// cannot start, it does not exit in time, or anything throws.
        /// </summary>
        public string GetTotalTime(string inputFile)
        {
            if (!File.Exists(inputFile))
            {
                return "";
            }
            try
            {
                pt = new Process();
                pt.StartInfo.CreateNoWindow = true;
                pt.StartInfo.FileName = Application.StartupPath + @"\ffmpeg.exe";
                pt.StartInfo.WorkingDirectory = Application.StartupPath;
                pt.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pt.StartInfo.UseShellExecute = false;
                pt.StartInfo.RedirectStandardError = true;
                pt.StartInfo.Arguments = " -i \"" + inputFile;
                if (!pt.Start())
                {
                    pt.Close();
                    return "";
                }
                // stderr is read to the end before WaitForExit, so ffmpeg cannot stall on a full
                // pipe while the caller waits for it to exit.
                string strOutPut = pt.StandardError.ReadToEnd();
                pt.WaitForExit(TIME_OUT);
                if ((!pt.HasExited && !pt.CloseMainWindow()))
                {
                    pt.Kill();
                    return "";
                }
                pt.Close();
                pt.Dispose();
                pt = null;
                return this.FindFileDuration(strOutPut);
            }
            catch (Exception)
            {
                if (pt != null)
                {
                    pt.Close();
                    pt.Dispose();
                    pt = null;
                }
                return "";
            }
        }

        /// <summary>
        /// Sets the concurrency limits: up to three downloads and three pulls at once, socket
        /// pushes and opens one at a time, and installs serialised by a mutex.
        /// </summary>
        static TaskPanel()
        {
            spDownLoad = new Semaphore(3, 3);
            spPush = new Semaphore(1, 1);
            spPull = new Semaphore(3, 3);
            // One conversion at a time: they share the ffmpeg process (cp), its row and bar and the progress fields.
            spConverter = new Semaphore(1, 1);
            spInstall = new Mutex();
        }

        /// <summary>
        /// Signature of handlers for RemoveItemEvent; it receives the removed row's OperateInfo.
        /// </summary>
        public delegate void RemoveItemHandle(object sender, OperateInfo oi);

        /// <summary>
        /// Signature of handlers for TaskCompleteEvent; it receives the completed row's
        /// OperateInfo.
        /// </summary>
        public delegate void TaskCompleteHandle(object sender, OperateInfo oi);
    }
}
