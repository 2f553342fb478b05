/*
 * A user control that paints a captured snapshot of another form over itself, optionally darkened,
 * with a centered loading picture on top. GetNewBackImage must run after Of is set. It grabs the
 * form through GetWindow, which makes the window print itself into a GDI memory bitmap and copies
 * that into a managed Bitmap. OnPaint then draws that bitmap (bk) at the same client coordinates,
 * and draws nothing until a snapshot exists. TransparentBG and Alpha only store their value and
 * invalidate; the painting shown does not read them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace GarviLin
{
	/// <summary>
	/// OpaqueLayer 的摘要说明。
	/// </summary>
	public class MyOpaqueLayer : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// The form to capture. GetNewBackImage reads of.Handle, so this must be set before that
        /// call.
        /// </summary>
        private  OpaqueForm of;
		public OpaqueForm Of
		{
			get{return of;}
			set{of=value;}
		}

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateDC(string lpszDriver, string lpszDevice,string lpszOutput, IntPtr lpInitData);

        [DllImport("gdi32.dll")]
        public static extern int BitBlt(IntPtr hdcDest,int nXDest,int nYDest,int nWidth,int nHeight,IntPtr hdcSrc,int nXSrc,int nYSrc,uint dwRop);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc,int nWidth,int nHeight);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc,IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern int DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern bool PrintWindow(IntPtr hwnd,IntPtr hdcBlt,uint nFlags);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hwnd);

        private System.Windows.Forms.PictureBox pictureBox_Loading;

        private bool _transparentBG=true;
        /// <summary>
        /// Replaced by the constructor's Alpha argument; the parameterless constructor also passes
        /// 125.
        /// </summary>
        private int _alpha=125;
        
        /// <summary>
        /// Latest snapshot, replaced on each GetNewBackImage call and read by OnPaint.
        /// </summary>
        private System.Drawing.Bitmap bk;

        public System.Drawing.Bitmap LoadingBitmap
        {
            get
            {
                // The as-cast yields null when the picture holds an Image that is not a Bitmap.
                return (this.pictureBox_Loading.Image as Bitmap);
            }
            set
            {
                this.pictureBox_Loading.Image=value;
            }
        }
        private System.ComponentModel.Container components = new System.ComponentModel.Container();

        /// <summary>
        /// Defaults to alpha 125 with the loading picture visible.
        /// </summary>
        public MyOpaqueLayer(): this(125, true)
        {
        }


        public MyOpaqueLayer(int Alpha,bool showLoadingImage)
		{
            this._alpha = Alpha;
            this.DoubleBuffered = true;
            // The loading picture always exists, so LoadingBitmap works; it shows only when asked.
            pictureBox_Loading = new System.Windows.Forms.PictureBox();
            pictureBox_Loading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBox_Loading.Image = StaticImageTools.LoadingImage;
            // Centers the picture using the control's size at construction. With Anchor None,
            // WinForms then moves it proportionally when the layer is resized, so it stays roughly
            // centered.
            pictureBox_Loading.Location = new Point((this.Width - pictureBox_Loading.Width) / 2, (this.Height - pictureBox_Loading.Height) / 2);
            pictureBox_Loading.Anchor = System.Windows.Forms.AnchorStyles.None;
            pictureBox_Loading.Visible = showLoadingImage;
            this.Controls.Add(pictureBox_Loading);
		}




        /// <summary>
        /// Has no body; calling it has no effect.
        /// </summary>
        public void ShowDeleteSoft()
        {
        }


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only the components container is released here. Child controls such as the picture
			// box are disposed by the base Control disposal.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (bk !=null)
            {
                // Source and destination rectangles are both ClientRectangle, so the snapshot is
                // drawn 1:1 from its top-left corner with no scaling.
                e.Graphics.DrawImage(bk, this.ClientRectangle, this.ClientRectangle,GraphicsUnit.Pixel);
            }
        }

        public void GetNewBackImage(bool ifdrawGray)
        {
            bk  = GetWindow(of.Handle);
           
            if (ifdrawGray)
            {
                Graphics g = Graphics.FromImage(bk);

                // Black at alpha 50 of 255 over the whole bitmap darkens it by about 20%.
                g.FillRectangle(new SolidBrush(Color.FromArgb(50, 0, 0, 0)), new Rectangle(0, 0, bk.Width, bk.Height));

                // Releases the Graphics before the bitmap is painted by OnPaint.
                g.Dispose();
            }
        }

		[Category("myOpaqueLayer"), Description("是否使用透明,默认为True")]
        public bool TransparentBG
        {
            get{return _transparentBG;}
            // Invalidate queues a repaint of the layer.
            set{_transparentBG=value;Invalidate();}
        }

        [Category("myOpaqueLayer"), Description("设置透明度")]
        public int Alpha
        {
            set { _alpha = value; Invalidate(); }
            get { return _alpha; }
        }
        


		private void InitializeComponent()
		{
           
        }

        #region ***截取指定的一个窗体的图片(通过其指定的wnd句柄)
        /// <summary>
        /// 截取指定的一个窗体的图片(通过其指定的wnd句柄)
        /// </summary>
        public static  Bitmap GetWindow(IntPtr hWnd)
        {

            // GetWindowDC covers the whole window, frame included, which matches
            // Control.Width/Height being the outer bounds.
            IntPtr hscrdc = GetWindowDC(hWnd);
           
            //获取要截取的窗口本身大小

            Control c = Control.FromHandle(hWnd);

            // Control.FromHandle returns null for a handle that is not a WinForms control in this
            // process; then c.Width throws.
            int width = c.Width;

            int height = c.Height;

            //创建兼容画布
            IntPtr hbitmap = CreateCompatibleBitmap(hscrdc, width, height);



            IntPtr hmemdc = CreateCompatibleDC(hscrdc);

           
           


            // The bitmap has to be selected into the memory DC so that PrintWindow's drawing lands
            // in it. Flag 0 prints the entire window rather than only its client area.
            SelectObject(hmemdc, hbitmap);
            PrintWindow(hWnd, hmemdc, 0);


            Bitmap bmp=Bitmap.FromHbitmap(hbitmap);

            DeleteDC(hscrdc);
            DeleteDC(hmemdc);
            // FromHbitmap made its own copy; the handle goes once no DC holds it.
            DeleteObject(hbitmap);
            return bmp;
        }
        #endregion
	}
}
