namespace GarviLin
{
    partial class ShowMessageBox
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

        private void InitializeComponent()
        {
            this.Lab_Info = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Pb_Ico = new System.Windows.Forms.PictureBox();
            this.Tb_Cancel = new GarviLin.TitileButton();
            this.Tb_DownLoad = new GarviLin.TitileButton();
            this.Tb_Client = new GarviLin.TitileButton();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pb_Ico)).BeginInit();
            this.SuspendLayout();
            // 
            // Lab_Info
            // 
            this.Lab_Info.AutoSize = true;
            this.Lab_Info.Location = new System.Drawing.Point(85, 75);
            this.Lab_Info.Name = "Lab_Info";
            this.Lab_Info.Size = new System.Drawing.Size(356, 34);
            this.Lab_Info.TabIndex = 3;
            this.Lab_Info.Text = "目前云帆手机助手没有连接设备，您可以将网络资源下载到本地\r\n硬盘，或先连接设备。";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.Pb_Ico);
            this.panel1.Controls.Add(this.Lab_Info);
            this.panel1.Location = new System.Drawing.Point(0, -18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(466, 157);
            this.panel1.TabIndex = 4;
            // 
            // Pb_Ico
            // 
            this.Pb_Ico.Location = new System.Drawing.Point(31, 74);
            this.Pb_Ico.Name = "Pb_Ico";
            this.Pb_Ico.Size = new System.Drawing.Size(48, 43);
            this.Pb_Ico.TabIndex = 4;
            this.Pb_Ico.TabStop = false;
            // 
            // Tb_Cancel
            // 
            this.Tb_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.Tb_Cancel.Beselect = false;
            this.Tb_Cancel.ButType = 0;
            this.Tb_Cancel.DrawText = "取消";
            this.Tb_Cancel.ForeColor = System.Drawing.Color.White;
            this.Tb_Cancel.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Cancel.IfOwnerDrawBackGround = false;
            this.Tb_Cancel.Location = new System.Drawing.Point(347, 146);
            this.Tb_Cancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Cancel.Name = "Tb_Cancel";
            this.Tb_Cancel.SelectedState = 1;
            this.Tb_Cancel.Size = new System.Drawing.Size(103, 29);
            this.Tb_Cancel.State1 = 0;
            this.Tb_Cancel.State2 = 1;
            this.Tb_Cancel.State3 = 2;
            this.Tb_Cancel.State4 = 3;
            this.Tb_Cancel.TabIndex = 5;
            this.Tb_Cancel.Textpoint = new System.Drawing.Point(30, 5);
            this.Tb_Cancel.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Cancel.Click += new System.EventHandler(this.But_Cancel_Click);
            // 
            // Tb_DownLoad
            // 
            this.Tb_DownLoad.BackColor = System.Drawing.Color.Transparent;
            this.Tb_DownLoad.Beselect = false;
            this.Tb_DownLoad.ButType = 0;
            this.Tb_DownLoad.DrawText = "下载到本地";
            this.Tb_DownLoad.ForeColor = System.Drawing.Color.White;
            this.Tb_DownLoad.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_DownLoad.IfOwnerDrawBackGround = false;
            this.Tb_DownLoad.Location = new System.Drawing.Point(238, 146);
            this.Tb_DownLoad.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_DownLoad.Name = "Tb_DownLoad";
            this.Tb_DownLoad.SelectedState = 1;
            this.Tb_DownLoad.Size = new System.Drawing.Size(103, 29);
            this.Tb_DownLoad.State1 = 0;
            this.Tb_DownLoad.State2 = 1;
            this.Tb_DownLoad.State3 = 2;
            this.Tb_DownLoad.State4 = 3;
            this.Tb_DownLoad.TabIndex = 5;
            this.Tb_DownLoad.Textpoint = new System.Drawing.Point(13, 5);
            this.Tb_DownLoad.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_DownLoad.Click += new System.EventHandler(this.But_Download_Click);
            // 
            // Tb_Client
            // 
            this.Tb_Client.BackColor = System.Drawing.Color.Transparent;
            this.Tb_Client.Beselect = false;
            this.Tb_Client.ButType = 0;
            this.Tb_Client.DrawText = "连接设备";
            this.Tb_Client.ForeColor = System.Drawing.Color.White;
            this.Tb_Client.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Client.IfOwnerDrawBackGround = false;
            this.Tb_Client.Location = new System.Drawing.Point(119, 146);
            this.Tb_Client.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Client.Name = "Tb_Client";
            this.Tb_Client.SelectedState = 1;
            this.Tb_Client.Size = new System.Drawing.Size(103, 29);
            this.Tb_Client.State1 = 0;
            this.Tb_Client.State2 = 1;
            this.Tb_Client.State3 = 2;
            this.Tb_Client.State4 = 3;
            this.Tb_Client.TabIndex = 5;
            this.Tb_Client.Textpoint = new System.Drawing.Point(18, 5);
            this.Tb_Client.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Client.Click += new System.EventHandler(this.But_Client_Click);
            // 
            // ShowMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(236)))), ((int)(((byte)(236)))));
            this.ClientSize = new System.Drawing.Size(467, 187);
            this.Controls.Add(this.Tb_Cancel);
            this.Controls.Add(this.Tb_DownLoad);
            this.Controls.Add(this.Tb_Client);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "下载";
            this.Load += new System.EventHandler(this.ShowMessageBox_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pb_Ico)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label Lab_Info;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox Pb_Ico;
        private TitileButton Tb_DownLoad;
        private TitileButton Tb_Cancel;
        public TitileButton Tb_Client;
    }
}
