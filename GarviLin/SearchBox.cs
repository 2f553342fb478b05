/*
 * Draws a small search box whose rounded corners come from a clipped region, with a text field, a
 * placeholder label and a single button. Typing restarts a 300 ms timer, so the bound search
 * handler runs once after typing pauses. The button shows the cancel icon while text is present
 * and the magnifier icon when empty. Clicking the button clears the text and runs the bound
 * handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
namespace GarviLin
{
	public class SearchBox : UserControl
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool HideCaret(IntPtr hWnd);
		private System.ComponentModel.IContainer components;
		private TitileButton Tb_Click;
		private System.Windows.Forms.Timer timer1;
		private AplhaTextBox AT_Text;
		private Label Lab_search;
		public SearchBox()
		{
			InitializeComponent();
			NewBard();
		}
		Point[] RegionPoint;
		/// <summary>
		/// 绘制不规则形状
		/// </summary>
		void NewBard()
		{
			// The polygon is built only once, from the size at first call (187x27 after
			// InitializeComponent), giving
			// (1,0),(0,1),(0,25),(1,27),(185,27),(187,25),(187,1),(185,0), which trims each
			// corner; later resizes reuse these points.
			if (RegionPoint == null)
			{
				RegionPoint = new Point[8];
				RegionPoint[0] = new Point(1, 0);
				RegionPoint[1] = new Point(0, 1);
				RegionPoint[2] = new Point(0, this.Height - 2);
				RegionPoint[3] = new Point(1, this.Height);
				RegionPoint[4] = new Point(this.Width - 2, this.Height);
				RegionPoint[5] = new Point(this.Width, this.Height - 2);
				RegionPoint[6] = new Point(this.Width, 1);
				RegionPoint[7] = new Point(this.Width - 2, 0);
			}
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(RegionPoint);
			this.Region = new Region(path);
		}
		/// <summary>
		/// 获取或设置搜索框中的文本
		/// </summary>
		public string SearchText
		{
			// Callers always get the text lower-cased, so matching ignores case.
			get { return AT_Text.Text.ToLower(); }
			set { AT_Text.Text = value; }
		}

		Bitmap ico;
		/// <summary>
		/// 放大镜图标
		/// </summary>
		public Bitmap Ico
		{
			get { return ico; }
			set
			{
				ico = value;
				if (ico != null)
				{
					// A quarter of the image height is passed along with the image.
					Tb_Click.UpdateImage(ico, ico.Height / 4);
				}
			}
		}
		Rectangle br;
		Bitmap cancelIco;
		/// <summary>
		/// 取消图标
		/// </summary>
		public Bitmap CancelIco
		{
			get { return cancelIco; }
			set
			{
				cancelIco = value;
			}
		}
		EventHandler ClickHandler;
		/// <summary>
		/// 绑定搜索按钮点击事件
		/// </summary>
		/// <param name="_ClickHandler"></param>
		public void AddSearchButClick(EventHandler _ClickHandler)
		{
			// The handler is stored so timer1_Tick can also invoke it after typing pauses, not
			// only on button clicks.
			this.ClickHandler = _ClickHandler;
			this.Tb_Click.Click += ClickHandler;
		}

		private void SearchBox_Click(object sender, EventArgs e)
		{
			if (!AT_Text.Visible)
			{
				AT_Text.Visible = true;
				AT_Text.Focus();
			}
		}
		private void SearchBox_Load(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// 点击了本控件上的按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Tb_Click_Click(object sender, EventArgs e)
		{
			// Clearing Text also raises AT_Text_TextChanged, which sets the magnifier icon again
			// and restarts the timer.
			Tb_Click.UpdateImage(ico, ico.Height / 4);
			AT_Text.Text = string.Empty;
			AT_Text.Focus();
		}
		/// <summary>
		/// 编辑框中可见字符发生变化时发生的事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AT_Text_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Turning the timer off and on restarts its 300 ms countdown, so each key press delays
			// the search.
			timer1.Enabled = false;
			timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// The timer is switched off after one run, so each pause fires the handler once.
			ClickHandler.Invoke(sender, new EventArgs());
			timer1.Enabled = false;
		}

		private void AT_Text_Enter(object sender, EventArgs e)
		{
			Lab_search.Visible = false;
		}

		private void AT_Text_Leave(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(AT_Text.Text))
			{
				Lab_search.Visible = true;
			}
		}

		private void Lab_search_Click(object sender, EventArgs e)
		{
			AT_Text.Select();
			AT_Text.Focus();
		}

		private void AT_Text_TextChanged(object sender, EventArgs e)
		{

			if (!AT_Text.Text.Equals(string.Empty))
			{
				// Non-empty text shows the cancel icon, and clicking it clears the box.
				Tb_Click.UpdateImage(CancelIco, CancelIco.Height / 4);
			}
			else
			{
				Tb_Click.UpdateImage(ico, ico.Height / 4);
			}
			timer1.Enabled = false;
			timer1.Enabled = true;
		}

		/// <summary>
		/// 控件失去焦点
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SearchBox_Leave(object sender, EventArgs e)
		{
			// Hides the text box caret when focus leaves this control.
			HideCaret(AT_Text.Handle);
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.AT_Text = new GarviLin.AplhaTextBox();
			this.Lab_search = new System.Windows.Forms.Label();
			this.Tb_Click = new GarviLin.TitileButton();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Interval = 300;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// AT_Text
			// 
			this.AT_Text.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.AT_Text.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.AT_Text.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.AT_Text.Location = new System.Drawing.Point(11, 6);
			this.AT_Text.MaxLength = 40;
			this.AT_Text.Multiline = false;
			this.AT_Text.Name = "AT_Text";
			this.AT_Text.Size = new System.Drawing.Size(142, 16);
			this.AT_Text.TabIndex = 3;
			this.AT_Text.Text = "";
			this.AT_Text.Enter += new System.EventHandler(this.AT_Text_Enter);
			this.AT_Text.Leave += new System.EventHandler(this.AT_Text_Leave);
			this.AT_Text.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AT_Text_KeyPress);
			this.AT_Text.TextChanged += new System.EventHandler(this.AT_Text_TextChanged);
			// 
			// Lab_search
			// 
			this.Lab_search.AutoSize = true;
			this.Lab_search.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.Lab_search.ForeColor = System.Drawing.Color.Silver;
			this.Lab_search.Location = new System.Drawing.Point(11, 4);
			this.Lab_search.Name = "Lab_search";
			this.Lab_search.Size = new System.Drawing.Size(32, 17);
			this.Lab_search.TabIndex = 4;
			this.Lab_search.Text = "搜索";
			this.Lab_search.Click += new System.EventHandler(this.Lab_search_Click);
			// 
			// Tb_Click
			// 
			this.Tb_Click.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.Tb_Click.Beselect = false;
			this.Tb_Click.ButType = GarviLin.TitileButton.ButTypes.Nomal;
			this.Tb_Click.DrawText = null;
			this.Tb_Click.ForeColorBeSelect = System.Drawing.Color.White;
			this.Tb_Click.IfOwnerDrawBackGround = false;
			this.Tb_Click.Location = new System.Drawing.Point(156, 0);
			this.Tb_Click.Name = "Tb_Click";
			this.Tb_Click.SelectedState = 1;
			this.Tb_Click.Size = new System.Drawing.Size(28, 27);
			this.Tb_Click.State1 = 0;
			this.Tb_Click.State2 = 1;
			this.Tb_Click.State3 = 2;
			this.Tb_Click.State4 = 3;
			this.Tb_Click.TabIndex = 2;
			this.Tb_Click.Textpoint = new System.Drawing.Point(0, 0);
			this.Tb_Click.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
			this.Tb_Click.Click += new System.EventHandler(this.Tb_Click_Click);
			// 
			// SearchBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add(this.Lab_search);
			this.Controls.Add(this.Tb_Click);
			this.Controls.Add(this.AT_Text);
			this.Name = "SearchBox";
			this.Size = new System.Drawing.Size(187, 27);
			this.Load += new System.EventHandler(this.SearchBox_Load);
			this.Click += new System.EventHandler(this.SearchBox_Click);
			this.Leave += new System.EventHandler(this.SearchBox_Leave);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
