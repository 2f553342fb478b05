/*
 * Shows transfer tasks as owner-drawn rows of a ListView. In Details view each row's Tag is an
 * OperateInfo, and its file type, failure state and operation type choose what OnDrawItem paints
 * from the skin images: the icon, the file name, a status line, a red action link and a remove or
 * complete button. A row's mouse state is kept in its ImageIndex. OnMouseMove sets hover values,
 * and WndProc handles left presses and releases, which OnMouseDown and OnMouseUp feed in as
 * messages. A press over the link raises RetryItemEvent, and a release after a press on the button
 * removes the row. Controls embedded in cells are kept in _embeddedControls, placed again on every
 * row draw and renumbered by RemoveItem. Row height comes from m_nItemHeight, which the reflected
 * measure message receives and RestCtrlPos uses to size the list for up to eight rows before
 * raising ResetPos.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;

namespace TaskManager
{
	/// <summary>
	/// Every item drawn or clicked in Details view must have at least three subitems and an
	/// OperateInfo Tag, because subitems 1 and 2 and the Tag cast are used without checks.
	/// </summary>
	public class   ListViewEx : ListView
	{
        /// <summary>
        /// Raised by RemoveItem after the row is already gone, with that row's OperateInfo.
        /// </summary>
        public delegate void RemoveItemHandle(object sender, OperateInfo oi);
        /// <summary>
        /// Raised on a left press over the action link of a row whose error type is not
        /// ErrorType.Noting.
        /// </summary>
        public delegate void RetryItemHandle(OperateInfo oi);
        #region win constants

        /// <summary>
        /// Skin images read by OnDrawItem. A null type icon skips that file type's branch, so such
        /// a row gets no icon, title or status. ImageAudio's height is read for every row.
        /// </summary>
        protected System.Drawing.Image tImagePicture;
        protected System.Drawing.Image tImageAudio;
        protected System.Drawing.Image tImageVideo;
        protected System.Drawing.Image tImageSofeware;
        protected System.Drawing.Image tImageFile;
        protected System.Drawing.Image tImageComplete;
        protected System.Drawing.Image tImageRemoveNomal;
        protected System.Drawing.Image tImageRemoveOver;
        protected System.Drawing.Image tImageRemoveDown;
        protected System.Drawing.Image tImageEbook;
        protected System.Drawing.Image tImageFileDownload;
        private const int LVM_FIRST = 0x1000;
		/// <summary>
		/// Fills an int array with the column indices in the order the columns are shown, left to
		/// right.
		/// </summary>
		private const int LVM_GETCOLUMNORDERARRAY = (LVM_FIRST + 59);

		/// <summary>
		/// WM_MEASUREITEM (0x2C) as it is reflected back to the control with 0x2000 added; WndProc
		/// answers it with m_nItemHeight.
		/// </summary>
		public const int WM_MEASUREITEM_REFLECT			= 0x2000 + 0x002C;	// sent by listview
		/// <summary>
		/// Added to the window style in CreateParams so that the native list asks for a fixed row
		/// height through the measure message.
		/// </summary>
		public const int LVS_OWNERDRAWFIXED = 0x0400;

		/// <summary>
		/// Set by a left press on a row's remove button. The next left release removes preItem's
		/// row only while this is set.
		/// </summary>
		private bool RemoveBtnClicked = false;

        /// <summary>
        /// Set by a left press on the action link of a failed row; cleared at the start of every
        /// press and on every release.
        /// </summary>
        private bool ErrorBtnClicked = false;

        [DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wPar, IntPtr lPar);

		#endregion

		#region ListViewEx members

		private const int WM_PAINT = 0x000F;

        public IntPtr Hwnd { get; set; }
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;
		/// <summary>
		/// Row height in pixels. It is written into the measure message and multiplied by
		/// RestCtrlPos to size the list; SetItemHeight changes it.
		/// </summary>
		private int	m_nItemHeight = 25;			// We save the ItemHeight locally
		/// <summary>
		/// Last row whose ImageIndex was set as a mouse state: 0 normal, 1 over the remove button,
		/// 2 pressed on it, 5 over the action link, 6 pressed on it. Rows at 4 ignore the mouse.
		/// The release handler uses this row to reset and remove the pressed row.
		/// </summary>
		private ListViewItem preItem=null;
		/// <summary>
		/// One embedded control and its cell. RemoveItem keeps Row in step with row removals, and
		/// Item supplies the row whose bounds are used for placing.
		/// </summary>
		private struct EmbeddedControl
		{
			public Control Control;
			public int		Column;
			public int		Row;
			public DockStyle Dock;
			public ListViewItem Item;
		}
        [Description("ImagePicture")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Skin")]
        public Image ImagePicture
        {
            get { return tImagePicture; }
            set
            {
                tImagePicture = value;
            }
        }
        [Description("ImageAudio")]
        [Category("Skin")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
        public Image ImageAudio
        {
            get { return tImageAudio; }
            set
            {
                tImageAudio = value;
            }
        }
        [Description("ImageVideo")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Skin")]
        public Image ImageVideo
        {
            get { return tImageVideo; }
            set
            {
                tImageVideo = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Skin")]
        [Description("ImageSofeware")]
        [Browsable(true)]
        [DefaultValue(false)]
        public Image ImageSofeware
        {
            get { return tImageSofeware; }
            set
            {
                tImageSofeware = value;
            }
        }

        [Category("Skin")]
        [Description("ImageFile")]
        [Browsable(true)]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Image ImageFile
        {
            get { return tImageFile; }
            set
            {
                tImageFile = value;
            }
        }
        [Description("ImageComplete")]
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Skin")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Image ImageComplete
        {
            get { return tImageComplete; }
            set
            {
                tImageComplete = value;
            }
        }
        [DefaultValue(false)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Skin")]
        [Description("ImageRemoveNomal")]
        public Image ImageRemoveNomal
        {
            get { return tImageRemoveNomal; }
            set
            {
                tImageRemoveNomal = value;
            }
        }
        [Description("ImageRemoveOver")]
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Skin")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public Image ImageRemoveOver
        {
            get { return tImageRemoveOver; }
            set
            {
                tImageRemoveOver = value;
            }
        }
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("ImageRemoveDown")]
        [DefaultValue(false)]
        [Category("Skin")]
        public Image ImageRemoveDown
        {
            get { return tImageRemoveDown; }
            set
            {
                tImageRemoveDown = value;
            }
        }
        /// <summary>
        /// Used only by the branch in OnDrawItem that serves the Ebook and FileDownload types.
        /// </summary>
        public Image ImageEbook
        {
            get { return tImageEbook; }
            set { tImageEbook = value; }
        }
        public Image ImageFileDownload
        {
            get { return tImageFileDownload; }
            set { tImageFileDownload = value; }
        }
        /// <summary>
        /// ResetPos 
        /// </summary>
        [Description("Is raised, when the client size changed.")]
		[Category("Behavior")]
		public event System.EventHandler	ResetPos;
        public event RemoveItemHandle RemoveItemEvent;
        public event RetryItemHandle RetryItemEvent;
        /// <summary>
        /// Left aligned, single line and trimmed with an ellipsis at a word; OnDrawItem uses it for
        /// every string it draws.
        /// </summary>
        private System.Drawing.StringFormat _stringFormat;
		/// <summary>
		/// Holds boxed EmbeddedControl values, so a changed copy has to be stored back before the
		/// change takes effect.
		/// </summary>
		private System.Collections.ArrayList _embeddedControls = new System.Collections.ArrayList();
		public ListViewEx()
		{
			// OwnerDraw makes the control call OnDrawItem for each row.
			OwnerDraw = true;
            DoubleBuffered = true;
            _stringFormat = new StringFormat();
            _stringFormat.Alignment  = StringAlignment.Near;
            _stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            _stringFormat.Trimming = StringTrimming.EllipsisWord;
		}

		/// <summary>
		/// Asks the native list for the column indices in display order. Returns null when the
		/// message fails, and frees the unmanaged buffer on both paths.
		/// </summary>
		protected int[] GetColumnOrder()
		{
			// Room for one int per column.
			IntPtr lPar  = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)) * Columns.Count);
			IntPtr res = SendMessage(Handle, LVM_GETCOLUMNORDERARRAY, new IntPtr(Columns.Count), lPar);
			if(res.ToInt32() == 0)
			{
				Marshal.FreeHGlobal(lPar);
				return null;
			}

			// Example: with three columns, showing column 2 first gives {2, 0, 1}.
			int[] retArray = new int[Columns.Count];
			Marshal.Copy(lPar, retArray, 0, Columns.Count);
			Marshal.FreeHGlobal(lPar);

            

			return retArray;
		}

		/// <summary>
		/// Finds a cell's rectangle by adding up the widths of the columns shown to its left, so
		/// the result stays right after columns are reordered. Throws for a null item or for a
		/// SubItem at or past the column count.
		/// </summary>
		protected Rectangle GetSubItemBounds(ListViewItem Item, int SubItem)
		{
			Rectangle subItemRect = Rectangle.Empty;

			if(Item == null) 
			{
				throw new ArgumentNullException("Item");
			}

			int[] order = GetColumnOrder();
			if(order == null)
			{
				// no order: no handle created yet (empty bounds), or Mono, whose ListView does not
				// answer LVM_GETCOLUMNORDERARRAY but gives the subitem's bounds itself.
				return Item.SubItems[SubItem].Bounds;
			}

			if(SubItem >= order.Length)
			{
				throw new IndexOutOfRangeException("SubItem " + SubItem + " out of range");
			}

			// retrieve the bounds of the entire ListViewItem (all subitems)
			Rectangle lviBounds = Item.GetBounds(ItemBoundsPortion.Entire);
			int subItemX = lviBounds.Left;

			// calculate the X position of the SubItem.
			// Because the order of the subitems can be random, we need to 
			// get all items that come before the current one, so we
			// can calculate the correct position of our subitem.
			ColumnHeader col;
			int i;
			// Example: order {2, 0, 1}, widths 100, 50 and 30 for columns 0, 1 and 2, and SubItem
			// 1. The loop adds 30, then 100, then stops at column 1, so the cell starts 130 right
			// of the row's left and is 50 wide.
			for(i = 0; i < order.Length; i++)
			{
				col = Columns[order[i]];
				if(col.Index == SubItem)
				{
					break;
				}
				subItemX += col.Width;
			}
			// i is the display slot where the loop stopped, so Columns[order[i]] is the column
			// being asked for.
			subItemRect = new Rectangle(subItemX, 
				lviBounds.Top, 
				Columns[order[i]].Width, 
				lviBounds.Height);

			return subItemRect;
		}

		/// <summary>
		/// The control fills the whole cell by default.
		/// </summary>
		public void AddEmbeddedControl(Control c, int col, int row)
		{
			AddEmbeddedControl(c, col, row, DockStyle.Fill);
		}

		/// <summary>
		/// Adds c as a child of the list for cell (col, row), stores the row's current ListViewItem
		/// and regrows the list. PlaceEmbeddedControls positions the control the next time a row is
		/// drawn.
		/// </summary>
		public void AddEmbeddedControl(Control c, int col, int row, DockStyle dock)
		{
			if(c == null)
			{
				throw new ArgumentNullException();
			}

			if(col >= Columns.Count || row >= Items.Count)
			{
				throw new ArgumentOutOfRangeException();
			}

			EmbeddedControl ec = new EmbeddedControl();
			ec.Control	= c;
			ec.Column	= col;
			ec.Row		= row;
			ec.Dock		= dock;
			ec.Item		= Items[row];
			_embeddedControls.Add(ec);

			// Handle the Click event to route it to the listview
			c.Click += new EventHandler(_embeddedControl_Click);
			this.Controls.Add(c);
            RestCtrlPos(true);
                   
		}
		/// <summary>
		/// Detaches the first entry that holds c. ArrayList.Remove matches the struct by its field
		/// values. Throws when c is not embedded.
		/// </summary>
		public void RemoveEmbeddedControl(Control c)
		{
			if(c == null)
			{
				throw new ArgumentNullException();
			}

			for(int i = 0; i < _embeddedControls.Count; i++)
			{
				EmbeddedControl ec = ((EmbeddedControl)_embeddedControls[i]);

				if(ec.Control == c)
				{
					c.Click -= new EventHandler(_embeddedControl_Click);
					this.Controls.Remove(c);
					_embeddedControls.Remove(ec);
					return;
				}
			}
			throw new Exception("Control not found!");
		}

		/// <summary>
		/// Removes a row with its embedded controls, renumbers the controls of later rows, raises
		/// RemoveItemEvent and shrinks the list. Out-of-range rows are ignored, including the -1
		/// that a removed item's Index returns.
		/// </summary>
		public void RemoveItem(int row)
		{
            if (row < 0 || row >= Items.Count)
                return;
            // Two passes, each removing the first control found in the row, so at most two
            // controls of the row are detached here. The break is needed because Remove shifts the
            // list under the index.
            for (int j = 0,count=2; j < count; j++)
            {
                for (int i = 0; i < _embeddedControls.Count; i++)
                {
                    EmbeddedControl ec = ((EmbeddedControl)_embeddedControls[i]);
                    if (ec.Row == row)
                    {
                        ec.Control.Click -= new EventHandler(_embeddedControl_Click);
                        this.Controls.Remove(ec.Control);
                       _embeddedControls.Remove(ec);
                        break;
                    }
                }
            }

		    // Controls of later rows move up by one. The changed struct copy is written back, or
		    // the boxed entry would keep its old Row. Example: removing row 1 turns a control at
		    // row 3 into row 2.
		    for (int i = 0; i < _embeddedControls.Count; i++)
            {
                EmbeddedControl ec = ((EmbeddedControl)_embeddedControls[i]);
                if (ec.Row > row)
                { 
                    ec.Row = ec.Row - 1;
                    _embeddedControls[i] = ec;
                }
            }
            // The event is raised after Items.RemoveAt, so handlers see the list without the row.
            // Its Tag must be an OperateInfo or the cast throws.
            OperateInfo oi = (OperateInfo)this.Items[row].Tag;
            Items.RemoveAt(row);
            if (RemoveItemEvent != null)
            {
                RemoveItemEvent(this, oi);
            }
           // Called with false, so the height is left alone once the list becomes empty.
           RestCtrlPos(false);

		}

		/// <summary>
		/// Returns the first control at exactly this cell and dock style, or null if there is none.
		/// </summary>
		public Control GetEmbeddedControl(int col, int row,  DockStyle dock)
		{
			foreach(EmbeddedControl ec in _embeddedControls)
			{
				if( ec.Row == row && ec.Column == col &&ec.Dock == dock)
				{
					return ec.Control;
				}
			}
			return null;

		}
		/// <summary>
		/// Returns the row of the embedded control c, or -1 when c is not embedded.
		/// </summary>
		public int GetRowByControl(Control c)
		{
			if(c == null)
			{
				throw new ArgumentNullException();
			}

			foreach(EmbeddedControl ec in _embeddedControls)
			{
                if (ec.Control == c)
                {
                    return ec.Row;
                }
			}
			return -1;
		}

		public void SetItemHeight( int nHeight )
		{
			// Windows takes the value at the next measure message. Mono's ListView sends none and
			// makes its rows as high as the images of SmallImageList, which are never drawn. They
			// are seven, as Windows reads an item's ImageIndex (its mouse state, up to 6) back no
			// higher than the last image. RestCtrlPos uses the value on its next run.
			m_nItemHeight = nHeight;
			// Every call replaces the previous ImageList with a new one.
			SmallImageList = new ImageList();
			SmallImageList.ImageSize = new Size(1, nHeight);
			SmallImageList.Images.AddStrip(new Bitmap(7, nHeight));
			
		}
		#endregion
        //View,ItemHeight
        [DefaultValue(View.LargeIcon)]
		public new View View
		{
			get { return base.View; }
			set
			{
				// Embedded controls are visible only in Details view; their visibility is set
				// before the base view changes.
				foreach(EmbeddedControl ec in _embeddedControls)
				{
					ec.Control.Visible = (value == System.Windows.Forms.View.Details);
				}
				base.View = value;
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// Adds the owner-draw fixed style so that the native list sends the measure
				// message WndProc answers.
				cp.Style |= LVS_OWNERDRAWFIXED;
				return cp;
			}
		}
		/// <summary>
		/// Paints a Details row from its OperateInfo. It draws the icon at the left edge, the file
		/// name near the top of subitem 1, a status line at its bottom and, for failed tasks, a red
		/// action link. It also draws the remove or complete button centred in subitem 2 and grey
		/// lines at the row's top and bottom. Other views keep the default drawing.
		/// </summary>
		protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // With fewer than two columns nothing is drawn, and DrawDefault keeps its default of
            // false.
            if (Columns.Count < 2)
                return;
			e.DrawDefault  = true;
			if(View != System.Windows.Forms.View.Details)
			{
				return;
			}
			// Details rows are drawn here alone: on Windows LVS_OWNERDRAWFIXED leaves the default
			// drawing empty, while Mono's would fill the cells over this drawing.
			e.DrawDefault = false;
			PlaceEmbeddedControls();

            Rectangle rect = e.Item.Bounds;
            ListViewItem item = e.Item;
            // Offsets of the title inside subitem 1.
            int nTop = 5;
            int OFFLeft = 5;
            // Subitem 2 holds the remove button.
            Rectangle rectFirst = item.SubItems[2].Bounds;
            Rectangle rectBtn = new Rectangle(0, 0, 16, 16);
           
            Rectangle rectProgress = item.SubItems[1].Bounds;
            // Status line: the bottom 20 pixels of subitem 1, less the 40 pixels on the right that
            // the action link takes.
            Rectangle rectProgressLable = new Rectangle(rectProgress.X, item.SubItems[1].Bounds.Bottom - 20,
                                                                      item.SubItems[1].Bounds.Width - 40, 20);
            // Action link: the last 40 by 20 pixels of subitem 1, aligned to the bottom of subitem
            // 2. Cells of one row share a bottom edge.
            Rectangle rectHandle = new Rectangle(item.SubItems[1].Bounds.Right-40,item.SubItems[2].Bounds.Bottom-20,40,20);
            string handleText=string.Empty;
            // Throws for an item whose Tag is not an OperateInfo.
            OperateInfo taskInfo = (OperateInfo)item.Tag;
            // Link text is the first label when et is ErrorType.Noting and the second for any
            // other error type.
            if (taskInfo.et == ErrorType.Noting)
            {
                handleText = "继续";
            }
            else
            {
                handleText = "重试";
            }
			//删除按钮位置
			rectBtn.Offset(rectFirst.Left + (rectFirst.Width - 16) / 2, rectFirst.Top + (rectFirst.Height - 16) / 2);
            // Every icon is centred using ImageAudio's height; example: a row of 25 and an image
            // of 16 give (25 − 16) / 2 = 4.
            int icoY = (rect.Height - ImageAudio.Height) / 2;
            // Takes only the file name part of localPath, with no directory.
            string strTitle = System.IO.Path.GetFileName(taskInfo.localPath);
            Rectangle rectTitle = new Rectangle(item.SubItems[1].Bounds.X + OFFLeft, item.SubItems[1].Bounds.Y + nTop, Columns[1].Width, Font.Height);
            // The branches differ only in the icon and in which operation types get a status
            // label. A failed task shows et's name and the link instead of that label.
            if (ImagePicture!=null&&taskInfo.ft == FileType.Image)
            {
                e.Graphics.DrawImage(ImagePicture, 0, rect.Top + icoY, ImagePicture.Width, ImagePicture.Height);
                e.Graphics.DrawString(strTitle, Font, new SolidBrush(ForeColor), rectTitle, _stringFormat);

                if (taskInfo.isFailed)
                {
                    e.Graphics.DrawString(taskInfo.et.ToString(), Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
					// ImageIndex 5 means the pointer is over the link, which is then drawn
					// underlined.
					if(item.ImageIndex == 5)
					{
						Font overFont = new Font(Font, FontStyle.Underline);
						e.Graphics.DrawString(handleText, overFont, new SolidBrush(System.Drawing.Color.Red), rectHandle , _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(handleText, Font, new SolidBrush(System.Drawing.Color.Red), rectHandle , _stringFormat);
					}
                   
                }
                else
                {
                    if (taskInfo.type == OperateType.filePull)
                        e.Graphics.DrawString("类型：传输到PC", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                    else if (taskInfo.type == OperateType.filePush)
                        e.Graphics.DrawString("类型：传输到手机", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                }
               
            }
            else if (ImageAudio!=null && taskInfo.ft == FileType.Audio)
            {
                e.Graphics.DrawImage(ImageAudio, 0, rect.Top + icoY, ImageAudio.Width, ImageAudio.Height);
                e.Graphics.DrawString(strTitle, Font, new SolidBrush(ForeColor), rectTitle, _stringFormat);
   
					if (taskInfo.isFailed)
					{
						e.Graphics.DrawString(taskInfo.et.ToString(), Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
						if(item.ImageIndex == 5)
						{
							Font overFont = new Font(Font, FontStyle.Underline);
							e.Graphics.DrawString(handleText, overFont, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
						}
						else
						{
							e.Graphics.DrawString(handleText, Font, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
						}
					 
					}
					else
					{
						if(taskInfo.type == OperateType.filePull)
							e.Graphics.DrawString("类型：传输到PC", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
						else if(taskInfo.type == OperateType.filePush)
							e.Graphics.DrawString("类型：传输到手机", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
					}
              
            }
            else if (ImageVideo!=null && taskInfo.ft == FileType.Video)
            {
                e.Graphics.DrawImage(ImageVideo, 0, rect.Top + icoY, ImageVideo.Width, ImageVideo.Height);
                e.Graphics.DrawString(strTitle, Font, new SolidBrush(ForeColor), rectTitle, _stringFormat);
                if (taskInfo.isFailed)
                {
                    e.Graphics.DrawString(taskInfo.et.ToString(), Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
					if(item.ImageIndex == 5)
					{
						Font overFont = new Font(Font, FontStyle.Underline);
						e.Graphics.DrawString(handleText, overFont, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(handleText, Font, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
					}
                   
                }
                else if (taskInfo.type == OperateType.filePull)
                    e.Graphics.DrawString("类型：传输到PC", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.filePush)
                    e.Graphics.DrawString("类型：传输到手机", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.fileOpen)
                    e.Graphics.DrawString("类型：传输播放", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.converter)
                    e.Graphics.DrawString("类型：转码", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
            }
            else if (ImageSofeware != null && (taskInfo.ft == FileType.Software || taskInfo.ft == FileType.WifiSoftware || taskInfo.ft == FileType.Game))
            {
                e.Graphics.DrawImage(ImageSofeware, 0, rect.Top + icoY, ImageSofeware.Width, ImageSofeware.Height);
                e.Graphics.DrawString(strTitle, Font, new SolidBrush(ForeColor), rectTitle, _stringFormat);
                if (taskInfo.isFailed)
                {
                    e.Graphics.DrawString(taskInfo.et.ToString(), Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
					if (item.ImageIndex == 5)
					{
						Font overFont = new Font(Font, FontStyle.Underline);
						e.Graphics.DrawString(handleText, overFont, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(handleText, Font, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
					}
                    
                }
                else if (taskInfo.type == OperateType.install)
                    e.Graphics.DrawString("类型：安装", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.filePush)
                    e.Graphics.DrawString("类型：传输到手机", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
            }
            else if (ImageFile!=null && taskInfo.ft == FileType.File)
            {
                e.Graphics.DrawImage(ImageFile, 0, rect.Top + icoY, ImageFile.Width, ImageFile.Height);
                e.Graphics.DrawString(strTitle, Font, new SolidBrush(ForeColor), rectTitle, _stringFormat);
                if (taskInfo.isFailed)
                {
                    e.Graphics.DrawString(taskInfo.et.ToString(), Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
					if (item.ImageIndex == 5)
					{
						Font overFont = new Font(Font, FontStyle.Underline);
						e.Graphics.DrawString(handleText, overFont, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(handleText, Font, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
					}
                    
                }
                else if (taskInfo.type == OperateType.filePull)
                    e.Graphics.DrawString("类型：传输到PC", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.filePush)
                    e.Graphics.DrawString("类型：传输到手机", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.fileOpen)
                    e.Graphics.DrawString("类型：传输播放", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.converter)
                    e.Graphics.DrawString("类型：转码", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
               
            }
            else if ((ImageEbook != null && taskInfo.ft == FileType.Ebook) || (ImageFileDownload != null && taskInfo.ft == FileType.FileDownload))
            {
                // One branch serves two types, and the icon is picked by ft.
                Image ico = taskInfo.ft == FileType.Ebook ? ImageEbook : ImageFileDownload;
                e.Graphics.DrawImage(ico, 0, rect.Top + icoY, ico.Width, ico.Height);
                e.Graphics.DrawString(strTitle, Font, new SolidBrush(ForeColor), rectTitle, _stringFormat);
                if (taskInfo.isFailed)
                {
                    e.Graphics.DrawString(taskInfo.et.ToString(), Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                    e.Graphics.DrawString(handleText, item.ImageIndex == 5 ? new Font(Font, FontStyle.Underline) : Font, new SolidBrush(System.Drawing.Color.Red), rectHandle, _stringFormat);
                }
                else if (taskInfo.type == OperateType.filePull)
                    e.Graphics.DrawString("类型：传输到PC", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.filePush)
                    e.Graphics.DrawString("类型：传输到手机", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.fileOpen)
                    e.Graphics.DrawString("类型：传输播放", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
                else if (taskInfo.type == OperateType.fileDownload)
                    e.Graphics.DrawString("类型：下载", Font, new SolidBrush(ForeColor), rectProgressLable, _stringFormat);
            }
         // Finished tasks show ImageComplete. Others show the remove image for their mouse state:
         // 1 over, 2 pressed, anything else normal.
         if (ImageRemoveNomal != null && ImageRemoveOver != null && ImageRemoveDown !=null&&ImageComplete!=null)
			{
                if (taskInfo.isFinished)
                {
                    e.Graphics.DrawImage(ImageComplete, rectBtn);
                }
                else
                {
                    if (item.ImageIndex == 1)
                        e.Graphics.DrawImage(ImageRemoveOver, rectBtn);
                    else if (item.ImageIndex == 2)
                        e.Graphics.DrawImage(ImageRemoveDown, rectBtn);
                    else
                        e.Graphics.DrawImage(ImageRemoveNomal, rectBtn);
                }
			}

			// Grey separator lines along the row's top and bottom edges.
			e.Graphics.DrawLine(new Pen(Color.FromArgb(204, 204, 204), 1f),
				item.Bounds.Left,item.Bounds.Top, this.Right,item.Bounds.Top);
			e.Graphics.DrawLine(new Pen(Color.FromArgb(204, 204, 204), 1f),item.Bounds.Left,item.Bounds.Bottom,this.Right,item.Bounds.Bottom);

        }

		/// <summary>
		/// Tracks hovering while no button is held. It sets ImageIndex 1 over the remove button or
		/// 5 over the action link, resetting preItem first, then repaints. Rows at ImageIndex 4 are
		/// skipped.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point pt = e.Location; // Mouse position
            ListViewItem item = this.GetItemAt(pt.X, pt.Y);
			if (e.Button == MouseButtons.None&&item!=null)
			{
				if(item.ImageIndex == 4)
					return;

                Rectangle rectBtn = new Rectangle(0, 0, 16, 16);
                Rectangle rectFirst = item.SubItems[2].Bounds;
                // Same button rectangle as OnDrawItem's; example: a cell at x 300 and 40 wide
                // gives a left edge of 300 + (40 − 16) / 2 = 312.
                rectBtn.Offset(rectFirst.Left + (rectFirst.Width - 16) / 2, rectFirst.Top + (rectFirst.Height - 16) / 2);
                Rectangle rectHandle;
                Rectangle rectProgress = item.SubItems[1].Bounds;
                // Hit area of the link: 30 by 15 pixels at the top left of the 40 by 20 area that
                // OnDrawItem draws it in.
                rectHandle = new Rectangle(rectProgress.Right - 40, item.SubItems[2].Bounds.Bottom - 20, 30, 15);
                if (rectBtn.Contains(pt))
                {
                    if (preItem != null)
                    {
                        preItem.ImageIndex = 0;
                    }
                    item.ImageIndex = 1;
                    preItem = item;
                    Refresh();
                }
                else if (rectHandle.Contains(pt)) 
                {
                    if (preItem != null)
                    {
                        preItem.ImageIndex = 0;
                    }
                    item.ImageIndex = 5;
                    preItem = item;
                    Refresh();
                }
                else
                {
                    // Anywhere else, preItem and this row go back to 0. preItem is not cleared, so
                    // every move over a row repaints.
                    if (preItem != null)
                    {
                        preItem.ImageIndex = 0;
                        item.ImageIndex = 0;
                        Refresh();
                    }
                }

			}
		}

		// Mono's ListView takes presses and releases in the item area in an inner control and
		// raises these instead of passing WM_LBUTTONDOWN/WM_LBUTTONUP to WndProc; Windows, where
		// WndProc keeps left clicks, raises them for the left button only on a double click. A
		// double click's second press is left alone, as WndProc never sees it (WM_LBUTTONDBLCLK).
		// The transfers' threads refresh the list; under Mono a control that another thread
		// invalidates breaks its own painting, so the repaint is passed to the list's thread
		// (none once the list's window is gone).
		public override void Refresh()
		{
			if (!InvokeRequired)
				base.Refresh();
			else try { BeginInvoke(new MethodInvoker(Refresh)); }
			catch (InvalidOperationException) { }
		}

		/// <summary>
		/// Passes single left presses to WndProc as WM_LBUTTONDOWN, packing y into the high word
		/// and x into the low word; example: x 30, y 50 gives 50 × 65536 + 30 = 3276830.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				Message m = Message.Create(Handle, WM_LBUTTONDOWN, IntPtr.Zero, (IntPtr)((e.Y << 16) | e.X));
				WndProc(ref m);
			}
		}

		/// <summary>
		/// Passes left releases to WndProc. The release handler does not read a position, so lParam
		/// is zero.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				Message m = Message.Create(Handle, WM_LBUTTONUP, IntPtr.Zero, IntPtr.Zero);
				WndProc(ref m);
			}
		}

		/// <summary>
		/// Handles left presses and releases itself and answers the reflected measure message with
		/// the row height.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                    // A press released outside the list never brought its WM_LBUTTONUP (the press
                    // does not reach base.WndProc, so the list takes no capture): it ends here.
                    RemoveBtnClicked = false;
                    ErrorBtnClicked = false;
                    // Point(int) splits lParam back into x from the low word and y from the high
                    // word.
                    Point pt = new Point(m.LParam.ToInt32());
                    ListViewItem item = this.GetItemAt(pt.X, pt.Y);
                    if ( item!= null)
                    {
                        // Rows at ImageIndex 4 take no presses.
                        if(item.ImageIndex == 4)
                            return;
                        Rectangle rectBtn = new Rectangle(0, 0, 16, 16);
                        Rectangle rectFirst = item.SubItems[2].Bounds;
                        rectBtn.Offset(rectFirst.Left + (rectFirst.Width - 16) / 2, rectFirst.Top + (rectFirst.Height - 16) / 2);
                        Rectangle rectHandle;
                        Rectangle rectProgress = item.SubItems[1].Bounds;
                        rectHandle = new Rectangle(rectProgress.Right - 40, item.SubItems[2].Bounds.Bottom -20, 30,15);
                        //鼠标左键按下，移除行
                        if (rectBtn.Contains(pt))
                        {
                            // 2 marks the button as pressed; the row is removed only on the
                            // release.
                            item.ImageIndex = 2;
                            Refresh();
                            this.preItem = item;
                            RemoveBtnClicked = true;
                          
                        }
                        else if (rectHandle.Contains(pt) && ((OperateInfo)item.Tag).et != ErrorType.Noting)
                        {
                            // The link reacts only on rows whose error type is not
                            // ErrorType.Noting.
                            item.ImageIndex = 6;
                            Refresh();
                            this.preItem = item;
                            ErrorBtnClicked = true;
                        }
                        // Retry is raised on the press, not on the release.
                        if (ErrorBtnClicked && RetryItemEvent != null)
                        {
                            RetryItemEvent((OperateInfo)item.Tag);
                        }
                    }
                   
                    return;
                // Resets preItem to normal and removes its row if the press was on its remove
                // button. The release point is not checked.
                case WM_LBUTTONUP:
                    //鼠标左键放开，移除行
                    if (preItem != null)
                    {
                        // A row at 4 returns before the flags are cleared.
                        if (preItem.ImageIndex == 4)
                            return;
                        preItem.ImageIndex = 0;
                        // After the removal preItem still refers to the removed item, whose Index
                        // of -1 makes any later RemoveItem call return at once.
                        if (RemoveBtnClicked)
                        {
                            RemoveItem(preItem.Index);
                        }
                    }
                    RemoveBtnClicked = false;
                    ErrorBtnClicked = false;
                    Refresh();
                    return;
               
				case WM_MEASUREITEM_REFLECT:
					WmReflectMeasureItem(ref m);
					break;
            }
            // Everything except left presses and releases reaches the base handler.
            base.WndProc(ref m);
        }

		/// <summary>
		/// Places the embedded controls on their cells. It runs for each row drawn (OnDrawItem), so
		/// rows that moved without being drawn again (scrolled) get their controls back too.
		/// </summary>
		private void PlaceEmbeddedControls()
		{
					
					// Outside Details view the controls are left where they are.
					if(View == System.Windows.Forms.View.Details)
					{
						foreach(EmbeddedControl ec in _embeddedControls)
						{
							Rectangle subItemRect = GetSubItemBounds(ec.Item, ec.Column);

							// A cell whose top lies within one font height of the list's top is
							// taken to be under the header, and its control is hidden.
							if(HeaderStyle != ColumnHeaderStyle.None && subItemRect.Top < Font.Height ) 
							{
								ec.Control.Visible = false;
							}
							else
							{
								// its visble. need to do docking
								ec.Control.Visible = true;
								// Docking fits the control into the cell. Top and Left cap the
								// height or the width, and Fill uses the whole cell.
								switch(ec.Dock)
								{
									case DockStyle.Top:
										subItemRect.Height = Math.Min(subItemRect.Height, ec.Control.Height);
										break;
									case DockStyle.Left:
										subItemRect.Width = Math.Min(subItemRect.Width, ec.Control.Width);
										break;
									case DockStyle.Bottom:
										// Example: a 100 by 25 cell and a 60 by 10 control give an
										// offset of (20, 14) and a size of 60 by 10. The control
										// is centred across and sits one pixel above the cell's
										// bottom.
										subItemRect.Offset(Math.Max(0, (subItemRect.Width - ec.Control.Width) / 2), 
											Math.Max(0, subItemRect.Height - ec.Control.Height - 1));
										subItemRect.Height = Math.Min(subItemRect.Height, ec.Control.Height);
										subItemRect.Width = Math.Min(subItemRect.Width, ec.Control.Width);
										break;
									case DockStyle.Right:
										// Example: a 100-wide cell and a 60-wide control move the
										// control 40 right with a width of 60.
										subItemRect.Offset(Math.Max(0, subItemRect.Width - ec.Control.Width), 
											0);
										subItemRect.Width = Math.Min(subItemRect.Width, ec.Control.Width);
										break;
									case DockStyle.None:
										// The control is at least 15 high. Example:
										// cell 25, control 10 gives a height of 15 and a vertical
										// offset of (25 − 15) / 2 = 5.
										subItemRect.Offset(0, Math.Max(0, (subItemRect.Height - Math.Max(15, ec.Control.Height)) / 2));
										subItemRect.Height = Math.Min(subItemRect.Height, Math.Max(15, ec.Control.Height));
										break;

									case DockStyle.Fill:
										break;
								}
								ec.Control.Bounds = subItemRect;
							}
						}
					}
		}

		/// <summary>
		/// Retransmit all clicks on embedded controls on to the listview.
		/// this means that the listview gets its SelectedIndexChanged event.
		/// </summary>
		private void _embeddedControl_Click(object sender, EventArgs e)
		{
			// Any other selection is cleared first, so only the row that owns the clicked control
			// ends up selected.
			foreach(EmbeddedControl ec in _embeddedControls)
			{
				if(ec.Control == (Control)sender)
				{
					SelectedItems.Clear();
					ec.Item.Selected = true;
				}
			}
		}
		#region WmReflectMeasureItem
		/// <summary>
		/// Layout of the native MEASUREITEMSTRUCT. Field order and sizes must match for the
		/// marshalling in WmReflectMeasureItem.
		/// </summary>
		private struct MEASUREITEMSTRUCT 
		{
			public int CtlType;
			public int CtlID;
			public int itemID; 
			public int itemWidth; 
			public int itemHeight; 
			public IntPtr itemData;
		}

		/// <summary>
		/// Some notes on the use of WmReflectMeasureItem
		/// 
		/// We send an WM_MEASUREITEM_REFLECT to the ListView and tells it, that it is an OwnerDraw listview. 
		/// The listview responds with an extra WM_MEASUREITEM (see the constants), where we can see how much space to reserve for each line in the ListView. 
		/// We need this to set how high the rows are in the ListView, and thus how much room we need to draw our controls in.
		/// </summary>
		/// <param name="m"></param>
		private void WmReflectMeasureItem(ref Message m)
		{
			// Reads the struct from lParam, sets the row height and writes it back in place. A
			// Result of 1 reports the message as handled.
			MEASUREITEMSTRUCT mis = (MEASUREITEMSTRUCT)m.GetLParam(typeof(MEASUREITEMSTRUCT));
			mis.itemHeight = m_nItemHeight;
			Marshal.StructureToPtr(mis, m.LParam, true);
			m.Result = (IntPtr)1;
		}
		#endregion
		
		//调整listview的ctrlPos的高度
		 private void RestCtrlPos(bool Is_Add)
        {
            // Skips the resize when the first row is added, when more than eight rows exist, or
            // when the last row was removed. Example: three rows of height 25 give 25 × 3 + 4 = 79
            // pixels.
            if ((Items.Count == 1 && Is_Add == true)|| Items.Count > 8||(Items.Count == 0 &&!Is_Add))
                return;
			int itemCount = Items.Count;
			this.Height = m_nItemHeight * itemCount + 4;            
			// Listeners of ResetPos are told only after the height was set.
			if (ResetPos != null)
            {
                EventArgs arg = new EventArgs();
				ResetPos(this, arg);
            }
        }
       
    }
}
