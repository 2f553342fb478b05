/*
 * Shows the device-selection panel while no phone is connected, and the phone's name, Android
 * version and memory once one is. Scans run on a background thread under a lock. Each scan matches
 * adb's client list with USB devices by serial to fill the selector, and updates the UI through
 * Invoke. Picking a phone starts a connect thread that disconnects any current phone and prepares
 * the chosen one. It fills the shared AdbHelper fields and only then sets AdbHelper.iffindClient
 * and shows the phone. The owner MainForm is told after each connect, switch or unplug.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using GarviLin;

namespace BraneTor
{
    /// <summary>
    /// 首页：未连接时显示设备列表（Panel_OffLine），连接后显示手机信息
    /// </summary>
    public class BasePage : GarviLin.OpaqueForm
    {
        /// <summary>
        /// 选择设备面板，"切换设备"时显示
        /// </summary>
        public Panel Panel_OffLine;
        private Panel Panel_OnLine;
        private SelectPhone selectPhone;
        private Label Lab_State;
        private Label Lab_Name;
        private Label Lab_Info;
        private Label Lab_Memory;

        /// <summary>
        /// 最近一次扫描到的手机
        /// </summary>
        private List<AnDroidClient> clientList = new List<AnDroidClient>();
        /// <summary>
        /// Serializes scans, so a refresh click, a USB arrival and a USB removal never replace
        /// clientList or edit the selector's list at the same time.
        /// </summary>
        private object scanLock = new object();
        private Thread scanThread;
        /// <summary>
        /// Kept so a second pick is ignored while a connection is under way, and so stop can end
        /// it.
        /// </summary>
        private Thread connectThread;

        public BasePage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Panel_OffLine = new Panel();
            this.Panel_OnLine = new Panel();
            this.selectPhone = new SelectPhone();
            this.Lab_State = new Label();
            this.Lab_Name = new Label();
            this.Lab_Info = new Label();
            this.Lab_Memory = new Label();
            this.SuspendLayout();
            // 
            // Panel_OffLine
            // 
            this.Panel_OffLine.BackColor = Color.White;
            this.Panel_OffLine.Dock = DockStyle.Fill;
            this.Panel_OffLine.Controls.Add(this.selectPhone);
            this.Panel_OffLine.Controls.Add(this.Lab_State);
            this.Panel_OffLine.Name = "Panel_OffLine";
            // 
            // selectPhone
            // 
            this.selectPhone.Location = new Point(190, 30);
            this.selectPhone.Name = "selectPhone";
            this.selectPhone.Size = new Size(552, 450);
            this.selectPhone.refreshEvent += new EventHandler(this.selectPhone_refreshEvent);
            this.selectPhone.SelectPhoneEvent += new SelectPhone.SelectPhoneHandle(this.selectPhone_SelectPhoneEvent);
            // 
            // Lab_State
            // 
            this.Lab_State.AutoSize = true;
            this.Lab_State.ForeColor = Color.Gray;
            this.Lab_State.Location = new Point(230, 10);
            this.Lab_State.Name = "Lab_State";
            this.Lab_State.Text = "请用USB数据线连接手机";
            // 
            // Panel_OnLine
            // 
            this.Panel_OnLine.BackColor = Color.White;
            this.Panel_OnLine.Dock = DockStyle.Fill;
            this.Panel_OnLine.Controls.Add(this.Lab_Name);
            this.Panel_OnLine.Controls.Add(this.Lab_Info);
            this.Panel_OnLine.Controls.Add(this.Lab_Memory);
            this.Panel_OnLine.Name = "Panel_OnLine";
            // 
            // Lab_Name
            // 
            this.Lab_Name.AutoSize = true;
            this.Lab_Name.Font = new Font("Microsoft YaHei", 15F);
            this.Lab_Name.Location = new Point(60, 50);
            this.Lab_Name.Name = "Lab_Name";
            // 
            // Lab_Info
            // 
            this.Lab_Info.AutoSize = true;
            this.Lab_Info.ForeColor = Color.Gray;
            this.Lab_Info.Location = new Point(62, 95);
            this.Lab_Info.Name = "Lab_Info";
            // 
            // Lab_Memory
            // 
            this.Lab_Memory.AutoSize = true;
            this.Lab_Memory.Location = new Point(62, 150);
            this.Lab_Memory.Name = "Lab_Memory";
            // 
            // BasePage
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(931, 504);
            this.Dock = DockStyle.Fill;
            this.Controls.Add(this.Panel_OnLine);
            this.Controls.Add(this.Panel_OffLine);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "BasePage";
            this.ShowInTaskbar = false;
            this.Text = "BasePage";
            this.Load += new EventHandler(this.BasePage_Load);
            this.ResumeLayout(false);
        }

        private void BasePage_Load(object sender, EventArgs e)
        {
            selectPhone.SetDefaultImage();
            // Both panels fill the form, so whichever is brought to front is the one seen; startup
            // begins on the device list.
            Panel_OffLine.BringToFront();
            //启动时查找已连接的手机
            selectPhone_refreshEvent(sender, e);
        }

        private void selectPhone_refreshEvent(object sender, EventArgs e)
        {
            // Scanning calls adb, so it runs off the UI thread; as a background thread it does not
            // keep the process alive at exit.
            scanThread = new Thread(GetClientFromUsb);
            scanThread.IsBackground = true;
            scanThread.Start();
        }

        /// <summary>
        /// 按 adb 列出的手机刷新设备列表；当前手机已不在列表中时断开
        /// </summary>
        public void GetClientFromUsb()
        {
            lock (scanLock)
            {
                List<AnDroidClient> list = AdbHelper.GetClient();
                //存储卡作为磁盘挂载时的盘符，按序列号取自USB设备列表
                IList<USBClassLibrary.USBClass.DeviceProperties> usb = MainForm.USBPort.LoadUSBDevice();
                // Kept for ConnectClient, which looks the chosen phone up here by adb id.
                clientList = list;
                // Iterates a copy because RemoveClient edits PList; entries whose id adb no longer
                // reports are dropped.
                foreach (SelectPhone.picDeviceInfo pdi in selectPhone.PList.ToArray())
                {
                    if (!list.Exists(c => c.AdbId == pdi.sid))
                    {
                        selectPhone.RemoveClient(pdi.sid);
                    }
                }
                foreach (AnDroidClient adc in list)
                {
                    USBClassLibrary.USBClass.DeviceProperties dp = new USBClassLibrary.USBClass.DeviceProperties();
                    dp.DeviceSerialNumber = adc.AdbId;
                    dp.DeviceProduct = (adc.Brand + " " + adc.Model).Trim();
                    dp.InstanceID = adc.AdbId;
                    dp.HardID = string.Empty;
                    // The disk letter comes from the USB entry whose serial equals the adb id
                    // ignoring case, so adb id "abc1" matches serial "ABC1".
                    USBClassLibrary.USBClass.DeviceProperties device = usb.FirstOrDefault(d => string.Equals(d.DeviceSerialNumber, adc.AdbId, StringComparison.OrdinalIgnoreCase));
                    dp.DiskName = device.DiskName ?? string.Empty;
                    selectPhone.AddClient(dp, adc.Ct);
                }
                // Controls may only be touched on the UI thread, so the list state is shown
                // through Invoke, which waits until it has run.
                this.Invoke(new EventHandler(ShowClientList));

                // A connected phone missing from the new list counts as unplugged; the flag is
                // cleared before MainForm is told, so MainForm sees the disconnected state.
                if (AdbHelper.iffindClient && !list.Exists(c => c.AdbId == AdbHelper.SelectID))
                {
                    //当前手机已拔出
                    AdbHelper.iffindClient = false;
                    this.Invoke(new EventHandler(ChangeConnectState));
                }
            }
        }

        private void ShowClientList(object sender, EventArgs e)
        {
            // With no phones the selector is hidden and the user is asked to plug one in.
            if (selectPhone.PList.Count > 0)
            {
                selectPhone.Show();
                Lab_State.Text = "请选择要连接的设备";
            }
            else
            {
                selectPhone.Hide();
                Lab_State.Text = "请用USB数据线连接手机";
            }
        }

        /// <summary>
        /// 插入USB设备：刷新列表，设置了自动连接且未连接时连接第一台
        /// </summary>
        public void ArrivalClientFromUsb()
        {
            // Runs the scan on the caller's thread, so PList is up to date before the check below.
            GetClientFromUsb();
            // Auto-connects only when nothing is connected, the setting is on and at least one
            // phone was found; the selector call is marshalled to the UI thread.
            if (!AdbHelper.iffindClient && SettingTools.Configration.ConectionClient && selectPhone.PList.Count > 0)
            {
                this.Invoke(new MethodInvoker(selectPhone.SetSelectPhoneBackground));
            }
        }

        /// <summary>
        /// 拔出USB设备：刷新列表
        /// </summary>
        public void RemoveClientFromUsb()
        {
            GetClientFromUsb();
        }

        private void selectPhone_SelectPhoneEvent(SelectPhone.picDeviceInfo pdi)
        {
            // Picks are ignored while a connection is still running.
            if (connectThread != null && connectThread.IsAlive)
                return;
            // Picking the phone that is already connected just shows its page again, without
            // reconnecting.
            if (AdbHelper.iffindClient && pdi.sid == AdbHelper.SelectID)
            {
                Panel_OnLine.BringToFront();
                return;
            }
            Lab_State.Text = "正在连接 " + pdi.devicename + " ...";
            connectThread = new Thread(ConnectClient);
            connectThread.IsBackground = true;
            connectThread.Start(pdi);
        }

        /// <summary>
        /// 连接手机：转发端口、启动手机助手、查找SD卡、读取内存
        /// </summary>
        private void ConnectClient(object o)
        {
            SelectPhone.picDeviceInfo pdi = (SelectPhone.picDeviceInfo)o;
            // When switching, the old phone is disconnected and MainForm told before the new one
            // is prepared.
            if (AdbHelper.iffindClient)
            {
                //切换设备：先断开当前手机
                AdbHelper.DisConnect();
                this.Invoke(new EventHandler(ChangeConnectState));
            }
            // Looked up in the last scan, so a phone unplugged since then fails here.
            AnDroidClient adc = clientList.Find(c => c.AdbId == pdi.sid);
            if (adc == null)
            {
                this.Invoke(new EventHandler(ConnectFailed));
                return;
            }
            adc.PORT = AdbHelper.PORT;
            adc.ForwardPort();
            // A false result abandons the connect before any AdbHelper field is changed.
            if (!adc.StartElnozoPC())
            {
                this.Invoke(new EventHandler(ConnectFailed));
                return;
            }
            adc.GetClientSystem();

            AdbHelper.hostName = "localhost";
            AdbHelper.SelectID = adc.AdbId;
            AdbHelper.ClientDiskName = pdi.DiskName;
            AdbHelper.selectedadc = adc;
            // The SD card lookup and GetMemory come after hostName and the selected phone are set,
            // since GetMemory talks to AdbHelper.hostName.
            AdbHelper.FindSdCard();
            AdbHelper.ClientPrememorry = GetMemory();
            // Set last, so code that checks this flag, such as SoftManager, sees a phone only once
            // its details are filled in.
            AdbHelper.iffindClient = true;
            this.Invoke(new EventHandler(ShowClient));
            this.Invoke(new EventHandler(ChangeConnectState));
        }

        /// <summary>
        /// 向手机助手读取SD卡和手机的内存使用情况，
        /// 回复为 "总量,视频,图片,电子书,其他,音乐,剩余;"（SD卡）加上同样格式的手机数字，单位字节
        /// </summary>
        private Prememorry GetMemory()
        {
            Prememorry pm = new Prememorry();
            string msg = "GetMemory";
            // The request goes out in msg, which is passed by ref; whatever msg holds afterwards
            // is parsed as the reply, with a 10000 ms timeout.
            AdbHelper.Connect(AdbHelper.hostName, ref msg, 10000);
            string[] part = msg.Split(';');
            // The reply must split into exactly two parts of seven numbers each, otherwise an
            // empty Prememorry comes back. For example,
            // "100,10,20,5,5,10,50;200,30,40,10,20,20,80" gives SD total 100 and free 50, and
            // phone total 200 and free 80, each passed through GetSizeByString.
            if (part.Length != 2)
                return pm;
            string[] sd = part[0].Split(',');
            string[] m = part[1].Split(',');
            if (sd.Length != 7 || m.Length != 7)
                return pm;
            pm.strsdsum = AdbHelper.GetSizeByString(sd[0]);
            pm.strsdmov = AdbHelper.GetSizeByString(sd[1]);
            pm.strsdpic = AdbHelper.GetSizeByString(sd[2]);
            pm.strsdbook = AdbHelper.GetSizeByString(sd[3]);
            pm.strsdother = AdbHelper.GetSizeByString(sd[4]);
            pm.strsdmu = AdbHelper.GetSizeByString(sd[5]);
            pm.strsdfree = AdbHelper.GetSizeByString(sd[6]);
            pm.strmsum = AdbHelper.GetSizeByString(m[0]);
            pm.strmmov = AdbHelper.GetSizeByString(m[1]);
            pm.strmpic = AdbHelper.GetSizeByString(m[2]);
            pm.strmbook = AdbHelper.GetSizeByString(m[3]);
            pm.strmother = AdbHelper.GetSizeByString(m[4]);
            pm.strmmu = AdbHelper.GetSizeByString(m[5]);
            pm.strmfree = AdbHelper.GetSizeByString(m[6]);
            return pm;
        }

        private void ShowClient(object sender, EventArgs e)
        {
            AnDroidClient adc = AdbHelper.selectedadc;
            // Trim drops the joining space when the brand or the model is empty.
            Lab_Name.Text = (adc.Brand + " " + adc.Model).Trim();
            Lab_Info.Text = "Android " + adc.SystemVersion + "    序列号: " + adc.AdbId;
            // The card figures appear only when AdbHelper.iffindCard is set; otherwise the card
            // line reads not found.
            Lab_Memory.Text = "手机内存 可用 " + AdbHelper.ClientPrememorry.strmfree + " / " + AdbHelper.ClientPrememorry.strmsum
                + "\r\n存储卡 " + (AdbHelper.iffindCard ? "可用 " + AdbHelper.ClientPrememorry.strsdfree + " / " + AdbHelper.ClientPrememorry.strsdsum : "未找到");
            Lab_State.Text = "已连接 " + Lab_Name.Text;
            Panel_OnLine.BringToFront();
        }

        private void ConnectFailed(object sender, EventArgs e)
        {
            Lab_State.Text = "连接失败，请重新插拔手机";
        }

        private void ChangeConnectState(object sender, EventArgs e)
        {
            // Only a MainForm owner is notified; with any other owner, or none, this does nothing.
            MainForm mf = this.Owner as MainForm;
            if (mf != null)
            {
                mf.ChangeConnectState();
            }
        }

        /// <summary>
        /// 手机断开：回到设备列表
        /// </summary>
        public void LostClient()
        {
            // Clears the phone details so nothing stale shows before the next connect fills them.
            Lab_Name.Text = string.Empty;
            Lab_Info.Text = string.Empty;
            Lab_Memory.Text = string.Empty;
            Lab_State.Text = "设备已断开，请选择要连接的设备";
            Panel_OffLine.BringToFront();
        }

        /// <summary>
        /// 程序退出：停止连接线程
        /// </summary>
        public void stop()
        {
            // Only the connect thread is stopped here; scan threads are background threads.
            if (connectThread != null && connectThread.IsAlive)
            {
                connectThread.Abort();
            }
        }
    }
}
