/*
 * Lists the Android devices from AdbHelper.GetClient as check boxes or radio buttons and tracks
 * the ticked ones. GetClient clears the panel and starts a worker thread. That thread fetches the
 * devices, makes a fresh selection list and, through Invoke, has AddClientItem build the controls
 * on the UI thread. Each control's CheckedChanged then adds or removes its device, and callers
 * read the result through SelectedAndroidClient. CheckOrRadio picks the control type and must be
 * set before a scan.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AdbTools;
using System.Threading;
using System.Diagnostics;
namespace GarviLin
{
    public partial class SelectPhoneSimple : UserControl
    {
        /// <summary>
        /// The one scan thread; GetClient aborts it if it is still alive before starting a new one.
        /// </summary>
        Thread threadGetClient;
        List<AnDroidClient> adclist;
        /// <summary>
        /// Null until the first scan, then a new empty list per scan that check-change events fill.
        /// </summary>
        List<AnDroidClient> selectedAndroidClientlist;

        /// <summary>
        /// Read both when items are built and on every check change, where it decides which control
        /// type the sender is cast to.
        /// </summary>
        private bool checkOrRadio = true;
        //对外显示允许用户存在的类型
        public bool CheckOrRadio
        {
            get
            {
                return checkOrRadio;
            }
            set
            {
                checkOrRadio = value;
            }
        }


        public SelectPhoneSimple()
        {
            InitializeComponent();
        }

        private void SelectPhoneSimple_Load(object sender, EventArgs e)
        {
            // This is a static setting, so it turns off the cross-thread check for all controls in
            // the process, not only this one.
            CheckForIllegalCrossThreadCalls = false;
        }


        /// <summary>
        /// 获得连接Android
        /// </summary>
        public void GetClient()
        {
            Pan_ClientItems.Controls.Clear();
            if (threadGetClient != null && threadGetClient.IsAlive)
            {
                threadGetClient.Abort();
            }
            threadGetClient = new Thread(new ThreadStart(NewThreadGetClient));
            threadGetClient.IsBackground = true;
            threadGetClient.Start();

        }

        private void NewThreadGetClient()
        {
            adclist = AdbHelper.GetClient();
            // Replacing the list drops every earlier selection; AddClientItem refills it as it
            // checks the new items.
            selectedAndroidClientlist = new List<AnDroidClient>();
            selectedAndroidClientlist.Clear();
            // Invoke blocks this thread until AddClientItem has run on the UI thread. A window
            // closed during the scan has nothing left to fill.
            try { this.Invoke(new EventHandler(AddClientItem)); }
            catch (InvalidOperationException) { }
        }

        private void AddClientItem(object o, EventArgs e)
        {
            // No devices: show the error group and hide the bottom links, which the group already
            // offers.
            if (adclist.Count == 0)
            {
                Gb_ErrInfo.Show();
                Link_Driver.Hide();
                But_Rest.Hide();
                return;
            }
            Gb_ErrInfo.Hide();
            Link_Driver.Show();
            But_Rest.Show();

            for (int i = 0; i < adclist.Count; i++)
            {
                AnDroidClient client = adclist[i];
                // Index is 1-based and prefixes the label, so the device at i = 0 reads "1.Brand
                // Model".
                client.Index = i + 1;
                if (checkOrRadio)
                {
                    CheckBox chb = new CheckBox();
                    chb.AutoSize = true;
                    // Rows start at y = 60 and step 18 px: the third device (i = 2) sits at y =
                    // 96.
                    chb.Location = new System.Drawing.Point(20, 60 + i * 18);
                    chb.Name = "Rb_Phone" + i.ToString();
                    chb.Size = new System.Drawing.Size(200, 18);
                    chb.TabIndex = 0;
                    chb.TabStop = true;
                    // The trailing spaces widen the auto-sized control, and with it the area that
                    // takes the hover colour.
                    chb.Text = client.Index + "." + client.Brand + " " + client.Model + "                          ";
                    chb.Tag = client;
                    chb.UseVisualStyleBackColor = true;
                    chb.CheckedChanged += new EventHandler(Rb_Phone_CheckedChanged);
                    chb.MouseEnter += new EventHandler(Rb_Phone_MouseEnter);
                    chb.MouseLeave += new EventHandler(Rb_Phone_MouseLeave);
                    Pan_ClientItems.Controls.Add(chb);
                    // Checked is set after the handler is attached, so the handler adds each
                    // device and all start selected.
                    chb.Checked = true;

                }
                else
                {
                    RadioButton rtb = new RadioButton();
                    rtb.AutoSize = true;
                    rtb.Location = new System.Drawing.Point(20, 60 + i * 18);
                    rtb.Name = "Rb_Phone" + i.ToString();
                    rtb.Size = new System.Drawing.Size(200, 18);
                    rtb.TabIndex = 0;
                    rtb.TabStop = true;
                    rtb.Text = client.Index + "." + client.Brand + " " + client.Model + "                          ";
                    rtb.Tag = client;
                    rtb.UseVisualStyleBackColor = true;
                    rtb.CheckedChanged += new EventHandler(Rb_Phone_CheckedChanged);
                    rtb.MouseEnter += new EventHandler(Rb_Phone_MouseEnter);
                    rtb.MouseLeave += new EventHandler(Rb_Phone_MouseLeave);
                    Pan_ClientItems.Controls.Add(rtb);
                    // Radio buttons sharing a parent are mutually exclusive, so only the first
                    // starts checked; unchecking the old one when another is picked removes it,
                    // and the list holds one device.
                    if (i == 0)
                    {
                        rtb.Checked = true;
                    }
                    else
                    {
                        rtb.Checked = false;
                    }
                }

            }
        }


        /// <summary>
        /// Adds the sender's device on check and removes it on uncheck; any exception, such as a
        /// cast that yields null, is swallowed and leaves the list unchanged.
        /// </summary>
        private void Rb_Phone_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkOrRadio)
                {
                    CheckBox chb = (sender as CheckBox);
                    AnDroidClient client = (chb.Tag as AnDroidClient);
                    if (chb.Checked)
                    {
                        selectedAndroidClientlist.Add(client);
                    }
                    else
                    {
                        selectedAndroidClientlist.Remove(client);
                    }
                }
                else
                {
                    RadioButton rtb = (sender as RadioButton);
                    AnDroidClient client = (rtb.Tag as AnDroidClient);
                    if (rtb.Checked)
                    {
                        selectedAndroidClientlist.Add(client);
                    }
                    else
                    {
                        selectedAndroidClientlist.Remove(client);
                    }
                }
            }
            catch { }
        }

        private void Rb_Phone_MouseLeave(object sender, EventArgs e)
        {
            Control con = (sender as Control);
            con.BackColor = BackColor;
        }

        private void Rb_Phone_MouseEnter(object sender, EventArgs e)
        {
            Control con = (sender as Control);
            con.BackColor = Color.FromArgb(248, 244, 209);
        }

        /// <summary>
        /// Returns the live list, not a copy; a list set here is replaced by the next scan.
        /// </summary>
        public List<AnDroidClient> SelectedAndroidClient
        {
            get
            {
                return selectedAndroidClientlist;
            }
            set
            {
                selectedAndroidClientlist = value;
            }
        }


        private void Rb_Phone_Click(object sender, EventArgs e)
        {

        }

        private void But_Rest_Click(object sender, EventArgs e)
        {
            GetClient();
        }

        /// <summary>
        /// Both driver links open this web page through the shell; a failure to launch is ignored.
        /// </summary>
        private void Link_DriverEmpty_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://driver.zol.com.cn/cell_phone_soft/page_1.html");
            }
            catch { }
        }

        private void Gb_ErrInfo_Enter(object sender, EventArgs e)
        {

        }


    }
}
