using System.Windows.Forms;

namespace GarviLin
{
    /// <summary>
    /// A double-buffered panel, for the skinned title strips that repaint on every resize.
    /// </summary>
    public class PanelEx : Panel
    {
        public PanelEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }
    }
}
