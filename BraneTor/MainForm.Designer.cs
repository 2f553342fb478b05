namespace BraneTor
{
    partial class MainForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.FormPanel = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.Pan_ShowMemory = new System.Windows.Forms.Panel();
            this.Pan_Sdcard = new System.Windows.Forms.Panel();
            this.Pan_Phone = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.Pan_memory = new System.Windows.Forms.Panel();
            this.Lab_Pic = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.Lab_Mu = new System.Windows.Forms.Label();
            this.Lab_Vio = new System.Windows.Forms.Label();
            this.Lab_Other = new System.Windows.Forms.Label();
            this.Lab_Free = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Lab_Sum = new System.Windows.Forms.Label();
            this.Lab_Tittle = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.pic_Logo = new System.Windows.Forms.PictureBox();
            this.Cms_Mune = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.意见反馈ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Lab_Book = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.TB_EbookManager = new GarviLin.TitileButton();
            this.taskManagerEx1 = new TaskManager.TaskManagerEx();
            this.Tb_WebDownLoad = new GarviLin.TitileButton();
            this.Tb_ClientSelect = new GarviLin.TitileButton();
            this.TB_BasePage = new GarviLin.TitileButton();
            this.Tb_Close = new GarviLin.TitileButton();
            this.TB_SoundManager = new GarviLin.TitileButton();
            this.Tb_Normal = new GarviLin.TitileButton();
            this.TB_ImageManager = new GarviLin.TitileButton();
            this.TB_ToolsManager = new GarviLin.TitileButton();
            this.Tb_SoftManager = new GarviLin.TitileButton();
            this.Tb_Menu = new GarviLin.TitileButton();
            this.Tb_Min = new GarviLin.TitileButton();
            this.Pan_ShowMemory.SuspendLayout();
            this.Pan_memory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Logo)).BeginInit();
            this.Cms_Mune.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.SuspendLayout();
            // 
            // FormPanel
            // 
            this.FormPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FormPanel.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.FormPanel.Location = new System.Drawing.Point(4, 90);
            this.FormPanel.Name = "FormPanel";
            this.FormPanel.Size = new System.Drawing.Size(931, 504);
            this.FormPanel.TabIndex = 1;
            this.FormPanel.Text = "CustomScrollBar Enabled";
            this.FormPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.FormPanel_Paint);
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Pan_ShowMemory
            // 
            this.Pan_ShowMemory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Pan_ShowMemory.BackColor = System.Drawing.Color.Transparent;
            this.Pan_ShowMemory.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Pan_ShowMemory.Controls.Add(this.Pan_Sdcard);
            this.Pan_ShowMemory.Controls.Add(this.Pan_Phone);
            this.Pan_ShowMemory.Location = new System.Drawing.Point(4, 595);
            this.Pan_ShowMemory.Name = "Pan_ShowMemory";
            this.Pan_ShowMemory.Size = new System.Drawing.Size(210, 35);
            this.Pan_ShowMemory.TabIndex = 7;
            this.Pan_ShowMemory.Visible = false;
            // 
            // Pan_Sdcard
            // 
            this.Pan_Sdcard.Font = new System.Drawing.Font("微软雅黑", 8F);
            this.Pan_Sdcard.Location = new System.Drawing.Point(105, 0);
            this.Pan_Sdcard.Name = "Pan_Sdcard";
            this.Pan_Sdcard.Size = new System.Drawing.Size(105, 35);
            this.Pan_Sdcard.TabIndex = 0;
            this.Pan_Sdcard.MouseLeave += new System.EventHandler(this.Pan_Phone_MouseLeave);
            this.Pan_Sdcard.Paint += new System.Windows.Forms.PaintEventHandler(this.Pan_Sdcard_Paint);
            this.Pan_Sdcard.MouseHover += new System.EventHandler(this.Pan_Sdcard_MouseHover);
            // 
            // Pan_Phone
            // 
            this.Pan_Phone.Font = new System.Drawing.Font("微软雅黑", 8F);
            this.Pan_Phone.Location = new System.Drawing.Point(0, 0);
            this.Pan_Phone.Name = "Pan_Phone";
            this.Pan_Phone.Size = new System.Drawing.Size(105, 35);
            this.Pan_Phone.TabIndex = 0;
            this.Pan_Phone.MouseLeave += new System.EventHandler(this.Pan_Phone_MouseLeave);
            this.Pan_Phone.Paint += new System.Windows.Forms.PaintEventHandler(this.Pan_Phone_Paint);
            this.Pan_Phone.MouseHover += new System.EventHandler(this.Pan_Phone_MouseHover);
            // 
            // Pan_memory
            // 
            this.Pan_memory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Pan_memory.BackColor = System.Drawing.Color.Transparent;
            this.Pan_memory.Controls.Add(this.Lab_Book);
            this.Pan_memory.Controls.Add(this.label7);
            this.Pan_memory.Controls.Add(this.pictureBox6);
            this.Pan_memory.Controls.Add(this.Lab_Pic);
            this.Pan_memory.Controls.Add(this.label2);
            this.Pan_memory.Controls.Add(this.pictureBox5);
            this.Pan_memory.Controls.Add(this.Lab_Mu);
            this.Pan_memory.Controls.Add(this.Lab_Vio);
            this.Pan_memory.Controls.Add(this.Lab_Other);
            this.Pan_memory.Controls.Add(this.Lab_Free);
            this.Pan_memory.Controls.Add(this.label6);
            this.Pan_memory.Controls.Add(this.label5);
            this.Pan_memory.Controls.Add(this.label4);
            this.Pan_memory.Controls.Add(this.label3);
            this.Pan_memory.Controls.Add(this.Lab_Sum);
            this.Pan_memory.Controls.Add(this.Lab_Tittle);
            this.Pan_memory.Controls.Add(this.pictureBox4);
            this.Pan_memory.Controls.Add(this.pictureBox3);
            this.Pan_memory.Controls.Add(this.pictureBox2);
            this.Pan_memory.Controls.Add(this.pictureBox1);
            this.Pan_memory.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Pan_memory.Location = new System.Drawing.Point(6, 398);
            this.Pan_memory.Name = "Pan_memory";
            this.Pan_memory.Size = new System.Drawing.Size(208, 197);
            this.Pan_memory.TabIndex = 8;
            this.Pan_memory.Visible = false;
            this.Pan_memory.Paint += new System.Windows.Forms.PaintEventHandler(this.Pan_memory_Paint);
            // 
            // Lab_Pic
            // 
            this.Lab_Pic.AutoSize = true;
            this.Lab_Pic.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Lab_Pic.ForeColor = System.Drawing.Color.White;
            this.Lab_Pic.Location = new System.Drawing.Point(102, 94);
            this.Lab_Pic.Name = "Lab_Pic";
            this.Lab_Pic.Size = new System.Drawing.Size(35, 17);
            this.Lab_Pic.TabIndex = 4;
            this.Lab_Pic.Text = "空闲:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(71, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 17);
            this.label2.TabIndex = 5;
            this.label2.Text = "图片:";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Location = new System.Drawing.Point(52, 94);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(13, 13);
            this.pictureBox5.TabIndex = 3;
            this.pictureBox5.TabStop = false;
            // 
            // Lab_Mu
            // 
            this.Lab_Mu.AutoSize = true;
            this.Lab_Mu.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Lab_Mu.ForeColor = System.Drawing.Color.White;
            this.Lab_Mu.Location = new System.Drawing.Point(102, 42);
            this.Lab_Mu.Name = "Lab_Mu";
            this.Lab_Mu.Size = new System.Drawing.Size(35, 17);
            this.Lab_Mu.TabIndex = 2;
            this.Lab_Mu.Text = "空闲:";
            // 
            // Lab_Vio
            // 
            this.Lab_Vio.AutoSize = true;
            this.Lab_Vio.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Lab_Vio.ForeColor = System.Drawing.Color.White;
            this.Lab_Vio.Location = new System.Drawing.Point(102, 65);
            this.Lab_Vio.Name = "Lab_Vio";
            this.Lab_Vio.Size = new System.Drawing.Size(35, 17);
            this.Lab_Vio.TabIndex = 2;
            this.Lab_Vio.Text = "空闲:";
            // 
            // Lab_Other
            // 
            this.Lab_Other.AutoSize = true;
            this.Lab_Other.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Lab_Other.ForeColor = System.Drawing.Color.White;
            this.Lab_Other.Location = new System.Drawing.Point(102, 142);
            this.Lab_Other.Name = "Lab_Other";
            this.Lab_Other.Size = new System.Drawing.Size(35, 17);
            this.Lab_Other.TabIndex = 2;
            this.Lab_Other.Text = "空闲:";
            // 
            // Lab_Free
            // 
            this.Lab_Free.AutoSize = true;
            this.Lab_Free.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Lab_Free.ForeColor = System.Drawing.Color.White;
            this.Lab_Free.Location = new System.Drawing.Point(102, 164);
            this.Lab_Free.Name = "Lab_Free";
            this.Lab_Free.Size = new System.Drawing.Size(35, 17);
            this.Lab_Free.TabIndex = 2;
            this.Lab_Free.Text = "空闲:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(72, 164);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 17);
            this.label6.TabIndex = 2;
            this.label6.Text = "空闲:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(71, 142);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 17);
            this.label5.TabIndex = 2;
            this.label5.Text = "其他:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(70, 65);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 17);
            this.label4.TabIndex = 2;
            this.label4.Text = "视频:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(70, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 17);
            this.label3.TabIndex = 2;
            this.label3.Text = "音乐:";
            // 
            // Lab_Sum
            // 
            this.Lab_Sum.AutoSize = true;
            this.Lab_Sum.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.Lab_Sum.ForeColor = System.Drawing.Color.White;
            this.Lab_Sum.Location = new System.Drawing.Point(121, 11);
            this.Lab_Sum.Name = "Lab_Sum";
            this.Lab_Sum.Size = new System.Drawing.Size(27, 20);
            this.Lab_Sum.TabIndex = 1;
            this.Lab_Sum.Text = "5G";
            // 
            // Lab_Tittle
            // 
            this.Lab_Tittle.AutoSize = true;
            this.Lab_Tittle.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.Lab_Tittle.ForeColor = System.Drawing.Color.White;
            this.Lab_Tittle.Location = new System.Drawing.Point(15, 12);
            this.Lab_Tittle.Name = "Lab_Tittle";
            this.Lab_Tittle.Size = new System.Drawing.Size(96, 20);
            this.Lab_Tittle.TabIndex = 1;
            this.Lab_Tittle.Text = "手机内存总计:";
            // 
            // pictureBox4
            // 
            this.pictureBox4.Location = new System.Drawing.Point(52, 167);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(13, 13);
            this.pictureBox4.TabIndex = 0;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Location = new System.Drawing.Point(52, 142);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(13, 13);
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.ErrorImage = null;
            this.pictureBox2.Location = new System.Drawing.Point(52, 68);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(13, 13);
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(52, 45);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(13, 13);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 48);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.openToolStripMenuItem.Text = "打开";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.Open_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.exitToolStripMenuItem.Text = "退出";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.Exit_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Text = "手机助手";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.Click += new System.EventHandler(this.DbClick);
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // pic_Logo
            // 
            this.pic_Logo.BackColor = System.Drawing.Color.Transparent;
            this.pic_Logo.Location = new System.Drawing.Point(41, 30);
            this.pic_Logo.Name = "pic_Logo";
            this.pic_Logo.Size = new System.Drawing.Size(228, 51);
            this.pic_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Logo.TabIndex = 10;
            this.pic_Logo.TabStop = false;
            this.pic_Logo.MouseLeave += new System.EventHandler(this.pic_Logo_MouseLeave);
            this.pic_Logo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pic_Logo_MouseDown);
            this.pic_Logo.MouseEnter += new System.EventHandler(this.pic_Logo_MouseEnter);
            // 
            // Cms_Mune
            // 
            this.Cms_Mune.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Cms_Mune.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.设置ToolStripMenuItem,
            this.意见反馈ToolStripMenuItem1,
            this.关于ToolStripMenuItem});
            this.Cms_Mune.Name = "contextMenuStrip1";
            this.Cms_Mune.ShowImageMargin = false;
            this.Cms_Mune.ShowItemToolTips = false;
            this.Cms_Mune.Size = new System.Drawing.Size(100, 70);
            // 
            // 设置ToolStripMenuItem
            // 
            this.设置ToolStripMenuItem.Name = "设置ToolStripMenuItem";
            this.设置ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.设置ToolStripMenuItem.Text = "设置";
            this.设置ToolStripMenuItem.Click += new System.EventHandler(this.设置ToolStripMenuItem_Click);
            // 
            // 意见反馈ToolStripMenuItem1
            // 
            this.意见反馈ToolStripMenuItem1.Name = "意见反馈ToolStripMenuItem1";
            this.意见反馈ToolStripMenuItem1.Size = new System.Drawing.Size(99, 22);
            this.意见反馈ToolStripMenuItem1.Text = "意见反馈";
            this.意见反馈ToolStripMenuItem1.Click += new System.EventHandler(this.意见反馈ToolStripMenuItem_Click);
            // 
            // 关于ToolStripMenuItem
            // 
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            this.关于ToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.关于ToolStripMenuItem.Text = "关于";
            this.关于ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // Lab_Book
            // 
            this.Lab_Book.AutoSize = true;
            this.Lab_Book.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Lab_Book.ForeColor = System.Drawing.Color.White;
            this.Lab_Book.Location = new System.Drawing.Point(115, 117);
            this.Lab_Book.Name = "Lab_Book";
            this.Lab_Book.Size = new System.Drawing.Size(35, 17);
            this.Lab_Book.TabIndex = 7;
            this.Lab_Book.Text = "空闲:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(71, 117);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 17);
            this.label7.TabIndex = 8;
            this.label7.Text = "电子书:";
            // 
            // pictureBox6
            // 
            this.pictureBox6.Location = new System.Drawing.Point(52, 117);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(13, 13);
            this.pictureBox6.TabIndex = 6;
            this.pictureBox6.TabStop = false;
            // 
            // TB_EbookManager
            // 
            this.TB_EbookManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_EbookManager.BackColor = System.Drawing.Color.Transparent;
            this.TB_EbookManager.Beselect = false;
            this.TB_EbookManager.ButType = 0;
            this.TB_EbookManager.DrawText = null;
            this.TB_EbookManager.Enabled = false;
            this.TB_EbookManager.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_EbookManager.IfOwnerDrawBackGround = false;
            this.TB_EbookManager.Location = new System.Drawing.Point(689, 26);
            this.TB_EbookManager.Name = "TB_EbookManager";
            this.TB_EbookManager.SelectedState = 1;
            this.TB_EbookManager.Size = new System.Drawing.Size(64, 64);
            this.TB_EbookManager.State1 = 0;
            this.TB_EbookManager.State2 = 1;
            this.TB_EbookManager.State3 = 2;
            this.TB_EbookManager.State4 = 3;
            this.TB_EbookManager.TabIndex = 12;
            this.TB_EbookManager.TextCenter = true;
            this.TB_EbookManager.Textpoint = new System.Drawing.Point(0, 0);
            this.TB_EbookManager.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_EbookManager.Click += new System.EventHandler(this.TB_EbookManager_Click);
            // 
            // taskManagerEx1
            // 
            this.taskManagerEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.taskManagerEx1.BackColor = System.Drawing.Color.Transparent;
            this.taskManagerEx1.Location = new System.Drawing.Point(729, 595);
            this.taskManagerEx1.Name = "taskManagerEx1";
            this.taskManagerEx1.Size = new System.Drawing.Size(191, 31);
            this.taskManagerEx1.TabIndex = 0;
            this.taskManagerEx1.TMBackGroundImage = null;
            this.taskManagerEx1.TMButtonImage_Down = null;
            this.taskManagerEx1.TMButtonImage_Normal = null;
            this.taskManagerEx1.TMButtonImage_Over = null;
            this.taskManagerEx1.TMProgressImage = null;
            // 
            // Tb_WebDownLoad
            // 
            this.Tb_WebDownLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Tb_WebDownLoad.BackColor = System.Drawing.Color.Transparent;
            this.Tb_WebDownLoad.Beselect = false;
            this.Tb_WebDownLoad.ButType = 0;
            this.Tb_WebDownLoad.DrawText = null;
            this.Tb_WebDownLoad.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_WebDownLoad.IfOwnerDrawBackGround = false;
            this.Tb_WebDownLoad.Location = new System.Drawing.Point(363, 26);
            this.Tb_WebDownLoad.Name = "Tb_WebDownLoad";
            this.Tb_WebDownLoad.SelectedState = 1;
            this.Tb_WebDownLoad.Size = new System.Drawing.Size(64, 64);
            this.Tb_WebDownLoad.State1 = 0;
            this.Tb_WebDownLoad.State2 = 1;
            this.Tb_WebDownLoad.State3 = 2;
            this.Tb_WebDownLoad.State4 = 3;
            this.Tb_WebDownLoad.TabIndex = 11;
            this.Tb_WebDownLoad.TextCenter = true;
            this.Tb_WebDownLoad.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_WebDownLoad.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_WebDownLoad.Click += new System.EventHandler(this.Tb_WebDownLoad_Click);
            // 
            // Tb_ClientSelect
            // 
            this.Tb_ClientSelect.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.Tb_ClientSelect.Beselect = false;
            this.Tb_ClientSelect.ButType = 0;
            this.Tb_ClientSelect.DrawText = "切换设备";
            this.Tb_ClientSelect.ForeColor = System.Drawing.Color.Gray;
            this.Tb_ClientSelect.ForeColorBeSelect = System.Drawing.Color.DarkGoldenrod;
            this.Tb_ClientSelect.IfOwnerDrawBackGround = false;
            this.Tb_ClientSelect.Location = new System.Drawing.Point(2, 1);
            this.Tb_ClientSelect.Name = "Tb_ClientSelect";
            this.Tb_ClientSelect.SelectedState = 0;
            this.Tb_ClientSelect.Size = new System.Drawing.Size(92, 24);
            this.Tb_ClientSelect.State1 = 0;
            this.Tb_ClientSelect.State2 = 0;
            this.Tb_ClientSelect.State3 = 0;
            this.Tb_ClientSelect.State4 = 0;
            this.Tb_ClientSelect.TabIndex = 9;
            this.Tb_ClientSelect.TextCenter = true;
            this.Tb_ClientSelect.Textpoint = new System.Drawing.Point(20, 3);
            this.Tb_ClientSelect.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_ClientSelect.MouseLeave += new System.EventHandler(this.Tb_ClientSelect_MouseLeave);
            this.Tb_ClientSelect.Click += new System.EventHandler(this.Tb_ClientSelect_Click);
            this.Tb_ClientSelect.MouseHover += new System.EventHandler(this.Tb_ClientSelect_MouseHover);
            // 
            // TB_BasePage
            // 
            this.TB_BasePage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_BasePage.BackColor = System.Drawing.Color.Transparent;
            this.TB_BasePage.Beselect = false;
            this.TB_BasePage.ButType = 0;
            this.TB_BasePage.DrawText = null;
            this.TB_BasePage.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_BasePage.IfOwnerDrawBackGround = false;
            this.TB_BasePage.Location = new System.Drawing.Point(281, 26);
            this.TB_BasePage.Name = "TB_BasePage";
            this.TB_BasePage.SelectedState = 1;
            this.TB_BasePage.Size = new System.Drawing.Size(64, 64);
            this.TB_BasePage.State1 = 0;
            this.TB_BasePage.State2 = 1;
            this.TB_BasePage.State3 = 2;
            this.TB_BasePage.State4 = 3;
            this.TB_BasePage.TabIndex = 0;
            this.TB_BasePage.TextCenter = true;
            this.TB_BasePage.Textpoint = new System.Drawing.Point(0, 0);
            this.TB_BasePage.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_BasePage.Click += new System.EventHandler(this.but_BasePage_Click);
            // 
            // Tb_Close
            // 
            this.Tb_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Tb_Close.BackColor = System.Drawing.Color.Transparent;
            this.Tb_Close.Beselect = false;
            this.Tb_Close.ButType = 0;
            this.Tb_Close.DrawText = null;
            this.Tb_Close.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Close.IfOwnerDrawBackGround = false;
            this.Tb_Close.Location = new System.Drawing.Point(879, 1);
            this.Tb_Close.Name = "Tb_Close";
            this.Tb_Close.SelectedState = 1;
            this.Tb_Close.Size = new System.Drawing.Size(41, 26);
            this.Tb_Close.State1 = 0;
            this.Tb_Close.State2 = 1;
            this.Tb_Close.State3 = 2;
            this.Tb_Close.State4 = 3;
            this.Tb_Close.TabIndex = 6;
            this.Tb_Close.TextCenter = true;
            this.Tb_Close.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_Close.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Close.Click += new System.EventHandler(this.Tb_Close_Click);
            // 
            // TB_SoundManager
            // 
            this.TB_SoundManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_SoundManager.BackColor = System.Drawing.Color.Transparent;
            this.TB_SoundManager.Beselect = false;
            this.TB_SoundManager.ButType = 0;
            this.TB_SoundManager.DrawText = null;
            this.TB_SoundManager.Enabled = false;
            this.TB_SoundManager.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_SoundManager.IfOwnerDrawBackGround = false;
            this.TB_SoundManager.Location = new System.Drawing.Point(609, 26);
            this.TB_SoundManager.Name = "TB_SoundManager";
            this.TB_SoundManager.SelectedState = 1;
            this.TB_SoundManager.Size = new System.Drawing.Size(64, 64);
            this.TB_SoundManager.State1 = 0;
            this.TB_SoundManager.State2 = 1;
            this.TB_SoundManager.State3 = 2;
            this.TB_SoundManager.State4 = 3;
            this.TB_SoundManager.TabIndex = 1;
            this.TB_SoundManager.TextCenter = true;
            this.TB_SoundManager.Textpoint = new System.Drawing.Point(0, 0);
            this.TB_SoundManager.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_SoundManager.Click += new System.EventHandler(this.TB_SoundManager_Click);
            // 
            // Tb_Normal
            // 
            this.Tb_Normal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Tb_Normal.BackColor = System.Drawing.Color.Transparent;
            this.Tb_Normal.Beselect = false;
            this.Tb_Normal.ButType = 0;
            this.Tb_Normal.DrawText = null;
            this.Tb_Normal.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Normal.IfOwnerDrawBackGround = false;
            this.Tb_Normal.Location = new System.Drawing.Point(855, 1);
            this.Tb_Normal.Name = "Tb_Normal";
            this.Tb_Normal.SelectedState = 1;
            this.Tb_Normal.Size = new System.Drawing.Size(28, 19);
            this.Tb_Normal.State1 = 0;
            this.Tb_Normal.State2 = 1;
            this.Tb_Normal.State3 = 2;
            this.Tb_Normal.State4 = 3;
            this.Tb_Normal.TabIndex = 6;
            this.Tb_Normal.TextCenter = true;
            this.Tb_Normal.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_Normal.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Normal.Click += new System.EventHandler(this.Tb_Normal_Click);
            // 
            // TB_ImageManager
            // 
            this.TB_ImageManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_ImageManager.BackColor = System.Drawing.Color.Transparent;
            this.TB_ImageManager.Beselect = false;
            this.TB_ImageManager.ButType = 0;
            this.TB_ImageManager.DrawText = null;
            this.TB_ImageManager.Enabled = false;
            this.TB_ImageManager.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_ImageManager.IfOwnerDrawBackGround = false;
            this.TB_ImageManager.Location = new System.Drawing.Point(527, 26);
            this.TB_ImageManager.Name = "TB_ImageManager";
            this.TB_ImageManager.SelectedState = 1;
            this.TB_ImageManager.Size = new System.Drawing.Size(64, 64);
            this.TB_ImageManager.State1 = 0;
            this.TB_ImageManager.State2 = 1;
            this.TB_ImageManager.State3 = 2;
            this.TB_ImageManager.State4 = 3;
            this.TB_ImageManager.TabIndex = 1;
            this.TB_ImageManager.TextCenter = true;
            this.TB_ImageManager.Textpoint = new System.Drawing.Point(0, 0);
            this.TB_ImageManager.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_ImageManager.Click += new System.EventHandler(this.TB_ImageManager_Click);
            // 
            // TB_ToolsManager
            // 
            this.TB_ToolsManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_ToolsManager.BackColor = System.Drawing.Color.Transparent;
            this.TB_ToolsManager.Beselect = false;
            this.TB_ToolsManager.ButType = 0;
            this.TB_ToolsManager.DrawText = null;
            this.TB_ToolsManager.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_ToolsManager.IfOwnerDrawBackGround = false;
            this.TB_ToolsManager.Location = new System.Drawing.Point(769, 26);
            this.TB_ToolsManager.Name = "TB_ToolsManager";
            this.TB_ToolsManager.SelectedState = 1;
            this.TB_ToolsManager.Size = new System.Drawing.Size(64, 64);
            this.TB_ToolsManager.State1 = 0;
            this.TB_ToolsManager.State2 = 1;
            this.TB_ToolsManager.State3 = 2;
            this.TB_ToolsManager.State4 = 3;
            this.TB_ToolsManager.TabIndex = 1;
            this.TB_ToolsManager.TextCenter = true;
            this.TB_ToolsManager.Textpoint = new System.Drawing.Point(0, 0);
            this.TB_ToolsManager.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_ToolsManager.Click += new System.EventHandler(this.TB_ToolsManager_Click);
            // 
            // Tb_SoftManager
            // 
            this.Tb_SoftManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Tb_SoftManager.BackColor = System.Drawing.Color.Transparent;
            this.Tb_SoftManager.Beselect = false;
            this.Tb_SoftManager.ButType = 0;
            this.Tb_SoftManager.DrawText = null;
            this.Tb_SoftManager.Enabled = false;
            this.Tb_SoftManager.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_SoftManager.IfOwnerDrawBackGround = false;
            this.Tb_SoftManager.Location = new System.Drawing.Point(445, 26);
            this.Tb_SoftManager.Name = "Tb_SoftManager";
            this.Tb_SoftManager.SelectedState = 1;
            this.Tb_SoftManager.Size = new System.Drawing.Size(64, 64);
            this.Tb_SoftManager.State1 = 0;
            this.Tb_SoftManager.State2 = 1;
            this.Tb_SoftManager.State3 = 2;
            this.Tb_SoftManager.State4 = 3;
            this.Tb_SoftManager.TabIndex = 1;
            this.Tb_SoftManager.TextCenter = true;
            this.Tb_SoftManager.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_SoftManager.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_SoftManager.Click += new System.EventHandler(this.but_SoftManager_Click);
            this.Tb_SoftManager.MouseHover += new System.EventHandler(this.Tb_SoftManager_MouseHover);
            // 
            // Tb_Menu
            // 
            this.Tb_Menu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Tb_Menu.BackColor = System.Drawing.Color.Transparent;
            this.Tb_Menu.Beselect = false;
            this.Tb_Menu.ButType = 0;
            this.Tb_Menu.DrawText = null;
            this.Tb_Menu.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Menu.IfOwnerDrawBackGround = false;
            this.Tb_Menu.Location = new System.Drawing.Point(794, -2);
            this.Tb_Menu.Name = "Tb_Menu";
            this.Tb_Menu.SelectedState = 1;
            this.Tb_Menu.Size = new System.Drawing.Size(28, 19);
            this.Tb_Menu.State1 = 0;
            this.Tb_Menu.State2 = 1;
            this.Tb_Menu.State3 = 2;
            this.Tb_Menu.State4 = 3;
            this.Tb_Menu.TabIndex = 6;
            this.Tb_Menu.TextCenter = true;
            this.Tb_Menu.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_Menu.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Menu.Click += new System.EventHandler(this.Tb_Menu_Click);
            // 
            // Tb_Min
            // 
            this.Tb_Min.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Tb_Min.BackColor = System.Drawing.Color.Transparent;
            this.Tb_Min.Beselect = false;
            this.Tb_Min.ButType = 0;
            this.Tb_Min.DrawText = null;
            this.Tb_Min.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Min.IfOwnerDrawBackGround = false;
            this.Tb_Min.Location = new System.Drawing.Point(824, 1);
            this.Tb_Min.Name = "Tb_Min";
            this.Tb_Min.SelectedState = 1;
            this.Tb_Min.Size = new System.Drawing.Size(31, 19);
            this.Tb_Min.State1 = 0;
            this.Tb_Min.State2 = 1;
            this.Tb_Min.State3 = 2;
            this.Tb_Min.State4 = 3;
            this.Tb_Min.TabIndex = 6;
            this.Tb_Min.TextCenter = true;
            this.Tb_Min.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_Min.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Min.Click += new System.EventHandler(this.Tb_Min_Click);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(940, 630);
            this.Controls.Add(this.TB_EbookManager);
            this.Controls.Add(this.taskManagerEx1);
            this.Controls.Add(this.Tb_WebDownLoad);
            this.Controls.Add(this.pic_Logo);
            this.Controls.Add(this.Tb_ClientSelect);
            this.Controls.Add(this.Pan_memory);
            this.Controls.Add(this.Pan_ShowMemory);
            this.Controls.Add(this.TB_BasePage);
            this.Controls.Add(this.Tb_Close);
            this.Controls.Add(this.FormPanel);
            this.Controls.Add(this.TB_SoundManager);
            this.Controls.Add(this.Tb_Normal);
            this.Controls.Add(this.TB_ImageManager);
            this.Controls.Add(this.TB_ToolsManager);
            this.Controls.Add(this.Tb_SoftManager);
            this.Controls.Add(this.Tb_Menu);
            this.Controls.Add(this.Tb_Min);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "手机助手";
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainForm_Paint);
            this.DoubleClick += new System.EventHandler(this.MainForm_DoubleClick);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
            this.Pan_ShowMemory.ResumeLayout(false);
            this.Pan_memory.ResumeLayout(false);
            this.Pan_memory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_Logo)).EndInit();
            this.Cms_Mune.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel FormPanel;
        private GarviLin.TitileButton TB_BasePage;
        private GarviLin.TitileButton Tb_SoftManager;
        private GarviLin.TitileButton Tb_Min;
        private GarviLin.TitileButton Tb_Normal;
        private GarviLin.TitileButton Tb_Close;
        private GarviLin.TitileButton TB_ToolsManager;
        private System.Windows.Forms.Timer timer1;
        private GarviLin.TitileButton TB_ImageManager;
        private GarviLin.TitileButton TB_SoundManager;
        private System.Windows.Forms.Panel Pan_ShowMemory;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel Pan_memory;
        private System.Windows.Forms.Panel Pan_Phone;
        private System.Windows.Forms.Panel Pan_Sdcard;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label Lab_Sum;
        private System.Windows.Forms.Label Lab_Tittle;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label Lab_Mu;
        private System.Windows.Forms.Label Lab_Vio;
        private System.Windows.Forms.Label Lab_Other;
        private System.Windows.Forms.Label Lab_Free;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        public TaskManager.TaskManagerEx taskManagerEx1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.PictureBox pic_Logo;
        private GarviLin.TitileButton Tb_WebDownLoad;
        private GarviLin.TitileButton TB_EbookManager;
        private System.Windows.Forms.ContextMenuStrip Cms_Mune;
        private System.Windows.Forms.ToolStripMenuItem 设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 意见反馈ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 关于ToolStripMenuItem;
        private GarviLin.TitileButton Tb_Menu;
        public GarviLin.TitileButton Tb_ClientSelect;
        private System.Windows.Forms.Label Lab_Pic;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Label Lab_Book;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox pictureBox6;
    }
}
