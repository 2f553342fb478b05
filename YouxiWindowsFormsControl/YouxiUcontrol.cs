/*
 * Shows a game's name, logo and caption above a vertical list of Ucquanxian permission rows built
 * from a DataTable. SetQuanxianList removes any rows from an earlier call, creates one row per
 * table row from columns 0 (warning flag), 1 (name) and 2 (description), and sizes this control to
 * fit them. Each row's link is also wired to this control's own click handler, which restacks
 * every row by its current height after one expands or collapses. The row list is the state the
 * two methods share.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Data;
using System;
using GarviLin;

namespace YouxiWindowsFormsControl
{
    /// <summary>
    /// 游戏用户控件类
    /// </summary>
    public partial class YouxiUcontrol : UserControl
    {
        private Ucquanxian hducquanxian;

        /// <summary>
        /// Holds the rows currently shown, in top-to-bottom order, which the click handler relies
        /// on when stacking them.
        /// </summary>
        public List<Ucquanxian> ShowSystemQuanxinItem = new List<Ucquanxian>();

        /// <summary>
        /// 游戏用户控件
        /// </summary>
        public YouxiUcontrol()
        {
            InitializeComponent();
            SetStyle(
             ControlStyles.UserPaint |                    //控件由自身完成绘制，而不是操作系统来完成。 
             ControlStyles.ResizeRedraw |                 //在调整控件大小时重绘控件。 
             ControlStyles.Selectable |                   //控件能够接收焦点。 
             ControlStyles.AllPaintingInWmPaint |         //控件忽略 WM_ERASEBKGND 窗口消息以减少闪烁。要使此样式起作用，应将 UserPaint 位设置为 true。 
             ControlStyles.DoubleBuffer |                 //在缓冲区上执行绘制，然后将结果输出到屏幕。 
             ControlStyles.OptimizedDoubleBuffer, true);  //选中后会使控件使用优化代码进行双缓冲（默认状态）。 
        }

        private void YouxiUcontrol_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 设置游戏名称和LOGO
        /// </summary>
        /// <param name="youxiName"></param>
        /// <param name="bmpYouxi"></param>
        public void SetYouxi(string youxiName, Bitmap bmpYouxi)
        {
            lbyouxiname.Text = youxiName;
            picyouxi.Image = bmpYouxi;

            lbyouxibeizhu.Text = "此应用程序使用以下权限：";
        }

        /// <summary>
        /// 设置权限列表
        /// </summary>
        /// <param name="xinxibiao"></param>
        /// <param name="bmpwarning"></param>
        public void SetQuanxianList(DataTable xinxibiao, Bitmap bmpwarning)
        {
            // The old rows are removed from Controls before the list is cleared, so a repeat call
            // replaces the rows instead of adding to them.
            if (ShowSystemQuanxinItem.Count > 0)
            {
                foreach (Ucquanxian ucq in ShowSystemQuanxinItem)
                {
                    this.Controls.Remove(ucq);
                }
            }
            ShowSystemQuanxinItem.Clear();

            int i;
            Ucquanxian ucquanxian;
            for (i = 0; i < xinxibiao.Rows.Count; i++)
            {
                ucquanxian = new Ucquanxian();
                ucquanxian.BackgroundImage = StaticImageTools.BackgroundImage;
                // Each row starts 30 pixels below the one before it; for example, the third row (i
                // = 2) starts at Y = 161.
                ucquanxian.Location = new System.Drawing.Point(0, 101 + i * 30);
                ucquanxian.Name = "ucquanxian" + (i + 1);
                ucquanxian.Size = new System.Drawing.Size(227, 30);
                ucquanxian.TabIndex = 0;

                ucquanxian.Height = 30;
                // This handler is subscribed after the row's own designer-wired handler, so it
                // runs second, once the row has already changed its height.
                ucquanxian.linkXiangqing.LinkClicked +=linkXiangqing_LinkClicked;



                ucquanxian.Setlabel(xinxibiao.Rows[i][1].ToString());
                ucquanxian.SetHdqianxianName(xinxibiao.Rows[i][1].ToString());
                ucquanxian.SetTextBox(xinxibiao.Rows[i][2].ToString());
                ucquanxian.SetLinkLabel("详情");
                // Only the text "1" in column 0 shows the warning icon; any other value hides the
                // icon and turns the name grey.
                if (xinxibiao.Rows[i][0].ToString() == "1")
                {
                    ucquanxian.SetWrnStatus(true, bmpwarning);
                }
                else
                {
                    ucquanxian.SetWrnStatus(false, bmpwarning);
                }
                ShowSystemQuanxinItem.Add(ucquanxian);
                Controls.Add(ucquanxian);
            }
            // Assumes every row is collapsed at 30 pixels; for example, 3 rows give a height of
            // 190.
            this.Height = 100 + 30 * xinxibiao.Rows.Count;


        }

        /// <summary>
        /// Places the first row at Y = 100 and each later row directly under the previous row's
        /// current height, then sets this control's height to the bottom of the last row.
        /// </summary>
        void linkXiangqing_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            for (int i = 0; i < ShowSystemQuanxinItem.Count; i++)
            {
                if (i == 0)
                {
                    ShowSystemQuanxinItem[0].Location = new Point(0, 100);
                }
                else
                {
                    ShowSystemQuanxinItem[i].Location = new Point(0,
                        ShowSystemQuanxinItem[i - 1].Location.Y + ShowSystemQuanxinItem[i - 1].Height);
                }
            }
            Height = ShowSystemQuanxinItem[ShowSystemQuanxinItem.Count - 1].Location.Y +
                     ShowSystemQuanxinItem[ShowSystemQuanxinItem.Count - 1].Height;
        }
    }
}
