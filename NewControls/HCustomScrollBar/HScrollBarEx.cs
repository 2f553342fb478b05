/*
 * Paints only a gray thumb whose size and position come from Minimum, Maximum and Value. It takes
 * no input, and each property setter repaints it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HCustomScrollBar
{
    /// <summary>
    /// 皮肤横滚动条：在 Minimum..Maximum 范围内按 Value 画出灰色滑块。
    /// </summary>
    public class HScrollBarEx : Control
    {
        private int value, minimum, maximum = 100;

        public HScrollBarEx()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Height = 15;
        }

        public int Value { get { return value; } set { this.value = value; Invalidate(); } }
        public int Minimum { get { return minimum; } set { minimum = value; Invalidate(); } }
        public int Maximum { get { return maximum; } set { maximum = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            int range = Math.Max(Maximum, 1);
            int thumb = Math.Max(Width * Math.Max(Minimum, 1) / range, 8);
            // Minimum sets the thumb's share of the width, and Value runs from 0 to
            // Maximum-Minimum. For example, with Width 200, Minimum 20 and Maximum 100 the thumb
            // is 40 px, and Value 40 puts it at 160*40/80 = 80.
            int left = (Width - thumb) * Math.Max(Value, 0) / Math.Max(range - Minimum, 1);
            // Clamped, so a Value past Maximum-Minimum leaves the thumb at the right edge. A
            // negative Value was already treated as 0.
            e.Graphics.FillRectangle(Brushes.Gray, new Rectangle(Math.Min(left, Width - thumb), 0, thumb, Height));
        }
    }
}
