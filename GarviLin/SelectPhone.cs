/*
 * Shows the known devices as up to three clickable phone tiles and reports which one the user
 * picks. The two AddClient overloads append picDeviceInfo entries to PList under a shared lock,
 * and marshal DrawItems onto the UI thread with Invoke so they can be called from another thread;
 * RemoveClient and RemoveEmulatorClient drop entries and redraw the same way. DrawItems lays the
 * tiles out by count and, with three or more entries, shows a window of three starting at the
 * static FirstIndex, which the previous and next buttons rotate. A tile click copies that tile's
 * Tag into SelectPdi, which later redraws use to highlight that device, and raises
 * SelectPhoneEvent. SelectPhone_Load records the slot positions DrawItems relies on, and
 * SetDefaultImage supplies the tile images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using AdbTools;
using USBClassLibrary;
namespace GarviLin
{
    public partial class SelectPhone:UserControl
    {
        /// <summary>
        /// Static, so one lock object is shared by all SelectPhone instances. It is used only as
        /// the monitor of the two AddClient lock blocks, never through Mutex waits, and the removal
        /// methods don't take it.
        /// </summary>
        static Mutex muxaddclient = new Mutex();
        /// <summary>
        /// Index in PList of the device in the left tile when three or more are listed. It is
        /// static, so it is shared by all instances and is not reset when the list is cleared.
        /// DrawItems and the paging handlers reduce it modulo PList.Count before use: 7 with four
        /// entries becomes 3.
        /// </summary>
        static int FirstIndex = 0;
        /// <summary>
        /// A value type, so reading an entry from PList, a Tag or SelectPdi yields a copy; setting
        /// a field such as selected on one copy leaves the others unchanged.
        /// </summary>
        public struct picDeviceInfo
        {
            public string devicename;//设备显示名字
            public ClientType ct;//连接方式
            public string sid;//序列号
            public bool selected;//是否选中
            public string InstanceID;//usb唯一ID，用于hardid查询硬件序列号
            public string HardID;
            public string DiskName;
            /// <summary>
            /// The argument is ignored. The constructor sets every string field to string.Empty and
            /// ct to USB, whereas new picDeviceInfo() leaves the strings null; SelectPdi is built
            /// this way so its sid starts empty rather than null.
            /// </summary>
            public picDeviceInfo(string str)
            {
                devicename = string.Empty;
                ct = ClientType.USB;
                sid = string.Empty;
                selected = false;
                InstanceID = string.Empty;
                HardID = string.Empty;
                DiskName = string.Empty;
            }
        }
        /// <summary>
        /// Devices in display order, since the tiles show entries by index. Only the AddClient
        /// overloads lock around changes to it.
        /// </summary>
        public List<picDeviceInfo> PList = new List<picDeviceInfo>();//list内不应存放其他信息
        /// <summary>
        /// Copy of the last clicked tile's entry with selected set to true. DrawItems gives
        /// select_image to whichever shown entry has the same sid, and RemoveClient clears the flag
        /// when that sid is removed.
        /// </summary>
        private picDeviceInfo SelectPdi = new picDeviceInfo(string.Empty);//选择的手机
        /// <summary>
        /// These three are filled only by SetDefaultImage: bk_image is the highlight background put
        /// behind a clicked tile, and normal_image and select_image are the two phone pictures that
        /// DrawItems and the click handlers switch between.
        /// </summary>
        private Image bk_image;
        private Image normal_image;
        private Image select_image;
        /// <summary>
        /// Left edges of the three tile slots as placed in the designer (32, 165 and 296). Each
        /// layout in DrawItems is computed from these, not from wherever the last layout left the
        /// tiles.
        /// </summary>
        private int x1;
        private int x2;
        private int x3;

        public SelectPhone()
        {
            InitializeComponent();
          
        }
        /// <summary>
        /// Loads every image from the images/SelectPhone folder beside the executable;
        /// Image.FromFile throws if a file is missing. It gives the middle tile the highlight
        /// background and green name, and it is the only place the three cached images are set, so
        /// tiles show no phone picture until it has run. This method and SelectPhone_Load both
        /// assign the panel background and the button images, so whichever runs last decides them.
        /// </summary>
        public void SetDefaultImage()
        {
            string imgpath = Application.StartupPath + "/images/SelectPhone/";
            bk_panel.BackgroundImage = Image.FromFile(imgpath + "bk.png");
            pb_1.Image = Image.FromFile(imgpath + "phone_normal.png");
            pb_2.Image = Image.FromFile(imgpath + "phone_normal.png");
            pb_2.BackgroundImage = Image.FromFile(imgpath + "bk_select.png");
            lab2_name.ForeColor = Color.FromArgb(135, 172, 31);
            pb_3.Image = Image.FromFile(imgpath + "phone_normal.png");
            TB_FindClient.NormalImage = Image.FromFile(imgpath + "refresh_normal.png");
            TB_FindClient.HoverImage = Image.FromFile(imgpath + "refresh_over.png");
            TB_FindClient.DownImage = Image.FromFile(imgpath + "refresh_down.png");
            btn_pre.NormalImage = Image.FromFile(imgpath + "pre_normal.png");
            btn_pre.HoverImage = Image.FromFile(imgpath + "pre_over.png");
            btn_pre.DownImage = Image.FromFile(imgpath + "pre_down.png");
            btn_next.NormalImage = Image.FromFile(imgpath + "next_normal.png");
            btn_next.HoverImage = Image.FromFile(imgpath + "next_over.png");
            btn_next.DownImage = Image.FromFile(imgpath + "next_down.png");

            bk_image = Image.FromFile(imgpath + "bk_select.png");
            normal_image = Image.FromFile(imgpath + "phone_normal.png");
            select_image = Image.FromFile(imgpath + "phone_select.png");
        }
        public void AddClient(USBClassLibrary.USBClass.DeviceProperties dp,ClientType _ct)
        {
            
            lock (muxaddclient)
            {
                // A serial already listed with a non-empty InstanceID came from an earlier USB
                // registration and is kept as it is. One with an empty InstanceID came from the
                // emulator overload and is replaced by this USB entry.
                foreach (picDeviceInfo pdi in PList)
                {
                    if (pdi.sid.Equals(dp.DeviceSerialNumber))
                    {
                        if (!string.IsNullOrEmpty(pdi.InstanceID))
                        {
                            return;//已通过usb登记
                        }
                        else
                        {
                            //之前连接方式是模拟器
                            PList.Remove(pdi);
                            // Leaving the foreach right after Remove is required, because
                            // continuing to enumerate a List<T> after changing it throws
                            // InvalidOperationException. The replacement is appended, so the
                            // device moves to the end of the list and to a later tile.
                            break;//继续
                        }
                        
                    }
                }
                // Every field but selected is taken from the USB properties, so sid is the serial
                // number and the shown name is the product string; selected stays false.
                picDeviceInfo pdinfo = new picDeviceInfo();
                pdinfo.sid = dp.DeviceSerialNumber;//序列号
                pdinfo.devicename = dp.DeviceProduct;//设备名字
                pdinfo.ct = _ct;//连接方式
                pdinfo.InstanceID = dp.InstanceID;//instanceid在弹出窗口显示
                pdinfo.HardID = dp.HardID;
                pdinfo.DiskName = dp.DiskName;
                PList.Add(pdinfo);

                // Invoke blocks until DrawItems has run on the UI thread, and it runs while the
                // lock is still held, so a concurrent AddClient waits until this device has been
                // drawn.
                this.Invoke(new EventHandler(DrawItems));
                // Paging buttons appear only once more than three devices are listed; they are
                // shown on the UI thread too, since the device scan calls this from its own.
                if (PList.Count > 3)
                {
                    this.Invoke(new MethodInvoker(btn_pre.Show));
                    this.Invoke(new MethodInvoker(btn_next.Show));
                }
            }
        }
        /// <summary>
        /// With an empty list the loop never runs and any sid is added. With entries present, a sid
        /// without "emulator" always returns at the first entry, and an emulator sid is added only
        /// if no entry has the same sid.
        /// </summary>
        public void AddClient(string sid)//登记为模拟器连接方式
        {
            lock (muxaddclient)
            {
                foreach (picDeviceInfo pdi in PList)
                {
                    if (pdi.sid.Equals(sid))
                    {
                        return;
                    }
                    else if (!sid.Contains("emulator"))
                    {
                        return;
                    }
                }
                picDeviceInfo pdinfo = new picDeviceInfo();
                pdinfo.sid = sid;
                pdinfo.devicename = sid;
                // The empty InstanceID is what the USB overload checks to tell this entry apart
                // and replace it. HardID and DiskName stay null.
                pdinfo.ct = ClientType.ADB;
                pdinfo.InstanceID = string.Empty;
                PList.Add(pdinfo);

                this.Invoke(new EventHandler(DrawItems));
                if (PList.Count > 3)
                {
                    this.Invoke(new MethodInvoker(btn_pre.Show));
                    this.Invoke(new MethodInvoker(btn_next.Show));
                }
            }
        }
        /// <summary>
        /// Removes the entry with the given serial, if any, redraws, hides the paging buttons at
        /// three or fewer entries and hides the whole control when none are left. Unlike the
        /// AddClient overloads it takes no lock, and its Invoke calls throw if the control has no
        /// window handle yet.
        /// </summary>
        public void RemoveClient(string sid)
        {
            foreach (picDeviceInfo pdi in PList)
            {
                if (pdi.sid.Equals(sid))
                {
                    // Only the flag is cleared; SelectPdi keeps the old sid, and with selected
                    // false DrawItems shows every tile with normal_image.
                    if (sid.Equals(SelectPdi.sid))//接的正是被断开的设备
                    {
                        SelectPdi.selected = false;
                    }
                    PList.Remove(pdi);
                    // The break must follow Remove at once, since the foreach enumerator throws as
                    // soon as the list has changed.
                    break;
                }
            }
            this.Invoke(new EventHandler(DrawItems));
            if (PList.Count <= 3)
            {
                this.Invoke(new MethodInvoker(btn_pre.Hide));
                this.Invoke(new MethodInvoker(btn_next.Hide));
            }
            if (PList.Count == 0)//没有设备
            {
                this.Invoke(new MethodInvoker(this.Hide));
            }
        }
        /// <summary>
        /// Calls Hide directly rather than through Invoke, so it expects the UI thread, as WinForms
        /// controls may only be touched from the thread that created them. It neither redraws the
        /// tiles nor resets FirstIndex or SelectPdi.
        /// </summary>
        public void ClearClient()
        {
            PList.Clear();
            this.Hide();
        }
        /// <summary>
        /// 移除模拟器接入方式的设备
        /// </summary>
        public void RemoveEmulatorClient()
        {
            // Walks backwards so RemoveAt never shifts an entry not yet visited. For [E1, A, E2],
            // where the E entries contain "emulator": i=2 removes E2, i=1 keeps A, i=0 removes E1,
            // leaving [A].
            for (int i = PList.Count - 1; i >= 0; i--)
            {
                if (PList[i].sid.Contains("emulator"))
                {
                    PList.RemoveAt(i);
                }
            }
            // Any exception from the Invoke calls, such as the one thrown when no window handle
            // exists yet, is caught and dropped, so the list still changes even when the screen is
            // not updated.
            try
            {
                this.Invoke(new EventHandler(DrawItems));
                if (PList.Count <= 3)
                {
                    this.Invoke(new MethodInvoker(btn_pre.Hide));
                    this.Invoke(new MethodInvoker(btn_next.Hide));
                }
                if (PList.Count == 0)//没有设备
                {
                    this.Invoke(new MethodInvoker(this.Hide));
                }   
            }
            catch (Exception )
            {

                
            }
            
        }

        /// <summary>
        /// Runs when the control is first loaded. It hides the paging buttons and every tile and
        /// label, so nothing shows until DrawItems lays out some entries.
        /// </summary>
        private void SelectPhone_Load(object sender, EventArgs e)
        {
            bk_panel.BackgroundImage = StaticImageTools.SelectPhoneBackgroundImage;
            this.TB_FindClient.DownImage = StaticImageTools.SelectPhoneRefreshdown;
            this.TB_FindClient.HoverImage = StaticImageTools.SelectPhoneRefreshover;
            this.TB_FindClient.NormalImage = StaticImageTools.SelectPhonRefreshenormal;
            this.btn_pre.DownImage = StaticImageTools.SelectPhonePredown;
            this.btn_pre.HoverImage = StaticImageTools.SelectPhonePreover;
            this.btn_pre.NormalImage = StaticImageTools.SelectPhonePrenormal;
            this.btn_next.DownImage = StaticImageTools.SelectPhoneNextdown;
            this.btn_next.HoverImage = StaticImageTools.SelectPhoneNextover;
            this.btn_next.NormalImage = StaticImageTools.SelectPhoneNextnormal;

            btn_pre.Hide();
            btn_next.Hide();
            this.pb_1.Hide();
            this.pb_2.Hide();
            this.pb_3.Hide();
            this.lab2_name.Hide();
            this.lab1_name.Hide();
            this.lab3_status.Hide();
            this.lab2_status.Hide();
            this.lab1_status.Hide();
            this.lab3_name.Hide();
            // DrawItems moves pb_1 and pb_2, so these slots have to be read before its first call;
            // read later, they would come from the moved tiles.
            this.x1 = pb_1.Location.X;
            this.x2 = pb_2.Location.X;
            this.x3 = pb_3.Location.X;
        }
        /// <summary>
        /// Rebuilds the tiles from PList on the UI thread; all of its callers reach it through
        /// Invoke. It picks a layout by entry count, sets each shown tile's name, status text,
        /// tooltip and Tag (a copy of the entry that the click handlers read back), and gives a
        /// tile select_image only when SelectPdi.selected is set and the sids match.
        /// </summary>
        private void DrawItems(object o, EventArgs e)
        {
            try
            {
                if (PList == null)
                {
                    return;
                }

                // A single device goes in the middle slot: pb_1 and its labels move to x2 (165),
                // and tiles 2 and 3 are hidden.
                if (PList.Count == 1)//display one
                {
                    //设备名字位置设置
                    lab1_name.Location = new Point(x2, lab1_name.Location.Y);
                    pb_1.Location = new Point(x2, pb_1.Location.Y);
                    lab1_status.Location = new Point(x2, lab1_status.Location.Y);
                    lab1_name.Text = Convert.ToString(PList[0].devicename);
                    lab1_status.Text = PList[0].ct.ToString();
                    pb_1.Tag = PList[0];
                    toolTip1.SetToolTip(lab1_name, lab1_name.Text);
                    if (SelectPdi.selected)
                    {
                        if (PList[0].sid.Equals(SelectPdi.sid))
                        {
                            pb_1.Image = select_image;
                        }
                        else
                        {
                            pb_1.Image = normal_image;
                        }
                    }
                    else
                    {
                        pb_1.Image = normal_image;
                    }
                    pb_1.Show();
                    lab1_name.Show();
                    pb_1.Refresh();
                    lab1_name.Refresh();

                    pb_2.Hide();
                    lab2_name.Hide();
                    lab2_status.Hide();

                    pb_3.Hide();
                    lab3_name.Hide();
                    lab3_status.Hide();
                }
                else if (PList.Count == 2)//display two
                {
                    // Two devices use slots 1 and 2 shifted right by 60 pixels, from 32 and 165 to
                    // 92 and 225, so the pair sits near the middle of the 458-pixel panel instead
                    // of leaving the right slot empty.
                    lab1_name.Location = new Point(x1 + 60, lab1_name.Location.Y);
                    pb_1.Location = new Point(x1 + 60, pb_1.Location.Y);
                    lab1_status.Location = new Point(x1 + 60, lab1_status.Location.Y);
                    lab1_name.Text = Convert.ToString(PList[0].devicename);
                    lab1_status.Text = PList[0].ct.ToString();
                    pb_1.Tag = PList[0];

                    lab2_name.Location = new Point(x2 + 60, lab2_name.Location.Y);
                    pb_2.Location = new Point(x2 + 60, pb_2.Location.Y);
                    lab2_status.Location = new Point(x2 + 60, lab2_status.Location.Y);
                    lab2_name.Text = Convert.ToString(PList[1].devicename);
                    lab2_status.Text = PList[1].ct.ToString();
                    pb_2.Tag = PList[1];
                    toolTip1.SetToolTip(lab1_name, lab1_name.Text);
                    toolTip1.SetToolTip(lab2_name, lab2_name.Text);
                    if (SelectPdi.selected)
                    {
                        if (PList[0].sid.Equals(SelectPdi.sid))
                        {
                            pb_1.Image = select_image;
                        }
                        else
                        {
                            pb_1.Image = normal_image;
                        }
                        if (PList[1].sid.Equals(SelectPdi.sid))
                        {
                            pb_2.Image = select_image;
                        }
                        else
                        {
                            pb_2.Image = normal_image;
                        }
                    }
                    else
                    {
                        pb_1.Image = normal_image;
                        pb_2.Image = normal_image;
                    }
                    pb_1.Show();
                    lab1_name.Show();
                    pb_1.Refresh();
                    lab1_name.Refresh();
                    pb_2.Show();
                    lab2_name.Show();
                    pb_2.Refresh();
                    lab2_name.Refresh();

                    pb_3.Hide();
                    lab3_name.Hide();
                    lab3_status.Hide();
                }
                else if (PList.Count >= 3)//display three
                {
                    // FirstIndex can exceed the count after removals, so it is wrapped first. The
                    // tiles then show three consecutive entries modulo the count: with four
                    // entries and FirstIndex 3 they show entries 3, 0 and 1. With exactly three
                    // entries this is a rotation of all three, and it stays as last left, since
                    // the paging buttons are hidden at that count.
                    FirstIndex = FirstIndex % PList.Count;
                    lab1_name.Location = new Point(x1, lab1_name.Location.Y);
                    pb_1.Location = new Point(x1, pb_1.Location.Y);
                    lab1_status.Location = new Point(x1, lab1_status.Location.Y);
                    lab1_name.Text = Convert.ToString(PList[FirstIndex].devicename);
                    lab1_status.Text = PList[FirstIndex].ct.ToString();
                    pb_1.Tag = PList[FirstIndex];

                    lab2_name.Location = new Point(x2, lab2_name.Location.Y);
                    pb_2.Location = new Point(x2, pb_2.Location.Y);
                    lab2_status.Location = new Point(x2, lab2_status.Location.Y);
                    int two = (FirstIndex + 1) % PList.Count;
                    lab2_name.Text = Convert.ToString(PList[two].devicename);
                    lab2_status.Text = PList[two].ct.ToString();
                    pb_2.Tag = PList[two];

                    lab3_name.Location = new Point(x3, lab3_name.Location.Y);
                    pb_3.Location = new Point(x3, pb_3.Location.Y);
                    lab3_status.Location = new Point(x3, lab3_status.Location.Y);
                    int three = (FirstIndex + 2) % PList.Count;
                    lab3_name.Text = Convert.ToString(PList[three].devicename);
                    lab3_status.Text = PList[three].ct.ToString();
                    pb_3.Tag = PList[three];
                    toolTip1.SetToolTip(lab1_name, lab1_name.Text);
                    toolTip1.SetToolTip(lab2_name, lab2_name.Text);
                    toolTip1.SetToolTip(lab3_name, lab3_name.Text);
                    if (SelectPdi.selected)
                    {
                        if (PList[FirstIndex].sid.Equals(SelectPdi.sid))
                        {
                            pb_1.Image = select_image;
                        }
                        else
                        {
                            pb_1.Image = normal_image;
                        }
                        if (PList[two].sid.Equals(SelectPdi.sid))
                        {
                            pb_2.Image = select_image;
                        }
                        else
                        {
                            pb_2.Image = normal_image;
                        }
                        if (PList[three].sid.Equals(SelectPdi.sid))
                        {
                            pb_3.Image = select_image;
                        }
                        else
                        {
                            pb_3.Image = normal_image;
                        }
                    }
                    else
                    {
                        pb_1.Image = normal_image;
                        pb_2.Image = normal_image;
                        pb_3.Image = normal_image;
                    }
                    pb_1.Show();
                    lab1_name.Show();
                    pb_1.Refresh();
                    lab1_name.Refresh();

                    pb_2.Show();
                    lab2_name.Show();
                    pb_2.Refresh();
                    lab2_name.Refresh();

                    pb_3.Show();
                    lab3_name.Show();
                    pb_3.Refresh();
                    lab3_name.Refresh();
                }
                else if (PList.Count == 0)//没有设备需隐藏所有设备
                {
                    pb_1.Hide();
                    lab1_name.Hide();
                    lab1_status.Hide();

                    pb_2.Hide();
                    lab2_name.Hide();
                    lab2_status.Hide();

                    pb_3.Hide();
                    lab3_name.Hide();
                    lab3_status.Hide();
                }
                // Invalidate(true) also marks every child control for repainting, so moved and
                // hidden tiles are redrawn together.
                this.Invalidate(true);
            }
            catch
            {

            }

        }

        /// <summary>
        /// Advances the window by one entry, wrapping at the end: with five entries and FirstIndex
        /// 4 it becomes 0 and the tiles show entries 0, 1 and 2. Only names, status texts and Tags
        /// are rewritten; images, backgrounds and tooltips stay as they were. The modulo needs a
        /// non-empty list, and the button is only shown above three entries.
        /// </summary>
        private void btn_next_Click(object sender, EventArgs e)
        {
            FirstIndex++;
            FirstIndex = FirstIndex % PList.Count;
            lab1_name.Text = Convert.ToString(PList[FirstIndex].devicename);
            lab1_status.Text = PList[FirstIndex].ct.ToString();
            pb_1.Tag = PList[FirstIndex];
            int two = (FirstIndex + 1) % PList.Count;
            lab2_name.Text = Convert.ToString(PList[two].devicename);
            lab2_status.Text = PList[two].ct.ToString();
            pb_2.Tag = PList[two];
            int three = (FirstIndex + 2) % PList.Count;
            lab3_name.Text = Convert.ToString(PList[three].devicename);
            lab3_status.Text = PList[three].ct.ToString();
            pb_3.Tag = PList[three];
        }

        private void btn_pre_Click(object sender, EventArgs e)
        {
            // Steps the window back by one. The count is added because C#'s % keeps the sign of
            // the left operand, so -1 % 5 would stay -1; with five entries FirstIndex 0 becomes
            // -1, then 4, and the tiles show entries 4, 0 and 1.
            FirstIndex--;
            if (FirstIndex < 0)
            {
                FirstIndex = FirstIndex + PList.Count;
            }
            FirstIndex = FirstIndex % PList.Count;
            lab1_name.Text = Convert.ToString(PList[FirstIndex].devicename);
            lab1_status.Text = PList[FirstIndex].ct.ToString();
            pb_1.Tag = PList[FirstIndex];
            int two = (FirstIndex + 1) % PList.Count;
            lab2_name.Text = Convert.ToString(PList[two].devicename);
            lab2_status.Text = PList[two].ct.ToString();
            pb_2.Tag = PList[two];
            int three = (FirstIndex + 2) % PList.Count;
            lab3_name.Text = Convert.ToString(PList[three].devicename);
            lab3_status.Text = PList[three].ct.ToString();
            pb_3.Tag = PList[three];
        }
        #region 默认刷新事件
        /// <summary>
        /// 刷新通知事件
        /// </summary>
        public event EventHandler refreshEvent;
        #endregion
        /// <summary>
        /// Empties PList before raising refreshEvent, so anything a handler adds during the event
        /// lands in an empty list; the redraw then hides every tile if nothing was added. The
        /// handler receives the refresh button as sender. FirstIndex and SelectPdi are left
        /// unchanged.
        /// </summary>
        private void btn_refresh_Click(object sender, EventArgs e)
        {
            PList.Clear();
            //隐藏所有设备
            if (refreshEvent != null)
            {
                refreshEvent(sender, e);
            }
           
            this.Invoke(new EventHandler(DrawItems));
        }
        /// <summary>
        /// pb控件选择设备事件
        /// </summary>
        public event SelectPhoneHandle SelectPhoneEvent;
        /// <summary>
        /// Subscribers receive a copy of the chosen tile's entry.
        /// </summary>
        public delegate void SelectPhoneHandle(picDeviceInfo pdi);
        /// <summary>
        /// Set to false by each tile click and to true by SetSelectPhoneBackground, so it tells
        /// whether the current selection came from a click or from that method.
        /// </summary>
        public bool AutoConnectbool = false;

        /// <summary>
        /// Marks the left tile as chosen: it gets the highlight background and select_image, its
        /// name turns green and the other two revert. Unboxing the Tag throws if DrawItems never
        /// set it. Refresh paints the change before the event runs, and SelectPhoneEvent gets a
        /// fresh copy of the Tag whose selected field is still false, because only SelectPdi was
        /// changed.
        /// </summary>
        private void pb_1_MouseDown(object sender, MouseEventArgs e)
        {
            AutoConnectbool = false;
            this.pb_1.BackgroundImage = bk_image;
            this.pb_2.BackgroundImage = null;
            this.pb_3.BackgroundImage = null;
            this.pb_2.Image = normal_image;
            this.pb_1.Image = select_image;
            this.pb_3.Image = normal_image;
            lab1_name.ForeColor = Color.FromArgb(135, 172, 31);
            lab2_name.ForeColor = Color.FromArgb(90, 90, 90);
            lab3_name.ForeColor = Color.FromArgb(90, 90, 90);

            this.pb_1.BackgroundImageLayout = ImageLayout.None;
            SelectPdi = (picDeviceInfo)(this.pb_1.Tag);
            SelectPdi.selected = true;
            this.Refresh();
            if (SelectPhoneEvent != null)
            {
                this.SelectPhoneEvent((picDeviceInfo)(this.pb_1.Tag));
            }
        }

        /// <summary>
        /// Same steps as pb_1_MouseDown, applied to the middle tile.
        /// </summary>
        private void pb_2_MouseDown(object sender, MouseEventArgs e)
        {
            AutoConnectbool = false;
            this.pb_2.BackgroundImage = bk_image;
            this.pb_1.BackgroundImage = null;
            this.pb_3.BackgroundImage = null;
            this.pb_1.Image = normal_image;
            this.pb_2.Image = select_image;
            this.pb_3.Image = normal_image;
            lab2_name.ForeColor = Color.FromArgb(135, 172, 31);
            lab1_name.ForeColor = Color.FromArgb(90, 90, 90);
            lab3_name.ForeColor = Color.FromArgb(90, 90, 90);

            this.pb_2.BackgroundImageLayout = ImageLayout.None;
            SelectPdi = (picDeviceInfo)(this.pb_2.Tag);
            SelectPdi.selected = true;
            this.Refresh();
            if (SelectPhoneEvent != null)
            {
                this.SelectPhoneEvent((picDeviceInfo)(this.pb_2.Tag));
            }
        }

        /// <summary>
        /// Same steps as pb_1_MouseDown, applied to the right tile.
        /// </summary>
        private void pb_3_MouseDown(object sender, MouseEventArgs e)
        {
            AutoConnectbool = false;
            this.pb_3.BackgroundImage = bk_image;
            this.pb_1.BackgroundImage = null;
            this.pb_2.BackgroundImage = null;
            this.pb_1.Image = normal_image;
            this.pb_3.Image = select_image;
            this.pb_2.Image = normal_image;
            lab3_name.ForeColor = Color.FromArgb(135, 172, 31);
            lab2_name.ForeColor = Color.FromArgb(90, 90, 90);
            lab1_name.ForeColor = Color.FromArgb(90, 90, 90);

            this.pb_3.BackgroundImageLayout = ImageLayout.None;
            SelectPdi = (picDeviceInfo)(this.pb_3.Tag);
            SelectPdi.selected = true;
            this.Refresh();
            if (SelectPhoneEvent != null)
            {
                this.SelectPhoneEvent((picDeviceInfo)(this.pb_3.Tag));
            }
        }

        /// <summary>
        /// 设置最小化到叶子的背景图
        /// </summary>
        public void SetSelectPhoneBackground()
        {
            
            // Selects the left tile in code, with the same visual changes and event as clicking
            // it, except that AutoConnectbool becomes true. It needs pb_1.Tag to have been set by
            // DrawItems, since unboxing a null Tag into picDeviceInfo throws
            // NullReferenceException.
            AutoConnectbool = true;
            this.pb_1.BackgroundImage = bk_image;
            this.pb_2.BackgroundImage = null;
            this.pb_3.BackgroundImage = null;
            this.pb_2.Image = normal_image;
            this.pb_1.Image = select_image;
            this.pb_3.Image = normal_image;
            lab1_name.ForeColor = Color.FromArgb(135, 172, 31);
            lab2_name.ForeColor = Color.FromArgb(90, 90, 90);
            lab3_name.ForeColor = Color.FromArgb(90, 90, 90);

            this.pb_1.BackgroundImageLayout = ImageLayout.None;
            SelectPdi = (picDeviceInfo)(this.pb_1.Tag);
            SelectPdi.selected = true;
            this.Refresh();
            if (SelectPhoneEvent != null)
            {
                this.SelectPhoneEvent((picDeviceInfo)(this.pb_1.Tag));
            }
        }
    }
}
