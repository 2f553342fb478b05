/*
 * Draws a white panel as a progress bar with cut corners. The clip region trims each corner, the
 * paint handler fills a bar in proportion to nowIndex over sum, can write the value as a count or
 * a percentage, and then outlines the border path. Setting NowIndex is the only path that raises
 * TaskProgress and, at the end value, TaskComplete; the other setters only invalidate. Resize
 * rebuilds both paths from the current size, so the clipping and the outline follow the control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TaskManager
{
    public class ProcWithWord : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Releases the designer container only when called through Dispose rather than from a
        /// finalizer, then lets Panel release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Sets the default 183 by 22 white look and hooks Paint and Resize; the Resize hook is
        /// what keeps the clip region in step with the size.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ProcWithWord
            // 
            this.BackColor = Color.White;
            this.Size = new System.Drawing.Size(183, 22);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ProcWithWord_Paint);
            this.Resize += new System.EventHandler(this.ProcWithWord_Resize);
            this.ResumeLayout(false);

        }

        #region Handle Event
        /// <summary>
        /// Backing delegates for the two custom events; the accessors below only combine and remove
        /// handlers on them, and the NowIndex setter invokes them.
        /// </summary>
        private EventHandler taskCompleteHandler;
        private EventHandler taskProgressHandler;
        [Category("Behavior"),
        Description("Is raised, when the client size changed.")]
        public event EventHandler TaskComplete 
        {       
            add
            {
                taskCompleteHandler += value;
            }
            remove
            {
                taskCompleteHandler -= value;
            }
        }

        public event EventHandler TaskProgress
        {
            add
            {
                taskProgressHandler += value;
            }

            remove
            {
                taskProgressHandler -= value;
            }
        }
        #endregion

        #region Declare
        /// <summary>
        /// gp is the outline used for Region, and bord is the outline drawn as the border.
        /// NewRegion and BordRegion replace both whenever they run.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath gp
            = new System.Drawing.Drawing2D.GraphicsPath();

        private System.Drawing.Drawing2D.GraphicsPath bord
            = new System.Drawing.Drawing2D.GraphicsPath();

        /// <summary>
        /// sum is the value that means complete, 100 by default; nowIndex is the current step and
        /// stays between 0 and sum through the setters.
        /// </summary>
        private int sum = 100;
        private int nowIndex;


        private System.Drawing.Color indexColor = Color.Red;
        private Color beginLinearGradient = System.Drawing.Color.FromArgb(139, 196, 89);
        private Color endLinearGradient = System.Drawing.Color.FromArgb(92, 149, 42);

        /// <summary>
        /// Default look is a vertical green gradient fill with a percentage label.
        /// </summary>
        private PrcType pt = PrcType.LinearGradien;

        private bool showText = true;
        private ShowTextStatly showTextStaly = ShowTextStatly.Prc;

       
        /// <summary>
        /// Row this bar belongs to; TaskManagerEx reads item.Index to step on to the next row.
        /// </summary>
        public ListViewItem item;
        #endregion

        #region Constructor

        /// <summary>
        /// Stores the given total in place of the default 100.
        /// </summary>
        public ProcWithWord(int _sum)
        {
            InitializeComponent();

            sum = _sum;
        }
        /// <summary>
        /// Builds both paths from the designer size and clips the panel to gp; double buffering
        /// keeps the frequent repaints caused by NowIndex from flickering.
        /// </summary>
        public ProcWithWord()
        {
            InitializeComponent();

            NewRegion();
            BordRegion();
            this.Region = new Region(gp);
            this.DoubleBuffered = true;
        }

        /// <summary> 
        /// Region
        /// </summary> 
        private void NewRegion()
        {
            // Eight points cut each corner diagonally, by 2 pixels at the left and top and by 3 at
            // the right and bottom; at the default 183 by 22 size the top edge runs from (2,0) to
            // (180,0).
            gp = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Point[] pi = new System.Drawing.Point[8];
            pi[0] = new Point(2, 0);
            pi[1] = new Point(0, 2);
            pi[2] = new Point(0, Height - 3);
            pi[3] = new Point(2, Height);
            pi[4] = new Point(Width - 3, Height);
            pi[5] = new Point(Width, Height - 3);

            pi[6] = new Point(Width, 2);
            pi[7] = new Point(Width - 3, 0);

            gp.AddPolygon(pi);
        }
        private void BordRegion()
        {
            // Same outline pulled in one pixel at the right and bottom (Width - 1, Height - 1), so
            // the 1-pixel pen stroke falls on pixels inside the clip region; at width 183 the
            // right edge is at x = 182.
            bord = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Point[] pi = new System.Drawing.Point[8];
            pi[0] = new Point(2, 0);
            pi[1] = new Point(0, 2);
            pi[2] = new Point(0, Height - 3);
            pi[3] = new Point(2, Height - 1);
            pi[4] = new Point(Width - 3, Height - 1);
            pi[5] = new Point(Width - 1, Height - 3);

            pi[6] = new Point(Width - 1, 2);
            pi[7] = new Point(Width - 3, 0);

            bord.AddPolygon(pi);
        }
        #endregion

        #region Properties
        public int NowIndex
        {
            get
            {
                return nowIndex;
            }
            set
            {
                // Values below 0 or above sum are ignored, with no event and no repaint. An
                // accepted value raises TaskProgress every time, even when unchanged, and
                // TaskComplete as well when it equals Sum; the handlers run on the setter's thread
                // before the repaint is queued.
                if (value >= 0 && value <= sum)
                {
                    nowIndex = value;
                    if (value <= Sum)
                    {
                        if (this.taskProgressHandler != null)
                        {
                            EventArgs e = new EventArgs();
                            this.taskProgressHandler(this, e);
                        }
                        if (value == Sum && this.taskCompleteHandler != null)
                        {
                            EventArgs e = new EventArgs();
                            this.taskCompleteHandler(this, e);
                        }

                    }
                    this.Invalidate();
                }
            }
        }
        public int Sum
        {
            get
            {
                return sum;
            }
            set
            {
                // Changing the total restarts progress at 0 without raising TaskProgress or
                // TaskComplete.
                sum = value;
                nowIndex = 0;
                this.Invalidate();
            }
        }
        public Color IndexColor
        {
            get
            {
                return indexColor;
            }
            set
            {
                indexColor = value;
                this.Invalidate();
            }
        }
        public Color BeginLinearGradient
        {
            get
            {
                return beginLinearGradient;
            }
            set
            {
                beginLinearGradient = value;
                this.Invalidate();
            }
        }
        public Color EndLinearGradient
        {
            get
            {
                return endLinearGradient;
            }
            set
            {
                endLinearGradient = value;
                this.Invalidate();
            }
        }
        public PrcType Pt
        {
            get
            {
                return pt;
            }
            set
            {
                pt = value;
                this.Invalidate();
            }
        }

        public bool ShowText
        {
            get
            {
                return showText;
            }
            set
            {
                showText = value;
                this.Invalidate();
            }
        }
        public ShowTextStatly ShowTextStaly
        {
            get
            {
                return showTextStaly;
            }
            set
            {
                showTextStaly = value;
                this.Invalidate();
            }
        }
        #endregion

        #region Control Events
        private void ProcWithWord_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is filled at 0. Because the setter keeps nowIndex within 0..sum, reaching
            // this branch means sum is above 0.
            if (nowIndex > 0)
            {
                int length = 0;
                // Bar width is Width times the fraction done, and Convert.ToInt32 rounds ties to
                // the even integer: 50 of 100 at width 183 gives 91.5, which is drawn as 92.
                length = System.Convert.ToInt32(this.Width*(((double)nowIndex*1.0)/((double)sum*1.0)));
                Rectangle rect = new Rectangle(0, 0, length, this.Height);

                switch (pt)
                {
                    // The Image style draws no fill here.
                    case PrcType.Image:
                        break;

                    case PrcType.Color:
                        e.Graphics.FillRectangle(new System.Drawing.SolidBrush(indexColor), rect);
                        break;

                    case PrcType.LinearGradien:
                        System.Drawing.Drawing2D.LinearGradientBrush myLGB = new System.Drawing.Drawing2D.LinearGradientBrush(rect, beginLinearGradient, endLinearGradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                        e.Graphics.FillRectangle(myLGB, rect);
                        break;

                    default:
                        break;
                }
            }

            if (showText)
            {
                // Text starts 20 pixels left of the centre and 2 from the top; at width 183 that
                // is x = 71.
                switch (showTextStaly)
                {
                    case ShowTextStatly.Sum:
                        e.Graphics.DrawString(nowIndex.ToString() + "/" + sum.ToString(), this.Font, new System.Drawing.SolidBrush(this.ForeColor), new PointF(this.Width / 2 - 20, 2));
                        break;

                    case ShowTextStatly.Prc:
                        // One step of three gives 33.33, which rounds to 33%. A sum of 0 shows 0%.
                        int prc = (sum == 0) ? 0 : System.Convert.ToInt32((((double)nowIndex*1.0) / ((double)sum*1.0)) * 100);
                        e.Graphics.DrawString(prc.ToString() + "%", this.Font, new System.Drawing.SolidBrush(this.ForeColor), new PointF(this.Width / 2 - 20, 2));
                        break;

                    default:
                        break;
                }
            }

            // The border is drawn last, so it lies over both the fill and the text.
            e.Graphics.DrawPath(
                new Pen(new System.Drawing.SolidBrush(Color.FromArgb(127, 127, 127)), 1),
                bord
                );
        }

        /// <summary>
        /// Both paths depend on Width and Height, so each resize rebuilds them and resets the clip.
        /// </summary>
        private void ProcWithWord_Resize(object sender, System.EventArgs e)
        {
            NewRegion();
            BordRegion();
            this.Region = new Region(gp);
        }
        #endregion
    }
}
