using System;
using System.Drawing;
using System.Windows.Forms;

namespace TaskManager
{
    partial class TaskManagerEx
    {

        private const int SETREDRAW = 11;

        #region Task Manager parameters and methods

        public ProcWithWord CurrentProgress;

        public delegate void TaskCompleteHandle(string savepath);
        private TaskCompleteHandle taskCompleteHandler;

        private bool inUpdate;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr wnd, int msg, bool param, int lparam);
        private int TMButtonWidth = 15;
        private int TMButtonHeight = 15;
        private TaskManagerState TMButtonState;
        private bool TMButtonClicked;
        private Rectangle TMButtonRectangle;
        private Rectangle TMCountRectangle;
        private int TMCountWidth;
        private int TMCountHeight;
        private int TMProgressWidth = 133;
        private int TMProgressHeight = 23;
        private Rectangle TMProgressRectangle;

        private int TMProgress;

        private int TKcountPosition;

        private Timer StatusTimer = new Timer();

        private TaskPanel TP;

        private int TaskCount;
        private string CurrentTaskName = string.Empty;


        public event TaskCompleteHandle TaskCompleteEvent
        {
            add
            {
                taskCompleteHandler += value;
            }
            remove
            {
                taskCompleteHandler -= value;
            }
        }


        public void BeginUpdate()
        {
            SendMessage(this.Handle, SETREDRAW, false, 0);
            inUpdate = true;
        }

        public void EndUpdate()
        {
            SendMessage(this.Handle, SETREDRAW, true, 0);
            inUpdate = false;
            Refresh();
        }


        #endregion
    }
}
