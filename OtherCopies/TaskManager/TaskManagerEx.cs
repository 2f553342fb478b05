/*
 * Shows a compact status strip in front of a hidden TaskPanel: it paints a task count, the current
 * job's progress and name, and a button that pops the panel up above the control. Each File...
 * method hands its job to the panel, which returns that job's ProcWithWord, and the control then
 * moves its single TaskProgress subscription onto that bar, so TMProgress mirrors one job at a
 * time. A 5-second timer cycles the subscription through the panel's rows, while the panel's
 * remove and complete events recount or decrement TaskCount. Drawing goes through
 * TaskManagerRenderer using rectangles laid out by SetUpTaskManager.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Security;
using Microsoft.Win32;
using TaskMannager.Properties;

namespace TaskManager
{
    #region TaskManagerButtonEx
    [Designer(typeof (TaskManagerControlDesigner))]
    public partial class TaskManagerEx : UserControl
	{
        #region TaskManager

        public struct TASKINFO
        {
            public string Path;
            public string Name;
            public string ErrorInfo;
            public int Type;
            public ErrorType ET;
        }

        public enum ErrorType { retry, contine };
        

        /// <summary>
        /// Sequence shared by every File... method: with no panel nothing happens. Otherwise the
        /// timer is started again, the panel runs the job, and TaskCount grows by one. The progress
        /// handler is detached from the previous bar before it is attached to the new one, so the
        /// old bar stops updating TMProgress and no bar feeds it twice.
        /// </summary>
        public void FileInstall(string filepath)
        {
            if (TP == null)
                return;
            StatusTimer.Start();

            // A null return still counts as a task, but leaves no bar subscribed.
            ProcWithWord p = TP.FileInstall(filepath);

            TaskCount++;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);

            CurrentProgress = p;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);

            // Progress restarts at 0 for the new job, and the label is the file-name part of the
            // path, so a path ending in a.txt shows a.txt.
            TMProgress = 0;

            CurrentTaskName = Path.GetFileName(filepath);

            this.Refresh();
        }


        /// <summary>
        /// Same sequence as FileInstall, using the panel's pull job; the label comes from the local
        /// path.
        /// </summary>
        public void FilePull(string localPath, string clientPath, TaskPanel.FileType ft)
        {
            if (TP == null)
                return;
            StatusTimer.Start();

            ProcWithWord p = TP.FilePull(localPath, clientPath, ft);

            TaskCount++;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);

            CurrentProgress = p;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);

            TMProgress = 0;

            CurrentTaskName = Path.GetFileName(localPath);

            this.Refresh();
        }


        /// <summary>
        /// Same sequence as FileInstall, using the panel's push job. A completed push of
        /// FileType.File is what raises TaskCompleteEvent, in TP_TaskCompleteEvent.
        /// </summary>
        public void FilePush(string localPath, string clientPath, TaskPanel.FileType ft)
        {
            if (TP == null)
                return;
            StatusTimer.Start();

            ProcWithWord p = TP.FilePush(localPath, clientPath, ft);

            TaskCount++;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);

            CurrentProgress = p;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);

            TMProgress = 0;

            CurrentTaskName = Path.GetFileName(localPath);

            this.Refresh();
        }

        /// <summary>
        /// Same sequence as FileInstall. The label comes from the source path sPath, and the
        /// resolutions are passed to the panel unchanged.
        /// </summary>
        public void FileConverter(string sPath,string dPath, int nXResolution,int nYResolution)
        {
            if (TP == null)
                return;
            StatusTimer.Start();

            ProcWithWord p = TP.FileConverter(sPath, dPath, nXResolution,nYResolution);

            TaskCount++;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);

            CurrentProgress = p;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);

            TMProgress = 0;

            CurrentTaskName = Path.GetFileName(sPath);

            this.Refresh();
        }


        /// <summary>
        /// Same sequence as FileInstall, using the panel's open job and labelled from the local
        /// path.
        /// </summary>
        public void FileOpen(string localPath, string clientPath, TaskPanel.FileType ft)
        {
            if (TP == null)
                return;
            StatusTimer.Start();

            ProcWithWord p = TP.FileOpen(localPath, clientPath, ft);

            TaskCount++;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);

            CurrentProgress = p;

            if (CurrentProgress != null)
                CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);

            TMProgress = 0;

            CurrentTaskName = Path.GetFileName(localPath);

            this.Refresh();
        }

        /// <summary>
        /// Returns the panel's own count, or 0 when there is no panel.
        /// </summary>
        public int GetUnfinishedTaskCount()
        {
            int temp = 0;
            if (TP != null)
                temp = TP.GetUnfinishedTaskCount();

            return temp;
        }

        /// <summary>
        /// Passed straight to the panel; ignored when there is no panel.
        /// </summary>
        public void SetSavePath(string path)
        {
            if (TP != null)
                TP.SetSavePath(path);
        }

		#endregion TaskManager

		/// <summary>
		/// User painting with double buffering, all done in WM_PAINT, plus a full redraw on resize,
		/// lets the renderer repaint the whole strip at once. The panel is created hidden, and its
		/// events are hooked before any job can start. The rotation timer runs from construction on
		/// a 5000 ms interval.
		/// </summary>
		public TaskManagerEx()
		{
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.ResizeRedraw,true);
			SetStyle(ControlStyles.Selectable,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            TP = new TaskPanel();
            TP.RemoveItemEvent += new TaskPanel.RemoveItemHandle(TP_RemoveItemEvent);
            TP.TaskCompleteEvent +=new TaskPanel.TaskCompleteHandle(TP_TaskCompleteEvent);
            TP.Hide();

            StatusTimer.Interval = 5000;
            StatusTimer.Tick +=new EventHandler(StatusTimerTick);
            StatusTimer.Start();
		}

        /// <summary>
        /// Every 5 seconds the display moves to the row after the current bar's row and wraps
        /// round: with 3 rows and the current row at index 2, (2 + 1) % 3 picks row 0. With no
        /// current bar it starts at row 0, and with an empty list nothing changes.
        /// </summary>
        private void StatusTimerTick(object sender, EventArgs e)
        {
            if(TP == null)
            return;
            ListViewEx lvi = TP.listViewEx;

            if(lvi.Items.Count == 0)
                return;

            int index = 0;

            if(CurrentProgress != null)
            {
                CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                index = (CurrentProgress.item.Index + 1) % lvi.Items.Count;
            }

            // Each row's Tag holds an OperateInfo. Its pWord becomes the bar that feeds
            // TMProgress, and its error kind, when not none, replaces the file name as the label.
            TaskPanel.OperateInfo oi = (TaskPanel.OperateInfo)lvi.Items[index].Tag;


            CurrentProgress = oi.pWord;

            if(CurrentProgress != null)
            {
                CurrentTaskName = Path.GetFileName(oi.localPath);
                // TMProgress is copied at once, so the display does not wait for the next progress
                // event.
                TMProgress = CurrentProgress.NowIndex;

                if(oi.et != TaskPanel.ExceptionType.none)
                    CurrentTaskName = oi.et.ToString();

                CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
            }

            Refresh();
        }

        private void TP_RemoveItemEvent(object sender, TaskPanel.OperateInfo oi)
        {
            ListView.ListViewItemCollection items = ((ListViewEx)sender).Items;

            // TaskCount is rebuilt from scratch. With exactly one row in the sender's list, the
            // display is cleared and the timer stopped; otherwise each row whose OperateInfo is
            // not finished counts once.
            TaskCount = 0;

            if(items.Count == 1)
            {
                TMProgress = 0;
                CurrentTaskName = string.Empty;

                StatusTimer.Stop();
            }
            else
            {
                foreach(ListViewItem i in items)
                {
                    TaskPanel.OperateInfo _oi = (TaskPanel.OperateInfo)i.Tag;

                    if(_oi.isFinished)
                        continue;

                    TaskCount ++;
                }

                if(CurrentProgress != null)
                    CurrentProgress.TaskProgress -= new EventHandler(CurrentProgress_TaskProgress);
                // The bar embedded in column 1 of the last row becomes the current one, and the
                // subscription moves to it as in FileInstall; the cast expects that embedded
                // control to be a ProcWithWord.
                CurrentProgress = (ProcWithWord)((ListViewEx)sender).GetEmbeddedControl(1,items.Count - 1,DockStyle.None);

                if(CurrentProgress != null)
                    CurrentProgress.TaskProgress += new EventHandler(CurrentProgress_TaskProgress);
            }
            
            Refresh();
        }

        private void TP_TaskCompleteEvent(object sender,TaskPanel.OperateInfo oi)
        {
            // Each completion takes one from TaskCount; if the count drops below 0 it is held at 0
            // and the label is cleared.
            TaskCount--;



            if(TaskCount < 0)
            {
                TaskCount = 0;

                CurrentTaskName = string.Empty;
            }

            // Only completed pushes of FileType.File reach TaskCompleteEvent subscribers, with the
            // client path as the argument; other kinds complete without notice.
            if(taskCompleteHandler != null && oi.ft == TaskPanel.FileType.File && oi.type == TaskPanel.OperateType.filePush)
                taskCompleteHandler(oi.clientPath);

            Refresh();
        }

        /// <summary>
        /// Progress and completions arrive on the jobs' threads: the repaint is passed to this
        /// control's thread (none once its window is gone).
        /// </summary>
        public override void Refresh()
        {
            if (!InvokeRequired)
                base.Refresh();
            else try { BeginInvoke(new MethodInvoker(Refresh)); }
            catch (InvalidOperationException) { }
        }

        private void CurrentProgress_TaskProgress(object sender,EventArgs e)
        {
            // Reads progress from the sender rather than CurrentProgress, so the value always
            // comes from the job that raised the event. Raised on the job's thread; Refresh
            // paints on this control's thread.
            TMProgress = ((ProcWithWord)sender).NowIndex;
            Refresh();
        }   

        #region TMButtonImage
        /// <summary>
        /// The image is stored in a static renderer field, so every TaskManagerEx shares it, and
        /// null is ignored. The button size follows whichever of the three button images was set
        /// last, and TMButtonRectangle picks it up only at the next SetUpTaskManager, for example
        /// after a resize.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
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
                {
                    return;
                }

                TaskManagerRenderer.TMButtonImage_Normal = value;

                TMButtonWidth = TaskManagerRenderer.TMButtonImage_Normal.Width;
                TMButtonHeight = TaskManagerRenderer.TMButtonImage_Normal.Height;

            }
        }
        /// <summary>
        /// Same rules as TMButtonImage_Normal, for the hover image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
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
                {
                    return;
                }

                TaskManagerRenderer.TMButtonImage_Over = value;

                TMButtonWidth = TaskManagerRenderer.TMButtonImage_Over.Width;
                TMButtonHeight = TaskManagerRenderer.TMButtonImage_Over.Height;

            }
        }
        /// <summary>
        /// Same rules as TMButtonImage_Normal, for the pressed image.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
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
                {
                    return;
                }

                TaskManagerRenderer.TMButtonImage_Down = value;

                TMButtonWidth = TaskManagerRenderer.TMButtonImage_Down.Width;
                TMButtonHeight = TaskManagerRenderer.TMButtonImage_Down.Height;

            }
        }
        /// <summary>
        /// Null is ignored, so this property cannot clear BackgroundImage.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Skin")]
        [Description("TMBackGroundImage")]
        public Image TMBackGroundImage
        {
            get
            {
                return BackgroundImage;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                BackgroundImage = value;
            }
        }
        #endregion

        #region TMProgressImage
        /// <summary>
        /// Shared static progress image; null is ignored, and the setter queues no repaint, so the
        /// image shows at the next paint.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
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
                {
                    return;
                }

                TaskManagerRenderer.TMProgressImage = value;
            }
        }
        #endregion

        #region Override Method Event
        /// <summary>
        /// Draws in a fixed order: count, then progress with the current label, then the button
        /// last, so the button lies over anything the progress drawing reaches.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
            e.Graphics.SmoothingMode = SmoothingMode.None;

            TaskManagerRenderer.DrawTMCount(e.Graphics,TMCountRectangle,TaskCount);

            TaskManagerRenderer.DrawTMProgress(e.Graphics,TMProgressRectangle,TMProgress,CurrentTaskName);

			TaskManagerRenderer.DrawTMButton(e.Graphics, 
										  TMButtonRectangle,
										  TMButtonState
										);



		}

		/// <summary>
		/// Only a left press inside the button rectangle acts: it shows the panel and holds the
		/// Pressed state until the mouse is released or leaves.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
            
			Focus();

			if (e.Button == MouseButtons.Left)
			{
				Point p = e.Location;

                if (TMButtonRectangle.Contains(p))
                {
                    //show TP next to TMButton

                    if (TP != null)
                    {
                        // Screen point of this control's top-left corner. The offset moves the
                        // panel up by its own height and left by the difference in widths, so its
                        // bottom-right meets this control's top-right; a 300-wide panel over this
                        // 191-wide control shifts 109 pixels left.
                        Point pt = Parent.PointToScreen(Location);

                        pt.Offset(-(TP.Width - Width), -TP.Height);

                        TP.Show();

                        TP.Location = pt;
                    }

                    TMButtonClicked = true;

                    TMButtonState = TaskManagerState.Pressed;

                    Refresh();
                    return;
                }
			}
		}

		/// <summary>
		/// Releases the Pressed look only if the press began on the button.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (e.Button == MouseButtons.Left)
			{
				if (TMButtonClicked == true)
				{
					

					TMButtonClicked = false;

					TMButtonState = TaskManagerState.Normal;

					Refresh();
				}

			

				
			}
		}

		/// <summary>
		/// Entering anywhere sets Active; the next move with no button held switches it to Hot or
		/// Normal.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			
			TMButtonState = TaskManagerState.Active;

			Refresh();
		}

		/// <summary>
		/// ResetTMStatus picks the state from the real cursor position and clears the pressed flag.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			ResetTMStatus();
		}

		/// <summary>
		/// Only hover moves are tracked, so dragging with a button held keeps the Pressed state.
		/// Every hover move repaints.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
                if (TMButtonRectangle.Contains(e.Location))
                {
                    TMButtonState = TaskManagerState.Hot;

                    Refresh();
                    return;
                }
                TMButtonState = TaskManagerState.Normal;

                Refresh();
			}
		}

        

		/// <summary>
		/// In the designer the control is forced to 191 by 31, the size the fixed layout in
		/// SetUpTaskManager fits; at run time the requested bounds pass through unchanged.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height,BoundsSpecified specified)
		{
            if (this.DesignMode)
            {
                width = 191;
                height = 31;
            }

            base.SetBoundsCore( x, y, width, height, specified );
            

            // Layout is recomputed here only in design mode; at run time OnSizeChanged does it.
            if (this.DesignMode)
            {
                SetUpTaskManager();
            }


		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			
			SetUpTaskManager();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			
			// Disabled while switched off; re-enabling returns to Normal whatever the cursor
			// position.
			if (Enabled == true)
			{
				
				TMButtonState = TaskManagerState.Normal;
			}
			else
			{
				
				TMButtonState = TaskManagerState.Disabled;
			}
			Refresh();
		}
		#endregion	
	
		#region private Methods
        private void SetUpTaskManager()
        {
            // Skipped between BeginUpdate and EndUpdate. Otherwise it uses fixed offsets from the
            // client origin: count at x 20, progress at x 34 and 133 wide (ending at 167), and the
            // button at x 170, sized by its image and 15 wide by default (ending at 185), inside
            // the 191 design width.
            if(inUpdate)
                return;
            TMCountRectangle = new Rectangle(
                this.ClientRectangle.X + 20,
                this.ClientRectangle.Y + 6,
                this.TMCountWidth,
                this.TMCountHeight
                );

            TMProgressRectangle = new Rectangle(
                ClientRectangle.X + 34,
                this.ClientRectangle.Y + 4,
                this.TMProgressWidth,
                this.TMProgressHeight
                );

            TMButtonRectangle = new Rectangle(
                ClientRectangle.X + 170,
                this.ClientRectangle.Y + 8,
                this.TMButtonWidth,
                this.TMButtonHeight
                );

            Refresh();
        }

		
		private void ResetTMStatus()
		{
           
			// Cursor.Position is in screen coordinates, so it is converted before the hit test.
			Point p = PointToClient(Cursor.Position);

            if (TMButtonRectangle.Contains(p))
            {
                TMButtonState = TaskManagerState.Hot;
            }
            else
            {
                TMButtonState = TaskManagerState.Normal;
            }

            TMButtonClicked = false;

			Refresh();
		}

		#endregion		
		
	}

	#endregion
}
