/*
 * Builds a borderless white page for music and video, 931 by 504 and kept off the taskbar; its
 * constructor adds no controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraneTor
{
    /// <summary>
    /// 音乐视频管理
    /// </summary>
    public class SoundManager : GarviLin.OpaqueForm
    {
        public SoundManager()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(931, 504);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SoundManager";
            this.ShowInTaskbar = false;
            this.Text = "SoundManager";
        }
    }
}
