/*
 * Hosts two embedded browsers under a 37-pixel top bar with back, forward, refresh and two site
 * buttons, plus a white panel that shows either a loading logo or an error message over the
 * browser area. Load sets the images and calls BeginNavigateWebPage, which raises the loading
 * panel and starts a background thread that hands Navigate back to the form's thread through
 * Invoke. Navigated brings the current browser forward, and DocumentCompleted then checks the page
 * title to choose between the browser and the error view. NowWb is the shared state: the
 * navigation buttons, the refresh link, the retry timer and both site buttons all act on or change
 * it. Tm_ShowTip keeps restarting the start page until the current browser has an address.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
namespace GarviLin
{
    /// <summary>
    /// WebPage 的摘要说明
    /// </summary>
    public class WebPage : OpaqueForm
    {

        #region 空间和字段
        /// <summary>
        /// 设计器必需
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ToolTip toolTip1;

        private FolderBrowserDialog folderDialog;
        private SaveFileDialog saveFileDialog1;

        /// <summary>
        /// Top bar docked at the top, 37 pixels high, drawn from three images in Pan_Top_Paint; the
        /// browsers start at y = 37 to sit just under it.
        /// </summary>
        private PanelEx Pan_Top;
        /// <summary>
        /// USB互斥
        /// </summary>
        private static Mutex muxUsb = new Mutex();
        /// <summary>
        /// 链接设备计时器
        /// </summary>
        private System.Windows.Forms.Timer timer_LinkClient;

        /// <summary>
        /// Both browsers are built in the constructor, not in InitializeComponent, so the designer
        /// does not manage them.
        /// </summary>
        public WebBrowserEx Wb_Baidu;
        public WebBrowserEx Wb_Jalleto;
        /// <summary>
        /// The browser the back, forward and refresh buttons, the retry timer and the Navigated
        /// handler act on; only the constructor and the two site-button handlers assign it.
        /// </summary>
        public WebBrowserEx NowWb;//当前显示的浏览器



        private OpenFileDialog openFileDialog1;
        /// <summary>
        /// White panel over the browser area that holds the error picture and labels and, as a
        /// child, the loading panel.
        /// </summary>
        private System.Windows.Forms.Panel Panel_404;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox Pb_Error;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel Pan_LinkInternet;
        private System.Windows.Forms.PictureBox Pb_LogoLoading;
        private System.Windows.Forms.PictureBox Pb_Loading;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private TitileButton Tb_Next;
        private TitileButton Tb_Pri;
        private TitileButton Tb_Rest;
        private TitileButton Tb_BaiduUrl;
        private TitileButton Tb_JalletoUrl;
        /// <summary>
        /// Public, fires every 2000 ms, and is enabled in WebPage_Load.
        /// </summary>
        public System.Windows.Forms.Timer Tm_ShowTip;
        /// <summary>
        /// Replaced by a new thread on every BeginNavigateWebPage call; earlier threads are neither
        /// kept nor joined.
        /// </summary>
        private Thread navigateThread;  
        #endregion

        #region Dispose
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the tool tip and both timers; the browsers and panels are in
            // Controls, which the base Form disposes as child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 界面代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            this.Panel_404 = new System.Windows.Forms.Panel();
            this.Pan_LinkInternet = new System.Windows.Forms.Panel();
            this.Pb_Loading = new System.Windows.Forms.PictureBox();
            this.Pb_LogoLoading = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Pb_Error = new System.Windows.Forms.PictureBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.Pan_Top = new GarviLin.PanelEx();
            this.Tb_BaiduUrl = new GarviLin.TitileButton();
            this.Tb_JalletoUrl = new GarviLin.TitileButton();
            this.Tb_Rest = new GarviLin.TitileButton();
            this.Tb_Next = new GarviLin.TitileButton();
            this.Tb_Pri = new GarviLin.TitileButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.timer_LinkClient = new System.Windows.Forms.Timer(this.components);
            this.Tm_ShowTip = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.Panel_404.SuspendLayout();
            this.Pan_LinkInternet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pb_Loading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Pb_LogoLoading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Pb_Error)).BeginInit();
            this.Pan_Top.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel_404
            // 
            this.Panel_404.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Panel_404.BackColor = System.Drawing.Color.White;
            this.Panel_404.Controls.Add(this.Pan_LinkInternet);
            this.Panel_404.Controls.Add(this.label2);
            this.Panel_404.Controls.Add(this.label1);
            this.Panel_404.Controls.Add(this.Pb_Error);
            this.Panel_404.Controls.Add(this.linkLabel1);
            this.Panel_404.Controls.Add(this.label3);
            this.Panel_404.Location = new System.Drawing.Point(3, 37);
            this.Panel_404.Name = "Panel_404";
            this.Panel_404.Size = new System.Drawing.Size(928, 467);
            this.Panel_404.TabIndex = 0;
            this.Panel_404.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel_404_Paint);
            // 
            // Pan_LinkInternet
            // 
            this.Pan_LinkInternet.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Pan_LinkInternet.Controls.Add(this.Pb_Loading);
            this.Pan_LinkInternet.Controls.Add(this.Pb_LogoLoading);
            this.Pan_LinkInternet.Location = new System.Drawing.Point(120, 38);
            this.Pan_LinkInternet.Name = "Pan_LinkInternet";
            this.Pan_LinkInternet.Size = new System.Drawing.Size(709, 383);
            this.Pan_LinkInternet.TabIndex = 10;
            // 
            // Pb_Loading
            // 
            this.Pb_Loading.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Pb_Loading.BackColor = System.Drawing.Color.Transparent;
            this.Pb_Loading.Location = new System.Drawing.Point(105, 231);
            this.Pb_Loading.Name = "Pb_Loading";
            this.Pb_Loading.Size = new System.Drawing.Size(515, 30);
            this.Pb_Loading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Pb_Loading.TabIndex = 7;
            this.Pb_Loading.TabStop = false;
            // 
            // Pb_LogoLoading
            // 
            this.Pb_LogoLoading.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Pb_LogoLoading.BackColor = System.Drawing.Color.Transparent;
            this.Pb_LogoLoading.Location = new System.Drawing.Point(254, 18);
            this.Pb_LogoLoading.Name = "Pb_LogoLoading";
            this.Pb_LogoLoading.Size = new System.Drawing.Size(205, 184);
            this.Pb_LogoLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Pb_LogoLoading.TabIndex = 7;
            this.Pb_LogoLoading.TabStop = false;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label2.Location = new System.Drawing.Point(448, 240);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 17);
            this.label2.TabIndex = 9;
            this.label2.Text = "可能原因:";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 13F);
            this.label1.ForeColor = System.Drawing.Color.DarkRed;
            this.label1.Location = new System.Drawing.Point(432, 188);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(380, 24);
            this.label1.TabIndex = 8;
            this.label1.Text = "很抱歉,傲游手机助手暂时无法进行网络连接!";
            // 
            // Pb_Error
            // 
            this.Pb_Error.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Pb_Error.BackColor = System.Drawing.Color.Transparent;
            this.Pb_Error.Location = new System.Drawing.Point(190, 146);
            this.Pb_Error.Name = "Pb_Error";
            this.Pb_Error.Size = new System.Drawing.Size(205, 184);
            this.Pb_Error.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Pb_Error.TabIndex = 7;
            this.Pb_Error.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(682, 266);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(29, 12);
            this.linkLabel1.TabIndex = 11;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "刷新";
            this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label3.Location = new System.Drawing.Point(448, 263);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(237, 17);
            this.label3.TabIndex = 9;
            this.label3.Text = "未连接到 Internet或您的网络连接不可用，";
            // 
            // Pan_Top
            // 
            this.Pan_Top.BackColor = System.Drawing.Color.DarkGray;
            this.Pan_Top.Controls.Add(this.Tb_BaiduUrl);
            this.Pan_Top.Controls.Add(this.Tb_JalletoUrl);
            this.Pan_Top.Controls.Add(this.Tb_Rest);
            this.Pan_Top.Controls.Add(this.Tb_Next);
            this.Pan_Top.Controls.Add(this.Tb_Pri);
            this.Pan_Top.Dock = System.Windows.Forms.DockStyle.Top;
            this.Pan_Top.Location = new System.Drawing.Point(0, 0);
            this.Pan_Top.Name = "Pan_Top";
            this.Pan_Top.Size = new System.Drawing.Size(932, 37);
            this.Pan_Top.TabIndex = 6;
            this.Pan_Top.Paint += new System.Windows.Forms.PaintEventHandler(this.Pan_Top_Paint);
            // 
            // Tb_BaiduUrl
            // 
            this.Tb_BaiduUrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Tb_BaiduUrl.Beselect = false;
            this.Tb_BaiduUrl.ButType = 0;
            this.Tb_BaiduUrl.DrawText = "百度商城";
            this.Tb_BaiduUrl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_BaiduUrl.ForeColorBeSelect = System.Drawing.Color.Empty;
            this.Tb_BaiduUrl.IfOwnerDrawBackGround = false;
            this.Tb_BaiduUrl.Location = new System.Drawing.Point(213, 8);
            this.Tb_BaiduUrl.Name = "Tb_BaiduUrl";
            this.Tb_BaiduUrl.SelectedState = 1;
            this.Tb_BaiduUrl.Size = new System.Drawing.Size(68, 25);
            this.Tb_BaiduUrl.State1 = 3;
            this.Tb_BaiduUrl.State2 = 1;
            this.Tb_BaiduUrl.State3 = 2;
            this.Tb_BaiduUrl.State4 = 3;
            this.Tb_BaiduUrl.TabIndex = 0;
            this.Tb_BaiduUrl.Textpoint = new System.Drawing.Point(8, 6);
            this.Tb_BaiduUrl.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_BaiduUrl.Visible = false;
            this.Tb_BaiduUrl.Click += new System.EventHandler(this.Tb_BaiduUrl_Click);
            // 
            // Tb_JalletoUrl
            // 
            this.Tb_JalletoUrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Tb_JalletoUrl.Beselect = false;
            this.Tb_JalletoUrl.ButType = 0;
            this.Tb_JalletoUrl.DrawText = "傲游商城";
            this.Tb_JalletoUrl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_JalletoUrl.ForeColorBeSelect = System.Drawing.Color.Empty;
            this.Tb_JalletoUrl.IfOwnerDrawBackGround = false;
            this.Tb_JalletoUrl.Location = new System.Drawing.Point(139, 8);
            this.Tb_JalletoUrl.Name = "Tb_JalletoUrl";
            this.Tb_JalletoUrl.SelectedState = 1;
            this.Tb_JalletoUrl.Size = new System.Drawing.Size(68, 25);
            this.Tb_JalletoUrl.State1 = 3;
            this.Tb_JalletoUrl.State2 = 1;
            this.Tb_JalletoUrl.State3 = 2;
            this.Tb_JalletoUrl.State4 = 3;
            this.Tb_JalletoUrl.TabIndex = 0;
            this.Tb_JalletoUrl.Textpoint = new System.Drawing.Point(8, 6);
            this.Tb_JalletoUrl.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_JalletoUrl.Visible = false;
            this.Tb_JalletoUrl.Click += new System.EventHandler(this.Tb_JalletoUrl_Click);
            // 
            // Tb_Rest
            // 
            this.Tb_Rest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Tb_Rest.Beselect = false;
            this.Tb_Rest.ButType = 0;
            this.Tb_Rest.DrawText = null;
            this.Tb_Rest.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Rest.IfOwnerDrawBackGround = false;
            this.Tb_Rest.Location = new System.Drawing.Point(80, 8);
            this.Tb_Rest.Name = "Tb_Rest";
            this.Tb_Rest.SelectedState = 1;
            this.Tb_Rest.Size = new System.Drawing.Size(36, 25);
            this.Tb_Rest.State1 = 0;
            this.Tb_Rest.State2 = 1;
            this.Tb_Rest.State3 = 2;
            this.Tb_Rest.State4 = 3;
            this.Tb_Rest.TabIndex = 0;
            this.Tb_Rest.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_Rest.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Rest.Click += new System.EventHandler(this.Tb_Rest_Click);
            // 
            // Tb_Next
            // 
            this.Tb_Next.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Tb_Next.Beselect = false;
            this.Tb_Next.ButType = 0;
            this.Tb_Next.DrawText = null;
            this.Tb_Next.Enabled = false;
            this.Tb_Next.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Next.IfOwnerDrawBackGround = false;
            this.Tb_Next.Location = new System.Drawing.Point(51, 10);
            this.Tb_Next.Name = "Tb_Next";
            this.Tb_Next.SelectedState = 1;
            this.Tb_Next.Size = new System.Drawing.Size(23, 19);
            this.Tb_Next.State1 = 0;
            this.Tb_Next.State2 = 1;
            this.Tb_Next.State3 = 2;
            this.Tb_Next.State4 = 3;
            this.Tb_Next.TabIndex = 0;
            this.Tb_Next.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_Next.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Next.Click += new System.EventHandler(this.Tb_Next_Click);
            // 
            // Tb_Pri
            // 
            this.Tb_Pri.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.Tb_Pri.Beselect = false;
            this.Tb_Pri.ButType = 0;
            this.Tb_Pri.DrawText = null;
            this.Tb_Pri.Enabled = false;
            this.Tb_Pri.ForeColorBeSelect = System.Drawing.Color.White;
            this.Tb_Pri.IfOwnerDrawBackGround = false;
            this.Tb_Pri.Location = new System.Drawing.Point(21, 10);
            this.Tb_Pri.Name = "Tb_Pri";
            this.Tb_Pri.SelectedState = 1;
            this.Tb_Pri.Size = new System.Drawing.Size(24, 19);
            this.Tb_Pri.State1 = 0;
            this.Tb_Pri.State2 = 1;
            this.Tb_Pri.State3 = 2;
            this.Tb_Pri.State4 = 3;
            this.Tb_Pri.TabIndex = 0;
            this.Tb_Pri.Textpoint = new System.Drawing.Point(0, 0);
            this.Tb_Pri.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.Tb_Pri.Click += new System.EventHandler(this.Tb_Pri_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "jpg图片|*.jpg";
            // 
            // timer_LinkClient
            // 
            this.timer_LinkClient.Interval = 10;
            // 
            // Tm_ShowTip
            // 
            this.Tm_ShowTip.Interval = 2000;
            this.Tm_ShowTip.Tick += new System.EventHandler(this.Tm_ShowTip_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // WebPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(932, 504);
            this.Controls.Add(this.Pan_Top);
            this.Controls.Add(this.Panel_404);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WebPage";
            this.Text = "BasePage";
            this.Load += new System.EventHandler(this.WebPage_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.WebPage_Paint);
            this.Panel_404.ResumeLayout(false);
            this.Panel_404.PerformLayout();
            this.Pan_LinkInternet.ResumeLayout(false);
            this.Pan_LinkInternet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pb_Loading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Pb_LogoLoading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Pb_Error)).EndInit();
            this.Pan_Top.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// BasePage构造
        /// </summary>
        public WebPage()
        {

            // Must run first: the rest of the constructor reads this.Height and sets
            // Tb_JalletoUrl, both of which come from the designer code.
            InitializeComponent();

            // The browsers are added after InitializeComponent, so they sit below Pan_Top and
            // Panel_404 in z-order. They only show through BringToFront calls. Height is 504 with
            // no border here, so each browser is 504 - 37 = 467 high, starting under the 37-pixel
            // top bar.
            Wb_Jalleto = new GarviLin.WebBrowserEx();
            this.Wb_Jalleto.AllowWebBrowserDrop = false;
            this.Wb_Jalleto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Wb_Jalleto.IsWebBrowserContextMenuEnabled = false;
            this.Wb_Jalleto.Location = new System.Drawing.Point(0, 37);
            this.Wb_Jalleto.MinimumSize = new System.Drawing.Size(20, 20);
            this.Wb_Jalleto.Name = "Wb_Jalleto";
            this.Wb_Jalleto.Size = new System.Drawing.Size(931, this.Height - 37);
            this.Wb_Jalleto.TabIndex = 1;
            this.Wb_Jalleto.ScrollBarsEnabled = false;
            // Both browsers share the same DocumentCompleted, Navigated and CanGo handlers, so
            // those handlers cannot tell the sites apart by handler alone.
            this.Wb_Jalleto.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            this.Wb_Jalleto.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser1_Navigated_1);


            this.Wb_Jalleto.ScriptErrorsSuppressed = false;//错误
            this.Wb_Jalleto.CanGoBackChanged += new System.EventHandler(this.webBrowser1_CanGoBackChanged);
            this.Wb_Jalleto.CanGoForwardChanged += new System.EventHandler(this.webBrowser1_CanGoForwardChanged);
            this.Controls.Add(this.Wb_Jalleto);
            //------------------
            Wb_Baidu = new GarviLin.WebBrowserEx();
            this.Wb_Baidu.AllowWebBrowserDrop = false;
            this.Wb_Baidu.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Wb_Baidu.IsWebBrowserContextMenuEnabled = false;
            this.Wb_Baidu.Location = new System.Drawing.Point(0, 37);
            this.Wb_Baidu.MinimumSize = new System.Drawing.Size(20, 20);
            this.Wb_Baidu.Name = "Wb_Jalleto";
            this.Wb_Baidu.Size = new System.Drawing.Size(928, this.Height - 37);
            this.Wb_Baidu.TabIndex = 1;
            // Of the two browsers, only Wb_Baidu turns off browser shortcuts, and only Wb_Jalleto
            // turns off scroll bars.
            this.Wb_Baidu.WebBrowserShortcutsEnabled = false;
            this.Wb_Baidu.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            this.Wb_Baidu.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser1_Navigated_1);


            this.Wb_Baidu.ScriptErrorsSuppressed = false;//错误
            this.Wb_Baidu.CanGoBackChanged += new System.EventHandler(this.webBrowser1_CanGoBackChanged);
            this.Wb_Baidu.CanGoForwardChanged += new System.EventHandler(this.webBrowser1_CanGoForwardChanged);
            this.Controls.Add(this.Wb_Baidu);
            //-------------
            NowWb = Wb_Jalleto;
            // The Jalleto button starts selected, so clicking it before switching away does
            // nothing.
            Tb_JalletoUrl.Beselect = true;

            // Adds these paint styles on top of DoubleBuffered set in InitializeComponent;
            // UpdateStyles makes the new style bits take effect.
            this.SetStyle(ControlStyles.UserPaint
          | ControlStyles.AllPaintingInWmPaint
          | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();

        }


        #endregion

        #region 绘制

        void WebPage_Paint(object sender, PaintEventArgs e)
        {
        }


  
        /// <summary>
        /// Backing field for NavigatingHandler; it is read once, in WebPage_Load, so it has to be
        /// set before the form loads.
        /// </summary>
        WebBrowserNavigatingEventHandler navigatingHandler;

        public WebBrowserNavigatingEventHandler NavigatingHandler
        {
            get { return navigatingHandler; }
            set { navigatingHandler = value; }
        }





        /// <summary>
        /// WebPage_Load函数
        /// </summary>

        void WebPage_Load(object sender, EventArgs e)
		{
            // The handler is attached once, only to Wb_Jalleto, and only at load. A value given to
            // NavigatingHandler after this has no effect. An unset value adds nothing.
            Wb_Jalleto.Navigating += navigatingHandler;
            Pb_Loading.Image=StaticImageTools.LoadingImage;
            // These paths are relative to the executable's folder; the Bitmap constructor throws
            // if a file is missing, which stops the rest of Load.
            Pb_LogoLoading.Image = new Bitmap(Application.StartupPath+"/images/MainForm/LoagingLogo.png");
            Bitmap bit=new Bitmap(Application.StartupPath+"/images/button/File_Left.png");
            // The clone is flipped, so Tb_Pri keeps the original left arrow while Tb_Next gets the
            // mirrored one.
            Bitmap bitNext = bit.Clone() as Bitmap ;
            bitNext.RotateFlip(RotateFlipType.RotateNoneFlipX);
            // The second argument equals each button's designer height: 19 for the two arrow
            // buttons, 25 for refresh and the site buttons.
            Tb_Pri.UpdateImage(bit,19);
            Tb_Next.UpdateImage(bitNext, 19);
            Tb_Rest.UpdateImage(StaticImageTools.redo_black, 25);
            Pb_Error.Image=new Bitmap(Application.StartupPath+"/images/MainForm/404.jpg");
            Tb_JalletoUrl.UpdateImage(StaticImageTools.TopButton, 25);
            Tb_BaiduUrl.UpdateImage(StaticImageTools.TopButton, 25);
            // Selected site buttons draw their text in this light grey instead of the designer's
            // 137 grey.
            Tb_JalletoUrl.ForeColorBeSelect = Color.FromArgb(236,236,236);
            Tb_BaiduUrl.ForeColorBeSelect  = Color.FromArgb(236, 236, 236);
            // Both Load and Tm_ShowTip_Tick use the same start address, so a retry repeats exactly
            // this page.
            this.BeginNavigateWebPage("http://www.helperstore.example/helper/soft/index?ua=Clear&helper_ver=111111");
            // The retry timer starts after the first navigation is queued. It then keeps retrying
            // until an address appears.
            Tm_ShowTip.Enabled = true;
         
        }












        /// <summary>
        /// 按钮前进和后退
        /// </summary>

        void webBrowser1_CanGoForwardChanged(object sender, EventArgs e)
        {
            // Tb_Next starts disabled in the designer and is enabled only here or when a site
            // button switches NowWb.
            Tb_Next.Enabled = NowWb.CanGoForward;



        }
        /// <summary>
        /// webBrowser1_CanGoBackChanged函数
        /// </summary>

        void webBrowser1_CanGoBackChanged(object sender, EventArgs e)
        {
            // Both browsers share this handler, but it reads NowWb rather than sender. An event
            // from the hidden browser therefore still sets the button from the one on screen.
            Tb_Pri.Enabled = NowWb.CanGoBack;
        }

        #region 浏览器事件函数
        /// <summary>
        /// webBrowser1_Navigating函数
        /// </summary>

        void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
        }



      
        /// <summary>
        /// Returns at once; the loading view is shown synchronously, while the navigation itself is
        /// queued from another thread.
        /// </summary>
        public void BeginNavigateWebPage(string url)
        {
            // Order matters here. Panel_404 goes over both browsers, then Pan_Top over it.
            // Pan_LinkInternet is a child of Panel_404, so raising it puts the loading logo over
            // the error picture and labels inside the panel.
            Panel_404.Show();
            Panel_404.BringToFront();
            Pan_Top.Show();
            Pan_Top.BringToFront();
            Pan_LinkInternet.Show();
            Pan_LinkInternet.BringToFront();
            navigateThread = new Thread(new ParameterizedThreadStart(NewThreadNavigate));
            // A background thread does not keep the process alive if the form closes while the
            // call is pending.
            navigateThread.IsBackground = true;
            navigateThread.Start(url);
        }
        /// <summary>
        /// Runs on a background thread; Navigate is handed to the browser's own thread, and every
        /// exception is swallowed. A failed start leaves the loading panel up, and only
        /// Tm_ShowTip's retry moves things on.
        /// </summary>
        private void NewThreadNavigate(object o)
        {
            try
            {

                // Invoke blocks this thread until Navigate returns on the form's thread; NowWb is
                // read when the delegate is built, so a site switch after that does not redirect
                // this navigation.
                this.Invoke(new Action<string>(NowWb.Navigate), o.ToString());

            }
            catch { }
        }

        #endregion

        #region 绘制

        /// <summary>
        /// Draws the left corner, a stretched middle strip, then the right corner, in that order.
        /// </summary>
        private void Pan_Top_Paint(object sender, PaintEventArgs e)
        {

            Pan_Top.SuspendLayout();
            // Copies the top-left 37x37 pixels of the corner image into the bar's left end.
            e.Graphics.DrawImage(StaticImageTools.FormLeftTop, new Rectangle(0, 0, 37, 37), new Rectangle(0, 0, 37, 37), GraphicsUnit.Pixel);

            ImageAttributes imgAttribute = new ImageAttributes();
            // TileFlipXY keeps the stretched middle strip from fading at its edges. The corners
            // are fixed at 37x37. At width 932, the middle spans x 37 to 895 (858 pixels) and the
            // right corner starts at 895.
            imgAttribute.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
            // The destination starts at x 37 and is Width - 37 wide, so it reaches the bar's right
            // edge; at width 932 that is x 37 to 932.
            e.Graphics.DrawImage(StaticImageTools.FormTop, new Rectangle(37, 0, Pan_Top.Width - 37, 37), 0, 0, StaticImageTools.FormTop.Width, StaticImageTools.FormTop.Height, GraphicsUnit.Pixel, imgAttribute);
            // The attributes object is created per paint and released right after the one draw
            // that needs it.
            imgAttribute.Dispose();

            // Drawn last so the right corner covers the final 37 pixels of the stretched strip.
            e.Graphics.DrawImage(StaticImageTools.FormRightTop, new Rectangle(Pan_Top.Width - 37, 0, 37, 37), new Rectangle(0, 0, 37, 37), GraphicsUnit.Pixel);

            Pan_Top.PerformLayout();
        }




        #endregion

        #endregion

        private void Panel_404_Paint(object sender, PaintEventArgs e)
        {
        }

        //页面加载完成
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
          

            // Only Wb_Jalleto's title is checked, whichever browser raised the event. An empty
            // title counts as loaded, and so does one containing "手机助手" or "百度". Any other title
            // hides Wb_Jalleto and shows the error panel with the loading panel hidden, so the
            // error picture and text show through.
            if (!Wb_Jalleto.DocumentTitle.Contains("手机助手") && !Wb_Jalleto.DocumentTitle.Equals(string.Empty)&&!Wb_Jalleto.DocumentTitle.Contains("百度"))
            {
                Wb_Jalleto.Hide();
                Panel_404.Show();
                Panel_404.BringToFront();
                Pan_Top.Show();
                Pan_Top.BringToFront();
                Pan_LinkInternet.Hide();

            }
            else
            {
                // Success path: the panel is hidden and pushed behind, then NowWb is raised; this
                // is the browser that is current, not necessarily the one that raised the event.
                Panel_404.Hide();
                Panel_404.SendToBack();
              
                NowWb.BringToFront();
                NowWb.Show();
               
            }
        }

        /// <summary>
        /// Clicking the refresh link under the error text re-enters the same loading path as a
        /// first navigation.
        /// </summary>
        private void linkLabel1_Click(object sender, EventArgs e)
        {
           
            // This retries Wb_Jalleto's current address, whichever site is showing.
            this.BeginNavigateWebPage(Wb_Jalleto.Url.AbsoluteUri);
        }

        private void Tm_ShowTip_Tick(object sender, EventArgs e)
        {
            // This runs every 2000 ms from Load onward. While the current browser has no address
            // or only about:blank and is not loading a page, it restarts the start page. Once any
            // address is present, the timer switches itself off (MainForm enables it again).
            if (NowWb.IsBusy) return;
            // Url stays null until a navigation has started, so both null and about:blank count as
            // having no page yet.
            if (NowWb.Url == null || NowWb.Url.ToString().Equals("about:blank"))
            {
                // Stopping first drops any half-started request before the start page is requested
                // again.
                NowWb.Stop();
                NowWb.Navigate("http://www.helperstore.example/helper/soft/index?ua=Clear&helper_ver=111111");
                
            }
            else
            {
                Tm_ShowTip.Enabled = false;
            }
                
        }

        private void webBrowser1_Navigating_1(object sender, WebBrowserNavigatingEventArgs e)
        {
        }

        private void webBrowser1_Navigated_1(object sender, WebBrowserNavigatedEventArgs e)
        {
            
            // The browser is shown as soon as navigation lands, before DocumentCompleted decides
            // whether to put the error panel back.
            Panel_404.SendToBack();
            NowWb.BringToFront();
         
        }

        /// <summary>
        /// Enabled only while NowWb can go back, per the CanGoBack handler and the site-button
        /// re-sync.
        /// </summary>
        private void Tb_Pri_Click(object sender, EventArgs e)
        {
            NowWb.GoBack();
        }

        /// <summary>
        /// Enabled only while NowWb can go forward, per the CanGoForward handler and the
        /// site-button re-sync.
        /// </summary>
        private void Tb_Next_Click(object sender, EventArgs e)
        {
            NowWb.GoForward();
        }

        private void Tb_Rest_Click(object sender, EventArgs e)
        {
            try
            {
                // Before the first page has loaded, Url is null. The exception is swallowed, so
                // refresh does nothing.
                this.BeginNavigateWebPage(NowWb.Url.AbsoluteUri);
            }
            catch { }
            
        }

        /// <summary>
        /// Does nothing when this site is already selected.
        /// </summary>
        private void Tb_JalletoUrl_Click(object sender, EventArgs e)
        {
           
            if (!Tb_JalletoUrl.Beselect)
            {
                // The two Beselect flags are always set as a pair, so exactly one site button
                // shows as selected after any switch.
                Tb_BaiduUrl.Beselect = false;
                Tb_JalletoUrl.Beselect = true;
                NowWb = Wb_Jalleto;
                // The start page loads only on the first visit. Otherwise the existing page and
                // its history are kept.
                if (Wb_Jalleto.Url == null || Wb_Jalleto.Url.AbsoluteUri.Equals("about:blank"))
                {
                  
                    this.BeginNavigateWebPage("http://www.helperstore.example/helper/soft/index?ua=Clear&helper_ver=111111");
                }
                else
                {
                    Wb_Jalleto.BringToFront();
                }
              
                // The buttons are re-synced here because no CanGo event fires when NowWb changes.
                Tb_Next.Enabled = NowWb.CanGoForward;
                Tb_Pri.Enabled = NowWb.CanGoBack;
            }
      
        }

        /// <summary>
        /// Mirror of Tb_JalletoUrl_Click for the second browser, with its own start address.
        /// </summary>
        private void Tb_BaiduUrl_Click(object sender, EventArgs e)
        {
            if (!Tb_BaiduUrl.Beselect)
            {
                Tb_BaiduUrl.Beselect = true;
                Tb_JalletoUrl.Beselect = false;
                NowWb = Wb_Baidu;
                // The page loads only on the first visit. Otherwise the existing page and its
                // history are kept.
                if (Wb_Baidu.Url == null || Wb_Baidu.Url.AbsoluteUri.Equals("about:blank"))
                {
                    // The first visit to this site goes through the same loading panel and title
                    // check as the other browser.
                    this.BeginNavigateWebPage("http://as.baidu.com");
                }
                else
                {
                    Wb_Baidu.BringToFront();
                }
                // The buttons are re-synced here because no CanGo event fires when NowWb changes.
                Tb_Next.Enabled = NowWb.CanGoForward;
                Tb_Pri.Enabled = NowWb.CanGoBack;
            }
          
        }

    }
}
