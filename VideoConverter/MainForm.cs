/*
 * Collects an input path, an output path, a width, a height and a format number, and runs
 * NewConvertDLL.Convert with them on a BackgroundWorker so the window stays responsive. The
 * convert click packs the five values into an object array, and DoWork unpacks it by position and
 * also passes Convert the worker and its DoWorkEventArgs. Cancel asks both the worker and the
 * converter to stop. The completion handler restores the buttons and shows the error, the
 * cancellation, a result string or a done message.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MP4_Converter;

namespace VideoConverter
{
    /// <summary>
    /// 视频转换：输入文件、输出文件（扩展名决定格式）、宽、高、格式标识，后台转换并显示进度，可取消。
    /// </summary>
    public partial class MainForm : Form
    {
        private NewConvertDLL convert = new NewConvertDLL();

        public MainForm()
        {
            InitializeComponent();
        }

        private void btnInput_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                txtInput.Text = openFileDialog1.FileName;
        }

        private void btnOutput_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                txtOutput.Text = saveFileDialog1.FileName;
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // RunWorkerAsync throws while a run is still in progress, so a second click is
            // ignored.
            if (backgroundWorker1.IsBusy)
                return;
            progressBar1.Value = 0;
            lblState.Text = "正在转换...";
            btnConvert.Enabled = false;
            btnCancel.Enabled = true;
            // The array order (input, output, width, height, format) must match the casts in
            // DoWork, and the numeric values become ints here, on the UI thread.
            backgroundWorker1.RunWorkerAsync(new object[] { txtInput.Text, txtOutput.Text, (int)numWidth.Value, (int)numHeight.Value, (int)numFormat.Value });
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            backgroundWorker1.CancelAsync();
            convert.CancelConvert();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] a = (object[])e.Argument;
            convert.Convert((string)a[0], (string)a[1], (int)a[2], (int)a[3], (int)a[4], (BackgroundWorker)sender, e);
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnConvert.Enabled = true;
            btnCancel.Enabled = false;
            // Error is checked before Result, because reading Result after a failed or cancelled
            // run throws.
            if (e.Error != null)
                lblState.Text = e.Error.Message;
            else if (e.Cancelled)
                lblState.Text = "已取消";
            else if (e.Result != null)
                lblState.Text = (string)e.Result;
            else
                lblState.Text = "转换完成";
        }
    }
}
