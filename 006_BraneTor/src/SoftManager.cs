using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using GarviLin;

namespace BraneTor
{
    /// <summary>
    /// 软件管理：手机上已安装的软件列表
    /// </summary>
    public class SoftManager : GarviLin.OpaqueForm
    {
        private SoftListControl softListControl1;
        private bool loaded;

        public SoftManager()
        {
            this.softListControl1 = new SoftListControl();
            this.SuspendLayout();
            this.softListControl1.Dock = DockStyle.Fill;
            this.softListControl1.Name = "softListControl1";
            this.softListControl1.ShowSystemSoft = false;
            this.softListControl1.DefaultIco = new Bitmap(45, 45);
            this.BackColor = Color.White;
            this.ClientSize = new Size(931, 504);
            this.Controls.Add(this.softListControl1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SoftManager";
            this.ShowInTaskbar = false;
            this.Text = "SoftManager";
            this.VisibleChanged += new EventHandler(this.SoftManager_VisibleChanged);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 第一次显示且已连接手机时读取软件列表
        /// </summary>
        private void SoftManager_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && !loaded && AdbHelper.iffindClient)
            {
                loaded = true;
                Thread th = new Thread(softListControl1.StarGetSoftInfo);
                th.IsBackground = true;
                th.Start();
            }
        }
    }
}
