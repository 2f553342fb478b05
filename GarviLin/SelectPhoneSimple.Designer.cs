namespace GarviLin
{
    partial class SelectPhoneSimple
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
            this.Lab_ErrMessage = new System.Windows.Forms.Label();
            this.Gb_ErrInfo = new System.Windows.Forms.GroupBox();
            this.Link_DriverEmpty = new System.Windows.Forms.LinkLabel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_Driver = new System.Windows.Forms.LinkLabel();
            this.But_Rest = new System.Windows.Forms.LinkLabel();
            this.Lab_Tittle = new System.Windows.Forms.Label();
            this.Pan_ClientItems = new System.Windows.Forms.Panel();
            this.Gb_ErrInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // Lab_ErrMessage
            // 
            this.Lab_ErrMessage.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lab_ErrMessage.AutoSize = true;
            this.Lab_ErrMessage.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.Lab_ErrMessage.ForeColor = System.Drawing.Color.Maroon;
            this.Lab_ErrMessage.Location = new System.Drawing.Point(17, 46);
            this.Lab_ErrMessage.Name = "Lab_ErrMessage";
            this.Lab_ErrMessage.Size = new System.Drawing.Size(205, 40);
            this.Lab_ErrMessage.TabIndex = 0;
            this.Lab_ErrMessage.Text = "未发现移动设备请插上您的手机\r\n或平板电脑\r\n";
            // 
            // Gb_ErrInfo
            // 
            this.Gb_ErrInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.Gb_ErrInfo.BackColor = System.Drawing.Color.Transparent;
            this.Gb_ErrInfo.Controls.Add(this.Lab_ErrMessage);
            this.Gb_ErrInfo.Controls.Add(this.Link_DriverEmpty);
            this.Gb_ErrInfo.Controls.Add(this.linkLabel3);
            this.Gb_ErrInfo.Controls.Add(this.label1);
            this.Gb_ErrInfo.Location = new System.Drawing.Point(14, 32);
            this.Gb_ErrInfo.Name = "Gb_ErrInfo";
            this.Gb_ErrInfo.Size = new System.Drawing.Size(270, 206);
            this.Gb_ErrInfo.TabIndex = 4;
            this.Gb_ErrInfo.TabStop = false;
            this.Gb_ErrInfo.Enter += new System.EventHandler(this.Gb_ErrInfo_Enter);
            // 
            // Link_DriverEmpty
            // 
            this.Link_DriverEmpty.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.Link_DriverEmpty.AutoSize = true;
            this.Link_DriverEmpty.Location = new System.Drawing.Point(199, 169);
            this.Link_DriverEmpty.Name = "Link_DriverEmpty";
            this.Link_DriverEmpty.Size = new System.Drawing.Size(56, 17);
            this.Link_DriverEmpty.TabIndex = 3;
            this.Link_DriverEmpty.TabStop = true;
            this.Link_DriverEmpty.Text = "安装驱动";
            this.Link_DriverEmpty.Click += new System.EventHandler(this.Link_DriverEmpty_Click);
            // 
            // linkLabel3
            // 
            this.linkLabel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Location = new System.Drawing.Point(199, 99);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(56, 17);
            this.linkLabel3.TabIndex = 3;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "刷新列表";
            this.linkLabel3.Click += new System.EventHandler(this.But_Rest_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.label1.ForeColor = System.Drawing.Color.Maroon;
            this.label1.Location = new System.Drawing.Point(17, 140);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(184, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "设备已连接，依然无法找到?";
            // 
            // Link_Driver
            // 
            this.Link_Driver.AutoSize = true;
            this.Link_Driver.BackColor = System.Drawing.Color.Transparent;
            this.Link_Driver.Location = new System.Drawing.Point(152, 241);
            this.Link_Driver.Name = "Link_Driver";
            this.Link_Driver.Size = new System.Drawing.Size(56, 17);
            this.Link_Driver.TabIndex = 3;
            this.Link_Driver.TabStop = true;
            this.Link_Driver.Text = "安装驱动";
            this.Link_Driver.Visible = false;
            this.Link_Driver.Click += new System.EventHandler(this.Link_DriverEmpty_Click);
            // 
            // But_Rest
            // 
            this.But_Rest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.But_Rest.AutoSize = true;
            this.But_Rest.Location = new System.Drawing.Point(221, 241);
            this.But_Rest.Name = "But_Rest";
            this.But_Rest.Size = new System.Drawing.Size(56, 17);
            this.But_Rest.TabIndex = 3;
            this.But_Rest.TabStop = true;
            this.But_Rest.Text = "刷新列表";
            this.But_Rest.Visible = false;
            this.But_Rest.Click += new System.EventHandler(this.But_Rest_Click);
            // 
            // Lab_Tittle
            // 
            this.Lab_Tittle.AutoSize = true;
            this.Lab_Tittle.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            this.Lab_Tittle.Location = new System.Drawing.Point(13, 10);
            this.Lab_Tittle.Name = "Lab_Tittle";
            this.Lab_Tittle.Size = new System.Drawing.Size(99, 19);
            this.Lab_Tittle.TabIndex = 5;
            this.Lab_Tittle.Text = "移动设备列表";
            // 
            // Pan_ClientItems
            // 
            this.Pan_ClientItems.Location = new System.Drawing.Point(4, 33);
            this.Pan_ClientItems.Name = "Pan_ClientItems";
            this.Pan_ClientItems.Size = new System.Drawing.Size(285, 205);
            this.Pan_ClientItems.TabIndex = 6;
            // 
            // SelectPhoneSimple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Lab_Tittle);
            this.Controls.Add(this.But_Rest);
            this.Controls.Add(this.Link_Driver);
            this.Controls.Add(this.Gb_ErrInfo);
            this.Controls.Add(this.Pan_ClientItems);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "SelectPhoneSimple";
            this.Size = new System.Drawing.Size(292, 270);
            this.Load += new System.EventHandler(this.SelectPhoneSimple_Load);
            this.Gb_ErrInfo.ResumeLayout(false);
            this.Gb_ErrInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label Lab_ErrMessage;
        private System.Windows.Forms.LinkLabel Link_DriverEmpty;
        private System.Windows.Forms.LinkLabel linkLabel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel Link_Driver;
        private System.Windows.Forms.GroupBox Gb_ErrInfo;
        private System.Windows.Forms.LinkLabel But_Rest;
        private System.Windows.Forms.Label Lab_Tittle;
        private System.Windows.Forms.Panel Pan_ClientItems;
    }
}
