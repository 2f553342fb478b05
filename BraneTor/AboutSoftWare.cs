/*
 * A fixed-size About dialog showing the program name and the version from
 * Application.ProductVersion. It closes through its OK button, the Enter key or the window frame.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraneTor
{
    /// <summary>
    /// 关于
    /// </summary>
    public class AboutSoftWare : Form
    {
        private Label Lab_Name;
        private Label Lab_Version;
        private Button Bu_OK;

        public AboutSoftWare()
        {
            this.Lab_Name = new Label();
            this.Lab_Version = new Label();
            this.Bu_OK = new Button();
            // Layout is suspended while the controls are set up and added, then resumed once so
            // they are laid out together.
            this.SuspendLayout();
            this.Lab_Name.AutoSize = true;
            this.Lab_Name.Location = new Point(30, 25);
            this.Lab_Name.Text = "手机助手";
            this.Lab_Version.AutoSize = true;
            this.Lab_Version.Location = new Point(30, 55);
            this.Lab_Version.Text = "版本 " + Application.ProductVersion;
            this.Bu_OK.Location = new Point(200, 95);
            this.Bu_OK.Size = new Size(75, 25);
            this.Bu_OK.Text = "确定";
            // With DialogResult OK, clicking the button closes the dialog when it is shown with
            // ShowDialog.
            this.Bu_OK.DialogResult = DialogResult.OK;
            this.AcceptButton = this.Bu_OK;
            this.ClientSize = new Size(300, 135);
            this.Controls.Add(this.Lab_Name);
            this.Controls.Add(this.Lab_Version);
            this.Controls.Add(this.Bu_OK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "关于";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
