using System.Windows.Forms;

namespace GarviLin
{
    /// <summary>
    /// Base of the pages hosted in MainForm's FormPanel. mop is the darkening overlay a page may
    /// create for its modal boxes; it stays null on pages that have none.
    /// </summary>
    public class OpaqueForm : Form
    {
        public MyOpaqueLayer mop;
    }
}
