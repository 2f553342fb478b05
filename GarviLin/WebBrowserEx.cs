using System.Windows.Forms;

namespace GarviLin
{
    /// <summary>
    /// The browser of WebPage's two store tabs; the callers use only WebBrowser's own members.
    /// </summary>
    public class WebBrowserEx : WebBrowser
    {
    }
}
