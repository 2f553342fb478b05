/*
 * A fixed-size dialog that lists connected phones through a selection control and returns the
 * chosen one. The list is filled when the form loads. Clicking OK copies the first selected client
 * into Selectedadc before the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using AdbTools;

using GarviLin;

namespace ApkInstallHelper
{
    /// <summary>
    /// 选择要安装的手机：单选的 SelectPhoneSimple，取消时 Selectedadc 为 null。
    /// </summary>
    public class SelectPhoneForm : Form
    {
        SelectPhoneSimple selectPhoneSimple1;
        Button But_OK;
        Button But_Cancel;
        AnDroidClient selectedadc;

        public SelectPhoneForm()
        {
            selectPhoneSimple1 = new SelectPhoneSimple();
            selectPhoneSimple1.CheckOrRadio = false;
            selectPhoneSimple1.Location = new Point(0, 0);
            But_OK = new Button();
            But_OK.Text = "确定";
            // Setting DialogResult on the buttons closes the dialog after their Click handlers
            // run, so the selection is stored before ShowDialog returns.
            But_OK.DialogResult = DialogResult.OK;
            But_OK.Location = new Point(110, 275);
            But_OK.Size = new Size(80, 26);
            But_OK.Click += new EventHandler(But_OK_Click);
            But_Cancel = new Button();
            But_Cancel.Text = "取消";
            But_Cancel.DialogResult = DialogResult.Cancel;
            But_Cancel.Location = new Point(200, 275);
            But_Cancel.Size = new Size(80, 26);
            Controls.Add(selectPhoneSimple1);
            Controls.Add(But_OK);
            Controls.Add(But_Cancel);
            AcceptButton = But_OK;
            CancelButton = But_Cancel;
            Font = new Font("微软雅黑", 9F);
            ClientSize = new Size(292, 310);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "选择手机";
            Load += new EventHandler(SelectPhoneForm_Load);
        }

        private void SelectPhoneForm_Load(object sender, EventArgs e)
        {
            selectPhoneSimple1.GetClient();
        }

        private void But_OK_Click(object sender, EventArgs e)
        {
            // Pressing OK with nothing chosen still returns DialogResult.OK but leaves Selectedadc
            // null, so a null result can come with OK.
            List<AnDroidClient> list = selectPhoneSimple1.SelectedAndroidClient;
            if (list != null && list.Count > 0)
            {
                // Only the first entry of the list is taken.
                selectedadc = list[0];
            }
        }

        public AnDroidClient Selectedadc
        {
            get { return selectedadc; }
        }
    }
}
