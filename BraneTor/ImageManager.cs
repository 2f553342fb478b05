/*
 * Builds a borderless white page for images, 931 by 504 and kept off the taskbar; its constructor
 * adds no controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraneTor
{
    /// <summary>
    /// 图片管理
    /// </summary>
    public class ImageManager : GarviLin.OpaqueForm
    {
        public ImageManager()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(931, 504);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ImageManager";
            this.ShowInTaskbar = false;
            this.Text = "ImageManager";
        }
    }
}
