/*
 * Main window of a desktop phone-management tool: it hosts borderless child pages (home, software,
 * tools, images, sound, e-books, web download) inside FormPanel and switches between them through
 * ChangeWorkForm, tracking the visible page in nowForm, its toolbar button in nowTb and the page
 * kind in the static ft. Device connection state lives in static AdbHelper fields, and both timer1
 * and ChangeConnectState react to it by enabling or disabling the device pages and rebuilding them
 * after a disconnect. USB messages reach USBPort through WndProc and are handed to the home page
 * on background threads. Navigations to install links in the embedded browser are resolved to an
 * XML description on a worker thread and turned into tasks queued on taskManagerEx1 back on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AdbTools;
using static AdbTools.SettingTools;
using GarviLin;
using RegistryHelper;
using TaskManager;

namespace BraneTor
{
    public partial class MainForm : Form
    {
        #region Fields

        /// <summary>
        /// Page currently on top of FormPanel; ChangeWorkForm, the maximize and restore handlers
        /// and Resize copy the main window's WindowState onto it so it lays itself out to match.
        /// </summary>
        private GarviLin.OpaqueForm nowForm;
        /// <summary>
        /// Home page, created once in the constructor; AddForm and the disconnect code never
        /// recreate it, so the USB handlers and ChangeConnectState can always reach the same
        /// instance.
        /// </summary>
        private BasePage bp;
        /// <summary>
        /// ORed into CreateParams.Style in the CreateParams override below.
        /// </summary>
        private const int CS_DROPSHADOW = 0x00020000;
        /// <summary>
        /// The pages sm, fm, im, sum, ebook and wb are all created by AddForm; after a device loss
        /// sm, sum and im are closed, removed and built again by a new AddForm call.
        /// </summary>
        private SoftManager sm;
        private GarviLin.ToolsForm fm;
        private ImageManager im;
        private SoundManager sum;
        private EBookManager ebook;
        public GarviLin.WebPage wb;
        private const int GCL_STYLE = -26;
        /// <summary>
        /// Toolbar button that belongs to nowForm; ChangeWorkForm clears its highlight before
        /// switching and sets the highlight on the new button afterwards.
        /// </summary>
        private GarviLin.TitileButton nowTb;
        /// <summary>
        /// Passed as the boolean uParam of the font-smoothing-type call; it is never assigned in
        /// this class, so it stays false.
        /// </summary>
        private bool SmoothingOff;
        private const int SPI_SETFONTSMOOTHING = 0x004B;
        private const int SPI_SETFONTSMOOTHINGTYPE = 0x200B;
        /// <summary>
        /// Passed as the boolean uParam of the font-smoothing call in the constructor.
        /// </summary>
        private bool SmoothingOn = true;
        /// <summary>
        /// Border artwork for the memory popup; the _Rf copy is the same image flipped left to
        /// right and is drawn while the SD-card figures are shown.
        /// </summary>
        private System.Drawing.Bitmap bit_panmemorry;
        private System.Drawing.Bitmap bit_panmemorry_Rf;

        /// <summary>
        /// Cut-corner outline used as the window region on systems whose major version is not 6; it
        /// stays null otherwise, and the maximize, restore and Resize code test it for null to know
        /// whether a custom region is in use.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath graForXp;
        private System.IO.FileAttributes fa;
        /// <summary>
        /// Page kind currently shown, shared as a static; every toolbar click handler compares
        /// against it so a second click on the active button does not rerun ChangeWorkForm, and
        /// Tb_Normal_Click checks it for the download page.
        /// </summary>
        public 
        static FormType ft = FormType.BasePage;

        /// <summary>
        /// Drag state: moveFlag is raised by a mouse press on the form in normal state and cleared
        /// on release, while MouseX and MouseY keep the press point in client coordinates.
        /// </summary>
        private bool moveFlag;
        private int MouseX;
        private int MouseY;

        /// <summary>
        /// Given as the third argument of the font-smoothing-type call in the constructor.
        /// </summary>
        const int ClearType = 2;
        private bool m_show = false;

        /// <summary>
        /// Chooses which border bitmap Pan_memory_Paint draws; the SD-card hover sets it to true
        /// and the phone hover sets it to false.
        /// </summary>
        private bool memorry_ShowSdcard;

        public static AdbTools.User user;

        /// <summary>
        /// MainForm_Load replaces this instance with a new one before hooking its events; WndProc
        /// always forwards messages to whichever instance the field holds at the time.
        /// </summary>
        public static USBClassLibrary.USBClass USBPort = new USBClassLibrary.USBClass(); 

        /// <summary>
        /// Win32 imports; of these, the constructor uses SystemParametersInfo to change font
        /// smoothing on older systems.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetClassLong", CharSet = CharSet.Auto)]
        public static extern int SetClassLong(IntPtr hwnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "GetClassLong", CharSet = CharSet.Auto)]
        public static extern int GetClassLong(IntPtr hwnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        public static extern int SystemParametersInfo(int uAction, bool uParam, int lpvParam, int fuWinIni);
        #endregion Fields 

        #region Constructors

        /// <summary>
        /// Loads the toolbar and title-bar artwork from the images folder under the startup path,
        /// creates the home page and then the other pages through AddForm, and on systems whose
        /// major version is not 6 clips the window to a cut-corner outline and switches font
        /// smoothing. A missing image file makes the Bitmap constructor throw, so the form cannot
        /// be built without that folder.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            bit_panmemorry = new System.Drawing.Bitmap(Application.StartupPath + @"/images/Memorry/memoryBorder.png");
            // Clone gives a separate bitmap, so flipping it in place on the next line leaves
            // bit_panmemorry unchanged.
            bit_panmemorry_Rf = bit_panmemorry.Clone() as Bitmap;
            bit_panmemorry_Rf.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);

            Tb_Menu.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/WindowsBar/menu.png"), 22);
            TB_BasePage.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/menu/home.png"), 63);
            TB_BasePage.SelectedState = 2;
            
            Tb_WebDownLoad.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/menu/download.png"), 63);
            Tb_WebDownLoad.SelectedState = 2;
            Tb_SoftManager.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/menu/soft.png"), 63);
            Tb_SoftManager.SelectedState = 2;
            TB_ToolsManager.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/menu/tools.png"), 63);
            TB_ToolsManager.SelectedState = 2;
            TB_ImageManager.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/menu/image.png"), 63);
            TB_ImageManager.SelectedState = 2;
            TB_SoundManager.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/menu/movie.png"), 63);
            TB_SoundManager.SelectedState = 2;
            TB_EbookManager.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/menu/ebook.png"), 63);
            TB_EbookManager.SelectedState = 2;

            Tb_Min.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/windowsbar/min.png"), 19);
            Tb_Normal.UpdateImage(StaticImageTools.MainForm_Tbnomal, 19);
            Tb_Close.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/windowsbar/close.png"), 26);
            Tb_ClientSelect.UpdateImage(new System.Drawing.Bitmap(Application.StartupPath + @"/images/BasePage/ClientSelectBar.png"), 20);
            // The home page is a form made non-top-level so it can live inside FormPanel as an
            // ordinary child control, owned by this window.
            bp = new BasePage();
            bp.Owner = this;

            bp.TopLevel = false;
          
          
            bp.Hide();
            bp.Show();
            FormPanel.Controls.Add(bp);
            // AddForm builds the remaining pages and ends by pointing nowForm at bp and nowTb at
            // TB_BasePage, so the first ChangeWorkForm has a button to clear.
            AddForm(this, new EventArgs());

            // Every version other than 6 gets a clipped window, its own background image and
            // system font-smoothing changes.
            if (Program.os.Version.Major != 6)
            {
                graForXp = new System.Drawing.Drawing2D.GraphicsPath();

                // With the designer size of 940 by 630 the path runs (5,0), (0,5), (0,624),
                // (5,629), (934,629), (939,624), (939,5), (934,0) and back to (5,0), cutting a
                // 5-pixel diagonal off each corner.
                graForXp.AddLine(5, 0, 0, 5);
                graForXp.AddLine(0, 5, 0, this.Height - 6);
                graForXp.AddLine(0, this.Height - 6, 5, this.Height - 1);
                graForXp.AddLine(5, this.Height - 1, this.Width - 6, this.Height - 1);
                graForXp.AddLine(this.Width - 6, this.Height - 1, this.Width - 1, this.Height - 6);
                graForXp.AddLine(this.Width - 1, this.Height - 6, this.Width - 1, 5);
                graForXp.AddLine(this.Width - 1, 5, this.Width - 6, 0);
                graForXp.AddLine(this.Width - 6, 0, 5, 0);

                // The region limits both drawing and mouse hits to the outline; the maximize
                // handlers swap it for a full rectangle and the restore branches put it back.
                this.Region = new System.Drawing.Region(graForXp);

                this.BackgroundImage = StaticImageTools.MainForm_BKNormalForXp;
                // Both calls change the setting for the whole system, not only this window; with a
                // last argument of 0 the change is neither saved to the user profile nor broadcast
                // to other windows.
                SystemParametersInfo(SPI_SETFONTSMOOTHING, SmoothingOn, 0, 0);
                SystemParametersInfo(SPI_SETFONTSMOOTHINGTYPE, SmoothingOff, ClearType, 0);
            }

            // Environment.Version is the runtime version; below major version 2 the older
            // DoubleBuffer style is used, otherwise OptimizedDoubleBuffer.
            Version v = Environment.Version;
            if (v.Major < 2)
                this.SetStyle(ControlStyles.DoubleBuffer, true);
            else
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            //双缓冲
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            //不擦除背景
            this.SetStyle(ControlStyles.UserPaint, true);
            // ResizeRedraw repaints the whole form after every size change, which the stretched
            // and tiled background images set by MainForm_Resize need.
            this.SetStyle(ControlStyles.ResizeRedraw, true);


        }

        #endregion Constructors 

        #region Methods

        /// <summary>
        /// Runs the startup steps in a fixed order: file association and checksum list, images,
        /// download folder, USB hooks, then the window is shown, the splash screen closed and the
        /// main window activated so it takes the focus once the splash is gone.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
             // Associates .apk files with ApkInstallHelper.exe beside the program and an icon from
             // the images folder; this registration is repeated on every start.
             FileTypeRegInfo fInfo = new FileTypeRegInfo(".apk");
            fInfo.Description = "安卓手机软件安装包";
            fInfo.ExePath = Application.StartupPath + @"\ApkInstallHelper.exe"; 
            fInfo.IcoPath = Application.StartupPath + @"\images\Common\Apk.ico";
            FileTypeRegister.RegisterFileType(fInfo);

            // The checksum list of the program folder is generated only when the xml file does not
            // exist; an existing file is kept as it is.
            string md5_path = Application.StartupPath + @"\FileSample_md5.xml";
            if(!File.Exists(md5_path))
            {
                string errMsg = string.Empty;
                MD5Tools.Creat_FileTree_Md5Xml(Application.StartupPath, md5_path, ref errMsg); 
            }
            // Colour swatches placed in front of each category row of the memory popup.
            pictureBox1.Image = StaticImageTools.Memorry_music_green;
            pictureBox2.Image = StaticImageTools.Memorry_video_blue;
            pictureBox3.Image = StaticImageTools.Memorry_other_yellow;
            pictureBox4.Image = StaticImageTools.Memorry_free_glay;
            pictureBox5.Image = StaticImageTools.Memorry_video_purple;
            pictureBox6.Image = StaticImageTools.Memorry_video_brown;

            Pan_ShowMemory.BackgroundImage = StaticImageTools.Pan_ShowMemoryImage;
            Pan_memory.BackgroundImage = StaticImageTools.BackgroundImage;
            pic_Logo.Image = StaticImageTools.Pic_LogoImage;
             

            // The task manager control gets its artwork here rather than in the designer, which
            // leaves all these images null.
            taskManagerEx1.TMProgressImage = StaticImageTools.TaskmanagerProgress;
            taskManagerEx1.TMBackGroundImage = StaticImageTools.TaskmanagerTaskBk;
            taskManagerEx1.TMButtonImage_Down = StaticImageTools.TaskmanagerTMButtonImage_Down;
            taskManagerEx1.TMButtonImage_Normal = StaticImageTools.TaskmanagerTMButtonImage_Normal;
            taskManagerEx1.TMButtonImage_Over = StaticImageTools.TaskmanagerTMButtonImage_Over;

             // Downloads go to a Download subfolder of the configured save path; the attribute
             // walk below gives Archive to that folder and to the save folder itself.
             taskManagerEx1.SetSavePath(Configration.Savepath + @"\Download");
             SetSavePathAttributes(Configration.Savepath + @"\Download", FileAttributes.Archive);

            this.Icon = StaticImageTools.MainForm_stray;
            this.notifyIcon1.Icon = StaticImageTools.MainForm_stray;
            TB_BasePage.Beselect = true;
            // The new instance replaces the static one, and only this instance gets the arrival
            // and removal handlers that WndProc's forwarding can trigger.
            USBPort = new USBClassLibrary.USBClass();
            USBPort.USBDeviceArrival += new
             USBClassLibrary.USBClass.USBDeviceEventHandler(USBPort_USBDeviceArrival);
            USBPort.USBDeviceRemove += new
              USBClassLibrary.USBClass.USBDeviceEventHandler(USBPort_USBDeviceRemove);

            ActivedStat.ActivedRequest();
            // Showing the main window before the splash screen closes keeps a window on screen
            // throughout; Activate then brings the main window forward.
            Show();
            SplashScreen.CloseSplashScreen();
            this.Activate();
        }
        /// <summary>
        /// Walks up from path, giving fa to each existing directory and stopping once
        /// Configration.Savepath itself has been handled. For Savepath\Download the Download folder
        /// is set, then the recursion sets Savepath and ends because path now equals Savepath. A
        /// directory that does not exist, or a path without a backslash, ends the walk without
        /// touching anything above it; the backslash test also keeps LastIndexOf from handing -1 to
        /// Remove.
        /// </summary>
        private void SetSavePathAttributes(string path,FileAttributes fa)
        {

                if (System.IO.Directory.Exists(path))
                {
                    if (path.LastIndexOf('\\') >= 0)
                    {
                            File.SetAttributes(path, fa);
                    }
                    else
                        return;
                }
                else
                    return;
                string path_up = path.Remove(path.LastIndexOf('\\'));
                // Up to the save folder itself; the folders above it keep their attributes.
                if (path != Configration.Savepath)
                    SetSavePathAttributes(path_up,fa);
               
        }
        /// <summary>
        /// Creates each work page as a non-top-level form sized to FormPanel and owned by this
        /// window, adds it to FormPanel and finally resets nowForm and nowTb to the home page. Only
        /// fm is shown at once; wb is shown and hidden once, while sm, im, sum and ebook stay
        /// hidden until ShowAllForm or ChangeWorkForm shows them. It runs at startup and again
        /// after a device loss to replace the closed pages.
        /// </summary>
        private void AddForm(object sender, EventArgs e)
        {
            sm = new SoftManager();
            sm.Size = FormPanel.Size;
            sm.Owner = this;
            sm.TopLevel = false;
            FormPanel.Controls.Add(sm);

            fm = new GarviLin.ToolsForm();
            fm.Size = FormPanel.Size;
            fm.Owner = this;
            fm.TopLevel = false;
            fm.Show();
             FormPanel.Controls.Add(fm);

            im = new ImageManager();
            im.Size = FormPanel.Size;
            im.Owner = this;
            im.TopLevel = false;
            FormPanel.Controls.Add(im);

            sum = new SoundManager();
            
            sum.Size = FormPanel.Size;
            sum.Owner = this;
            sum.TopLevel=false;
            FormPanel.Controls.Add(sum);
           
            ebook = new EBookManager();
            ebook.Size = FormPanel.Size;
            ebook.Owner = this;
            ebook.TopLevel=false;


               wb = new GarviLin.WebPage();
               wb.Size = FormPanel.Size;
               wb.Owner = this;
               wb.TopLevel = false;
               // Every navigation in the embedded browser passes through webBrowser1_Navigating,
               // which intercepts install links before the browser follows them.
               wb.NavigatingHandler=new WebBrowserNavigatingEventHandler(webBrowser1_Navigating);
               // Show followed by Hide makes the page create its window and browser now while
               // leaving it invisible until the download page is chosen.
               wb.Show();
               wb.Hide();
               FormPanel.Controls.Add(wb);


            FormPanel.Controls.Add(ebook);
           
            // Resetting to the home page matters after a disconnect too, because the previous
            // nowForm may be one of the pages just closed.
            nowForm = bp;
            nowTb = this.TB_BasePage;
           
        }

        /// <summary>
        /// Sets the visibility of sm, fm, sum, ebook and im, but only while AdbHelper.selectedadc
        /// is set; with no selected device it changes nothing. Each page is shown before Visible is
        /// applied, and bp and wb are never touched here. ChangeWorkForm calls it with false to
        /// clear those pages before bringing one forward.
        /// </summary>
        public void ShowAllForm(bool isshow)
        {
            if (AdbTools.AdbHelper.selectedadc != null)
            {
                if (sm != null)
                {
                    sm.Show();
                    sm.Visible = isshow;
                }

                if (fm != null)
                {
                    fm.Show();
                    fm.Visible = isshow;
                }

                if(sum!=null)
                {
                    sum.Show();
                    sum.Visible=isshow;
                }

                if (ebook != null)
                {
                    ebook.Show();
                    ebook.Visible = isshow;
                }

                if (im != null)
                {
                    im.Show();
                    im.Visible = isshow;
                }
            }
        }

        /// <summary>
        /// Clips a control to a rounded rectangle: each arc has a 40-pixel diameter, giving
        /// 20-pixel corner radii joined by straight edges, and CloseFigure joins the last line back
        /// to the first arc.
        /// </summary>
        private void NewBard(Control c)//生成控制器边
        {
            System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath();
            p.AddArc(0, 0, 40, 40, 180, 90);
            p.AddLine(0, 20, 0, c.Height - 42);
            p.AddArc(0, c.Height - 40, 39, 39, 180, -90);
            p.AddLine(20, c.Height, c.Width - 20, c.Height);
            p.AddArc(c.Width - 41, c.Height - 41, 40, 40, 90, -90);
            p.AddLine(c.Width, c.Height - 21, c.Width, 19);
            p.AddArc(c.Width - 41, 0, 40, 40, 0, -90);
            p.AddLine(c.Width - 40, 0, 19, 0);
            p.CloseFigure();
            c.Region = new System.Drawing.Region(p);


        }

        public ClientForm ClientList
        { get {
            return null; 
        } 
        }

        private void NewBardFormPanel()//生成控制器边
        {
            System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath();
            p.AddArc(0, 0, 30, 30, 180, 90);
            p.AddLine(0, 15, 0, FormPanel.Height - 15);
            p.AddArc(0, 15, 30, 30, 180, -90);

            FormPanel.Region = new System.Drawing.Region(p);
        }

        private void button7_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A drag starts only in normal state, so a maximized window cannot be moved; a second
        /// press while moveFlag is still set keeps the original press point.
        /// </summary>
        private void MainForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (!moveFlag && this.WindowState == FormWindowState.Normal)
            {
                moveFlag = true;
                MouseX = e.X;
                MouseY = e.Y;
            }
            pic_Logo.Focus();
           
        }

        /// <summary>
        /// Example: a press at (100,20) and a move to (130,25) shifts the window 30 pixels right
        /// and 5 down; because the window follows the cursor, the cursor is back at (100,20) in
        /// client coordinates and the next delta is measured from the same point.
        /// </summary>
        private void MainForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (moveFlag && e.Button == MouseButtons.Left)
            {
                SetBounds(Left + e.X - MouseX, Top + e.Y - MouseY, Width, Height);
            }
        }

        private void MainForm_MouseUp(object sender, MouseEventArgs e)
        {
            if (moveFlag)
            {
                moveFlag = false;
            }

        }
        private void MainForm_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Double-clicking the form background toggles maximize. MaximumSize is set to the primary
        /// screen's working area first, so the borderless window leaves the taskbar uncovered when
        /// maximized. When the cut-corner region is in use it is replaced by a full rectangle while
        /// maximized and restored on the way back; the page then copies the new state and
        /// everything is repainted.
        /// </summary>
        private void MainForm_DoubleClick(object sender, EventArgs e)
        {

            if (WindowState == FormWindowState.Normal)
            {
                MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
               
                
                if (graForXp != null)
                {
                    WindowState = FormWindowState.Maximized;
                    this.Region = new Region(new Rectangle(0, 0, MaximumSize.Width, MaximumSize.Height));
                }
                WindowState = FormWindowState.Maximized;
            }
            else
            {

                if (graForXp != null)
                {
                    this.Region = new Region(graForXp);
                }
                WindowState = FormWindowState.Normal;
            }
            nowForm.WindowState = WindowState;
            nowForm.Invalidate(true);
            this.Invalidate(true);

        }

        /// <summary>
        /// Each toolbar handler follows this pattern: it records the new page kind in ft and
        /// switches only when a different page was picked.
        /// </summary>
        private void but_SoftManager_Click(object sender, EventArgs e)
        {

            if (ft != FormType.SoftManager)
            {
                ft = FormType.SoftManager;
                ChangeWorkForm(ft);
            }

        }
        /// <summary>
        /// Hides every page except the one named by fs: for BasePage, SoftManager, SoundManager,
        /// EBookManager and DownLoad by setting Opacity to 0, and for ToolsManager and ImageManager
        /// by calling Hide.
        /// </summary>
        public void HideWorkForm(FormType fs)
        {
            switch (fs)//子窗体隐藏
            {
                case FormType.BasePage:
                    sm.Opacity=0;
                    fm.Opacity=0;
                    im.Opacity=0;
                    sum.Opacity=0;
                    ebook.Opacity = 0;
                    wb.Opacity = 0;

                    break;
                case FormType.SoftManager:
                    bp.Opacity=0;
                    fm.Opacity = 0;
                    im.Opacity=0;
                    sum.Opacity=0;
                    ebook.Opacity = 0;
                    wb.Opacity = 0;
                    break;
                case FormType.ToolsManager:
                    bp.Hide();
                    sm.Hide();
                    im.Hide();
                    sum.Hide();
                    ebook.Hide();
                    wb.Hide();

                    break;
                case FormType.ImageManager:
                    bp.Hide();
                    sm.Hide();
                    fm.Hide();
                    sum.Hide();
                    ebook.Hide();
                    wb.Hide();

                    break;

                case FormType.SoundManager:
                    bp.Opacity=0;
                    sm.Opacity=0;
                    fm.Opacity = 0;
                    im.Opacity=0;
                    ebook.Opacity = 0;
                    wb.Opacity = 0;


                    break;
                case FormType.EBookManager:
                    bp.Opacity=0;
                    sm.Opacity=0;
                    fm.Opacity = 0;
                    im.Opacity=0;
                    sum.Opacity=0;
                    wb.Opacity = 0;
                    break;
                case FormType.DownLoad:
                    bp.Opacity=0;
                    sm.Opacity=0;
                    fm.Opacity = 0;
                    im.Opacity=0;
                    sum.Opacity=0;
                    ebook.Opacity = 0;

                    break;
            }
        }

        /// <summary>
        /// Clears the old button's highlight, hides wb and, while a device is selected, the other
        /// device pages, then the case brings the chosen page forward and records it in nowTb and
        /// nowForm. Device pages and the download page show the memory strip only while
        /// iffindClient is true; home and tools always hide it. bp is never hidden here, so the
        /// chosen page covers it by being brought to the front. Finally the page copies the window
        /// state and the new button is highlighted.
        /// </summary>
        public void ChangeWorkForm(FormType fs)//子窗体显示
        {
            nowTb.Beselect = false;
            nowTb.ButType = 0;
            nowTb.Invalidate();
             wb.Hide();
             ShowAllForm(false);
             
                switch (fs)
                {
                    case FormType.BasePage:
                        bp.BringToFront();
                        bp.Show();
                        Pan_ShowMemory.Hide();
                        nowTb = TB_BasePage;
                        nowForm = bp;
                        break;
                    case FormType.SoftManager:
                       
                        sm.BringToFront();
                        sm.Show();
                         nowTb=this.Tb_SoftManager;
                         nowForm = sm;
                         if (AdbTools.AdbHelper.iffindClient)
                         {
                             Pan_ShowMemory.Show();
                         }
                       else
                         {
                             Pan_ShowMemory.Hide();
                         }
                        
                        break;
                    case FormType.ToolsManager:
                     
                        fm.BringToFront();
                        fm.Show();
                        nowTb = this.TB_ToolsManager;
                        nowForm = fm;
                        Pan_ShowMemory.Hide();
  
                        break;
                    case FormType.ImageManager:
                      
                        im.BringToFront();
                        im.Show();
                        nowTb = this.TB_ImageManager;
                        nowForm = im;
                        if (AdbTools.AdbHelper.iffindClient)
                        {
                            Pan_ShowMemory.Show();
                        }
                        else
                        {
                            Pan_ShowMemory.Hide();
                        }
  
                        break;
                    case FormType.SoundManager:
                      
                        sum.BringToFront();
                        sum.Show();
                        nowTb = this.TB_SoundManager;
                        nowForm = sum;
                        if (AdbTools.AdbHelper.iffindClient)
                        {
                            Pan_ShowMemory.Show();
                        }
                        else
                        {
                            Pan_ShowMemory.Hide();
                        }
  
                        break;
                    case FormType.EBookManager:
                       
                        ebook.BringToFront();
                        ebook.Show();
                        nowTb = this.TB_EbookManager;
                        nowForm = this.ebook;
                        if (AdbTools.AdbHelper.iffindClient)
                        {
                            Pan_ShowMemory.Show();
                        }
                        else
                        {
                            Pan_ShowMemory.Hide();
                        }
  
                        break;
                    case FormType.DownLoad:
                           
                        wb.BringToFront();
                        wb.Show();
                        
                       nowForm = wb;
                        nowTb = Tb_WebDownLoad;

                        nowTb.Beselect = true;
                        if (AdbTools.AdbHelper.iffindClient)
                        {
                            Pan_ShowMemory.Show();
                        }
                        else
                        {
                            Pan_ShowMemory.Hide();
                        }

                        break;


                }
            
               
                nowForm.WindowState=WindowState;
                // Mono restacks a page only when its place in FormPanel changes, and the case above put it
                // in front while it was still hidden: it is sent back first so that it really comes forward.
                nowForm.SendToBack();
                nowForm.BringToFront();
                if (nowForm.mop != null && nowForm.mop.Visible)
                {
                    nowForm.Refresh();
                }
                // The highlight is set after the switch so the old button, cleared at the top, and
                // the new one both repaint in their final state.
                nowTb.Beselect = true; 
                nowTb.Refresh();
            
            
           
        }
        
        private void but_BasePage_Click(object sender, EventArgs e)
        {
            if (ft != FormType.BasePage)
            {
                ft = FormType.BasePage;
                ChangeWorkForm(ft);
            }
        }

        /// <summary>
        /// Minimizes without hiding to the tray; only the close button, the tray icon and the tray
        /// menu hide or show the window.
        /// </summary>
        private void Tb_Min_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;

        }

        /// <summary>
        /// Same toggle as MainForm_DoubleClick, also swapping the button image between the maximize
        /// and restore artwork. While the download page is shown the page's window state is not
        /// copied and it is not refreshed.
        /// </summary>
        private void Tb_Normal_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {

                MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
                Tb_Normal.UpdateImage(StaticImageTools.MainForm_TbMax, 19);
                
                if (graForXp != null)
                {
                    WindowState = FormWindowState.Maximized;
                    this.Region = new Region(new Rectangle(0, 0, MaximumSize.Width, MaximumSize.Height)); 
                }
                WindowState = FormWindowState.Maximized;
              
            }
            else
            {
                Tb_Normal.UpdateImage(StaticImageTools.MainForm_Tbnomal, 19); 
                if (graForXp != null)
                {
                    this.Region = new Region(graForXp);
                }
                WindowState = FormWindowState.Normal;
            }
            if (ft != FormType.DownLoad)
            {
                nowForm.WindowState = WindowState;
                nowForm.Refresh();
            }
            this.Invalidate(true);
        }

        /// <summary>
        /// Asks for confirmation first when taskManagerEx1 still holds unfinished tasks, and
        /// returns unless OK is chosen. Configration.CloseToClose then decides: Ask shows
        /// CloseDialog and quits or hides to the tray according to its choice, returning on any
        /// other choice; CloseApplication quits; anything else hides to the tray. Any exception is
        /// swallowed, so a failure leaves the window as it was.
        /// </summary>
        private void Tb_Close_Click(object sender, EventArgs e)//确定关闭
        {
            try
            {

                if (taskManagerEx1.GetUnfinishedTaskCount() > 0)
                {
                    if (MessageBox.Show("任务管理器中还有未完成任务,是否确定关闭?", "提示", MessageBoxButtons.OKCancel) != DialogResult.OK)
                        return;
                }


                if (Configration.CloseToClose == CloseType.Ask)
                {
                    CloseDialog cd = new CloseDialog();
                    cd.Icon = this.Icon;
                    cd.ShowDialog();
                    if (cd.Ct == CloseType.CloseApplication)
                    {
                        CloseForm();
                    }
                    else if (cd.Ct == CloseType.MinToNotify)
                    {
                        this.Hide();
                    }
                    else
                        return;
                }
                else if (Configration.CloseToClose == CloseType.CloseApplication)
                {
                    CloseForm();
                }
                else
                    this.Hide();
            }
            catch { }


        }

        /// <summary>
        /// Shutdown sequence: hide the window, disconnect ADB, dispose the tray icon so it leaves
        /// the notification area now, cancel the ADB notification, stop the ADB server, stop the
        /// home page, kill the first process found under the product name with .exe appended, then
        /// close this form and end the message loop.
        /// </summary>
        private void CloseForm()
        {
            this.Hide();
            AdbHelper.DisConnect();
            notifyIcon1.Dispose(); 
            AdbHelper.CancelNotification();
            AdbHelper.KillServer();
            bp.stop();
            Process[] myProcess = Process.GetProcessesByName(System.Windows.Forms.Application.ProductName+".exe");
            if (myProcess.Length > 0)
            {
                myProcess[0].Kill();
                myProcess[0].Close();
            }
            Close();
            System.Windows.Forms.Application.Exit();
      

        }

        private void TB_ToolsManager_Click(object sender, EventArgs e)
        {
            if (ft != FormType.ToolsManager)
            {
                ft = FormType.ToolsManager;
                ChangeWorkForm(ft);
            }
        }
        /// <summary>
        /// Disables the four device-only buttons; home, tools and download stay enabled.
        /// </summary>
        public void Set_Tb_Enabled()
        {
            Tb_SoftManager.Enabled = false;
            TB_ImageManager.Enabled = false;
            TB_SoundManager.Enabled = false;
            TB_EbookManager.Enabled = false;
        }
        /// <summary>
        /// Reacts to a change of AdbHelper.iffindClient. With a device the four device buttons are
        /// enabled. Without one the window returns home, bp is told the client is gone, the card
        /// and selection flags are reset, sm, sum and im are closed and removed, and a fresh
        /// Prememorry leaves the memory strings in their initial values. The pages are rebuilt, the
        /// device buttons disabled and every toolbar highlight cleared.
        /// </summary>
        public void ChangeConnectState()
        {
            if (AdbTools.AdbHelper.iffindClient)
            {
                Tb_SoftManager.Enabled = true;
                TB_ImageManager.Enabled = true;
                TB_SoundManager.Enabled = true;
                 TB_EbookManager.Enabled = true;
            }
            else
            {
                but_BasePage_Click(new object(), new EventArgs());//跳转到首页
                bp.LostClient();

                bp.BringToFront();
                AdbTools.AdbHelper.iffindCard = false;//清除上次发现sd卡的指示
                AdbTools.AdbHelper.selectedadc = null;//清除选中对象
                sm.Close();
                FormPanel.Controls.Remove(sm);
                sum.Close();
                FormPanel.Controls.Remove(sum);
                im.Close();
                FormPanel.Controls.Remove(im);
                AdbHelper.ClientPrememorry = new Prememorry();

                // AddForm creates forms and adds them to FormPanel, which must happen on the
                // thread that owns the window, so a call from another thread is marshalled through
                // Invoke.
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler(AddForm));
                }
                else
                {
                    AddForm(this, new EventArgs());
                }
                
                Tb_SoftManager.Enabled = false;
                TB_ImageManager.Enabled = false;
                TB_SoundManager.Enabled = false;
                 TB_EbookManager.Enabled = false;
                
                Tb_SoftManager.Beselect = false;
                TB_ToolsManager.Beselect = false;
                TB_ImageManager.Beselect = false;
                TB_SoundManager.Beselect = false;
                TB_EbookManager.Beselect = false;
                Tb_WebDownLoad.Beselect = false;
                Tb_ClientSelect.DrawText = "切换设备";
            }
            this.Invalidate(true);
        }

        /// <summary>
        /// Polls the connection every 500 ms, using Tb_SoftManager.Enabled as the last state seen:
        /// the body runs only when it differs from iffindClient. Example: Enabled false and
        /// iffindClient true enables the device buttons once, and later ticks return early until
        /// the flag drops again. The disconnect branch repeats ChangeConnectState's teardown; a
        /// Windows Forms timer ticks on the UI thread, so AddForm is called directly.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {

            if (Tb_SoftManager.Enabled == AdbHelper.iffindClient)//防止状态一致，老刷新界面
            {
                return;
            }
            if (AdbTools.AdbHelper.iffindClient)
            {
                Tb_SoftManager.Enabled = true;
                TB_ImageManager.Enabled = true;
                TB_SoundManager.Enabled = true;
                TB_EbookManager.Enabled = true;
            }
            else
            {
                but_BasePage_Click(new object(), new EventArgs());//跳转到首页
                bp.LostClient();

                bp.BringToFront();
                AdbTools.AdbHelper.iffindCard = false;//清除上次发现sd卡的指示
                AdbTools.AdbHelper.selectedadc = null;//清除选中对象
                sm.Close();
                FormPanel.Controls.Remove(sm);
                sum.Close();
                FormPanel.Controls.Remove(sum);
                im.Close();
                FormPanel.Controls.Remove(im);
                AdbHelper.ClientPrememorry = new Prememorry();
                AddForm(this, new EventArgs());

                Tb_SoftManager.Enabled = false;
                TB_ImageManager.Enabled = false;
                TB_SoundManager.Enabled = false;
                 TB_EbookManager.Enabled = false;
                 
                 
                Tb_SoftManager.Beselect = false;
                TB_ToolsManager.Beselect = false;
                TB_ImageManager.Beselect = false;
                TB_SoundManager.Beselect = false;
                TB_EbookManager.Beselect = false;
                Tb_WebDownLoad.Beselect = false;
                Tb_ClientSelect.DrawText = "切换设备";

            }
            this.Invalidate(true);
        }

        private void TB_ImageManager_Click(object sender, EventArgs e)
        {
            if (ft != FormType.ImageManager)
            {
                ft = FormType.ImageManager;
                ChangeWorkForm(ft);
            }
        }

        private void TB_EBook_Click(object sender, EventArgs e)
        {

            if (ft != FormType.EBookManager)
            {
                ft = FormType.EBookManager;
                ChangeWorkForm(ft);
            }
        }

        /// <summary>
        /// The tray menu's exit goes straight to CloseForm, without the unfinished-task check or
        /// the close dialog.
        /// </summary>
        private void Exit_Click(object sender, EventArgs e)
        {
            CloseForm();
        }
        /// <summary>
        /// The tray menu's open entry restores the window to normal state and shows it on top of
        /// other controls.
        /// </summary>
        private void Open_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            this.Show();
            this.BringToFront();
        }
        private void DbClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles between hidden and shown: a visible window is hidden and minimized, a hidden one
        /// is shown and restored. Exceptions are swallowed so a failure leaves the window as it
        /// was.
        /// </summary>
        private void ChangeWindowState()
        {
            try
            {
             
                if (this.Visible)
                {
                    
                    this.Hide();
                    
                    this.WindowState = FormWindowState.Minimized;
            
                }
                else
                {
                    
                    this.Show();
                    
                    this.WindowState = FormWindowState.Normal;
                }
            }
            catch { }
        }
        /// <summary>
        /// Picks the background for the new state: tiled maximized artwork, or stretched normal
        /// artwork, with the cut-corner variant only when the version is not 6 and the region path
        /// exists. The title and toolbar buttons are refreshed so their transparent backgrounds
        /// redraw over the new image. A minimized state is not copied to the page, which keeps its
        /// last layout; the null check covers a resize before AddForm has set nowForm.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                Tb_Normal.UpdateImage(StaticImageTools.MainForm_TbMax, 19);
                this.BackgroundImage = StaticImageTools.MainForm_BKMax;
                this.BackgroundImageLayout = ImageLayout.Tile;

            }
            else if (WindowState == FormWindowState.Normal)
            {
                Tb_Normal.UpdateImage(StaticImageTools.MainForm_Tbnomal, 19);
                if (Program.os.Version.Major != 6 && (graForXp!=null))
                {
                    this.BackgroundImage = StaticImageTools.MainForm_BKNormalForXp;
                }
                else
                {
                    this.BackgroundImage = StaticImageTools.MainForm_BKNormal;
                }
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }
            Tb_Min.Refresh();
            Tb_Close.Refresh();
            Tb_Normal.Refresh();
            
            
            TB_ToolsManager.Refresh();
            TB_ImageManager.Refresh();
            Tb_SoftManager.Refresh();
            TB_BasePage.Refresh();
            TB_SoundManager.Refresh();
            TB_EbookManager.Refresh();
            if (WindowState != FormWindowState.Minimized)
            {
                if (nowForm!=null)
                {
                nowForm.WindowState = WindowState;
                this.nowForm.Invalidate(true);
                }
            }
        }

        //以下实现的效果是在窗体左下、右下出现阴影效果 
        protected override CreateParams CreateParams
        {
            get
            {
                // WS_EX_COMPOSITED paints the window and all its children bottom to top in one
                // double-buffered pass, which cuts flicker among the many transparent buttons and
                // panels layered on this form.
                CreateParams cp = base.CreateParams;
                cp.Style |= CS_DROPSHADOW;
                cp.ExStyle |= 0x02000000;
                // WS_EX_COMPOSITED set  
                return cp;
            }
        }





        private void TB_SoundManager_Click(object sender, EventArgs e)
        {
            if (ft != FormType.SoundManager)
            {
                ft = FormType.SoundManager;
                ChangeWorkForm(ft);
            }
        }

        private void TB_EbookManager_Click(object sender, EventArgs e)
        {
            if (ft != FormType.EBookManager)
            {
                ft = FormType.EBookManager;
                ChangeWorkForm(ft);
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        


        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("http://www.vendor.example");
            }
            catch { }

        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        /// <summary>
        /// Every message is first handed to USBPort so it can raise its device events, then
        /// processed normally; any exception, including one from the base processing, is swallowed
        /// so the window keeps running.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                USBPort.ProcessWindowsMessage(ref m);
                base.WndProc(ref m);
            }
            catch { }
        }
        /// <summary>
        /// The home page's device handling runs on a background thread so the UI thread is not held
        /// while it works, and a background thread does not keep the process alive at exit.
        /// </summary>
        private void USBPort_USBDeviceRemove(object sender, EventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(bp.RemoveClientFromUsb);
            thread.IsBackground = true;
            thread.Start();

        }

        private void USBPort_USBDeviceArrival(object sender, EventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(bp.ArrivalClientFromUsb);
            thread.IsBackground = true;
            thread.Start();

        }

        private void USBPort_USBDeviceChanged(object sender, EventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(bp.GetClientFromUsb);
            thread.IsBackground = true;
            thread.Start();

        }

        private void webBrowser1_FileDownload(object sender, EventArgs e)
        {

        }

        private void Pan_ForWork_Paint(object sender, PaintEventArgs e)
        {
        }

        private void FormPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        private void Tb_SoftManager_MouseHover(object sender, EventArgs e)
        {

        }

       

        /// <summary>
        /// Source and destination rectangles are identical, so the bitmap is drawn at its own pixel
        /// size from the top-left corner and clipped to the panel.
        /// </summary>
        private void Pan_memory_Paint(object sender, PaintEventArgs e)
        {
            if (memorry_ShowSdcard)
            {
                e.Graphics.DrawImage(bit_panmemorry_Rf, ClientRectangle, ClientRectangle, GraphicsUnit.Pixel);
            }
            else
            {
                e.Graphics.DrawImage(bit_panmemorry, ClientRectangle, ClientRectangle, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Fills the popup from the SD-card strings in AdbHelper.ClientPrememorry, which after a
        /// disconnect is a fresh Prememorry. The SD-card title is one character longer than the
        /// phone title, so the total moves to x 121 instead of 107. The flag switches
        /// Pan_memory_Paint to the mirrored border before the popup is shown, raised and repainted.
        /// </summary>
        private void Pan_Sdcard_MouseHover(object sender, EventArgs e)
        {
            Lab_Tittle.Text = "存储卡内存总量:";
            Lab_Sum.Text = AdbHelper.ClientPrememorry.strsdsum;
            Lab_Sum.Location = new System.Drawing.Point(121, 11);
            Lab_Vio.Text = AdbHelper.ClientPrememorry.strsdmov;
            Lab_Pic.Text = AdbHelper.ClientPrememorry.strsdpic;
            Lab_Book.Text = AdbHelper.ClientPrememorry.strsdbook;
            Lab_Other.Text = AdbHelper.ClientPrememorry.strsdother;
            Lab_Mu.Text = AdbHelper.ClientPrememorry.strsdmu;

            Lab_Free.Text = AdbHelper.ClientPrememorry.strsdfree;
            memorry_ShowSdcard = true;
            this.Pan_memory.Show();
            this.Pan_memory.BringToFront();
            this.Pan_memory.Invalidate();
        }

        /// <summary>
        /// Phone-memory counterpart of Pan_Sdcard_MouseHover: same labels, filled from the phone
        /// strings, with the normal border.
        /// </summary>
        private void Pan_Phone_MouseHover(object sender, EventArgs e)
        {
            Lab_Tittle.Text = "手机内存总量:";
            Lab_Sum.Text = AdbHelper.ClientPrememorry.strmsum;
            Lab_Sum.Location = new System.Drawing.Point(107, 11);
            Lab_Vio.Text = AdbHelper.ClientPrememorry.strmmov;
            Lab_Pic.Text = AdbHelper.ClientPrememorry.strmpic;
            Lab_Book.Text = AdbHelper.ClientPrememorry.strmbook;
            Lab_Other.Text = AdbHelper.ClientPrememorry.strmother;
            Lab_Mu.Text = AdbHelper.ClientPrememorry.strmmu;

            Lab_Free.Text = AdbHelper.ClientPrememorry.strmfree;
            memorry_ShowSdcard = false;
            this.Pan_memory.Show();
            this.Pan_memory.BringToFront();
            this.Pan_memory.Invalidate();
        }

        /// <summary>
        /// Both halves of the memory strip share this handler, so leaving either one hides the
        /// popup until the next hover shows it again.
        /// </summary>
        private void Pan_Phone_MouseLeave(object sender, EventArgs e)
        {
            this.Pan_memory.Hide();
        }

        /// <summary>
        /// Draws the caption, the available label and the free figure in green; the figure is read
        /// from ClientPrememorry at paint time, so any repaint shows its current value.
        /// </summary>
        private void Pan_Phone_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
            e.Graphics.DrawString("手机内存", Pan_Phone.Font, br, new System.Drawing.PointF(27, 1));
            e.Graphics.DrawString("可用", Pan_Phone.Font, br, new System.Drawing.PointF(15, 19));
            e.Graphics.DrawString(AdbHelper.ClientPrememorry.strmfree, Pan_Phone.Font, new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(109, 187, 42)), new System.Drawing.PointF(38, 19));
            br.Dispose();
        }

        private void Pan_Sdcard_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
            e.Graphics.DrawString("存储卡", Pan_Sdcard.Font, br, new System.Drawing.PointF(27, 1));
            e.Graphics.DrawString("可用", Pan_Sdcard.Font, br, new System.Drawing.PointF(9, 19));
            e.Graphics.DrawString(AdbHelper.ClientPrememorry.strsdfree, Pan_Sdcard.Font, new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(109, 187, 42)), new System.Drawing.PointF(32, 19));
            br.Dispose();
        }

        private void Tb_ClientSelect_MouseHover(object sender, EventArgs e)
        {
            Tb_ClientSelect.Beselect = true;
        }

        /// <summary>
        /// Returns to the home page, when not already there, and brings bp's Panel_OffLine to the
        /// front; webBrowser1_Navigating also calls this when the user chooses to connect a device.
        /// </summary>
        private void Tb_ClientSelect_Click(object sender, EventArgs e)
        {
            but_BasePage_Click(sender, e);
            bp.Panel_OffLine.BringToFront();
        }

        private void pic_Logo_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Any mouse button pressed on the logo opens the product website in the default browser; a
        /// failure to start it is ignored.
        /// </summary>
        private void pic_Logo_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Process.Start(@"http://android.vendor.example/");
            }
            catch { }
        }

        private void pic_Logo_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow; 
        }

        /// <summary>
        /// Only the left button toggles the window; the right button is left to the context menu
        /// attached to notifyIcon1.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ChangeWindowState(); 
            }
        }

        private void Tb_WebDownLoad_Click(object sender, EventArgs e)
        {
            if (ft != FormType.DownLoad)
            {
                ft = FormType.DownLoad;
                ChangeWorkForm(ft);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            GarviLin.Setting setdialog = new GarviLin.Setting();
            setdialog.ShowDialog();
        }

        /// <summary>
        /// Every navigation starts out cancelled. URLs containing /helper/install stay cancelled:
        /// the browser is stopped and the file description is fetched on a worker thread. Without a
        /// device the dialog decides: Yes goes to device selection, Cancel drops the link, any
        /// other answer downloads without pushing to a device; with a device the download continues
        /// onward. Other URLs are allowed and, except javascript:void(0), switch on wb's tip timer.
        /// </summary>
        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Cancel the event to clear the default webBrowser behavior.
            e.Cancel = true;//防止自动安装程序
            if (e.Url.AbsoluteUri.Contains("/helper/install"))
            {
                GarviLin.WebBrowserEx sourceWebBrowserEx = sender as GarviLin.WebBrowserEx;
                sourceWebBrowserEx.Stop(); 
                if (!AdbHelper.iffindClient)
                {
                    GarviLin.ShowMessageBox mb = new ShowMessageBox();
                    mb.ShowDialog(false);
                    if (mb.Dr == DialogResult.Yes)
                    {
                        Tb_ClientSelect_Click(sender, new EventArgs());
                        return;
                    }
                    else if (mb.Dr != DialogResult.Cancel)
                    {
                        // A worker thread is used because DownloadFile makes a blocking web
                        // request before any task is queued.
                        Thread th = new Thread(NewThreadGetUrlJustDownload);
                        th.IsBackground = true;
                        th.Start(e);
                    }
                    else if (mb.Dr == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                else
                {
                    Thread th = new Thread(NewThreadGetUrl);
                    th.IsBackground = true;
                    th.Start(e);
                }
            }
            else
            {
                e.Cancel = false;
                if(!e.Url.AbsoluteUri.Contains("javascript:void(0)"))
                wb.Tm_ShowTip.Enabled = true;
               
                
                 
            }
        }

        /// <summary>
        /// Thread entry that unpacks the navigation arguments and downloads without the follow-on
        /// install or push.
        /// </summary>
        private void NewThreadGetUrlJustDownload(object o)
        {
            WebBrowserNavigatingEventArgs e = o as WebBrowserNavigatingEventArgs;
            DownloadFile(e, false);
        }
        /// <summary>
        /// Thread entry that downloads and lets the task continue to install or push to the
        /// connected device.
        /// </summary>
        private void NewThreadGetUrl(object o)
        {
            WebBrowserNavigatingEventArgs e = o as WebBrowserNavigatingEventArgs;
            DownloadFile(e, true);
        }

        /// <summary>
        /// Turns an install link into download tasks on the worker thread: reads the ids from the
        /// URL path, fetches an XML description, cleans the name, then queues one task per URL for
        /// apps or pushes media to the device's storage folders. Every return leaves the task list
        /// unchanged.
        /// </summary>
        private void DownloadFile(WebBrowserNavigatingEventArgs e,bool GoOnWorking)
        {
            // Example: path /helper/install/id/123/attach_id/45 splits into "", "helper",
            // "install", "id", "123", "attach_id", "45"; id becomes 123, attachId becomes 45 and
            // the attachment id wins below. A path with no id segment returns before any network
            // access.
            string[] segments = e.Url.AbsolutePath.Split('/');
            string id = string.Empty;
            string attachId = string.Empty;
            for (int i = 0; i < segments.Length; i++)
            {
                if (segments[i].Equals("id"))
                {
                    id = segments[i + 1];
                }
                if (segments[i].Equals("attach_id"))
                {
                    attachId = segments[i + 1];
                }
            }
            if (id == string.Empty)
                return; 

            if (!string.IsNullOrEmpty(attachId))
                id = attachId;
            if (!System.IO.Directory.Exists(Configration.Savepath + @"\Download"))
            {
                System.IO.Directory.CreateDirectory(Configration.Savepath + @"\Download");
            }
            // The response must be XML with a main element holding class, name, type, down_url,
            // pic and size children; text that fails to parse ends the method silently.
            string response = Proxy.WebRequest(e.Url.AbsoluteUri);

            XmlDocument xd = new XmlDocument();
            // Without a resolver the parser does not fetch external DTDs or entities referenced by
            // the downloaded text.
            xd.XmlResolver = null;
            try
            {
                xd.LoadXml(response);
            }
            catch
            {
                return;
            }
            string clas = xd.SelectSingleNode("main/class").InnerText;
            string name = xd.SelectSingleNode("main/name").InnerText;
            string type = xd.SelectSingleNode("main/type").InnerText;
            string down_url = xd.SelectSingleNode("main/down_url").InnerText;
            string pic = xd.SelectSingleNode("main/pic").InnerText;
            long size = long.Parse(xd.SelectSingleNode("main/size").InnerText);
            //清理文件名称中的非法字符
            name = name.Replace(':', '-');
            name = name.Replace('?', '-');
            name = name.Replace('/', '-');
            name = name.Replace('\\', '-');
            name = name.Replace('|', '-');
            name = name.Replace('*', '-');
            name = name.Replace('<', '-');
            name = name.Replace('>', '-');
            // type and id are cleaned against the full invalid-character set, name only against
            // the characters listed above; for example a name "A:B?" becomes "A-B-".
            type = ReplaceInvalidFileNameChars(type);
            id = ReplaceInvalidFileNameChars(id);
            // Apps of class soft, game or rentetix become download tasks, one per ';'-separated
            // URL, all sharing the same local path; every other class is handled as media for the
            // device.
            if (clas.Equals("soft") || clas.Equals("game") || clas.Equals("rentetix"))
            {
                //下载并安装
                string[] urls = down_url.Split(';');

                foreach (string url in urls)
                {
                    OperateInfo info = new OperateInfo();
                    info.GoOnWorking = GoOnWorking;
                    // Example: name Game, id 45 and type apk give Savepath\Download\Game-45.apk.
                    info.localPath = Configration.Savepath + @"\Download\" + name + "-" + id + "." + type;
                    info.type = OperateType.download;
                    info.clientPath = string.Empty; 
                    info.ft = FileType.Ordinary;
                    info.name = name;
                    info.sid = id;
                    info.url = url;
                    // With an Android client selected the finished apk is moved to the download
                    // folder on the SD card (MoveApk); otherwise the task installs it.
                    // AddTaskInstall applies the same rule.
                    if (AdbHelper.iffindClient && AdbHelper.selectedadc.ClientNetType == NetType.androidClient)
                    { 
                        info.clientPath = AdbHelper.SdCard.Path + @"/download/" + Path.GetFileName(info.localPath);
                        info.Class = FileType.MoveApk;
                    }
                    else
                    {
                        info.Class = FileType.Install;
                    }
                   
                    // Invoke runs AddTaskDownload on the UI thread and waits for it, because
                    // taskManagerEx1 is a control owned by that thread.
                    Invoke(new EventHandler(AddTaskDownload), info, new EventArgs());//加载等待安装下载
                }
            }
            else//推送至手机
            {
                // Only when a push was requested and no card has been found: Cancel aborts, any
                // other answer keeps the download but drops the push.
                if (GoOnWorking && !AdbHelper.iffindCard)//弹出对话框叫用户去插入手机
                {
                    GarviLin.ShowMessageBox mb = new ShowMessageBox();
                    mb.ShowDialog(true);
                    if (mb.Dr == DialogResult.Cancel)
                    {
                        return;//用户没插入的情况下，点击取消，则终止操作
                    }
                    else
                    {
                        GoOnWorking = false;
                    }
                }
                string dirPath = string.Empty; 
                // The separator depends on the card state: a backslash when IsSDcard, otherwise a
                // forward slash, placed between SdCard.Path, the configured folder and the file
                // name.
                if (AdbHelper.selectedadc != null && AdbHelper.selectedadc.clientSDCardState == SDCardState.IsSDcard)
                {
                    dirPath = "\\";//windows系统
                }
                else
                {
                    dirPath = "/";//liunx系统
                }

                switch (clas)
                {
                    case "wallpaper":
                        #region 推送壁纸
                        {

                            string[] urls = down_url.Split(';');

                            foreach (string url in urls)
                            {
                                OperateInfo info = new OperateInfo();
                                info.localPath = Configration.Savepath + @"\Download\" + name + "-" + id + "." + type;
                                if (GoOnWorking)
                                {
                                    // The device path is assigned only when pushing; otherwise it
                                    // is left unassigned and the task only downloads.
                                    info.clientPath = AdbHelper.SdCard.Path + dirPath + Configration.WallPaperSaveDir + dirPath + name + "." + type;
                                }
                                info.type = OperateType.download;
                                info.name = name;
                                info.sid = id;
                                info.ft = FileType.Ordinary;
                                info.url = url;
                                info.Class = FileType.WallPaper;
                                info.GoOnWorking = GoOnWorking;
                                Invoke(new EventHandler(AddTaskDownload), info, new EventArgs());//加载等待安装下载

                            }
                        }
                        #endregion
                        break;
                    // E-books get a single task carrying the whole down_url and the pic value,
                    // stored on the device as name.zip.
                    case "ebook":
                        #region 推送电子书
                        {
                                OperateInfo info = new OperateInfo();
                                info.localPath = Configration.Savepath + @"\Download\" + name + "-" + id + "." + type;
                                if (GoOnWorking)
                                {
                                    info.clientPath = AdbHelper.SdCard.Path + dirPath + Configration.EBookSaveDir + dirPath + name + ".zip";
                                }
                                string zipfilename = Path.GetFileNameWithoutExtension(info.localPath) + ".zip";
                                info.type = OperateType.download;
                                info.ft = FileType.Ordinary;
                                info.url = down_url;
                                info.Class = FileType.EBook;
                                info.name = name;
                                info.sid = id;
                                info.pic = pic;
                                info.GoOnWorking = GoOnWorking;
                                Invoke(new EventHandler(AddTaskDownload), info, new EventArgs());//加载等待安装下载
                            }
                        #endregion
                        break;

                    case "audio":
                        #region 推送声音
                        {
                            string[] urls = down_url.Split(';');

                            foreach (string url in urls)
                            {
                                OperateInfo info = new OperateInfo();
                                info.localPath = Configration.Savepath + @"\Download\" + name + "-" + id + "." + type;
                                if (GoOnWorking)
                                {
                                    info.clientPath = AdbHelper.SdCard.Path + dirPath + Configration.AudioSaveDir + dirPath + name + "." + type;
                                }
                                info.type = OperateType.download;
                                info.name = name;
                                info.ft = FileType.Ordinary;
                                info.url = url;
                                info.Class = FileType.Audio;
                                info.sid = id;
                                info.GoOnWorking = GoOnWorking;
                                Invoke(new EventHandler(AddTaskDownload), info, new EventArgs());//加载等待安装下载
                            }
                        }
                        #endregion
                        break;
                    case "video":
                        #region 推送视频
                        {
                            string[] urls = down_url.Split(';');
                            foreach (string url in urls)
                            {
                                OperateInfo info = new OperateInfo();

                                info.localPath = Configration.Savepath + @"\Download\" + name + "-" + id + "." + type;
                                if (GoOnWorking)
                                {
                                    info.clientPath = AdbHelper.SdCard.Path + dirPath + Configration.VideoSaveDir + dirPath + name + "." + type;
                                }
                                info.type = OperateType.download;
                                info.name = name;
                                info.ft = FileType.Ordinary;
                                info.url = url;
                                info.sid = id;
                                info.Class = FileType.Video;
                                info.GoOnWorking = GoOnWorking;
                                Invoke(new EventHandler(AddTaskDownload), info, new EventArgs());//加载等待安装下载
 
                            }
                        }
                        #endregion
                        break;
                    // Any other class queues nothing.
                    default:
                        return;
                }
            }
        }
        /// <summary>
        /// Replaces every character that is invalid in a file name with '-'; for example "a/b"
        /// becomes "a-b".
        /// </summary>
        private static string ReplaceInvalidFileNameChars(string value)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                value = value.Replace(c, '-');
            }
            return value;
        }
        /// <summary>
        /// Shaped as an EventHandler so worker threads can pass it to Invoke; o must be an
        /// OperateInfo.
        /// </summary>
        public void AddTaskDownload(object o, EventArgs e)
        {
            OperateInfo info = o as OperateInfo;
            this.taskManagerEx1.FileDownload(info);
        }
        /// <summary>
        /// o must be a two-element string array holding the local path and then the device path.
        /// </summary>
        public void AddTaskEbook(object o, EventArgs e)
        {
            string[] localPath_clientPath = o as string[];
            this.taskManagerEx1.FilePushEbook(localPath_clientPath[0], localPath_clientPath[1], FileType.EBook);
        }
        /// <summary>
        /// The argument is turned into the local file path with ToString, then pushed to the SD
        /// card or installed by the same rule DownloadFile uses.
        /// </summary>
        public void AddTaskInstall(object o, EventArgs e)
        {
            string localPath = o.ToString();
            if (AdbHelper.iffindClient && AdbHelper.selectedadc.ClientNetType == NetType.androidClient)
            {
                this.taskManagerEx1.FilePush(localPath, AdbHelper.SdCard.Path + @"/download/" + Path.GetFileName(localPath), FileType.MoveApk);
            }
            else
            {
                this.taskManagerEx1.FileInstall(localPath);
            }
            
        }
        /// <summary>
        /// o must be a two-element string array holding the local path and then the remote path.
        /// </summary>
        public void AddTaskPush(object o, EventArgs e)
        {
            string[] localPath_remotePath = o as string[];
            this.taskManagerEx1.FilePush(localPath_remotePath[0], localPath_remotePath[1], FileType.Ordinary);
        }

         

        /// <summary>
        /// Shows the about box and then the settings dialog; both are modal, so the second opens
        /// only after the first closes.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            AboutSoftWare about = new AboutSoftWare();
            about.ShowDialog();
            GarviLin.Setting setdialog = new GarviLin.Setting();
            setdialog.ShowDialog();
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void toolStripSplitButton1_ButtonClick(object sender, EventArgs e)
        {
            MessageBox.Show("列表"); 
        }

        /// <summary>
        /// Paired with Tb_ClientSelect_MouseHover, so the device-switch button is highlighted only
        /// while the pointer is over it.
        /// </summary>
        private void Tb_ClientSelect_MouseLeave(object sender, EventArgs e)
        {
            Tb_ClientSelect.Beselect = false;
        }

        private void toolStripSplitButton1_Click(object sender, EventArgs e)
        {
        }

        private void 会员中心ToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void 注销ToolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The menu is hidden before the modal dialog opens so it does not stay on screen while the
        /// dialog runs.
        /// </summary>
        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cms_Mune.Hide();
            AboutSoftWare about = new AboutSoftWare();
            about.Icon=this.Icon;
            about.ShowDialog();
        }

        /// <summary>
        /// Same pattern as the about entry: hide the menu, then open the settings dialog modally
        /// with this window's icon.
        /// </summary>
        private void 设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cms_Mune.Hide();
            GarviLin.Setting setdialog = new GarviLin.Setting();
            setdialog.Icon = this.Icon;
            setdialog.ShowDialog();
        }

        /// <summary>
        /// The feedback page opens in the default browser; the inner catch ignores a failure and
        /// the finally hides the menu in every case.
        /// </summary>
        private void 意见反馈ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    Process.Start(@"http://android.vendor.example/android/helper/reply/mid/0");
                } 
                catch{}
            }
            finally
            {
                Cms_Mune.Hide();
            }
        }

        /// <summary>
        /// Opens the main menu anchored to Tb_Menu, 5 pixels below the button's bottom edge.
        /// </summary>
        private void Tb_Menu_Click(object sender, EventArgs e)
        {
            Cms_Mune.Show(Tb_Menu, 0, Tb_Menu.Height + 5);
        }

        #endregion Methods 

        
    }
}
