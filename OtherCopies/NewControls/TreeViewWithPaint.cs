/*
 * Owner-drawn Windows Forms tree view that paints the whole control through an off-screen bitmap
 * and draws each row from skin images. WndProc intercepts WM_PAINT. If the back buffer does not
 * exist yet, it creates it through OnResize, then calls OnPaint. OnPaint has the native tree print
 * its client area into the buffer, with rows drawn by OnDrawNode, keys out white, lays the result
 * over a white or tiled background, and copies it to the window's DC. Two optional external scroll
 * bars, attached with SetVScrollBar and SetHScrollBar, are kept at the right and bottom edges and
 * shown or hidden from the native scroll info on resize and on almost every message. A mouse-down
 * marks a newly clicked node Checked, and OnDrawNode uses that flag to pick the Down images for a
 * hot row.
 */
namespace NewControls
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
	using System.Drawing.Text;

    /// <summary>
    /// Tree view whose painting is taken over: WndProc routes WM_PAINT to OnPaint, which draws onto
    /// the DC of Hwnd, and rows are drawn by OnDrawNode rather than by the base renderer.
    /// </summary>
    public class TreeViewWithPaint : System.Windows.Forms.TreeView
    {
        /// <summary>
        /// External scroll bars; null until SetVScrollBar/SetHScrollBar is given one, and every use
        /// below checks for null first.
        /// </summary>
        private VCustomScrollBar.VScrollBarEx vBar;
        private HCustomScrollBar.HScrollBarEx hBar;

        #region 메시지 상수

        /// <summary>
        /// Window that OnPaint draws onto through GetDC; WndProc copies it from the WM_PAINT
        /// message just before it calls OnPaint.
        /// </summary>
        public IntPtr Hwnd
        {
            get;
            set;
        }
        /// <summary>
        /// Pixels per tree depth that OnDrawNode subtracts from a node's left edge to start the
        /// highlight strip; e.g. a level-2 node with Bounds.Left 80 gets 80 - 2*19 - 30 = 12.
        /// </summary>
        const int treePaddingLen = 19;
        const int ImagePaddingLen = 17;
        /// <summary>
        /// Message IDs handled in WndProc, plus WM_PRINTCLIENT, which OnPaint sends so the native
        /// tree renders into the back buffer.
        /// </summary>
        const int WM_PAINT = 0x000F;
        const int WM_PRINTCLIENT = 0x0318;
        const int WM_ERASEBKGND = 0x0014;

        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_LBUTTONUP = 0x0202;

        /// <summary>
        /// Window style bits read through GWL_STYLE to tell whether the native tree currently wants
        /// a vertical or horizontal scroll bar; the external bars follow these bits.
        /// </summary>
        const int WS_VSCROLL = 0x00200000;
        const int WS_HSCROLL = 0x00100000;
        const int GWL_STYLE = -16;
        const int WM_NCCALCSIZE = 0x0083;

        #endregion 메시지 상수
        #region 필드 멤버

        //한번만 초기화해두고 수정을 가하지 않는 백버퍼
        private Bitmap internalBitmap = null;
        //백버퍼에 그림을 그리기 위한 Graphics 객체
        private Graphics internalGraphics = null;

        /// <summary>
        /// Per-row copies of the nine strip images, made at the start of OnDrawNode from the
        /// matching t...Image fields and disposed at its end; each is null when its source image is
        /// unset.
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
        /// Per-row copies of the folder, plus and minus images; unlike the strip copies, these have
        /// pure white made transparent before drawing.
        /// </summary>
        private Bitmap ftemp;
        private Bitmap ptemp;
        private Bitmap mtemp;
        private Bitmap temp;
        /// <summary>
        /// Text color for unselected rows; OnDrawNode builds its brush from this value, not from
        /// each node's ForeColor, and SetTreeFontColor is what changes it.
        /// </summary>
        protected Color FontColor = Color.Snow;

        /// <summary>
        /// Text brushes rebuilt for every row in OnDrawNode and disposed when the row is done: bh
        /// for unselected rows, selectbh for the selected one.
        /// </summary>
        private Brush bh;
        private Brush selectbh;

        /// <summary>
        /// Backing fields for the Skin properties; a null field means that part of the row is not
        /// drawn, and for the plus and minus images it suppresses the whole row.
        /// </summary>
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
        /// Last node that received a mouse-down; OnMouseDown only sets Checked and forces an update
        /// when a different node is clicked.
        /// </summary>
        protected TreeNode preNode;
        /// <summary>
        /// Shared format for every node label, set up once in the constructor.
        /// </summary>
        protected StringFormat _stringFormat;

        private int nodelevel = 3;
        private bool isFirst = true;

        #endregion 필드 멤버
        #region 패러미터 멤버

        /// <summary>
        /// Image tiled from the control's top-left corner under the tree in OnPaint; when null the
        /// background stays plain white.
        /// </summary>
        [System.ComponentModel.Description("BackGroundImage")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image BackGroundImage
        {
            get { return this.tBackGroundImage; }
            set { this.tBackGroundImage = value; }
        }

        /// <summary>
        /// Glyph drawn for collapsed nodes that have children; while it is null such nodes draw
        /// nothing at all, not even their text.
        /// </summary>
        [System.ComponentModel.Description("ImagePlus")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image ImagePlus
        {
            get { return this.tPlusImage; }
            set { this.tPlusImage = value; }
        }
        /// <summary>
        /// Glyph drawn for expanded nodes that have children; while it is null such nodes draw
        /// nothing. Its width also offsets the folder icon and shortens the middle strip.
        /// </summary>
        [System.ComponentModel.Description("ImageMinus")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image ImageMinus
        {
            get { return this.tMinusImage; }
            set { this.tMinusImage = value; }
        }

        /// <summary>
        /// Left cap of the selected-row highlight; the highlight is drawn only when all three
        /// Selected images are set.
        /// </summary>
        [System.ComponentModel.Description("ImageSelcected")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image LeftImageSelcected
        {
            get { return this.tLeftSelectedImage; }
            set { this.tLeftSelectedImage = value; }
        }

        /// <summary>
        /// Middle piece of the selected highlight, tiled across the width computed in OnDrawNode.
        /// </summary>
        [System.ComponentModel.Description("ImageSelcected")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image MidImageSelcected
        {
            get { return this.tMidSelectedImage; }
            set { this.tMidSelectedImage = value; }
        }
        /// <summary>
        /// Right cap of the selected highlight, drawn just past the tiled middle piece.
        /// </summary>
        [System.ComponentModel.Description("ImageSelcected")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image RightImageSelcected
        {
            get { return this.tRightSelectedImage; }
            set { this.tRightSelectedImage = value; }
        }
        /// <summary>
        /// Left cap of the mouse-over strip; the Over strip is drawn only on unselected rows in the
        /// Hot state and only when all three Over images are set.
        /// </summary>
        [System.ComponentModel.Description("ImageOver")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image LeftImageOver
        {
            get { return this.tLeftOverImage; }
            set { this.tLeftOverImage = value; }
        }
        /// <summary>
        /// Middle piece of the mouse-over strip, tiled like the selected middle piece.
        /// </summary>
        [System.ComponentModel.Description("ImageOver")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image MidImageOver
        {
            get { return this.tMidOverImage; }
            set { this.tMidOverImage = value; }
        }
        /// <summary>
        /// Right cap of the mouse-over strip.
        /// </summary>
        [System.ComponentModel.Description("ImageOver")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image RightImageOver
        {
            get { return this.tRightOverImage; }
            set { this.tRightOverImage = value; }
        }

        /// <summary>
        /// Left cap of the Down strip. The Down strip replaces the Over strip on a hot, unselected
        /// row whose node is Checked, and only when all three Down images are set. It is only
        /// checked inside the Hot branch, so a Checked node that is not under the mouse shows no
        /// strip.
        /// </summary>
        [System.ComponentModel.Description("ImageDown")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image LeftImageDown
        {
            get { return this.tLeftDownImage; }
            set { this.tLeftDownImage = value; }
        }
        /// <summary>
        /// Middle piece of the Down strip, tiled across the row.
        /// </summary>
        [System.ComponentModel.Description("ImageDown")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image MidImageDown
        {
            get { return this.tMidDownImage; }
            set { this.tMidDownImage = value; }
        }
        /// <summary>
        /// Right cap of the Down strip.
        /// </summary>
        [System.ComponentModel.Description("ImageDown")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image RightImageDown
        {
            get { return this.tRightDownImage; }
            set { this.tRightDownImage = value; }
        }
        /// <summary>
        /// Icon drawn only for nodes below the root level, placed right after the plus/minus glyph;
        /// roots get no icon.
        /// </summary>
        [System.ComponentModel.Description("ImageFolder")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Skin")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public System.Drawing.Image ImageFolder
        {
            get { return this.tFolderImage; }
            set { this.tFolderImage = value; }
        }

        /// <summary>
        /// Hidden from the designer; as an auto-property it only stores the value here and does not
        /// pass it to the base control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Point AutoScrollOffset
        {
            get;
            set;
        }

        #endregion 패러미터 멤버
        #region 생성자
        /// <summary>
        /// Puts the base tree into full owner-draw mode without lines or check boxes; HotTracking
        /// is switched on, and OnDrawNode tests the Hot state to choose the Over strip.
        /// </summary>
        public TreeViewWithPaint()
        {
            //트리에 체크박스 나오는 것 불가능
            this.CheckBoxes = false;
            //기존 트리 외곽의 점선 그리는 기능 불가능
            this.ShowLines = false;
            //마우스 롤오버할때 글자 애니매이션 (X) 별 효과 없음
            this.HotTracking = true;
            //트리의 확장/축소 버튼 그리는 기능은 가능
            this.ShowPlusMinus = true;
            //트리의 full 로우 선택 가능
            this.FullRowSelect = true;
            //트리 그리기 모드 설정
            this.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            // Labels stay on one line, left-aligned, and are cut at a word boundary with an
            // ellipsis when the text rectangle is too narrow.
            _stringFormat = new StringFormat();
            _stringFormat.Alignment = StringAlignment.Near;
            _stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            _stringFormat.Trimming = StringTrimming.EllipsisWord;

        }
        #endregion 생성자

        /// <summary>
        /// Sets the tree's default image indexes to the image count, one past the last valid index;
        /// e.g. with 4 images both become 4. Nothing changes when no ImageList is set.
        /// </summary>
        public void InvalidateDefaultImageIndex()
        {
            if (this.ImageList != null)
            {
                this.ImageIndex = this.ImageList.Images.Count;
                this.SelectedImageIndex = this.ImageList.Images.Count;
            }
        }

        /// <summary>
        /// Only nodes at depth level or deeper get the index. Shallower nodes are not changed, but
        /// their descendants are still visited. Root nodes themselves are never changed.
        /// </summary>
        public void SetNodeImageIndex(int level, int imageIndex)
        {
            // Each root is passed to the helper as a parent, so the helper starts at its children;
            // e.g. level 2 reaches the roots' grandchildren and deeper, while level 0 or 1 reaches
            // every non-root node.
            TreeNodeCollection tnc = this.Nodes;
            foreach (TreeNode tn in tnc)
            {
                SetNodeImageIndexRecursive(level, imageIndex, tn);
            }
        }


        /// <summary>
        /// Updates the control's ForeColor, the FontColor field that OnDrawNode actually paints
        /// unselected text with, and, through the recursive helper, the ForeColor of every node.
        /// </summary>
        public void SetTreeFontColor(Color clr)
        {
            this.ForeColor = clr;
            FontColor = clr;
            TreeNodeCollection tnc = this.Nodes;
            foreach (TreeNode tn in tnc)
            {
                SetTreeFontColorRecursive(clr, tn);
            }
        }

        /// <summary>
        /// Row height becomes each node's Bounds.Height, which OnDrawNode uses to center the glyph,
        /// the folder icon and the text vertically.
        /// </summary>
        public void SetItemHeight(int height)
        {
            ItemHeight = height;
        }

        /// <summary>
        /// 트리의 ImageList 를 Vertical Scroll 정보
        /// </summary>
        public Win32.SCROLLINFO tvImageListScrollInfo
        {
            get
            {
                // Reads the native vertical scroll state on every access; cbSize must hold the
                // structure size before GetScrollInfo fills in position, page and range.
                Win32.SCROLLINFO si = new Win32.SCROLLINFO();
                si.cbSize = (uint)Marshal.SizeOf(si);
                si.fMask = 0x1F;
                Win32.GetScrollInfo(this.Handle, (int)Win32.enumBarType.SB_VERT, ref si);
                return si;
            }
        }
        /// <summary>
        /// 트리의 ImageList 를 Horizontal Scroll 정보
        /// </summary>
        public Win32.SCROLLINFO thImageListScrollInfo
        {
            get
            {
                // Horizontal counterpart; OnAfterExpand and the VisibleChanged handler also use
                // the returned structure as a template, set nPos to 0 and write it back.
                Win32.SCROLLINFO si = new Win32.SCROLLINFO();
                si.cbSize = (uint)Marshal.SizeOf(si);
                si.fMask = 0x1F;
                Win32.GetScrollInfo(this.Handle, (int)Win32.enumBarType.SB_HORZ, ref si);
                return si;
            }
        }

        /// <summary>
        /// Takes a VScrollBarEx passed as object; null leaves no bar attached, and another type
        /// fails the cast. The bar is sized to the tree's height and placed at its right edge in
        /// parent coordinates. It takes the native position when the tree shows a vertical bar, and
        /// then stays hidden until ShowScrollBar or OnResize shows it.
        /// </summary>
        public void SetVScrollBar(object ctrl)
        {
            vBar = (VCustomScrollBar.VScrollBarEx)ctrl;
            if (vBar != null)
            {
                vBar.Height = this.Height;
                vBar.Location = new Point(this.Right, this.Top);
                int windowStyle = Win32.GetWindowLong(Handle, GWL_STYLE);
                if ((windowStyle & WS_VSCROLL) == WS_VSCROLL)
                {
                    Win32.SCROLLINFO nativeScrollInfo = this.tvImageListScrollInfo;
                    vBar.Value = nativeScrollInfo.nPos;
                }
                vBar.Hide();
            }
        }
        /// <summary>
        /// Horizontal counterpart: the bar gets the tree's width, sits at its bottom edge, takes
        /// the native horizontal position if there is one, and starts hidden.
        /// </summary>
        public void SetHScrollBar(object ctrl)
        {
            hBar = (HCustomScrollBar.HScrollBarEx)ctrl;
            if (hBar != null)
            {
                hBar.Width = this.Width;
                hBar.Location = new Point(this.Left, this.Bottom);
                int windowStyle = Win32.GetWindowLong(Handle, GWL_STYLE);
                if ((windowStyle & WS_HSCROLL) == WS_HSCROLL)
                {
                    Win32.SCROLLINFO nativeScrollInfo = this.thImageListScrollInfo;
                    hBar.Value = nativeScrollInfo.nPos;
                }
                hBar.Hide();
            }
        }

        /// <summary>
        /// Releases the back buffer, the Graphics before the bitmap it draws on; the fields keep
        /// their old references, so OnResize must reassign them right after.
        /// </summary>
        private void DisposeInternal()
        {
            if (internalGraphics != null)
            {
                internalGraphics.Dispose();
            }

            if (internalBitmap != null)
            {
                internalBitmap.Dispose();
            }
        }

        /// <summary>
        /// Releases the back buffer only on an explicit Dispose, then lets the base release the
        /// window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeInternal();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the back buffer only when the control's size differs from the buffer's. The
        /// external bars are moved and re-ranged in that same case only; ShowScrollBar covers the
        /// other updates.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            //Bitmap 사이즈가 바뀐 경우라면 기존 Bitmap을 버리고 새로운 Bitmap 생성
            if ((internalBitmap == null) || (internalBitmap.Width != this.Width) || (internalBitmap.Height != this.Height))
            {
                //Width 나 Height가 0인 경우 예외 발생, 예외 방지를 위해 검사 루틴 추가
                if ((this.Width != 0) && (this.Height != 0))
                {
                    DisposeInternal();

                    // The buffer covers the control's full Width and Height, and OnPaint copies it
                    // to the window at 0,0.
                    internalBitmap = new Bitmap(this.Width, this.Height);
                    internalGraphics = Graphics.FromImage(internalBitmap);
                    #region 스크롤 관련
                    if (this.vBar != null)
                    {
                        this.vBar.Height = this.Height;
                        this.vBar.Location = new Point(this.Right, this.Top);
                    }
                    if (this.hBar != null)
                    {
                        this.hBar.Width = this.Width;
                        this.hBar.Location = new Point(this.Left, this.Bottom);
                    }

                    // Each external bar follows its native bar. Its Minimum takes the page size
                    // and its Maximum takes nMax + 1, and it is shown only when the page is not 0.
                    // E.g. nPage 10 and nMax 49 give Minimum 10 and Maximum 50, and the bar is
                    // visible.
                    int windowStyle = Win32.GetWindowLong(this.Handle, GWL_STYLE);
                    if ((windowStyle & WS_VSCROLL) == WS_VSCROLL)
                    {
                        if (vBar != null)
                        {
                            Win32.SCROLLINFO nativeScrollInfo = this.tvImageListScrollInfo;
                            this.vBar.Minimum = (int)nativeScrollInfo.nPage;
                            this.vBar.Maximum = nativeScrollInfo.nMax + 1;
                            if (this.vBar.Minimum != 0)
                                this.vBar.Show();
                            else
                                this.vBar.Hide();
                        }
                    }
                    else
                    {
                        if (this.vBar != null)
                        {
                            this.vBar.Hide();
                        }
                    }
                    if ((windowStyle & WS_HSCROLL) == WS_HSCROLL)
                    {
                        if (hBar != null)
                        {

                            Win32.SCROLLINFO nativeScrollInfo = this.thImageListScrollInfo;
                            this.hBar.Minimum = (int)nativeScrollInfo.nPage;
                            this.hBar.Maximum = nativeScrollInfo.nMax + 1;
                            if (this.hBar.Minimum != 0)
                                this.hBar.Show();
                            else
                                this.hBar.Hide();
                        }
                    }
                    else
                    {
                        if (this.hBar != null)
                        {
                            this.hBar.Hide();
                        }
                    }

                    #endregion 스크롤 관련
                }
            }
        }

        /// <summary>
        /// Draws the whole control into the back buffer and copies it to the screen. It relies on
        /// internalGraphics having been created, which WndProc ensures before calling it. The
        /// PaintEventArgs graphics is not used: output goes to the DC of Hwnd.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // GDI+ cannot draw through internalGraphics while its HDC is taken, so the handle is
            // released right after the native tree has printed into it.
            IntPtr hdc = internalGraphics.GetHdc();
            Message m = Message.Create(Handle, WM_PRINTCLIENT, hdc, IntPtr.Zero);
            this.DefWndProc(ref m);
            internalGraphics.ReleaseHdc(hdc);
            IntPtr DC = Win32.GetDC(Hwnd);
            using (Graphics g = Graphics.FromHdc(DC))
            {
                // The native image must be copied before the buffer is cleared, because the copy
                // is what is drawn back over the new background.
                Bitmap newImage = new Bitmap(internalBitmap, internalBitmap.Size);
                // Pure white pixels of the native image become transparent, so the background
                // shows wherever the tree left white.
                newImage.MakeTransparent(Color.White);
                // The buffer is reset to white, then optionally covered with the tiled background,
                // and the keyed copy of the tree is drawn on top.
                internalGraphics.FillRectangle(Brushes.White, 0, 0, Bounds.Width, Bounds.Height);
                if (this.tBackGroundImage != null)
                {
                    System.Drawing.TextureBrush wbrush = new System.Drawing.TextureBrush(this.tBackGroundImage, System.Drawing.Drawing2D.WrapMode.Tile);
                    internalGraphics.FillRectangle(wbrush, new System.Drawing.Rectangle(0, 0, this.Width, this.Height));
                    wbrush.Dispose();
                }
                internalGraphics.DrawImage(newImage, 0, 0, newImage.Width, newImage.Height);
                newImage.Dispose();
                // Copies the finished buffer onto the window DC in one draw.
                g.DrawImage(internalBitmap, 0, 0);
            }
            GC.Collect();
            // The DC from GetDC is handed back after the Graphics built on it has been disposed by
            // the using block.
            Win32.ReleaseDC(Hwnd, DC);
        }
        /// <summary>
        /// Draws one row in layers: an optional strip (left cap, tiled middle, right cap), then the
        /// plus or minus glyph for nodes with children, then the folder icon below the root level,
        /// then the text. The selected node uses the Selected strip and selectbh. Other nodes get
        /// an Over or Down strip only while Hot. Base drawing is not called, so nothing of the
        /// default rendering is added.
        /// </summary>
        protected override void OnDrawNode(System.Windows.Forms.DrawTreeNodeEventArgs e)
        {

            Graphics g = e.Graphics;
            TreeNode tn = (TreeNode)e.Node;
            TreeNodeStates state = e.State;

            // Rows that are scrolled out of view are skipped; the braces below only open a scope.
            if (!tn.IsVisible) return;
            {
                // Centering offsets: e.g. row height 20 and a 9-pixel minus image give (20-9)/2 =
                // 5. Because of Abs, an image taller than the row also gets a positive offset,
                // e.g. row 16 and image 20 give 2.
                int mintop = this.tMinusImage == null ? 0 : System.Math.Abs(tn.Bounds.Height - this.tMinusImage.Height) / 2;
                int minwidth = this.tMinusImage == null ? 0 : System.Math.Abs(this.tMinusImage.Width);
                int foldertop = this.tFolderImage == null ? 0 : System.Math.Abs(tn.Bounds.Height - this.tFolderImage.Height) / 2;
                int folderwidth = this.tFolderImage == null ? 0 : System.Math.Abs(this.tFolderImage.Width + 5);
                // Text offset by the same rule, e.g. row 20 and font height 13 give 7/2 = 3; the
                // text box then starts at Bounds.Top + 3 + 1.
                int texttop = System.Math.Abs(tn.Bounds.Height - this.Font.Height) / 2;

                // Only the skin images that are set are copied (an unset one leaves its copy null
                // and its size 0); the null checks below then skip the images that are missing.
                this.ptemp = this.tPlusImage == null ? null : new Bitmap(this.tPlusImage, this.tPlusImage.Size);
                this.mtemp = this.tMinusImage == null ? null : new Bitmap(this.tMinusImage, this.tMinusImage.Size);
                this.ftemp = this.tFolderImage == null ? null : new Bitmap(this.tFolderImage, this.tFolderImage.Size);
                this.sltemp = this.tLeftSelectedImage == null ? null : new Bitmap(this.tLeftSelectedImage, this.tLeftSelectedImage.Size);
                this.oltemp = this.tLeftOverImage == null ? null : new Bitmap(this.tLeftOverImage, this.tLeftOverImage.Size);
                this.dltemp = this.tLeftDownImage == null ? null : new Bitmap(this.tLeftDownImage, this.tLeftDownImage.Size);
                this.smtemp = this.tMidSelectedImage == null ? null : new Bitmap(this.tMidSelectedImage, this.tMidSelectedImage.Size);
                this.omtemp = this.tMidOverImage == null ? null : new Bitmap(this.tMidOverImage, this.tMidOverImage.Size);
                this.dmtemp = this.tMidDownImage == null ? null : new Bitmap(this.tMidDownImage, this.tMidDownImage.Size);
                this.srtemp = this.tRightSelectedImage == null ? null : new Bitmap(this.tRightSelectedImage, this.tRightSelectedImage.Size);
                this.ortemp = this.tRightOverImage == null ? null : new Bitmap(this.tRightOverImage, this.tRightOverImage.Size);
                this.drtemp = this.tRightDownImage == null ? null : new Bitmap(this.tRightDownImage, this.tRightDownImage.Size);
                // Fresh brushes are made here for each row and disposed in the loop at the end of
                // the method.
                this.bh = new SolidBrush(this.FontColor);
                // The selected text color is one step below pure white, so OnPaint's
                // MakeTransparent(Color.White) does not key the selected text out.
                this.selectbh = new SolidBrush(Color.FromArgb(255, 255, 254));
                // Only the glyph and folder copies have white keyed out here; strip images are
                // drawn as they are.
                if (this.ptemp != null) this.ptemp.MakeTransparent(Color.White);
                if (this.mtemp != null) this.mtemp.MakeTransparent(Color.White);
                if (this.ftemp != null) this.ftemp.MakeTransparent(Color.White);
                Font f = this.Font;
                int rectLeft;
                int rectLeft_Folder;
                // The strip starts 30 pixels plus 19 per level left of the node, e.g. a level-1
                // node at Bounds.Left 60 gives 60 - 19 - 30 = 11. The glyph goes at Bounds.Left -
                // 30 whether or not the node has children.
                if (tn.GetNodeCount(false) > 0)
                {
                    rectLeft = tn.Bounds.Left - tn.Level * treePaddingLen - 30;
                    rectLeft_Folder = tn.Bounds.Left - 30;
                }
                else
                {
                    rectLeft = tn.Bounds.Left - tn.Level * treePaddingLen - 30;
                    rectLeft_Folder = tn.Bounds.Left - 30;
                }

                // Root text box starting 10 pixels left of the node, used where no folder icon is
                // drawn; the box below starts at Bounds.Left for deeper nodes.
                Rectangle rect = new Rectangle(tn.Bounds.Left - 10, tn.Bounds.Top + texttop + 1,
                    tn.Bounds.Width + 5, tn.Bounds.Height);
                Rectangle rectFolder = new Rectangle(tn.Bounds.Left, tn.Bounds.Top + texttop + 1,
                  tn.Bounds.Width + 5, tn.Bounds.Height);
                #region Folder Draw
                // Extra pixels added to the tiled middle piece after the Max below has been taken.
                int space = 14;

                // Selection is tested first, so a selected row never shows the Over or Down strip,
                // even while hot.
                if (tn == this.SelectedNode)
                {
                    if (tn.GetNodeCount(false) > 0)
                    {
                        if (tn.IsExpanded)
                        {
                            if (tMinusImage != null)
                            {
                                // Without all three Selected images the row gets no highlight, but
                                // the glyph, icon and text are still drawn.
                                if (tLeftSelectedImage != null && tMidSelectedImage != null && tRightSelectedImage != null)
                                {
                                    g.DrawImage(sltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                        sltemp.Width, sltemp.Height));
                                    rectLeft += sltemp.Width;
                                    // The middle width is the larger of what fits up to the node's
                                    // right edge and up to the control's width, plus space. E.g.
                                    // control width 200, rectLeft 15 after the left cap, right cap
                                    // 4, minwidth 9, node right edge 120: max(92, 172) + 14 = 186,
                                    // so the right cap starts at 201.
                                    int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - srtemp.Width - minwidth, (this.Width - rectLeft - srtemp.Width - minwidth)) + space;
                                    ImageAttributes imgAttr = new ImageAttributes();
                                    // TileFlipXY repeats the middle image across the wide
                                    // rectangle, mirroring alternate tiles so neighbouring edges
                                    // match.
                                    imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                                    Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                                    g.DrawImage(smtemp, outtemp, 0, 0, smtemp.Width, smtemp.Height, GraphicsUnit.Pixel, imgAttr);
                                    imgAttr.Dispose();
                                    rectLeft += i_Width;
                                    g.DrawImage(srtemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                        srtemp.Width, srtemp.Height));
                                }
                                // The glyph is placed from rectLeft_Folder, which the strip
                                // drawing above does not move.
                                g.DrawImage(mtemp, rectLeft_Folder, tn.Bounds.Top + mintop,
                                    mtemp.Width, mtemp.Height);
                                // Roots draw only text in the wider box; deeper nodes draw the
                                // folder icon after the glyph and the text in the box starting at
                                // Bounds.Left.
                                if (tn.Level > 0)
                                {
                                    if (ftemp != null) g.DrawImage(ftemp, rectLeft_Folder + minwidth, tn.Bounds.Top + foldertop,
                                        ftemp.Width, ftemp.Height);
                                    g.DrawString(tn.Text, f, selectbh, rectFolder, _stringFormat);
                                }
                                else
                                {
                                    g.DrawString(tn.Text, f, selectbh, rect, _stringFormat);
                                }
                            }
                        }
                        else
                        {
                            // Collapsed parent: same layout as the expanded case, with the plus
                            // glyph; nothing is drawn when ImagePlus is null.
                            if (tPlusImage != null)
                            {
                                if (tLeftSelectedImage != null && tMidSelectedImage != null && tRightSelectedImage != null)
                                {
                                    g.DrawImage(sltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                        sltemp.Width, sltemp.Height));
                                    rectLeft += sltemp.Width;
                                    int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - srtemp.Width - minwidth, (this.Width - rectLeft - srtemp.Width - minwidth)) + space;
                                    ImageAttributes imgAttr = new ImageAttributes();
                                    imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                                    Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                                    g.DrawImage(smtemp, outtemp, 0, 0, smtemp.Width, smtemp.Height, GraphicsUnit.Pixel, imgAttr);
                                    imgAttr.Dispose();
                                    rectLeft += i_Width;
                                    g.DrawImage(srtemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                        srtemp.Width, srtemp.Height));
                                }
                                g.DrawImage(ptemp, rectLeft_Folder, tn.Bounds.Top + mintop,
                                    ptemp.Width, ptemp.Height);
                                if (tn.Level > 0)
                                {
                                    if (ftemp != null) g.DrawImage(ftemp, rectLeft_Folder + minwidth, tn.Bounds.Top + foldertop,
                                        ftemp.Width, ftemp.Height);
                                    g.DrawString(tn.Text, f, selectbh, rectFolder, _stringFormat);
                                }
                                else
                                {
                                    g.DrawString(tn.Text, f, selectbh, rect, _stringFormat);
                                }

                            }
                        }
                    }
                    else
                    {
                        // Selected leaf: no glyph and no glyph image required; only the strip, the
                        // icon and the text.
                        if (tLeftSelectedImage != null && tMidSelectedImage != null && tRightSelectedImage != null)
                        {
                            g.DrawImage(sltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                sltemp.Width, sltemp.Height));
                            rectLeft += sltemp.Width;
                            int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - srtemp.Width - minwidth, (this.Width - rectLeft - srtemp.Width - minwidth)) + space;
                            ImageAttributes imgAttr = new ImageAttributes();
                            imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                            Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                            g.DrawImage(smtemp, outtemp, 0, 0, smtemp.Width, smtemp.Height, GraphicsUnit.Pixel, imgAttr);
                            imgAttr.Dispose();
                            rectLeft += i_Width;
                            g.DrawImage(srtemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                srtemp.Width, srtemp.Height));
                        }
                        if (tn.Level > 0)
                        {
                            if (ftemp != null) g.DrawImage(ftemp, rectLeft_Folder + minwidth, tn.Bounds.Top + foldertop,
                                ftemp.Width, ftemp.Height);
                            g.DrawString(tn.Text, f, selectbh, rectFolder, _stringFormat);
                        }
                        else
                        {
                            g.DrawString(tn.Text, f, selectbh, rect, _stringFormat);
                        }
                    }
                }
                else
                {
                    // Unselected rows use the FontColor brush and get a strip only while the mouse
                    // is over them.
                    if (tn.GetNodeCount(false) > 0)
                    {
                        if (tn.IsExpanded)
                        {
                            if (tMinusImage != null)
                            {
                                if (tLeftOverImage != null && tMidOverImage != null && tRightOverImage != null && ((state & TreeNodeStates.Hot) != 0))
                                {
                                    // Checked is set by OnMouseDown, so a clicked node that is hot
                                    // shows the Down strip; otherwise the Over strip is used.
                                    if (tLeftDownImage != null && tMidDownImage != null && tRightDownImage != null && tn.Checked)
                                    {
                                        g.DrawImage(dltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                            dltemp.Width, dltemp.Height));
                                        rectLeft += dltemp.Width;
                                        int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - drtemp.Width - minwidth, (this.Width - rectLeft - drtemp.Width - minwidth)) + space;
                                        ImageAttributes imgAttr = new ImageAttributes();
                                        imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                                        Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                                        g.DrawImage(dmtemp, outtemp, 0, 0, dmtemp.Width, dmtemp.Height, GraphicsUnit.Pixel, imgAttr);
                                        imgAttr.Dispose();
                                        rectLeft += i_Width;
                                        g.DrawImage(drtemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                            drtemp.Width, drtemp.Height));
                                    }
                                    else
                                    {
                                        g.DrawImage(oltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                            oltemp.Width, oltemp.Height));
                                        rectLeft += oltemp.Width;
                                        int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - ortemp.Width - minwidth, (this.Width - rectLeft - ortemp.Width - minwidth)) + space;
                                        ImageAttributes imgAttr = new ImageAttributes();
                                        imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                                        Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                                        g.DrawImage(omtemp, outtemp, 0, 0, omtemp.Width, omtemp.Height, GraphicsUnit.Pixel, imgAttr);
                                        imgAttr.Dispose();
                                        rectLeft += i_Width;
                                        g.DrawImage(ortemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                            ortemp.Width, ortemp.Height));
                                    }
                                }

                                // Glyph, icon and text are drawn whether or not the row is hot.
                                g.DrawImage(mtemp, rectLeft_Folder, tn.Bounds.Top + mintop,
                                    this.mtemp.Width, this.mtemp.Height);
                                if (tn.Level > 0)
                                {
                                    if (ftemp != null) g.DrawImage(ftemp, rectLeft_Folder + minwidth, tn.Bounds.Top + foldertop,
                                        ftemp.Width, ftemp.Height);
                                    g.DrawString(tn.Text, f, bh, rectFolder, _stringFormat);
                                }
                                else
                                {
                                    g.DrawString(tn.Text, f, bh, rect, _stringFormat);
                                }
                            }
                        }
                        else
                        {
                            // Collapsed, unselected parent: needs ImagePlus to draw anything, then
                            // follows the same Over/Down choice.
                            if (tPlusImage != null)
                            {
                                if (tLeftOverImage != null && tMidOverImage != null && tRightOverImage != null && ((state & TreeNodeStates.Hot) != 0))
                                {
                                    if (tLeftDownImage != null && tMidDownImage != null && tRightDownImage != null && tn.Checked)
                                    {
                                        g.DrawImage(dltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                            dltemp.Width, dltemp.Height));
                                        rectLeft += dltemp.Width;
                                        int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - drtemp.Width - minwidth, (this.Width - rectLeft - drtemp.Width - minwidth)) + space;
                                        ImageAttributes imgAttr = new ImageAttributes();
                                        imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                                        Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                                        g.DrawImage(dmtemp, outtemp, 0, 0, dmtemp.Width, dmtemp.Height, GraphicsUnit.Pixel, imgAttr);
                                        imgAttr.Dispose();
                                        rectLeft += i_Width;
                                        g.DrawImage(drtemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                            drtemp.Width, drtemp.Height));
                                    }
                                    else
                                    {
                                        g.DrawImage(oltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                            oltemp.Width, oltemp.Height));
                                        rectLeft += oltemp.Width;
                                        int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - ortemp.Width - minwidth, (this.Width - rectLeft - ortemp.Width - minwidth)) + space;
                                        ImageAttributes imgAttr = new ImageAttributes();
                                        imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                                        Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                                        g.DrawImage(omtemp, outtemp, 0, 0, omtemp.Width, omtemp.Height, GraphicsUnit.Pixel, imgAttr);
                                        imgAttr.Dispose();
                                        rectLeft += i_Width;
                                        g.DrawImage(ortemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                            ortemp.Width, ortemp.Height));
                                    }
                                }
                                g.DrawImage(ptemp, rectLeft_Folder, tn.Bounds.Top + mintop,
                                    ptemp.Width, ptemp.Height);
                                if (tn.Level > 0)
                                {
                                    if (ftemp != null) g.DrawImage(ftemp, rectLeft_Folder + minwidth, tn.Bounds.Top + foldertop,
                                        ftemp.Width, ftemp.Height);
                                    g.DrawString(tn.Text, f, bh, rectFolder, _stringFormat);
                                }
                                else
                                {
                                    g.DrawString(tn.Text, f, bh, rect, _stringFormat);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unselected leaf: optional Over or Down strip, no glyph, then the icon
                        // and the text.
                        if (tLeftOverImage != null && tMidOverImage != null && tRightOverImage != null && ((state & TreeNodeStates.Hot) != 0))
                        {
                            if (tLeftDownImage != null && tMidDownImage != null && tRightDownImage != null && tn.Checked)
                            {
                                g.DrawImage(dltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                    dltemp.Width, dltemp.Height));
                                rectLeft += dltemp.Width;
                                int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - drtemp.Width - minwidth, (this.Width - rectLeft - drtemp.Width - minwidth)) + space;
                                ImageAttributes imgAttr = new ImageAttributes();
                                imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                                Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                                g.DrawImage(dmtemp, outtemp, 0, 0, dmtemp.Width, dmtemp.Height, GraphicsUnit.Pixel, imgAttr);
                                imgAttr.Dispose();
                                rectLeft += i_Width;
                                g.DrawImage(drtemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                    drtemp.Width, drtemp.Height));
                            }
                            else
                            {
                                g.DrawImage(oltemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                    oltemp.Width, oltemp.Height));
                                rectLeft += oltemp.Width;
                                int i_Width = System.Math.Max(tn.Bounds.Right - rectLeft - ortemp.Width - minwidth, (this.Width - rectLeft - ortemp.Width - minwidth)) + space;
                                ImageAttributes imgAttr = new ImageAttributes();
                                imgAttr.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                                Rectangle outtemp = new Rectangle(rectLeft, tn.Bounds.Top + 1, i_Width, tn.Bounds.Height - 1);
                                g.DrawImage(omtemp, outtemp, 0, 0, omtemp.Width, omtemp.Height, GraphicsUnit.Pixel, imgAttr);
                                imgAttr.Dispose();
                                rectLeft += i_Width;
                                g.DrawImage(ortemp, new Rectangle(rectLeft, tn.Bounds.Top + 1,
                                    ortemp.Width, ortemp.Height));
                            }
                        }
                        if (tn.Level > 0)
                        {
                            if (ftemp != null) g.DrawImage(ftemp, rectLeft_Folder + minwidth, tn.Bounds.Top + foldertop,
                                ftemp.Width, ftemp.Height);
                            g.DrawString(tn.Text, f, bh, rectFolder, _stringFormat);
                        }
                        else
                        {
                            g.DrawString(tn.Text, f, bh, rect, _stringFormat);
                        }
                    }
                }
                #endregion
                // The per-row copies and brushes are released once the row is drawn.
                foreach (IDisposable d in new IDisposable[] { ptemp, mtemp, ftemp, sltemp, oltemp, dltemp, smtemp, omtemp, dmtemp, srtemp, ortemp, drtemp, bh, selectbh })
                    if (d != null) d.Dispose();
            }
        }


        /// <summary>
        /// Declared public without override, so it runs only when called directly; it resyncs the
        /// external bars from native scroll info and queues a repaint.
        /// </summary>
        public void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            ShowScrollBar();
            this.Invalidate();
        }
        /// <summary>
        /// After a node expands, the native horizontal position is put back to 0 and redrawn. Any
        /// exception from these native calls is caught and ignored.
        /// </summary>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            try
            {
                Win32.SCROLLINFO nativeScrollInfo = this.thImageListScrollInfo;
                nativeScrollInfo.nPos = 0;
                Win32.SetScrollInfo(this.Handle, (int)Win32.enumBarType.SB_HORZ, ref nativeScrollInfo, true);
                // Posting SB_THUMBTRACK at position 0 makes the tree redraw at the left edge after
                // the scroll info was reset to position 0.
                Win32.PostMessage(this.Handle, Win32.WM_HSCROLL, (IntPtr)Win32.MakeLong(Win32.SB_THUMBTRACK, 0), IntPtr.Zero);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Public no-op kept alongside the other expand and collapse handlers.
        /// </summary>
        public void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
        }
        /// <summary>
        /// Hides each attached external bar whose native range is larger than its page; e.g. nMax
        /// 49 with nPage 10 hides it. Like OnBeforeExpand, it runs only when called directly.
        /// </summary>
        public void OnAfterCollapse(TreeViewEventArgs e)
        {
            Win32.SCROLLINFO nativeScrollInfo = this.thImageListScrollInfo;
            if (this.hBar != null && nativeScrollInfo.nMax > nativeScrollInfo.nPage)
            {
                this.hBar.Hide();
            }
            nativeScrollInfo = this.tvImageListScrollInfo;
            if (this.vBar != null && nativeScrollInfo.nMax > nativeScrollInfo.nPage)
            {
                this.vBar.Hide();
            }
        }
        /// <summary>
        /// Hit-tests the click; a node different from the last clicked one is marked Checked, which
        /// OnDrawNode uses for the Down strip, and Update repaints at once. The node is then
        /// selected. Clicking the same node again skips the marking and repaint.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            TreeNode tn = this.GetNodeAt(e.Location);
            if (tn != null)
            {
                if (tn != preNode)
                {
                    tn.Checked = true;
                    preNode = tn;
                    this.Update();
                }
                this.SelectedNode = tn;
            }
        }

        /// <summary>
        /// Replaces the inherited MouseWheel event for code that uses this type; it is raised only
        /// from the OnMouseWheel override below.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Is raised, when the MouseWheel was scrolled.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public new event MouseEventHandler MouseWheel;

        /// <summary>
        /// Repaints synchronously so the scrolled tree is on screen before the handlers of the new
        /// MouseWheel event run.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            this.Refresh();
            if (this.MouseWheel != null)
            {
                this.MouseWheel(this, e);
            }
        }

        /// <summary>
        /// Re-exposes Paint in the designer; handlers are simply forwarded to the base Paint event.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        new public event PaintEventHandler Paint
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
        /// Background erase is swallowed because OnPaint covers the whole client area. WM_PAINT
        /// with a non-empty update region is handled entirely here. Every other message that
        /// reaches the end resyncs the external bars and then goes to the base tree. WM_NCCALCSIZE
        /// returns before any of that.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            int Msg = message.Msg;


            if (Msg == WM_ERASEBKGND)
                return;

            //WM_PAINT 메시지만 수정함, 기타 메시지는 일반 컨트롤과 동일하게 출력
            if ((Msg == WM_PAINT))
            {
                //internalGraphics 가 아직 초기화 안되었다면 초기화
                if (internalGraphics == null)
                {
                    // Creates the back buffer on the first paint; it stays null while the
                    // control's width or height is 0.
                    OnResize(System.EventArgs.Empty);
                }

                Win32.RECT rc = new Win32.RECT();
                // A non-zero result means there is an update region; an empty one falls through to
                // the base handling.
                if (Win32.GetUpdateRect(message.HWnd, ref rc, false) != 0)
                {
                    this.Hwnd = message.HWnd;
                    Rectangle rect = Rectangle.FromLTRB(rc.left, rc.top, rc.right, rc.bottom);
                    OnPaint(new PaintEventArgs(internalGraphics, rect));
                    // No BeginPaint is called, so the region is marked valid here; without this
                    // Windows would keep sending WM_PAINT for it.
                    Win32.ValidateRect(message.HWnd, ref rc);
                    return;
                }

            }
            if (Msg == WM_NCCALCSIZE)
                return; // Avoid flickering , Do not call base treeview control
            // Runs on nearly every message, so the external bars follow the native scroll state
            // without separate notifications.
            this.ShowScrollBar();
            base.WndProc(ref message);

        }
        /// <summary>
        /// For each axis whose native style bit is set and whose external bar is attached, the
        /// bar's Minimum takes the page size and its Maximum takes nMax + 1. The bar is shown when
        /// the page is not 0. When the style bit is clear, nothing changes here; HideScrollBar
        /// handles that case.
        /// </summary>
        public void ShowScrollBar()
        {
            int windowStyle = Win32.GetWindowLong(this.Handle, GWL_STYLE);
            if ((windowStyle & WS_VSCROLL) == WS_VSCROLL)
            {
                if (this.vBar != null)
                {
                    Win32.SCROLLINFO nativeScrollInfo = this.tvImageListScrollInfo;
                    this.vBar.Minimum = (int)nativeScrollInfo.nPage;
                    this.vBar.Maximum = nativeScrollInfo.nMax + 1;
                    if (this.vBar.Minimum != 0)
                        this.vBar.Show();
                    else
                        this.vBar.Hide();
                }
            }
            if ((windowStyle & WS_HSCROLL) == WS_HSCROLL)
            {
                if (this.hBar != null)
                {
                    Win32.SCROLLINFO nativeScrollInfo = this.thImageListScrollInfo;
                    this.hBar.Minimum = (int)nativeScrollInfo.nPage;
                    this.hBar.Maximum = nativeScrollInfo.nMax + 1;
                    if (this.hBar.Minimum != 0)
                        this.hBar.Show();
                    else
                        this.hBar.Hide();
                }
            }
        }

        /// <summary>
        /// Counterpart to ShowScrollBar: hides each attached external bar whose native style bit is
        /// clear.
        /// </summary>
        public void HideScrollBar()
        {
            int windowStyle = Win32.GetWindowLong(this.Handle, GWL_STYLE);
            if ((windowStyle & WS_VSCROLL) != WS_VSCROLL)
            {
                if (this.vBar != null)
                {
                    this.vBar.Hide();
                }
            }
            if ((windowStyle & WS_HSCROLL) != WS_HSCROLL)
            {
                if (this.hBar != null)
                {
                    this.hBar.Hide();
                }
            }
        }

        /// <summary>
        /// Depth-first walk over the children of tnParent, setting both image indexes on those at
        /// or below the given level; a null parent returns at once.
        /// </summary>
        private void SetNodeImageIndexRecursive(int level, int imageIndex, TreeNode tnParent)
        {
            if (null == tnParent)
            {
                return;
            }

            foreach (TreeNode tn in tnParent.Nodes)
            {

                if (tn.Level >= level)
                {
                    tn.ImageIndex = imageIndex;
                    tn.SelectedImageIndex = imageIndex;
                }
                SetNodeImageIndexRecursive(level, imageIndex, tn);

            }
        }


        /// <summary>
        /// Gives the parent and every descendant the color; a null parent returns at once.
        /// </summary>
        private void SetTreeFontColorRecursive(Color clr, TreeNode tnParent)
        {
            if (null == tnParent)
            {
                return;
            }

            tnParent.ForeColor = clr;
            foreach (TreeNode tn in tnParent.Nodes)
            {
                tn.ForeColor = clr;
                SetTreeFontColorRecursive(clr, tn);

            }
        }

        /// <summary>
        /// Subscribes the VisibleChanged handler below.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.VisibleChanged += new System.EventHandler(this.TreeViewWithPaint_VisibleChanged);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// When the tree becomes visible, the horizontal info is written back with position 0 using
        /// SB_BOTH. Then SB_THUMBTRACK at 0 is posted, as in OnAfterExpand, so the tree redraws
        /// scrolled to the start.
        /// </summary>
        private void TreeViewWithPaint_VisibleChanged(object sender, System.EventArgs e)
        {
            if (this.Visible)
            {
                Win32.SCROLLINFO nativeScrollInfo = this.thImageListScrollInfo;
                nativeScrollInfo.nPos = 0;
                Win32.SetScrollInfo(this.Handle, (int)Win32.enumBarType.SB_BOTH, ref nativeScrollInfo, true);
                Win32.PostMessage(this.Handle, Win32.WM_HSCROLL, (IntPtr)Win32.MakeLong(Win32.SB_THUMBTRACK, 0), IntPtr.Zero);
            }
        }
    }
}
