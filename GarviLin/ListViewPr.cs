/*
 * Extends the WinForms ListView so that it draws its own tall rows. In Details view each row shows
 * a picture, a title with a detail line under it, size and score columns, optional status icons
 * and a check image. Other views get a simpler picture-and-title tile. The selected row is held in
 * selectedItemIndex and the hovered row in mouseMovein. The selected row is painted AddHeight
 * taller and most of what follows it is pushed down by AddHeight, so the click handler re-tests
 * hits higher up to match. Buttons and embedded controls are kept in lists keyed by row and
 * re-placed on every WM_PAINT, a TextBox overlay renames the title subitem, and a delete image on
 * the selected row raises DeleteEvent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NewControls;

namespace GarviLin
{
	/// <summary>
	/// 自定义ListView
	/// </summary>
	public class ListViewPr:System.Windows.Forms.ListView
	{
		#region private variables...
		/// <summary>
		/// Base of the list-view message range; LVM_GETCOLUMNORDERARRAY is built from it and sent
		/// by GetColumnOrder.
		/// </summary>
		private const int LVM_FIRST			= 0x1000;
		// constants
		private const int LVM_GETCOLUMNORDERARRAY = (LVM_FIRST + 59);
		public const int LVS_OWNERDRAWFIXED = 0x0400;
		/// <summary>
		/// Caught in WndProc and answered by WmReflectMeasureItem with m_nItemHeight.
		/// </summary>
		public const int WM_MEASUREITEM_REFLECT = 0x2000 + 28;
		/// <summary>
		/// Caught in WndProc to hide the rename box, which would otherwise stay where the row used
		/// to be.
		/// </summary>
		public const int WM_VSCROLL = 0x0115;

		/// <summary>
		/// Caught in WndProc so buttons and embedded controls are moved back onto their rows before
		/// each paint.
		/// </summary>
		private const int WM_PAINT = 0x000F;
		/// <summary>
		/// Caught in WndProc to switch the delete image between its hover and normal pictures.
		/// </summary>
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		/// <summary>
		/// Caught in WndProc to put the delete image back to its normal picture once the button is
		/// released.
		/// </summary>
		private const int WM_LBUTTONUP = 0x0202;

		private bool tEnableEdit = true;//默认允许重命名

		/// <summary>
		/// Row height in pixels. It sizes the image lists, answers the measure message and is the
		/// base height of every painted row; the selected row adds AddHeight on top.
		/// </summary>
		private int m_nItemHeight = 40;	// item height
		/// <summary>
		/// OnDrawItem may shrink PicWidth and PicHeight to fit the cell, and the smaller value is
		/// kept for all later paints.
		/// </summary>
		private int PicWidth = 40;//图片宽度
		private int PicHeight = 40;//图片高度
		/// <summary>
		/// In Details view this is an offset inside the picture column's subitem; in other views it
		/// is an offset inside the item bounds.
		/// </summary>
		private Point PicStartPos = new Point(1,1);//图片的起始位置
		private Point TitleStringPos = new Point(1,1);//标题的位置
		/// <summary>
		/// The detail, file size and score text start TitleStringHeight + StringDistance below the
		/// title. With the defaults (Y 1, 12, 1) and a 40 px row the detail box starts 14 px down
		/// and is 27 px tall.
		/// </summary>
		private int TitleStringHeight = 12;//标题的高度
		private int StringDistance =1;//字符串之间的距离
		protected System.Drawing.Image tImagePicture = null;//item的图片

		private bool tDrawOwnerImageList = false;//是否绘制自定义图片列表
		/// <summary>
		/// Three slots filled by the caller after DrawOwnerImageList is set; slot 0 is drawn for
		/// TimerShow, slot 1 for MessageShow and slot 2 for RingShow.
		/// </summary>
		public Bitmap[] OwenrImageList = null;//装自定义图片列表

		private string BackgroudPicturePath = "";//背景的路径
		private string BackgroudofOnMovePicturePath = "";//鼠标滑动的时候背景路径
		/// <summary>
		/// CkStartPos offsets the 13x13 box from getCkBounds; BtStartPos offsets both the buttons
		/// and the embedded controls.
		/// </summary>
		private Point CkStartPos = new Point(3,3);//选择框的开始位置
		private Point BtStartPos = new Point(5,5);//按钮的开始位置
		private Point TextStartPos = new Point(1,1);//文本的起始位置

		private bool RemoveBtnClicked = false;
		private bool ErrorBtnClicked = false;

		/// <summary>
		/// Which subitem each part is drawn in. Each draw step is skipped when its index is not
		/// below Columns.Count, and the title and detail boxes span the title and detail columns
		/// together.
		/// </summary>
		private int PicColumnIndex = 1;//图片的列索引
		private int TitleColumnIndex = 2;//标题的列索引
		private int DeprtDetailColumnIndex = 3;//详细信息的列索引
		private int FilesizeColumnIndex = 4;//文件大小的列索引
		private int ScoreColumnIndex = 5;//分数的列索引
		private int BtAtColumnIndex = 6;//按钮所在的列

		/// <summary>
		/// Text colour for the selected row in single-select and for checked rows in multi-select.
		/// </summary>
		private Color SelectedItemForeColor = Color.White;//当选中一个item时的背景字体颜色 set
		private bool DrawSelectedLine = false;//当鼠标滑动的时候是否画选中的线 set
        /// <summary>
        /// Set true when a click opens the rename box and false after an ordinary click on a row.
        /// </summary>
        public bool TextEdited = false;

		/// <summary>
		/// When true, a click in single-select mode hides every embedded control.
		/// </summary>
		private bool tControlsVisbleFalseSet = true;//默认滑出当前视图时隐藏对应行的控件get set

		/// <summary>
		/// OnSizeChanged and OnCreateControl stretch this column to fill the width, never making it
		/// narrower than MinWidthchanged.
		/// </summary>
		private int ChangeWidthColumnIndex = 3;//整变宽度的列
		private int MinWidthchanged = 20;//变化的最小宽度
		/// <summary>
		/// In multi-select mode selected rows get the gradient fill only while this is true.
		/// </summary>
		private bool tConvertSet = false;

		/// <summary>
		/// Height given to each button by getBtBounds; the width comes from the cell.
		/// </summary>
		private int ButtonHeight = 23;
		/// <summary>
		/// Extra height of the selected row in Details view, and the distance every later row's
		/// content is pushed down.
		/// </summary>
		private int AddHeight = 10;
		/// <summary>
		/// True fills the selected and hovered rows with colours; false paints BackgroudPicture or
		/// BackgroudofOnMovePicture instead.
		/// </summary>
		private bool BackgroundColorPaint = true;//是否画背景颜色
		/// <summary>
		/// StartColor and EndColor form a top-to-bottom gradient. StartColor less 20 per channel is
		/// also the line colour, e.g. the default (139,196,89) gives (119,176,69).
		/// </summary>
		private Color StartColor = Color.FromArgb(139,196,89);//背景的颜色List
		private Color EndColor = Color.FromArgb(92,149,42);//背景的颜色List
		private Color MoveinColor = Color.FromArgb(248,244,209);//背景的颜色List

		/// <summary>
		/// When true a line is drawn along the bottom edge of every row in Details view.
		/// </summary>
		private bool DrawGridline = false;//是否绘制下表线

		/// <summary>
		/// Used only for the title; the constructor sets it to the control's font, and all other
		/// text uses this.Font.
		/// </summary>
		private System.Drawing.Font TitleStringFont;
		/// <summary>
		/// Column whose subitem getCkBounds measures from.
		/// </summary>
		private int CkAtColumnIndex = 0;	

		#endregion

		/// <summary>
		/// Holds boxed EmbeddedControl structs. To change a field, read the entry out, change it
		/// and store it back at the same index, as RemoveItem does with Row.
		/// </summary>
		private System.Collections.ArrayList _embeddedControls = new System.Collections.ArrayList();

		/// <summary>
		/// Rename overlay hosted as a child of the list, so its Bounds are in list coordinates. Its
		/// Tag holds the index of the row being edited.
		/// </summary>
		public System.Windows.Forms.TextBox EditText = new System.Windows.Forms.TextBox();
		//一些变量
		public int selectedItemIndex = -1;
		private ListViewItem preItem = null;

		/// <summary>
		/// Pairs a hosted control with its cell. Row is renumbered when rows are removed; Item
		/// keeps the item it was added for.
		/// </summary>
		private struct EmbeddedControl
		{
			public Control Control;
			public int Column;
			public int Row;
			public DockStyle Dock;
			public ListViewItem Item;
		}

		/// <summary>
		/// Field layout read from the measure message's LParam; only itemHeight is changed before
		/// it is written back.
		/// </summary>
		struct MEASUREITEMSTRUCT 
		{
			public int CtlType;
			public int CtlID;
			public int itemID;
			public int itemWidth;
			public int itemHeight;
			public IntPtr itemData;
		}

		//保存一个item的信息
		public struct RowTag
		{
			/// <summary>
			/// Rows carry a RowTag in Tag. Casting it out gives a copy, so any change has to be put
			/// back into Tag. ColumnIndex and pt give the subitem and offset where the status icons
			/// start.
			/// </summary>
			public int ColumnIndex;//列的索引
			public Point pt;//开始的位置
			/// <summary>
			/// Horizontal gap in pixels between the status icons.
			/// </summary>
			public int Distance;//距离
			public bool RingShow;//是否显示转圈
			public bool TimerShow;//是否显示闹钟
			public bool MessageShow;//是否显示短信
			/// <summary>
			/// Checkbox decides whether the row gets a check image and can be toggled by a click.
			/// CheckBoxState also allows renaming and gives the checked highlight.
			/// </summary>
			public bool Checkbox;//是否可以选择  释放ckbox
			public bool CheckBoxState;//选择状态
		}

		//回调函数
		public delegate void TextBoxLostFocusHandle();
		public delegate void ControlClickHandle(object sender, object e);
		public delegate void RemoveItemHandle(object sender, object e);
		public delegate void RetryItemHandle(string tag);
		public delegate void CkClickHandle(object sender, object e);
		public delegate void MouseMoveHandle();
		public delegate void MouseClickHandle();
		public delegate void BtClick(object sender, EventArgs e);
		//回调函数发生
		[Category("Behavior"),Description("Is raised, when the client size changed.")]
		public event EventHandler ResetPos;
		public event RemoveItemHandle RemoveItemEvent;
		public event RetryItemHandle RetryItemEvent;
		public event ControlClickHandle controlClickHandle;
		public event CkClickHandle CkClickEvent;
		/// <summary>
		/// Raised when the hovered row changes or the pointer leaves all rows.
		/// </summary>
		public event MouseMoveHandle MouseMoveEvent;
		/// <summary>
		/// Raised only after a click has toggled a row's check state.
		/// </summary>
		public event MouseClickHandle MouseClickEvent;
		/// <summary>
		/// Raised with the clicked ListViewItem as sender when the delete image on the selected row
		/// is pressed.
		/// </summary>
		public event System.EventHandler DeleteEvent;
		/// <summary>
		/// Raised after the rename box loses focus while editing is enabled, unless the new name
		/// was rejected.
		/// </summary>
		public event TextBoxLostFocusHandle TextBoxLostFocusHandleEvent;//失去焦点时候调用的

		public bool ControlsVisbleFalseSet
		{
			get
			{
				return tControlsVisbleFalseSet;
			}
			set
			{
				tControlsVisbleFalseSet = value;
			}
		}
		public System.Drawing.Image ImagePicture
		{
			get
			{
				return tImagePicture;
			}
			set
			{
				tImagePicture = value;
			}
		}
		/// <summary>
		/// Each set to true replaces OwenrImageList with a new array of three null slots, so fill
		/// the slots after setting this.
		/// </summary>
		public bool DrawOwnerImageList
		{
			get
			{
				return tDrawOwnerImageList;
			}
			set
			{
				tDrawOwnerImageList = value;
				if(value==true)
				{
					//创建图片列表
					OwenrImageList = new Bitmap[3];
				}
			}
		}//是否自己绘制回调电话监听列表
		/// <summary>
		/// Only matters in multi-select mode, where it lets selected rows be painted with the
		/// gradient.
		/// </summary>
		public bool ConvertSet
		{
			get
			{
				return tConvertSet;
			}
			set
			{
				tConvertSet = value;
			}
		}
		protected System.Drawing.Image tCheckedImage;
		[Category("Skin"),Description("CheckedImage"),DefaultValue(false)]
		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Image CheckedImage
		{ 
			get 
			{
				return tCheckedImage;
			}
			set
			{ 
				tCheckedImage = value;
			}
		}
		protected System.Drawing.Image tUnCheckedImage;
		[Category("Skin"),Description("UnCheckedImage"),DefaultValue(false)]
		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Image UnCheckedImage
		{ 
			get 
			{
				return tUnCheckedImage;
			}
			set
			{ 
				tUnCheckedImage = value;
			}
		}
		/// <summary>
		/// Static, so one value is shared by every instance. It enables check images, checked-row
		/// highlighting and renaming of checked rows.
		/// </summary>
		public static bool tDrawOwnerCheckedImage = false;
		protected System.Drawing.Image tDeleteImageNormal;
		[Category("Skin"),Description("DeleteImageNormal"),DefaultValue(false)]
		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Image DeleteImageNormal
		{ 
			get 
			{
				return tDeleteImageNormal;
			}
			set
			{ 
				tDeleteImageNormal = value;
			}
		}
		protected System.Drawing.Image tDeleteImageOver;
		[Category("Skin"),Description("DeleteImageOver"),DefaultValue(false)]
		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Image DeleteImageOver
		{ 
			get 
			{
				return tDeleteImageOver;
			}
			set
			{ 
				tDeleteImageOver = value;
			}
		}
		protected System.Drawing.Image tDeleteImageDown;
		[Category("Skin"),Description("DeleteImageDown"),DefaultValue(false)]
		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Image DeleteImageDown
		{ 
			get 
			{
				return tDeleteImageDown;
			}
			set
			{ 
				tDeleteImageDown = value;
			}
		}
		/// <summary>
		/// The picture actually drawn on the selected row; the mouse handlers switch it between the
		/// normal, over and down pictures. It starts null, so nothing is drawn until a mouse move
		/// or press over a row sets it.
		/// </summary>
		protected System.Drawing.Image tDeleteImage;
		public bool ShowDeleteImage = false;
		/// <summary>
		/// Slot i belongs to row i. On each WM_PAINT button i is moved to getBtBounds(i).
		/// </summary>
		public System.Collections.ArrayList Buttons = new System.Collections.ArrayList();
		/// <summary>
		/// Index of the hovered row: -2 before any movement, -1 once the pointer is off all rows.
		/// Button and control clicks set it too.
		/// </summary>
		public int mouseMovein = -2;
		/// <summary>
		/// Get or Set whether the show to be edited.
		/// </summary>
		public bool EnableEdit
		{
			get { return tEnableEdit;}
			set
			{
				tEnableEdit = value;
			}
		}

		/// <summary>
		/// Used only to send LVM_GETCOLUMNORDERARRAY.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="SendMessage")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wPar, IntPtr lPar);

		//the constractor
		public ListViewPr()
		{
			// Sends item painting to OnDrawItem.
			this.OwnerDraw = true;
			this.DoubleBuffered = true;//DoubleBuffered

			// A single line of text, cut with an ellipsis at a word boundary; every DrawString in
			// OnDrawItem uses it.
			_stringFormat = new StringFormat();
			_stringFormat.Alignment = StringAlignment.Near;
			_stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			_stringFormat.Trimming = StringTrimming.EllipsisWord;
			// One list of square m_nItemHeight images serves as both Large and Small image list.
			// In Details view the small image height sets the row height.
			ImageList image = new ImageList();
			ImageList smallimg = new ImageList();
			image.ImageSize = new Size(m_nItemHeight, m_nItemHeight);
			image.ColorDepth = ColorDepth.Depth32Bit;
			image.TransparentColor = Color.Transparent;
			this.LargeImageList = image;
			this.SmallImageList = image;
			this.TitleStringFont = this.Font;

			// Starts hidden and is shown only by OnMouseClick.
			EditText.Visible =false;
			EditText.MaxLength =100;
			EditText.Leave +=new System.EventHandler(EditText_Leave);
			EditText.LostFocus +=new System.EventHandler(EditText_LostFocus);
			EditText.AcceptsReturn =true;
			EditText.KeyDown +=new System.Windows.Forms.KeyEventHandler(EditText_KeyDown);
			this.Controls.Add(EditText);
			// Double buffering and redraw on resize keep the heavy custom painting from
			// flickering.
			SetStyle(ControlStyles.ResizeRedraw | 
				ControlStyles.Selectable | 
				ControlStyles.DoubleBuffer | 
				ControlStyles.OptimizedDoubleBuffer, 
				true);
		}

		/// <summary>
		/// Commits a rename when Return is pressed in the overlay.
		/// </summary>
		private void EditText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Runs the ListView base key handling, so the list's own KeyDown subscribers also see
			// keys typed in the box.
			base.OnKeyDown (e);

			if(e.KeyCode==Keys.Return&&tEnableEdit&&EditText.Visible)//列表有焦点时候
			{
				// The box is hidden before the check, so a rejected name leaves it closed with the
				// old title kept.
				this.EditText.Visible =false;
				if(EditText.Text.Contains("\\")||
					EditText.Text.Contains("/")||
					EditText.Text.Contains(":")||
					EditText.Text.Contains("*")||
					EditText.Text.Contains("?")||
					EditText.Text.Contains("\"")||
					EditText.Text.Contains("<")||
					EditText.Text.Contains(">")||
					EditText.Text.Contains("|"))
				{
					// Lists the characters that Windows file names may not contain; the title
					// keeps its old text.
					MessageBox.Show("文件名不能包含下列任何字符:\n             \\ / : * ? \" < > |","重命名");
				}
				else
				{
					// Empty text leaves the title as it was. Tag holds the row index stored by
					// OnMouseClick.
					if(EditText.Text!="")
					{
						this.Items[int.Parse(this.EditText.Tag.ToString())].SubItems[this.TitleColumnIndex].Text=EditText.Text;
					}
				}
			}
		}//编辑回车事件

		/// <summary>
		/// Commits a rename when focus moves away, using the same character check as the Return
		/// key.
		/// </summary>
		private void EditText_LostFocus(object sender, System.EventArgs e)
		{
			if(this.tEnableEdit==true)
			{
				if(EditText.Visible)
				{
					this.EditText.Visible =false;
					//判断更改的名字是否符合条件 更改
					if(EditText.Text.Contains("\\")||
						EditText.Text.Contains("/")||
						EditText.Text.Contains(":")||
						EditText.Text.Contains("*")||
						EditText.Text.Contains("?")||
						EditText.Text.Contains("\"")||
						EditText.Text.Contains("<")||
						EditText.Text.Contains(">")||
						EditText.Text.Contains("|"))
					{
						MessageBox.Show("文件名不能包含下列任何字符:\n             \\ / : * ? \" < > |","重命名");
						// The early return also skips TextBoxLostFocusHandleEvent.
						return;
					}
					else
					{
						if(EditText.Text!="")
						{
							this.Items[int.Parse(this.EditText.Tag.ToString())].SubItems[this.TitleColumnIndex].Text=EditText.Text;
						}
					}
				}
				if(TextBoxLostFocusHandleEvent!=null)
					TextBoxLostFocusHandleEvent();
			}
		}//失去焦点事件

		/// <summary>
		/// The overlay does not scroll with the rows, so a wheel turn closes it without saving.
		/// </summary>
		protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseWheel (e);
			if(this.tEnableEdit==true)
				EditText.Visible =false;
		}//滚轮事件

		private void EditText_Leave(object sender, System.EventArgs e)
		{
		}//编辑事件

		/// <summary>
		/// Picks the clicked row, corrects for the taller selected row, then either opens the
		/// rename box or selects the row and toggles its check state.
		/// </summary>
		protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
		{
			Point mouseLoc;
			ListViewItem item;
			System.Windows.Forms.ListViewItem.ListViewSubItem subItem;
			mouseLoc = e.Location;
			item = this.GetItemAt(mouseLoc.X, mouseLoc.Y);

			if(item != null) //if we were on an item
			{
				// Corrects for the shift. With 40 px rows, AddHeight 10 and row 1 selected, a
				// click at Y 85 first hits row 2, then re-tests at Y 75 and gets row 1, which is
				// painted there.
				if (this.SelectedIndices.Count >0&&item.Index>selectedItemIndex)
				{
					item=this.GetItemAt(mouseLoc.X,mouseLoc.Y-this.AddHeight);
					if(item==null)
						return;
				}
				selectedItemIndex = item.Index;
				// In multi-select the base control handles selection, so this only forces it in
				// single-select.
				if(MultiSelect==false)
				{
					item.Selected =true;
				}

				// Renaming needs editing enabled, a click on the title or detail cell, the shared
				// check-image flag and a checked row.
				if(tEnableEdit==true)//判断是否允许更改名字 可行
				{
					subItem=item.GetSubItemAt(mouseLoc.X, mouseLoc.Y); //gets us the item that was clicked
					if(subItem==item.SubItems[this.DeprtDetailColumnIndex]||subItem==item.SubItems[this.TitleColumnIndex])
					{
						if(item.Tag!=null)//item添加了tag的话
						{
							if(tDrawOwnerCheckedImage==true&&
								((ListViewPr.RowTag)(item.Tag)).CheckBoxState==true)//ckbox选中的时候
							{
								if(subItem!=null)
								{
									// The box covers the title and detail columns together, 2 px
									// down from the title cell's top.
									EditText.Bounds = new Rectangle(item.SubItems[TitleColumnIndex].Bounds.X,item.SubItems[TitleColumnIndex].Bounds.Y +2,
										item.SubItems[TitleColumnIndex].Bounds.Width+item.SubItems[DeprtDetailColumnIndex].Bounds.Width, item.Bounds.Height);
									EditText.Name = "t1";
									EditText.Text =item.SubItems[TitleColumnIndex].Text;
									EditText.Visible =true;
									// The row index is read back by the commit handlers and by
									// OnDrawItem to keep the box on its row.
									EditText.Tag =item.Index;
									EditText.Show();
									EditText.Focus();
									TextEdited =true;
									// Returns early so the refresh and the check toggle do not run
									// while editing.
									return;
								}
							}
						}
					}
				}
				// Hides all embedded controls after a single-select click.
				if (!MultiSelect && this.tControlsVisbleFalseSet)
				{
					this.SetControlsVisible(false);

				}
				// Refresh repaints every row, since the AddHeight shift moves all rows after the
				// selection.
				this.Refresh();

				if(MouseClickEvent!= null)
				{
					// The toggle only happens when someone subscribes to MouseClickEvent, the
					// row's Checkbox is set and exactly one row is selected.
					if(((ListViewPr.RowTag)(item.Tag)).Checkbox == true && this.SelectedIndices.Count == 1)
					{
						// RowTag is a struct: copy it, flip the state and store it back in Tag, or
						// the change is lost.
						ListViewPr.RowTag  aRowTag = (ListViewPr.RowTag)(item.Tag);
						aRowTag.CheckBoxState = !aRowTag.CheckBoxState;
						item.Tag = aRowTag;
						this.Refresh();
						MouseClickEvent();
					}
				}
				TextEdited =false;
			}//if (item != null)
		}//单击事件

		//设置item的大小
		public void SetItemSize(int x,int y)
		{
			// TileSize applies only in Tile view; the Details row height comes from SetItemHeight.
			this.TileSize = new Size(x,y);
		}//设置item大小
		//获得列宽
		protected int[] GetColumnOrder()
		{
				// allocate memory and get the array from the list view
			IntPtr array_ptr = 
				Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int))*this.Columns.Count);
			// Gets the display order of the columns: entry k is the column index shown at position
			// k. Allocates Count ints of unmanaged memory, and a zero reply means failure, in
			// which case the memory is freed and null returned.
			IntPtr resRef = SendMessage(this.Handle, LVM_GETCOLUMNORDERARRAY, new IntPtr(this.Columns.Count), array_ptr);
			if(resRef.ToInt32()==0) // some failure occurred
			{
				Marshal.FreeHGlobal(array_ptr);
				return null;
			}
			// copy the data back and free up the memory
			int [] iArray = new int[this.Columns.Count];
			// Copies the order out before the buffer is freed on the next line.
			Marshal.Copy(array_ptr, iArray, 0, this.Columns.Count);
			Marshal.FreeHGlobal(array_ptr);
			return iArray;
		}//GetColumnOrder

		// Returns the Bounds of the SubItem.
		protected System.Drawing.Rectangle GetSubItemBounds(ListViewItem Item, int SubItem)
		{
			// Adds up column widths in display order until the wanted column is found. Example:
			// order [0,2,1] with widths 50, 70 and 30 gives subitem 1 an X of left + 120 and a
			// width of 30.
			Rectangle subItemRect = Rectangle.Empty;

			if(Item == null)
				throw new ArgumentNullException("Item");

			// A null order, meaning the message failed, returns Rectangle.Empty.
			int[] order = GetColumnOrder();
			if(order == null) // No Columns
				return subItemRect;

			// SubItem is checked against the column count before the loop.
			if(SubItem >= order.Length)
				throw new IndexOutOfRangeException("SubItem " + SubItem + " out of range");

			// Retrieve the bounds of the entire ListViewItem (all subitems)
			Rectangle lviBounds = Item.GetBounds(ItemBoundsPortion.Entire);
			int subItemX = lviBounds.Left;

			// Calculate the bounds of the SubItem
			ColumnHeader colHeader;
			int i;
			// Uses the item's Entire bounds so the sum starts from the row's left edge, scroll
			// position included.
			for(i = 0; i < order.Length; i++)
			{
				colHeader = Columns[order[i]];
				if (colHeader.Index == SubItem)
					break;
				subItemX += colHeader.Width;
			}

			subItemRect = new Rectangle(subItemX, lviBounds.Top,
				this.Columns[order[i]].Width, lviBounds.Height);

			return subItemRect;
		}//获得指定子item的位置

		/// <summary>
		/// Adds a control that will be displayed for a specific item
		/// </summary>
		/// <param name="c">the control that will be embedded</param>
		/// <param name="col">the column of the item</param>
		/// <param name="row">the row of the item</param>
		public void AddEmbeddedControl(Control c, int col, int row)
		{
			// Adds the control filling its cell.
			AddEmbeddedControl(c,col,row, DockStyle.Fill);
		}
		/// <summary>
		/// Adds an embedded control and specifies how the control is docked in its parent.
		/// </summary>
		/// <param name="c">the control that will be embedded</param>
		/// <param name="col">the column of the item</param>
		/// <param name="row">the row of the item</param>
		/// <param name="dock">the dock style specifies how the control is docked</param>
		public void AddEmbeddedControl(Control c, int col, int row, DockStyle dock)
		{
			// A null control throws ArgumentNullException.
			if(c == null) 
				throw new System.ArgumentNullException();
			// col must be below Columns.Count and row below Items.Count, or
			// ArgumentOutOfRangeException is thrown.
			if(col >= this.Columns.Count  ||  row >= this.Items.Count)
				throw new System.ArgumentOutOfRangeException();
			
			EmbeddedControl em;

			em.Control = c;
			em.Column = col;
			em.Row = row;
			em.Dock = dock;
			// Keeps the item itself so GetEmbeddedControl(ListViewItem) can find the control after
			// renumbering.
			em.Item = this.Items[row];
			this._embeddedControls.Add(em);

			// we don't want the control displayed all the time we are in list view mode
			c.Visible = false;

			// Clicking the control selects its row through _embeddedControl_Click.
			c.Click +=new EventHandler(_embeddedControl_Click);

			// controlClickHandle is raised once when the control is added, with the control as its
			// second argument.
			if(controlClickHandle!=null)
				controlClickHandle(this,c);

			// Added as a child here; WndProc gives it its bounds on the next WM_PAINT.
			this.Controls.Add(c);
		}

		/// <summary>
		/// The button takes slot Buttons.Count and so belongs to that row; add buttons in row
		/// order.
		/// </summary>
		public void addButtons(System.Windows.Forms.Button c)
		{
			if(c == null) 
				throw new System.ArgumentNullException();

			Buttons.Add(c);
			this.Controls.Add(c);
			c.Click +=new EventHandler(this.c_Click);
		}//增加按钮

		/// <summary>
		/// Removes all rows, images, buttons and embedded controls together, so the index-based
		/// lists stay in step.
		/// </summary>
		public void ItemClear()
		{
			this.LargeImageList.Images.Clear();
			this.Items.Clear();
			Buttons.Clear();
			this._embeddedControls.Clear();
			// Controls.Clear also removes the rename box, so it is added back.
			this.Controls.Clear();
			this.Controls.Add(EditText);
		}//清空items
		
		/// <summary>
		/// This overload attaches no Click handler. It sets the column used for all buttons, and an
		/// out-of-range column falls back to 6.
		/// </summary>
		public void addButtons(System.Windows.Forms.Button c,int columnIndex)
		{
			if(c == null) 
				throw new System.ArgumentNullException();

			Buttons.Add(c);
			this.Controls.Add(c);
			if(columnIndex<0||columnIndex>=Columns.Count)
				columnIndex =6;
			this.SetBtAtColumnIndex(columnIndex);
		}//增加按钮

		//回调函数 增加的按钮
		private void c_Click(object sender, EventArgs e)
		{
			// The button's slot number is also its row, so that row is selected and marked as
			// hovered.
			for (int q=0;q<Buttons.Count;q++)
			{
				if(Buttons[q]==sender)
				{
					// Clearing first leaves only the button's row selected.
					this.SelectedItems.Clear();
					this.Items[q].Selected=true;
					this.mouseMovein =q;
					//判断q-1 q+1
					if((q-1)>=0)
						this.RedrawItems(q-1,q-1,false);
					// Repaints the rows on either side, whose shift or hover colour changes with
					// the new selection.
					if((q+1)<this.Items.Count)
						this.RedrawItems(q+1,q+1,false);
				}
			}
		}//处理按钮点击事件

		//增加选择框
		public void addCheckboxs(System.Windows.Forms.CheckBox c)
		{
		}//增加选择框

		public void checkbox_Click(object sender, EventArgs e)
		{
		}//增加的选择框点击事件

		public void addCheckboxs(System.Windows.Forms.CheckBox c,int columnIndex)
		{
		}//增加按钮

		//全部设置成选中/没选中
		public void checkedAllCheckBoxs(bool check)
		{
			// Sets every row's check state. Each RowTag is copied, changed and stored back into
			// Tag.
			foreach (ListViewItem lvi in this.Items)
			{
				ListViewPr.RowTag aRowTag = (ListViewPr.RowTag)lvi.Tag;
				aRowTag.CheckBoxState = check;
				lvi.Tag = aRowTag;
			}
			// Repaints once after every row has been updated.
			this.Refresh();
		}//全部选中与否 

		/// <summary>
		/// Removes the embedded controls that is associated with the specified control
		/// </summary>
		/// <param name="c">the control</param>
		public void RemoveEmbeddedControl(Control c)
		{
			// Removes the first entry holding the control and throws if none does.
			if(c == null) 
				throw new System.ArgumentNullException();
			for(int i = 0; i < this._embeddedControls.Count; i++)
			{
				EmbeddedControl em = (EmbeddedControl)this._embeddedControls[i];
				if(em.Control == c)
				{
					// Detaching with a new delegate works because delegates compare by target and
					// method.
					c.Click -= new EventHandler(_embeddedControl_Click);
					this.Controls.Remove(c);
					// ArrayList.Remove matches a boxed struct by the value of its fields.
					this._embeddedControls.Remove(em);
					return;
				}
			}
			// Reached only when no entry holds the control.
			throw new System.Exception("Control not found!");
		}//移除控件

		/// <summary>
		/// Removes an item at the specified row
		/// </summary>
		/// <param name="row">the row of the item</param>
		public void RemoveItem(int row)
		{
			// An out-of-range row is ignored without raising an error.
			if(row < 0 || row >= this.Items.Count) 
				return;
			//将旧的删除
			for(int j = 0; j < 2; j ++)
			{
				// Each pass detaches every control found for the row; the index steps back
				// because the list shrinks under it.
				for(int i = 0; i < this._embeddedControls.Count; i++)
				{
					// Entries for the row are removed here; entries for later rows are renumbered
					// in the next loop.
					EmbeddedControl em = (EmbeddedControl)this._embeddedControls[i];
					if(em.Row == row)
					{
						em.Control.Click -= new EventHandler(_embeddedControl_Click);
						this.Controls.Remove(em.Control);
						this._embeddedControls.Remove(em);
						i--;
					}
				}
			}

			//修改其他的embeded
			for(int i = 0; i < this._embeddedControls.Count; i++)
			{
				// Later rows move up by one, e.g. removing row 2 changes a control at row 5 to row
				// 4.
				EmbeddedControl em = (EmbeddedControl)this._embeddedControls[i];
				if(em.Row > row )
				{
					em.Row = em.Row -1;
					this._embeddedControls[i] = em;
				}
			}
			// As in RemoveItemByIndex, the row's button and picture go too, so later rows keep theirs.
			if(this.Buttons.Count>row&&Buttons[row]!=null)
			{
				this.Controls.Remove((System.Windows.Forms.Button)Buttons[row]);
				Buttons.RemoveAt(row);
			}
			// Removing the image keeps image index i in step with row i, which OnDrawItem relies
			// on.
			if(this.LargeImageList.Images.Count>row)
				this.LargeImageList.Images.RemoveAt(row);
			// The item goes last, after its controls, button and image, so the row index still
			// points at it until then.
			this.Items.RemoveAt(row);
		}//移除item

		/// <summary>
		/// Gets the control that is displayed at the specified row and column and is in the specified dock
		/// </summary>
		/// <param name="col">the column</param>
		/// <param name="row">the row</param>
		/// <param name="dock">the dock style</param>
		public Control GetEmbeddedControl(int col, int row, DockStyle dock)
		{
			// Returns the first match in the order the controls were added, or null.
			foreach(EmbeddedControl em in this._embeddedControls)
			{
				if(em.Row == row && em.Column == col && em.Dock == dock)
					return em.Control;
			}
			return null;
		}
		/// <summary>
		/// Gets the control that is embedded for the specified item
		/// </summary>
		public Control GetEmbeddedControl(ListViewItem lve)
		{
			// Compares the stored item reference, which removals do not change.
			foreach(EmbeddedControl em in this._embeddedControls)
			{
				if(em.Item == lve)
					return em.Control;
			}
			return null;
		}
		public Control GetEmbeddedControl(int row)
		{
			// Returns the first control of the row in any column.
			foreach(EmbeddedControl em in this._embeddedControls)
			{
				if(em.Row == row)
					return em.Control;
			}
			return null;
		}
		/// <summary>
		/// Gets the row of the specified embedded control
		/// </summary>
		public int GetRowByControl(Control c)
		{
			// Returns -1 when the control is not embedded.
			if(c == null) 
				throw new System.ArgumentNullException();
			foreach(EmbeddedControl em in this._embeddedControls)
			{
				if(em.Control == c)
					return em.Row;
			}
			return -1;
		}
		//设置列表高度
		public void SetItemHeight(int nHeight)
		{
			// Replaces both image lists with a new empty one of the new size, so any images added
			// before are dropped; call this before adding pictures.
			m_nItemHeight = nHeight;
			ImageList image = new ImageList();
			image.ImageSize = new Size(this.m_nItemHeight, m_nItemHeight);
			image.ColorDepth = ColorDepth.Depth32Bit;
			image.TransparentColor = Color.Transparent;
			this.LargeImageList = image;
			this.SmallImageList = image;
		}//设置列表行高
		public void SetButtonHeight(int buttonHeight)
		{
			 // Affects only buttons placed after the next WM_PAINT.
			 this.ButtonHeight = buttonHeight;
		}//设置按钮高度
		/// <summary>
		/// The path is kept only when the file exists; otherwise the old path stays.
		/// </summary>
		public void SetBackgroundPicture(string PicturePath)
		{
			//判断文件是否存在
			if(System.IO.File.Exists(PicturePath))
			{
				this.BackgroudPicturePath = PicturePath;
			}
		}//设置背景的图片的地址
		/// <summary>
		/// Picture drawn behind the selected row and its embedded control when BackgroundColorPaint
		/// is false.
		/// </summary>
		public void SetBackgroundPicture(System.Drawing.Image Picture)
		{
			this.BackgroudPicture = Picture;
		}//设置背景的图片
		//设置背景的图片
		public void SetBackgroudofOnMovePicturePath(string PicturePath)
		{
			if(System.IO.File.Exists(PicturePath))
			{
				this.BackgroudofOnMovePicturePath = PicturePath;
			}
		}//设置背景的图片
		/// <summary>
		/// Picture drawn behind the hovered row when BackgroundColorPaint is false.
		/// </summary>
		public void SetBackgroudofOnMovePicture(System.Drawing.Image Picture)
		{
			this.BackgroudofOnMovePicture = Picture;
		}//设置背景的图片
		public void SetPicWidth(int picWidth)
		{
			// OnDrawItem may later reduce this to fit the picture cell.
			this.PicWidth = picWidth;
		}//设置item的图片宽度
		public void SetPicRow(int row,int item,System.Drawing.Point pt)
		{
		}
		public void SetPicHeight(int picHeight)
		{
			this.PicHeight = picHeight;
		}//设置item的图片高度
		public void SetAddHeight(int addHeight)
		{
			// Changes both the selected row's extra height and the shift of every later row.
			this.AddHeight = addHeight;
		}//设置选中item增加的高度
		/// <summary>
		/// Used on the next size change; with the default indices the detail column is the one
		/// stretched.
		/// </summary>
		public void SetChangeWidthColumnIndex(int changeWidthColumnIndex,int minWidthchanged)
		{
			this.ChangeWidthColumnIndex = changeWidthColumnIndex;
			this.MinWidthchanged = minWidthchanged;
		}//设置变宽度的列和最小宽度
		public void SetPicStartPos(System.Drawing.Point picStartPos)
		{
			this.PicStartPos = picStartPos;
		}//设置图片的位置
		public void SetStringDistance(int stringDistance)
		{
			this.StringDistance =stringDistance;
		}
		public void SetCkStartPos(System.Drawing.Point ckStartPos)
		{
			this.CkStartPos = ckStartPos;
		}//设置选择框的位置
		public void SetBtStartPos(System.Drawing.Point btStartPos)
		{
			this.BtStartPos = btStartPos;
		}//设置按钮的位置
		public void SetTitleStringPos(System.Drawing.Point titleStringPos)
		{
			this.TitleStringPos = titleStringPos;
		}//设置标题的位置
		public void SetTextStartPos(System.Drawing.Point textStartPos)
		{
			this.TextStartPos = textStartPos;
		}//设置文本的位置
		public void SetSelectedItemForeColor(System.Drawing.Color selectedItemForeColor)
		{
			this.SelectedItemForeColor = selectedItemForeColor;
		}//选中item的时候item里字体的颜色
		public void SetDrawSelectedLine(bool ifDraw)
		{
			this.DrawSelectedLine = ifDraw;
		}//是否画选中的线
		public void SetDrawGridline(bool ifDraw)
		{
			this.DrawGridline = ifDraw;
		}//是否画下划线
		public void SetBackgroundColors(System.Drawing.Color startColor,System.Drawing.Color endColor,System.Drawing.Color moveinColor)
		{
			this.StartColor = startColor;
			this.EndColor = endColor;
			this.MoveinColor =moveinColor;
		}//设置背景的颜色
		/// <summary>
		/// Used by getCkBounds.
		/// </summary>
		public void SetCkAtColumnIndex(int ckAtColumnIndex)
		{
			this.CkAtColumnIndex = ckAtColumnIndex;
		}//设置选择框所在的列

		public void SetBtAtColumnIndex(int btAtColumnIndex)
		{
			// One column is shared by all buttons.
			this.BtAtColumnIndex = btAtColumnIndex;
		}//设置按钮所在的列
		public void SetPicColumnIndex(int picColumnIndex)
		{
			this.PicColumnIndex = picColumnIndex;
		}//设置图片当前的是哪一个item
		public void SetDeprtDetailColumnIndex(int deprtDetailColumnIndex)
		{
			this.DeprtDetailColumnIndex = deprtDetailColumnIndex;
		}//设置文件名当前的是哪一个item
		public void SetFilesizeColumnIndex(int filesizeColumnIndex)
		{
			this.FilesizeColumnIndex = filesizeColumnIndex;
		}//设置文件大小当前的是哪一个item
		public void SetScoreColumnIndex(int scoreColumnIndex)
		{
			this.ScoreColumnIndex = scoreColumnIndex;
		}//设置分数当前的是哪一个item
		public void SetTitleColumnIndex(int titleColumnIndex)
		{
			this.TitleColumnIndex = titleColumnIndex;
		}
		//设置视图
		[DefaultValue(System.Windows.Forms.View.LargeIcon)]
		public new System.Windows.Forms.View View
		{
			// Embedded controls are shown only in Details view and hidden in every other view.
			set
			{
				foreach(EmbeddedControl em in this._embeddedControls)
				{
					em.Control.Visible = (value == System.Windows.Forms.View.Details);
				}
				base.View = value;
				return;
			}

			get
			{

				return base.View;
			}
		}//获取视图

		//设置embeded的背景颜色
		private void setControlBackgroudColor(int index ,Color color)
		{
			//设置相应item的背景颜色
			foreach(EmbeddedControl em in this._embeddedControls)
			{
				// Gives the row's embedded controls the row's fill colour so they blend into it.
				if(em.Row == index)
				{
					em.Control.BackColor= color;
				}
			}
		}
		/// <summary>
		/// Up and Down move the single selection by one row and keep selectedItemIndex in step.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Keys that reach this while the list is not focused, such as those forwarded from the
			// rename box, are ignored.
			if(!this.Focused) return;//判断焦点
			//判断是否有选中的item
			if(this.SelectedItems.Count<1) return;//没选中返回
			//处理键盘按键事件
			if(!MultiSelect)
			{
				//如果是向上的话
				if(e.KeyCode==Keys.Up)
				{
					//获取indexlistview支持多选，get(0)table的第一个index表示当前选中的item的index
					//所以你选中了任意一个按↑就会改变选中的第一个的index。当然不是所有index了
					if((SelectedIndices[0]-1)>=0)
					{
						// Hides the old row's controls before the selection moves.
						this.SetControlsVisible(SelectedIndices[0],false);
						selectedItemIndex = SelectedIndices[0]-1;
						// In single-select, selecting the new item clears the old one.
						this.Items[this.SelectedIndices[0]-1].Selected =true;
					}
				}
				//如果是向下的话
				else if(e.KeyCode==Keys.Down)
				{
					//获取index
					if((SelectedIndices[0]+1)<this.Items.Count)
					{
						this.SetControlsVisible(SelectedIndices[0],false);
						selectedItemIndex = SelectedIndices[0]+1;
						this.Items[this.SelectedIndices[0]+1].Selected =true;
					}
				}
			}
		}//按键时间方向键把焦点的跳转不用做了

		/// <summary>
		/// Paints a whole row. The background is chosen by state, then the picture, the text lines,
		/// status icons, check image and grid line are drawn, with later rows pushed down by
		/// AddHeight.
		/// </summary>
		protected override void OnDrawItem(System.Windows.Forms.DrawListViewItemEventArgs e)
        {
            // With fewer than three columns it returns before painting anything.
            if (Columns.Count<3)
            {
                return;
            }
			e.DrawDefault=false;
			Rectangle bounds;
			// Views other than Details draw only the background, picture and title inside the item
			// bounds.
			if(View != View.Details)
			{

				Rectangle rect = e.Item.Bounds;
				bounds = new Rectangle(rect.X, e.Item.Bounds.Y, e.Item.Bounds.Width, m_nItemHeight);
				// Selection here follows selectedItemIndex, not the item's Selected flag.
				if(e.ItemIndex == selectedItemIndex)// if(e.Item.Selected)
				{
					LinearGradientBrush b = new LinearGradientBrush(bounds, StartColor, EndColor, LinearGradientMode.Vertical);
					e.Graphics.FillRectangle(b, bounds);
					b.Dispose();
					// The row's embedded control gets StartColor as its back colour and loses any
					// background picture.
					Control getit = GetEmbeddedControl(e.Item.Index);
					if(getit!=null)
					{
						getit.BackgroundImage=null;
						getit.BackgroundImageLayout=ImageLayout.None;
						getit.BackColor =StartColor;
						getit.Refresh();
					}
				}
				else if(this.mouseMovein == e.ItemIndex )
				{
					e.Graphics.FillRectangle(new SolidBrush(MoveinColor), bounds);
				}
				else
				{
					e.Graphics.FillRectangle(new SolidBrush(this.BackColor), bounds);
				}

				// Draws from LargeImageList at the row's own index only when that image exists.
				if (this.PicColumnIndex < this.Columns.Count && e.Item.ImageList.Images.Count > 0 && e.Item.ImageList.Images[0] != null)
				{
					rect = e.Item.Bounds;
					bounds = new Rectangle(
						rect.X + PicStartPos.X,
						e.Item.Bounds.Y+PicStartPos.Y,
						PicWidth,
						PicHeight
						);
					// In this view the picture is not shifted; every branch gives the same
					// rectangle.
					if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
					{
						rect = e.Item.Bounds;
						bounds = new Rectangle(
							rect.X+PicStartPos.X,
							e.Item.Bounds.Y+PicStartPos.Y,
							PicWidth,
							PicHeight
							);
					}
					else if(e.Item.Selected)
					{
						rect = e.Item.Bounds;
						bounds = new Rectangle(
							rect.X+PicStartPos.X,
							e.Item.Bounds.Y+PicStartPos.Y,
							PicWidth,
							PicHeight
							);
					}
					if(this.LargeImageList.Images.Count>e.ItemIndex)
						e.Graphics.DrawImage(this.LargeImageList.Images[e.ItemIndex], bounds);
				}

				// The title box is only TitleStringHeight tall and uses the selected text colour
				// for the selected row.
				if (this.TitleColumnIndex< this.Columns.Count)
				{
					rect = e.Item.Bounds;
					bounds = new Rectangle(
						rect.X+TitleStringPos.X,
						e.Item.Bounds.Y+TitleStringPos.Y,
						e.Item.Bounds.Width-TitleStringPos.X,
						this.TitleStringHeight
						);
					if(e.ItemIndex == selectedItemIndex)
					{
						e.Graphics.DrawString(e.Item.SubItems[TitleColumnIndex].Text, this.TitleStringFont, new SolidBrush(this.SelectedItemForeColor), bounds, _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(e.Item.SubItems[TitleColumnIndex].Text, this.TitleStringFont, new SolidBrush(this.ForeColor), bounds, _stringFormat);
					}
				}
			}
			else
			{
				#region   OnDrawItem...

				//重绘编辑框
				if(tEnableEdit==true)
				{
					// Moves the rename box to its row's cells on each paint, so it follows the row
					// when layout changes.
					if(this.EditText.Visible&&this.EditText.Tag!=null&&int.Parse(this.EditText.Tag.ToString())<this.Items.Count)
					{
						ListViewItem lvi = this.Items[int.Parse(this.EditText.Tag.ToString())];
						if(lvi!=null)
						{
							EditText.Bounds = new Rectangle(lvi.SubItems[TitleColumnIndex].Bounds.X,lvi.SubItems[TitleColumnIndex].Bounds.Y +2,lvi.SubItems[TitleColumnIndex].Bounds.Width+lvi.SubItems[DeprtDetailColumnIndex].Bounds.Width, lvi.Bounds.Height);
						}
					}
				
				}

				//绘制选择状态
				Rectangle rect = e.Item.Bounds;
				// Default background box, one normal row tall.
				bounds = new Rectangle(rect.X, e.Item.Bounds.Y, e.Bounds.Width, this.m_nItemHeight);
				// Backgrounds are chosen in order: checked in multi-select, selected in
				// single-select, selected in multi-select with ConvertSet, hovered, then plain.
				if(this.MultiSelect==true&&tDrawOwnerCheckedImage==true&&e.Item.Tag!=null&&
					((ListViewPr.RowTag)(e.Item.Tag)).CheckBoxState==true)
				{
					LinearGradientBrush b = new LinearGradientBrush(bounds, StartColor, EndColor, LinearGradientMode.Vertical);
					e.Graphics.FillRectangle(b, bounds);
					b.Dispose();
					setControlBackgroudColor(e.ItemIndex,StartColor);
					if(this.DrawSelectedLine==true)
						e.Graphics.DrawLine(new Pen(Color.FromArgb(this.StartColor.R-20,this.StartColor.G-20,this.StartColor.B-20)), e.Item.Bounds.X, e.Item.Bounds.Y + e.Item.Bounds.Height - 1, e.Item.Bounds.X + e.Item.Bounds.Width - 1, e.Item.Bounds.Y + e.Item.Bounds.Height - 1);

				}
				else if(e.ItemIndex == selectedItemIndex&&MultiSelect==false) //if(e.Item.Selected)
				{
					rect = e.Item.Bounds;
					// The selected row is filled AddHeight taller so it covers the gap that later
					// rows leave.
					bounds = new Rectangle(rect.X, e.Item.Bounds.Y, e.Bounds.Width, m_nItemHeight+AddHeight);
					if(BackgroundColorPaint==false)
					{
						// Scales the whole picture into the row rectangle and tiles the same
						// picture onto the row's embedded control.
						ImageAttributes imgAttributes = new ImageAttributes();
						imgAttributes.SetWrapMode(WrapMode.TileFlipXY);
						Control getit = GetEmbeddedControl(e.Item.Index);
						Image image =this.BackgroudPicture;
						if(image!=null)
						{
							if(getit!=null)
							{
								getit.BackgroundImage=image;
								getit.BackgroundImageLayout=ImageLayout.Tile;
								getit.Refresh();
							}
							e.Graphics.DrawImage(image,bounds,0,0,image.Width,image.Height,GraphicsUnit.Pixel,imgAttributes);
						}
					}
					else
					{
						LinearGradientBrush b = new LinearGradientBrush(bounds, StartColor, EndColor, LinearGradientMode.Vertical);
						e.Graphics.FillRectangle(b, bounds);
						b.Dispose();
						if(this.DrawSelectedLine==true)
							e.Graphics.DrawLine(new Pen(Color.FromArgb(this.StartColor.R-20,this.StartColor.G-20,this.StartColor.B-20)), e.Item.Bounds.X, e.Item.Bounds.Y + e.Item.Bounds.Height - 1, e.Item.Bounds.X + e.Item.Bounds.Width - 1, e.Item.Bounds.Y + e.Item.Bounds.Height - 1);
					}
					if(this.tDeleteImage!=null&&this.ShowDeleteImage)
					{
						// A 68x25 box placed 80 px in from the row's right edge and centred
						// vertically. For Right 400, Top 100 and Height 45 it sits at (320,110).
						// OnMouseDown and WndProc use the same box.
						Rectangle rect_del = new Rectangle(0, 0, 68, 25);
						Rectangle itemRect = e.Item.Bounds;
						rect_del.Offset(itemRect.Right - 80, itemRect.Top + (itemRect.Height - rect_del.Height) / 2);
						e.Graphics.DrawImage(this.tDeleteImage, rect_del);
					}
				}
				else if(this.SelectedIndices.Contains(e.ItemIndex)&&MultiSelect==true&&this.tConvertSet==true) //if(e.Item.Selected)
				{
					// Multi-select rows that are selected get the gradient only when ConvertSet is
					// true.
					LinearGradientBrush b = new LinearGradientBrush(bounds, StartColor, EndColor, LinearGradientMode.Vertical);
					e.Graphics.FillRectangle(b, bounds);
					b.Dispose();
					Control getit = GetEmbeddedControl(e.Item.Index);
					if(getit!=null)
					{
						getit.BackgroundImage=null;
						getit.BackgroundImageLayout=ImageLayout.None;
						getit.BackColor =StartColor;
						getit.Refresh();
					}
				}
				else if(this.mouseMovein == e.ItemIndex)
				{
					//判断是否已经选中
					if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
					{
						// A hovered row after the selected one is filled AddHeight lower, matching
						// where its content is drawn.
						rect = e.Item.Bounds;
						bounds = new Rectangle(rect.X, e.Item.Bounds.Y+AddHeight, e.Bounds.Width, m_nItemHeight);
					}
					else
					{
						bounds = new Rectangle(e.Item.Bounds.X, e.Item.Bounds.Y, e.Bounds.Width, m_nItemHeight);
					}
					//判断是否使用图片还是颜色
					if(BackgroundColorPaint==false)
					{
						ImageAttributes imgAttributes = new ImageAttributes();
						imgAttributes.SetWrapMode(WrapMode.TileFlipXY);
						Control getit = GetEmbeddedControl(e.Item.Index);
						Image image =this.BackgroudofOnMovePicture;
						if(image!=null)
						{
							if(getit!=null)
							{
								getit.BackgroundImage=image;
								getit.BackgroundImageLayout=ImageLayout.Tile;
								getit.Refresh();
							}
							e.Graphics.DrawImage(image,bounds,0,0,image.Width,image.Height,GraphicsUnit.Pixel,imgAttributes);
						}
					}
					else
					{
						e.Graphics.FillRectangle(new SolidBrush(MoveinColor), bounds);
						setControlBackgroudColor(e.ItemIndex,MoveinColor);
					}
				}
				else
				{
					//判断是否在选中后面
					if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
					{
						// Plain rows after the selection are filled AddHeight lower, and their
						// controls get the list's back colour.
						bounds = new Rectangle(e.Item.Bounds.X, e.Item.Bounds.Y+AddHeight, e.Bounds.Width, m_nItemHeight);
					}
					else
					{
						bounds = new Rectangle(e.Item.Bounds.X, e.Item.Bounds.Y, e.Bounds.Width, m_nItemHeight);
					}
					e.Graphics.FillRectangle(new SolidBrush(this.BackColor), bounds);
					setControlBackgroudColor(e.ItemIndex,this.BackColor);
				}

				// Draws the picture from LargeImageList at the row's index inside the picture
				// column.
				if (this.PicColumnIndex < this.Columns.Count&&this.LargeImageList!=null&&this.LargeImageList.Images.Count>0)
				{
					// Clamps the stored size to the cell. With a 40 px row, start Y 1 and
					// PicHeight 45, PicHeight becomes 39 and stays that way.
					if(PicHeight+PicStartPos.Y>m_nItemHeight)
					{
						PicHeight= m_nItemHeight - PicStartPos.Y;
					}
					if((PicWidth+PicStartPos.X)>e.Item.SubItems[PicColumnIndex].Bounds.Width)
					{
						PicWidth = e.Item.SubItems[PicColumnIndex].Bounds.Width - PicStartPos.X;
					}
					bounds = new Rectangle(e.Item.SubItems[PicColumnIndex].Bounds.X+PicStartPos.X,
						e.Item.SubItems[PicColumnIndex].Bounds.Y+PicStartPos.Y,
						PicWidth,
						PicHeight);
					// Rows after the selection move down by AddHeight, while the selected row
					// moves down by half of it to sit centred in its taller box.
					if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
					{
						bounds = new Rectangle(e.Item.SubItems[PicColumnIndex].Bounds.X+PicStartPos.X,
							e.Item.SubItems[PicColumnIndex].Bounds.Y+PicStartPos.Y+this.AddHeight,
							PicWidth,
							PicHeight);
					}
					else if(e.ItemIndex == selectedItemIndex)//if(e.Item.Selected)&&MultiSelect==false
					{
						bounds = new Rectangle(e.Item.SubItems[PicColumnIndex].Bounds.X+PicStartPos.X,
							e.Item.SubItems[PicColumnIndex].Bounds.Y+PicStartPos.Y+this.AddHeight/2,
							PicWidth,
							PicHeight);
					}
					if(this.LargeImageList.Images.Count>e.ItemIndex&&this.LargeImageList.Images[e.ItemIndex]!=null)
						e.Graphics.DrawImage(this.LargeImageList.Images[e.ItemIndex], bounds);
				}

				if (this.TitleColumnIndex< this.Columns.Count)
				{

					// The title box spans the title and detail columns together.
					bounds = new Rectangle(
						e.Item.SubItems[TitleColumnIndex].Bounds.X+TitleStringPos.X,
						e.Item.SubItems[TitleColumnIndex].Bounds.Y+TitleStringPos.Y,
						e.Item.SubItems[TitleColumnIndex].Bounds.Width+e.Item.SubItems[DeprtDetailColumnIndex].Bounds.Width-TitleStringPos.X,
						this.TitleStringHeight
						);
					if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
					{
						bounds = new Rectangle(
							e.Item.SubItems[TitleColumnIndex].Bounds.X+TitleStringPos.X,
							e.Item.SubItems[TitleColumnIndex].Bounds.Y+TitleStringPos.Y+this.AddHeight,
							e.Item.SubItems[TitleColumnIndex].Bounds.Width+e.Item.SubItems[DeprtDetailColumnIndex].Bounds.Width-TitleStringPos.X,
							this.TitleStringHeight
							);
					}

					// Checked rows in multi-select and the selected row in single-select use
					// SelectedItemForeColor; all other rows use ForeColor.
					if(this.MultiSelect==true&&tDrawOwnerCheckedImage==true&&e.Item.Tag!=null&&((ListViewPr.RowTag)(e.Item.Tag)).CheckBoxState==true)
					{
						e.Graphics.DrawString(e.Item.SubItems[TitleColumnIndex].Text, this.TitleStringFont, new SolidBrush(this.SelectedItemForeColor), bounds, _stringFormat);
					}
					else if(e.ItemIndex == selectedItemIndex&&MultiSelect==false)
					{
						e.Graphics.DrawString(e.Item.SubItems[TitleColumnIndex].Text, this.TitleStringFont, new SolidBrush(this.SelectedItemForeColor), bounds, _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(e.Item.SubItems[TitleColumnIndex].Text, this.TitleStringFont, new SolidBrush(this.ForeColor), bounds, _stringFormat);
					}
				}

				if(this.TitleColumnIndex< this.Columns.Count&&this.DeprtDetailColumnIndex < this.Columns.Count)
				{

					// The detail text sits under the title and fills the rest of the row's height.
					bounds = new Rectangle(
						e.Item.SubItems[TitleColumnIndex].Bounds.X+TitleStringPos.X,
						e.Item.SubItems[TitleColumnIndex].Bounds.Y +TitleStringPos.Y+this.TitleStringHeight+this.StringDistance,
						e.Item.SubItems[TitleColumnIndex].Bounds.Width+e.Item.SubItems[DeprtDetailColumnIndex].Bounds.Width-TitleStringPos.X,
						this.m_nItemHeight-TitleStringHeight-StringDistance
						);
					if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
					{
						bounds = new Rectangle(
							e.Item.SubItems[TitleColumnIndex].Bounds.X+TitleStringPos.X,
							e.Item.SubItems[TitleColumnIndex].Bounds.Y +AddHeight +TitleStringPos.Y+this.TitleStringHeight+this.StringDistance,
							e.Item.SubItems[TitleColumnIndex].Bounds.Width+e.Item.SubItems[DeprtDetailColumnIndex].Bounds.Width-TitleStringPos.X,
							this.m_nItemHeight-TitleStringHeight-StringDistance
							);
					}

					if(this.MultiSelect==true&&tDrawOwnerCheckedImage==true&&e.Item.Tag!=null&&((ListViewPr.RowTag)(e.Item.Tag)).CheckBoxState==true)
					{
						// Highlighted rows draw this text AddHeight/2 lower so it sits centred in
						// the taller row.
						e.Graphics.DrawString(e.Item.SubItems[DeprtDetailColumnIndex].Text, this.Font, new SolidBrush(this.SelectedItemForeColor), new Rectangle(bounds.X, bounds.Y+AddHeight/2, bounds.Width, bounds.Height), _stringFormat);
					}
					else if(e.ItemIndex == selectedItemIndex&&MultiSelect==false)
					{
						e.Graphics.DrawString(e.Item.SubItems[DeprtDetailColumnIndex].Text, this.Font, new SolidBrush(this.SelectedItemForeColor), new Rectangle(bounds.X, bounds.Y+AddHeight/2, bounds.Width, bounds.Height), _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(e.Item.SubItems[DeprtDetailColumnIndex].Text, this.Font, new SolidBrush(this.ForeColor), bounds, _stringFormat);
					}
				}

				if (this.FilesizeColumnIndex < this.Columns.Count)
				{

					// The X position comes from TitleStringPos and the Y position from
					// TextStartPos, both inside the file size cell.
					bounds = new Rectangle(e.Item.SubItems[FilesizeColumnIndex].Bounds.X+TitleStringPos.X, e.Item.SubItems[FilesizeColumnIndex].Bounds.Y +TextStartPos.Y+this.TitleStringHeight+this.StringDistance, e.Item.SubItems[FilesizeColumnIndex].Bounds.Width-TitleStringPos.X, m_nItemHeight-TitleStringHeight-StringDistance);
					if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
					{
						bounds = new Rectangle(e.Item.SubItems[FilesizeColumnIndex].Bounds.X+TitleStringPos.X, e.Item.SubItems[FilesizeColumnIndex].Bounds.Y+AddHeight +TextStartPos.Y+this.TitleStringHeight+this.StringDistance, e.Item.SubItems[FilesizeColumnIndex].Bounds.Width-TitleStringPos.X, m_nItemHeight-TitleStringHeight-StringDistance);
					}

					if(this.MultiSelect==true&&tDrawOwnerCheckedImage==true&&e.Item.Tag!=null&&((ListViewPr.RowTag)(e.Item.Tag)).CheckBoxState==true)
					{
						e.Graphics.DrawString(e.Item.SubItems[FilesizeColumnIndex].Text, this.Font, new SolidBrush(this.SelectedItemForeColor), new Rectangle(bounds.X, bounds.Y+AddHeight/2, bounds.Width, bounds.Height), _stringFormat);
					}
					else if(e.ItemIndex == selectedItemIndex&&MultiSelect==false)
					{
						e.Graphics.DrawString(e.Item.SubItems[FilesizeColumnIndex].Text, this.Font, new SolidBrush(this.SelectedItemForeColor), new Rectangle(bounds.X, bounds.Y+AddHeight/2, bounds.Width, bounds.Height), _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(e.Item.SubItems[FilesizeColumnIndex].Text, this.Font, new SolidBrush(this.ForeColor), bounds, _stringFormat);
					}
				}
				if (this.ScoreColumnIndex < this.Columns.Count)
				{

					// Placed like the file size text, but inside the score cell.
					bounds = new Rectangle(e.Item.SubItems[ScoreColumnIndex].Bounds.X+TitleStringPos.X, e.Item.SubItems[ScoreColumnIndex].Bounds.Y +TextStartPos.Y+this.TitleStringHeight+this.StringDistance, e.Item.SubItems[ScoreColumnIndex].Bounds.Width-TitleStringPos.X, m_nItemHeight-TitleStringHeight-StringDistance);
					if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
					{
						bounds = new Rectangle(e.Item.SubItems[ScoreColumnIndex].Bounds.X+TitleStringPos.X, e.Item.SubItems[ScoreColumnIndex].Bounds.Y +TextStartPos.Y+this.TitleStringHeight+this.StringDistance+AddHeight, e.Item.SubItems[ScoreColumnIndex].Bounds.Width-TitleStringPos.X, m_nItemHeight-TitleStringHeight-StringDistance);
					}

					if(this.MultiSelect==true&&tDrawOwnerCheckedImage==true&&e.Item.Tag!=null&&((ListViewPr.RowTag)(e.Item.Tag)).CheckBoxState==true)
					{
						e.Graphics.DrawString(e.Item.SubItems[ScoreColumnIndex].Text, this.Font, new SolidBrush(this.SelectedItemForeColor), new Rectangle(bounds.X, bounds.Y+AddHeight/2, bounds.Width, bounds.Height), _stringFormat);
					}
					else if(e.ItemIndex == selectedItemIndex&&MultiSelect==false)
					{
						e.Graphics.DrawString(e.Item.SubItems[ScoreColumnIndex].Text, this.Font, new SolidBrush(this.SelectedItemForeColor), new Rectangle(bounds.X, bounds.Y+AddHeight/2, bounds.Width, bounds.Height), _stringFormat);
					}
					else
					{
						e.Graphics.DrawString(e.Item.SubItems[ScoreColumnIndex].Text, this.Font, new SolidBrush(this.ForeColor), bounds, _stringFormat);
					}
				}
				//绘制回绘电话监听状态
				if(e.Item.Tag!=null)
				{
					// Status icons are drawn only when DrawOwnerImageList is on and the row has a
					// RowTag.
					if(tDrawOwnerImageList==true)
					{
						ListViewPr.RowTag aRowTag = (ListViewPr.RowTag)(e.Item.Tag);

						// Needs all three slots to exist, since later icons are placed from the
						// widths of earlier slots.
						if(aRowTag.ColumnIndex < this.Columns.Count&&OwenrImageList!=null&&OwenrImageList.Length>2)
						{
							if(aRowTag.TimerShow==true)
							{
								//绘制
								bounds = new Rectangle(e.Item.SubItems[aRowTag.ColumnIndex].Bounds.X+aRowTag.pt.X, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y,OwenrImageList[0].Width, OwenrImageList[0].Height);
								// Same shift rule as the picture: full AddHeight after the
								// selection, half on the selected row.
								if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
								{
									bounds = new Rectangle(e.Item.SubItems[aRowTag.ColumnIndex].Bounds.X+aRowTag.pt.X, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y+this.AddHeight,OwenrImageList[0].Width, OwenrImageList[0].Height);
								}
								else if(e.ItemIndex == selectedItemIndex)
								{
									bounds = new Rectangle(e.Item.SubItems[aRowTag.ColumnIndex].Bounds.X+aRowTag.pt.X, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y+this.AddHeight/2,OwenrImageList[0].Width, OwenrImageList[0].Height);
								}
								if(OwenrImageList[0]!=null)
									e.Graphics.DrawImage(OwenrImageList[0], bounds);
							}
							if(aRowTag.MessageShow==true)
							{
								// The second icon starts after the first icon's width plus
								// Distance. With pt.X 5, width 16 and Distance 4 it starts 25 px
								// into the cell.
								Rectangle location = new Rectangle(e.Item.SubItems[aRowTag.ColumnIndex].Bounds.X+aRowTag.pt.X+OwenrImageList[0].Width+aRowTag.Distance, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y,OwenrImageList[1].Width, OwenrImageList[1].Height);
								if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
								{
									location = new Rectangle(e.Item.SubItems[aRowTag.ColumnIndex].Bounds.X+aRowTag.pt.X+OwenrImageList[0].Width+aRowTag.Distance, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y+this.AddHeight,OwenrImageList[1].Width, OwenrImageList[1].Height);
								}
								else if(e.ItemIndex == selectedItemIndex)
								{
									location = new Rectangle(e.Item.SubItems[aRowTag.ColumnIndex].Bounds.X+aRowTag.pt.X+OwenrImageList[0].Width+aRowTag.Distance, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y+this.AddHeight/2,OwenrImageList[1].Width, OwenrImageList[1].Height);
								}
								if(OwenrImageList[1]!=null)
									e.Graphics.DrawImage(OwenrImageList[1], location);
							}
							if(aRowTag.RingShow==true)
							{
								//绘制
								int x = e.Item.SubItems[aRowTag.ColumnIndex].Bounds.X+aRowTag.pt.X+OwenrImageList[0].Width+2*aRowTag.Distance+OwenrImageList[1].Width;
								// The third icon starts after both icons and two gaps. With widths
								// 16 and 16 and Distance 4 it starts 45 px into the cell.
								Rectangle location = new Rectangle(x, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y,OwenrImageList[2].Width, OwenrImageList[2].Height);
								if(this.SelectedIndices.Count>0&&e.ItemIndex>selectedItemIndex&&selectedItemIndex>-1)
								{
									location = new Rectangle(x, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y+this.AddHeight,OwenrImageList[2].Width, OwenrImageList[2].Height);
								}
								else if(e.ItemIndex == selectedItemIndex)
								{
									location = new Rectangle(x, e.Item.SubItems[aRowTag.ColumnIndex].Bounds.Y+aRowTag.pt.Y+this.AddHeight/2,OwenrImageList[2].Width, OwenrImageList[2].Height);
								}
								if(OwenrImageList[2]!=null)
									e.Graphics.DrawImage(OwenrImageList[2], location);
							}
						}
					}

					// A 15x15 check image, 8 px from the row's left edge and centred vertically.
					// It is drawn only when both images are set and the row's Checkbox is true,
					// and it does not move with the AddHeight shift.
					if(tDrawOwnerCheckedImage==true)
					{
						ListViewPr.RowTag  aRowTag = (ListViewPr.RowTag)(e.Item.Tag);
						if(this.CheckedImage != null && this.UnCheckedImage!=null)
						{
							if(aRowTag.Checkbox == true)
							{
								Rectangle imageLocation = new Rectangle(0, 0, 15, 15);
								Rectangle itemRect = e.Item.Bounds;
								imageLocation.Offset(itemRect.Left + 8, itemRect.Top + (itemRect.Height - imageLocation.Height) / 2);
								if(aRowTag.CheckBoxState == true)
								{
									e.Graphics.DrawImage(this.CheckedImage, imageLocation);
								}
								else
								{
									e.Graphics.DrawImage(this.UnCheckedImage, imageLocation);
								}
							}
						}
					}
				}

				// The grid line is drawn on the row's bottom pixel in the StartColor-less-20
				// colour.
				if(DrawGridline==true)//判断是否绘制表格线
				{
					e.Graphics.DrawLine(new Pen(Color.FromArgb(this.StartColor.R-20,this.StartColor.G-20,this.StartColor.B-20)), e.Item.Bounds.X, e.Item.Bounds.Y + e.Item.Bounds.Height - 1, e.Item.Bounds.X + e.Item.Bounds.Width - 1, e.Item.Bounds.Y + e.Item.Bounds.Height - 1);
				}

				#endregion
			}

		}	

		/// <summary>
		/// Reads CheckBoxState from the row's RowTag; a null item counts as unchecked.
		/// </summary>
		private bool ItemIsChecked(ListViewItem it)
		{
			if(it == null)
				return false;
			return ((ListViewPr.RowTag)(it.Tag)).CheckBoxState;
		}
		/// <summary>
		/// The index must be within Items, or the indexer throws.
		/// </summary>
		private bool ItemIsChecked(int itemIndex)
		{
			if(this.Items[itemIndex] == null)
				return false;
			return ((ListViewPr.RowTag)(this.Items[itemIndex].Tag)).CheckBoxState;
		}


		//鼠标移动事件
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			// Tracks which row is under the pointer and repaints only when it changes.
			Point point;
			ListViewItem lvi;

			point = e.Location;
			lvi = this.GetItemAt(point.X, point.Y);
			// Leaving all rows sets -1, raises MouseMoveEvent and repaints every time.
			if(lvi == null){
				//判断是否超出最后一个item
				mouseMovein = -1;
				if(MouseMoveEvent != null)
					MouseMoveEvent();
				this.Refresh();
				return;
			}
			else
			{   
				// Below the first selected row the hit is re-tested 10 px higher, which is the
				// default AddHeight, to match the shifted painting.
				if (this.SelectedIndices.Count > 0 && lvi.Index > this.SelectedIndices[0]) 
					lvi = this.GetItemAt(point.X, point.Y - 10);
			}
			// The re-test can find no row, in which case nothing changes.
			if (lvi != null && mouseMovein != lvi.Index)
			{
				this.mouseMovein = lvi.Index;
				if(MouseMoveEvent != null)
					MouseMoveEvent();
				this.Refresh();
			}
		}//鼠标移动事件
		// The delete button is pressed by the left button going down: the ListView raises this for
		// WM_LBUTTONDOWN, and under Mono clicks on the rows reach only these mouse events.
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// A left press resets the delete image, then checks whether the press is inside the
			// delete box of the row under the pointer.
			base.OnMouseDown(e);
			switch (e.Button)
			{
				case MouseButtons.Left:
				{
					if(ShowDeleteImage)
					{
						// Starts from the normal picture, so a press outside the box clears any
						// hover picture.
						if(tDeleteImageNormal!=null)
						{
							//修改按钮显示
							tDeleteImage = tDeleteImageNormal;
						}
						Point point = e.Location;
						ListViewItem lvi = this.GetItemAt(point.X, point.Y);
						
						if(lvi != null)
						{
							// The same 68x25 box that OnDrawItem paints.
							Rectangle rect = new Rectangle(0, 0, 68, 25);
							Rectangle itemRect = lvi.Bounds;
							rect.Offset(itemRect.Right - 80, itemRect.Top + (itemRect.Height - rect.Height) / 2);

							if(rect.Contains(point))
							{
								// Only the selected row's box reacts, and only when a pressed
								// picture is set. That picture is shown before DeleteEvent is
								// raised.
								if(tDeleteImageDown!=null&&selectedItemIndex==lvi.Index)
								{
									//修改按钮显示
									tDeleteImage = tDeleteImageDown;
									this.Refresh();
									if(DeleteEvent != null)
										DeleteEvent(lvi,new EventArgs());
								}
							}
						}
					}
					break;
				}
			}
		}
		/// <summary>
		/// Handles the delete image's hover and release, re-places buttons and controls before
		/// painting, and answers the measure message; every message still reaches the base
		/// handling.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// Any left release over the list puts back the normal picture.
				case WM_LBUTTONUP:
				{
					if(ShowDeleteImage)
					{
						if(tDeleteImageNormal!=null)
						{
							//修改按钮显示
							tDeleteImage = tDeleteImageNormal;
							this.Refresh();
						}
					}
					break;
				}
				case WM_MOUSEMOVE:
				{
					if(ShowDeleteImage)
					{
						// Point(int) splits LParam into a low-word X and a high-word Y, the client
						// coordinates in the message.
						Point point = new Point(m.LParam.ToInt32());
						ListViewItem lvi = this.GetItemAt(point.X, point.Y);
						if(lvi != null)
						{
							Rectangle rect = new Rectangle(0, 0, 68, 25);
							Rectangle itemRect = lvi.Bounds;
							rect.Offset(itemRect.Right - 80, itemRect.Top + (itemRect.Height - rect.Height) / 2);

							// The hover picture is shown only over the selected row's box and only
							// when all three pictures are in place; elsewhere the normal picture
							// is used.
							if(rect.Contains(point)&&tDeleteImage!=null&&tDeleteImageOver!=null&&tDeleteImageNormal!=null&&selectedItemIndex==lvi.Index)
							{
								//修改按钮显示
								tDeleteImage = tDeleteImageOver;
							}
							else
							{
								//修改按钮显示
								tDeleteImage = tDeleteImageNormal;
							}
							// Repaints on every move over a row, even when the picture did not
							// change.
							this.Refresh();
						}
					}
					break;
				}
				case WM_PAINT://重绘按钮位置 不然重绘后按钮位置发生改变
				{
					try
					{
						// Buttons and controls are placed only in Details view.
						if(this.View != View.Details)
						{
							break;
						}
						// Button i goes to row i's cell.
						for(int i=0;i<Buttons.Count;i++)
						{
							((System.Windows.Forms.Button)Buttons[i]).Bounds = getBtBounds(i);
						}
						// since serie columns were removed then redrawn those were already embedded, need to reposition them
						foreach(EmbeddedControl em in this._embeddedControls)
						{
							// Each control goes to its current row and column, shifted like the
							// row it belongs to.
							em.Control.Bounds = getControlBounds(em.Row,em.Column,em.Control);
						}
					}
					catch
					{
					}
					break;
				}
				// A scroll moves the rows away from the overlay, so it is closed without saving.
				case WM_VSCROLL://重绘当前编辑框
				{
					if(tEnableEdit==true)
						EditText.Visible =false;
					break;
				}
				// Sets the row height.
				case WM_MEASUREITEM_REFLECT:
					this.WmReflectMeasureItem(ref m);
					break;
			}
			// Runs for every message, just before the base handling.
			NewControls.Win32.ShowScrollBar(this.Handle, NewControls.Win32.SB_HORZ, false);
			base.WndProc(ref m);
		}


		//设置embed控子件的址
		public void SetControlsVisible(bool visible)
		{
			// Applies to all embedded controls in every row.
			foreach(EmbeddedControl em in this._embeddedControls)
			{
				if(em.Control != null)
				{
					em.Control.Visible = visible;
				}
			}
		}//设置embed控子件的址
		/// <summary>
		/// Limits the change to one row's controls.
		/// </summary>
		public void SetControlsVisible(int row, bool visible)
		{
			foreach(EmbeddedControl em in this._embeddedControls)
			{
				if(em.Control != null && em.Row == row)
				{
					em.Control.Visible = visible;
				}
			}
		}
		/// <summary>
		/// Limits the change to the controls in one cell.
		/// </summary>
		public void SetControlsVisible(int row, int col, bool visible)
		{
			foreach(EmbeddedControl em in this._embeddedControls)
			{
				if(em.Control != null && em.Row == row && em.Column == col)
				{
					em.Control.Visible = visible;
				}
			}
		}

		public void SetBackgroundColorPaint(bool backgroundColorPaint)
		{
			this.BackgroundColorPaint = backgroundColorPaint;
		}//设置是否画背景颜色

        //获取check boxs的位置
        private Rectangle getCkBounds(int itemindex)
		{
			//需要按照全部的达到index的 修改
			int index=itemindex;
			// Returns a 13x13 box offset by CkStartPos in the check column, pushed down by
			// AddHeight after the selection. Out-of-range rows or columns give an empty rectangle.
			if(index>=this.Items.Count)
			{
				return new Rectangle(0,0,0,0);
			}
			if(this.Items[index]==null)
			{
				return new Rectangle(0,0,0,0);
			}
			if(this.CkAtColumnIndex>=Items[index].SubItems.Count)
			{
				return new Rectangle(0,0,0,0);
			}

			if (this.SelectedIndices.Count > 0 && itemindex>this.selectedItemIndex && this.selectedItemIndex>-1)
			{
                Rectangle rect = this.Items[index].SubItems[CkAtColumnIndex].Bounds;
				return new Rectangle (rect.X + CkStartPos.X, this.Items[index].SubItems[CkAtColumnIndex].Bounds.Y + AddHeight + CkStartPos.Y, 13, 13);
			}
			else
			{
                Rectangle rect = this.Items[index].SubItems[CkAtColumnIndex].Bounds;
                return new Rectangle(rect.X + CkStartPos.X, this.Items[index].SubItems[CkAtColumnIndex].Bounds.Y + CkStartPos.Y, 13, 13);
			}
		}
		//获取按钮的位置
		private Rectangle getBtBounds(int itemindex)
		{
			//需要按照全部的达到index的 修改
			int index=itemindex;
			// Example: a cell at (300,80) 90 px wide with BtStartPos (5,5) gives (305,85), 85 wide
			// and ButtonHeight tall, or Y 95 for a row after the selected one. Out-of-range rows
			// or columns give an empty rectangle.
			if(index>=this.Items.Count)
			{
				return new Rectangle(0,0,0,0);
			}
			if(this.Items[index]==null)
			{
				return new Rectangle(0,0,0,0);
			}
			if(this.BtAtColumnIndex>=Items[index].SubItems.Count)
			{
				return new Rectangle(0,0,0,0);
			}
			if (this.SelectedIndices.Count > 0 && itemindex>this.selectedItemIndex && this.selectedItemIndex>-1)
			{
				Rectangle rect = this.Items[index].SubItems[BtAtColumnIndex].Bounds;
				return new Rectangle (rect.X + BtStartPos.X, this.Items[index].SubItems[BtAtColumnIndex].Bounds.Y + BtStartPos.Y + AddHeight, this.Items[index].SubItems[BtAtColumnIndex].Bounds.Width-BtStartPos.X,ButtonHeight);
			}
			else
			{
				Rectangle rect = this.Items[index].SubItems[BtAtColumnIndex].Bounds;
				return new Rectangle(rect.X + BtStartPos.X, this.Items[index].SubItems[BtAtColumnIndex].Bounds.Y + BtStartPos.Y, this.Items[index].SubItems[BtAtColumnIndex].Bounds.Width-BtStartPos.X,ButtonHeight);
			}
		}
		//获取控件的位置
		private Rectangle getControlBounds(int row,int col, Control c)
		{
			//需要按照全部的达到index的 修改
			int index=row;
			// Places the control at its cell corner plus BtStartPos and keeps the control's own
			// size, pushed down by AddHeight after the selection.
			if(index>=this.Items.Count)
			{
				return new Rectangle(0,0,0,0);
			}
			if(this.Items[index]==null)
			{
				return new Rectangle(0,0,0,0);
			}
			if(col>=Items[index].SubItems.Count)
			{
				return new Rectangle(0,0,0,0);
			}
			if (this.SelectedIndices.Count > 0 && row>this.selectedItemIndex && this.selectedItemIndex>-1)
			{
				Rectangle rect = this.Items[index].SubItems[col].Bounds;
				return new Rectangle(rect.X + BtStartPos.X, this.Items[index].SubItems[col].Bounds.Y + BtStartPos.Y + AddHeight, c.Width,c.Height);
			}
			else
			{
				Rectangle rect = this.Items[index].SubItems[col].Bounds;
				return new Rectangle(rect.X + BtStartPos.X, this.Items[index].SubItems[col].Bounds.Y + BtStartPos.Y, c.Width, c.Height);
			}
		}
		//子控件的点击事件
		private void _embeddedControl_Click(object sender, EventArgs e)
		{
			// Selects the clicked control's row and marks it as hovered, like c_Click does for
			// buttons.
			for (int q=0;q<_embeddedControls.Count;q++)
			{
				if(((EmbeddedControl)(_embeddedControls[q])).Control==sender)
				{
					this.SelectedItems.Clear();
					// Clearing first leaves only this row selected.
					this.Items[((EmbeddedControl)(_embeddedControls[q])).Row].Selected=true;
					this.mouseMovein =((EmbeddedControl)(_embeddedControls[q])).Row;
					//判断q-1 q+1
					if((mouseMovein-1)>=0)
						this.RedrawItems(mouseMovein-1,mouseMovein-1,false);
					if((mouseMovein+1)<this.Items.Count)
						this.RedrawItems(mouseMovein+1,mouseMovein+1,false);
				}
			}
		}
		//处理WmReflectMeasureItem消息
		private void WmReflectMeasureItem(ref Message m)
		{
			// Copies the structure out of LParam, sets its height to m_nItemHeight and writes it
			// back.
			MEASUREITEMSTRUCT mis = (MEASUREITEMSTRUCT)m.GetLParam(typeof(MEASUREITEMSTRUCT));
			mis.itemHeight =this.m_nItemHeight; // item height
			// Writing back in place is what passes the height on to the sender.
			Marshal.StructureToPtr(mis, m.LParam, true);
			// A result of 1 marks the message as handled.
			m.Result = (IntPtr)1;
		}

		//创建控件事件
		protected override void OnCreateControl()
		{
			// On creation it sizes the stretching column the same way OnSizeChanged does, but only
			// when there are more columns than DeprtDetailColumnIndex.
			base.OnCreateControl ();
			//需要根据列的下标和总行的情况 判断滚动条出来没有 修改
			if(this.Columns.Count>0&&this.Columns.Count>DeprtDetailColumnIndex)
			{
				// x is the width kept back from the columns; it grows from 4 to 21 when the rows'
				// total height exceeds the control's height.
				int x = 4;
				if(this.Items.Count*m_nItemHeight>this.Height)
					x=21;
				if(this.Columns.Count>0 && this.Columns.Count>this.ChangeWidthColumnIndex)
				{
					// When the stretching column is the title or detail column, the detail column
					// takes the spare width and the title keeps its own width.
					if(ChangeWidthColumnIndex==DeprtDetailColumnIndex||TitleColumnIndex==ChangeWidthColumnIndex)
					{
						//重新计算column的宽度
						for(int i=0;i<this.Columns.Count;i++)
						{
							if(i!=DeprtDetailColumnIndex&&i!=TitleColumnIndex)
							{x+=this.Columns[i].Width;}
						}
						// The detail column gets the spare width only if that is more than
						// MinWidthchanged plus the title width; otherwise it drops to
						// MinWidthchanged.
						if((this.Width-x)>MinWidthchanged+Columns[TitleColumnIndex].Width)
						{
							//范围不符合的话
							this.Columns[DeprtDetailColumnIndex].Width =this.Width-x-Columns[TitleColumnIndex].Width;
						}
						else
						{
							this.Columns[DeprtDetailColumnIndex].Width = MinWidthchanged;
						}
					}
					else
					{
						//重新计算column的宽度
						for(int i=0;i<this.Columns.Count;i++)
						{
							if(i!=ChangeWidthColumnIndex)
							{x+=this.Columns[i].Width;}
						}
						if((this.Width-x)>MinWidthchanged)
						{
							//范围不符合的话
							this.Columns[ChangeWidthColumnIndex].Width =this.Width-x;
						}
						else
						{
							this.Columns[ChangeWidthColumnIndex].Width = MinWidthchanged;
						}
					}
					this.Refresh();
				}
			}
		}

		//大小改变事件
		protected override void OnSizeChanged(EventArgs e)
		{
			// Stretches one column to fill the width. Example: width 500, no overflow (x 4), the
			// other columns 270 wide, title 100. Then x is 274 and the detail column becomes
			// 500-274-100 = 126.
			base.OnSizeChanged(e);
			//需要根据列的下标和总行的情况 判断滚动条出来没有 修改
			int x = 4;
			// Example: 10 rows of 40 px is 400, which is taller than a 300 px control, so 21 is
			// kept back instead of 4.
			if(this.Items.Count*m_nItemHeight>this.Height)
				x=21;
			if(this.Columns.Count>0 && this.Columns.Count>this.ChangeWidthColumnIndex)
			{
				// Same split as in OnCreateControl: title and detail share one box, so only the
				// detail column changes width.
				if(ChangeWidthColumnIndex==DeprtDetailColumnIndex||TitleColumnIndex==ChangeWidthColumnIndex)
				{
					//重新计算column的宽度
					for(int i=0;i<this.Columns.Count;i++)
					{
						if(i!=DeprtDetailColumnIndex&&i!=TitleColumnIndex)
						{x+=this.Columns[i].Width;}
					}
					if((this.Width-x)>MinWidthchanged+Columns[TitleColumnIndex].Width)
					{
						//范围不符合的话
						this.Columns[DeprtDetailColumnIndex].Width =this.Width-x-Columns[TitleColumnIndex].Width;
					}
					else
					{
						this.Columns[DeprtDetailColumnIndex].Width = MinWidthchanged;
					}
				}
				else
				{
					//重新计算column的宽度
					for(int i=0;i<this.Columns.Count;i++)
					{
						if(i!=ChangeWidthColumnIndex)
						{x+=this.Columns[i].Width;}
					}
					// Any other column takes all the remaining width, or MinWidthchanged if the
					// remainder is not larger than that.
					if((this.Width-x)>MinWidthchanged)
					{
						//范围不符合的话
						this.Columns[ChangeWidthColumnIndex].Width =this.Width-x;
					}
					else
					{
						this.Columns[ChangeWidthColumnIndex].Width = MinWidthchanged;
					}
				}
				this.Refresh();
			}
		}
		/// <summary>
		/// Removes an item at the specified rowIndex
		/// </summary>
		/// <param name="itemindex">the row of the item</param>
		public bool RemoveItemByIndex(int itemindex)
		{
			// Returns false when the index is past the last row; otherwise removes the row with
			// its controls, button and image, and repaints.
			if(	itemindex >= this.Items.Count)
				return false;

			// Stepping i back after a removal keeps the next entry, which has moved into slot i,
			// from being skipped.
			for(int i=0;i<this._embeddedControls.Count;i++)
			{
				EmbeddedControl em = (EmbeddedControl)this._embeddedControls[i];
				if(em.Row == itemindex)
				{
					em.Control.Click -= new EventHandler(_embeddedControl_Click);
					this.Controls.Remove(em.Control);
					this._embeddedControls.Remove(em);
					i--;
				}
			}

			//修改其他的embeded
			for(int i = 0; i < this._embeddedControls.Count; i++)
			{
				EmbeddedControl em = (EmbeddedControl)this._embeddedControls[i];
				if(em.Row > itemindex )
				{
					em.Row = em.Row -1;
					this._embeddedControls[i] = em;
				}
			}
			if(this.Buttons.Count>itemindex&&Buttons[itemindex]!=null)
			{
				this.Controls.Remove((System.Windows.Forms.Button)Buttons[itemindex]);
				Buttons.RemoveAt(itemindex);
			}
			// Removes the image only when one exists at that index, keeping image i in step with
			// row i.
			if(this.LargeImageList.Images.Count>itemindex&&this.LargeImageList.Images[itemindex]!=null)
			{
				this.LargeImageList.Images.RemoveAt(itemindex);
			}
			this.Items.RemoveAt(itemindex);
			// Repaints so the later rows, buttons and controls move up.
			this.Refresh();
			return true;
		}//移除一项列表数据

		private void RestCtrlPos(bool Is_Add)
		{
			// Returns without resizing when there are more than 3 rows, or 0 or 1 rows while
			// removing; 2 or 3 rows always resize.
			if (
				(Items.Count == 1 && Is_Add == false) ||
				Items.Count > 3 ||
				(Items.Count == 0 && Is_Add == false))
				return;

			int itemCnt = Items.Count;
			// The list height fits its rows plus 4 px, e.g. 3 rows of 40 px give 124, and ResetPos
			// then tells subscribers.
			this.Height = m_nItemHeight * itemCnt + 4;
			if (ResetPos != null)
			{
				System.EventArgs e = new System.EventArgs();
				ResetPos(this, e);
			}
		}

		/// <summary>
		/// Built in the constructor and shared by every DrawString call.
		/// </summary>
		private StringFormat _stringFormat;
		private Image BackgroudPicture = null;
		private Image BackgroudofOnMovePicture = null;
		
		/// <summary> 
		/// Required designer variable. 
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed here; base.Dispose handles the child
			// controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
