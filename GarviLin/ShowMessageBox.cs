/*
 * A modal dialog that offers three choices as owner-drawn buttons, with a warning icon and a
 * message label. ShowDialog(bool) picks one of two messages, shows or hides the connect button,
 * resets the result to Cancel and shows the form modally. Each button handler stores Yes, No or
 * Cancel in dr and closes the form. This overload returns nothing, so callers read the choice
 * through Dr once it returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarviLin
{
    public partial class ShowMessageBox : Form
    {
        /// <summary>
        /// Each showing starts at Cancel, so closing from the title bar reports Cancel, also for a
        /// reused instance.
        /// </summary>
        private DialogResult dr = DialogResult.Cancel;

        public ShowMessageBox()
        {
            InitializeComponent();
        }

        public DialogResult Dr
        {
            get { return dr; }
            set { dr = value; }
        }

        private void ShowMessageBox_Load(object sender, EventArgs e)
        {
            // The three buttons share one skin image with the same second argument, and the icon
            // comes from the same static image class.
            Tb_Cancel.UpdateImage(GarviLin.StaticImageTools.AutoButtonImage, 25);
            Tb_Client.UpdateImage(GarviLin.StaticImageTools.AutoButtonImage, 25);
            Tb_DownLoad.UpdateImage(GarviLin.StaticImageTools.AutoButtonImage, 25);
            Pb_Ico.Image = StaticImageTools.LittleiconsWarning_32;
        }

        /// <summary>
        /// The connect button maps to Yes, so callers must treat Yes as the choice to connect a
        /// device.
        /// </summary>
        private void But_Client_Click(object sender, EventArgs e)
        {
            this.dr = DialogResult.Yes;
            this.Close();
        }

        private void But_Download_Click(object sender, EventArgs e)
        {
            this.dr = DialogResult.No;
            this.Close();
        }

        private void But_Cancel_Click(object sender, EventArgs e)
        {
            this.dr = DialogResult.Cancel;
            this.Close();
        }
        public void ShowDialog(bool findclient)
        {
            // When true, the connect button is hidden, so the dialog can only end with No or
            // Cancel.
            if (findclient)
            {
                this.Lab_Info.Text = "您的设备没有安装SD卡，无法上传，您可以安装完sd卡后再试一次，\r\n或下载到本地。";
                this.Tb_Client.Hide();
            }
            else
            {
                this.Tb_Client.Show();
                this.Lab_Info.Text = "目前云帆手机助手没有连接设备，您可以将网络资源下载到本地\r\n硬盘，或先连接设备。";
            }
            this.dr = DialogResult.Cancel;
            this.ShowDialog();
        }
    }
}
