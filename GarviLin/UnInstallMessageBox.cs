using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AdbTools;

namespace GarviLin
{
    /// <summary>
    /// The confirm-delete box a page shows over its darkened layer mo. On OK it deletes every
    /// FilePath item on the phone (through the phone helper) or on the card mounted as a disk,
    /// marks each deleted item Succses and sets HaveDone. Either way it hides and raises
    /// RefreshEvent, whose handler reads the results and empties FilePath.
    /// </summary>
    public class UnInstallMessageBox : UserControl
    {
        public MyOpaqueLayer mo;
        public List<DeleteItem> FilePath = new List<DeleteItem>();
        public bool HaveDone;
        public event EventHandler RefreshEvent;
        private DeleteType dt = DeleteType.DeleteFile;
        private Label Lab_Title;
        private Label Lab_Message;
        private TitileButton Tb_Ok;
        private TitileButton Tb_Cancel;

        public UnInstallMessageBox()
        {
            Size = new Size(440, 200);
            Lab_Title = new Label();
            Lab_Title.Location = new Point(10, 8);
            Lab_Title.AutoSize = true;
            Lab_Title.Font = new Font("Microsoft YaHei", 9F, FontStyle.Bold);
            Lab_Title.Text = "删除";
            Lab_Message = new Label();
            Lab_Message.AutoSize = true;
            Lab_Message.Location = new Point(40, 70);
            Lab_Message.Font = new Font("Microsoft YaHei", 9F);
            Tb_Ok = NewButton("确定");
            Tb_Cancel = NewButton("取消");
            Tb_Ok.Location = new Point(Width - 2 * (Tb_Ok.Width + 10), Height - Tb_Ok.Height - 10);
            Tb_Cancel.Location = new Point(Width - Tb_Cancel.Width - 10, Height - Tb_Cancel.Height - 10);
            Tb_Ok.Click += new EventHandler(Tb_Ok_Click);
            Tb_Cancel.Click += new EventHandler(Tb_Cancel_Click);
            Controls.Add(Lab_Title);
            Controls.Add(Lab_Message);
            Controls.Add(Tb_Ok);
            Controls.Add(Tb_Cancel);
        }

        private TitileButton NewButton(string text)
        {
            TitileButton tb = new TitileButton();
            tb.UpdateImage(StaticImageTools.AutoButtonImage, 25);
            tb.DrawText = text;
            tb.ForeColor = Color.White;
            tb.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            return tb;
        }

        public DeleteType Dt
        {
            get { return dt; }
            set { dt = value; }
        }

        /// <summary>
        /// Darkens the page behind and shows the question; returns at once.
        /// </summary>
        public void ShowDialog()
        {
            string what = dt == DeleteType.Uninstall ? "卸载选中的 {0} 个软件" : dt == DeleteType.DeleteEbook ? "删除选中的 {0} 本电子书" : "删除选中的 {0} 个文件";
            Lab_Message.Text = "确定要" + string.Format(what, FilePath.Count) + "吗？";
            HaveDone = false;
            mo.GetNewBackImage(true);
            mo.Show();
            mo.BringToFront();
            Show();
            BringToFront();
        }

        private void Tb_Ok_Click(object sender, EventArgs e)
        {
            foreach (DeleteItem di in FilePath)
            {
                di.Succses = Delete(di.Filepath);
                if (di.Succses && !string.IsNullOrEmpty(di.FileEbookImagepath))
                {
                    Delete(di.FileEbookImagepath);
                }
            }
            HaveDone = true;
            Close();
        }

        private void Tb_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Close()
        {
            mo.Hide();
            Hide();
            if (RefreshEvent != null)
            {
                RefreshEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A card mounted as a disk is reached by its path; otherwise the phone helper deletes.
        /// </summary>
        private bool Delete(string path)
        {
            if (AdbHelper.selectedadc != null && AdbHelper.selectedadc.clientSDCardState == SDCardState.disk)
            {
                try
                {
                    File.Delete(path);
                }
                catch
                {
                }
                return !File.Exists(path);
            }
            string cmd = "DeleteFile:" + path;
            AdbHelper.Connect(AdbHelper.hostName, ref cmd, 2000);
            return cmd == "删除成功";
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            e.Graphics.FillRectangle(Brushes.White, ClientRectangle);
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
        }
    }
}
