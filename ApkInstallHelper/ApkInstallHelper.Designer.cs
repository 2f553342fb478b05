namespace ApkInstallHelper
{
    partial class ApkInstallHelper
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApkInstallHelper));
            this.label1 = new System.Windows.Forms.Label();
            this.Lab_Softname = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Lab_Pak = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Lab_Vi = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.Lab_Sdkvi = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.Lab_Size = new System.Windows.Forms.Label();
            this.But_Install = new System.Windows.Forms.Button();
            this.But_Close = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.But_StarHelper = new System.Windows.Forms.Button();
            this.Lab_FileName = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Pan_Permission = new System.Windows.Forms.Panel();
            this.Lab_Permission = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.Lab_InfoClose = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.Lab_Insatllendinfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.Pan_Permission.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(95, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "软件名称:";
            // 
            // Lab_Softname
            // 
            this.Lab_Softname.AutoSize = true;
            this.Lab_Softname.Location = new System.Drawing.Point(151, 40);
            this.Lab_Softname.Name = "Lab_Softname";
            this.Lab_Softname.Size = new System.Drawing.Size(28, 17);
            this.Lab_Softname.TabIndex = 0;
            this.Lab_Softname.Text = "QQ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.SystemColors.Control;
            this.label3.Location = new System.Drawing.Point(95, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "应用包名:";
            // 
            // Lab_Pak
            // 
            this.Lab_Pak.AutoSize = true;
            this.Lab_Pak.Location = new System.Drawing.Point(151, 57);
            this.Lab_Pak.Name = "Lab_Pak";
            this.Lab_Pak.Size = new System.Drawing.Size(53, 17);
            this.Lab_Pak.TabIndex = 0;
            this.Lab_Pak.Text = "QQ.apk";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(97, 74);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 17);
            this.label5.TabIndex = 0;
            this.label5.Text = "版 本 号:";
            // 
            // Lab_Vi
            // 
            this.Lab_Vi.AutoSize = true;
            this.Lab_Vi.Location = new System.Drawing.Point(151, 74);
            this.Lab_Vi.Name = "Lab_Vi";
            this.Lab_Vi.Size = new System.Drawing.Size(23, 17);
            this.Lab_Vi.TabIndex = 0;
            this.Lab_Vi.Text = "2b";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(93, 91);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 17);
            this.label7.TabIndex = 0;
            this.label7.Text = "系统要求:";
            // 
            // Lab_Sdkvi
            // 
            this.Lab_Sdkvi.AutoSize = true;
            this.Lab_Sdkvi.Location = new System.Drawing.Point(151, 91);
            this.Lab_Sdkvi.Name = "Lab_Sdkvi";
            this.Lab_Sdkvi.Size = new System.Drawing.Size(76, 17);
            this.Lab_Sdkvi.TabIndex = 0;
            this.Lab_Sdkvi.Text = "Android 1.5";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(94, 111);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 17);
            this.label9.TabIndex = 0;
            this.label9.Text = "文件大小:";
            // 
            // Lab_Size
            // 
            this.Lab_Size.AutoSize = true;
            this.Lab_Size.Location = new System.Drawing.Point(151, 111);
            this.Lab_Size.Name = "Lab_Size";
            this.Lab_Size.Size = new System.Drawing.Size(49, 17);
            this.Lab_Size.TabIndex = 0;
            this.Lab_Size.Text = "250MB";
            // 
            // But_Install
            // 
            this.But_Install.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.But_Install.Location = new System.Drawing.Point(289, 147);
            this.But_Install.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.But_Install.Name = "But_Install";
            this.But_Install.Size = new System.Drawing.Size(148, 36);
            this.But_Install.TabIndex = 0;
            this.But_Install.Text = "安装到手机";
            this.But_Install.UseVisualStyleBackColor = true;
            this.But_Install.Click += new System.EventHandler(this.But_Install_Click);
            // 
            // But_Close
            // 
            this.But_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.But_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.But_Close.Location = new System.Drawing.Point(289, 268);
            this.But_Close.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.But_Close.Name = "But_Close";
            this.But_Close.Size = new System.Drawing.Size(148, 23);
            this.But_Close.TabIndex = 0;
            this.But_Close.Text = "关闭";
            this.But_Close.UseVisualStyleBackColor = true;
            this.But_Close.Click += new System.EventHandler(this.But_Close_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.pictureBox1.Location = new System.Drawing.Point(7, 40);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(80, 74);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // But_StarHelper
            // 
            this.But_StarHelper.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.But_StarHelper.Location = new System.Drawing.Point(289, 202);
            this.But_StarHelper.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.But_StarHelper.Name = "But_StarHelper";
            this.But_StarHelper.Size = new System.Drawing.Size(148, 36);
            this.But_StarHelper.TabIndex = 0;
            this.But_StarHelper.Text = "启动手机助手";
            this.But_StarHelper.UseVisualStyleBackColor = true;
            this.But_StarHelper.Click += new System.EventHandler(this.But_StarHelper_Click);
            // 
            // Lab_FileName
            // 
            this.Lab_FileName.AutoSize = true;
            this.Lab_FileName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.Lab_FileName.Location = new System.Drawing.Point(28, 14);
            this.Lab_FileName.Name = "Lab_FileName";
            this.Lab_FileName.Size = new System.Drawing.Size(71, 22);
            this.Lab_FileName.TabIndex = 3;
            this.Lab_FileName.Text = "QQ.apk";
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.Pan_Permission);
            this.panel1.Controls.Add(this.Lab_FileName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.Lab_Softname);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.Lab_Size);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.Lab_Sdkvi);
            this.panel1.Controls.Add(this.Lab_Pak);
            this.panel1.Controls.Add(this.Lab_Vi);
            this.panel1.Location = new System.Drawing.Point(4, 9);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(276, 341);
            this.panel1.TabIndex = 10;
            // 
            // Pan_Permission
            // 
            this.Pan_Permission.AutoScroll = true;
            this.Pan_Permission.BackColor = System.Drawing.Color.White;
            this.Pan_Permission.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Pan_Permission.Controls.Add(this.Lab_Permission);
            this.Pan_Permission.Location = new System.Drawing.Point(3, 134);
            this.Pan_Permission.Name = "Pan_Permission";
            this.Pan_Permission.Size = new System.Drawing.Size(270, 204);
            this.Pan_Permission.TabIndex = 4;
            // 
            // Lab_Permission
            // 
            this.Lab_Permission.AutoSize = true;
            this.Lab_Permission.Location = new System.Drawing.Point(71, 13);
            this.Lab_Permission.Name = "Lab_Permission";
            this.Lab_Permission.Size = new System.Drawing.Size(0, 17);
            this.Lab_Permission.TabIndex = 0;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(344, 39);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(44, 44);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 13;
            this.pictureBox2.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Lab_InfoClose
            // 
            this.Lab_InfoClose.AutoSize = true;
            this.Lab_InfoClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
            this.Lab_InfoClose.Location = new System.Drawing.Point(299, 330);
            this.Lab_InfoClose.Name = "Lab_InfoClose";
            this.Lab_InfoClose.Size = new System.Drawing.Size(138, 17);
            this.Lab_InfoClose.TabIndex = 15;
            this.Lab_InfoClose.Text = "安装完成,将在3秒后关闭";
            this.Lab_InfoClose.Visible = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.ErrorImage = null;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(296, 89);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(135, 17);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox3.TabIndex = 16;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Visible = false;
            // 
            // Lab_Insatllendinfo
            // 
            this.Lab_Insatllendinfo.AutoSize = true;
            this.Lab_Insatllendinfo.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.Lab_Insatllendinfo.ForeColor = System.Drawing.Color.Red;
            this.Lab_Insatllendinfo.Location = new System.Drawing.Point(336, 117);
            this.Lab_Insatllendinfo.Name = "Lab_Insatllendinfo";
            this.Lab_Insatllendinfo.Size = new System.Drawing.Size(65, 20);
            this.Lab_Insatllendinfo.TabIndex = 17;
            this.Lab_Insatllendinfo.Text = "安装成功";
            this.Lab_Insatllendinfo.Visible = false;
            // 
            // ApkInstallHelper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.But_Close;
            this.ClientSize = new System.Drawing.Size(443, 352);
            this.Controls.Add(this.Lab_Insatllendinfo);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.Lab_InfoClose);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.But_Close);
            this.Controls.Add(this.But_StarHelper);
            this.Controls.Add(this.But_Install);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApkInstallHelper";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "APK安装器";
            this.Load += new System.EventHandler(this.ApkInstallHelper_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ApkInstallHelper_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.Pan_Permission.ResumeLayout(false);
            this.Pan_Permission.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Lab_Softname;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Lab_Pak;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label Lab_Vi;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label Lab_Sdkvi;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label Lab_Size;
        private System.Windows.Forms.Button But_Install;
        private System.Windows.Forms.Button But_Close;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button But_StarHelper;
        private System.Windows.Forms.Label Lab_FileName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel Pan_Permission;
        private System.Windows.Forms.Label Lab_Permission;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label Lab_InfoClose;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label Lab_Insatllendinfo;
    }
}
