/*
 * Provides a dialog control where the user picks local files into a grid and confirms to queue
 * each one for copying. Each file goes to the e-book folder on the phone's SD card or on its
 * mounted disk. Picked files sit as rows of name, size text and full path. OK reads the path
 * column, queues one task per row on Tm, then empties the grid and hides the dialog, as Cancel
 * does. ShowDialog and CloseDialog show and hide mo together with the control when mo is set.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AdbTools;
using GarviLin;
using TaskManager;

namespace TianjiaWindowsFormsControl
{
    /// <summary>
    /// 添加对话框：用户选择本地文件放入列表，确定后每个文件通过 Tm 推送到手机（与拖放导入相同）
    /// </summary>
    public class TianjiaUserControl : UserControl
    {
        /// <summary>
        /// 管理区分："6" 为电子书
        /// </summary>
        string guanliqufen = string.Empty;

        public MyOpaqueLayer mo;

        public TaskManagerEx Tm;

        private Label Lab_Title;
        private DataGridView dgvYingyongliebiao;
        private Button But_Add;
        private Button But_OK;
        private Button But_Cancel;
        private OpenFileDialog openFileDialog1;

        public TianjiaUserControl()
        {
            Lab_Title = new Label();
            Lab_Title.Location = new Point(10, 10);
            Lab_Title.Size = new Size(400, 20);
            Lab_Title.BackColor = Color.Transparent;

            dgvYingyongliebiao = new DataGridView();
            dgvYingyongliebiao.Name = "dgvYingyongliebiao";
            dgvYingyongliebiao.Location = new Point(10, 40);
            dgvYingyongliebiao.Size = new Size(678, 320);
            // Anchored on all sides so the grid grows with the control while the buttons stay at
            // the bottom.
            dgvYingyongliebiao.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvYingyongliebiao.AllowUserToAddRows = false;
            dgvYingyongliebiao.ReadOnly = true;
            dgvYingyongliebiao.RowHeadersVisible = false;
            dgvYingyongliebiao.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvYingyongliebiao.BackgroundColor = Color.White;

            But_Add = NewButton("But_Add", "添加文件", new Point(10, 375));
            // NewButton anchors every button bottom-right; the add button is re-anchored
            // bottom-left.
            But_Add.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            But_OK = NewButton("But_OK", "确定", new Point(508, 375));
            But_Cancel = NewButton("But_Cancel", "取消", new Point(598, 375));
            But_Add.Click += new EventHandler(But_Add_Click);
            But_OK.Click += new EventHandler(But_OK_Click);
            But_Cancel.Click += new EventHandler(But_Cancel_Click);

            openFileDialog1 = new OpenFileDialog();
            // Multiselect lets one pick add several rows at once.
            openFileDialog1.Multiselect = true;

            Size = new Size(698, 418);
            BackColor = Color.WhiteSmoke;
            Controls.Add(Lab_Title);
            Controls.Add(dgvYingyongliebiao);
            Controls.Add(But_Add);
            Controls.Add(But_OK);
            Controls.Add(But_Cancel);
        }

        Button NewButton(string name, string text, Point location)
        {
            Button b = new Button();
            b.Name = name;
            b.Text = text;
            b.Location = location;
            b.Size = new Size(80, 28);
            b.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            return b;
        }

        public void Setguanliqufen(string str)
        {
            guanliqufen = str;
        }

        public void SetTitleName(string name)
        {
            Lab_Title.Text = name;
        }

        /// <summary>
        /// 设置列表表头并清空上次选择的文件
        /// </summary>
        public void SetdgvYingyongliebiaoHeader()
        {
            // Columns are rebuilt on every call, and path is column 2, which But_OK_Click reads.
            dgvYingyongliebiao.Columns.Clear();
            dgvYingyongliebiao.Columns.Add("name", "名称");
            dgvYingyongliebiao.Columns.Add("size", "大小");
            dgvYingyongliebiao.Columns.Add("path", "路径");
            dgvYingyongliebiao.Columns[0].Width = 200;
            dgvYingyongliebiao.Columns[1].Width = 80;
            dgvYingyongliebiao.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        public void ShowDialog()
        {
            // mo is shown first and this control is brought to front afterwards, so the control
            // ends up above it.
            if (mo != null)
            {
                mo.GetNewBackImage(true);
                mo.Show();
                mo.BringToFront();
            }
            Show();
            BringToFront();
        }

        void CloseDialog()
        {
            Hide();
            if (mo != null)
            {
                mo.Hide();
            }
        }

        void But_Add_Click(object sender, EventArgs e)
        {
            // Only "6" sets the e-book filter; for any other value the filter is left as it was.
            if (guanliqufen == "6")
            {
                openFileDialog1.Filter = "电子书|*.txt;*.chm;*.umd;*.ndz;*.jar;*.epub;*.fb2;*.lit;*.lrf;*.mob;*.pdb;*.pdf;*.pmlz;*.rb;*.rtf;*.tcr;*.doc;*.docx;*.ceb;*.pdg;*.stk";
            }
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            foreach (string file in openFileDialog1.FileNames)
            {
                // The size column holds the byte count passed through GetSizeByString, the same
                // conversion used for the phone's memory figures.
                dgvYingyongliebiao.Rows.Add(Path.GetFileName(file), AdbHelper.GetSizeByString(new FileInfo(file).Length.ToString()), file);
            }
        }

        /// <summary>
        /// 每个文件排一个推送任务，目标为手机（或磁盘）上的电子书目录
        /// </summary>
        void But_OK_Click(object sender, EventArgs e)
        {
            // With no SD card found, nothing is queued and the picked rows are kept.
            if (!AdbHelper.iffindCard)
            {
                MessageBox.Show("请先插入SD卡！");
                return;
            }
            foreach (DataGridViewRow row in dgvYingyongliebiao.Rows)
            {
                string sourePath = row.Cells[2].Value.ToString();
                // An outer SD card gets a '/' path under AdbHelper.SdCard.Path through FilePush. A
                // phone mounted as a disk gets a '\' path through FilePushdisc. For any other card
                // state the row is skipped.
                if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
                {
                    Tm.FilePush(sourePath, AdbHelper.SdCard.Path + "/" + SettingTools.Configration.EBookSaveDir + "/" + Path.GetFileName(sourePath), FileType.PD_电子书模块);
                }
                else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
                {
                    // ClientDiskName is prefixed as is, so "G:\" with folder "ebook" and file
                    // "a.txt" gives "G:\ebook\a.txt".
                    Tm.FilePushdisc(sourePath, AdbHelper.ClientDiskName + SettingTools.Configration.EBookSaveDir + "\\" + Path.GetFileName(sourePath), FileType.PD_电子书模块);
                }
            }
            // Rows are cleared once the tasks are queued, so reopening the dialog starts empty.
            dgvYingyongliebiao.Rows.Clear();
            CloseDialog();
        }

        void But_Cancel_Click(object sender, EventArgs e)
        {
            // Cancel drops the picked files without queueing anything.
            dgvYingyongliebiao.Rows.Clear();
            CloseDialog();
        }
    }
}
