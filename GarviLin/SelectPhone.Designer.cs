namespace GarviLin
{
    partial class SelectPhone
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bk_panel = new System.Windows.Forms.Panel();
            this.lab3_status = new System.Windows.Forms.Label();
            this.lab2_status = new System.Windows.Forms.Label();
            this.lab1_status = new System.Windows.Forms.Label();
            this.lab3_name = new System.Windows.Forms.Label();
            this.lab2_name = new System.Windows.Forms.Label();
            this.lab1_name = new System.Windows.Forms.Label();
            this.pb_3 = new System.Windows.Forms.PictureBox();
            this.pb_2 = new System.Windows.Forms.PictureBox();
            this.pb_1 = new System.Windows.Forms.PictureBox();
            this.lab_select = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.TB_FindClient = new ImageButton();
            this.btn_pre = new ImageButton();
            this.btn_next = new ImageButton();
            this.bk_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_FindClient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_pre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_next)).BeginInit();
            this.SuspendLayout();
            // 
            // bk_panel
            // 
            this.bk_panel.BackColor = System.Drawing.Color.Transparent;
            this.bk_panel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bk_panel.Controls.Add(this.lab3_status);
            this.bk_panel.Controls.Add(this.lab2_status);
            this.bk_panel.Controls.Add(this.lab1_status);
            this.bk_panel.Controls.Add(this.lab3_name);
            this.bk_panel.Controls.Add(this.lab2_name);
            this.bk_panel.Controls.Add(this.lab1_name);
            this.bk_panel.Controls.Add(this.pb_3);
            this.bk_panel.Controls.Add(this.pb_2);
            this.bk_panel.Controls.Add(this.pb_1);
            this.bk_panel.Location = new System.Drawing.Point(36, 94);
            this.bk_panel.Name = "bk_panel";
            this.bk_panel.Size = new System.Drawing.Size(458, 260);
            this.bk_panel.TabIndex = 0;
            // 
            // lab3_status
            // 
            this.lab3_status.Font = new System.Drawing.Font("Microsoft YaHei", 12F);
            this.lab3_status.ForeColor = System.Drawing.Color.FromArgb(165, 165, 165);
            this.lab3_status.Location = new System.Drawing.Point(301, 240);
            this.lab3_status.Name = "lab3_status";
            this.lab3_status.Size = new System.Drawing.Size(120, 22);
            this.lab3_status.TabIndex = 8;
            this.lab3_status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lab2_status
            // 
            this.lab2_status.Font = new System.Drawing.Font("Microsoft YaHei", 12F);
            this.lab2_status.ForeColor = System.Drawing.Color.FromArgb(165, 165, 165);
            this.lab2_status.Location = new System.Drawing.Point(168, 240);
            this.lab2_status.Name = "lab2_status";
            this.lab2_status.Size = new System.Drawing.Size(120, 22);
            this.lab2_status.TabIndex = 7;
            this.lab2_status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lab1_status
            // 
            this.lab1_status.Font = new System.Drawing.Font("Microsoft YaHei", 12F);
            this.lab1_status.ForeColor = System.Drawing.Color.FromArgb(165, 165, 165);
            this.lab1_status.Location = new System.Drawing.Point(39, 240);
            this.lab1_status.Name = "lab1_status";
            this.lab1_status.Size = new System.Drawing.Size(120, 22);
            this.lab1_status.TabIndex = 6;
            this.lab1_status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lab3_name
            // 
            this.lab3_name.AutoEllipsis = true;
            this.lab3_name.BackColor = System.Drawing.Color.Transparent;
            this.lab3_name.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab3_name.ForeColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lab3_name.Location = new System.Drawing.Point(305, 14);
            this.lab3_name.Name = "lab3_name";
            this.lab3_name.Size = new System.Drawing.Size(120, 22);
            this.lab3_name.TabIndex = 5;
            this.lab3_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lab2_name
            // 
            this.lab2_name.AutoEllipsis = true;
            this.lab2_name.BackColor = System.Drawing.Color.Transparent;
            this.lab2_name.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab2_name.ForeColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lab2_name.Location = new System.Drawing.Point(169, 14);
            this.lab2_name.Name = "lab2_name";
            this.lab2_name.Size = new System.Drawing.Size(120, 22);
            this.lab2_name.TabIndex = 4;
            this.lab2_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lab1_name
            // 
            this.lab1_name.AutoEllipsis = true;
            this.lab1_name.BackColor = System.Drawing.Color.Transparent;
            this.lab1_name.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lab1_name.ForeColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lab1_name.Location = new System.Drawing.Point(34, 16);
            this.lab1_name.Name = "lab1_name";
            this.lab1_name.Size = new System.Drawing.Size(120, 22);
            this.lab1_name.TabIndex = 3;
            this.lab1_name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pb_3
            // 
            this.pb_3.Location = new System.Drawing.Point(296, 40);
            this.pb_3.Name = "pb_3";
            this.pb_3.Size = new System.Drawing.Size(130, 205);
            this.pb_3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pb_3.TabIndex = 2;
            this.pb_3.TabStop = false;
            this.pb_3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_3_MouseDown);
            // 
            // pb_2
            // 
            this.pb_2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pb_2.Location = new System.Drawing.Point(165, 40);
            this.pb_2.Name = "pb_2";
            this.pb_2.Size = new System.Drawing.Size(130, 205);
            this.pb_2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pb_2.TabIndex = 1;
            this.pb_2.TabStop = false;
            this.pb_2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_2_MouseDown);
            // 
            // pb_1
            // 
            this.pb_1.Location = new System.Drawing.Point(32, 40);
            this.pb_1.Name = "pb_1";
            this.pb_1.Size = new System.Drawing.Size(130, 205);
            this.pb_1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pb_1.TabIndex = 0;
            this.pb_1.TabStop = false;
            this.pb_1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pb_1_MouseDown);
            // 
            // lab_select
            // 
            this.lab_select.AutoSize = true;
            this.lab_select.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
            this.lab_select.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.lab_select.Location = new System.Drawing.Point(55, 69);
            this.lab_select.Name = "lab_select";
            this.lab_select.Size = new System.Drawing.Size(116, 17);
            this.lab_select.TabIndex = 2;
            this.lab_select.Text = "点击需要连接的设备";
            // 
            // TB_FindClient
            // 
            this.TB_FindClient.DialogResult = System.Windows.Forms.DialogResult.None;
            this.TB_FindClient.DisabledImage = null;
            this.TB_FindClient.DownImage = null;
            this.TB_FindClient.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
            this.TB_FindClient.HoverImage = null;
            this.TB_FindClient.Location = new System.Drawing.Point(381, 63);
            this.TB_FindClient.Name = "TB_FindClient";
            this.TB_FindClient.NormalImage = null;
            this.TB_FindClient.Size = new System.Drawing.Size(91, 30);
            this.TB_FindClient.TabIndex = 5;
            this.TB_FindClient.TabStop = false;
            this.TB_FindClient.Text = "刷新设备列表";
            this.TB_FindClient.Click += new System.EventHandler(this.btn_refresh_Click);
            // 
            // btn_pre
            // 
            this.btn_pre.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_pre.DisabledImage = null;
            this.btn_pre.DownImage = null;
            this.btn_pre.HoverImage = null;
            this.btn_pre.Location = new System.Drawing.Point(37, 208);
            this.btn_pre.Name = "btn_pre";
            this.btn_pre.NormalImage = null;
            this.btn_pre.Size = new System.Drawing.Size(28, 44);
            this.btn_pre.TabIndex = 4;
            this.btn_pre.TabStop = false;
            this.btn_pre.Click += new System.EventHandler(this.btn_pre_Click);
            // 
            // btn_next
            // 
            this.btn_next.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btn_next.DisabledImage = null;
            this.btn_next.DownImage = null;
            this.btn_next.HoverImage = null;
            this.btn_next.Location = new System.Drawing.Point(465, 206);
            this.btn_next.Name = "btn_next";
            this.btn_next.NormalImage = null;
            this.btn_next.Size = new System.Drawing.Size(28, 44);
            this.btn_next.TabIndex = 3;
            this.btn_next.TabStop = false;
            this.btn_next.Click += new System.EventHandler(this.btn_next_Click);
            // 
            // SelectPhone
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.TB_FindClient);
            this.Controls.Add(this.btn_pre);
            this.Controls.Add(this.btn_next);
            this.Controls.Add(this.lab_select);
            this.Controls.Add(this.bk_panel);
            this.Name = "SelectPhone";
            this.Size = new System.Drawing.Size(552, 450);
            this.Load += new System.EventHandler(this.SelectPhone_Load);
            this.bk_panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pb_3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pb_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_FindClient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_pre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_next)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel bk_panel;
        private System.Windows.Forms.Label lab_select;
        private ImageButton btn_next;
        private ImageButton btn_pre;
        private System.Windows.Forms.PictureBox pb_3;
        private System.Windows.Forms.PictureBox pb_2;
        private System.Windows.Forms.PictureBox pb_1;
        public ImageButton TB_FindClient;
        private System.Windows.Forms.Label lab2_name;
        private System.Windows.Forms.Label lab1_name;
        private System.Windows.Forms.Label lab3_status;
        private System.Windows.Forms.Label lab2_status;
        private System.Windows.Forms.Label lab1_status;
        private System.Windows.Forms.Label lab3_name;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
