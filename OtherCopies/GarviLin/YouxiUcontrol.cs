/*
 * Shows one application card: an icon, a name wrapped into lines of at most 7 characters, and a
 * caption. Below these it stacks a list of Ucquanxian rows built from a DataTable. SetQuanxianList
 * removes the previous rows it tracked, places the new ones 30 pixels apart starting at y = 101,
 * and grows the control to fit. Clicking any row's detail link re-stacks all rows from their
 * current heights, so a row whose height has changed pushes the rows beneath it down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarviLin
{
    public class YouxiUcontrol : UserControl
    {
        private IContainer components = null;
        private Panel plyouxititle;
        private Label lbyouxibeizhu;
        private Label lbyouxiname;
        private PictureBox picyouxi;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.plyouxititle = new Panel();
            this.lbyouxibeizhu = new Label();
            this.lbyouxiname = new Label();
            this.picyouxi = new PictureBox();
            this.plyouxititle.SuspendLayout();
            ((ISupportInitialize)(this.picyouxi)).BeginInit();
            this.SuspendLayout();
            // 
            // plyouxititle
            // 
            this.plyouxititle.BackColor = Color.Transparent;
            this.plyouxititle.Controls.Add(this.lbyouxibeizhu);
            this.plyouxititle.Controls.Add(this.lbyouxiname);
            this.plyouxititle.Controls.Add(this.picyouxi);
            this.plyouxititle.Location = new Point(0, 0);
            this.plyouxititle.Name = "plyouxititle";
            this.plyouxititle.Size = new Size(200, 90);
            this.plyouxititle.TabIndex = 1;
            // 
            // lbyouxibeizhu
            // 
            this.lbyouxibeizhu.AutoSize = true;
            this.lbyouxibeizhu.ForeColor = Color.White;
            this.lbyouxibeizhu.Location = new Point(10, 76);
            this.lbyouxibeizhu.Name = "lbyouxibeizhu";
            this.lbyouxibeizhu.Size = new Size(0, 12);
            this.lbyouxibeizhu.TabIndex = 2;
            // 
            // lbyouxiname
            // 
            this.lbyouxiname.AutoSize = true;
            this.lbyouxiname.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lbyouxiname.ForeColor = Color.Transparent;
            this.lbyouxiname.Location = new Point(77, 4);
            this.lbyouxiname.Name = "lbyouxiname";
            this.lbyouxiname.Size = new Size(0, 19);
            this.lbyouxiname.TabIndex = 1;
            // 
            // picyouxi
            // 
            this.picyouxi.Location = new Point(7, 6);
            this.picyouxi.Name = "picyouxi";
            this.picyouxi.Size = new Size(64, 64);
            this.picyouxi.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picyouxi.TabIndex = 0;
            this.picyouxi.TabStop = false;
            // 
            // YouxiUcontrol
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.plyouxititle);
            this.Name = "YouxiUcontrol";
            this.Size = new Size(200, 150);
            this.Load += new EventHandler(this.YouxiUcontrol_Load);
            this.plyouxititle.ResumeLayout(false);
            this.plyouxititle.PerformLayout();
            ((ISupportInitialize)(this.picyouxi)).EndInit();
            this.ResumeLayout(false);
        }

        public YouxiUcontrol()
        {
            InitializeComponent();
            // Turns on user painting and double buffering, and makes the control repaint on
            // resize.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
        }
        /// <summary>
        /// Rows added by the last SetQuanxianList call. They are kept so the next call can remove
        /// them from Controls and the detail handler can restack them.
        /// </summary>
        public List<Ucquanxian> ShowSystemQuanxinItem = new List<Ucquanxian>();
        private void YouxiUcontrol_Load(object sender, EventArgs e)
        {
        }
        public void SetYouxi(string youxiName, Bitmap bmpYouxi)
        {
            // lie is the number of line breaks to add. For a 16-character name, lie = 2 and the
            // lines are characters 0-6, 7-13 and 14-15. When the length is an exact multiple of 7,
            // for example 14, the final Substring(14) is empty, so the text ends with an empty
            // line.
            int lie = youxiName.Length / 7;
            string strshow = "";
            for (int i = 0; i <= lie; i++)
            {
                if (i == 0)
                {
                    if (youxiName.Length < 7)
                    {
                        strshow = youxiName;
                    }
                    else
                    {
                        strshow = youxiName.Substring(0, 7);

                    }
                    continue;
                }
                if (i == lie)
                {
                    strshow = strshow + "\n" + youxiName.Substring(i * 7);
                    break;
                }
                strshow = strshow + "\n" + youxiName.Substring(i * 7, 7);
            }
            lbyouxiname.Text = strshow; ;
            picyouxi.Image = bmpYouxi;
            lbyouxibeizhu.Text = "此应用程序使用以下权限：";

        }
        /// <summary>
        /// Column 0 equal to "1" turns the row's warning on. Column 1 supplies both the label and
        /// the name, and column 2 supplies the text box content. Every call first removes the rows
        /// shown by the previous call.
        /// </summary>
        public void SetQuanxianList(System.Data.DataTable xinxibiao,Bitmap bmpwarning)
        {
            //清空控件列表
            if (ShowSystemQuanxinItem.Count > 0)
            {
                foreach (Ucquanxian uc in ShowSystemQuanxinItem)
                {
                    this.Controls.Remove(uc);
                }
            }
            ShowSystemQuanxinItem.Clear();
            //加载控件
            for (int i = 0; i < xinxibiao.Rows.Count; i++)
            {
                Ucquanxian ucquanxian1 = new Ucquanxian();
                ucquanxian1.BackgroundImage = StaticImageTools.BackgroundImage;
                // Rows start just below the 100-pixel header area. Row index 2, for example, is
                // placed at y = 161.
                ucquanxian1.Location = new System.Drawing.Point(0, 101 + i * 30);
                ucquanxian1.Name = "ucquanxian" + (i + 1);
                ucquanxian1.Size = new System.Drawing.Size(227, 30);
                ucquanxian1.TabIndex = 0;
                ucquanxian1.Height = 30;
                // Every row shares this handler, so clicking any row's link relays out the whole
                // list.
                ucquanxian1.linkXiangqing.LinkClicked += new LinkLabelLinkClickedEventHandler(linkXiangqing_LinkClicked);
                ucquanxian1.Setlabel(xinxibiao.Rows[i][1].ToString());
                ucquanxian1.SetHdqianxianName(xinxibiao.Rows[i][1].ToString());
                ucquanxian1.SetTextBox(xinxibiao.Rows[i][2].ToString());
                ucquanxian1.SetLinkLabel("详情");
                if (xinxibiao.Rows[i][0].ToString() == "1")
                {
                    ucquanxian1.SetWrnStatus(true, bmpwarning);
                }
                else
                {
                    ucquanxian1.SetWrnStatus(false, bmpwarning);
                }

                ShowSystemQuanxinItem.Add(ucquanxian1);
                this.Controls.Add(ucquanxian1);
            }
            // Height covers the header plus one 30-pixel slot per row. For example, 3 rows give
            // 190.
            this.Height = 100 + 30 * xinxibiao.Rows.Count;
        }
        /// <summary>
        /// Places the first row at y = 100 and each later row directly below the previous one,
        /// using its current Height rather than a fixed 30. The control height then ends at the
        /// bottom of the last row.
        /// </summary>
        private void linkXiangqing_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            for (int i = 0; i < ShowSystemQuanxinItem.Count; i++)
            {
                if (i == 0)
                {
                    ShowSystemQuanxinItem[0].Location = new Point(0, 100);
                    continue;
                }

                ShowSystemQuanxinItem[i].Location = new Point(0, ShowSystemQuanxinItem[i - 1].Location.Y + ShowSystemQuanxinItem[i - 1].Height);
            }
            this.Height = ShowSystemQuanxinItem[ShowSystemQuanxinItem.Count - 1].Location.Y + ShowSystemQuanxinItem[ShowSystemQuanxinItem.Count - 1].Height;
        }
    }
}
