using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarviLin
{
    /// <summary>
    /// A ListView whose own scroll bars can be hidden, so that an external skinned bar (VBar)
    /// can stand in for them.
    /// </summary>
    public class AdvancedListView : ListView
    {
        [DllImport("user32.dll")]
        private static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

        private const int SB_BOTH = 3;

        /// <summary>
        /// The external vertical bar for this list, or null when none is attached.
        /// </summary>
        public VCustomScrollBar.VScrollBarEx VBar;

        public AdvancedListView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Hides the list's own scroll bars.
        /// </summary>
        public void HideScrollBar()
        {
            ShowScrollBar(Handle, SB_BOTH, false);
        }
    }
}
