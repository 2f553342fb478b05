/*
 * A WinForms settings dialog that edits a clone of the global SettingTools configuration rather
 * than the global instance itself. The constructor loads the clone into the controls, and each
 * control's change handler writes its value back into that clone. Four navigation buttons share
 * one click handler that brings one of four stacked page panels to the front. Ok saves the clone
 * and installs it as the global configuration, while Cancel just closes. Changing the cache folder
 * may copy data on a background thread, and EndMove, run on the UI thread, then updates the
 * clone's Savepath and the disk figures.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using AdbTools;
using System.Diagnostics;

namespace GarviLin
{
    public class Setting :Form
    {
        #region Name Initial
        private IContainer components;
        private Panel Pan_ButtonBar;
        private Panel Pan_FormBar;
        private TitileButton Tb_BackBase;
        private TitileButton Tb_Ok;
        private TitileButton Tb_Cancel;
        private TitileButton Tb_DownloadPathSetting;
        private TitileButton Tb_SoftDownloadSetting;
        private TitileButton Tb_BaseSetting;
        private TitileButton Tb_ProxySetting;
        private Panel Pan_BaseSetting;
        private CheckBox Cb_OpenStarHelper;
        private Label label4;
        private Label label2;
        private Label label1;
        private RadioButton Rb_CloseToClose;
        private RadioButton Rb_CloseToMin;
        private TextBox Tb_SavePath;
        private TitileButton Tb_Brow;
        private FolderBrowserDialog folderBrowserDialog1;
        private Panel Pan_Proxy;
        private Panel Pan_ProxySetInfor;
        private RadioButton Rb_ProxyOn;
        private RadioButton Rb_ProxyOff;
        private TitileButton Tb_TestProxy;
        private TextBox Tb_ProxyPassPort;
        private TextBox Tb_ProxyUser;
        private TextBox Tb_ProxyPort;
        private TextBox Tb_ProxyServer;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label3;
        private Panel Pan_DownLoadSet;
        private Panel Pan_SoftInstall;
        private TextBox Tb_AudioPath;
        private Label label8;
        private TextBox Tb_EBookPath;
        private TextBox Tb_WallpaperPath;
        private TextBox Tb_VideoPath;
        private Label label16;
        private Label label14;
        private Label label15;
        private Label label10;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label9;
        private RadioButton Rb_InstallToSdCard;
        private RadioButton Rb_InstallToRom;
        private WebDownload.AsyncDownLoadTools asyncDownLoadTools1;
        private ProgressBar Pb_DriverInfo;
        private Label Lab_DriverInfo;
        private GroupBox groupBox1;
        private Label label18;
        private GroupBox GB_SystemConfig;
        private Label label19;
        private Label label17;
        private CheckBox CB_RInstall;
        private Label label20;
        private Label label21;
        private CheckBox Cb_ConectionClient;
        private TitileButton Tb_OpenSavePath;
        #endregion

        /// <summary>
        /// Working copy edited by every handler below; it is created in the constructor and handed
        /// to SettingTools.Configration only by Tb_Ok_Click.
        /// </summary>
        private SettingTools st=null;

        /// <summary>
        /// The highlighted navigation button. It stays null until Setting_Load runs, and both
        /// Tb_ProxySetting_Click and Tb_BackBase_Click read its DrawText.
        /// </summary>
        private TitileButton selectedTb;
        
        /// <summary>
        /// True from the start of a background copy in Tb_Brow_Click until EndMove runs, and read
        /// by Setting_FormClosing.
        /// </summary>
        private bool MoveSavePath = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Pan_BaseSetting, Pan_DownLoadSet, Pan_SoftInstall and Pan_Proxy all dock Fill inside
        /// Pan_FormBar, so only the front one shows. Pan_BaseSetting is added first, which puts it
        /// on top at start. The proxy detail panel and the test button start disabled, the
        /// install-location group starts hidden, and the progress value and disk label are
        /// placeholders that GetDriveInfo replaces.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Setting));
            this.Pan_ButtonBar = new System.Windows.Forms.Panel();
            this.Tb_DownloadPathSetting = new GarviLin.TitileButton();
            this.Tb_SoftDownloadSetting = new GarviLin.TitileButton();
            this.Tb_ProxySetting = new GarviLin.TitileButton();
            this.Tb_BaseSetting = new GarviLin.TitileButton();
            this.Pan_FormBar = new System.Windows.Forms.Panel();
            this.Pan_BaseSetting = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Pb_DriverInfo = new System.Windows.Forms.ProgressBar();
            this.label4 = new System.Windows.Forms.Label();
            this.Tb_SavePath = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.Lab_DriverInfo = new System.Windows.Forms.Label();
            this.Tb_OpenSavePath = new GarviLin.TitileButton();
            this.Tb_Brow = new GarviLin.TitileButton();
            this.Rb_CloseToClose = new System.Windows.Forms.RadioButton();
            this.Rb_CloseToMin = new System.Windows.Forms.RadioButton();
            this.Cb_ConectionClient = new System.Windows.Forms.CheckBox();
            this.Cb_OpenStarHelper = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Pan_DownLoadSet = new System.Windows.Forms.Panel();
            this.label21 = new System.Windows.Forms.Label();
            this.Tb_EBookPath = new System.Windows.Forms.TextBox();
            this.Tb_WallpaperPath = new System.Windows.Forms.TextBox();
            this.Tb_VideoPath = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.Tb_AudioPath = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.Pan_SoftInstall = new System.Windows.Forms.Panel();
            this.GB_SystemConfig = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.Rb_InstallToRom = new System.Windows.Forms.RadioButton();
            this.Rb_InstallToSdCard = new System.Windows.Forms.RadioButton();
            this.label19 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.CB_RInstall = new System.Windows.Forms.CheckBox();
            this.Pan_Proxy = new System.Windows.Forms.Panel();
            this.Pan_ProxySetInfor = new System.Windows.Forms.Panel();
            this.Tb_TestProxy = new GarviLin.TitileButton();
            this.Tb_ProxyPassPort = new System.Windows.Forms.TextBox();
            this.Tb_ProxyUser = new System.Windows.Forms.TextBox();
            this.Tb_ProxyPort = new System.Windows.Forms.TextBox();
            this.Tb_ProxyServer = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Rb_ProxyOn = new System.Windows.Forms.RadioButton();
            this.Rb_ProxyOff = new System.Windows.Forms.RadioButton();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.asyncDownLoadTools1 = new WebDownload.AsyncDownLoadTools();
            this.Tb_Cancel = new GarviLin.TitileButton();
            this.Tb_Ok = new GarviLin.TitileButton();
            this.Tb_BackBase = new GarviLin.TitileButton();
            this.Pan_ButtonBar.SuspendLayout();
            this.Pan_FormBar.SuspendLayout();
            this.Pan_BaseSetting.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.Pan_DownLoadSet.SuspendLayout();
            this.Pan_SoftInstall.SuspendLayout();
            this.GB_SystemConfig.SuspendLayout();
            this.Pan_Proxy.SuspendLayout();
            this.Pan_ProxySetInfor.SuspendLayout();
            this.SuspendLayout();
            // 
            // Pan_ButtonBar
            // 
            this.Pan_ButtonBar.BackColor = System.Drawing.Color.Transparent;
            this.Pan_ButtonBar.Controls.Add(this.Tb_DownloadPathSetting);
            this.Pan_ButtonBar.Controls.Add(this.Tb_SoftDownloadSetting);
            this.Pan_ButtonBar.Controls.Add(this.Tb_ProxySetting);
            this.Pan_ButtonBar.Controls.Add(this.Tb_BaseSetting);
            this.Pan_ButtonBar.Location = new System.Drawing.Point(4, 15);
            this.Pan_ButtonBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Pan_ButtonBar.Name = "Pan_ButtonBar";
            this.Pan_ButtonBar.Size = new System.Drawing.Size(155, 310);
            this.Pan_ButtonBar.TabIndex = 0;
            // 
            // Tb_DownloadPathSetting
            // 
            this.Tb_DownloadPathSetting.BackColor = System.Drawing.Color.Transparent;
            this.Tb_DownloadPathSetting.Beselect = false;
            this.Tb_DownloadPathSetting.ButType = 4;
            this.Tb_DownloadPathSetting.DrawText = "路径设置";
            this.Tb_DownloadPathSetting.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Tb_DownloadPathSetting.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_DownloadPathSetting.IfOwnerDrawBackGround = false;
            this.Tb_DownloadPathSetting.Location = new System.Drawing.Point(23, 137);
            this.Tb_DownloadPathSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_DownloadPathSetting.Name = "Tb_DownloadPathSetting";
            this.Tb_DownloadPathSetting.SelectedState = 0;
            this.Tb_DownloadPathSetting.Size = new System.Drawing.Size(127, 28);
            this.Tb_DownloadPathSetting.State1 = 4;
            this.Tb_DownloadPathSetting.State2 = 1;
            this.Tb_DownloadPathSetting.State3 = 2;
            this.Tb_DownloadPathSetting.State4 = 3;
            this.Tb_DownloadPathSetting.TabIndex = 2;
            this.Tb_DownloadPathSetting.TextCenter = true;
            this.Tb_DownloadPathSetting.Textpoint = new System.Drawing.Point(5, 5);
            this.Tb_DownloadPathSetting.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_DownloadPathSetting.Click += new System.EventHandler(this.Tb_ProxySetting_Click);
            // 
            // Tb_SoftDownloadSetting
            // 
            this.Tb_SoftDownloadSetting.BackColor = System.Drawing.Color.Transparent;
            this.Tb_SoftDownloadSetting.Beselect = false;
            this.Tb_SoftDownloadSetting.ButType = 4;
            this.Tb_SoftDownloadSetting.DrawText = "软件游戏设置";
            this.Tb_SoftDownloadSetting.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Tb_SoftDownloadSetting.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_SoftDownloadSetting.IfOwnerDrawBackGround = false;
            this.Tb_SoftDownloadSetting.Location = new System.Drawing.Point(23, 94);
            this.Tb_SoftDownloadSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_SoftDownloadSetting.Name = "Tb_SoftDownloadSetting";
            this.Tb_SoftDownloadSetting.SelectedState = 0;
            this.Tb_SoftDownloadSetting.Size = new System.Drawing.Size(127, 28);
            this.Tb_SoftDownloadSetting.State1 = 4;
            this.Tb_SoftDownloadSetting.State2 = 1;
            this.Tb_SoftDownloadSetting.State3 = 2;
            this.Tb_SoftDownloadSetting.State4 = 3;
            this.Tb_SoftDownloadSetting.TabIndex = 2;
            this.Tb_SoftDownloadSetting.TextCenter = true;
            this.Tb_SoftDownloadSetting.Textpoint = new System.Drawing.Point(5, 5);
            this.Tb_SoftDownloadSetting.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_SoftDownloadSetting.Click += new System.EventHandler(this.Tb_ProxySetting_Click);
            // 
            // Tb_ProxySetting
            // 
            this.Tb_ProxySetting.BackColor = System.Drawing.Color.Transparent;
            this.Tb_ProxySetting.Beselect = false;
            this.Tb_ProxySetting.ButType = 4;
            this.Tb_ProxySetting.DrawText = "代理设置";
            this.Tb_ProxySetting.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Tb_ProxySetting.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_ProxySetting.IfOwnerDrawBackGround = false;
            this.Tb_ProxySetting.Location = new System.Drawing.Point(23, 51);
            this.Tb_ProxySetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_ProxySetting.Name = "Tb_ProxySetting";
            this.Tb_ProxySetting.SelectedState = 0;
            this.Tb_ProxySetting.Size = new System.Drawing.Size(127, 28);
            this.Tb_ProxySetting.State1 = 4;
            this.Tb_ProxySetting.State2 = 1;
            this.Tb_ProxySetting.State3 = 2;
            this.Tb_ProxySetting.State4 = 3;
            this.Tb_ProxySetting.TabIndex = 2;
            this.Tb_ProxySetting.TextCenter = true;
            this.Tb_ProxySetting.Textpoint = new System.Drawing.Point(5, 5);
            this.Tb_ProxySetting.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_ProxySetting.Click += new System.EventHandler(this.Tb_ProxySetting_Click);
            // 
            // Tb_BaseSetting
            // 
            this.Tb_BaseSetting.BackColor = System.Drawing.Color.Transparent;
            this.Tb_BaseSetting.Beselect = false;
            this.Tb_BaseSetting.ButType = 4;
            this.Tb_BaseSetting.DrawText = "基础设置";
            this.Tb_BaseSetting.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Tb_BaseSetting.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_BaseSetting.IfOwnerDrawBackGround = false;
            this.Tb_BaseSetting.Location = new System.Drawing.Point(23, 8);
            this.Tb_BaseSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_BaseSetting.Name = "Tb_BaseSetting";
            this.Tb_BaseSetting.SelectedState = 0;
            this.Tb_BaseSetting.Size = new System.Drawing.Size(127, 28);
            this.Tb_BaseSetting.State1 = 4;
            this.Tb_BaseSetting.State2 = 1;
            this.Tb_BaseSetting.State3 = 2;
            this.Tb_BaseSetting.State4 = 3;
            this.Tb_BaseSetting.TabIndex = 2;
            this.Tb_BaseSetting.TextCenter = true;
            this.Tb_BaseSetting.Textpoint = new System.Drawing.Point(5, 5);
            this.Tb_BaseSetting.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_BaseSetting.Click += new System.EventHandler(this.Tb_ProxySetting_Click);
            // 
            // Pan_FormBar
            // 
            this.Pan_FormBar.BackColor = System.Drawing.Color.Transparent;
            this.Pan_FormBar.Controls.Add(this.Pan_BaseSetting);
            this.Pan_FormBar.Controls.Add(this.Pan_DownLoadSet);
            this.Pan_FormBar.Controls.Add(this.Pan_SoftInstall);
            this.Pan_FormBar.Controls.Add(this.Pan_Proxy);
            this.Pan_FormBar.Location = new System.Drawing.Point(165, 14);
            this.Pan_FormBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Pan_FormBar.Name = "Pan_FormBar";
            this.Pan_FormBar.Size = new System.Drawing.Size(492, 311);
            this.Pan_FormBar.TabIndex = 0;
            // 
            // Pan_BaseSetting
            // 
            this.Pan_BaseSetting.BackColor = System.Drawing.Color.Transparent;
            this.Pan_BaseSetting.Controls.Add(this.groupBox1);
            this.Pan_BaseSetting.Controls.Add(this.Rb_CloseToClose);
            this.Pan_BaseSetting.Controls.Add(this.Rb_CloseToMin);
            this.Pan_BaseSetting.Controls.Add(this.Cb_ConectionClient);
            this.Pan_BaseSetting.Controls.Add(this.Cb_OpenStarHelper);
            this.Pan_BaseSetting.Controls.Add(this.label2);
            this.Pan_BaseSetting.Controls.Add(this.label1);
            this.Pan_BaseSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pan_BaseSetting.Location = new System.Drawing.Point(0, 0);
            this.Pan_BaseSetting.Name = "Pan_BaseSetting";
            this.Pan_BaseSetting.Size = new System.Drawing.Size(492, 311);
            this.Pan_BaseSetting.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Pb_DriverInfo);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.Tb_SavePath);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.Lab_DriverInfo);
            this.groupBox1.Controls.Add(this.Tb_OpenSavePath);
            this.groupBox1.Controls.Add(this.Tb_Brow);
            this.groupBox1.Location = new System.Drawing.Point(13, 143);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(466, 165);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "缓存管理";
            // 
            // Pb_DriverInfo
            // 
            this.Pb_DriverInfo.Location = new System.Drawing.Point(31, 113);
            this.Pb_DriverInfo.Name = "Pb_DriverInfo";
            this.Pb_DriverInfo.Size = new System.Drawing.Size(294, 17);
            this.Pb_DriverInfo.TabIndex = 9;
            this.Pb_DriverInfo.Value = 50;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label4.Location = new System.Drawing.Point(27, 79);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 17);
            this.label4.TabIndex = 3;
            this.label4.Text = "保存位置:";
            // 
            // Tb_SavePath
            // 
            this.Tb_SavePath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Tb_SavePath.Location = new System.Drawing.Point(92, 76);
            this.Tb_SavePath.Name = "Tb_SavePath";
            this.Tb_SavePath.ReadOnly = true;
            this.Tb_SavePath.Size = new System.Drawing.Size(233, 23);
            this.Tb_SavePath.TabIndex = 5;
            this.Tb_SavePath.Text = "D:\\";
            this.Tb_SavePath.TextChanged += new System.EventHandler(this.Tb_SavePath_TextChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
            this.label18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label18.Location = new System.Drawing.Point(27, 39);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(332, 17);
            this.label18.TabIndex = 3;
            this.label18.Text = "保留缓存文件会大大加速助手速度，但会消耗一定的硬盘空间";
            // 
            // Lab_DriverInfo
            // 
            this.Lab_DriverInfo.AutoSize = true;
            this.Lab_DriverInfo.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Lab_DriverInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Lab_DriverInfo.Location = new System.Drawing.Point(27, 133);
            this.Lab_DriverInfo.Name = "Lab_DriverInfo";
            this.Lab_DriverInfo.Size = new System.Drawing.Size(298, 17);
            this.Lab_DriverInfo.TabIndex = 3;
            this.Lab_DriverInfo.Text = "磁盘总空间：30G,剩余空间:15G,手机助手使用空间:2G";
            // 
            // Tb_OpenSavePath
            // 
            this.Tb_OpenSavePath.BackColor = System.Drawing.Color.Transparent;
            this.Tb_OpenSavePath.Beselect = false;
            this.Tb_OpenSavePath.ButType = 0;
            this.Tb_OpenSavePath.DrawText = "打开";
            this.Tb_OpenSavePath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Tb_OpenSavePath.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_OpenSavePath.IfOwnerDrawBackGround = false;
            this.Tb_OpenSavePath.Location = new System.Drawing.Point(341, 76);
            this.Tb_OpenSavePath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_OpenSavePath.Name = "Tb_OpenSavePath";
            this.Tb_OpenSavePath.SelectedState = 1;
            this.Tb_OpenSavePath.Size = new System.Drawing.Size(95, 23);
            this.Tb_OpenSavePath.State1 = 0;
            this.Tb_OpenSavePath.State2 = 1;
            this.Tb_OpenSavePath.State3 = 2;
            this.Tb_OpenSavePath.State4 = 3;
            this.Tb_OpenSavePath.TabIndex = 7;
            this.Tb_OpenSavePath.TextCenter = true;
            this.Tb_OpenSavePath.Textpoint = new System.Drawing.Point(30, 4);
            this.Tb_OpenSavePath.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_OpenSavePath.Click += new System.EventHandler(this.Link_OpenSavePath_Click);
            // 
            // Tb_Brow
            // 
            this.Tb_Brow.BackColor = System.Drawing.Color.Transparent;
            this.Tb_Brow.Beselect = false;
            this.Tb_Brow.ButType = 0;
            this.Tb_Brow.DrawText = "修改";
            this.Tb_Brow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Tb_Brow.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Brow.IfOwnerDrawBackGround = false;
            this.Tb_Brow.Location = new System.Drawing.Point(341, 113);
            this.Tb_Brow.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Brow.Name = "Tb_Brow";
            this.Tb_Brow.SelectedState = 1;
            this.Tb_Brow.Size = new System.Drawing.Size(95, 23);
            this.Tb_Brow.State1 = 0;
            this.Tb_Brow.State2 = 1;
            this.Tb_Brow.State3 = 2;
            this.Tb_Brow.State4 = 3;
            this.Tb_Brow.TabIndex = 7;
            this.Tb_Brow.TextCenter = true;
            this.Tb_Brow.Textpoint = new System.Drawing.Point(30, 4);
            this.Tb_Brow.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Brow.Click += new System.EventHandler(this.Tb_Brow_Click);
            // 
            // Rb_CloseToClose
            // 
            this.Rb_CloseToClose.AutoSize = true;
            this.Rb_CloseToClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Rb_CloseToClose.Location = new System.Drawing.Point(94, 110);
            this.Rb_CloseToClose.Name = "Rb_CloseToClose";
            this.Rb_CloseToClose.Size = new System.Drawing.Size(158, 21);
            this.Rb_CloseToClose.TabIndex = 4;
            this.Rb_CloseToClose.TabStop = true;
            this.Rb_CloseToClose.Text = "点击关闭按钮时直接关闭";
            this.Rb_CloseToClose.UseVisualStyleBackColor = true;
            this.Rb_CloseToClose.CheckedChanged += new System.EventHandler(this.Rb_CloseToClose_CheckedChanged);
            // 
            // Rb_CloseToMin
            // 
            this.Rb_CloseToMin.AutoSize = true;
            this.Rb_CloseToMin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Rb_CloseToMin.Location = new System.Drawing.Point(94, 87);
            this.Rb_CloseToMin.Name = "Rb_CloseToMin";
            this.Rb_CloseToMin.Size = new System.Drawing.Size(182, 21);
            this.Rb_CloseToMin.TabIndex = 3;
            this.Rb_CloseToMin.TabStop = true;
            this.Rb_CloseToMin.Text = "点击关闭按钮时最小化到托盘";
            this.Rb_CloseToMin.UseVisualStyleBackColor = true;
            this.Rb_CloseToMin.CheckedChanged += new System.EventHandler(this.Rb_CloseToMin_CheckedChanged);
            // 
            // Cb_ConectionClient
            // 
            this.Cb_ConectionClient.AutoSize = true;
            this.Cb_ConectionClient.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Cb_ConectionClient.Location = new System.Drawing.Point(94, 51);
            this.Cb_ConectionClient.Name = "Cb_ConectionClient";
            this.Cb_ConectionClient.Size = new System.Drawing.Size(99, 21);
            this.Cb_ConectionClient.TabIndex = 2;
            this.Cb_ConectionClient.Text = "自动连接设备";
            this.Cb_ConectionClient.UseVisualStyleBackColor = true;
            this.Cb_ConectionClient.CheckedChanged += new System.EventHandler(this.Cb_ConectionClient_CheckedChanged);
            // 
            // Cb_OpenStarHelper
            // 
            this.Cb_OpenStarHelper.AutoSize = true;
            this.Cb_OpenStarHelper.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Cb_OpenStarHelper.Location = new System.Drawing.Point(94, 27);
            this.Cb_OpenStarHelper.Name = "Cb_OpenStarHelper";
            this.Cb_OpenStarHelper.Size = new System.Drawing.Size(195, 21);
            this.Cb_OpenStarHelper.TabIndex = 1;
            this.Cb_OpenStarHelper.Text = "手机连接电脑自动启动手机助手";
            this.Cb_OpenStarHelper.UseVisualStyleBackColor = true;
            this.Cb_OpenStarHelper.CheckedChanged += new System.EventHandler(this.Cb_OpenStarHelper_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label2.Location = new System.Drawing.Point(44, 87);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "关闭:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label1.Location = new System.Drawing.Point(44, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "启动:";
            // 
            // Pan_DownLoadSet
            // 
            this.Pan_DownLoadSet.BackColor = System.Drawing.Color.Transparent;
            this.Pan_DownLoadSet.Controls.Add(this.label21);
            this.Pan_DownLoadSet.Controls.Add(this.Tb_EBookPath);
            this.Pan_DownLoadSet.Controls.Add(this.Tb_WallpaperPath);
            this.Pan_DownLoadSet.Controls.Add(this.Tb_VideoPath);
            this.Pan_DownLoadSet.Controls.Add(this.label16);
            this.Pan_DownLoadSet.Controls.Add(this.Tb_AudioPath);
            this.Pan_DownLoadSet.Controls.Add(this.label14);
            this.Pan_DownLoadSet.Controls.Add(this.label15);
            this.Pan_DownLoadSet.Controls.Add(this.label10);
            this.Pan_DownLoadSet.Controls.Add(this.label13);
            this.Pan_DownLoadSet.Controls.Add(this.label12);
            this.Pan_DownLoadSet.Controls.Add(this.label11);
            this.Pan_DownLoadSet.Controls.Add(this.label9);
            this.Pan_DownLoadSet.Controls.Add(this.label8);
            this.Pan_DownLoadSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pan_DownLoadSet.Location = new System.Drawing.Point(0, 0);
            this.Pan_DownLoadSet.Name = "Pan_DownLoadSet";
            this.Pan_DownLoadSet.Size = new System.Drawing.Size(492, 311);
            this.Pan_DownLoadSet.TabIndex = 3;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
            this.label21.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.label21.Location = new System.Drawing.Point(222, 236);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(116, 17);
            this.label21.TabIndex = 5;
            this.label21.Text = "电子书路径不能修改";
            // 
            // Tb_EBookPath
            // 
            this.Tb_EBookPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Tb_EBookPath.Location = new System.Drawing.Point(220, 209);
            this.Tb_EBookPath.MaxLength = 30;
            this.Tb_EBookPath.Name = "Tb_EBookPath";
            this.Tb_EBookPath.ReadOnly = true;
            this.Tb_EBookPath.Size = new System.Drawing.Size(210, 23);
            this.Tb_EBookPath.TabIndex = 1;
            this.Tb_EBookPath.Text = "JalleToEBook";
            this.Tb_EBookPath.TextChanged += new System.EventHandler(this.Tb_EBookPath_TextChanged);
            // 
            // Tb_WallpaperPath
            // 
            this.Tb_WallpaperPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Tb_WallpaperPath.Location = new System.Drawing.Point(220, 149);
            this.Tb_WallpaperPath.MaxLength = 30;
            this.Tb_WallpaperPath.Name = "Tb_WallpaperPath";
            this.Tb_WallpaperPath.Size = new System.Drawing.Size(210, 23);
            this.Tb_WallpaperPath.TabIndex = 1;
            this.Tb_WallpaperPath.Text = "WallPaper";
            this.Tb_WallpaperPath.TextChanged += new System.EventHandler(this.Tb_WallpaperPath_TextChanged);
            // 
            // Tb_VideoPath
            // 
            this.Tb_VideoPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Tb_VideoPath.Location = new System.Drawing.Point(220, 93);
            this.Tb_VideoPath.MaxLength = 30;
            this.Tb_VideoPath.Name = "Tb_VideoPath";
            this.Tb_VideoPath.Size = new System.Drawing.Size(210, 23);
            this.Tb_VideoPath.TabIndex = 1;
            this.Tb_VideoPath.Text = "Video";
            this.Tb_VideoPath.TextChanged += new System.EventHandler(this.Tb_VideoPath_TextChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label16.Location = new System.Drawing.Point(141, 209);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(73, 17);
            this.label16.TabIndex = 0;
            this.label16.Text = "手机存储卡\\";
            // 
            // Tb_AudioPath
            // 
            this.Tb_AudioPath.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.Tb_AudioPath.Location = new System.Drawing.Point(220, 24);
            this.Tb_AudioPath.MaxLength = 30;
            this.Tb_AudioPath.Name = "Tb_AudioPath";
            this.Tb_AudioPath.Size = new System.Drawing.Size(210, 23);
            this.Tb_AudioPath.TabIndex = 1;
            this.Tb_AudioPath.Text = "Audio";
            this.Tb_AudioPath.TextChanged += new System.EventHandler(this.Tb_AudioPath_TextChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label14.Location = new System.Drawing.Point(141, 149);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(73, 17);
            this.label14.TabIndex = 0;
            this.label14.Text = "手机存储卡\\";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label15.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label15.Location = new System.Drawing.Point(46, 209);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(95, 17);
            this.label15.TabIndex = 0;
            this.label15.Text = "电子书保存地址:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.label10.Location = new System.Drawing.Point(222, 52);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(177, 17);
            this.label10.TabIndex = 0;
            this.label10.Text = "输入您手机中的目录名,如\"音乐\"";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label13.Location = new System.Drawing.Point(35, 149);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(107, 17);
            this.label13.TabIndex = 0;
            this.label13.Text = "图片壁纸保存地址:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label12.Location = new System.Drawing.Point(141, 93);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(73, 17);
            this.label12.TabIndex = 0;
            this.label12.Text = "手机存储卡\\";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label11.Location = new System.Drawing.Point(35, 93);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(107, 17);
            this.label11.TabIndex = 0;
            this.label11.Text = "视频文件保存地址:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label9.Location = new System.Drawing.Point(141, 24);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(73, 17);
            this.label9.TabIndex = 0;
            this.label9.Text = "手机存储卡\\";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label8.Location = new System.Drawing.Point(35, 23);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(107, 17);
            this.label8.TabIndex = 0;
            this.label8.Text = "音乐铃声保存地址:";
            // 
            // Pan_SoftInstall
            // 
            this.Pan_SoftInstall.BackColor = System.Drawing.Color.Transparent;
            this.Pan_SoftInstall.Controls.Add(this.GB_SystemConfig);
            this.Pan_SoftInstall.Controls.Add(this.label19);
            this.Pan_SoftInstall.Controls.Add(this.label17);
            this.Pan_SoftInstall.Controls.Add(this.CB_RInstall);
            this.Pan_SoftInstall.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pan_SoftInstall.Location = new System.Drawing.Point(0, 0);
            this.Pan_SoftInstall.Name = "Pan_SoftInstall";
            this.Pan_SoftInstall.Size = new System.Drawing.Size(492, 311);
            this.Pan_SoftInstall.TabIndex = 1;
            // 
            // GB_SystemConfig
            // 
            this.GB_SystemConfig.Controls.Add(this.label20);
            this.GB_SystemConfig.Controls.Add(this.Rb_InstallToRom);
            this.GB_SystemConfig.Controls.Add(this.Rb_InstallToSdCard);
            this.GB_SystemConfig.Enabled = false;
            this.GB_SystemConfig.Location = new System.Drawing.Point(28, 96);
            this.GB_SystemConfig.Name = "GB_SystemConfig";
            this.GB_SystemConfig.Size = new System.Drawing.Size(445, 170);
            this.GB_SystemConfig.TabIndex = 6;
            this.GB_SystemConfig.TabStop = false;
            this.GB_SystemConfig.Text = "系统配置";
            this.GB_SystemConfig.Visible = false;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
            this.label20.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.label20.Location = new System.Drawing.Point(13, 101);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(225, 17);
            this.label20.TabIndex = 5;
            this.label20.Text = "仅支持2.2以上系统(部分HTC手机不支持)";
            // 
            // Rb_InstallToRom
            // 
            this.Rb_InstallToRom.AutoSize = true;
            this.Rb_InstallToRom.Checked = true;
            this.Rb_InstallToRom.Location = new System.Drawing.Point(16, 41);
            this.Rb_InstallToRom.Name = "Rb_InstallToRom";
            this.Rb_InstallToRom.Size = new System.Drawing.Size(110, 21);
            this.Rb_InstallToRom.TabIndex = 2;
            this.Rb_InstallToRom.TabStop = true;
            this.Rb_InstallToRom.Text = "安装应用到手机";
            this.Rb_InstallToRom.UseVisualStyleBackColor = true;
            this.Rb_InstallToRom.CheckedChanged += new System.EventHandler(this.Rb_InstallToRom_CheckedChanged);
            // 
            // Rb_InstallToSdCard
            // 
            this.Rb_InstallToSdCard.AutoSize = true;
            this.Rb_InstallToSdCard.Location = new System.Drawing.Point(16, 70);
            this.Rb_InstallToSdCard.Name = "Rb_InstallToSdCard";
            this.Rb_InstallToSdCard.Size = new System.Drawing.Size(114, 21);
            this.Rb_InstallToSdCard.TabIndex = 3;
            this.Rb_InstallToSdCard.TabStop = true;
            this.Rb_InstallToSdCard.Text = "安装应用到SD卡";
            this.Rb_InstallToSdCard.UseVisualStyleBackColor = true;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.label19.Location = new System.Drawing.Point(32, 29);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(35, 17);
            this.label19.TabIndex = 5;
            this.label19.Text = "安装:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
            this.label17.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(47)))), ((int)(((byte)(0)))));
            this.label17.Location = new System.Drawing.Point(33, 61);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(380, 17);
            this.label17.TabIndex = 4;
            this.label17.Text = "覆盖手机中的相同软件后，您该软件的数据可能会丢失，请谨慎选择！";
            // 
            // CB_RInstall
            // 
            this.CB_RInstall.AutoSize = true;
            this.CB_RInstall.Checked = true;
            this.CB_RInstall.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_RInstall.Location = new System.Drawing.Point(73, 31);
            this.CB_RInstall.Name = "CB_RInstall";
            this.CB_RInstall.Size = new System.Drawing.Size(99, 21);
            this.CB_RInstall.TabIndex = 1;
            this.CB_RInstall.Text = "默认覆盖安装";
            this.CB_RInstall.UseVisualStyleBackColor = true;
            this.CB_RInstall.CheckedChanged += new System.EventHandler(this.CB_RInstall_CheckedChanged);
            // 
            // Pan_Proxy
            // 
            this.Pan_Proxy.BackColor = System.Drawing.Color.Transparent;
            this.Pan_Proxy.Controls.Add(this.Pan_ProxySetInfor);
            this.Pan_Proxy.Controls.Add(this.Rb_ProxyOn);
            this.Pan_Proxy.Controls.Add(this.Rb_ProxyOff);
            this.Pan_Proxy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pan_Proxy.Location = new System.Drawing.Point(0, 0);
            this.Pan_Proxy.Name = "Pan_Proxy";
            this.Pan_Proxy.Size = new System.Drawing.Size(492, 311);
            this.Pan_Proxy.TabIndex = 1;
            // 
            // Pan_ProxySetInfor
            // 
            this.Pan_ProxySetInfor.Controls.Add(this.Tb_TestProxy);
            this.Pan_ProxySetInfor.Controls.Add(this.Tb_ProxyPassPort);
            this.Pan_ProxySetInfor.Controls.Add(this.Tb_ProxyUser);
            this.Pan_ProxySetInfor.Controls.Add(this.Tb_ProxyPort);
            this.Pan_ProxySetInfor.Controls.Add(this.Tb_ProxyServer);
            this.Pan_ProxySetInfor.Controls.Add(this.label7);
            this.Pan_ProxySetInfor.Controls.Add(this.label6);
            this.Pan_ProxySetInfor.Controls.Add(this.label5);
            this.Pan_ProxySetInfor.Controls.Add(this.label3);
            this.Pan_ProxySetInfor.Enabled = false;
            this.Pan_ProxySetInfor.Location = new System.Drawing.Point(32, 78);
            this.Pan_ProxySetInfor.Name = "Pan_ProxySetInfor";
            this.Pan_ProxySetInfor.Size = new System.Drawing.Size(450, 148);
            this.Pan_ProxySetInfor.TabIndex = 2;
            // 
            // Tb_TestProxy
            // 
            this.Tb_TestProxy.BackColor = System.Drawing.Color.Transparent;
            this.Tb_TestProxy.Beselect = false;
            this.Tb_TestProxy.ButType = 0;
            this.Tb_TestProxy.DrawText = "测试代理";
            this.Tb_TestProxy.Enabled = false;
            this.Tb_TestProxy.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Tb_TestProxy.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_TestProxy.IfOwnerDrawBackGround = false;
            this.Tb_TestProxy.Location = new System.Drawing.Point(322, 113);
            this.Tb_TestProxy.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_TestProxy.Name = "Tb_TestProxy";
            this.Tb_TestProxy.SelectedState = 1;
            this.Tb_TestProxy.Size = new System.Drawing.Size(95, 23);
            this.Tb_TestProxy.State1 = 0;
            this.Tb_TestProxy.State2 = 1;
            this.Tb_TestProxy.State3 = 2;
            this.Tb_TestProxy.State4 = 0;
            this.Tb_TestProxy.TabIndex = 7;
            this.Tb_TestProxy.TextCenter = true;
            this.Tb_TestProxy.Textpoint = new System.Drawing.Point(15, 5);
            this.Tb_TestProxy.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_TestProxy.Click += new System.EventHandler(this.Tb_TestProxy_Click);
            // 
            // Tb_ProxyPassPort
            // 
            this.Tb_ProxyPassPort.Location = new System.Drawing.Point(264, 65);
            this.Tb_ProxyPassPort.Name = "Tb_ProxyPassPort";
            this.Tb_ProxyPassPort.PasswordChar = '*';
            this.Tb_ProxyPassPort.Size = new System.Drawing.Size(110, 23);
            this.Tb_ProxyPassPort.TabIndex = 6;
            this.Tb_ProxyPassPort.TextChanged += new System.EventHandler(this.Tb_ProxyPassPort_TextChanged);
            this.Tb_ProxyPassPort.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Tb_ProxyServer_KeyUp);
            // 
            // Tb_ProxyUser
            // 
            this.Tb_ProxyUser.Location = new System.Drawing.Point(97, 65);
            this.Tb_ProxyUser.Name = "Tb_ProxyUser";
            this.Tb_ProxyUser.Size = new System.Drawing.Size(104, 23);
            this.Tb_ProxyUser.TabIndex = 5;
            this.Tb_ProxyUser.TextChanged += new System.EventHandler(this.Tb_ProxyPassPort_TextChanged);
            this.Tb_ProxyUser.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Tb_ProxyServer_KeyUp);
            // 
            // Tb_ProxyPort
            // 
            this.Tb_ProxyPort.Location = new System.Drawing.Point(264, 28);
            this.Tb_ProxyPort.Name = "Tb_ProxyPort";
            this.Tb_ProxyPort.Size = new System.Drawing.Size(110, 23);
            this.Tb_ProxyPort.TabIndex = 4;
            this.Tb_ProxyPort.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Tb_ProxyServer_KeyUp);
            // 
            // Tb_ProxyServer
            // 
            this.Tb_ProxyServer.Location = new System.Drawing.Point(98, 29);
            this.Tb_ProxyServer.Name = "Tb_ProxyServer";
            this.Tb_ProxyServer.Size = new System.Drawing.Size(103, 23);
            this.Tb_ProxyServer.TabIndex = 3;
            this.Tb_ProxyServer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Tb_ProxyServer_KeyUp);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(217, 65);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 17);
            this.label7.TabIndex = 0;
            this.label7.Text = "密码:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(38, 68);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 17);
            this.label6.TabIndex = 0;
            this.label6.Text = "用户名:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(217, 29);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 17);
            this.label5.TabIndex = 0;
            this.label5.Text = "端口:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "代理服务器:";
            // 
            // Rb_ProxyOn
            // 
            this.Rb_ProxyOn.AutoSize = true;
            this.Rb_ProxyOn.Location = new System.Drawing.Point(32, 54);
            this.Rb_ProxyOn.Name = "Rb_ProxyOn";
            this.Rb_ProxyOn.Size = new System.Drawing.Size(110, 21);
            this.Rb_ProxyOn.TabIndex = 2;
            this.Rb_ProxyOn.Text = "自定义代理设置";
            this.Rb_ProxyOn.UseVisualStyleBackColor = true;
            this.Rb_ProxyOn.CheckedChanged += new System.EventHandler(this.Rb_ProxyOn_CheckedChanged);
            // 
            // Rb_ProxyOff
            // 
            this.Rb_ProxyOff.AutoSize = true;
            this.Rb_ProxyOff.Checked = true;
            this.Rb_ProxyOff.Location = new System.Drawing.Point(32, 21);
            this.Rb_ProxyOff.Name = "Rb_ProxyOff";
            this.Rb_ProxyOff.Size = new System.Drawing.Size(86, 21);
            this.Rb_ProxyOff.TabIndex = 0;
            this.Rb_ProxyOff.TabStop = true;
            this.Rb_ProxyOff.Text = "不使用代理";
            this.Rb_ProxyOff.UseVisualStyleBackColor = true;
            this.Rb_ProxyOff.CheckedChanged += new System.EventHandler(this.Rb_ProxyOff_CheckedChanged);
            // 
            // asyncDownLoadTools1
            // 
            this.asyncDownLoadTools1.BaseAddress = "";
            this.asyncDownLoadTools1.CachePolicy = null;
            this.asyncDownLoadTools1.Credentials = null;
            this.asyncDownLoadTools1.Encoding = ((System.Text.Encoding)(resources.GetObject("asyncDownLoadTools1.Encoding")));
            this.asyncDownLoadTools1.Headers = ((System.Net.WebHeaderCollection)(resources.GetObject("asyncDownLoadTools1.Headers")));
            this.asyncDownLoadTools1.QueryString = ((System.Collections.Specialized.NameValueCollection)(resources.GetObject("asyncDownLoadTools1.QueryString")));
            this.asyncDownLoadTools1.UseDefaultCredentials = false;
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
            this.Tb_Cancel.Location = new System.Drawing.Point(544, 336);
            this.Tb_Cancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Cancel.Name = "Tb_Cancel";
            this.Tb_Cancel.SelectedState = 1;
            this.Tb_Cancel.Size = new System.Drawing.Size(103, 29);
            this.Tb_Cancel.State1 = 0;
            this.Tb_Cancel.State2 = 1;
            this.Tb_Cancel.State3 = 2;
            this.Tb_Cancel.State4 = 3;
            this.Tb_Cancel.TabIndex = 1;
            this.Tb_Cancel.TextCenter = true;
            this.Tb_Cancel.Textpoint = new System.Drawing.Point(30, 5);
            this.Tb_Cancel.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Cancel.Click += new System.EventHandler(this.Tb_Cancel_Click);
            // 
            // Tb_Ok
            // 
            this.Tb_Ok.BackColor = System.Drawing.Color.Transparent;
            this.Tb_Ok.Beselect = false;
            this.Tb_Ok.ButType = 0;
            this.Tb_Ok.DrawText = "确定";
            this.Tb_Ok.ForeColor = System.Drawing.Color.White;
            this.Tb_Ok.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Ok.IfOwnerDrawBackGround = false;
            this.Tb_Ok.Location = new System.Drawing.Point(422, 336);
            this.Tb_Ok.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_Ok.Name = "Tb_Ok";
            this.Tb_Ok.SelectedState = 1;
            this.Tb_Ok.Size = new System.Drawing.Size(103, 29);
            this.Tb_Ok.State1 = 0;
            this.Tb_Ok.State2 = 1;
            this.Tb_Ok.State3 = 2;
            this.Tb_Ok.State4 = 3;
            this.Tb_Ok.TabIndex = 1;
            this.Tb_Ok.TextCenter = true;
            this.Tb_Ok.Textpoint = new System.Drawing.Point(30, 5);
            this.Tb_Ok.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Ok.Click += new System.EventHandler(this.Tb_Ok_Click);
            // 
            // Tb_BackBase
            // 
            this.Tb_BackBase.BackColor = System.Drawing.Color.Transparent;
            this.Tb_BackBase.Beselect = false;
            this.Tb_BackBase.ButType = 0;
            this.Tb_BackBase.DrawText = "恢复默认设置";
            this.Tb_BackBase.ForeColor = System.Drawing.Color.White;
            this.Tb_BackBase.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_BackBase.IfOwnerDrawBackGround = false;
            this.Tb_BackBase.Location = new System.Drawing.Point(295, 336);
            this.Tb_BackBase.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Tb_BackBase.Name = "Tb_BackBase";
            this.Tb_BackBase.SelectedState = 1;
            this.Tb_BackBase.Size = new System.Drawing.Size(103, 29);
            this.Tb_BackBase.State1 = 0;
            this.Tb_BackBase.State2 = 1;
            this.Tb_BackBase.State3 = 2;
            this.Tb_BackBase.State4 = 3;
            this.Tb_BackBase.TabIndex = 1;
            this.Tb_BackBase.TextCenter = true;
            this.Tb_BackBase.Textpoint = new System.Drawing.Point(5, 5);
            this.Tb_BackBase.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_BackBase.Click += new System.EventHandler(this.Tb_BackBase_Click);
            // 
            // Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 377);
            this.Controls.Add(this.Tb_Cancel);
            this.Controls.Add(this.Tb_Ok);
            this.Controls.Add(this.Tb_BackBase);
            this.Controls.Add(this.Pan_FormBar);
            this.Controls.Add(this.Pan_ButtonBar);
            this.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Setting";
            this.Padding = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置面板";
            this.Load += new System.EventHandler(this.Setting_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Setting_Paint);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Setting_FormClosing);
            this.Pan_ButtonBar.ResumeLayout(false);
            this.Pan_FormBar.ResumeLayout(false);
            this.Pan_BaseSetting.ResumeLayout(false);
            this.Pan_BaseSetting.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.Pan_DownLoadSet.ResumeLayout(false);
            this.Pan_DownLoadSet.PerformLayout();
            this.Pan_SoftInstall.ResumeLayout(false);
            this.Pan_SoftInstall.PerformLayout();
            this.GB_SystemConfig.ResumeLayout(false);
            this.GB_SystemConfig.PerformLayout();
            this.Pan_Proxy.ResumeLayout(false);
            this.Pan_Proxy.PerformLayout();
            this.Pan_ProxySetInfor.ResumeLayout(false);
            this.Pan_ProxySetInfor.PerformLayout();
            this.ResumeLayout(false);

        }

        public Setting()
        {
            InitializeComponent();


            if (SettingTools.Configration != null)
            {
                // Called on the global instance before it is cloned, so whatever state this call
                // sets is carried into st.
                SettingTools.Configration.GetSetting();
                            
            }
            // All edits go to this clone. Ok swaps it in as the global configuration; Cancel
            // simply closes and discards it.
            st = SettingTools.Configration.Clone() as SettingTools;

            #region Base Setting Initial
            // Assigning control values here raises the CheckedChanged and TextChanged handlers,
            // which write the same values back into st.
            Cb_OpenStarHelper.Checked = st.OpenStarHelper;
            // Any CloseType other than CloseToClose selects the minimise option. Checking either
            // radio raises its CheckedChanged handler, which writes the matching CloseType back
            // into st.
            if (st.CloseToClose == CloseType.CloseToClose)
                Rb_CloseToClose.Checked = true;
            else Rb_CloseToMin.Checked = true;
            // The TextChanged handler for this box is empty, so st.Savepath changes only through
            // EndMove.
            Tb_SavePath.Text = st.Savepath;
            #endregion
            
            #region Proxy Initial
            // Checking Rb_ProxyOn also enables the proxy detail panel through
            // Rb_ProxyOn_CheckedChanged.
            if (st.SetProxy)  Rb_ProxyOn.Checked = true;
            else Rb_ProxyOff.Checked = true;
            // Neither the proxy user nor the password box has a TextChanged handler that writes to
            // st, so these assignments do not touch st. The proxy fields reach st only on KeyUp.
            Tb_ProxyUser.Text = st.ProxyUser;
            Tb_ProxyServer.Text = st.ProxyServer;
            Tb_ProxyPort.Text = st.ProxyPort;
            Tb_ProxyPassPort.Text = st.ProxyPassPort;
            #endregion

            #region DownLoad Setting
            // This is set without reading st. Its handler is empty and its group box is hidden, so
            // it has no effect on the configuration.
            Rb_InstallToRom.Checked = true;
            // The e-book box is read-only, yet its TextChanged handler still runs here and stores
            // back the value just read.
            Tb_EBookPath.Text = st.EBookSaveDir;
            Tb_AudioPath.Text = st.AudioSaveDir;
            Tb_VideoPath.Text = st.VideoSaveDir;
            Tb_WallpaperPath.Text = st.WallPaperSaveDir;
             #endregion

            #region Soft install and drive downloadsetting
            CB_RInstall.Checked = st.Rinstall;
            #endregion

            Cb_ConectionClient.Checked = st.ConectionClient;
        }

        /// <summary>
        /// Scans each row left to right, starting a run at an opaque pixel. A run is closed and
        /// added when a pixel with alpha below 100 or the last column is reached.
        /// </summary>
        private Region BmpRgn(Bitmap Picture, Color TransparentColor)
        {
            int iWidth = Picture.Width;
            int iHeight = Picture.Height;

            Region rgn = new Region();
            // A new Region() covers the whole plane, so it is emptied before the runs are unioned
            // in.
            rgn.MakeEmpty();
            bool InRegion;
            Color PixelColor;
            Rectangle trect = new Rectangle();
            trect.Height = 1;
            int j = 0;
            int i = 0;
            for (i = 0; i < iHeight; i++)
            {
                InRegion = true;
                for (j = 0; j < iWidth; j++)
                {
                    PixelColor = Picture.GetPixel(j, i);
                    // The run width is j minus the start column. A run starting at column 3 that
                    // meets a transparent pixel at column 7 gets width 4 and covers columns 3 to
                    // 6.
                    if (PixelColor.A < 100 || j== iWidth-1 )
                    {
                         if (InRegion==false)
                        {
                            trect.Width = j - trect.X;
                            rgn.Union(trect);
                        }
                    }
                    else
                    {
                        if(InRegion==true)
                        {
                            trect.X = j;
                            trect.Y = i;
                        }
                    }
                    // A new run starts only after a pixel equal to TransparentColor. An opaque
                    // pixel of any other colour sets this false, so the current run continues.
                    InRegion = (PixelColor == TransparentColor);
                }
            }
            return rgn;
        }

        /// <summary>
        /// Builds a region from one 1×1 rectangle per pixel whose alpha exceeds 100.
        /// </summary>
        private Region BmpRgn(Bitmap Picture)
        {
            int iWidth = Picture.Width;
            int iHeight = Picture.Height;

            Color PixelColor;

            GraphicsPath path = new GraphicsPath();
            int j = 0;
            int i = 0;
            for (i = 0; i < iHeight; i++)
            {
               
                for (j = 0; j < iWidth; j++)
                {
                    PixelColor = Picture.GetPixel(j, i);
                    // Each opaque pixel adds its own rectangle, so a fully opaque 10×10 image adds
                    // 100 rectangles to the path.
                    if (PixelColor.A > 100 )
                    {
                        Rectangle trect;
                        trect = new Rectangle();
                        trect.X = j;
                        trect.Y = i;
                        trect.Width = 1;
                        trect.Height = 1;
                        path.AddRectangle(trect);
                    }
                }
            }
            path.CloseAllFigures();
            return new Region(path);
        }

        private void Setting_Load(object sender, EventArgs e)
        {
            Tb_BaseSetting.UpdateImage(StaticImageTools.AutoButtonImage ,25);
            // Base settings is the initial page. selectedTb is set here because the navigation and
            // reset handlers dereference it.
            Tb_BaseSetting.Beselect = true;
            // Setting this avoids a null dereference when the user first clicks a navigation
            // button or reset.
            selectedTb = Tb_BaseSetting;
            Tb_DownloadPathSetting.UpdateImage(StaticImageTools.AutoButtonImage, 25);
            Tb_ProxySetting.UpdateImage(StaticImageTools.AutoButtonImage, 25);
            Tb_SoftDownloadSetting.UpdateImage(StaticImageTools.AutoButtonImage, 25);
            Tb_Ok.UpdateImage(StaticImageTools.AutoButtonImage, 25);
            Tb_Cancel.UpdateImage(StaticImageTools.AutoButtonImage, 25);
            Tb_BackBase.UpdateImage(StaticImageTools.AutoButtonImage, 25);
            Tb_OpenSavePath.UpdateImage(StaticImageTools.AutoButtonImagewhite, 25);
            Tb_Brow.UpdateImage(StaticImageTools.AutoButtonImagewhite, 25);
            Tb_TestProxy.UpdateImage(StaticImageTools.AutoButtonImagewhite, 25);

            // The image is loaded from the images folder under the startup path. A missing file
            // throws here, during Load.
            Pan_FormBar.BackgroundImage = new Bitmap(Application.StartupPath + "/images/BasePage/bg_frame.png");
            Pan_FormBar.BackgroundImageLayout = ImageLayout.Stretch;

            
            //根据代理服务器端口号是否为空设置测试代理按钮状态
            if (!Tb_ProxyServer.Text.Equals(string.Empty) && !Tb_ProxyPort.Text.Equals(string.Empty))
            {
                Tb_TestProxy.Enabled = true;
            }
            else { Tb_TestProxy.Enabled = false; }

            // Replaces the designer placeholders with figures for the drive holding st.Savepath.
            GetDriveInfo();

        }

        /// <summary>
        /// 获取缓存目录分区信息
        /// </summary>
        private void GetDriveInfo() 
        {
            // Only the root of the save path is queried, so "D:\Data\Cache" reports drive "D:\".
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(st.Savepath));
            // Restores the block style, since a cache move switches the bar to Marquee while it
            // runs.
            Pb_DriverInfo.Style = ProgressBarStyle.Blocks;
            // The byte counts are converted to strings before AdbHelper.GetSizeByString formats
            // them for the label.
            string totalsize = AdbHelper.GetSizeByString(drive.TotalSize.ToString());
            string freesize = AdbHelper.GetSizeByString(drive.TotalFreeSpace.ToString());

            // Shows the used share. For example, 30G total with 15G free gives 100 - 50 = 50.
            Pb_DriverInfo.Value =100- Convert.ToInt32(drive.TotalFreeSpace * 1.0 / drive.TotalSize * 100.0);
            Lab_DriverInfo.Text = "磁盘总空间：" + totalsize + " 剩余空间：" + freesize;
        }

        /// <summary>
        /// Shared by all four navigation buttons. The page is chosen by matching the button's
        /// DrawText against the literal captions below, so renaming a caption in the designer
        /// breaks the switch. Clicking the already selected button does nothing. selectedTb must
        /// already be set, which Setting_Load guarantees.
        /// </summary>
        private void Tb_ProxySetting_Click(object sender, EventArgs e)
        {
            TitileButton tb = (sender as TitileButton);
            if (tb.Equals(selectedTb))
                return;
            else
            {
                // The old button gets back ButType 4, the value the designer gives all four
                // navigation buttons, and Invalidate repaints it with that look.
                selectedTb.Beselect = false;
                selectedTb.ButType = 4;
                selectedTb.Invalidate();
                tb.Beselect = true;
                 selectedTb=tb;
            }

            // An unmatched caption still moves the highlight to the clicked button, but no page
            // panel changes.
            switch (tb.DrawText)
            {
                case "基础设置":
                    Pan_BaseSetting.BringToFront();
                    break;
                case "代理设置":
                    Pan_Proxy.BringToFront();
                    break;
                case "软件游戏设置":
                    Pan_SoftInstall.BringToFront();
                    break;
                case "路径设置":
                    Pan_DownLoadSet.BringToFront();
                    break;
                
                default:
                    break;
            }
        }

        private void Tb_Brow_Click(object sender, EventArgs e)
        {
            // The chosen folder gets a fixed subfolder appended. It is created before any copy so
            // the copy always has an existing target.
            if (folderBrowserDialog1.ShowDialog()==DialogResult.OK )
            {
                //具体实现缓存目录修改
                Tb_SavePath.Text = folderBrowserDialog1.SelectedPath + "\\MaxthonlittleHelper";
                System.IO.Directory.CreateDirectory(Tb_SavePath.Text);

                //复制原目录下的备份文件到新目录下
                if (MessageBox.Show("缓存文件中包含您的手机备份，以及下载的网络资源，\r\n转移他们可以保证您的数据安全！是否转移？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {

                    Pb_DriverInfo.Style = ProgressBarStyle.Marquee;
                    // While set, Setting_FormClosing refuses to close the dialog; the dialog takes no
                    // input until EndMove, so no second move or reset starts meanwhile.
                    MoveSavePath = true;
                    this.Enabled = false;
                    Lab_DriverInfo.Text = "正在转移您的备份信息，请稍等几分钟！";
                    //复制文件夹内容,不传参数，让代码确定srcdir
                    Thread thread = new Thread(new ThreadStart(NewThreadMoveSavePath));
                    // A background thread does not keep the process alive if the application exits
                    // while the copy is running.
                    thread.IsBackground = true;
                    thread.Start();
                }
                else
                {
                    // When the user declines, the new path is adopted at once and nothing is
                    // copied or deleted.
                    EndMove(null, null);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. Only the Download and 备份 subfolders are carried over, and then
        /// the whole old folder is removed, unless the new folder is the old one or lies inside it.
        /// A failed delete is ignored, leaving the old files in place.
        /// </summary>
        private void NewThreadMoveSavePath()
        {
            // GetFullPath plus a trailing separator makes "D:\A" and "D:\A\" compare equal. It
            // also makes the prefix test match whole folder names, so "D:\AB\" does not count as
            // inside "D:\A\".
            string from = Path.GetFullPath(st.Savepath + "\\"), to = Path.GetFullPath(Tb_SavePath.Text + "\\");
            // Each call copies the named folder as a subfolder of the new cache folder, for
            // example into new\Download.
            if (to != from) CopyDirectory(st.Savepath +"\\Download", Tb_SavePath.Text);
            if (to != from) CopyDirectory(st.Savepath + "\\备份", Tb_SavePath.Text);

            try
            {
                // Deletes recursively, so everything under the old folder goes, not only the two
                // copied subfolders.
                if (!to.StartsWith(from)) System.IO.Directory.Delete(st.Savepath,true);
            }
            catch { }


                // EndMove touches controls, so it is marshalled back to the UI thread.
                Invoke(new EventHandler(EndMove));
        }

        /// <summary>
        /// The EventHandler signature lets the worker thread marshal this call through Invoke.
        /// Tb_Brow_Click and Tb_BackBase_Click also call it on the UI thread.
        /// </summary>
        private void EndMove(object o, EventArgs e)
        {
            // st.Savepath must be updated before GetDriveInfo, which reads it to pick the drive.
            MoveSavePath = false;
            this.Enabled = true;
            //修改缓存设置并保存
            st.Savepath = Tb_SavePath.Text;

            GetDriveInfo();
        }

        /// <summary>
        /// Copies srcdir as a subfolder of desdir named after srcdir's last segment. For example,
        /// "C:\a\DownLoad" into "D:\x" becomes "D:\x\DownLoad". An unreadable or missing source
        /// returns silently and copies nothing.
        /// </summary>
        private void CopyDirectory(string srcdir, string desdir)
        {
            //获取目的目录中产生的最终的文件名
            string folderName = Path.GetFileName(srcdir);
            // The destination folder is named after the source folder's last segment, for example
            // "...\备份" becomes desdir\备份.
            string newpath = desdir + "\\" + folderName;
            // Avoids a doubled separator when desdir already ends in a backslash.
            if (desdir.LastIndexOf("\\") == (desdir.Length - 1))
            {
                newpath = desdir + folderName;
            }

            string[] filenames;
            try
            {
                // Returns only the top-level files and folders; the recursion below handles nested
                // levels.
                filenames = System.IO.Directory.GetFileSystemEntries(srcdir);
            }
            catch { return; }
            foreach (string file in filenames)//遍历所有的文件和目录 
            {
                if (System.IO.Directory.Exists(file))//如果是文件夹,进行递归 
                {
                    string currentdir = newpath + "\\" + Path.GetFileName(file);
                    // A subfolder with no files is still created here, so empty folders survive
                    // the copy.
                    if (!System.IO.Directory.Exists(currentdir))
                    {
                        System.IO.Directory.CreateDirectory(currentdir);
                    }

                    // Passing newpath makes the child land at newpath plus the child's own name,
                    // matching currentdir above.
                    CopyDirectory(file, newpath);
                }
                else//不是文件夹,直接COPY 
                {
                    string destFileName = newpath + "\\" + Path.GetFileName(file);//转成目的文件名 
                    if (!System.IO.Directory.Exists(newpath))//目的目录如果不存在则创建 
                    {
                        System.IO.Directory.CreateDirectory(newpath);
                    }
                    // Overwrite is true, so files that already exist at the destination are
                    // replaced.
                    File.Copy(file, destFileName, true);
                }
            }
        }

        /// <summary>
        /// The proxy fields are editable only while the custom-proxy option is chosen.
        /// </summary>
        private void Rb_ProxyOn_CheckedChanged(object sender, EventArgs e)
        {
            Pan_ProxySetInfor.Enabled = Rb_ProxyOn.Checked;
        }

        private void Setting_Paint(object sender, PaintEventArgs e)
        {
        }

        private void Setting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled while the cache move runs, because the worker still needs this
            // form to Invoke EndMove.
            if (MoveSavePath)
            {
                MessageBox.Show("目前正在转移缓存数据，请不要关闭软件！");
                e.Cancel = true;
            }
        }

        //保存修改
        private void Tb_Ok_Click(object sender, EventArgs e)
        {
            // The clone is persisted first and then becomes the global configuration instance.
            st.SaveSetting();
            SettingTools.Configration= st;
            Close();
        }

        //取消设置修改
        private void Tb_Cancel_Click(object sender, EventArgs e)
        {
            // st is dropped and SettingTools.Configration is left as it was before the dialog
            // opened.
            Close();
        }

        //恢复默认设置
        private void Tb_BackBase_Click(object sender, EventArgs e)
        {
            // Resets only the page whose navigation button is selected, matched by caption as in
            // Tb_ProxySetting_Click. The control changes raise their handlers, which write the
            // defaults into st.
            switch (selectedTb.DrawText)
            {
                case "基础设置":
                    Cb_OpenStarHelper.Checked = st.DefaulOpenStarHelper;
                    Cb_ConectionClient.Checked = st.DefaultConectionClient;
                    // The close behaviour is reset to the minimise option directly, not from a
                    // default property.
                    Rb_CloseToMin.Checked = true;
                    Tb_SavePath.Text = st.DefaulSavepath;
                    // Adopts the default save path and refreshes the disk figures without copying
                    // any files. Invoke from the UI thread runs EndMove synchronously.
                    Invoke(new EventHandler(EndMove));
                    break;
                case "代理设置":
                    // Only the on/off choice is reset; the server, port, user and password fields
                    // keep their values.
                    if (st.DefaulSetProxy) Rb_ProxyOn.Checked = true;
                    else Rb_ProxyOff.Checked = true;
                    break;
                case "软件游戏设置":
                    // The overwrite-install option is reset to true directly, not from a default
                    // property.
                    CB_RInstall.Checked = true;
                    break;
                case "路径设置":
                    // Each assignment raises its TextChanged handler, which writes the default
                    // directory into st.
                    Tb_EBookPath.Text = st.DefaulEBookSaveDir;
                    Tb_AudioPath.Text = st.DefaulAudioSaveDir;
                    Tb_VideoPath.Text = st.DefaulVideoSaveDir;
                    Tb_WallpaperPath.Text = st.DefaulWallPaperSaveDir;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This handler is shared by the user and password boxes, and does nothing. Those values
        /// reach st through Tb_ProxyServer_KeyUp.
        /// </summary>
        private void Tb_ProxyPassPort_TextChanged(object sender, EventArgs e)
        {
           
        }

        private void Cb_OpenStarHelper_CheckedChanged(object sender, EventArgs e)
        {
            st.OpenStarHelper =Cb_OpenStarHelper.Checked;
        }

        private void Rb_CloseToMin_CheckedChanged(object sender, EventArgs e)
        {
            st.CloseToClose =CloseType.CloseToMin;
        }

        private void Tb_SavePath_TextChanged(object sender, EventArgs e)
        {
            
        }

        private void Tb_AudioPath_TextChanged(object sender, EventArgs e)
        {
            st.AudioSaveDir=Tb_AudioPath.Text;
        }

        private void Tb_VideoPath_TextChanged(object sender, EventArgs e)
        {
            st.VideoSaveDir = Tb_VideoPath.Text;
        }

        private void Tb_WallpaperPath_TextChanged(object sender, EventArgs e)
        {
            st.WallPaperSaveDir = Tb_WallpaperPath.Text;
        }

        private void Tb_EBookPath_TextChanged(object sender, EventArgs e)
        {st.EBookSaveDir = Tb_EBookPath.Text;
        }

        private void Rb_InstallToRom_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Both radio buttons share one panel, so toggling either one raises this handler. The
        /// value is read from Rb_ProxyOn in both cases.
        /// </summary>
        private void Rb_ProxyOff_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the custom-proxy choice into st. Pan_ProxySetInfor is enabled separately by
            // Rb_ProxyOn_CheckedChanged.
            st.SetProxy = Rb_ProxyOn.Checked;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void Rb_CloseToClose_CheckedChanged(object sender, EventArgs e)
        {
            st.CloseToClose = CloseType.CloseToClose;
        }

        //测试代理是否可用
        private void Tb_TestProxy_Click(object sender, EventArgs e)
        {
            // Proxy.GetProxy supplies the WebProxy object. Its address and credentials are then
            // overwritten from the text boxes, not read from st.
            WebProxy proxy = Proxy.GetProxy();
            string prefix = string.Empty;

            //先判断代理服务器是否设置了前缀
            if (!Tb_ProxyServer.Text.StartsWith("http://"))
                prefix = "http://" + Tb_ProxyServer.Text;
            else prefix = Tb_ProxyServer.Text;

            //再判断代理地址和端口是否有效
            try
            {
                // A malformed host or a non-numeric port makes the Uri constructor throw, which is
                // reported instead of being tested.
                proxy.Address = new Uri(prefix + ":" + Tb_ProxyPort.Text);
            }
            catch
            {
                MessageBox.Show("代理地址或端口号有误");
                return;
            }

            //确定代理请求用户名和密码
            proxy.Credentials = new NetworkCredential(Tb_ProxyUser.Text, Tb_ProxyPassPort.Text);

            //开始测试
            if (Proxy.WebRequest("http://bbs.example/forum-132-1.html", proxy) != "false")
                MessageBox.Show("测试成功");
            else
                MessageBox.Show("测试失败");
        }

        //浏览缓存目录
        private void Link_OpenSavePath_Click(object sender, EventArgs e)
        {
            // Opens the cache folder shown in the text box in Windows Explorer; st.Savepath is not
            // read here.
            Process.Start("explorer", Tb_SavePath.Text);
        }

        //代理服务器文本框输入事件，为了测试代理按钮状态
        private void Tb_ProxyServer_KeyUp(object sender, KeyEventArgs e)
        {
            //重置测试代理按钮状态
            if (!Tb_ProxyServer.Text.Equals(string.Empty) && !Tb_ProxyPort.Text.Equals(string.Empty))
            {
                Tb_TestProxy.Enabled = true;
            }
            else { Tb_TestProxy.Enabled = false; }

            //顺便修改缓存数据
            st.ProxyServer = Tb_ProxyServer.Text;
            st.ProxyPassPort= Tb_ProxyPassPort.Text;
            st.ProxyPort= Tb_ProxyPort.Text;
            st.ProxyUser = Tb_ProxyUser.Text;
        }

        private void CB_RInstall_CheckedChanged(object sender, EventArgs e)
        {
            // CB_RInstall is set from st in the constructor and to true on reset, and both raise
            // this handler.
            st.Rinstall=CB_RInstall.Checked;
        }

        private void Cb_ConectionClient_CheckedChanged(object sender, EventArgs e)
        {
            st.ConectionClient= Cb_ConectionClient.Checked;
        }
    }
}
