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
        /// Mono's label edit box keeps the Enter that ends the edit as a line break: the label typed is
        /// handed on without it, and becomes the row's text unless the handlers cancel.
        /// </summary>
        protected override void OnAfterLabelEdit(LabelEditEventArgs e)
        {
            if (e.Label == null || !e.Label.Contains("\n"))
            {
                base.OnAfterLabelEdit(e);
                return;
            }
            LabelEditEventArgs typed = new LabelEditEventArgs(e.Item, e.Label.Replace("\r", "").Replace("\n", ""));
            base.OnAfterLabelEdit(typed);
            e.CancelEdit = true;
            if (!typed.CancelEdit)
                Items[e.Item].Text = typed.Label;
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
