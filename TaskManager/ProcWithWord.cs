/*
 * A panel that draws a progress bar. It fills a width proportional to NowIndex / Sum with either a
 * vertical gradient or a solid colour, optionally writes a percent or "n/sum" label, and finally
 * outlines itself in grey. The control's Region is an octagon with clipped corners, rebuilt from
 * the current size on every Resize. Setting NowIndex raises TaskProgress, and also TaskComplete
 * when the value equals Sum, before a repaint is requested on the control's own thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace TaskManager{
    public class ProcWithWord : Panel
    {
        private IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.BackColor = Color.White;
            this.Size = new Size(183, 22);
            this.Paint += new PaintEventHandler(this.ProcWithWord_Paint);
            this.Resize += new EventHandler(this.ProcWithWord_Resize);
            base.ResumeLayout(false);
        }
        [Category("Behavior"), Description("Is raised, when the client size changed.")]
        public event EventHandler TaskComplete;
        public event EventHandler TaskProgress;
        /// <summary>
        /// gp is the clipping outline assigned to Region. bord is the same shape pulled in by one
        /// pixel on the right and bottom, so the border pen stays inside the visible area.
        /// </summary>
        private GraphicsPath gp = new GraphicsPath();
        private GraphicsPath bord = new GraphicsPath();
        public ListViewItem item;
        private int nowIndex;
        /// <summary>
        /// Divisor for both the bar width and the percent label. NowIndex accepts only values from
        /// 0 to this number.
        /// </summary>
        private int sum = 100;
        private Color indexColor = Color.Red;
        private Color beginLinearGradient = Color.FromArgb(0x8b, 0xc4, 0x59);
        private Color endLinearGradient = Color.FromArgb(0x5c, 0x95, 0x2a);
        private PrcType pt = PrcType.LinearGradien;
        private bool showText = true;
        private ShowTextStatly showTextStaly = ShowTextStatly.Prc;
        /// <summary>
        /// Unlike the parameterless constructor, this one builds no paths or Region and leaves
        /// DoubleBuffered off. The outline and clipping therefore appear only after the first
        /// Resize.
        /// </summary>
        public ProcWithWord(int _sum)
        {
            this.InitializeComponent();
            this.sum = _sum;
        }
        public ProcWithWord()
        {
            this.InitializeComponent();
            this.NewRegion();
            this.BordRegion();
            this.Region = new Region(this.gp);
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// Builds the clip octagon by cutting 2 to 3 pixels off each corner. At 183x22 the points
        /// are (2,0), (0,2), (0,19), (2,22), (180,22), (183,19), (183,2) and (180,0).
        /// </summary>
        private void NewRegion()
        {
            this.gp = new GraphicsPath();
            Point[] points = new Point[8];
            points[0] = new Point(2, 0);
            points[1] = new Point(0, 2);
            points[2] = new Point(0, base.Height - 3);
            points[3] = new Point(2, base.Height);
            points[4] = new Point(base.Width - 3, base.Height);
            points[5] = new Point(base.Width, base.Height - 3);
            points[6] = new Point(base.Width, 2);
            points[7] = new Point(base.Width - 3, 0);
            this.gp.AddPolygon(points);
        }
        /// <summary>
        /// Same octagon, but with the right and bottom edges at Width-1 and Height-1 so a 1-pixel
        /// pen lands on visible pixels. At 183x22 the far corner becomes (180,21) and (182,19).
        /// </summary>
        private void BordRegion()
        {
            this.bord = new GraphicsPath();
            Point[] points = new Point[8];
            points[0] = new Point(2, 0);
            points[1] = new Point(0, 2);
            points[2] = new Point(0, base.Height - 3);
            points[3] = new Point(2, base.Height - 1);
            points[4] = new Point(base.Width - 3, base.Height - 1);
            points[5] = new Point(base.Width - 1, base.Height - 3);
            points[6] = new Point(base.Width - 1, 2);
            points[7] = new Point(base.Width - 3, 0);
            this.bord.AddPolygon(points);
        }
        public int NowIndex
        {
            get
            {
                return this.nowIndex;
            }
            set
            {
                // Values outside 0..sum are ignored without raising events. A value inside the
                // range raises TaskProgress even if it equals the current value. With Sum = 100,
                // setting 100 raises TaskProgress and then TaskComplete, while setting 101 does
                // nothing.
                if ((value >= 0) && (value <= this.sum))
                {
                    this.nowIndex = value;
                    // This check always passes after the range check above; the handlers run on
                    // the caller's thread before the repaint is requested.
                    if (value <= this.Sum)
                    {
                        if (this.TaskProgress != null)
                        {
                            EventArgs e = new EventArgs();
                            this.TaskProgress(this, e);
                        }
                        if ((value == this.Sum) && (this.TaskComplete != null))
                        {
                            EventArgs e = new EventArgs();
                            this.TaskComplete(this, e);
                        }
                    }
                    // Set on the transfer's thread: the repaint goes to the bar's own thread (see TaskManagerEx.Refresh).
                    if (!this.InvokeRequired)
                        this.Invalidate();
                    else try { this.BeginInvoke(new MethodInvoker(this.Invalidate)); }
                    catch (InvalidOperationException) { }
                }
            }
        }
        public int Sum
        {
            get
            {
                return this.sum;
            }
            set
            {
                // Resets progress to 0 without raising any event and without checking the new
                // value.
                this.sum = value;
                this.nowIndex = 0;
                this.Invalidate();
            }
        }
        public Color IndexColor
        {
            get
            {
                return this.indexColor;
            }
            set
            {
                this.indexColor = value;
                this.Invalidate();
            }
        }
        public Color BeginLinearGradient
        {
            get
            {
                return this.beginLinearGradient;
            }
            set
            {
                this.beginLinearGradient = value;
                this.Invalidate();
            }
        }
        public Color EndLinearGradient
        {
            get
            {
                return this.endLinearGradient;
            }
            set
            {
                this.endLinearGradient = value;
                this.Invalidate();
            }
        }
        public PrcType Pt
        {
            get
            {
                return this.pt;
            }
            set
            {
                this.pt = value;
                this.Invalidate();
            }
        }
        public bool ShowText
        {
            get
            {
                return this.showText;
            }
            set
            {
                this.showText = value;
                this.Invalidate();
            }
        }
        public ShowTextStatly ShowTextStaly
        {
            get
            {
                return this.showTextStaly;
            }
            set
            {
                this.showTextStaly = value;
                this.Invalidate();
            }
        }
        public int TaskProgressSum()
        {
            if (this.TaskProgress != null)
            {
                // Returns how many handlers are attached to TaskProgress, or 0 when none are.
                return this.TaskProgress.GetInvocationList().Length;
            }
            return 0;
        }
        private void ProcWithWord_Paint(object sender, PaintEventArgs e)
        {
            if (this.nowIndex > 0)
            {
                Rectangle rc;

                // Bar width is rounded from Width * nowIndex / sum. For example, Width 183 at 50
                // of 100 gives 91.5, which Convert.ToInt32 rounds to 92. Nothing is filled while
                // nowIndex is 0.
                int width = Convert.ToInt32(this.Width * ((double)this.nowIndex / this.sum));
                rc = new Rectangle(0, 0, width, this.Height);
                switch (this.pt)
                {
                    case PrcType.LinearGradien:
                        {
                            LinearGradientBrush brush = new LinearGradientBrush(rc, this.beginLinearGradient, this.endLinearGradient, LinearGradientMode.Vertical);
                            e.Graphics.FillRectangle(brush, rc);
                            break;
                        }
                    case PrcType.Color:
                        e.Graphics.FillRectangle(new SolidBrush(this.indexColor), rc);
                        break;
                }
            }
            if (this.showText)
            {
                switch (this.showTextStaly)
                {
                    case ShowTextStatly.Prc:
                        {
                            // Percent is rounded the same way: 1 of 3 gives 33.33, shown as "33%". A Sum of 0 shows "0%".
                            int percent = (this.sum == 0) ? 0 : Convert.ToInt32((double)this.nowIndex / this.sum * 100.0);
                            // The label starts at a fixed 20 pixels left of centre and 2 pixels
                            // down. The text width is not measured.
                            e.Graphics.DrawString(percent.ToString() + "%", this.Font, new SolidBrush(this.ForeColor), new PointF((float)((this.Width / 2) - 20), 2f));
                            break;
                        }
                    case ShowTextStatly.Sum:
                        e.Graphics.DrawString(this.nowIndex.ToString() + "/" + this.sum.ToString(), this.Font, new SolidBrush(this.ForeColor), new PointF((float)((this.Width / 2) - 20), 2f));
                        break;
                }
            }
            // The border is drawn last so it sits on top of both the fill and the label.
            e.Graphics.DrawPath(new Pen(new SolidBrush(Color.FromArgb(0x7f, 0x7f, 0x7f)), 1f), this.bord);
        }
        private void ProcWithWord_Resize(object sender, EventArgs e)
        {
            // Both paths depend on the current size, so they are rebuilt before the Region is
            // replaced.
            this.NewRegion();
            this.BordRegion();
            this.Region = new Region(this.gp);
        }
    }
}
