/*
 * Owner-draws a WinForms TreeView with skin images and paints it through an off-screen bitmap,
 * while keeping two external scroll bar controls in step with the native ones. WndProc takes over
 * WM_PAINT: it makes sure the buffer from OnResize exists, and then OnPaint has the native control
 * render itself into that buffer with WM_PRINTCLIENT, lays the result over a tiled background and
 * copies it to the window DC. OnDrawNode draws each row from per-row copies of the skin images and
 * picks the selected, hot, or hot-and-clicked strip from the node's state. The native scroll style
 * and SCROLLINFO are read on resize, before expand and on every message that falls to WndProc's
 * default branch, and these reads size, show or hide the external bars. OnAfterExpand and
 * NodeDockLeft reset horizontal scrolling to zero. None of the bar syncing has an effect until
 * SetVScrollBar and SetHScrollBar have supplied the bars.
 */
using VCustomScrollBar;
using HCustomScrollBar;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace NewControls
{
    public class TreeViewWithPaint : TreeView
    {
        /// <summary>
        /// Off-screen buffer the size of the control. OnResize recreates it whenever the size
        /// changes, internalGraphics draws into it, and DisposeInternal disposes both together.
        /// </summary>
        private Bitmap internalBitmap;
        private Graphics internalGraphics;
        /// <summary>
        /// These nine fields, through drtemp, hold copies of the left, middle and right skin images
        /// as assigned in OnDrawNode. They are created at the start of each OnDrawNode call and
        /// disposed at its end, so no value survives between rows.
        /// </summary>
        private Bitmap sltemp;
        private Bitmap oltemp;
        private Bitmap dltemp;
        private Bitmap smtemp;
        private Bitmap omtemp;
        private Bitmap dmtemp;
        private Bitmap srtemp;
        private Bitmap ortemp;
        private Bitmap drtemp;
        /// <summary>
        /// ftemp, ptemp and mtemp copy the folder, plus and minus images. These three are the only
        /// copies on which OnDrawNode makes white transparent.
        /// </summary>
        private Bitmap ftemp;
        private Bitmap ptemp;
        private Bitmap mtemp;
        private Bitmap temp;
        /// <summary>
        /// bh paints the text of unselected rows in FontColor, and selectbh paints the text of the
        /// selected row. Both are recreated and disposed for every drawn row.
        /// </summary>
        private Brush bh;
        private Brush selectbh;
        protected System.Drawing.Image tBackGroundImage;
        protected System.Drawing.Image tPlusImage;
        protected System.Drawing.Image tMinusImage;
        protected System.Drawing.Image tLeftSelectedImage;
        protected System.Drawing.Image tMidSelectedImage;
        protected System.Drawing.Image tRightSelectedImage;
        protected System.Drawing.Image tLeftOverImage;
        protected System.Drawing.Image tMidOverImage;
        protected System.Drawing.Image tRightOverImage;
        protected System.Drawing.Image tLeftDownImage;
        protected System.Drawing.Image tMidDownImage;
        protected System.Drawing.Image tRightDownImage;
        protected System.Drawing.Image tFolderImage;
        /// <summary>
        /// Last node clicked. OnMouseDown compares each hit against it, so Checked is set only when
        /// the click lands on a node other than the one clicked before.
        /// </summary>
        protected TreeNode preNode;
        /// <summary>
        /// Shared text layout for every DrawString call in OnDrawNode. It is built once in the
        /// constructor.
        /// </summary>
        protected StringFormat _stringFormat;

        /// <summary>
        /// External bars positioned next to the tree. Both stay null until SetVScrollBar or
        /// SetHScrollBar is called, and every use in this class checks for null first.
        /// </summary>
        private VScrollBarEx vBar;
        private HScrollBarEx hBar;
        /// <summary>
        /// Handler list behind the new MouseWheel event. It is raised only from OnMouseWheel.
        /// </summary>
        private MouseEventHandler mouseWheel;
        /// <summary>
        /// Text colour of unselected rows. OnDrawNode reads this value, not each node's ForeColor,
        /// so SetTreeFontColor is the way to change it.
        /// </summary>
        protected Color FontColor = Color.Snow;
        private int nodelevel = 3;
        private bool isFirst = true;

        /// <summary>
        /// OnDrawNode subtracts this once per level from the node's left edge to find where the
        /// skin strip starts. For example, a level-2 node is stepped back 38 pixels.
        /// </summary>
        const int treePaddingLen = 19;          //树节点之间的距离。
        const int ImagePaddingLen = 17;         
        /// <summary>
        /// hBar is placed this many pixels above the tree's bottom edge, so it covers the last 15
        /// pixel rows of the tree.
        /// </summary>
        const int HScrollBarHeight = 15;
        const int WM_PAINT = 0xf;               //窗口刷新消息
        const int WM_PRINTCLIENT = 0x0318;      //控件绘制消息
        const int WM_ERASEBKGND = 20;           //背景刷新消息
        const int WM_LBUTTONDOWN = 513;         //鼠标左键按下消息
        const int WM_LBUTTONUP = 514;           //鼠标键左键弹起消息
        const int WS_VSCROLL = 0x200000;        //垂直滚动
        const int WS_HSCROLL = 0x100000;        //水平滚动
        /// <summary>
        /// Index passed to GetWindowLong to read the window style. The WS_VSCROLL and WS_HSCROLL
        /// bits of that style tell whether the native control currently shows each scroll bar.
        /// </summary>
        const int GWL_STYLE = -16;
        /// <summary>
        /// WndProc swallows this message instead of passing it on.
        /// </summary>
        const int WM_NCCALCSIZE = 0x0083;
        /// <summary>
        /// WndProc takes this from the WM_PAINT message just before calling OnPaint, and OnPaint
        /// gets and releases its window DC through it. It stays IntPtr.Zero until the first
        /// WM_PAINT that has an update region.
        /// </summary>
        public IntPtr Hwnd { get; set; }     //窗口句柄
        /// <summary>
        /// OnPaint tiles this across the whole control, behind every pixel that the native
        /// rendering left pure white. When it is null those pixels stay white.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("BackGroundImage")]
        public System.Drawing.Image BackGroundImage
        {
            get { return tBackGroundImage; }

            set { tBackGroundImage = value; }
        }

        /// <summary>
        /// Expander drawn for collapsed rows that have children. OnDrawNode draws such a row only
        /// when this is set, so a null value leaves collapsed parent rows without skin, expander or
        /// text.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImagePlus")]
        public System.Drawing.Image ImagePlus
        {
            get { return tPlusImage; }

            set { tPlusImage = value; }
        }

        /// <summary>
        /// Expander for expanded rows with children, with the same all-or-nothing rule as
        /// ImagePlus. Its width becomes minwidth in OnDrawNode, which places the folder image and
        /// narrows the middle strip.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageMinus")]
        public System.Drawing.Image ImageMinus
        {
            get { return tMinusImage; }

            set { tMinusImage = value; }
        }

        /// <summary>
        /// Left cap of the strip drawn on a hot, unselected row. The strip is drawn only when the
        /// left, middle and right over images are all set.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageOver")]
        public System.Drawing.Image LeftImageOver
        {
            get { return tLeftOverImage; }

            set { tLeftOverImage = value; }
        }
        /// <summary>
        /// Middle piece of the hot strip. It is tiled with TileFlipXY across the computed midwidth
        /// rather than scaled.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageOver")]
        public System.Drawing.Image MidImageOver
        {
            get { return tMidOverImage; }

            set { tMidOverImage = value; }
        }
        /// <summary>
        /// Right cap of the hot strip. Its width also shrinks midwidth, so that the cap lands at
        /// the end of the strip.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageOver")]
        public System.Drawing.Image RightImageOver
        {
            get { return tRightOverImage; }

            set { tRightOverImage = value; }
        }
        /// <summary>
        /// Used instead of the over images on a hot row whose node is Checked, which OnMouseDown
        /// sets on click. All three down images must be set, and the over set is still required
        /// because the down test sits inside the over test.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageDown")]
        public System.Drawing.Image LeftImageDown
        {
            get { return tLeftDownImage; }

            set { tLeftDownImage = value; }
        }
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageDown")]
        public System.Drawing.Image MidImageDown
        {
            get { return tMidDownImage; }

            set { tMidDownImage = value; }
        }
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageDown")]
        public System.Drawing.Image RightImageDown
        {
            get { return tRightDownImage; }

            set { tRightDownImage = value; }
        }
        /// <summary>
        /// Left cap of the strip drawn for SelectedNode, whatever the hot state. All three selected
        /// images must be set for this strip to be drawn.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageSelcected")]
        public System.Drawing.Image LeftImageSelcected
        {
            get { return tLeftSelectedImage; }

            set { tLeftSelectedImage = value; }
        }
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageSelcected")]
        public System.Drawing.Image MidImageSelcected
        {
            get { return tMidSelectedImage; }

            set { tMidSelectedImage = value; }
        }
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageSelcected")]
        public System.Drawing.Image RightImageSelcected
        {
            get { return tRightSelectedImage; }

            set { tRightSelectedImage = value; }
        }
        /// <summary>
        /// Drawn only on rows below the root level, just right of the expander. The text position
        /// does not depend on its size.
        /// </summary>
        [Browsable(true)]
        [Category("Skin")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageFolder")]
        public System.Drawing.Image ImageFolder
        {
            get { return tFolderImage; }

            set { tFolderImage = value; }
        }
        
        /// <summary>
        /// The override stores the value in its own backing field without passing it to TreeView,
        /// and hides the property from the designer.
        /// </summary>
        [Browsable(false)]
        public override Point AutoScrollOffset
        {
            get; 
            set;
        }
        
        /// <summary>
        /// Declared with new, so handlers attached through a TreeViewWithPaint reference go into
        /// mouseWheel, while handlers attached through a TreeView reference go to the base event.
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Is raised, when the MouseWheel was scrolled.")]
        public new event MouseEventHandler MouseWheel
        {
            // Synchronized locks this instance while the handler list mouseWheel is changed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mouseWheel += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mouseWheel -= value;
            }
        }
        /// <summary>
        /// Both accessors forward to TreeView's Paint, so subscribing here is the same as
        /// subscribing on the base type. The declaration only adds the designer attributes.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public new event PaintEventHandler Paint
        {
            add
            {
                base.Paint += value;
            }
            remove
            {
                base.Paint -= value;
            }
        }
        /// <summary>
        /// OwnerDrawAll hands the whole row to OnDrawNode. ShowLines off and FullRowSelect on suit
        /// the full-width strips drawn there, and HotTracking produces the Hot state that
        /// OnDrawNode tests for the over images.
        /// </summary>
        public TreeViewWithPaint()
        {
            CheckBoxes = false;
            ShowLines = false;
            HotTracking = true;
            ShowPlusMinus = true;
            FullRowSelect = true;
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
            // Keeps each label to a single line. Text too long for textRect or fontRect is cut at
            // a word boundary and ends in an ellipsis.
            _stringFormat = new StringFormat();
            _stringFormat.Alignment = StringAlignment.Near;
            _stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            _stringFormat.Trimming = StringTrimming.EllipsisWord;
        }
        /// <summary>
        /// 设置节点，判断是否有加载图片
        /// </summary>
        public void InvalidateDefaultImageIndex()
        {
            // Does nothing without an ImageList. Otherwise both indexes are set one past the last
            // image: with three images they become 3, an index at which the list holds no image.
            if (this.ImageList != null)
            {
                this.ImageIndex = this.ImageList.Images.Count;
                this.SelectedImageIndex = this.ImageList.Images.Count;
            }
        }

        /// <summary>
        /// //设置节点的显示图片索引
        /// </summary>
        /// <param name="level">节点层级</param>
        /// <param name="imageIndex">imagelist索引</param>
        public void SetNodeImageIndex(int level, int imageIndex)
        {
            // Only the root nodes are iterated here, and the recursion changes only their
            // descendants. The roots' own image indexes therefore stay as they are, even for level
            // 0.
            TreeNodeCollection itc = this.Nodes;
            foreach (TreeNode tnNode in itc)
            {
                SetNodeImageIndexRecursive(level, imageIndex, tnNode);
            }
        }

        //设置节点层级的颜色
        public void SetTreeFontColor(Color clr)//修改当前所有节点的字体颜色
        {
            // Sets the control's ForeColor, FontColor (which OnDrawNode uses for unselected text)
            // and the ForeColor of every node in the tree.
            this.ForeColor = clr;
            this.FontColor = clr;
            TreeNodeCollection itc = this.Nodes;
            foreach (TreeNode tnNode in itc)
            {
                SetTreeFontColorRecursive(clr, tnNode);
            }
        }
        public void SetItemHeight(int height) //设置当前所有节点的高度
        {
            this.ItemHeight = height;
        }

        //获得当前节点滚动信息
        public Win32.SCROLLINFO tvImageListScrollInfo
        {
            get
            {
                // cbSize must hold the marshalled struct size before the call. The mask asks for
                // range, page, position and track position in one read. Reading Handle creates the
                // window handle if it does not exist yet. The struct is returned by value, so
                // changing it affects nothing until it is passed to SetScrollInfo.
                Win32.SCROLLINFO vScrollInfo = new Win32.SCROLLINFO();
                vScrollInfo.cbSize = (UInt32)Marshal.SizeOf(vScrollInfo);
                vScrollInfo.fMask = Win32.SIF_RANGE | Win32.SIF_PAGE | Win32.SIF_POS | Win32.SIF_DISABLENOSCROLL | Win32.SIF_TRACKPOS;
                Win32.GetScrollInfo(this.Handle, Win32.SB_VERT, ref vScrollInfo);
                return vScrollInfo;
            }
        }
        public Win32.SCROLLINFO thImageListScrollInfo
        {
            get
            {
                // Horizontal twin of tvImageListScrollInfo. It reads SB_HORZ with the same mask.
                Win32.SCROLLINFO hScrollInfo = new Win32.SCROLLINFO();
                hScrollInfo.cbSize = (UInt32)Marshal.SizeOf(hScrollInfo);
                hScrollInfo.fMask = Win32.SIF_RANGE | Win32.SIF_PAGE | Win32.SIF_POS | Win32.SIF_DISABLENOSCROLL | Win32.SIF_TRACKPOS;
                Win32.GetScrollInfo(this.Handle, Win32.SB_HORZ, ref hScrollInfo);
                return hScrollInfo; 
            }
        }

        /// <summary>
        /// ctrl must be a VScrollBarEx or null; any other type throws InvalidCastException in the
        /// cast. A null value only clears vBar.
        /// </summary>
        public void SetVScrollBar(object ctrl)
        {
            this.vBar = (VScrollBarEx)ctrl;
            if (vBar != null)
            {
                vBar.Height = this.Height;
                // Right and Top are in the parent's coordinates. The bar therefore sits just
                // outside the tree's right edge and lines up only when it shares the tree's
                // parent.
                vBar.Location = new Point(this.Right, this.Top);
                int dwStyle = Win32.GetWindowLong(this.Handle, GWL_STYLE);
                if ((dwStyle & WS_VSCROLL) == WS_VSCROLL)     //有滚动条
                {
                    var scrollInfo = tvImageListScrollInfo;
                    // The native position is copied only while the WS_VSCROLL style bit is set.
                    // Otherwise vBar keeps its current Value.
                    vBar.Value = scrollInfo.nPos;  //设置滚动条位置
                }
                // The bar always starts hidden here. ShowScrollBar, OnResize or OnBeforeExpand
                // decide later whether it is shown.
                vBar.Hide();
            }
        }
        public void SetHScrollBar(object ctrl)
        {
            // Same rules as SetVScrollBar. The cast accepts only HScrollBarEx or null.
            this.hBar = (HScrollBarEx)ctrl;
            if (hBar != null)
            {
                hBar.Width = this.Width;
                // Bottom minus HScrollBarHeight places the bar inside the tree's lower edge rather
                // than below it.
                hBar.Location = new Point(this.Left, this.Bottom - HScrollBarHeight);
                int dwStyle = Win32.GetWindowLong(this.Handle, GWL_STYLE);
                if ((dwStyle & WS_HSCROLL) == WS_HSCROLL)     //有滚动条
                {
                    var scrollInfo = thImageListScrollInfo;
                    hBar.Value = scrollInfo.nPos;  //设置滚动条位置
                }
                hBar.Hide();
            }
        }

        /// <summary>
        /// The Graphics is disposed before the bitmap it draws into. The fields are not reset, so
        /// callers must assign new objects right after this, as OnResize does.
        /// </summary>
        private void DisposeInternal()
        {
            if (this.internalGraphics != null)
            {
                this.internalGraphics.Dispose();
            }
            if (this.internalBitmap != null)
            {
                this.internalBitmap.Dispose();
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Managed buffers are released only on an explicit Dispose, not on the finalizer path.
            // base.Dispose always runs afterwards.
            if (disposing)
            {
                this.DisposeInternal();
            }
            base.Dispose(disposing);
        }
        protected override void OnResize(EventArgs e) //控件改变时触发该类
        {
            base.OnResize(e);
            // The buffer is rebuilt only when none exists or the size has changed. A plain move
            // therefore keeps the current bitmap and bar settings.
            if (this.internalBitmap == null || this.internalBitmap.Width != this.Width || this.internalBitmap.Height != this.Height)
            {
                // A zero width or height is skipped because a Bitmap cannot have a zero dimension.
                // In that case internalGraphics stays null or keeps the old size.
                if ((this.Width != 0) && (this.Height != 0))
                {
                    this.DisposeInternal();
                    this.internalBitmap = new Bitmap(this.Width, this.Height);
                    this.internalGraphics = Graphics.FromImage(this.internalBitmap);
                    // The external bars follow the new size and position every time the buffer is
                    // rebuilt, using the same placement rules as SetVScrollBar and SetHScrollBar.
                    if (vBar != null)
                    {
                        vBar.Height = this.Height;
                        vBar.Location = new Point(this.Right, this.Top);
                    }
                    if (hBar != null)
                    {
                        hBar.Width = this.Width;
                        hBar.Location = new Point(this.Left, this.Bottom - HScrollBarHeight);
                    }
                    // From here on the logic matches ShowScrollBar, except that a bar is also
                    // hidden when the native style bit is missing.
                    int dwStyle = Win32.GetWindowLong(this.Handle, GWL_STYLE);
                    if ((dwStyle & WS_VSCROLL) == WS_VSCROLL)   //有滚动条
                    {
                        if (vBar != null)
                        {
                            var vertScrollInfo = tvImageListScrollInfo;
                            // The bar's range runs from the page size to one past the native
                            // maximum. For example, nPage 12 and nMax 40 give Minimum 12 and
                            // Maximum 41, and a page of 0 hides the bar.
                            vBar.Minimum = (int)vertScrollInfo.nPage; //设置滚动条最小值
                            vBar.Maximum = vertScrollInfo.nMax + 1; //设置滚动条最大值
                            if (vBar.Minimum != 0)  //不能对vBar.Minimum赋值0，因为Minimum最小值为1
                                vBar.Show();       //显示滚动条
                            else
                                vBar.Hide();       //隐藏滚动条
                        }
                    }
                    else
                    {
                        if (vBar != null)
                            vBar.Hide();       //隐藏滚动条
                    }
                    if ((dwStyle & WS_HSCROLL) == WS_HSCROLL)    //有滚动条
                    {
                        if (hBar != null)
                        {
                            var horzScrollInfo = thImageListScrollInfo;
                            hBar.Minimum = (int)horzScrollInfo.nPage; //设置滚动条最小值
                            hBar.Maximum = horzScrollInfo.nMax + 1; //设置滚动条最大值
                            if (hBar.Minimum != 0)  //不能对vBar.Minimum赋值0，因为Minimum最小值为1
                                hBar.Show();       //显示滚动条
                            else
                                hBar.Hide();       //隐藏滚动条
                        }
                    }
                    else
                    {
                        if (hBar != null)
                            hBar.Hide();       //隐藏滚动条
                    }
                }
            }
        }
        /// <summary>
        /// Called only from WndProc's WM_PAINT branch. The e argument is not read: the drawing
        /// always covers the whole control.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                //绘制自定义控件
                IntPtr hdc = this.internalGraphics.GetHdc();
                // WM_PRINTCLIENT sent through DefWndProc makes the native tree render into the
                // buffer's DC instead of the screen. The HDC must be released before
                // internalGraphics is used again below.
                Message m = Message.Create(this.Handle, WM_PRINTCLIENT, hdc, IntPtr.Zero);
                base.DefWndProc(ref m);
                this.internalGraphics.ReleaseHdc(hdc);

                //获取窗口设备上下文
                IntPtr windowDC = Win32.GetDC(Hwnd);
                // Hwnd comes from WndProc. The Graphics on the window DC is disposed at the end of
                // the using block, before ReleaseDC runs, which is the order the DC requires.
                using (Graphics ng = Graphics.FromHdc(windowDC))
                {
                    // The native rendering is copied first because the next FillRectangle clears
                    // the buffer. Making white transparent in the copy lets the background show
                    // through every pure-white pixel.
                    Bitmap bmp_tmp = new System.Drawing.Bitmap(internalBitmap, internalBitmap.Size);
                    bmp_tmp.MakeTransparent(Color.White);
                    // The buffer is cleared to white, so that without a background image the
                    // result looks like the native rendering.
                    this.internalGraphics.FillRectangle(Brushes.White, 0, 0, Bounds.Width, Bounds.Height);
                    if (tBackGroundImage != null)
                    {
                        TextureBrush ImageBrush = new TextureBrush(tBackGroundImage, System.Drawing.Drawing2D.WrapMode.Tile);
                        this.internalGraphics.FillRectangle(ImageBrush, new Rectangle(0, 0, Width, Height));
                        ImageBrush.Dispose();
                    }
                    // The copy goes back on top of the background. Only pixels the native
                    // rendering left exactly white now show the tile, and the finished buffer is
                    // then blitted to the window at 0,0.
                    this.internalGraphics.DrawImage(bmp_tmp, 0, 0, bmp_tmp.Width, bmp_tmp.Height);
                    bmp_tmp.Dispose();
                    ng.DrawImage(this.internalBitmap, 0, 0);
                }
                // Forces a full garbage collection after every paint.
                GC.Collect();

                //释放资源
                Win32.ReleaseDC(Hwnd, windowDC);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs once per row because of OwnerDrawAll. Each call copies the skin images, draws a
        /// strip, an expander, a folder and text according to selection, hot state, expansion and
        /// level, and then disposes everything it created.
        /// </summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            Graphics gp = e.Graphics;
            TreeNode tn = e.Node;
            TreeNodeStates nodestate = e.State;
            // Rows not shown in the client area are skipped, along with all image copying.
            if (tn.IsVisible)
            {
                // Centres the expander vertically. A 20-pixel row and a 9-pixel minus image give
                // (20 - 9) / 2 = 5. Math.Abs keeps the offset positive when the image is taller
                // than the row. All four values are 0 when the image is missing.
                int mintop = this.ImageMinus == null ? 0 : (Math.Abs(tn.Bounds.Height - this.ImageMinus.Height)) / 2;  //确定节点图像的高度
                int minwidth = this.ImageMinus == null ? 0 : Math.Abs(this.ImageMinus.Width);                           //确定节点图像的宽度

                int foldertop = this.ImageFolder == null ? 0 : (Math.Abs(tn.Bounds.Height - this.ImageFolder.Height)) / 2;  //确定节点图像的高度
                int folderwidth = this.ImageFolder == null ? 0 : Math.Abs(this.ImageFolder.Width + 5);                           //确定节点图像的宽度

                // Centres the font in the row the same way. A 20-pixel row and a 13-pixel font
                // give 3, and both text rectangles add one more pixel.
                int texttop = (Math.Abs(tn.Bounds.Height - this.Font.Height)) / 2;//确定文本的顶部位置

                // Only the skin images that are set are copied (an unset one leaves its copy null
                // and its size 0); the null checks below then skip the images that are missing.
                this.ptemp = ImagePlus == null ? null : new Bitmap(ImagePlus, ImagePlus.Size);
                this.mtemp = ImageMinus == null ? null : new Bitmap(ImageMinus, ImageMinus.Size);
                this.ftemp = ImageFolder == null ? null : new Bitmap(ImageFolder, ImageFolder.Size);
                this.sltemp = LeftImageSelcected == null ? null : new Bitmap(LeftImageSelcected, LeftImageSelcected.Size);
                this.oltemp = LeftImageOver == null ? null : new Bitmap(LeftImageOver, LeftImageOver.Size);
                this.dltemp = LeftImageDown == null ? null : new Bitmap(LeftImageDown, LeftImageDown.Size);
                this.smtemp = MidImageSelcected == null ? null : new Bitmap(MidImageSelcected, MidImageSelcected.Size);
                this.omtemp = MidImageOver == null ? null : new Bitmap(MidImageOver, MidImageOver.Size);
                this.dmtemp = MidImageDown == null ? null : new Bitmap(MidImageDown, MidImageDown.Size);
                this.srtemp = RightImageSelcected == null ? null : new Bitmap(RightImageSelcected, RightImageSelcected.Size);
                this.ortemp = RightImageOver == null ? null : new Bitmap(RightImageOver, RightImageOver.Size);
                this.drtemp = RightImageDown == null ? null : new Bitmap(RightImageDown, RightImageDown.Size);
                this.bh = new SolidBrush(this.FontColor);
                // Differs from pure white by one step in blue, so the MakeTransparent(Color.White)
                // pass in OnPaint keeps selected text visible.
                this.selectbh = new SolidBrush(Color.FromArgb(255, 255, 254));

                // Only the expander and folder copies lose their white pixels. The strip copies
                // keep them, and OnPaint later replaces any pure white on screen with the
                // background.
                if (this.ptemp != null) this.ptemp.MakeTransparent(Color.White);
                if (this.mtemp != null) this.mtemp.MakeTransparent(Color.White);
                if (this.ftemp != null) this.ftemp.MakeTransparent(Color.White);
                Font font = this.Font;

                // The expander sits 30 pixels left of the label and the folder right after it. A
                // node with Bounds.Left 60 and a 9-pixel minus image puts the expander at 30 and
                // the folder at 39.
                int minleft = tn.Bounds.Left - 30;                       //plus和minus图像的位置
                int folderleft = minleft + minwidth;                     //folder图像的位置
                // Strip start for this row. Bounds.Left 78 at level 2 gives 78 - 38 - 30 = 10, the
                // same as Bounds.Left 40 at level 0. Every level therefore starts at one column
                // whenever the native indent per level equals treePaddingLen.
                int x = tn.Bounds.Left - tn.Level * treePaddingLen - 30; //背景图像的起始位置
                // textRect, used for root rows, starts 10 pixels left of the label because roots
                // draw no folder. fontRect, used for deeper rows, starts at the label. Both are 5
                // pixels wider than the node bounds.
                Rectangle textRect = new Rectangle(tn.Bounds.Left - 10, tn.Bounds.Top + texttop + 1, tn.Bounds.Width + 5, tn.Bounds.Height);
                Rectangle fontRect = new Rectangle(tn.Bounds.Left, tn.Bounds.Top + texttop + 1, tn.Bounds.Width + 5, tn.Bounds.Height);
               
                // Extra width added to every computed midwidth, so that the right cap is pushed 14
                // pixels further right.
                int defaultpadding = 14;
                // The selected row always uses selectbh for text and the selected strip. Hot and
                // Checked are ignored on this path.
                if (tn == this.SelectedNode)        //节点处于选择状态
                {
                    if (tn.GetNodeCount(false) > 0) //节点下还有子节点
                    {
                        if (tn.IsExpanded)          //节点是张开状态
                        {
                            // The whole expanded-and-selected row, text included, is drawn only
                            // when ImageMinus is set.
                            if (this.ImageMinus != null)
                            {
                                // The strip is all or nothing: if any of the three selected images
                                // is missing, the row gets only expander, folder and text.
                                if (LeftImageSelcected != null && MidImageSelcected != null && RightImageSelcected != null)
                                {
                                    gp.DrawImage(this.sltemp, new Rectangle(x, tn.Bounds.Top + 1, this.sltemp.Width, this.sltemp.Height));
                                    x += this.sltemp.Width;
                                    // The middle fills to the larger of the label's right edge and
                                    // the control's width. With Width 200, x 16 after a 6-pixel
                                    // left cap, right cap 6, minwidth 9 and Bounds.Right 120, this
                                    // is max(89, 169) + 14 = 183, so the right cap starts at 199.
                                    int midwidth = Math.Max(tn.Bounds.Right - x - this.srtemp.Width - minwidth, this.Width - x - this.srtemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                                    ImageAttributes buildingImageAttrs = new ImageAttributes();
                                    // TileFlipXY repeats the middle image, mirrored on alternate
                                    // tiles, across destinationRect instead of stretching one
                                    // copy. The rectangle starts one pixel below the row top and
                                    // is one pixel shorter than the row.
                                    buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                                    Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                                    gp.DrawImage(smtemp, destinationRect, 0, 0, smtemp.Width, smtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                                    buildingImageAttrs.Dispose();
                                    x += midwidth;
                                    gp.DrawImage(this.srtemp, new Rectangle(x, tn.Bounds.Top + 1, this.srtemp.Width, this.srtemp.Height));
                                }
                                // The expander is drawn after the strip so it stays on top of it.
                                gp.DrawImage(this.mtemp, minleft, tn.Bounds.Top + mintop, this.mtemp.Width, this.mtemp.Height);//绘制plus和minus图像
                                // Root rows get no folder and put their text in textRect. Deeper
                                // rows get the folder and put their text in fontRect.
                                if (tn.Level > 0)                   //只有子节点才会绘制folder图像
                                {
                                    if (this.ftemp != null) gp.DrawImage(this.ftemp, folderleft, tn.Bounds.Top + foldertop, this.ftemp.Width, this.ftemp.Height);
                                    gp.DrawString(tn.Text, font, this.selectbh, fontRect, this._stringFormat);
                                }
                                else
                                    gp.DrawString(tn.Text, font, this.selectbh, textRect, this._stringFormat);
                            }
                        }
                        else  //节点是关闭状态
                        {
                            // Collapsed twin of the branch above. It draws ptemp as the expander
                            // and is skipped entirely when ImagePlus is null.
                            if (this.ImagePlus != null)
                            {
                                if (LeftImageSelcected != null && MidImageSelcected != null && RightImageSelcected != null)
                                {
                                    gp.DrawImage(this.sltemp, new Rectangle(x, tn.Bounds.Top + 1, this.sltemp.Width, this.sltemp.Height));
                                    x += this.sltemp.Width;
                                    int midwidth = Math.Max(tn.Bounds.Right - x - this.srtemp.Width - minwidth, this.Width - x - this.srtemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                                    ImageAttributes buildingImageAttrs = new ImageAttributes();
                                    buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                                    Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                                    gp.DrawImage(smtemp, destinationRect, 0, 0, smtemp.Width, smtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                                    buildingImageAttrs.Dispose();
                                    x += midwidth;
                                    gp.DrawImage(this.srtemp, new Rectangle(x, tn.Bounds.Top + 1, this.srtemp.Width, this.srtemp.Height));
                                }
                                gp.DrawImage(this.ptemp, minleft, tn.Bounds.Top + mintop, this.ptemp.Width, this.ptemp.Height);
                                if (tn.Level > 0)
                                {
                                    if (this.ftemp != null) gp.DrawImage(this.ftemp, folderleft, tn.Bounds.Top + foldertop, this.ftemp.Width, this.ftemp.Height);
                                    gp.DrawString(tn.Text, font, this.selectbh, fontRect, this._stringFormat);
                                }
                                else
                                    gp.DrawString(tn.Text, font, this.selectbh, textRect, this._stringFormat);
                            }
                        }
                    }
                    else//节点下没有子节点
                    {
                        // Leaf rows need no expander image, so the selected strip, folder and text
                        // are drawn regardless of ImagePlus and ImageMinus.
                        if (LeftImageSelcected != null && MidImageSelcected != null && RightImageSelcected != null)
                        {
                            gp.DrawImage(this.sltemp, new Rectangle(x, tn.Bounds.Top + 1, this.sltemp.Width, this.sltemp.Height));
                            x += this.sltemp.Width;
                            int midwidth = Math.Max(tn.Bounds.Right - x - this.srtemp.Width - minwidth, this.Width - x - this.srtemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                            ImageAttributes buildingImageAttrs = new ImageAttributes();
                            buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                            Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                            gp.DrawImage(smtemp, destinationRect, 0, 0, smtemp.Width, smtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                            buildingImageAttrs.Dispose();
                            x += midwidth;
                            gp.DrawImage(this.srtemp, new Rectangle(x, tn.Bounds.Top + 1, this.srtemp.Width, this.srtemp.Height));
                        }

                        if (tn.Level > 0)
                        {
                            if (this.ftemp != null) gp.DrawImage(this.ftemp, folderleft, tn.Bounds.Top + foldertop, this.ftemp.Width, this.ftemp.Height);
                            gp.DrawString(tn.Text, font, this.selectbh, fontRect, this._stringFormat);
                        }
                        else
                        {
                            gp.DrawString(tn.Text, font, this.selectbh, textRect, this._stringFormat);
                        }
                    }
                }
                else
                {
                    // Unselected rows use bh for text and get a strip only while hot, that is,
                    // under the mouse with HotTracking on.
                    if (tn.GetNodeCount(false) > 0) //节点下还有子节点
                    {
                        if (tn.IsExpanded)
                        {
                            if (this.ImageMinus != null)
                            {
                                // All three over images must be set and the Hot bit present.
                                // Otherwise only expander, folder and text are drawn.
                                if (LeftImageOver != null && MidImageOver != null && RightImageOver != null && ((nodestate & TreeNodeStates.Hot) != 0))
                                {
                                    //one -- 激活状态的图像绘制
                                    if (LeftImageDown != null && MidImageDown != null && RightImageDown != null && tn.Checked)
                                    {
                                        gp.DrawImage(this.dltemp, new Rectangle(x, tn.Bounds.Top + 1, dltemp.Width, dltemp.Height));
                                        x += this.oltemp.Width;
                                        int midwidth = Math.Max(tn.Bounds.Right - x - this.drtemp.Width - minwidth, this.Width - x - this.drtemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                                        ImageAttributes buildingImageAttrs = new ImageAttributes();
                                        buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                                        Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                                        gp.DrawImage(dmtemp, destinationRect, 0, 0, dmtemp.Width, dmtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                                        buildingImageAttrs.Dispose();
                                        x += midwidth;
                                        gp.DrawImage(this.drtemp, new Rectangle(x, tn.Bounds.Top + 1, this.drtemp.Width, this.drtemp.Height));
                                    }
                                    else
                                    {
                                        // Hot but not Checked, or some down image missing: the
                                        // over strip is used, with the same midwidth rule as the
                                        // selected strip.
                                        gp.DrawImage(this.oltemp, new Rectangle(x, tn.Bounds.Top + 1, this.oltemp.Width, this.oltemp.Height));
                                        x += this.oltemp.Width;
                                        int midwidth = Math.Max(tn.Bounds.Right - x - this.ortemp.Width - minwidth, this.Width - x - this.ortemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                                        ImageAttributes buildingImageAttrs = new ImageAttributes();
                                        buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                                        Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                                        gp.DrawImage(omtemp, destinationRect, 0, 0, omtemp.Width, omtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                                        buildingImageAttrs.Dispose();
                                        x += midwidth;
                                        gp.DrawImage(this.ortemp, new Rectangle(x, tn.Bounds.Top + 1, this.ortemp.Width, this.ortemp.Height));
                                    }
                                }
                                gp.DrawImage(this.mtemp, minleft, tn.Bounds.Top + mintop, this.mtemp.Width, this.mtemp.Height);//绘制plus和minus图像
                                if (tn.Level > 0)
                                {
                                    if (this.ftemp != null) gp.DrawImage(this.ftemp, folderleft, tn.Bounds.Top + foldertop, this.ftemp.Width, this.ftemp.Height);
                                    gp.DrawString(tn.Text, font, this.bh, fontRect, this._stringFormat);
                                }
                                else
                                    gp.DrawString(tn.Text, font, this.bh, textRect, this._stringFormat);
                            }
                        }
                        else
                        {
                            // Collapsed, unselected twin of the expanded branch. The whole row
                            // depends on ImagePlus being set.
                            if (this.ImagePlus != null)
                            {
                                if (LeftImageOver != null && MidImageOver != null && RightImageOver != null && ((nodestate & TreeNodeStates.Hot) != 0))
                                {
                                    //two --- 文本信息激活情况下的判断
                                    if (LeftImageDown != null && MidImageDown != null && RightImageDown != null && tn.Checked)
                                    {
                                        gp.DrawImage(this.dltemp, new Rectangle(x, tn.Bounds.Top + 1, dltemp.Width, dltemp.Height));
                                        x += this.oltemp.Width;
                                        int midwidth = Math.Max(tn.Bounds.Right - x - this.drtemp.Width - minwidth, this.Width - x - this.drtemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                                        ImageAttributes buildingImageAttrs = new ImageAttributes();
                                        buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                                        Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                                        gp.DrawImage(dmtemp, destinationRect, 0, 0, dmtemp.Width, dmtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                                        buildingImageAttrs.Dispose();
                                        x += midwidth;
                                        gp.DrawImage(this.drtemp, new Rectangle(x, tn.Bounds.Top + 1, this.drtemp.Width, this.drtemp.Height));
                                    }
                                    else
                                    {
                                        gp.DrawImage(this.oltemp, new Rectangle(x, tn.Bounds.Top + 1, this.oltemp.Width, this.oltemp.Height));
                                        x += this.oltemp.Width;
                                        int midwidth = Math.Max(tn.Bounds.Right - x - this.ortemp.Width - minwidth, this.Width - x - this.ortemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                                        ImageAttributes buildingImageAttrs = new ImageAttributes();
                                        buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                                        Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                                        gp.DrawImage(omtemp, destinationRect, 0, 0, omtemp.Width, omtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                                        buildingImageAttrs.Dispose();
                                        x += midwidth;
                                        gp.DrawImage(this.ortemp, new Rectangle(x, tn.Bounds.Top + 1, this.ortemp.Width, this.ortemp.Height));
                                    }
                                }
                                gp.DrawImage(this.ptemp, minleft, tn.Bounds.Top + mintop, this.ptemp.Width, this.ptemp.Height);
                                if (tn.Level > 0)
                                {
                                    if (this.ftemp != null) gp.DrawImage(this.ftemp, folderleft, tn.Bounds.Top + foldertop, this.ftemp.Width, this.ftemp.Height);
                                    gp.DrawString(tn.Text, font, this.bh, fontRect, this._stringFormat);
                                }
                                else
                                    gp.DrawString(tn.Text, font, this.bh, textRect, this._stringFormat);
                            }
                        }
                    }
                    else
                    {
                        // Leaf rows use the same hot and Checked choice as parent rows, with no
                        // expander to draw.
                        if (LeftImageOver != null && MidImageOver != null && RightImageOver != null && ((nodestate & TreeNodeStates.Hot) != 0))
                        {
                            if (LeftImageDown != null && MidImageDown != null && RightImageDown != null && tn.Checked)
                            {
                                gp.DrawImage(this.dltemp, new Rectangle(x, tn.Bounds.Top + 1, dltemp.Width, dltemp.Height));
                                // The middle starts after the down left cap here.
                                x += this.dltemp.Width;
                                int midwidth = Math.Max(tn.Bounds.Right - x - this.drtemp.Width - minwidth, this.Width - x - this.drtemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                                ImageAttributes buildingImageAttrs = new ImageAttributes();
                                buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                                Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                                gp.DrawImage(dmtemp, destinationRect, 0, 0, dmtemp.Width, dmtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                                buildingImageAttrs.Dispose();
                                x += midwidth;
                                gp.DrawImage(this.drtemp, new Rectangle(x, tn.Bounds.Top + 1, this.drtemp.Width, this.drtemp.Height));
                            }
                            else
                            {
                                gp.DrawImage(this.oltemp, new Rectangle(x, tn.Bounds.Top + 1, this.oltemp.Width, this.oltemp.Height));
                                x += this.oltemp.Width;
                                int midwidth = Math.Max(tn.Bounds.Right - x - this.ortemp.Width - minwidth, this.Width - x - this.ortemp.Width - minwidth) + defaultpadding;   //显示文字部分的长度
                                ImageAttributes buildingImageAttrs = new ImageAttributes();
                                buildingImageAttrs.SetWrapMode(WrapMode.TileFlipXY);
                                Rectangle destinationRect = new Rectangle(x, tn.Bounds.Top + 1, midwidth, tn.Bounds.Height - 1);
                                gp.DrawImage(omtemp, destinationRect, 0, 0, omtemp.Width, omtemp.Height, GraphicsUnit.Pixel, buildingImageAttrs);
                                buildingImageAttrs.Dispose();
                                x += midwidth;
                                gp.DrawImage(this.ortemp, new Rectangle(x, tn.Bounds.Top + 1, this.ortemp.Width, this.ortemp.Height));
                            }
                        }
                        if (tn.Level > 0)
                        {
                            if (this.ftemp != null) gp.DrawImage(this.ftemp, folderleft, tn.Bounds.Top + foldertop, this.ftemp.Width, this.ftemp.Height);
                            gp.DrawString(tn.Text, font, this.bh, fontRect, this._stringFormat);
                        }
                        else
                        {
                            gp.DrawString(tn.Text, font, this.bh, textRect, this._stringFormat);
                        }
                    }
                }
                // The per-row copies and brushes are released once the row is drawn.
                foreach (IDisposable d in new IDisposable[] { ptemp, mtemp, ftemp, sltemp, oltemp, dltemp, smtemp, omtemp, dmtemp, srtemp, ortemp, drtemp, bh, selectbh })
                    if (d != null) d.Dispose();
            }
        }
        /// <summary>
        /// Public rather than an override, so TreeView does not call it itself. It resyncs the
        /// external bars and queues a repaint.
        /// </summary>
        public void OnBeforeExpand(TreeViewCancelEventArgs e) //节点张开之前触发该事件
        {
            ShowScrollBar();
            this.Invalidate();
        }

        /// <summary>
        /// Moves horizontal scrolling back to 0 after every expand. Exceptions from the scroll
        /// calls are swallowed.
        /// </summary>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            try
            {
                //强制滚动条消失
                var scrollInfo = thImageListScrollInfo;   
                scrollInfo.nPos = 0;
                // SetScrollInfo with redraw true moves only the native bar's position, not the
                // tree's content.
                Win32.SetScrollInfo(this.Handle, Win32.SB_HORZ, ref scrollInfo, true);  //隐藏横滚动条
                // The posted WM_HSCROLL with SB_THUMBTRACK at 0 makes the tree scroll its content
                // to match. Because it is queued, the scroll happens after this handler returns.
                Win32.PostMessage(this.Handle, Win32.WM_HSCROLL, (IntPtr)Win32.MakeLong(Win32.SB_THUMBTRACK, 0), IntPtr.Zero);

            }
            catch (Exception)
            {
            }
        }
        public void OnBeforeCollapse(TreeViewCancelEventArgs e) //节点关闭之前触发该事件
        {
        }

        /// <summary>
        /// Reads both native scroll states and hides each external bar whose native maximum is
        /// larger than its page.
        /// </summary>
        public void OnAfterCollapse(TreeViewEventArgs e) //节点关闭之后触发该事件
        {
            var scrollInfo = thImageListScrollInfo;   //强制滚动条消失
            if (hBar != null && scrollInfo.nMax > scrollInfo.nPage)
            {
                hBar.Hide();
            }

            scrollInfo = tvImageListScrollInfo;   //强制滚动条消失
            if (vBar != null && scrollInfo.nMax > scrollInfo.nPage)
            {
                vBar.Hide();
            }
        }
        /// <summary>
        /// base runs first, so the native control handles the click before the hit test. Clicks on
        /// empty space return without changing anything.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            TreeNode tn = this.GetNodeAt(e.Location);
            if (tn == null)
                return;
            if (tn != this.preNode)
            {
                // Checked is the state OnDrawNode tests to choose the down images. CheckBoxes is
                // off, so no check box is drawn for it.
                tn.Checked = true;
                this.preNode = tn;
                // Update paints any pending invalid area right away, so the clicked row shows its
                // new state before SelectedNode changes.
                this.Update();
            }
            // Every hit, including a repeat click on preNode, makes the node the selection.
            this.SelectedNode = tn;
        }

        /// <summary>
        /// Repaints at once, then raises this class's MouseWheel handlers. base.OnMouseWheel is not
        /// called here.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e) //鼠标滚动
        {
            this.Refresh();//加快重绘鼠标滚动
            if (mouseWheel != null)
            {
                mouseWheel(this, e);//触发鼠标滚动事件
            }
        }

        /// <summary>
        /// 消息处理函数，需要处理垂直滚动条的刷新消息
        /// </summary>
        /// <param name="message"></param>
        protected override void WndProc(ref  Message message)   //消息处理函数
        {
            // Only three messages are handled here: WM_ERASEBKGND and WM_NCCALCSIZE are swallowed,
            // and WM_PAINT is painted through the buffer when it has an update region. Everything
            // else resyncs the external bars and then goes to TreeView.
            switch (message.Msg)
            {
                // Swallowing the erase keeps Windows from clearing the window before WM_PAINT
                // copies the buffer over it.
                case WM_ERASEBKGND:    //背景色刷新(强制滚动条消失)
                    break;
                case WM_PAINT:           //目的：界面的设计与绘制过程，而且窗口区域的响应
                    // OnResize is the only place that creates the buffer. With a zero-sized
                    // control it creates none, and OnPaint is still called below.
                    if (this.internalGraphics == null)
                    {
                        this.OnResize(EventArgs.Empty);  
                    }
                    Win32.RECT UpdateRc = new Win32.RECT();
                    // With a non-empty update region the control paints itself. With none, the
                    // message goes to TreeView after the bars are resynced.
                    if (Win32.GetUpdateRect(message.HWnd, ref UpdateRc, false) != 0)
                    {
                        // The handle is stored for OnPaint, which gets the window DC through Hwnd.
                        this.Hwnd = message.HWnd;
                        this.OnPaint(new PaintEventArgs(this.internalGraphics, Rectangle.FromLTRB(UpdateRc.left, UpdateRc.top, UpdateRc.right, UpdateRc.bottom)));
                        // No BeginPaint is called on this path, so the region must be validated
                        // here. Otherwise Windows would keep sending WM_PAINT for the same area.
                        Win32.ValidateRect(message.HWnd, ref UpdateRc);
                    }
                    else
                    {
                        ShowScrollBar();        //强制显示滚动条
                        base.WndProc(ref message);
                    }
                    break;
                // Returning without default processing leaves the client area the full window
                // size, so no room is kept for a border or native scroll bars.
                case WM_NCCALCSIZE:     //非工作区改变时触发。
                    break;
                default:
                    // Runs for every message that reaches this branch, so each one costs a style
                    // read and one or two scroll-info reads.
                    ShowScrollBar();        //强制显示滚动条
                    base.WndProc(ref message);
                    break;
            }
        }
        /// <summary>
        /// Syncs each external bar only while the native control has the matching scroll style.
        /// With the style absent the bar is left as it is, unlike in OnResize.
        /// </summary>
        public void ShowScrollBar()
        {
            int dwStyle = Win32.GetWindowLong(this.Handle, GWL_STYLE);
            if ((dwStyle & WS_VSCROLL) == WS_VSCROLL)     //有滚动条
            {
                if (vBar != null)
                {
                    var scrollInfo = tvImageListScrollInfo;
                    vBar.Minimum = (int) scrollInfo.nPage;    //设置滚动条最小值
                    vBar.Maximum = scrollInfo.nMax + 1;//设置滚动条最大值
                    if (vBar.Minimum != 0)           //不能对vBar.Minimum赋值0，因为Minimum最小值为1
                        vBar.Show();                 //显示滚动条
                    else
                        vBar.Hide();                 //隐藏滚动条
                }
            }
            if ((dwStyle & WS_HSCROLL) == WS_HSCROLL)     //有滚动条
            {
                if (hBar != null)
                {
                    var scrollInfo = thImageListScrollInfo;
                    // With nPage 30 and nMax 120, hBar gets Minimum 30 and Maximum 121 and is
                    // shown.
                    hBar.Minimum = (int)scrollInfo.nPage;    //设置滚动条最小值
                    hBar.Maximum = scrollInfo.nMax + 1;//设置滚动条最大值
                    if (hBar.Minimum != 0)           //不能对vBar.Minimum赋值0，因为Minimum最小值为1
                        hBar.Show();                 //显示滚动条
                    else
                        hBar.Hide();                 //隐藏滚动条
                }
            }
        }

        /// <summary>
        /// Only bars whose native style bit is absent are hidden. A bar whose native scroll bar is
        /// present stays as it is.
        /// </summary>
        public void HideScrollBar()          //强制隐藏滚动条
        {
            int dwStyle = Win32.GetWindowLong(this.Handle, GWL_STYLE);
            if ((dwStyle & WS_VSCROLL) != WS_VSCROLL)
            {
                if (vBar != null)
                    vBar.Hide();                 //隐藏滚动条
            }
            if ((dwStyle & WS_HSCROLL) != WS_HSCROLL)
            {
                if (hBar != null)
                    hBar.Hide();                 //隐藏滚动条
            }
        }

        /// <summary>
        /// 根据父节点与节点级别设置子节点的ImageIndex
        /// </summary>
        /// <param name="level">节点的级别</param>
        /// <param name="imageIndex">节点图像的索引</param>
        /// <param name="tnParent">父节点</param>
        private void SetNodeImageIndexRecursive(int level, int imageIndex, TreeNode tnParent)
        {
            // Depth-first walk below tnParent. A level of 0 or less changes every descendant, and
            // a level deeper than the tree changes none.
            if (tnParent == null) return;
            foreach (TreeNode tn in tnParent.Nodes)
            {
                // A node at a level below level is not changed, but its children are still visited.
                if (tn.Level >= level)
                {
                    // The same index is used for normal and selected state, so selecting a node
                    // does not swap its image.
                    tn.ImageIndex = imageIndex;
                    tn.SelectedImageIndex = imageIndex;
                }
                this.SetNodeImageIndexRecursive(level, imageIndex, tn);  //设置子节点的值
            }
        }


        /// <summary>
        /// 设置本节点的颜色
        /// </summary>
        /// <param name="clr">当前节点构成颜色</param>
        /// <param name="tnParent">当前节点</param>
        private void SetTreeFontColorRecursive(Color clr, TreeNode tnParent)
        {
            // Colours the node, then each child, then recurses into each child, so every node
            // below the root gets clr.
            if (tnParent == null) return;
            tnParent.ForeColor = clr;
            foreach (TreeNode tn in tnParent.Nodes)
            {
                tn.ForeColor = clr;
                SetTreeFontColorRecursive(clr, tn);
            }
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TreeViewWithPaint
            // 
            this.VisibleChanged += new EventHandler(TreeViewWithPaint_VisibleChanged);
            this.ResumeLayout(false);
        }

        private void TreeViewWithPaint_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                var scrollInfo = thImageListScrollInfo;   //强制滚动条消失
                scrollInfo.nPos = 0;
                Win32.SetScrollInfo(this.Handle, Win32.SB_BOTH, ref scrollInfo, true);
                Win32.PostMessage(this.Handle, Win32.WM_HSCROLL, (IntPtr)Win32.MakeLong(Win32.SB_THUMBTRACK, 0), IntPtr.Zero);
            }
        }

        /// <summary>
        /// 将滚动条恢复至初始位置
        /// </summary>
        public void NodeDockLeft()
        {
            // Does the same horizontal reset as OnAfterExpand, but only while the control is
            // visible. A hidden control keeps its scroll position.
            if (Visible)
            {
                var scrollInfo = thImageListScrollInfo;   //强制滚动条消失
                scrollInfo.nPos = 0;
                Win32.SetScrollInfo(this.Handle, Win32.SB_HORZ, ref scrollInfo, true);  //隐藏横滚动条
                Win32.PostMessage(this.Handle, Win32.WM_HSCROLL, (IntPtr)Win32.MakeLong(Win32.SB_THUMBTRACK, 0), IntPtr.Zero);

            }
        }
    }
}
