/*
 * A WinForms user control that lists the apps installed on a connected device and lets the user
 * tick some of them. StartGetSoftInfo sends the device service a TCP query for either the system
 * or the user app list. It reads a length-prefixed header of counts, then one length-prefixed XML
 * record per app, and passes each record to AddItemToListview through Invoke. SoftList holds every
 * loaded app and SelectedItems the ticked ones; row clicks, the check-all box and SearchSoft read
 * or rebuild these against the owner-drawn ListViewPr. Icons missing at load time are fetched on
 * background threads and swapped into the list's image slots later, and AddSoftItem adds apps from
 * APK files on disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Net.Sockets;


namespace GarviLin
{
    public class SoftListControl : UserControl
    {
        private string dirpath;
        private Bitmap defaultIco = null;
        private EventHandler tbClick;
        #region 变量声明

        private List<int> searchList = new List<int>();
        /// <summary>
        /// Every app loaded from the device or added from an APK file, in load order; SearchSoft
        /// rebuilds the rows from this list without changing it.
        /// </summary>
        public List<AdbTools.SoftItem> SoftList = new List<AdbTools.SoftItem>();
        /// <summary>
        /// Ticked apps. CheckAll_Click replaces this list object rather than filling it, so code
        /// holding the earlier reference does not see the later changes.
        /// </summary>
        public List<AdbTools.SoftItem> SelectedItems = new List<AdbTools.SoftItem>();
        /// <summary>
        /// Set from the second field of the list header; it stays -1 until a list has been read.
        /// </summary>
        private int systemCount = -1;
        /// <summary>
        /// Set from the first field of the list header; it stays -1 until a list has been read.
        /// </summary>
        private int otherCount = -1;
        /// <summary>
        /// Chooses the system query (suffix S) over the user query (suffix U), which header count
        /// is used, and whether rows get their own checkbox.
        /// </summary>
        public bool ShowSystemSoft = true;
        private System.Threading.Thread ThreadGetPerssion = null;

        private bool is_MouseWheel = false;
        private bool selectedChange = false;
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel Panel_ListTitle;
        private System.Windows.Forms.CheckBox CheckAll;
        public System.Windows.Forms.Label Lab_Edition;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label Lab_SerachInfo;
        public ListViewPr listViewPr1;

        #region 构造函数

        public SoftListControl()
        {

            InitializeComponent();
            
            // Rows are owner-drawn details with no list header; Panel_ListTitle above the list
            // carries the column captions instead.
            listViewPr1.View = View.Details;
            listViewPr1.LabelEdit = false;
            listViewPr1.AllowColumnReorder = true;
            listViewPr1.CheckBoxes = true;
            listViewPr1.FullRowSelect = true;
            listViewPr1.MultiSelect = false;
            listViewPr1.Scrollable = true;
            listViewPr1.HideSelection = false;
            listViewPr1.OwnerDraw = true;
            listViewPr1.HeaderStyle = ColumnHeaderStyle.None;
            listViewPr1.GridLines = false;
            listViewPr1.Sorting = SortOrder.None;
            // Seven columns, one for each cell AddItemToListview creates; the cell at index 3
            // holds the package name that listViewPr1_MouseClickEvent matches on.
            listViewPr1.Columns.Add("Item Column", 20, HorizontalAlignment.Left);
            listViewPr1.Columns.Add("Column 2", 60, HorizontalAlignment.Left);
            listViewPr1.Columns.Add("Column 3", 160, HorizontalAlignment.Left);
            listViewPr1.Columns.Add("Column 4", 85, HorizontalAlignment.Left);
            listViewPr1.Columns.Add("Column 5", 160, HorizontalAlignment.Left);
            listViewPr1.Columns.Add("Column 6", 100, HorizontalAlignment.Left);
            listViewPr1.Columns.Add("Column 7", 75, HorizontalAlignment.Left);

            listViewPr1.SetCkStartPos(new System.Drawing.Point(7, 15));
            listViewPr1.SetBtStartPos(new System.Drawing.Point(0, 10));
            // Row height and picture size are both 45, the size icons are scaled to in
            // NewThreadGetSoftico and AddSoftItem.
            listViewPr1.SetItemHeight(45);
            listViewPr1.SetPicHeight(45);
            listViewPr1.SetPicWidth(45);
            listViewPr1.SetAddHeight(0);
            listViewPr1.SetPicStartPos(new System.Drawing.Point(15, 0));
            listViewPr1.SetChangeWidthColumnIndex(5, 100);
            listViewPr1.SetSelectedItemForeColor(Color.White);
            listViewPr1.SetTitleStringPos(new Point(0, 10));
            listViewPr1.SetBackgroundColorPaint(true);
            listViewPr1.SetBackgroundColors(Color.FromArgb(139, 196, 89), Color.FromArgb(92, 149, 42), Color.FromArgb(248, 244, 209));
         
            listViewPr1.CheckedImage = StaticImageTools.checkbox_down;
            listViewPr1.UnCheckedImage = StaticImageTools.checkbox_normal;
            listViewPr1.DeleteImageDown = StaticImageTools.delete_down;
            listViewPr1.DeleteImageNormal = StaticImageTools.delete_normal;
            listViewPr1.DeleteImageOver = StaticImageTools.delete_over;
            // This subscription is separate from the designer's subscription to the empty
            // listViewPr1_MouseClick, so both handlers run.
            listViewPr1.MouseClickEvent += new ListViewPr.MouseClickHandle(listViewPr1_MouseClickEvent);
            listViewPr1.DeleteEvent += new EventHandler(listViewPr1_DeleteEvent);
            // Double buffering with all painting in WM_PAINT keeps the redraws of the gradient
            // header and list from flickering.
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Passes the list's delete notification, with its sender unchanged, to whatever handler
        /// was set in TbClick; nothing happens while TbClick is null.
        /// </summary>
        void listViewPr1_DeleteEvent(object sender, EventArgs e)
        {
            if (TbClick != null)
            {
                TbClick(sender, e);
            }
        }
        #endregion

        #region 属性

        public string Dirpath
        {
            get { return dirpath; }
            set { dirpath = value; }
        }

        private void SoftListControl_Load(object sender, EventArgs e)
        {

        }

        public int SystemCount
        {
            get { return systemCount; }
            set { systemCount = value; }
        }
        public int OtherCount
        {
            get { return otherCount; }
            set { otherCount = value; }
        }
        #endregion

        #region 方法列表

        public void StartGetSoftInfo()
        {
            try
            {
                // Any exception is swallowed here, including a failed connection or a malformed
                // reply, so failure shows only as an unchanged or partly filled list.
                if (ShowSystemSoft)
                {
                    // The system list gets no check-all box; it is hidden on the control's own thread.
                    this.Invoke(new MethodInvoker(delegate { CheckAll.Visible = false; }));
                    ConnectGetSoftInfo("getInstalledApp:S");
                }
                else
                {
                    ConnectGetSoftInfo("getInstalledApp:U");
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 打开会话，获取已安装软件列表
        /// </summary>
        /// <param name="message">getInstalledApp:S</param>
        public void ConnectGetSoftInfo(string message)
        {
            int port = AdbTools.AdbHelper.PORT;
            //向服务器发送
            TcpClient tcpClient = null;
            byte[] by;
            int recv;
            // Reconnects until the service answers with at least one byte. A reply of zero bytes
            // means the peer closed, so that client is closed and the command is sent again on a
            // new one. A failure to connect throws out of this loop.
            while (true)
            {
                //创建会话连接
                tcpClient = new TcpClient(AdbTools.AdbHelper.hostName, port);
                //定义数据长度字节
                by = new byte[4];

                //将命令转成字节流，并发送到服务器
                tcpClient.Client.Send(Encoding.UTF8.GetBytes(message + "\n"));
                //接收服务器回发的消息，并将反馈过来的数据字节长度放到by数组中
                recv = tcpClient.Client.Receive(by, by.Length, SocketFlags.Partial);
                if (recv != 0)
                {
                    break;
                }
                else
                {
                    tcpClient.Close();
                }
            }
            // The connection is closed once the list is read, also when reading fails.
            try
            {
            // The 4-byte prefix is big-endian, and reversing it lets BitConverter read it on a
            // little-endian machine. Example: bytes 00 00 00 2A become 2A 00 00 00, read as 42.
            Array.Reverse(by);
            int dataLength = BitConverter.ToInt32(by, 0);
            //去除4个字节，还剩多少字节
            by = ReceiveExactly(tcpClient.Client, dataLength);
            //获取到发过来的正式的数据了
            String header = Encoding.UTF8.GetString(by);
            // The header is "other:system". For example, "12:80" sets otherCount to 12 and
            // systemCount to 80, and with ShowSystemSoft true the loop reads 80 records. A missing
            // field or a non-number throws before anything is cleared.
            String[] counts = header.Split(':');
            otherCount = int.Parse(counts[0]);


            systemCount = int.Parse(counts[1]);
            int count = 0;
            if (ShowSystemSoft)
            {
                count = systemCount;
            }
            else
            {
                count = otherCount;
            }

            // Everything is cleared only after the header has parsed, so a failed connection
            // leaves the previous list in place.
            // The lists, the ListView and the box are cleared on the control's thread, as the rows are added.
            this.Invoke(new MethodInvoker(delegate
            {
            if (SelectedItems != null)
            {
                SelectedItems.Clear();
            }
            SoftList.Clear();
            listViewPr1.ItemClear();
            CheckAll.Checked = false;
            }));
            // Each record has its own 4-byte big-endian length prefix followed by that many bytes
            // of UTF-8 XML, read the same way as the header.
            for (int i = 0; i < count; i++)
            {
                by = new byte[4];
                recv = tcpClient.Client.Receive(by, by.Length, SocketFlags.Partial);
                Array.Reverse(by);
                dataLength = BitConverter.ToInt32(by, 0);
                by = ReceiveExactly(tcpClient.Client, dataLength);
                String itemXml = System.Text.Encoding.UTF8.GetString(by);
                XmlDocument document = new XmlDocument();
                // With no resolver, loading the record cannot fetch external entities or DTDs.
                document.XmlResolver = null;
                try
                {
                    document.LoadXml(itemXml);
                }
                catch
                {
                    // An unparsable record ends the load; rows already added stay, and the unread
                    // records are dropped when the connection closes.
                    break;
                }
                // A missing element makes SelectSingleNode return null and the InnerText access
                // throw, which ends the whole load through the outer catch in StartGetSoftInfo.
                XmlNode softNode = document.SelectSingleNode("response/body/item");
                String packname = softNode.SelectSingleNode("packname").InnerText; //获取软件包名
                String version = softNode.SelectSingleNode("ver").InnerText; //获取版本序列号                
                String size = softNode.SelectSingleNode("size").InnerText;
                String owner = softNode.SelectSingleNode("owner").InnerText;
                String appname = softNode.SelectSingleNode("appname").InnerText;
                String apppath = softNode.SelectSingleNode("app_path").InnerText;//获取软件运行包


                // Size is kept as the raw string from the record and only formatted when the row
                // is built.
                AdbTools.SoftItem si = new AdbTools.SoftItem(appname, "1234", packname, size);
                si.Path=apppath;
                si.Version = version;

                
                // The row is added and SoftList appended through Invoke, so both are touched on the
                // control's thread. SoftList is appended in the same order as the rows, so SoftList[i]
                // describes row i.
                this.Invoke(new MethodInvoker(delegate { AddItemToListview(si); SoftList.Add(si); }));
            }
            }
            finally
            {
                tcpClient.Close();
            }
        }

        /// <summary>
        /// 按长度前缀读取数据，缓冲区随实际收到的数据增长
        /// </summary>
        private static byte[] ReceiveExactly(Socket socket, int length)
        {
            // Reads until exactly length bytes are buffered, and no single read asks for more than
            // the remainder, so the next record's prefix is never consumed. Example: length 20000
            // takes reads of at most 8192, 8192 and 3616 bytes. Zero returns an empty array
            // without reading, and a peer close before completion throws EndOfStreamException.
            if (length < 0)
            {
                throw new System.IO.InvalidDataException();
            }
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                byte[] chunk = new byte[Math.Min(length, 8192)];
                while (ms.Length < length)
                {
                    int n = socket.Receive(chunk, 0, (int)Math.Min(chunk.Length, length - ms.Length), SocketFlags.None);
                    if (n == 0)
                    {
                        throw new System.IO.EndOfStreamException();
                    }
                    ms.Write(chunk, 0, n);
                }
                return ms.ToArray();
            }
        }

        public Bitmap DefaultIco
        {
            get { return defaultIco; }
            set { defaultIco = value; }
        }
        public EventHandler TbClick
        {
            get { return tbClick; }
            set { tbClick = value; }
        }
        public void AddItemToListview(AdbTools.SoftItem si)
        {
            // Cells in order: icon slot, blank, name, package, formatted size, version, blank,
            // matching the seven columns made in the constructor.
            ListViewItem lv = new ListViewItem("", 0);
            lv.Checked = true;
            lv.SubItems.Add("");
            lv.SubItems.Add(si.Name);
            lv.SubItems.Add(si.Apkname);
            lv.SubItems.Add(AdbTools.AdbHelper.GetSizeByString(si.Size));
            lv.SubItems.Add(si.Version);
            lv.SubItems.Add("");

            listViewPr1.LargeImageList.ColorDepth = ColorDepth.Depth32Bit;

            // This is a static member, so setting it affects every ListViewPr, not only
            // listViewPr1.
            ListViewPr.tDrawOwnerCheckedImage = true;
            ListViewPr.RowTag rowTag=new ListViewPr.RowTag();
            // A row checkbox is drawn only in the non-system list, matching the hidden check-all
            // box in StartGetSoftInfo.
            rowTag.Checkbox = !ShowSystemSoft;
            rowTag.CheckBoxState = false;
            lv.Tag =rowTag;
            // Each call adds one image and one row, so si.Index serves both as the row position
            // and as the image slot NewThreadGetSoftico overwrites. Until that thread finishes,
            // the row shows DefaultIco.
            if (si.Ico == null)
            {
                listViewPr1.LargeImageList.Images.Add(DefaultIco);
                listViewPr1.Items.Add(lv);
                // si.Index is reassigned on every add, so after SearchSoft it is the item's
                // position in the filtered rows.
                si.Index = listViewPr1.Items.Count - 1;
                //增加一个线程 来获取软件图标
                Thread t = new Thread(NewThreadGetSoftico);
                t.IsBackground = true;
                t.Start(si);
            }
            else
            {
                listViewPr1.LargeImageList.Images.Add(si.Ico);
                listViewPr1.Items.Add(lv);
                si.Index = listViewPr1.Items.Count-1;
            }
        }

        private void ItemCheckBox_Click(object sender, EventArgs e)
        {
            CheckBox ckb = sender as CheckBox;
            ListViewItem lvi = ckb.Tag as ListViewItem;
            // Maps the row to its app by position, which depends on SoftList and the rows being in
            // the same order; unticking also clears CheckAll.
            AdbTools.SoftItem si = SoftList[lvi.Index];
            if (!ckb.Checked)
            {
                SelectedItems.Remove(si);
                CheckAll.Checked = false;
            }
            else
            {
                SelectedItems.Add(si);
            }
        }

        /// <summary>
        /// 新线程执行，得到软件的ico
        /// </summary>
        /// <param name="o"></param>
        private void NewThreadGetSoftico(object o)
        {
            AdbTools.SoftItem si = o as AdbTools.SoftItem;

            // Icons are cached per device and per package plus version under the configured save
            // path, in an ICO subfolder named by the device id.
            string totalpath = AdbTools.SettingTools.Configration.Savepath + "\\ICO\\" + AdbTools.AdbHelper.selectedadc.Id + "\\" + si.Apkname + si.Version + ".ico";
            string icopath = AdbTools.AdbHelper.GetIconForApk(si.Apkname, totalpath);
            try
            {
                // Backslashes become forward slashes before loading. Any exception in this block
                // leaves the row with the default icon, whether from a missing file, a bad image
                // or the Invoke.
                Bitmap bp = new Bitmap(icopath.Replace(@"\", "/"));
                si.Ico = new Bitmap(bp, 45, 45);
                // Put in and shown on the list's own thread: Mono's ImageList loses images set from
                // several threads, and the list does not repaint for a replaced image.
                this.Invoke(new MethodInvoker(delegate
                {
                listViewPr1.LargeImageList.ColorDepth = ColorDepth.Depth32Bit;
                listViewPr1.LargeImageList.Images[si.Index] = si.Ico;
                listViewPr1.Invalidate();
                }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 删除按钮响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemDeleteButton_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 获取软件权限
        /// </summary>
        /// <param name="o"></param>
        private void GetPerssionForItem(object o)
        {
            AdbTools.SoftItem si = o as AdbTools.SoftItem;

            // Both Invoke calls in this method target handlers whose bodies are empty, so the
            // visible result is only the cached table.
            this.Invoke(new EventHandler(ShowSoftIco), new object[] { si, new System.EventArgs() });
            // The table is built once per item and kept in si.Perssion; later calls skip straight
            // to ShowSoftPerssion.
            if (si.Perssion == null)
            {
                DataTable tmpPerssionTable = new DataTable();
                tmpPerssionTable.Columns.Add("wrnStatus", typeof(string));
                tmpPerssionTable.Columns.Add("minTitleName", typeof(string));
                tmpPerssionTable.Columns.Add("xiangqing", typeof(string));
                string cmd = @"GetPerssion:" + si.Apkname;
                // cmd goes in as the request and is read afterwards as the reply, since it is
                // passed by ref.
                AdbTools.AdbHelper.Connect(AdbTools.AdbHelper.hostName, ref cmd, 2000);
                // An empty reply yields a single placeholder row with status "0".
                if (string.IsNullOrEmpty(cmd))
                {
                    DataRow newRow = tmpPerssionTable.NewRow();
                    newRow[1] = "无任何权限";
                    newRow[0] = "0";
                    tmpPerssionTable.Rows.Add(newRow);
                }
                else
                {
                    foreach (string perss in cmd.Split(','))
                    {
                        if (!string.IsNullOrEmpty(perss))
                        {
                            try
                            {
                                // Entries are comma-separated, and each splits on ':' into three
                                // fields stored as minTitleName, xiangqing and wrnStatus in that
                                // order. For example, "a:b:1" gives wrnStatus "1", minTitleName
                                // "a" and xiangqing "b". An entry with fewer than three fields
                                // throws on indexing and is skipped.
                                string[] ps = perss.Split(':');
                                DataRow newRow = tmpPerssionTable.NewRow();
                                newRow[1] = ps[0];
                                newRow[0] = ps[2];
                                newRow[2] = ps[1];
                                tmpPerssionTable.Rows.Add(newRow);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                si.Perssion = tmpPerssionTable;
            }

            this.Invoke(new EventHandler(ShowSoftPerssion), new object[] { si, new System.EventArgs() });

        }

        public void AddSoftItem(string apkpath)
        {
            // A path that does not exist is ignored without any notice.
            if (System.IO.File.Exists(apkpath))
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(apkpath);
                string name = string.Empty;
                string version = string.Empty;
                string displayname = string.Empty;
                AdbTools.APKHelper.GetAPKInfor(apkpath, out name, out displayname, out version);

                // An app already listed with the same package name and version is not added again.
                foreach (AdbTools.SoftItem listed in SoftList)
                {
                    if (listed.Apkname.Equals(name) && listed.Version.Equals(version))
                    {
                        return;
                    }
                }

                // Size is the APK file's length in bytes, written as a string.
                AdbTools.SoftItem si = new AdbTools.SoftItem(displayname, "1212", name, fi.Length.ToString());
                Bitmap bp = AdbTools.APKHelper.GetIco(apkpath);
                if (bp != null)
                {

                    bp = new Bitmap(bp, 45, 45);
                    si.Ico = bp;
                }
                si.Version = version;
                // Invoke needs the control's window handle, so this polls in 100 ms steps until
                // one exists; the wait itself does nothing to create the handle.
                while (!this.IsHandleCreated)
                {
                    System.Threading.Thread.Sleep(100);
                }
                this.Invoke(new AddListItemHandler(AddItemToListview), new object[] { si });
                // SoftList is appended right after the row is added, keeping row i and SoftList[i]
                // in step.
                SoftList.Add(si);
            }
        }

        private void ShowSoftIco(object o, EventArgs e)
        {
        }

        private void ShowSoftPerssion(object o, EventArgs e)
        {
        }


        private void button1_Click(object sender, EventArgs e)
        {
        }

        #endregion

        private void Pan_ItemBox_MouseWheel(object sender, MouseEventArgs e)
        {

        }

        private void Pan_Info_MouseWheel(object sender, MouseEventArgs e)
        {

        }



        private void Panel_Items_Paint(object sender, PaintEventArgs e)
        {

        }

        private void CheckAll_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void Panel_ListTitle_Paint(object sender, PaintEventArgs e)
        {

            // Paints the header strip as a vertical gradient between two dark colours; the brush
            // is disposed once the fill is done.
            System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(Panel_ListTitle.ClientRectangle, Color.FromArgb(39, 49, 60), Color.FromArgb(23, 29, 37), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            e.Graphics.FillRectangle(brush, Panel_ListTitle.ClientRectangle);
            brush.Dispose();

        }

        private void panel1_Resize(object sender, EventArgs e)
        {

        }

        private void panel1_SizeChanged(object sender, EventArgs e)
        {

        }

        private void Panel_Items_Scroll(object sender, ScrollEventArgs e)
        {
        }

        private void vScrollBarEx1_Scroll(object sender, ScrollEventArgs e)
        {

        }

        private void vScrollBar_Infor_Scroll(object sender, ScrollEventArgs e)
        {

        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        #region 搜索列表
        /// <summary>
        /// 搜索已安装软件列表
        /// </summary>
        /// <param name="softname"></param>
        public void SearchSoft(string softname)
        {

            // Rebuilds the rows from SoftList without changing it, and an empty query restores
            // every app. Names and package names are lower-cased before the Contains test, while
            // softname is used as given.
            Lab_SerachInfo.Hide();
            listViewPr1.ItemClear();
            if (softname.Equals(string.Empty))
            {
                foreach (AdbTools.SoftItem si in SoftList)
                {
                    this.AddItemToListview(si);
                }
                return;
            }
            foreach (AdbTools.SoftItem si in SoftList)
            {
                if (si.Name.ToLower().Contains(softname) || si.Apkname.ToLower().Contains(softname))
                {
                    this.AddItemToListview(si);
                }
            }
            // The no-match label appears only when a non-empty query matched nothing, and
            // BringToFront draws it above the list.
            if (listViewPr1.Items.Count == 0)
            {
                Lab_SerachInfo.Show();
                Lab_SerachInfo.BringToFront();
            }
        }
        #endregion

        #region 初始化列表

        private void Pan_ItemBox_Resize(object sender, EventArgs e)
        {

        }

        private void youxiUcontrol1_Resize(object sender, EventArgs e)
        {

        }

        private void SoftListControl_Resize(object sender, EventArgs e)
        {
        }

        private void listViewPr1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        #endregion

        private void CheckAll_Click(object sender, EventArgs e)
        {
            // Ticks or unticks every row box, then makes SelectedItems a new copy of all of
            // SoftList or empties it.
            listViewPr1.checkedAllCheckBoxs(CheckAll.Checked);
            if (CheckAll.Checked)
            {
                SelectedItems = new List<AdbTools.SoftItem>(SoftList);
            }
            else
            {
                SelectedItems.Clear();
            }
        }

        private void listViewPr1_MouseClick()
        {

        }

        private void listViewPr1_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void listViewPr1_MouseClickEvent()
        {
            // Clicks are ignored when selectedItemIndex falls outside the current rows, for
            // example at -1.
            if (listViewPr1.selectedItemIndex > -1 && listViewPr1.selectedItemIndex < listViewPr1.Items.Count)
            {
                ListViewPr.RowTag rt = (ListViewPr.RowTag)listViewPr1.Items[listViewPr1.selectedItemIndex].Tag;

                // The row is matched by its package column, so a filtered list picks the right app.
                AdbTools.SoftItem si = SoftList.Find(s => s.Apkname == listViewPr1.Items[listViewPr1.selectedItemIndex].SubItems[3].Text);
                // The row's CheckBoxState decides the outcome: false removes the app from
                // SelectedItems and clears CheckAll, true adds it.
                if (!rt.CheckBoxState)
                {
                    SelectedItems.Remove(si);
                    CheckAll.Checked = false;
                }
                else
                {
                    SelectedItems.Add(si);
                }
            }
           
        }

        private void ListV_Image_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, and they are shown with the move effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Move;
        }

        private void Panel_ListTitle_MouseDown(object sender, MouseEventArgs e)
        {
            Panel_ListTitle.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when disposing; base.Dispose always
            // runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Builds a header strip 24 pixels high holding the column captions and CheckAll, the
        /// hidden no-match label, and the list placed just below the header at y 24 and anchored on
        /// all sides.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Panel_ListTitle = new System.Windows.Forms.Panel();
            this.Lab_Edition = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.CheckAll = new System.Windows.Forms.CheckBox();
            this.Lab_SerachInfo = new System.Windows.Forms.Label();
            this.listViewPr1 = new ListViewPr();
            this.Panel_ListTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel_ListTitle
            // 
            this.Panel_ListTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(29)))), ((int)(((byte)(37)))));
            this.Panel_ListTitle.Controls.Add(this.Lab_Edition);
            this.Panel_ListTitle.Controls.Add(this.label4);
            this.Panel_ListTitle.Controls.Add(this.label1);
            this.Panel_ListTitle.Controls.Add(this.CheckAll);
            this.Panel_ListTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel_ListTitle.Location = new System.Drawing.Point(0, 0);
            this.Panel_ListTitle.Name = "Panel_ListTitle";
            this.Panel_ListTitle.Size = new System.Drawing.Size(719, 24);
            this.Panel_ListTitle.TabIndex = 0;
            this.Panel_ListTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel_ListTitle_Paint);
            this.Panel_ListTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Panel_ListTitle_MouseDown);
            // 
            // Lab_Edition
            // 
            this.Lab_Edition.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lab_Edition.AutoSize = true;
            this.Lab_Edition.BackColor = System.Drawing.Color.Transparent;
            this.Lab_Edition.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Lab_Edition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(166)))), ((int)(((byte)(0)))));
            this.Lab_Edition.Location = new System.Drawing.Point(571, 4);
            this.Lab_Edition.Name = "Lab_Edition";
            this.Lab_Edition.Size = new System.Drawing.Size(52, 17);
            this.Lab_Edition.TabIndex = 1;
            this.Lab_Edition.Text = "版     本";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(166)))), ((int)(((byte)(0)))));
            this.label4.Location = new System.Drawing.Point(255, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 17);
            this.label4.TabIndex = 1;
            this.label4.Text = "大     小";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(166)))), ((int)(((byte)(0)))));
            this.label1.Location = new System.Drawing.Point(89, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "软件名称";
            // 
            // CheckAll
            // 
            this.CheckAll.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.CheckAll.AutoSize = true;
            this.CheckAll.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.CheckAll.Location = new System.Drawing.Point(10, 4);
            this.CheckAll.Name = "CheckAll";
            this.CheckAll.Size = new System.Drawing.Size(15, 14);
            this.CheckAll.TabIndex = 0;
            this.CheckAll.UseVisualStyleBackColor = false;
            this.CheckAll.Click += new System.EventHandler(this.CheckAll_Click);
            // 
            // Lab_SerachInfo
            // 
            this.Lab_SerachInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Lab_SerachInfo.AutoSize = true;
            this.Lab_SerachInfo.Font = new System.Drawing.Font("Microsoft YaHei", 12F);
            this.Lab_SerachInfo.ForeColor = System.Drawing.Color.DarkRed;
            this.Lab_SerachInfo.Location = new System.Drawing.Point(260, 83);
            this.Lab_SerachInfo.Name = "Lab_SerachInfo";
            this.Lab_SerachInfo.Size = new System.Drawing.Size(202, 21);
            this.Lab_SerachInfo.TabIndex = 2;
            this.Lab_SerachInfo.Text = "没有与搜索条件匹配的文件";
            this.Lab_SerachInfo.Visible = false;
            // 
            // listViewPr1
            // 
            this.listViewPr1.AllowDrop = true;
            this.listViewPr1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewPr1.BackColor = System.Drawing.Color.White;
            this.listViewPr1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewPr1.CheckedImage = null;
            this.listViewPr1.ControlsVisbleFalseSet = true;
            this.listViewPr1.ConvertSet = false;
            this.listViewPr1.DeleteImageDown = null;
            this.listViewPr1.DeleteImageNormal = null;
            this.listViewPr1.DeleteImageOver = null;
            this.listViewPr1.DrawOwnerImageList = false;
            this.listViewPr1.EnableEdit = false;
            this.listViewPr1.ImagePicture = null;
            this.listViewPr1.Location = new System.Drawing.Point(0, 24);
            this.listViewPr1.Name = "listViewPr1";
            this.listViewPr1.OwnerDraw = true;
            this.listViewPr1.Size = new System.Drawing.Size(719, 443);
            this.listViewPr1.TabIndex = 3;
            this.listViewPr1.UnCheckedImage = null;
            this.listViewPr1.UseCompatibleStateImageBehavior = false;
            this.listViewPr1.MouseClickEvent += new ListViewPr.MouseClickHandle(this.listViewPr1_MouseClick);
            this.listViewPr1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listViewPr1_MouseUp);
            this.listViewPr1.SelectedIndexChanged += new System.EventHandler(this.listViewPr1_SelectedIndexChanged);
            // 
            // SoftListControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.Lab_SerachInfo);
            this.Controls.Add(this.Panel_ListTitle);
            this.Controls.Add(this.listViewPr1);
            this.Name = "SoftListControl";
            this.Size = new System.Drawing.Size(719, 467);
            this.Load += new System.EventHandler(this.SoftListControl_Load);
            this.Resize += new System.EventHandler(this.SoftListControl_Resize);
            this.Panel_ListTitle.ResumeLayout(false);
            this.Panel_ListTitle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
