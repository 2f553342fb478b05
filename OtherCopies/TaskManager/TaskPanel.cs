/*
 * Runs a borderless, always-on-top task list in which each row tracks one background job:
 * installing a package with adb, pulling or pushing a file over a TCP connection to the phone,
 * pulling a file and opening it, or converting a video with ffmpeg and then pushing the result.
 * The File* methods add a row with an embedded progress bar and an OperateInfo in its Tag, then
 * queue the matching worker on the thread pool. The workers set the bar directly and write
 * failures back into the row's Tag. Because OperateInfo is a struct, every change must be stored
 * back into lvi.Tag, and workers re-read lvi.Tag to see the cancel flags that RemoveItem sets.
 * Static semaphores and a mutex limit how many jobs of each kind run at once, and the conversion
 * state in cp, Duration, Progress and converterpw is shared by every conversion.
 */
namespace TaskManager
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using AdbTools;

    using GarviLin;

    using System.Threading;
    using System.Diagnostics;

    using System.IO;
    using System.Net.Sockets;
    using System.Text;


    public partial class TaskPanel : Form
    {
        /// <summary>
        /// Row height in pixels passed to listViewEx.SetItemHeight in the constructor; it equals
        /// the designer's initial list height of 64, so one row fills the list.
        /// </summary>
        private const int itemHeight = 64;

        private const int limitHeight = 300;

        #region 延迟输出

        /// <summary>
        /// Failure reason that the workers store in OperateInfo.et. Noting (0) is the value each
        /// row starts with and keeps on success. Any other value is written together with isFailed
        /// = true.
        /// </summary>
        public enum ErrorType
        {
            Noting = 0,
            失去客户端连接 = 1,
            无法找到客户端 = 2,
            异常结束 = 3,
            试图删除根目录 = 4,
            没有该目录读写权限 = 5,
            无此文件或文件夹 = 6,
            该软件已经安装过 = 7,
            安装失败 = 8,
            手机版本过低 = 9,
            卸载失败 = 10,
            删除失败 =11,
            请检查输入文件路径=12,
            请检查输出文件路径=13,
            请检查输入文件名=14,
            转换进程启动失败=15,
            转换操作失败=16,
            文件异常=17,
            文件为空 = 18,
            手机内存不足 = 19 ,
            文件已存在=20,
            未知异常=21

        }


        /// <summary>
        /// Per-row job state kept in the row's ListViewItem.Tag. It is a struct, so the copy a
        /// worker receives and each copy unboxed from Tag are independent. A change becomes visible
        /// to others only after it is boxed back into lvi.Tag, which is why every writer ends with
        /// lvi.Tag = oi.
        /// </summary>
        public struct OperateInfo
        {
            /// <summary>
            /// The File* methods set Software for installs and Video for conversions, and take the
            /// caller's value otherwise.
            /// </summary>
            public FileType ft;
            public ErrorType et;
            /// <summary>
            /// Selects the worker that RetryItem queues again and how RemoveItem cancels;
            /// ConverterFile changes it to filePush once the video is converted.
            /// </summary>
            public OperateType type;

            /// <summary>
            /// Path on the phone for pull, push and open. For a conversion it holds the dPath given
            /// to FileConverter: its file name names the local output, and the whole path is where
            /// the converted file is pushed.
            /// </summary>
            public string clientPath;
            /// <summary>
            /// Path on this computer. For install it is the package path, or adb arguments used as
            /// they are when it starts with -r; for a conversion it is the source video, later
            /// replaced by the converted file.
            /// </summary>
            public string localPath;
            /// <summary>
            /// Progress bar embedded in the row; workers set its NowIndex, from 0 to Sum (100
            /// here), from their own threads.
            /// </summary>
            public ProcWithWord pWord;
            /// <summary>
            /// Target frame size for ffmpeg's -s option, used only by ConverterFile; other rows
            /// keep 0.
            /// </summary>
            public int XResolution;
            public int YResolution;

            /// <summary>
            /// Back-reference to the row, through which workers read the current flags and store
            /// their results.
            /// </summary>
            public ListViewItem lvi;

            /// <summary>
            /// Set only by TaskComplete, when the row's progress bar reports completion.
            /// GetUnfinishedTaskCount and btn_clear_Click read it, and RemoveItem cancels nothing
            /// once it is true.
            /// </summary>
            public bool isFinished;

            /// <summary>
            /// Set by a worker together with et when the job fails; cleared by TaskComplete and by
            /// RetryItem.
            /// </summary>
            public bool isFailed;

            /// <summary>
            /// Set by RetryItem when the job is queued again.
            /// </summary>
            public bool isRetry;

            // Set (and stored back into lvi.Tag) by RemoveItem; the row's own pull or push polls it.
            public bool isPullCancel;

            /// <summary>
            /// Push counterpart of isPullCancel, polled by PushFile after each chunk it sends.
            /// </summary>
            public bool isPushCancel;
        }

        /// <summary>
        /// Job kind. Each value maps to one worker method: install, PullFile, PushFile, OpenFile or
        /// ConverterFile.
        /// </summary>
        public enum OperateType
        {
            install = 0,
            filePull = 1,
            filePush = 2,
            fileOpen = 3,
            converter = 4
        }

        public enum FileType
        {
            Image = 0,
            Audio = 1,
            Video = 2,
            Software = 3,
            File = 4
        }

        /// <summary>
        /// Raised by RemoveItem with the row's OperateInfo before any running work is cancelled.
        /// </summary>
        public delegate void RemoveItemHandle(object sender, OperateInfo oi);
        public event RemoveItemHandle RemoveItemEvent;

        /// <summary>
        /// Raised by TaskComplete with the row's OperateInfo after isFinished has been set in it.
        /// </summary>
        public delegate void TaskCompleteHandle(object sender, OperateInfo oi);
        public event TaskCompleteHandle TaskCompleteEvent;
        #endregion


        #region 进度条与视频转换信息类
        /// <summary>
        /// Builds the designer controls, keeps the panel above other windows and adds five columns
        /// to the list.
        /// </summary>
        public TaskPanel()
        {
            InitializeComponent();
            this.TopMost = true;

            // Column index 1, 200 pixels wide, holds the 188-pixel progress bar that each File*
            // method embeds. Columns 0 and 2 are narrow, and the last two are hidden with width 0.
            columnHeader1.Width = 50;
            columnHeader2.Width = 200;
            columnHeader3.Width = 25;
            columnHeader4.Width = 0;
            columnHeader5.Width = 0;

            // The headers are created in InitializeComponent but only added to the list here.
            this.listViewEx.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3, columnHeader4, columnHeader5 });
            this.listViewEx.SetItemHeight(itemHeight);
            // Turns off the check that throws InvalidOperationException when a control is used
            // from a thread other than the one that created it. The pool-thread workers set
            // progress bars and Tags directly. The flag is static, so it affects every control in
            // the process.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        ~TaskPanel()
        {
        }

        /// <summary>
        /// Counts rows whose Tag has isFinished false. Failed and cancelled rows are counted too,
        /// since only TaskComplete sets isFinished; for example, two completed rows and one failed
        /// row give 1.
        /// </summary>
        public int GetUnfinishedTaskCount()
        {
            int count = 0;
            foreach (ListViewItem item in this.listViewEx.Items)
            {
                OperateInfo tag = (OperateInfo)item.Tag;
                if (!tag.isFinished)
                {
                    count++;
                }
            }
            return count;
        }

        #region 添加各类型
        /// <summary>
        /// Adds an install row, queues install on the thread pool and returns the row's progress
        /// bar. FilePull, FilePush, FileConverter and FileOpen repeat the same steps and differ
        /// only in the OperateInfo fields and in the worker they queue.
        /// </summary>
        public ProcWithWord FileInstall(string localPath)
        {
            ListViewItem lvi = new ListViewItem("");

            ListViewItem[] items = new ListViewItem[1];

            // Four more subitems give the item one cell per column, five in all, matching the
            // columns added in the constructor.
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");


            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = System.Drawing.Color.White;
            pw.BeginLinearGradient = Color.FromArgb(139, 196, 89);
            pw.EndLinearGradient = Color.FromArgb(92, 149, 42);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(188, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;

            // The bar reports completion through TaskComplete, which finds the row again from the
            // bar and marks it finished.
            pw.TaskComplete += TaskComplete;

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

            // Tag holds a boxed copy; the oi passed to the worker below is a second, separate
            // copy.
            lvi.Tag = oi;

            lvi.ImageIndex = 0;
            items[0] = lvi;
            listViewEx.Items.AddRange(items);
            // AddRange appends, so the new item is the last row.
            int row = listViewEx.Items.Count - 1;

            // Embeds the bar in column 1 of that row, without docking.
            listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            listViewEx.Refresh();
            // The worker runs on a pool thread and waits there on its semaphore or mutex, so this
            // method returns at once.
            ThreadPool.QueueUserWorkItem(new WaitCallback(install), oi);

            return pw;
        }

        /// <summary>
        /// Adds a row that downloads clientPath from the phone to localPath through PullFile.
        /// </summary>
        public ProcWithWord FilePull(string localPath, string clientPath, FileType ft)
        {
            ListViewItem lvi = new ListViewItem("");

            ListViewItem[] items = new ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");

            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = System.Drawing.Color.White;
            pw.BeginLinearGradient = Color.FromArgb(139, 196, 89);
            pw.EndLinearGradient = Color.FromArgb(92, 149, 42);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(188, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;

            pw.TaskComplete += TaskComplete;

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
            listViewEx.Items.AddRange(items);
            int row = listViewEx.Items.Count - 1;

            listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(PullFile), oi);
            return pw;
        }

        /// <summary>
        /// Adds a row that uploads localPath to clientPath on the phone through PushFile.
        /// </summary>
        public ProcWithWord FilePush(string localPath, string clientPath, FileType ft)
        {
            ListViewItem lvi = new ListViewItem("");

            ListViewItem[] items = new ListViewItem[1];

            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");

            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = System.Drawing.Color.White;
            pw.BeginLinearGradient = Color.FromArgb(139, 196, 89);
            pw.EndLinearGradient = Color.FromArgb(92, 149, 42);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(188, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;

            pw.TaskComplete += TaskComplete;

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

            lvi.Tag = oi;

            lvi.ImageIndex = 0;
            items[0] = lvi;
            listViewEx.Items.AddRange(items);
            int row = listViewEx.Items.Count - 1;

            listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(PushFile), oi);

            return pw;
        }

        /// <summary>
        /// Adds a row that converts sPath with ffmpeg and then pushes the result to dPath on the
        /// phone. The local output goes into the save folder under dPath's file name, so
        /// SetSavePath must have been called before the job runs.
        /// </summary>
        public ProcWithWord FileConverter(string sPath, string dPath, int nXResolution, int nYResolution)
        {
            ListViewItem lvi = new ListViewItem("");

            ListViewItem[] items = new ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");

            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = System.Drawing.Color.White;
            pw.BeginLinearGradient = Color.FromArgb(139, 196, 89);
            pw.EndLinearGradient = Color.FromArgb(92, 149, 42);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(188, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;

            pw.TaskComplete += TaskComplete;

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
            listViewEx.Items.AddRange(items);
            int row = listViewEx.Items.Count - 1;

            listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConverterFile), oi);

            return pw;
        }

        /// <summary>
        /// Adds a row that downloads clientPath to localPath through OpenFile and then opens the
        /// file with the program the system associates with it.
        /// </summary>
        public ProcWithWord FileOpen(string localPath, string clientPath, FileType ft)
        {
            ListViewItem lvi = new ListViewItem("");

            ListViewItem[] items = new ListViewItem[1];
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");

            ProcWithWord pw = new ProcWithWord();
            pw.BackColor = System.Drawing.Color.White;
            pw.BeginLinearGradient = Color.FromArgb(139, 196, 89);
            pw.EndLinearGradient = Color.FromArgb(92, 149, 42);
            pw.IndexColor = Color.Red;
            pw.Name = "procWithWord1";
            pw.Pt = PrcType.LinearGradien;
            pw.ShowText = true;
            pw.ShowTextStaly = ShowTextStatly.Prc;
            pw.Size = new Size(188, 15);
            pw.Sum = 100;
            pw.NowIndex = 0;
            pw.item = lvi;

            pw.TaskComplete += TaskComplete;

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
            listViewEx.Items.AddRange(items);
            int row = listViewEx.Items.Count - 1;

            listViewEx.AddEmbeddedControl(pw, 1, row, DockStyle.None);
            listViewEx.Refresh();
            ThreadPool.QueueUserWorkItem(new WaitCallback(OpenFile), oi);
            return pw;
        }
        #endregion

        #endregion

        #region 下载类
        /// <summary>
        /// Windows message numbers for window activation.
        /// </summary>
        private const int WM_ACTIVATE = 0x06;
        private const int WM_NCACTIVATE = 0x86;

        /// <summary>
        /// These three are static, so every panel shares one conversion process, one adb install
        /// process and one probe process; RemoveItem kills cp or ip through them.
        /// </summary>
        private static Process cp; // external process
        private static Process ip; // external process
        private static Process pt; // external process for get total time

        /// <summary>
        /// Length of the video being converted, in seconds, parsed from ffmpeg's Duration line; 0
        /// means it is not known yet.
        /// </summary>
        private static double Duration = 0;
        private static double CurrentTime = 0;
        /// <summary>
        /// Last fraction of the conversion shown, from 0 to 1; the bar moves only when a new
        /// fraction exceeds it.
        /// </summary>
        private static double Progress = 0;
        /// <summary>
        /// 2 * 60 * 60 * 1000 = 7,200,000 ms, the two hours that ffmpeg is waited for at most.
        /// </summary>
        private static int TIME_OUT = 2 * 60 * 60 * 1000;
        /// <summary>
        /// ReadFFmpegOutput ignores every line once this is true; ConverterFile clears it at the
        /// start of each job.
        /// </summary>
        private static bool isOver = false;  // 转换是否结束

        /// <summary>
        /// Folder that ConverterFile writes converted videos into and that btn_open shows in
        /// Explorer; empty until SetSavePath is called.
        /// </summary>
        private string m_SavePath = string.Empty;

        /// <summary>
        /// Most recent non-empty line that ffmpeg wrote to stderr.
        /// </summary>
        private string strOutPut = "";
        /// <summary>
        /// Hours:minutes:seconds string built by FindFileDuration.
        /// </summary>
        private string TotalTime = "";

        /// <summary>
        /// At most three pushes, three pulls and one conversion run at once (conversions share the
        /// ffmpeg process cp, the bar converterpw and the progress fields). Each worker waits
        /// here on a pool thread until a slot is free.
        /// </summary>
        private static Semaphore spPush = new Semaphore(3,3);
        private static Semaphore spPull = new Semaphore(3, 3);
        private static Semaphore spConverter = new Semaphore(1, 1);
        /// <summary>
        /// Allows one install at a time. A Mutex belongs to the thread that took it, so install
        /// releases it on the same pool thread that waited on it.
        /// </summary>
        private static System.Threading.Mutex spInstall = new System.Threading.Mutex();

        #endregion


        public void SetSavePath(string path)
        {
            m_SavePath = path;
        }

        /// <summary>
        /// Draws a one-pixel gray border around the borderless form. DrawRectangle covers width + 1
        /// pixels, so Width - 1 keeps the right and bottom edges inside the form.
        /// </summary>
        private void TaskPanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);

            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(130, 135, 144), 1), rect);
        }

        /// <summary>
        /// Removes rows that are finished or whose bar shows 100. It walks from the last index
        /// down, because removing row i shifts only the later rows, which have already been
        /// visited.
        /// </summary>
        private void btn_clear_Click(object sender, EventArgs e)
        {
            int index = listViewEx.Items.Count - 1;
            for (int i = index; i >= 0; i--)
            {
                ListViewItem lvi = listViewEx.Items[i];
                OperateInfo oi = (OperateInfo)lvi.Tag;
                if (oi.isFinished || oi.pWord.NowIndex == 100)
                {
                    listViewEx.RemoveItem(i);
                }
            }
        }

        /// <summary>
        /// Opens the save folder in Windows Explorer.
        /// </summary>
        private void btn_open_Click(object sender, EventArgs e)
        {
            if (m_SavePath != null)
            {
                System.Diagnostics.Process.Start("explorer", m_SavePath);
            }
        }

        #region 下载回调

        /// <summary>
        /// Handler for each row's ProcWithWord.TaskComplete. The sender is the bar, which
        /// GetRowByControl maps back to its row; a bar that is no longer in the list gives a
        /// negative row and is ignored.
        /// </summary>
        private void TaskComplete(object sender, EventArgs e)
        {
            Control.CheckForIllegalCrossThreadCalls = false;
            int row = listViewEx.GetRowByControl(sender as Control);

            if (row >= 0)
            {
                ListViewItem lvi = listViewEx.Items[row];
                // The unboxed copy is changed and then stored back, since OperateInfo is a struct.
                OperateInfo oi = (OperateInfo)lvi.Tag;
                oi.isFinished = true;
                oi.isFailed = false;
                lvi.Tag = oi;
                this.listViewEx.Refresh();
                TaskCompleteEvent(sender, oi);
            }
        }

        /// <summary>
        /// Raises RemoveItemEvent first, then cancels the work if the row was not finished.
        /// Converter and install kill their process; pull and push set the row's flag that their
        /// transfer loops poll.
        /// </summary>
        private void RemoveItem(object sender, OperateInfo oi)
        {
            RemoveItemEvent(sender, oi);

            if (!oi.isFinished)
            {
                switch (oi.type)
                {
                    case OperateType.converter:
                        // Only the running conversion's own row kills ffmpeg; a queued row's does not.
                        if (cp != null && converterpw == oi.pWord)
                        {
                            // Progress is cleared so that the next conversion's bar does not have
                            // to pass the killed job's fraction.
                            Progress = 0;
                            cp.Kill();
                        }
                        break;
                    case OperateType.install:
                        if (ip != null)
                        {
                            ip.Kill();
                        }
                        break;
                    case OperateType.filePull:
                        // Set on this copy and boxed into oi.lvi.Tag. PullFile sees it at its next
                        // read of lvi.Tag, stops after the current chunk and deletes the partial
                        // file.
                        oi.isPullCancel = true;
                        oi.lvi.Tag = oi;
                        break;
                    case OperateType.filePush:
                        // PushFile sees it after its current chunk, stops sending and closes the
                        // socket without waiting for a reply.
                        oi.isPushCancel = true;
                        oi.lvi.Tag = oi;
                        break;
                }
            }
        }

        /// <summary>
        /// Handler for the list's retry request: clears the failure, resets the bar to 0, marks
        /// isRetry and queues the worker for oi.type again. ConverterFile stores type filePush and
        /// the converted path in the Tag before pushing, so an OperateInfo taken from that Tag
        /// repeats only the push.
        /// </summary>
        private void RetryItem(OperateInfo oi)
        {
            oi.isFailed = false;
            oi.et = ErrorType.Noting;
            oi.pWord.NowIndex = 0;
            oi.isRetry = true;

            // oi.lvi.Index is the item's current position, so this writes to the same row even if
            // rows above it have been removed.
            this.listViewEx.Items[oi.lvi.Index].Tag = oi;

            switch (oi.type)
            {
                case OperateType.install:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(install), oi);
                    break;
                case OperateType.filePull:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(PullFile), oi);
                    break;
                case OperateType.filePush:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(PushFile), oi);
                    break;
                case OperateType.converter:
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ConverterFile), oi);
                    break;
            }
            this.listViewEx.Refresh();
        }

        /// <summary>
        /// Handler for the list's ResetPos event. It keeps the form's bottom edge where it is and
        /// fits the form's height to the list plus a 36-pixel strip for the buttons.
        /// </summary>
        private void ResetPos(object sender, EventArgs e)
        {
            btn_open.Hide();
            btn_clear.Hide();

            // Top is set first: the move keeps the old height, and the new height then ends on the
            // old bottom. For a 64-pixel list the form becomes 100 pixels high, as in the
            // designer.
            this.Top = this.Bottom - this.listViewEx.Height - 36;
            this.Height = this.listViewEx.Height + 36;

            Point p = btn_open.Location;
            // The buttons sit 6 pixels into the strip: 100 - 36 + 6 = 70 for a 100-pixel form, the
            // designer's y.
            btn_open.Location = new Point(p.X, this.ClientRectangle.Bottom - 36 + 6);

            p = btn_clear.Location;
            btn_clear.Location = new Point(p.X, this.ClientRectangle.Bottom - 36 + 6);

            btn_open.Show();
            btn_clear.Show();

            this.Refresh();
        }

        /// <summary>
        /// Gives the list its icons from StaticImageTools once the form has loaded.
        /// </summary>
        private void TaskPanel_Load(object sender, EventArgs e)
        {
            this.listViewEx.ImageAudio = StaticImageTools.TaskmanagerAudio;
            this.listViewEx.ImageComplete = StaticImageTools.TaskmanagerComplete;
            this.listViewEx.ImageFile = StaticImageTools.TaskmanagerFile;
            this.listViewEx.ImagePicture = StaticImageTools.Taskmanagerpicture;
            this.listViewEx.ImageRemoveDown = StaticImageTools.TaskmanagerRemoveDown;
            this.listViewEx.ImageRemoveNomal = StaticImageTools.TaskmanagerRemoveNormal;
            this.listViewEx.ImageRemoveOver = StaticImageTools.TaskmanagerRemoveHover;
            this.listViewEx.ImageSofeware = StaticImageTools.TaskmanagerSofeware;
            this.listViewEx.ImageVideo = StaticImageTools.TaskmanagerVideo;
        }
        #endregion

        #region 操作线程回调


        /// <summary>
        /// Hides the panel as soon as another window becomes active. The panel is hidden, not
        /// closed, so its rows and running jobs remain.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            this.Hide();
            base.OnDeactivate(e);
        }

        #region install
        /// <summary>
        /// Installs a package with adb on a pool thread. It waits on spInstall, builds the adb
        /// command line, runs adb and reads its standard output to the end, then picks a failure
        /// reason from that text. On success only the bar changes, to 100; on failure et and
        /// isFailed go into the row's Tag.
        /// </summary>
        public static void install(object o)
        {
            OperateInfo oi = (OperateInfo)o;
            spInstall.WaitOne(); 
            string localPath = oi.localPath;
            ProcWithWord pWord = oi.pWord;
            ListViewItem lvi = oi.lvi;
            // ip is static so that RemoveItem can kill the running adb.
            ip = new Process();
            ip.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "tools\\adb.exe";
            // -s selects the device by the id that AdbHelper.selectedadc holds.
            ip.StartInfo.Arguments = "-s " + AdbHelper.selectedadc.AdbId + " ";
            string tempApk = string.Empty;
            // A path starting with -r is appended after install without quotes, so the caller
            // supplies its own flags and quoting.
            if (localPath.StartsWith("-r"))
            {
                ip.StartInfo.Arguments += "install " + localPath;
            }
            else if (!AdbHelper.IsAsciiPath(localPath))
            {
                // When AdbHelper.IsAsciiPath returns false, the package is installed from a copy
                // with a new GUID name in the program folder, and that copy is deleted afterwards.
                tempApk = Application.StartupPath + "\\" + Guid.NewGuid().ToString() + ".apk";
                ip.StartInfo.Arguments += "install -r \"" + tempApk + "\"";
            }
            else
            {
                ip.StartInfo.Arguments += "install -r \"" + localPath + "\"";
            }
            // Progress here is coarse: 10 before adb starts, 50 once it runs, 80 on a reported
            // failure and 100 on "Success"; output with neither fails the row where it stands.
            pWord.NowIndex = 10;
            ErrorType error = ErrorType.Noting;
            try
            {
                // Copied inside the try, so a missing or locked package fails the row and the
                // mutex is still released.
                if (!string.IsNullOrEmpty(tempApk))
                {
                    File.Copy(localPath, tempApk);
                }
                ip.StartInfo.UseShellExecute = false;
                ip.StartInfo.RedirectStandardInput = true;
                ip.StartInfo.RedirectStandardOutput = true;
                ip.StartInfo.RedirectStandardError = true;
                ip.StartInfo.CreateNoWindow = true;
                ip.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                ip.Start();
                pWord.NowIndex = 50;
                // The specific INSTALL_FAILED codes are tested before the plain INSTALL_FAILED,
                // which each of them contains; in the other order every one of them would be
                // reported as 安装失败.
                string strMsgAll = null;
                // Blocks until adb closes its output, which happens after the install attempt
                // ends.
                strMsgAll = ip.StandardOutput.ReadToEnd();
                if (strMsgAll == null)
                {
                    error = ErrorType.异常结束;
                }
                else if (strMsgAll.Contains("INSTALL_FAILED_ALREADY_EXISTS"))
                {
                    error = ErrorType.文件已存在;
                    // Adds 30 to the 50 set after the start, so a reported failure leaves the bar
                    // at 80.
                    pWord.NowIndex += 30;
                }
                else if (strMsgAll.Contains("INSTALL_FAILED_INSUFFICIENT_STORAGE"))
                {
                    error = ErrorType.手机内存不足;
                    pWord.NowIndex += 30;
                }
                else if (strMsgAll.Contains("INSTALL_FAILED_OLDER_SDK"))
                {
                    error = ErrorType.手机版本过低;
                    pWord.NowIndex += 30;
                }
                else if (strMsgAll.Contains("INSTALL_FAILED"))
                {
                    error = ErrorType.安装失败;
                    pWord.NowIndex += 30;
                }
                else if (strMsgAll.Contains("Success"))
                {
                    error = ErrorType.Noting;
                    // 100 is the only full value that install sets.
                    pWord.NowIndex = 100;
                }
                else
                {
                    // Neither result, e.g. adb's "error: device offline".
                    error = ErrorType.安装失败;
                }
                ip.Close();
                ip.Dispose();
                ip = null;
            }
            catch (System.Exception)
            {
                if (ip != null)
                {
                    ip.Close();
                    ip.Dispose();
                    ip = null;
                }

                error = ErrorType.安装失败;
            }
            // Runs after success, failure and exceptions alike; if the copy never happened,
            // File.Delete finds no file and does nothing.
            if (!string.IsNullOrEmpty(tempApk))
            {
                File.Delete(tempApk);
            }
            if (error != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = error;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            spInstall.ReleaseMutex(); 
        }
        #endregion

        #region pull
        /// <summary>
        /// Downloads clientPath from the phone over TCP on a pool thread, with up to three pulls at
        /// once. The request is the line GetFile:&lt;path&gt;. The reply is an 8-byte big-endian
        /// length followed by the file bytes, which go to a .tmp file that replaces localPath once
        /// all of them have arrived.
        /// </summary>
        public static void PullFile(object o)
        {
            OperateInfo oi = (OperateInfo)o;
            spPull.WaitOne();
            string localPath = oi.localPath;
            string clientPath = oi.clientPath;
            ProcWithWord pWord = oi.pWord;
            ListViewItem lvi = oi.lvi;

            TcpClient client = null;
            FileStream fs = null;
            ErrorType et = ErrorType.Noting;

            try
            {
                byte[] _fileSize;
                int _nReadSize;
                // A connection that closes before sending any byte of the length is dropped and
                // opened again; the loop ends at the first non-empty reply.
                while (true)
                {
                    client = new TcpClient(AdbTools.AdbHelper.hostName, AdbTools.AdbHelper.PORT);
                    // 请求获取文件
                    client.Client.Send(Encoding.UTF8.GetBytes("GetFile:" + clientPath + "\n"));

                    // 读文件的信息
                    _fileSize = new byte[8];
                    _nReadSize = client.Client.Receive(_fileSize, 8, SocketFlags.Partial);

                    if (_nReadSize != 0)
                    {
                        break;
                    }
                    client.Close();
                }
                // The length arrives most significant byte first, and reversing it suits
                // BitConverter on a little-endian machine. For example, 00 00 00 00 00 10 00 00
                // becomes 1,048,576.
                Array.Reverse(_fileSize);
                long fileSize = BitConverter.ToInt64(_fileSize, 0);

                string folder = Path.GetDirectoryName(localPath);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // The 8-byte buffer is replaced by a 10 KB receive buffer.
                _fileSize = new byte[10 * 1024];
                // Data goes to a ".tmp" file beside the target and replaces localPath only after
                // the whole file arrived. An existing file at localPath stays in place while the
                // transfer runs, and after a cancel.
                string tempFile = localPath + ".tmp";
                // 创建本地临时文件流
                fs = new FileStream(tempFile, FileMode.Create);

                // 将从服务器端将读到的数据写入本地文件
                long currentTotal = 0;
                // A zero-length file skips the loop, so no division by zero happens and the empty
                // file is moved into place.
                while (currentTotal < fileSize)
                {
                    _nReadSize = client.Client.Receive(_fileSize);
                    // 0 bytes: the phone closed the connection before the announced size arrived.
                    if (_nReadSize == 0)
                    {
                        throw new EndOfStreamException();
                    }
                    fs.Write(_fileSize, 0, _nReadSize);
                    currentTotal += _nReadSize;
                    // While data is arriving the bar goes up to 95 at most; 100 is set only after
                    // the move. For example, 5,000,000 of 10,000,000 bytes gives 47.
                    pWord.NowIndex = (int)(currentTotal * 95 / fileSize);

                    // oi is this thread's own copy, so the cancel flag is read from the current
                    // Tag, which RemoveItem replaces.
                    if (((OperateInfo)lvi.Tag).isPullCancel)
                    {
                        break;
                    }
                }
                client.Close();
                fs.Close();
                // A cancelled pull drops its partial file and leaves localPath as it was.
                if (((OperateInfo)lvi.Tag).isPullCancel)
                {
                    File.Delete(tempFile);
                }
                else
                {
                    // File.Move fails if the target exists, so an old file at localPath is deleted
                    // first.
                    if (File.Exists(localPath))
                    {
                        File.Delete(localPath);
                    }
                    File.Move(tempFile, localPath);
                    pWord.NowIndex = 100;
                }
            }
            catch
            {
                // Any failure, including a refused connection, closes whatever was opened and
                // marks the row 异常结束.
                if (client != null)
                {
                    client.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
                et = ErrorType.异常结束;
            }
            if (et != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = et;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            else
            {
                if (!((OperateInfo)lvi.Tag).isPullCancel && pWord.NowIndex != 100)
                {
                    pWord.NowIndex = pWord.Sum;
                }
            }
            // Reached on every path, since the try catches every exception.
            spPull.Release();
        }
        #endregion

        #region push
        /// <summary>
        /// Uploads localPath to the phone over TCP on a pool thread, with at most three at once;
        /// spPush is shared with OpenFile. It announces the folder, name and length, reads a
        /// one-byte status, then streams the file in 16 KB chunks and waits for one reply.
        /// </summary>
        public static void PushFile(object o)
        {
            OperateInfo oi = (OperateInfo)o;
            // The Trace lines mark the wait for and the release of spPush for any trace listeners.
            Trace.WriteLine("1:muxPush wait start");
            spPush.WaitOne();
            Trace.WriteLine("1:muxPush wait end");
            ProcWithWord pWord = oi.pWord;
            ListViewItem lvi = oi.lvi;

            // For /sdcard/Music/a.mp3, fileName is a.mp3 and folder is /sdcard/Music: the name and
            // the one separator before it are cut off.
            string fileName = Path.GetFileName(oi.clientPath);
            string folder = oi.clientPath.Remove(oi.clientPath.Length - fileName.Length - 1);

            TcpClient client = null;
            FileStream fs = null;
            ErrorType et = ErrorType.Noting;
            try
            {
                // Read access only, so a read-only file or one another program has open for
                // reading can be pushed.
                fs = new FileStream(oi.localPath, FileMode.Open, FileAccess.Read);
                long fileSize = fs.Length;
                byte[] _fileSize;
                int _nReadSize;
                // As in PullFile, a connection that closes without sending a status byte is opened
                // again.
                while (true)
                {
                    client = new TcpClient(AdbTools.AdbHelper.hostName, AdbTools.AdbHelper.PORT);
                    // The header line is WriteFile:<folder>/<name>:<length>, ending in a newline.
                    client.Client.Send(Encoding.UTF8.GetBytes("WriteFile:" + folder + "/" + fileName + ":" + fs.Length + "\n"));
                    _fileSize = new byte[1];
                    _nReadSize = client.Client.Receive(_fileSize);

                    if (_nReadSize != 0)
                    {
                        break;
                    }
                    client.Close();
                }

                // Status byte: 0 lets the data follow, 1 means the file is already on the phone, 2
                // means the phone lacks space, and any other value is a file error. Data is sent
                // only for 0.
                switch (_fileSize[0])
                {
                    case 0:
                        et = ErrorType.Noting;
                        // An empty file sends no data and reads no final reply.
                        if (fileSize != 0)
                        {
                            long currentTotal = 0;
                            while (currentTotal < fileSize)
                            {
                                _fileSize = new byte[16 * 1024];
                                Trace.WriteLine("4:while Read start");
                                _nReadSize = fs.Read(_fileSize, 0, _fileSize.Length);
                                Trace.WriteLine("4:while Read end");
                                Trace.WriteLine("5:while Send start");
                                client.Client.Send(_fileSize, _nReadSize, SocketFlags.Partial);
                                Trace.WriteLine("5:while Send end");
                                currentTotal += _nReadSize;
                                // For a 40,960-byte file the chunks are 16,384, 16,384 and 8,192
                                // bytes, and the bar reads 40, 80 and then 100.
                                pWord.NowIndex = (int)(currentTotal * 100 / fileSize);

                                if (((OperateInfo)lvi.Tag).isPushCancel)
                                {
                                    break;
                                }
                            }

                            // Waits for the phone's reply after the last chunk, so the socket is
                            // not closed before the phone has taken the data. A cancelled push
                            // sent only part of the file, and the phone sends no reply to it.
                            if (!((OperateInfo)lvi.Tag).isPushCancel)
                            {
                                client.Client.Receive(_fileSize);
                            }
                        }
                        break;
                    case 1:
                        et = ErrorType.文件已存在;
                        break;
                    case 2:
                        et = ErrorType.手机内存不足;
                        break;
                    default:
                        et = ErrorType.文件异常;
                        break;
                }
                client.Close();
                fs.Close();
            }
            catch
            {
                if (client != null)
                {
                    client.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
                // Any exception, including a missing local file or a refused connection, is
                // reported as 文件异常.
                et = ErrorType.文件异常;
            }
            if (et != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = et;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            else
            {
                // A completed push already shows 100; a cancelled one keeps its bar where it
                // stopped.
                if (!((OperateInfo)lvi.Tag).isPushCancel && pWord.NowIndex != 100)
                {
                    pWord.NowIndex = pWord.Sum;
                }
            }
            Trace.WriteLine("7:muxPush Release start");
            spPush.Release();
            Trace.WriteLine("7:muxPush Release end");
        }
        #endregion

        #region file open
        /// <summary>
        /// Downloads clientPath to localPath as PullFile does, then opens the file with its
        /// associated program. Unlike PullFile, it waits on spPush, makes a single connection
        /// attempt, writes straight into localPath and scales the bar to 100.
        /// </summary>
        public static void OpenFile(object o)
        {
            OperateInfo oi = (OperateInfo)o;
            // Shares spPush with PushFile, so pushes and opens together are limited to three at
            // once.
            spPush.WaitOne();
            string localPath = oi.localPath;
            string clientPath = oi.clientPath;
            ProcWithWord pWord = oi.pWord;
            ListViewItem lvi = oi.lvi;

            TcpClient client = null;
            FileStream fs = null;
            ErrorType et = ErrorType.Noting;

            try
            {
                byte[] _fileSize;
                int _nReadSize;
                client = new TcpClient(AdbTools.AdbHelper.hostName, AdbTools.AdbHelper.PORT);
                // 请求获取文件
                client.Client.Send(Encoding.UTF8.GetBytes("GetFile:" + clientPath + "\n"));

                // 读文件的信息
                _fileSize = new byte[8];
                _nReadSize = client.Client.Receive(_fileSize, 8, SocketFlags.Partial);

                // The same big-endian length as in PullFile.
                Array.Reverse(_fileSize);
                long fileSize = BitConverter.ToInt64(_fileSize, 0);

                string folder = Path.GetDirectoryName(localPath);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                _fileSize = new byte[10 * 1024];
                // 创建本地文件流
                fs = new FileStream(localPath, FileMode.Create);

                // 将从服务器端将读到的数据写入本地文件
                long currentTotal = 0;
                while (currentTotal < fileSize)
                {
                    _nReadSize = client.Client.Receive(_fileSize);
                    // 0 bytes: the phone closed the connection before the announced size arrived.
                    if (_nReadSize == 0)
                    {
                        throw new EndOfStreamException();
                    }
                    fs.Write(_fileSize, 0, _nReadSize);
                    currentTotal += _nReadSize;
                    pWord.NowIndex = (int)(currentTotal * 100 / fileSize);

                    // Polls isPullCancel in the current Tag, the same flag that PullFile uses.
                    if (((OperateInfo)lvi.Tag).isPullCancel)
                    {
                        break;
                    }
                }
                client.Close();
                fs.Close();
            }
            catch
            {
                if (client != null)
                {
                    client.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
                et = ErrorType.异常结束;
            }
            if (et != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = et;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            else
            {
                if (!((OperateInfo)lvi.Tag).isPullCancel && pWord.NowIndex != 100)
                {
                    pWord.NowIndex = pWord.Sum;
                }
            }
            // The semaphore is released before the file is opened, so a slow program start does
            // not hold a slot. OpenImageFileBySystem runs whatever et holds.
            spPush.Release();
            OpenImageFileBySystem(localPath);
        }

        /// <summary>
        /// Opens a file with its associated program through the shell. Any exception, such as a
        /// missing association or a missing file, is swallowed.
        /// </summary>
        public static void OpenImageFileBySystem(string fileName)
        {
            try
            {
                System.Diagnostics.Process.Start(fileName);
            }
            catch
            {
            }
        }
        #endregion

        #region file convert
        /// <summary>
        /// Converts a video with ffmpeg on a pool thread and then pushes the result. It waits on
        /// spConverter, resets the shared conversion state, checks the paths, and runs ffmpeg with
        /// its stderr fed to ReadFFmpegOutput. On success it turns the row into a push. Unlike the
        /// other workers it is an instance method, since it reads m_SavePath and listViewEx.
        /// </summary>
        public void ConverterFile(object o)
        {
            OperateInfo oi = (OperateInfo)o;
            spConverter.WaitOne();
            // Set only after the semaphore is taken, so converterpw names the bar of the
            // conversion that holds it; ReadFFmpegOutput moves this bar and RemoveItem compares
            // against it.
            converterpw = oi.pWord;
            int nXResolution = oi.XResolution;
            int nYResolution = oi.YResolution;
            ListViewItem lvi = oi.lvi;
            ErrorType et = ErrorType.Noting;
            // The shared fields are cleared for this job; Duration 0 lets ReadFFmpegOutput take
            // the first Duration line of this run.
            isOver = false;
            Duration = 0;
            string sPath = oi.localPath;
            // The output is saved in m_SavePath under the file name of the phone path; for
            // example, save folder D:\Out and dPath /sdcard/Movies/a.mp4 give D:\Out\a.mp4.
            string dPath = m_SavePath + "\\";
            dPath += Path.GetFileName(oi.clientPath);

            // The checks run in order and the first failure wins; ffmpeg is not started if any
            // check fails.
            if (!File.Exists(sPath))
            {
                et = ErrorType.请检查输入文件路径;
            }
            else if (string.IsNullOrEmpty(dPath.Trim()))
            {
                et = ErrorType.请检查输出文件路径;
            }
            else
            {

                string outputFolder = Path.GetDirectoryName(dPath);
                if (!Directory.Exists(outputFolder))
                {
                    et = ErrorType.请检查输出文件路径;
                }
                else
                {
                    // outputFolder is reused here to hold the output file name.
                    outputFolder = Path.GetFileName(dPath);
                    if (string.IsNullOrEmpty(outputFolder.Trim()))
                    {
                        et = ErrorType.请检查输入文件名;
                    }
                    else
                    {
                        try
                        {
                            string command = "";
                            cp = new Process();
                            cp.StartInfo.CreateNoWindow = true;
                            cp.StartInfo.FileName = Application.StartupPath + "\\ffmpeg.exe";
                            cp.StartInfo.WorkingDirectory = Application.StartupPath;
                            cp.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            cp.StartInfo.UseShellExecute = false;
                            cp.StartInfo.RedirectStandardError = true;

                            cp.ErrorDataReceived += new DataReceivedEventHandler(ReadFFmpegOutput);
                            string apresetFilePath = Application.StartupPath + @"\libx264-fast.ffpreset";
                            string size = nXResolution.ToString() + "x" + nYResolution.ToString();
                            // -vcodec mpeg4 selects the video encoder, -s sets the frame size
                            // (320x240 for 320 and 240), and -y overwrites an existing output
                            // without asking.
                            command = " -i \"" + sPath + "\" -vcodec mpeg4  -s " + size + " -y  \"" + dPath + "\"";
                            cp.StartInfo.Arguments = command;
                            if (!cp.Start())
                            {
                                cp.Close();
                                et = ErrorType.转换进程启动失败;
                            }
                            else
                            {
                                // Starts asynchronous reads of stderr; each line is delivered to
                                // ReadFFmpegOutput on another thread while this one waits.
                                cp.BeginErrorReadLine();

                                cp.WaitForExit(TIME_OUT);

                                // If ffmpeg is still running after the wait and CloseMainWindow
                                // returns false, ffmpeg is killed and the row fails.
                                if (!cp.HasExited && !cp.CloseMainWindow())
                                {
                                    et = ErrorType.转换操作失败;
                                    cp.Kill();
                                }
                                else
                                {
                                    // isOver makes ReadFFmpegOutput drop any lines still being
                                    // delivered.
                                    isOver = true;
                                    Progress = 0;
                                    // ffmpeg failed (bad input) or was killed (row removed): its
                                    // output is missing or cut short, so nothing is pushed.
                                    if (cp.ExitCode != 0)
                                    {
                                        et = ErrorType.转换操作失败;
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                            et = ErrorType.未知异常;
                        }
                    }
                }
            }

            // The process is released on every path, and cp is set to null so that RemoveItem no
            // longer tries to kill it.
            if (cp != null)
            {
                cp.Close();
                cp.Dispose();
                cp = null;
            }
            if (et != ErrorType.Noting)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.et = et;
                oi.isFailed = true;
                lvi.Tag = oi;
            }
            else
            {
                // Success: the row becomes a push of the converted file to clientPath. The bar
                // goes back to 0, and the new state is stored in the Tag before PushFile starts,
                // so RemoveItem and RetryItem treat the row as a push.
                Control.CheckForIllegalCrossThreadCalls = false;
                oi.isFailed = false;
                oi.et = ErrorType.Noting;
                oi.pWord.NowIndex = 0;
                oi.type = OperateType.filePush;
                oi.localPath = dPath;
                lvi.Tag = oi;
                // PushFile runs on this thread, so spConverter stays held until the push ends; the
                // push also waits for a free spPush slot.
                PushFile(oi);
            }
            listViewEx.Refresh();
            spConverter.Release();
        }

        /// <summary>
        /// Handles each stderr line that ffmpeg writes during a conversion. A line with Duration or
        /// start sets the total length once. A line with frame and time moves the bar by elapsed
        /// time over total time. A line with Avg QP and size sets the bar to 100.
        /// </summary>
        private void ReadFFmpegOutput(object sender, DataReceivedEventArgs outLine)
        {
            if (!string.IsNullOrEmpty(outLine.Data))
            {
                if (isOver)
                {
                    return;
                }
                strOutPut = outLine.Data;

                if (strOutPut.Contains("Duration") || strOutPut.Contains("start"))
                {

                    // Only the first Duration/start line sets the total; later matches are
                    // skipped. ConverterFile sets it back to 0 for each conversion.
                    // "Duration: N/A" (a stream that does not tell its length) leaves it 0.
                    if (Duration == 0)
                    {
                        try
                        {
                            // For the line "  Duration: 00:01:30.50, start: 0.000000, bitrate:
                            // 1200 kb/s", ParseDuration gives 90.5.
                            Duration = ParseDuration(strOutPut);
                        }
                        catch (System.Exception)
                        {
                        }
                        // The line is finished here whether or not parsing worked; a line that
                        // throws leaves Duration at 0, so a later line can still set it.
                        return;
                    }
                }
                if (strOutPut.Contains("frame") && strOutPut.Contains("time"))
                {
                    double newProgress = 0;
                    CurrentTime = ParseCurrentTime(strOutPut);
                    // With time=45.25 and a Duration of 90.5 the fraction rounds to 0.50, so the
                    // bar goes to 50.
                    newProgress = Convert.ToDouble((CurrentTime / Duration).ToString("0.00"));
                    // Only values in (0, 1] that exceed the last one are shown, so the bar never
                    // moves back and times beyond the total are ignored.
                    if (newProgress <= 1 && newProgress > 0 && newProgress > Progress)
                    {
                        Progress = newProgress;
                        if (converterpw != null)
                        {
                            converterpw.NowIndex = (int)(Progress * 100);
                        }
                    }
                }
                //frame= 2230 fps= 90 q=4.2 size= 11606kB time=1:17.50 bitrate=1227.4kbits/s 

                else if (strOutPut.Contains("Avg QP") && strOutPut.Contains("size"))
                {
                    converterpw.NowIndex = (100);
                }

            }
        }

        /// <summary>
        /// Formats the length from ffmpeg's full -i output as hours:minutes:seconds for
        /// GetTotalTime. Text before Duration and after the first following comma is cut, spaces
        /// are removed and the rest is split on colons; the seconds are rounded to two digits. For
        /// Duration: 00:01:30.40 it returns 00:01:30. Output with start but without Duration makes
        /// IndexOf return -1 and throws, which GetTotalTime catches.
        /// </summary>
        private string FindFileDuration(string strOutPut)
        {
            string tmp = strOutPut;
            if (tmp.Contains("Duration") || tmp.Contains("start"))
            {
                tmp = tmp.Remove(0, tmp.IndexOf("Duration"));
                tmp = tmp.Remove(tmp.IndexOf(','));
                tmp = tmp.Replace(" ", "");
                string[] tmp2 = tmp.Split(':');
                string strHour = tmp2[1];
                string strMin = tmp2[2];
                string strSec = tmp2[3];
                TotalTime = strHour + ":";
                TotalTime += strMin + ":";
                TotalTime += Convert.ToDouble(strSec).ToString("00");
                return TotalTime;
            }
            return "";
        }

        /// <summary>
        /// Turns a Duration line into seconds. The line is cut at its first comma, its spaces are
        /// removed and it is split on colons; fields 1 to 3 are the hours, minutes and seconds.
        /// </summary>
        private double ParseDuration(string strDuration)
        {
            double rtn = 0;
            string tmp = strDuration;
            tmp = tmp.Remove(tmp.IndexOf(','));
            tmp = tmp.Replace(" ", "");
            string[] tmp2 = tmp.Split(':');
            string strHour = tmp2[1];
            string strMin = tmp2[2];
            string strSec = tmp2[3];
            rtn = Convert.ToDouble(strHour) * 60 * 60;
            rtn += Convert.ToDouble(strMin) * 60;
            rtn += Convert.ToDouble(strSec);
            return rtn;
        }

        /// <summary>
        /// Reads the text between time= and bitrate, with spaces removed, as a number of seconds in
        /// the current culture's number format.
        /// </summary>
        private double ParseCurrentTime(string strCurrentTime)
        {
            double rtn = 0;
            string tmp = strCurrentTime;
            tmp = tmp.Substring(tmp.IndexOf("time=") + 5);
            tmp = tmp.Remove(tmp.IndexOf("bitrate"));
            tmp = tmp.Replace(" ", "");
            rtn = Convert.ToDouble(tmp);
            return rtn;
        }

        /// <summary>
        /// Bar of the conversion that last took spConverter; ConverterFile sets it,
        /// ReadFFmpegOutput moves it and RemoveItem compares against it.
        /// </summary>
        private ProcWithWord converterpw;
        #endregion

        #region 获取文件信息
        /// <summary>
        /// Returns the length of a video as hours:minutes:seconds. It returns an empty string if
        /// the file is missing, ffmpeg does not start, ffmpeg does not exit in time, or anything
        /// throws. ffmpeg is given only an input, and the details it prints about that input to
        /// stderr are parsed.
        /// </summary>
        public string GetTotalTime(string inputFile)
        {
            string sPath = inputFile;
            if (!File.Exists(sPath))
            {
                return "";
            }
            try
            {
                string command = "";
                pt = new Process();
                pt.StartInfo.CreateNoWindow = true;
                pt.StartInfo.FileName = Application.StartupPath + "\\ffmpeg.exe";
                pt.StartInfo.WorkingDirectory = Application.StartupPath;
                pt.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pt.StartInfo.UseShellExecute = false;
                pt.StartInfo.RedirectStandardError = true;
                command = " -i \"" + inputFile;
                pt.StartInfo.Arguments = command;
                if (!pt.Start())
                {
                    pt.Close();
                    return "";
                }
                // All of stderr is read before waiting, so ffmpeg cannot block on a full pipe
                // while this thread waits for it to exit.
                string strMsgAll = pt.StandardError.ReadToEnd();
                pt.WaitForExit(TIME_OUT);
                if (!pt.HasExited)
                {
                    if (!pt.CloseMainWindow())
                    {
                        pt.Kill();
                        return "";
                    }
                }
                pt.Close();
                pt.Dispose();
                pt = null;
                return FindFileDuration(strMsgAll);
            }
            catch (System.Exception)
            {
                // pt is already null when FindFileDuration threw.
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
        /// Size in mebibytes with two decimals; for example, 5,242,880 bytes gives 5.00M.
        /// FileInfo.Length throws FileNotFoundException for a missing file.
        /// </summary>
        public string GetFileSize(string inputFile)
        {
            FileInfo inf = new FileInfo(inputFile);
            double size = (inf.Length / 1048576.00);
            return size.ToString("0.00") + "M";
        }
        #endregion
        #endregion
    }
}
