/*
 * Static drawing helpers for a task manager strip: a task count, a progress bar with its percent
 * and task name, and a button image chosen by state. The four images are public static fields that
 * callers assign; any image still null is simply skipped. All text calls share one StringFormat
 * and change its Alignment before each DrawString, so every call sets the alignment it needs
 * first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace TaskManager {
    internal static class TaskManagerRenderer {
        public static Image TMButtonImage_Normal = null;
        public static Image TMButtonImage_Over = null;
        public static Image TMButtonImage_Down = null;
        public static Image TMProgressImage = null;
        private static StringFormat _stringFormat = null;

        /// <summary>
        /// The shared format keeps text on one line and ends overflowing text with an ellipsis at a
        /// word boundary.
        /// </summary>
        static TaskManagerRenderer() {
            _stringFormat = new StringFormat();
            _stringFormat.Alignment = StringAlignment.Center;
            _stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            _stringFormat.Trimming = StringTrimming.EllipsisWord;
        }
        public static void DrawTMCount(Graphics g,Rectangle rect,int count ) {
            if (g == null) {
                throw new ArgumentNullException("g");
            }
            // Nothing is drawn when the rectangle is empty or lies outside the visible clip. A
            // count of 0 or less also draws nothing.
            if (rect.IsEmpty || g.IsVisibleClipEmpty || !g.VisibleClipBounds.IntersectsWith(rect)) {
                return;
            }
            if (count > 0) {
                _stringFormat.Alignment = StringAlignment.Center;
                g.DrawString(count.ToString(), new Font("微软雅黑",10.0f), new SolidBrush(Color.FromArgb(230, 165, 0)), rect, _stringFormat);
            }   
        }
        public static void DrawTMProgress(Graphics g, Rectangle rect, int progress, string taskname) {
            if (g == null) {
                throw new ArgumentNullException("g");
            }
            if (rect.IsEmpty || g.IsVisibleClipEmpty || !g.VisibleClipBounds.IntersectsWith(rect)) {
                return;
            }
            // The fill sits 1 pixel inside rect, with its width scaled by integer division. For
            // example, a rect 102 pixels wide at 45 percent gives (100 * 45) / 100 = 45.
            Rectangle destRect = new Rectangle(rect.Left + 1, rect.Top + 1, (rect.Width - 2) * progress / 100, rect.Height - 2);
            Rectangle rectPrc = new Rectangle(rect.Left, rect.Top + 2, rect.Width, rect.Height);
            // The name area starts 38 pixels in, leaving room for the percent drawn at the left of
            // rectPrc.
            Rectangle rectName = new Rectangle(rect.Left + 38, rect.Top + 2, rect.Width - 38, rect.Height);

            // A fixed grey bold caption replaces the bar when progress is negative, when no
            // progress image is set, or when the task name is null or empty.
            if (progress >= 0 && TMProgressImage != null && !string.IsNullOrEmpty(taskname)) {
                ImageAttributes imageAttr = new ImageAttributes();
                // When the strip image is stretched to destRect, mirrored wrapping makes edge
                // pixels sample mirrored neighbours rather than empty space.
                imageAttr.SetWrapMode(WrapMode.TileFlipXY);
                g.DrawImage(TMProgressImage, destRect, 0, 0, TMProgressImage.Width, TMProgressImage.Height, GraphicsUnit.Pixel, imageAttr);
                imageAttr.Dispose();

                _stringFormat.Alignment = StringAlignment.Near;
                g.DrawString(progress.ToString()+"%", new Font("微软雅黑",10.0f), new SolidBrush(Color.FromArgb(111, 186, 44)), rectPrc, _stringFormat);
                _stringFormat.Alignment = StringAlignment.Center;
                g.DrawString(taskname, new Font("微软雅黑", 10.0f), new SolidBrush(Color.Snow), rectName, _stringFormat);
            }
            else {
                _stringFormat.Alignment = StringAlignment.Near;
                g.DrawString("任务管理", new Font("微软雅黑",10.0f, FontStyle.Bold), new SolidBrush(Color.FromArgb(130,130,130)), rectName, _stringFormat);
            }
        }
        public static void DrawTMButton(Graphics g, Rectangle rect, TaskManagerState state) {
            // The interpolation and smoothing modes are set on the caller's Graphics and stay in
            // effect after this call. Any state other than Hot or Pressed draws the normal image.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            switch (state) {
                case TaskManagerState.Hot:
                    if (TMButtonImage_Over != null) {
                        g.DrawImage(TMButtonImage_Over, rect);
                    }
                    break;
                case TaskManagerState.Pressed:
                    if (TMButtonImage_Down != null) {
                        g.DrawImage(TMButtonImage_Down, rect);
                    }
                    break;
                default:
                case TaskManagerState.Active:
                    if (TMButtonImage_Normal != null) {
                        g.DrawImage(TMButtonImage_Normal, rect);
                    }
                    break;
            }
            g.SmoothingMode = SmoothingMode.None;
        }
    }
}
