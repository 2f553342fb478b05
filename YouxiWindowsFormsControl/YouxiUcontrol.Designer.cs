using System;

namespace YouxiWindowsFormsControl
{
    partial class YouxiUcontrol
    {
        private System.ComponentModel.IContainer components = null;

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
            this.plyouxititle = new System.Windows.Forms.Panel();
            this.lbyouxibeizhu = new System.Windows.Forms.Label();
            this.lbyouxiname = new System.Windows.Forms.Label();
            this.picyouxi = new System.Windows.Forms.PictureBox();
            this.plyouxititle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picyouxi)).BeginInit();
            this.SuspendLayout();
            // 
            // plyouxititle
            // 
            this.plyouxititle.BackColor = System.Drawing.Color.Transparent;
            this.plyouxititle.Controls.Add(this.lbyouxibeizhu);
            this.plyouxititle.Controls.Add(this.lbyouxiname);
            this.plyouxititle.Controls.Add(this.picyouxi);
            this.plyouxititle.Location = new System.Drawing.Point(0, 0);
            this.plyouxititle.Name = "plyouxititle";
            this.plyouxititle.Size = new System.Drawing.Size(200, 90);
            this.plyouxititle.TabIndex = 1;
            // 
            // lbyouxibeizhu
            // 
            this.lbyouxibeizhu.AutoSize = true;
            this.lbyouxibeizhu.ForeColor = System.Drawing.Color.White;
            this.lbyouxibeizhu.Location = new System.Drawing.Point(10, 75);
            this.lbyouxibeizhu.Name = "lbyouxibeizhu";
            this.lbyouxibeizhu.Size = new System.Drawing.Size(0, 12);
            this.lbyouxibeizhu.TabIndex = 2;
            // 
            // lbyouxiname
            // 
            this.lbyouxiname.AutoSize = true;
            this.lbyouxiname.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbyouxiname.ForeColor = System.Drawing.Color.Transparent;
            this.lbyouxiname.Location = new System.Drawing.Point(77, 47);
            this.lbyouxiname.Name = "lbyouxiname";
            this.lbyouxiname.Size = new System.Drawing.Size(0, 14);
            this.lbyouxiname.TabIndex = 1;
            // 
            // picyouxi
            // 
            this.picyouxi.Location = new System.Drawing.Point(7, 6);
            this.picyouxi.Name = "picyouxi";
            this.picyouxi.Size = new System.Drawing.Size(64, 64);
            this.picyouxi.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picyouxi.TabIndex = 0;
            this.picyouxi.TabStop = false;
            // 
            // YouxiUcontrol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.plyouxititle);
            this.Name = "YouxiUcontrol";
            this.Size = new System.Drawing.Size(200, 150);
            this.Load += new System.EventHandler(this.YouxiUcontrol_Load);
            this.plyouxititle.ResumeLayout(false);
            this.plyouxititle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picyouxi)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel plyouxititle;
        private System.Windows.Forms.Label lbyouxibeizhu;
        private System.Windows.Forms.Label lbyouxiname;
        private System.Windows.Forms.PictureBox picyouxi;

        #endregion
    }
}
