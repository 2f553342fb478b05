/*
 * Paints an optional channel image stretched over the whole control, then a thumb sized and placed
 * from Minimum, Maximum and Value. The thumb is drawn from V_ThumbMiddleImage_Normal, or as a gray
 * block when that image is null. It takes no input. The value setters repaint at once, while the
 * image properties take effect at the next paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VCustomScrollBar
{
    /// <summary>
    /// 皮肤竖滚动条：在 Minimum..Maximum 范围内按 Value 画出滑块；未设置图片时画成灰色。
    /// </summary>
    public class VScrollBarEx : Control
    {
        /// <summary>
        /// Maximum starts at 100 and the others at 0, so a new bar shows a thumb at least 8 px tall
        /// at the top.
        /// </summary>
        private int value, minimum, maximum = 100;

        public VScrollBarEx()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Width = 15;
        }

        public int Value { get { return value; } set { this.value = value; Invalidate(); } }
        public int Minimum { get { return minimum; } set { minimum = value; Invalidate(); } }
        public int Maximum { get { return maximum; } set { maximum = value; Invalidate(); } }

        public Image V_ChannelImage_Normal { get; set; }
        public Image V_UpArrowImage_Normal { get; set; }
        public Image V_UpArrowImage_Over { get; set; }
        public Image V_UpArrowImage_Down { get; set; }
        public Image V_DownArrowImage_Normal { get; set; }
        public Image V_DownArrowImage_Over { get; set; }
        public Image V_DownArrowImage_Down { get; set; }
        public Image V_ThumbTopImage_Normal { get; set; }
        public Image V_ThumbTopImage_Over { get; set; }
        public Image V_ThumbTopImage_Down { get; set; }
        public Image V_ThumbMiddleImage_Normal { get; set; }
        public Image V_ThumbMiddleImage_Over { get; set; }
        public Image V_ThumbMiddleImage_Down { get; set; }
        public Image V_ThumbBottomImage_Normal { get; set; }
        public Image V_ThumbBottomImage_Over { get; set; }
        public Image V_ThumbBottomImage_Down { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The channel is drawn first so the thumb covers it.
            if (V_ChannelImage_Normal != null)
                e.Graphics.DrawImage(V_ChannelImage_Normal, ClientRectangle);
            int range = Math.Max(Maximum, 1);
            int thumb = Math.Max(Height * Math.Max(Minimum, 1) / range, 8);
            // Example: Height 300, Minimum 30, Maximum 100, Value 35 gives a thumb of 300*30/100 =
            // 90 and a top of 210*35/70 = 105. Value 70 reaches the bottom at 210, and Math.Min
            // keeps larger values there.
            int top = (Height - thumb) * Math.Max(Value, 0) / Math.Max(range - Minimum, 1);
            Rectangle r = new Rectangle(0, Math.Min(top, Height - thumb), Width, thumb);
            // Only the Normal middle image is drawn in this method, stretched over the whole thumb
            // rectangle.
            if (V_ThumbMiddleImage_Normal != null)
                e.Graphics.DrawImage(V_ThumbMiddleImage_Normal, r);
            else
                e.Graphics.FillRectangle(Brushes.Gray, r);
        }
    }
}
