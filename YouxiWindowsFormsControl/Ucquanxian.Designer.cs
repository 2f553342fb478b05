using System;

namespace YouxiWindowsFormsControl
{
    partial class Ucquanxian
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.picJingao = new System.Windows.Forms.PictureBox();
            this.lbquanxianName = new System.Windows.Forms.Label();
            this.hdqianxianName = new System.Windows.Forms.Label();
            this.linkXiangqing = new System.Windows.Forms.LinkLabel();
            this.lbXiangxineirong = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picJingao)).BeginInit();
            this.SuspendLayout();
            // 
            // picJingao
            // 
            this.picJingao.Location = new System.Drawing.Point(8, 10);
            this.picJingao.Name = "picJingao";
            this.picJingao.Size = new System.Drawing.Size(16, 16);
            this.picJingao.TabIndex = 0;
            this.picJingao.TabStop = false;
            // 
            // lbquanxianName
            // 
            this.lbquanxianName.AutoSize = true;
            this.lbquanxianName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            
            this.lbquanxianName.ForeColor = System.Drawing.Color.FromArgb(229, 166, 0);
            this.lbquanxianName.Location = new System.Drawing.Point(29, 10);
            this.lbquanxianName.Name = "lbquanxianName";
            this.lbquanxianName.Size = new System.Drawing.Size(43, 17);
            this.lbquanxianName.TabIndex = 1;
            this.lbquanxianName.Text = "label1";
            this.lbquanxianName.MouseLeave += new System.EventHandler(this.lbquanxianName_MouseLeave);
            this.lbquanxianName.MouseEnter += new System.EventHandler(this.lbquanxianName_MouseEnter);
            // 
            // hdqianxianName
            // 
            this.hdqianxianName.AutoSize = true;
            this.hdqianxianName.ForeColor = System.Drawing.Color.Transparent;
            this.hdqianxianName.Location = new System.Drawing.Point(89, 10);
            this.hdqianxianName.Name = "hdqianxianName";
            this.hdqianxianName.Size = new System.Drawing.Size(41, 12);
            this.hdqianxianName.TabIndex = 2;
            this.hdqianxianName.Text = "label2";
            this.hdqianxianName.Visible = false;
            // 
            // linkXiangqing
            // 
            this.linkXiangqing.ActiveLinkColor = System.Drawing.SystemColors.ActiveCaption;
            this.linkXiangqing.AutoSize = true;
            this.linkXiangqing.LinkColor = System.Drawing.Color.FromArgb(111, 184, 6);
            this.linkXiangqing.Location = new System.Drawing.Point(159, 10);
            this.linkXiangqing.Name = "linkXiangqing";
            this.linkXiangqing.Size = new System.Drawing.Size(29, 12);
            this.linkXiangqing.TabIndex = 3;
            this.linkXiangqing.TabStop = true;
            this.linkXiangqing.Text = "详情";
            this.linkXiangqing.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkXiangqing_LinkClicked);
            // 
            // lbXiangxineirong
            // 
            this.lbXiangxineirong.AutoSize = true;
            this.lbXiangxineirong.ForeColor = System.Drawing.Color.Gray;
            this.lbXiangxineirong.Location = new System.Drawing.Point(31, 31);
            this.lbXiangxineirong.Name = "lbXiangxineirong";
            this.lbXiangxineirong.Size = new System.Drawing.Size(41, 12);
            this.lbXiangxineirong.TabIndex = 4;
            this.lbXiangxineirong.Text = "label3";
            // 
            // Ucquanxian
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbXiangxineirong);
            this.Controls.Add(this.linkXiangqing);
            this.Controls.Add(this.hdqianxianName);
            this.Controls.Add(this.lbquanxianName);
            this.Controls.Add(this.picJingao);
            this.Name = "Ucquanxian";
            this.Size = new System.Drawing.Size(200, 30);
            ((System.ComponentModel.ISupportInitialize)(this.picJingao)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.PictureBox picJingao;
        private System.Windows.Forms.Label lbquanxianName;
        private System.Windows.Forms.Label hdqianxianName;
        private System.Windows.Forms.Label lbXiangxineirong;
        public System.Windows.Forms.LinkLabel linkXiangqing;

        #endregion
    }
}
