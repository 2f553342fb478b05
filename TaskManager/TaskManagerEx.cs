/*
 * A status-bar control that summarizes a TaskPanel of file tasks. It draws an unfinished-task
 * count, a progress bar with the current task's caption, and a button, and a left click pops the
 * panel up above the control. Each File* method hands the job to the panel, takes the returned
 * ProcWithWord as CurrentProgress and moves the TaskProgress subscription to it; that handler
 * copies NowIndex into TMProgress and repaints. A five-second timer rotates CurrentProgress
 * through the panel's rows, and the panel's remove and complete events recount tasks and forward
 * qualifying completions. Drawing goes to TaskManagerRenderer in rectangles laid out by
 * SetUpTaskManager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using GarviLin;
using System.IO;

namespace TaskManager
{
    [Designer(typeof(TaskManagerControlDesigner))]
    public partial class TaskManagerEx : UserControl
    {
        /// <summary>
        /// WM_SETREDRAW: a false wParam stops the window from redrawing until true is sent again.
        /// </summary>
        private const int SETREDRAW = 11;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr wnd, int msg, bool param, int lparam);

        /// <summary>
        /// Plain carrier for a task's path, name, error text, type and error kind.
        /// </summary>
        public struct TASKINFO
        {
            public string Path;
            public string Name;
            public string ErrorInfo;
            public int Type;
            public ErrorType ET;
        }

        #region 声明回调
        /// <summary>
        /// Signature of TaskCompleteEvent; receives the finished task's OperateInfo.
        /// </summary>
        public delegate void TaskCompleteHandle(OperateInfo oi);
        #endregion

        /// <summary>
        /// True between BeginUpdate and EndUpdate; SetUpTaskManager returns early while it is set.
        /// </summary>
        private bool inUpdate = false;

        /// <summary>
        /// Chosen by the mouse and Enabled handlers and passed to DrawTMButton.
        /// </summary>
        private TaskManagerState TMButtonState;
        /// <summary>
        /// Set on a left press so that only a release following that press resets the button to
        /// Normal.
        /// </summary>
        private bool TMButtonClicked = false;
        private System.Drawing.Rectangle TMButtonRectangle;
        private System.Drawing.Rectangle TMCountRectangle;
        private System.Drawing.Rectangle TMProgressRectangle;

        /// <summary>
        /// Starting size; each skin button image setter replaces it with that image's size.
        /// </summary>
        private int TMButtonWidth = 15;
        private int TMButtonHeight = 15;
        /// <summary>
        /// Neither is changed in this class, so the count rectangle gets a position and zero size.
        /// </summary>
        private int TMCountWidth=0;
        private int TMCountHeight=0;
        

        public List<string> DownLoadIdList;

        /// <summary>
        /// Progress area of 133x23 placed at x 34, so it ends at 167, before the button at 170.
        /// </summary>
        private int TMProgressWidth = 133;
        private int TMProgressHeight = 23;
        private int TMProgress = 0;
        private int TKcountPosition=0;

        public TaskPanel TP = null;

        private System.Windows.Forms.Timer StatusTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Static, so every TaskManagerEx instance shares and overwrites the same count.
        /// </summary>
        private static int TaskCount = 0;
        /// <summary>
        /// The ProcWithWord whose TaskProgress this control listens to. The swaps below remove the
        /// handler from the old value before adding it to the new one.
        /// </summary>
        public ProcWithWord CurrentProgress = null;
        /// <summary>
        /// Caption drawn in the progress bar: a file name, an error kind name, the new-task text or
        /// empty.
        /// </summary>
        private string CurrentTaskName = string.Empty;

        public TaskManagerEx()
        {
            this.SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.Selectable
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer
                | ControlStyles.OptimizedDoubleBuffer, true);

            // The panel exists for the control's lifetime but stays hidden until a left click in
            // OnMouseDown shows it.
            this.TP = new TaskPanel();
            TP.RemoveItemEvent += new TaskPanel.RemoveItemHandle(TP_RemoveItemEvent);
            TP.TaskCompleteEvent += new TaskPanel.TaskCompleteHandle(TP_TaskCompleteEvent);
            TP.Hide();

            // Rotates every 5000 ms. Starting now is harmless, since each tick does nothing while
            // CurrentProgress is null.
            StatusTimer.Interval = 5000;
            StatusTimer.Tick += new EventHandler(StatusTimerTick);
            StatusTimer.Start();
        }

        /// <summary>
        /// Moves the display to the next row. For example, with 3 rows and the current one at index
        /// 2 with TaskProgressSum() &gt; 0, newIndex is (2+1)%3 = 0. When the sum is 0, newIndex
        /// stays 0 and the first row is shown.
        /// </summary>
        void StatusTimerTick(object sender, EventArgs e)
        {
            ListViewEx listView = null;
            int newIndex = 0;
            if (TP != null && this.CurrentProgress != null)
            {
                listView = this.TP.listViewEx;
                int itemCount = listView.Items.Count;
                // ListViewItem.Index is -1 once the item has left its ListView, and the tick then
                // skips.
                int curIndex = this.CurrentProgress.item.Index;
                if (itemCount > 0 && curIndex >= 0)
                {     
                    if(this.CurrentProgress!=null && CurrentProgress.TaskProgressSum()>0)
                        
                    {
                        CurrentProgress.TaskProgress-=new EventHandler(CurrentProgress_TaskProgress);
                        newIndex = (curIndex + 1) % itemCount;
                    }
                    // Every row's Tag must be an OperateInfo, or this cast throws.
                    OperateInfo oi=(OperateInfo)listView.Items[newIndex].Tag;

                    // If the row has no pWord, CurrentProgress becomes null and later ticks do
                    // nothing until a File* call or a removal sets it again.
                    this.CurrentProgress=oi.pWord;
  
                    if (this.CurrentProgress != null)
                    {
                        CurrentTaskName = System.IO.Path.GetFileName(oi.localPath);
                        TMProgress = this.CurrentProgress.NowIndex;
                        // A task in an error state shows the error kind's name instead of its file
                        // name.
                        if (oi.et != ErrorType.normal)
                        {
                            CurrentTaskName = oi.et.ToString();
                        }
                        // The row may hold the handler already (the first row, shown again while nothing is subscribed): once only.
                        this.CurrentProgress.TaskProgress-=new EventHandler(CurrentProgress_TaskProgress);
                        this.CurrentProgress.TaskProgress+=new EventHandler(CurrentProgress_TaskProgress);
                    }
              
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// The sender must be the panel's ListViewEx. An empty list resets everything shown and
        /// stops the timer. Otherwise the control recounts and follows the ProcWithWord embedded in
        /// column 1 of the last row; with 4 rows left, that is row 3.
        /// </summary>
        void TP_RemoveItemEvent( object sender, OperateInfo oi )
        {
            ListView.ListViewItemCollection items = ((ListViewEx)sender).Items;
            if (items.Count == 0)
            {
                TMProgress = 0;
                TaskCount = 0;
                CurrentTaskName = string.Empty;
                // Restarted by the next File* call.
                StatusTimer.Stop();
                if (CurrentProgress != null && CurrentProgress.TaskProgressSum() > 0)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
            }
            else
            {
                TaskCount = GetUnfinishedTaskCount();
           
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
                // The cast throws if that cell holds a control other than a ProcWithWord; a null
                // result leaves nothing subscribed.
                CurrentProgress = (ProcWithWord)((ListViewEx)sender).GetEmbeddedControl(1, items.Count - 1, DockStyle.None);
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                }
                
            }
            Refresh();
        }

        public event TaskCompleteHandle TaskCompleteEvent;

        /// <summary>
        /// Recounts on every completion and empties the caption once none remain. A completion is
        /// forwarded only for the six listed file types combined with filePush, FilePullPackageEx
        /// or FilePushdisc. For example, an Ebook filePush is forwarded, while any other operation
        /// type is not.
        /// </summary>
        void TP_TaskCompleteEvent( object sender, OperateInfo oi )
        {


            TaskCount = GetUnfinishedTaskCount();
            if(TaskCount==0)
                CurrentTaskName = string.Empty;
            if (TaskCompleteEvent != null) //推送完成
            {
                if (oi.ft == FileType.Audio || oi.ft == FileType.Video || oi.ft == FileType.Software ||
                    oi.ft == FileType.Toum || oi.ft == FileType.Ebook || oi.ft == FileType.File)
                {
                    if (oi.type == OperateType.filePush ||
                        oi.type == OperateType.FilePullPackageEx ||
                        oi.type == OperateType.FilePushdisc)
                    {
                        TaskCompleteEvent(oi);
                    }
                }
            }
            Refresh();
        }

        /// <summary>
        /// Progress and completions arrive on the transfers' threads, and under Mono a control that another
        /// thread invalidates breaks its own painting (GDI+ error in its double buffer): the repaint is
        /// passed to the control's thread. A control whose window is gone is not repainted.
        /// </summary>
        public override void Refresh()
        {
            // When BeginInvoke runs this override again on the UI thread, InvokeRequired is false
            // and the base repaint happens there.
            if (!InvokeRequired)
                base.Refresh();
            else try { BeginInvoke(new MethodInvoker(Refresh)); }
            catch (InvalidOperationException) { }
        }

        void CurrentProgress_TaskProgress( object sender, EventArgs e )
        {
            // Raised on the transfer's thread; the repaint goes to this control's thread (Refresh).
            ProcWithWord p=(ProcWithWord)sender;
            // A ProcWithWord that is still subscribed but is no longer current only causes a
            // repaint; its progress is not shown.
            if (p == CurrentProgress)
            {
                TMProgress = p.NowIndex;
            }
            this.Refresh();
        }

        #region 属性
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Skin")]
        [Description("TMButtonImage")]
        public Image TMButtonImage_Normal
        {
            get
            {
                return TaskManagerRenderer.TMButtonImage_Normal;
            }

            set
            {
                if (value == null)
                    return;

                // Stored in a static renderer field, so every instance draws the new image. A null
                // value is ignored. The new size reaches TMButtonRectangle only on the next
                // SetUpTaskManager.
                TaskManagerRenderer.TMButtonImage_Normal = value;
                this.TMButtonWidth = TaskManagerRenderer.TMButtonImage_Normal.Width;
                this.TMButtonHeight = TaskManagerRenderer.TMButtonImage_Normal.Height;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Skin")]
        [Description("TMButtonImage")]
        public Image TMButtonImage_Over
        {
            get
            {
                return TaskManagerRenderer.TMButtonImage_Over;
            }

            set
            {
                if (value == null)
                    return;

                // Whichever of the three button images was set last decides the button size.
                TaskManagerRenderer.TMButtonImage_Over = value;
                this.TMButtonWidth = TaskManagerRenderer.TMButtonImage_Over.Width;
                this.TMButtonHeight = TaskManagerRenderer.TMButtonImage_Over.Height;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Skin")]
        [Description("TMButtonImage")]
        public Image TMButtonImage_Down
        {
            get
            {
                return TaskManagerRenderer.TMButtonImage_Down;
            }

            set
            {
                if (value == null)
                    return;

                // Same sizing as the other two button images; a null value is ignored.
                TaskManagerRenderer.TMButtonImage_Down = value;
                this.TMButtonWidth = TaskManagerRenderer.TMButtonImage_Down.Width;
                this.TMButtonHeight = TaskManagerRenderer.TMButtonImage_Down.Height;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Skin")]
        [Description("TMBackGroundImage")]
        public Image TMBackGroundImage
        {
            get
            {
                return this.BackgroundImage;
            }

            set
            {
                if (value == null)
                    return;

                // A null value is ignored, so this property cannot clear the background.
                this.BackgroundImage = value;
            }
        } 


        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Browsable(true)]
        [Category("Skin")]
        [Description("TMProgressImage")]
        public Image TMProgressImage
        {
            get
            {
                return TaskManagerRenderer.TMProgressImage;
            }

            set
            {
                if (value == null)
                    return;

                // Static renderer field, shared by every instance; a null value is ignored.
                TaskManagerRenderer.TMProgressImage = value;
            }
        }
        #endregion

        #region 方法
        public void BeginUpdate()
        {
            // Reading Handle creates the window handle if it does not exist yet.
            SendMessage(this.Handle, SETREDRAW, false, 0);
            inUpdate = true;
        }

        public void EndUpdate()
        {
            // Refresh repaints without rerunning SetUpTaskManager, so a resize skipped during the
            // update keeps the old rectangles until the next size change.
            SendMessage(this.Handle, SETREDRAW, true, 0);
            inUpdate = false;
            this.Refresh();
        }

        /// <summary>
        /// Unlike the other File* methods, any exception from the panel is swallowed. A null result
        /// still replaces CurrentProgress with null, while the caption and count keep their old
        /// values.
        /// </summary>
        public void FileDownload(OperateInfo oi)
        {
            if (TP!= null)
            {
                StatusTimer.Start();
                try
                {
                    ProcWithWord p = TP.FileDownload(oi);
                    if (p != null)
                    {
                        // Fixed new-task caption shown until the timer or progress changes it.
                        CurrentTaskName = "新任务已加入";
                        TMProgress = 0;
                        TaskCount = GetUnfinishedTaskCount();
                    }
                    if (CurrentProgress != null)
                    {
                        CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                    }
                    CurrentProgress = p;
                    if (CurrentProgress != null)
                    {
                        CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                    }
                    this.Refresh();
                }
                catch { }
            }
        }
        /// <summary>
        /// 安装包
        /// </summary>
        /// <param name="filepath"></param>
        public void FileInstall(string filepath)
        {
            if (TP != null)
            {
                StatusTimer.Start();
               
                // If the panel returns null, CurrentProgress, the caption and the count are all
                // left unchanged.
                ProcWithWord p = TP.FileInstall(filepath);
                if (p != null)
                {
                    if (CurrentProgress != null)
                    {
                        CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                    }
                    CurrentProgress = p;
                    if (CurrentProgress != null)
                    {
                        CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                    }
                    TMProgress = 0;
                    CurrentTaskName = "新任务已加入";
                    TaskCount = GetUnfinishedTaskCount();
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// The pattern FilePulldisc, FilePush, FilePushdisc, FilePushEbook, FileConverter and
        /// FileOpen also follow: the old subscription moves to the returned object, which may be
        /// null. The progress, caption and count are reset even when it is null.
        /// </summary>
        public void FilePull(string localPath, string clientPath, FileType ft)
        {
            if (TP != null)
            {
                StatusTimer.Start();
                //获得返回值 为当前处理对象                
                ProcWithWord p = TP.FilePull(localPath, clientPath, ft);
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
                this.CurrentProgress = p;
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                }
                TMProgress = 0;
                CurrentTaskName = "新任务已加入";
                TaskCount = GetUnfinishedTaskCount();
         
                
                this.Refresh();
            }
        }
        /// <summary>
        /// Same flow as FilePull, with the panel's FilePulldisc.
        /// </summary>
        public void FilePulldisc(string localPath, string clientPath, FileType ft)
        {
            if (TP != null)
            {
                StatusTimer.Start();
                //获得返回值 为当前处理对象                
                ProcWithWord p = TP.FilePulldisc(localPath, clientPath, ft);
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
                this.CurrentProgress = p;
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                }
                TMProgress = 0;
                CurrentTaskName = "新任务已加入";
                TaskCount = GetUnfinishedTaskCount();
                
                this.Refresh();
            }
        }

        /// <summary>
        /// Same flow as FilePull, with the panel's FilePush.
        /// </summary>
        public void FilePush(string localPath, string clientPath, FileType ft)
        {
            if (TP != null)
            {
                StatusTimer.Start();
                //获得返回值 为当前处理对象                
                ProcWithWord p = TP.FilePush(localPath, clientPath, ft);
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
                this.CurrentProgress = p;
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                }
                TMProgress = 0;
                CurrentTaskName = "新任务已加入";
                TaskCount = GetUnfinishedTaskCount();
                this.Refresh();
            }
        }

        /// <summary>
        /// Same flow as FilePull, with the panel's FilePushdisc.
        /// </summary>
        public void FilePushdisc(string localPath, string clientPath, FileType ft)
        {
            if (TP != null)
            {
                StatusTimer.Start();
                //获得返回值 为当前处理对象                
                ProcWithWord p = TP.FilePushdisc(localPath, clientPath, ft);
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
                this.CurrentProgress = p;
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                }
                TMProgress = 0;
                CurrentTaskName = "新任务已加入";
                TaskCount = GetUnfinishedTaskCount();
                this.Refresh();
            }
        }

        /// <summary>
        /// Same flow as FilePull, with the panel's FilePushEbook.
        /// </summary>
        public void FilePushEbook(string localPath, string clientPath, FileType ft)
        {
            if (TP != null)
            {
                StatusTimer.Start();
                //获得返回值 为当前处理对象                
                ProcWithWord p = TP.FilePushEbook(localPath, clientPath, ft);
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
                this.CurrentProgress = p;
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                }
                TMProgress = 0;
                CurrentTaskName = "新任务已加入";
                TaskCount = GetUnfinishedTaskCount();
                this.Refresh();
            }
        }
       
     
        /// <summary>
        /// The resolutions are passed unchanged to the panel's FileConverter.
        /// </summary>
        public void FileConverter(string sPath, string dPath, int nXResolution, int nYResolution)
        {
            if (TP != null)
            {
                StatusTimer.Start();
              
                ProcWithWord p = TP.FileConverter(sPath, dPath, nXResolution, nYResolution);
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
                this.CurrentProgress = p;
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                }
                TMProgress = 0;
                CurrentTaskName = "新任务已加入";
                TaskCount = GetUnfinishedTaskCount();
                this.Refresh();
            }
        }

        /// <summary>
        /// Same flow as FilePull, with the panel's FileOpen.
        /// </summary>
        public void FileOpen(string localPath, string clientPath,FileType ft)
        {
            if (TP != null)
            {
                StatusTimer.Start();
           
                ProcWithWord p = TP.FileOpen(localPath, clientPath,ft);
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                }
                this.CurrentProgress = p;
                if (CurrentProgress != null)
                {
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
                }
                TMProgress = 0;
                CurrentTaskName = "新任务已加入";
                TaskCount = GetUnfinishedTaskCount();
                this.Refresh();
            }
        }

        /// <summary>
        /// Returns 0 when there is no panel.
        /// </summary>
        public int GetUnfinishedTaskCount()
        {
            int count=0;
            if (TP != null)
            {
                count = TP.GetUnfinishedTaskCount();
            }
            return count;
        }

        public void SetSavePath(string path)
        {
            if (TP != null)
            {
                TP.SetSavePath(path);
            }
        }

        #endregion

        #region 重写事件
        /// <summary>
        /// Parts are drawn in this order, so a later part covers an earlier one where their
        /// rectangles meet. The background is left to the base class's background painting.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.None;
            // Under Mono, painting the parent behind the transparent BackColor leaves the visible
            // clip bounds moved by Location, and the renderer skips what lies outside them;
            // setting the (identity) transform again puts them back.
            e.Graphics.ResetTransform();

            TaskManagerRenderer.DrawTMCount(e.Graphics, this.TMCountRectangle, TaskCount);

            TaskManagerRenderer.DrawTMProgress(e.Graphics, this.TMProgressRectangle, this.TMProgress, CurrentTaskName);

            TaskManagerRenderer.DrawTMButton(e.Graphics, this.TMButtonRectangle, this.TMButtonState);
        }

        /// <summary>
        /// Any left press inside the control opens the panel, not only a press on the button.
        /// Parent must be non-null.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);

            Focus();

            if (e.Button == MouseButtons.Left)
            {
                Point mousePoint = e.Location;

                if (TP != null)
                {
                    Point p = this.Parent.PointToScreen(this.Location);
                    // Centers the panel horizontally and puts its bottom edge at the control's
                    // top. For example, with a 300-wide panel over a 191-wide control, x moves by
                    // -(109/2) = -54.
                    p.Offset(-(TP.Width-this.Width)/2 , -TP.Height);
                    TP.Show();
                    TP.Location = p;
                }

                TMButtonClicked = true;
                TMButtonState = TaskManagerState.Pressed;
                this.Refresh();
            }
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Resets only a press that this control saw go down.
            if (e.Button == MouseButtons.Left && TMButtonClicked)
            {
                TMButtonClicked = false;
                TMButtonState = TaskManagerState.Normal;
                this.Refresh();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // Active lasts until the next mouse move, which sets Hot or Normal.
            this.TMButtonState = TaskManagerState.Active;
            this.Refresh();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ResetTMStatus();
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // Runs only while no button is held, so the Pressed state survives a drag.
            if (e.Button == MouseButtons.None)
            {
                if (this.TMButtonRectangle.Contains(e.Location))
                {
                    this.TMButtonState = TaskManagerState.Hot;
                    this.Refresh();
                    return;
                }

                this.TMButtonState = TaskManagerState.Normal;
                this.Refresh();
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (this.DesignMode)
            {
                // In the designer the size is fixed to 191x31, enough for the button ending at x
                // 185.
                width = 191;
                height = 31;
            }

            base.SetBoundsCore(x, y, width, height, specified);

            if (this.DesignMode)
                SetUpTaskManager();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetUpTaskManager();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            if (this.Enabled)
            {
                this.TMButtonState = TaskManagerState.Normal;
               
            }
            else
            {
                this.TMButtonState = TaskManagerState.Disabled;
            
            }

            this.Refresh();
        }
        #endregion

        #region 私有成员
        /// <summary>
        /// Lays out parts at fixed offsets from the client origin. At (0,0): count at (20,6),
        /// progress (34,4) 133x23, button (170,8) 15x15. The tallest part ends at y 27, inside a
        /// height of 31.
        /// </summary>
        private void SetUpTaskManager()
        {
            if (this.inUpdate)
                return;


            this.TMCountRectangle = new Rectangle(
                this.ClientRectangle.X + 20,
                this.ClientRectangle.Y + 6,
                this.TMCountWidth,
                this.TMCountHeight);
            this.TMProgressRectangle = new Rectangle(
                this.ClientRectangle.X + 34,
                this.ClientRectangle.Y + 4,
                this.TMProgressWidth,
                this.TMProgressHeight);
            this.TMButtonRectangle = new Rectangle(
                this.ClientRectangle.X + 170,
                this.ClientRectangle.Y + 8,
                this.TMButtonWidth,
                this.TMButtonHeight);

            this.Refresh();
        }

        private void ResetTMStatus()
        {
            // The cursor may still read as inside when the leave event arrives, and then the
            // button shows Hot rather than Normal.
            Point p = this.PointToClient(Cursor.Position);

            if (this.TMButtonRectangle.Contains(p))
                TMButtonState = TaskManagerState.Hot;
            else
                TMButtonState = TaskManagerState.Normal;

            TMButtonClicked = false;
            this.Refresh();
        }

        #endregion
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TaskManagerEx
            // 
            this.Name = "TaskManagerEx";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
