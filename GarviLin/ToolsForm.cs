/*
 * Runs the tools page. Clicking one of three tiles (file manager, installer, converter) clears the
 * previous tile's Beselect, stores the new tile in selectTitle and enables Tb_SendToDock. That
 * button then maps the tile's Name to an executable in the startup folder and saves a desktop
 * shortcut to it through the Windows Script Host shortcut object. Double-clicking a tile launches
 * its tool directly. A tile must be clicked before the send button does anything, because the
 * constructor disables that button and it only returns early while selectTitle is null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace GarviLin
{
	/// <summary>
	/// Tools page. A click on a tool tile selects it and enables the send-to-desktop button. A
	/// double-click on a tile starts that tool.
	/// </summary>
	public class ToolsForm : OpaqueForm
	{

		private System.ComponentModel.IContainer components;
		private TitileButton Tb_FileManager;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private TitileButton Tb_WifiCinema;
		private TitileButton Tb_Message;
		private TitileButton Tb_VideoConverter;
		private TitileButton Tb_ApkInstall;
		private PanelEx Pan_Top;
		private TitileButton Tb_SendToDock;
		private TitileButton Tb_Speed;
		private TitileButton Tb_PowerSaveing;
		private Panel panel1;
		/// <summary>
		/// The tile clicked last. At most one tile has Beselect set, and this tile decides which
		/// shortcut Tb_SendToDock_Click writes. It stays null until a tile is clicked.
		/// </summary>
		private TitileButton selectTitle = null;
		public ToolsForm()
		{
			InitializeComponent();
			// The tiles get 92, which equals the 92x92 tile size set in InitializeComponent.
			// Tb_SendToDock below gets 25, which equals its 25-px height.
			this.Tb_FileManager.UpdateImage(StaticImageTools.FileManager, 92);
			this.Tb_VideoConverter.UpdateImage(StaticImageTools.VideoConverter, 92);
			this.Tb_Message.UpdateImage(StaticImageTools.Message, 92);
			this.Tb_WifiCinema.UpdateImage(StaticImageTools.WifiCinema, 92);
			this.Tb_PowerSaveing.UpdateImage(StaticImageTools.PowerSaveing, 92);
			this.Tb_Speed.UpdateImage(StaticImageTools.Speed, 92);
			this.Tb_SendToDock.UpdateImage(StaticImageTools.TopButton, 25);
			this.Tb_ApkInstall.UpdateImage(StaticImageTools.ApkInstall, 92);
			//禁止启动桌面
			Tb_SendToDock.Enabled = false;
		}
		/// <summary>
		/// The bar is drawn as fixed 37x37 corners around a stretched middle strip. The right
		/// corner is drawn last so it covers the strip's end. At width 931 the strip spans 37..931
		/// and the corner spans 894..931.
		/// </summary>
		private void Pan_Top_Paint(object sender, PaintEventArgs e)
		{
			Pan_Top.SuspendLayout();
			e.Graphics.DrawImage(StaticImageTools.FormLeftTop, new Rectangle(0, 0, 37, 37),
				new Rectangle(0, 0, 37, 37), GraphicsUnit.Pixel);
			System.Drawing.Imaging.ImageAttributes ia = new
				System.Drawing.Imaging.ImageAttributes();
			// TileFlipXY stops the stretched strip's edges from blending with transparent pixels
			// outside the source image.
			ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
			e.Graphics.DrawImage(StaticImageTools.FormTop,
				new Rectangle(37, 0, Pan_Top.Width - 37, 37), 0, 0,
				StaticImageTools.FormTop.Width, StaticImageTools.FormTop.Height,
				GraphicsUnit.Pixel, ia);
			ia.Dispose();
			e.Graphics.DrawImage(StaticImageTools.FormRightTop, new Rectangle(Pan_Top.Width - 37, 0, 37, 37),
				new Rectangle(0, 0, 37, 37), GraphicsUnit.Pixel);
			Pan_Top.PerformLayout();
		}
		/// <summary>
		/// 发送到桌面
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Tb_SendToDock_Click(object sender, EventArgs e)
		{
			// Both strings stay empty only if the selected tile matches none of the three names.
			// The three click handlers only ever select tiles that match.
			string targetFile = string.Empty;
			string fileName = string.Empty;
			if (selectTitle != null)
			{
				// The match is on the designer Name strings, so renaming a tile also changes which
				// shortcut it gets.
				if (selectTitle.Name == "Tb_FileManager")
				{
					targetFile = Application.StartupPath + @"\FtpFileManager.exe";
					fileName = @"\示例文件管理器.lnk";
				}
				else if (selectTitle.Name == "Tb_ApkInstall")
				{
					targetFile = Application.StartupPath + @"\ApkInstallHelper.exe";
					fileName = @"\示例批量安装器.lnk";
				}
				else if (selectTitle.Name == "Tb_VideoConverter")
				{
					targetFile = Application.StartupPath + @"\VideoConverter.exe";
					fileName = @"\示例视频转码器.lnk";
				}
			}
			else
			{
				// With no tile selected, no shortcut is created.
				return;
			}
			// CreateShortcut only prepares the shortcut object in memory. Nothing is written to
			// disk until Save is called at the end.
			IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
			// fileName starts with a backslash, so it joins straight onto the desktop path. For
			// example, "<Desktop>" plus "\示例文件管理器.lnk" gives "<Desktop>\示例文件管理器.lnk".
			IWshRuntimeLibrary.IWshShortcut shortcut =
				(IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + fileName);//桌面快捷方式   
			shortcut.TargetPath = targetFile; //执行文件    
			// This is the process's current directory at click time, which need not be the folder
			// that holds targetFile.
			shortcut.WorkingDirectory = Environment.CurrentDirectory;
			// A value of 1 opens the target in a normal window.
			shortcut.WindowStyle = 1;
			shortcut.Description = "";
			// ", 0" takes the first icon embedded in the target executable.
			shortcut.IconLocation = targetFile + ", 0";
			shortcut.Save();
		}
		private void Tb_FileManager_Click(object sender, EventArgs e)
		{
			// The shortcut button is enabled only here, after a tile has been selected.
			this.Tb_SendToDock.Enabled = true;
			// Clearing the old tile first keeps at most one tile highlighted. Clicking the same
			// tile again clears it and then sets it back.
			if (selectTitle != null)
			{
				selectTitle.Beselect = false;
			}
			selectTitle = Tb_FileManager;
			selectTitle.Beselect = true;
		}

		/// <summary>
		/// Same selection steps as Tb_FileManager_Click, here for the installer tile, whose Name
		/// maps to ApkInstallHelper.exe.
		/// </summary>
		private void Tb_ApkInstall_Click(object sender, EventArgs e)
		{
			this.Tb_SendToDock.Enabled = true;
			if (selectTitle != null)
			{
				selectTitle.Beselect = false;
			}
			selectTitle = Tb_ApkInstall;
			selectTitle.Beselect = true;
		}

		/// <summary>
		/// Same selection steps again, for the converter tile, whose Name maps to
		/// VideoConverter.exe.
		/// </summary>
		private void Tb_VideoConverter_Click(object sender, EventArgs e)
		{
			this.Tb_SendToDock.Enabled = true;
			if (selectTitle != null)
			{
				selectTitle.Beselect = false;
			}
			selectTitle = Tb_VideoConverter;
			selectTitle.Beselect = true;
		}
		/// <summary>
		/// Unlike the other two tiles, this one launches through AdbHelper rather than
		/// Process.Start, and it has no try/catch here.
		/// </summary>
		private void Tb_FileManager_DoubleClick(object sender, EventArgs e)
		{
			AdbTools.AdbHelper.OpenFtpFileManager();
		}

		private void Tb_ApkInstall_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				// If the launch fails, the exception is swallowed and the double-click does
				// nothing.
				Process.Start(Application.StartupPath + @"/ApkInstallHelper.exe");
			}
			catch { }
		}

		/// <summary>
		/// As with the installer tile, a failed start is caught and ignored, so the double-click
		/// then does nothing.
		/// </summary>
		private void Tb_VideoConverter_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				Process.Start(Application.StartupPath + @"/VideoConverter.exe");
			}
			catch { }
		}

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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.Tb_WifiCinema = new GarviLin.TitileButton();
			this.Tb_Message = new GarviLin.TitileButton();
			this.Tb_VideoConverter = new GarviLin.TitileButton();
			this.Tb_ApkInstall = new GarviLin.TitileButton();
			this.Tb_FileManager = new GarviLin.TitileButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.Tb_Speed = new GarviLin.TitileButton();
			this.Tb_PowerSaveing = new GarviLin.TitileButton();
			this.Pan_Top = new GarviLin.PanelEx();
			this.Tb_SendToDock = new GarviLin.TitileButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.Pan_Top.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox1.Controls.Add(this.Tb_WifiCinema);
			this.groupBox1.Controls.Add(this.Tb_Message);
			this.groupBox1.Controls.Add(this.Tb_VideoConverter);
			this.groupBox1.Controls.Add(this.Tb_ApkInstall);
			this.groupBox1.Controls.Add(this.Tb_FileManager);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold);
			this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
			this.groupBox1.Location = new System.Drawing.Point(11, 7);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox1.Size = new System.Drawing.Size(907, 230);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "常用工具:";
			// 
			// Tb_WifiCinema
			// 
			this.Tb_WifiCinema.BackColor = System.Drawing.Color.Transparent;
			this.Tb_WifiCinema.Beselect = false;
			this.Tb_WifiCinema.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_WifiCinema.DrawText = null;
			this.Tb_WifiCinema.Enabled = false;
			this.Tb_WifiCinema.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_WifiCinema.IfOwnerDrawBackGround = false;
			this.Tb_WifiCinema.Location = new System.Drawing.Point(542, 74);
			this.Tb_WifiCinema.Name = "Tb_WifiCinema";
			this.Tb_WifiCinema.SelectedState = 2;
			this.Tb_WifiCinema.Size = new System.Drawing.Size(92, 92);
			this.Tb_WifiCinema.State1 = 0;
			this.Tb_WifiCinema.State2 = 1;
			this.Tb_WifiCinema.State3 = 2;
			this.Tb_WifiCinema.State4 = 3;
			this.Tb_WifiCinema.TabIndex = 2;
			this.Tb_WifiCinema.TextCenter = true;
			this.Tb_WifiCinema.Textpoint = new System.Drawing.Point(0, 0);
			this.Tb_WifiCinema.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			// 
			// Tb_Message
			// 
			this.Tb_Message.BackColor = System.Drawing.Color.Transparent;
			this.Tb_Message.Beselect = false;
			this.Tb_Message.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_Message.DrawText = null;
			this.Tb_Message.Enabled = false;
			this.Tb_Message.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_Message.IfOwnerDrawBackGround = false;
			this.Tb_Message.Location = new System.Drawing.Point(421, 74);
			this.Tb_Message.Name = "Tb_Message";
			this.Tb_Message.SelectedState = 2;
			this.Tb_Message.Size = new System.Drawing.Size(92, 92);
			this.Tb_Message.State1 = 0;
			this.Tb_Message.State2 = 1;
			this.Tb_Message.State3 = 2;
			this.Tb_Message.State4 = 3;
			this.Tb_Message.TabIndex = 4;
			this.Tb_Message.TextCenter = true;
			this.Tb_Message.Textpoint = new System.Drawing.Point(0, 0);
			this.Tb_Message.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			// 
			// Tb_VideoConverter
			// 
			this.Tb_VideoConverter.BackColor = System.Drawing.Color.Transparent;
			this.Tb_VideoConverter.Beselect = false;
			this.Tb_VideoConverter.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_VideoConverter.DrawText = null;
			this.Tb_VideoConverter.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_VideoConverter.IfOwnerDrawBackGround = false;
			this.Tb_VideoConverter.Location = new System.Drawing.Point(300, 74);
			this.Tb_VideoConverter.Name = "Tb_VideoConverter";
			this.Tb_VideoConverter.SelectedState = 2;
			this.Tb_VideoConverter.Size = new System.Drawing.Size(92, 92);
			this.Tb_VideoConverter.State1 = 0;
			this.Tb_VideoConverter.State2 = 1;
			this.Tb_VideoConverter.State3 = 2;
			this.Tb_VideoConverter.State4 = 3;
			this.Tb_VideoConverter.TabIndex = 3;
			this.Tb_VideoConverter.TextCenter = true;
			this.Tb_VideoConverter.Textpoint = new System.Drawing.Point(0, 0);
			this.Tb_VideoConverter.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			this.Tb_VideoConverter.DoubleClick += new System.EventHandler(this.Tb_VideoConverter_DoubleClick);
			this.Tb_VideoConverter.Click += new System.EventHandler(this.Tb_VideoConverter_Click);
			// 
			// Tb_ApkInstall
			// 
			this.Tb_ApkInstall.BackColor = System.Drawing.Color.Transparent;
			this.Tb_ApkInstall.Beselect = false;
			this.Tb_ApkInstall.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_ApkInstall.DrawText = null;
			this.Tb_ApkInstall.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_ApkInstall.IfOwnerDrawBackGround = false;
			this.Tb_ApkInstall.Location = new System.Drawing.Point(179, 74);
			this.Tb_ApkInstall.Name = "Tb_ApkInstall";
			this.Tb_ApkInstall.SelectedState = 2;
			this.Tb_ApkInstall.Size = new System.Drawing.Size(92, 92);
			this.Tb_ApkInstall.State1 = 0;
			this.Tb_ApkInstall.State2 = 1;
			this.Tb_ApkInstall.State3 = 2;
			this.Tb_ApkInstall.State4 = 3;
			this.Tb_ApkInstall.TabIndex = 2;
			this.Tb_ApkInstall.TextCenter = true;
			this.Tb_ApkInstall.Textpoint = new System.Drawing.Point(0, 0);
			this.Tb_ApkInstall.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			this.Tb_ApkInstall.DoubleClick += new System.EventHandler(this.Tb_ApkInstall_DoubleClick);
			this.Tb_ApkInstall.Click += new System.EventHandler(this.Tb_ApkInstall_Click);
			// 
			// Tb_FileManager
			// 
			this.Tb_FileManager.BackColor = System.Drawing.Color.Transparent;
			this.Tb_FileManager.Beselect = false;
			this.Tb_FileManager.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_FileManager.DrawText = null;
			this.Tb_FileManager.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_FileManager.IfOwnerDrawBackGround = false;
			this.Tb_FileManager.Location = new System.Drawing.Point(58, 74);
			this.Tb_FileManager.Name = "Tb_FileManager";
			this.Tb_FileManager.SelectedState = 2;
			this.Tb_FileManager.Size = new System.Drawing.Size(92, 92);
			this.Tb_FileManager.State1 = 0;
			this.Tb_FileManager.State2 = 1;
			this.Tb_FileManager.State3 = 2;
			this.Tb_FileManager.State4 = 3;
			this.Tb_FileManager.TabIndex = 1;
			this.Tb_FileManager.TextCenter = true;
			this.Tb_FileManager.Textpoint = new System.Drawing.Point(0, 0);
			this.Tb_FileManager.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			this.Tb_FileManager.DoubleClick += new System.EventHandler(this.Tb_FileManager_DoubleClick);
			this.Tb_FileManager.Click += new System.EventHandler(this.Tb_FileManager_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox2.Controls.Add(this.Tb_Speed);
			this.groupBox2.Controls.Add(this.Tb_PowerSaveing);
			this.groupBox2.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold);
			this.groupBox2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(66)))), ((int)(((byte)(66)))));
			this.groupBox2.Location = new System.Drawing.Point(11, 245);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.groupBox2.Size = new System.Drawing.Size(907, 209);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "手机优化:";
			// 
			// Tb_Speed
			// 
			this.Tb_Speed.BackColor = System.Drawing.Color.Transparent;
			this.Tb_Speed.Beselect = false;
			this.Tb_Speed.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_Speed.DrawText = null;
			this.Tb_Speed.Enabled = false;
			this.Tb_Speed.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_Speed.IfOwnerDrawBackGround = false;
			this.Tb_Speed.Location = new System.Drawing.Point(179, 68);
			this.Tb_Speed.Name = "Tb_Speed";
			this.Tb_Speed.SelectedState = 2;
			this.Tb_Speed.Size = new System.Drawing.Size(92, 92);
			this.Tb_Speed.State1 = 0;
			this.Tb_Speed.State2 = 1;
			this.Tb_Speed.State3 = 2;
			this.Tb_Speed.State4 = 3;
			this.Tb_Speed.TabIndex = 1;
			this.Tb_Speed.TextCenter = true;
			this.Tb_Speed.Textpoint = new System.Drawing.Point(0, 0);
			this.Tb_Speed.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			// 
			// Tb_PowerSaveing
			// 
			this.Tb_PowerSaveing.BackColor = System.Drawing.Color.Transparent;
			this.Tb_PowerSaveing.Beselect = false;
			this.Tb_PowerSaveing.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_PowerSaveing.DrawText = null;
			this.Tb_PowerSaveing.Enabled = false;
			this.Tb_PowerSaveing.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_PowerSaveing.IfOwnerDrawBackGround = false;
			this.Tb_PowerSaveing.Location = new System.Drawing.Point(49, 68);
			this.Tb_PowerSaveing.Name = "Tb_PowerSaveing";
			this.Tb_PowerSaveing.SelectedState = 2;
			this.Tb_PowerSaveing.Size = new System.Drawing.Size(92, 92);
			this.Tb_PowerSaveing.State1 = 0;
			this.Tb_PowerSaveing.State2 = 1;
			this.Tb_PowerSaveing.State3 = 2;
			this.Tb_PowerSaveing.State4 = 3;
			this.Tb_PowerSaveing.TabIndex = 0;
			this.Tb_PowerSaveing.TextCenter = true;
			this.Tb_PowerSaveing.Textpoint = new System.Drawing.Point(0, 0);
			this.Tb_PowerSaveing.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			// 
			// Pan_Top
			// 
			this.Pan_Top.BackColor = System.Drawing.Color.DarkGray;
			this.Pan_Top.Controls.Add(this.Tb_SendToDock);
			this.Pan_Top.Dock = System.Windows.Forms.DockStyle.Top;
			this.Pan_Top.Location = new System.Drawing.Point(0, 0);
			this.Pan_Top.Name = "Pan_Top";
			this.Pan_Top.Size = new System.Drawing.Size(931, 37);
			this.Pan_Top.TabIndex = 8;
			this.Pan_Top.Paint += new System.Windows.Forms.PaintEventHandler(this.Pan_Top_Paint);
			// 
			// Tb_SendToDock
			// 
			this.Tb_SendToDock.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.Tb_SendToDock.Beselect = false;
			this.Tb_SendToDock.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_SendToDock.DrawText = "发送桌面";
			this.Tb_SendToDock.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.Tb_SendToDock.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(211)))), ((int)(((byte)(220)))));
			this.Tb_SendToDock.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_SendToDock.IfOwnerDrawBackGround = false;
			this.Tb_SendToDock.Location = new System.Drawing.Point(38, 6);
			this.Tb_SendToDock.Name = "Tb_SendToDock";
			this.Tb_SendToDock.SelectedState = 1;
			this.Tb_SendToDock.Size = new System.Drawing.Size(61, 25);
			this.Tb_SendToDock.State1 = 0;
			this.Tb_SendToDock.State2 = 1;
			this.Tb_SendToDock.State3 = 2;
			this.Tb_SendToDock.State4 = 3;
			this.Tb_SendToDock.TabIndex = 12;
			this.Tb_SendToDock.TextCenter = true;
			this.Tb_SendToDock.Textpoint = new System.Drawing.Point(5, 5);
			this.Tb_SendToDock.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			this.Tb_SendToDock.Click += new System.EventHandler(this.Tb_SendToDock_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Location = new System.Drawing.Point(2, 37);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(928, 467);
			this.panel1.TabIndex = 9;
			// 
			// ToolsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.DimGray;
			this.ClientSize = new System.Drawing.Size(931, 504);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.Pan_Top);
			this.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "ToolsForm";
			this.Text = "ToolsForm";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.Pan_Top.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
