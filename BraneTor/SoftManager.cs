/*
 * Shows the connected phone's installed apps under a search bar. The list is read on a background
 * thread the first time the page becomes visible while a phone is connected. The search button
 * passes the typed text to the list's SearchSoft. A row's delete button uninstalls that app and
 * then reads the whole list again on a new thread.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using GarviLin;

namespace BraneTor
{
    /// <summary>
    /// 软件管理：手机上已安装的软件列表，上方是搜索框
    /// </summary>
    public class SoftManager : GarviLin.OpaqueForm
    {
        private SoftListControl softListControl1;
        private PanelEx Pan_Top;
        private SearchBox searchBox;
        private Thread threadGetSoft;
        private bool loaded;

        public SoftManager()
        {
            this.softListControl1 = new SoftListControl();
            this.Pan_Top = new PanelEx();
            this.searchBox = new SearchBox();
            this.SuspendLayout();
            this.softListControl1.Dock = DockStyle.Fill;
            this.softListControl1.Name = "softListControl1";
            this.softListControl1.ShowSystemSoft = false;
            this.softListControl1.DefaultIco = new Bitmap(45, 45);
            //行上的删除按钮：卸载该软件
            this.softListControl1.listViewPr1.ShowDeleteImage = true;
            // TbClick receives the clicked row as its sender, which softListControl1_TbClick
            // relies on.
            this.softListControl1.TbClick = new EventHandler(this.softListControl1_TbClick);
            // 
            // Pan_Top
            // 
            this.Pan_Top.BackColor = Color.White;
            this.Pan_Top.Dock = DockStyle.Top;
            this.Pan_Top.Size = new Size(931, 37);
            this.Pan_Top.Controls.Add(this.searchBox);
            // 
            // searchBox
            // 
            this.searchBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.searchBox.BackColor = Color.Transparent;
            this.searchBox.BackgroundImageLayout = ImageLayout.None;
            this.searchBox.Location = new Point(724, 5);
            this.searchBox.Name = "searchBox";
            this.searchBox.Size = new Size(187, 27);
            this.searchBox.Ico = new Bitmap(Application.StartupPath + @"/images/button/button_seach.png");
            this.searchBox.CancelIco = StaticImageTools.SearchClear;
            this.searchBox.BackgroundImage = StaticImageTools.SearchboxBackgroundImage;
            this.searchBox.AddSearchButClick(new EventHandler(this.searchBox_Click));
            // 
            // SoftManager
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(931, 504);
            this.Controls.Add(this.softListControl1);
            // Added last, Pan_Top is docked before the list, so it takes the top 37 pixels and the
            // list fills the rest.
            this.Controls.Add(this.Pan_Top);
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
            // loaded is set only when a load starts, so a page first shown with no phone connected
            // still loads on a later show once one is.
            if (Visible && !loaded && AdbHelper.iffindClient)
            {
                loaded = true;
                GetSoft();
            }
        }

        private void GetSoft()
        {
            // StartGetSoftInfo runs off the UI thread, and each call starts a fresh thread.
            threadGetSoft = new Thread(softListControl1.StartGetSoftInfo);
            threadGetSoft.IsBackground = true;
            threadGetSoft.Start();
        }

        private void searchBox_Click(object sender, EventArgs e)
        {
            softListControl1.SearchSoft(searchBox.SearchText);
        }

        /// <summary>
        /// 卸载该行的软件（第4列是包名），然后重新读取列表
        /// </summary>
        private void softListControl1_TbClick(object sender, EventArgs e)
        {
            // The package name sits in the fourth column, index 3; the list is reloaded only after
            // Uninstall returns.
            AdbHelper.Uninstall(((ListViewItem)sender).SubItems[3].Text);
            GetSoft();
        }
    }
}
