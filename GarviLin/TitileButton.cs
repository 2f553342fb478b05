/*
 * Draws a button from one bitmap strip whose frames are stacked vertically, each h pixels tall.
 * butType chooses which frame row is copied. The mouse and enabled handlers set butType to one of
 * the configurable State1..State4 frame indices and repaint. The paint handler then overrides that
 * choice: the disabled frame wins, then the selected frame. Text is drawn over the frame, either
 * centred or at Textpoint, in a colour that depends on selection and enabled state. No image is
 * drawn until UpdateImage has supplied a bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GarviLin
{
    public class TitileButton : UserControl
    {
        private IContainer components = null;

        /// <summary>
        /// Strip bitmap holding every frame. Its width becomes the control width, and the frames
        /// are read at y = h * frame index.
        /// </summary>
        private Bitmap ico; //背景图片的句柄
        private int h = 0; //截图的高度
        /// <summary>
        /// Frame index into the strip. It is written by the mouse handlers, EnabledChanged and
        /// Beselect, and also by the paint handler itself.
        /// </summary>
        private int butType; //按钮状态
        private StringFormat sf; //文字样式
        private Rectangle br; //文字显示区域
        private bool beselect; //是否被选中
        private string text; //显示文字

        private bool textcenter = true; //文字居中对视
        private Point textpoint = Point.Empty; //textcenter=false starttextpoint

        /// <summary>
        /// Frame index used while Beselect is true and the control is enabled. Its default of 1
        /// matches the default mouse-enter frame.
        /// </summary>
        private int selectedState = 1; //选中状态
        private Color foreColorBeSelect = Color.White; //被选中时候的文字颜色

        private Color unableForeColor = Color.FromArgb(137, 137, 137); //无法操作文字显示颜色

        /// <summary>
        /// When true, OnPaintBackground fills a vertical gradient instead of painting BackColor.
        /// </summary>
        private bool ifOwnerDrawBackGround;
        //是否自绘背景

        //button's state

        private int state1 = 0; //normal

        /// <summary>
        /// state1..state4 are frame indices for normal, hover, pressed and disabled, in that order.
        /// Their defaults are 0 to 3, and they can be remapped through State1..State4.
        /// </summary>
        private int state2 = 1; //mouse enter

        private int state3 = 2; //mouse down

        private int state4 = 3; //unable

        /// <summary>
        /// Frame names for ButType, which stays an int.
        /// </summary>
        public static class ButTypes { public const int Nomal = 0; }

        public TitileButton()
        {
            // InitializeComponent wires the paint and mouse handlers. sf is then created for the
            // centred text layout used by the paint handler.
            InitializeComponent();
            sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// 当前图片所处状态
        /// </summary>
        public int ButType
        {
            get { return butType; }
            set { butType = value; }
        }

        /// <summary>
        /// 重新切换图片
        /// </summary>
        /// <param name="_ico"></param>
        /// <param name="_h"></param>
        public void UpdateImage(Bitmap _ico, int _h)
        {
            // Sizes the control to show exactly one frame. For example, a 60x120 strip with _h =
            // 30 gives a 60x30 control with four frames, at rows y = 0, 30, 60 and 90.
            ico = _ico;
            h = _h;
            Width = ico.Width;
            Height = h;
            Invalidate();
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool Beselect
        {
            get { return beselect; }
            set
            {
                // Clearing the selection resets butType to frame 0 (ButTypes.Nomal), not to
                // State1. A remapped normal frame therefore appears only after the next mouse or
                // enabled event.
                if (value == false)
                {
                    butType = ButTypes.Nomal;
                }
                beselect = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 文字是否居中
        /// </summary>
        public bool TextCenter
        {
            get { return textcenter; }
            set
            {
                textcenter = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 显示的文字
        /// </summary>
        public string DrawText
        {
            get { return text; }
            set
            {
                text = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 文字的输出开始点 textcenter==false
        /// </summary>
        public Point Textpoint
        {
            get { return textpoint; }
            set
            {
                textpoint = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 当被选中时候显示的图片
        /// </summary>
        public int SelectedState
        {
            get { return selectedState; }
            // Setting does not repaint; the new frame appears on the next paint.
            set { selectedState = value; }
        }

        /// <summary>
        /// 被选中时候显示的文字颜色
        /// </summary>
        public Color ForeColorBeSelect
        {
            get { return foreColorBeSelect; }
            set { foreColorBeSelect = value; }
        }

        /// <summary>
        /// 改变无法点击时候的文字颜色
        /// </summary>
        public Color UnableForeColor
        {
            get { return unableForeColor; }
            set { unableForeColor = value; }
        }

        /// <summary>
        /// 是否替换背景
        /// </summary>
        public bool IfOwnerDrawBackGround
        {
            get { return ifOwnerDrawBackGround; }
            set { ifOwnerDrawBackGround = value; }
        }

        /// <summary>
        /// Fills the whole client area with a vertical gradient between two fixed colours. The
        /// brush is disposed after the fill.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (ifOwnerDrawBackGround)
            {
                LinearGradientBrush lgb = new LinearGradientBrush(ClientRectangle,
                    Color.FromArgb(139, 196, 89), Color.FromArgb(92, 149, 42),
                    LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(lgb, ClientRectangle);
                lgb.Dispose();
            }
            else
            {
                base.OnPaintBackground(e);
            }
        }

        /// <summary>
        /// Frame priority is: disabled (state4), then selected (selectedState), then whatever the
        /// mouse handlers left in butType. Because the override is written back into butType, it
        /// persists after the paint.
        /// </summary>
        private void TitileButton_Paint(object sender, PaintEventArgs e)
        {
            //绘制图片
            if (ico != null)
            {
                if (!Enabled)
                {
                    butType = state4;
                }
                else if (beselect)
                {
                    butType = selectedState;
                }
                // Source rectangle for the chosen frame. With h = 30 and butType = 2 it is (0, 60,
                // Width, 30), copied to the top of the control.
                br = new Rectangle(0, h * butType, Width, h);
                e.Graphics.DrawImage(ico, new Rectangle(0, 0, Width, h), br, GraphicsUnit.Pixel);
            }
            //显示文字
            if (text != null)
            {
                // Text colour priority: selected uses ForeColorBeSelect even when disabled;
                // otherwise ForeColor when enabled and unableForeColor when disabled. Textpoint is
                // used only when TextCenter is false.
                if (beselect)
                {
                    if (textcenter)
                    {
                        e.Graphics.DrawString(text, Font, new SolidBrush(ForeColorBeSelect),
                            ClientRectangle, sf);
                    }
                    else
                    {
                        e.Graphics.DrawString(text, Font, new SolidBrush(ForeColorBeSelect),
                            textpoint);
                    }
                }
                else
                {
                    if (Enabled)
                    {
                        if (textcenter)
                        {
                            e.Graphics.DrawString(text, Font, new SolidBrush(ForeColor), ClientRectangle, sf);
                        }
                        else
                        {
                            e.Graphics.DrawString(text, Font, new SolidBrush(ForeColor), textpoint);
                        }
                    }
                    else
                    {
                        if (textcenter)
                        {
                            e.Graphics.DrawString(text, Font, new SolidBrush(unableForeColor), ClientRectangle, sf);
                        }
                        else
                        {
                            e.Graphics.DrawString(text, Font, new SolidBrush(unableForeColor), textpoint);
                        }
                    }
                }
            }
        }

        private void TitileButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Input is ignored only when the button is both selected and disabled. In the other
            // selected or disabled cases butType still changes, but the paint handler replaces it
            // with selectedState or state4.
            if (beselect && !Enabled)
            {
                return;
            }
            butType = state1;
            // Refresh paints immediately, so hover and press frames show without waiting for the
            // message loop.
            Refresh();
        }

        private void TitileButton_MouseLeave(object sender, EventArgs e)
        {
            if (beselect && !Enabled)
            {
                return;
            }
            butType = state1;
            Refresh();
        }

        private void TitileButton_MouseEnter(object sender, EventArgs e)
        {
            if (beselect && !Enabled)
            {
                return;
            }
            butType = state2;
            Refresh();
        }

        private void TitileButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (beselect && !Enabled)
            {
                return;
            }
            butType = state3;
            Refresh();
        }

        /// <summary>
        /// State1..State4 setters do not repaint or update butType; a new index takes effect at the
        /// next event that assigns it.
        /// </summary>
        public int State1
        {
            get { return state1; }
            set { state1 = value; }
        }

        public int State2
        {
            get { return state2; }
            set { state2 = value; }
        }

        public int State3
        {
            get { return state3; }
            set { state3 = value; }
        }

        public int State4
        {
            get { return state4; }
            set { state4 = value; }
        }

        private void TitileButton_EnabledChanged(object sender, EventArgs e)
        {
            // Switching the enabled state picks the disabled frame or returns to the normal frame,
            // then schedules a repaint.
            if (!Enabled)
            {
                butType = state4;
            }
            else
            {
                butType = state1;
            }
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a fully transparent BackColor and double buffering, then attaches the mouse, paint
        /// and EnabledChanged handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TitileButton
            // 
            this.BackColor = Color.FromArgb(0, 0, 0, 0);
            this.DoubleBuffered = true;
            this.Name = "TitileButton";
            this.Size = new Size(195, 58);
            this.MouseLeave += new EventHandler(this.TitileButton_MouseLeave);
            this.Paint += new PaintEventHandler(this.TitileButton_Paint);
            this.MouseDown += new MouseEventHandler(this.TitileButton_MouseDown);
            this.MouseUp += new MouseEventHandler(this.TitileButton_MouseUp);
            this.EnabledChanged += new EventHandler(this.TitileButton_EnabledChanged);
            this.MouseEnter += new EventHandler(this.TitileButton_MouseEnter);
            this.ResumeLayout(false);
        }
    }
}
