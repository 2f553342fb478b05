/*
 * Draws a progress bar whose outline has its corners cut, so the control is clipped to that
 * outline. The left part of the bar is filled in proportion to NowIndex out of Sum, using a solid
 * colour, a vertical gradient or a tiled image. Text can be drawn over the fill, and a grey border
 * is drawn last. Every setter except BitForImageStaly calls Invalidate, which makes Paint redraw.
 * Resize rebuilds both outline paths and the clip region.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GarviLin
{
    public partial class ProcWithWord : UserControl
    {
        private int nowIndex;
        /// <summary>
        /// gp is the outline used as the control's Region, and bord is the outline drawn as the
        /// border. Both start as empty paths until NewRegion and BordRegion fill them.
        /// </summary>
        private GraphicsPath gp = new GraphicsPath();
        private GraphicsPath bord = new GraphicsPath();
        public ProcWithWord(int _sum)
        {
            InitializeComponent();
            this.sum = _sum;
        }
        public ProcWithWord()
        {
            InitializeComponent();
            NewRegion();
            BordRegion();
            this.Region = new Region(gp);
        }
        /// <summary>
        /// Builds an eight-point outline that cuts 2 to 3 pixels off each corner and reaches the
        /// full Width and Height. At the designer size of 183x22 the points run
        /// (2,0),(0,2),(0,19),(2,22),(180,22),(183,19),(183,2),(180,0).
        /// </summary>
        private void NewRegion()
        {
            gp = new GraphicsPath();
            Point[] points = new Point[]
            {
                new Point(2,0),
                new Point(0,2),
                new Point(0,this.Height-3),
                new Point(2,this.Height),
                new Point(this.Width-3,this.Height),
                new Point(this.Width,this.Height-3),
                new Point(this.Width,2),
                new Point(this.Width-3,0)
            };
            gp.AddPolygon(points);
        }
        /// <summary>
        /// Uses the same shape as NewRegion, but the right and bottom edges sit at Width-1 and
        /// Height-1. This keeps the 1-pixel border pen inside the clip region, where it stays
        /// visible.
        /// </summary>
        private void BordRegion()
        {
            bord = new GraphicsPath();
            Point[] points = new Point[]
            {
                new Point(2,0),
                new Point(0,2),
                new Point(0,this.Height-3),
                new Point(2,this.Height-1),
                new Point(this.Width-3,this.Height-1),
                new Point(this.Width-1,this.Height-3),
                new Point(this.Width-1,2),
                new Point(this.Width-3,0)
            };
            bord.AddPolygon(points);
        }
        #region PublicParameter
        private int sum = 100;
        public int NowIndex
        {
            get { return nowIndex; }
            // Negative values are ignored. Values above Sum are stored as they are, so the fill
            // becomes wider than Width and the Region cuts it off.
            set { if (value >= 0) { nowIndex = value; this.Invalidate(); } }
        }
        public int Sum
        {
            get { return sum; }
            // Changing the total sets progress back to zero.
            set { sum = value; nowIndex = 0; this.Invalidate(); }
        }
        private Color indexColor = Color.Red;
        public Color IndexColor
        {
            get { return indexColor; }
            set { indexColor = value; this.Invalidate(); }
        }
        private Color beginLinearGradient = Color.FromArgb(139, 196, 89);
        public Color BeginLinearGradient
        {
            get { return beginLinearGradient; }
            set { beginLinearGradient = value; this.Invalidate(); }
        }
        private Color endLinearGradient = Color.FromArgb(92, 149, 42);
        public Color EndLinearGradient
        {
            get { return endLinearGradient; }
            set { endLinearGradient = value; this.Invalidate(); }
        }
        private PrcType pt = PrcType.LinearGradien;
        public PrcType Pt
        {
            get { return pt; }
            set { pt = value; this.Invalidate(); }
        }
        private bool showText = true;
        public bool ShowText
        {
            get { return showText; }
            set { showText = value; this.Invalidate(); }
        }
        private Bitmap bitForImageStaly;
        public Bitmap BitForImageStaly
        {
            get { return bitForImageStaly; }
            // This setter does not invalidate, so a new image appears only at the next repaint.
            set { bitForImageStaly = value; }
        }
        private ShowTextStatly showTextStaly;
        public ShowTextStatly ShowTextStaly
        {
            get { return showTextStaly; }
            set { showTextStaly = value; this.Invalidate(); }
        }
        #endregion
        private void ProcWithWord_Paint(object sender, PaintEventArgs e)
        {
            if (nowIndex > 0)
            {
                // The fill width is Width times nowIndex/sum, rounded. For example, Width 183 with
                // 30 of 100 gives 54.9, which rounds to 55.
                int w = Convert.ToInt32(this.Width * ((nowIndex * 1.0) / ((sum * 1.0))));
                // A very small fraction can round to 0, for example 1 of 1000 on 183 pixels.
                // Returning here also skips the text and the border for that paint.
                if (w <= 0) return;
                Rectangle myRec = new Rectangle(0, 0, w, this.Height);
                switch (pt)
                {
                    case PrcType.Color:
                        e.Graphics.FillRectangle(new SolidBrush(indexColor), myRec);
                        break;
                    case PrcType.LinearGradien:
                        // The gradient runs from top to bottom over the filled rectangle only.
                        LinearGradientBrush lgb = new LinearGradientBrush(myRec, beginLinearGradient, endLinearGradient, LinearGradientMode.Vertical);
                        e.Graphics.FillRectangle(lgb, myRec);
                        break;
                    case PrcType.Image:
                        // With no image set there is nothing to fill with.
                        if (bitForImageStaly == null) break;
                        TextureBrush tBrush = new TextureBrush(bitForImageStaly);
                        e.Graphics.FillRectangle(tBrush, myRec);
                        break;
                }
            }
            if (showText)
            {
                switch (showTextStaly)
                {
                    case ShowTextStatly.Sum:
                        // The text is placed 20 pixels left of centre and 3 pixels down, without
                        // measuring the string.
                        e.Graphics.DrawString(nowIndex.ToString() + "/" + sum.ToString(), this.Font, new SolidBrush(this.ForeColor), new PointF((this.Width / 2 - 20), 3));
                        break;
                    case ShowTextStatly.Prc:
                        // 3 of 10 gives 30. Convert.ToInt32 rounds halves to even. A Sum of 0 shows 0.
                        int percent = sum == 0 ? 0 : Convert.ToInt32((nowIndex * 1.0) / (sum * 1.0) * 100);
                        e.Graphics.DrawString(percent.ToString() + "%", this.Font, new SolidBrush(this.ForeColor), new PointF((this.Width / 2 - 20), 3));
                        break;
                }
            }
            // The border is drawn last so it lies on top of the fill and the text.
            e.Graphics.DrawPath(new Pen(new SolidBrush(Color.FromArgb(127, 127, 127)), 1), bord);
        }

        private void ProcWithWord_Resize(object sender, EventArgs e)
        {
            NewRegion();
            BordRegion();
            // The Region is rebuilt on every resize, so the clipping matches the new size.
            this.Region = new Region(gp);
        }
    }
}
