/*
 * Lists, caches and edits the e-books on a connected phone, reading them either from the phone's
 * memory card, by sending a command and parsing its XML reply, or from a client disk folder, by
 * scanning it for known extensions. Each view ("all" or "recent") keeps three things in the same
 * order: a data list (edirAll or edirLast), a map from path to position (OldedirAllList or
 * OldedirLastList), and the ListView rows. Because of this, a reload adds only new paths and
 * removes only vanished ones. Loads run on one background thread, threadToGetEbook, and every
 * control change they make goes through OnPage. View switches clear the state before reloading,
 * while refresh and a confirmed delete reload on top of it. Add, delete, export, rename and drag
 * act on the selected rows through the owner MainForm's task manager, and finished transfers
 * append rows through the task-complete handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarviLin;
using TaskManager;
using System.Diagnostics;
using System.Drawing;
using AdbTools;
using System.IO;
using System.Threading;
using System.Xml;
using TianjiaWindowsFormsControl;
using VCustomScrollBar;

namespace BraneTor
{
    /// <summary>
    /// A borderless page derived from OpaqueForm. Its fields hold the two book lists, their
    /// position maps and the shared dialogs, and they are changed both by UI handlers and, through
    /// OnPage, by the loader thread.
    /// </summary>
    public class EBookManager : OpaqueForm
    {
        /// <summary>
        /// Virtual folders registered by CreatDir, keyed by their DicPath.
        /// </summary>
        private Dictionary<string, EbookDic> EbookDiclist = new Dictionary<string, EbookDic>();
        /// <summary>
        /// Every row of the current view. The search filters from this list, not from
        /// ListV_Ebook.Items.
        /// </summary>
        List<ListViewItem> list_viewItemForSearch = new List<ListViewItem>();
        /// <summary>
        /// Static, so every instance shares it. Within this class it is only ever reset to empty,
        /// in the no-card branch of EBookManager_Load.
        /// </summary>
        static public string strsavePath = string.Empty;

        /// <summary>
        /// The current loader. Each view switch and each refresh aborts it if it is still alive,
        /// then replaces this reference with a newly started background thread.
        /// </summary>
        private System.Threading.Thread threadToGetEbook;
        /// <summary>
        /// Backs the "all" view. While that view is shown, its EbookList is kept in the same order
        /// as the rows of ListV_Ebook, and the double-click, drag and delete handlers look books up
        /// in it by path, as edirAll[path].
        /// </summary>
        private EbookDic edirAll = new EbookDic();
        /// <summary>
        /// Backs the "recent" view in the same way as edirAll, and is indexed by path with
        /// edirLast[path] in the same handlers.
        /// </summary>
        private EbookDic edirLast = new EbookDic();

        /// <summary>
        /// The count shown on the "all" button. The phone loaders take it from the reply's
        /// AllCount, the disk loaders recount it on every scan, a completed transfer adds one, and
        /// a successful delete subtracts one per removed row.
        /// </summary>
        public int ebookAllCount = 0;
        /// <summary>
        /// The count shown on the "recent" button. It comes from LastCount on the phone, or from
        /// files created in the last ten days on disk, and it changes by one on transfer completion
        /// and on delete, just like ebookAllCount.
        /// </summary>
        public int ebookLastCount = 0;

        /// <summary>
        /// Maps each shown book path to its position in edirAll.EbookList, for incremental refresh.
        /// </summary>
        public Dictionary<string, int> OldedirAllList = new Dictionary<string, int>();
        /// <summary>
        /// Maps each shown book path to its position in edirLast.EbookList.
        /// </summary>
        public Dictionary<string, int> OldedirLastList = new Dictionary<string, int>();

        StringFormat _stringFormat;
        /// <summary>
        /// The command sent to the phone by the memory-card loaders.
        /// </summary>
        public string GetEbook = "";

        /// <summary>
        /// The delete confirmation dialog. Its FilePath list is the queue of books to delete, and
        /// its HaveDone flag and each DeleteItem's Succses flag tell uim_VisibleChanged what
        /// actually happened.
        /// </summary>
        UnInstallMessageBox uim;

        /// <summary>
        /// The loading notice. The loaders hide it together with the overlay when they finish or
        /// fail.
        /// </summary>
        ShowDialogMessage sdm;

        /// <summary>
        /// The add dialog. Its Tm is set from the owner's task manager in EBookManager_Load, not
        /// here, because the owner is not yet known in the constructor.
        /// </summary>
        TianjiaUserControl tjuc;

        /// <summary>
        /// Index of the first selected row; the rename handler works on this row.
        /// </summary>
        int selectedIndex;

        /// <summary>
        /// The designer container. Dispose releases it, and with it the image lists and timer that
        /// InitializeComponent created with it as their container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel Pan_ImageShow;
        private System.Windows.Forms.Panel Pan_imageList;
        private System.Windows.Forms.SaveFileDialog SFD_SaveImage;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private PanelEx Pan_Top;
        private TitileButton TB_Rest;
        private TitileButton TB_DownLoadFile;
        private TitileButton TB_Delete;
        private TitileButton TB_AddEbook;
        private TitileButton TB_EbookLast;
        private TitileButton TB_EbookAll;
        private System.Windows.Forms.Label label1;
        private SearchBox searchBox;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private VScrollBarEx vScrollBar_Items;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// The owner-drawn list of books. Each row's Name is the book's path (on the card or on
        /// disk), its Tag is the cover path or "", and its ImageIndex points into ImageList.
        /// </summary>
        private AdvancedListView ListV_Ebook;
        /// <summary>
        /// The covers, one per row, in the order the rows were added. Every path that adds a row
        /// adds exactly one image first, so a row's ImageIndex stays valid until the list is
        /// cleared.
        /// </summary>
        private System.Windows.Forms.ImageList ImageList;
        private System.Windows.Forms.Label Lab_SerachInfo;

        /// <summary>
        /// Builds the designer controls, then the shared overlay and three dialogs. Each dialog is
        /// added to Controls and hidden at once, and each is centred from the form's size as it is
        /// at this point.
        /// </summary>
        public EBookManager()
        {
            // Must run first: the placement below reads Width and Height, which
            // InitializeComponent sets through ClientSize (931×504), and ListV_Ebook must exist
            // before its tooltip flag is set further down.
            InitializeComponent();

            // A full-size black overlay, hidden until needed, shared as mo by the loading, delete
            // and add dialogs.
            mop = new MyOpaqueLayer(100, false);
            mop.Location = new Point(0, 0);
            mop.Dock = System.Windows.Forms.DockStyle.Fill;
            mop.BackColor = System.Drawing.Color.Black;
            mop.Of = this;

            this.Controls.Add(mop);
            mop.Hide();

            sdm = new ShowDialogMessage("正在读取电子书信息...", StaticImageTools.LoadingImage, false);

            sdm.BackColor = Color.Transparent;
            // With no anchors, WinForms keeps the box at the same relative position when the form
            // resizes, so it stays centred.
            sdm.Anchor = AnchorStyles.None;
            sdm.Size = new Size(540, 200);
            sdm.TitleMessage = "电子书管理";
            sdm.mo = mop;
            // The dialog is centred within the form. With the form at (0,0) and 931×504 in size, a
            // 540×200 box lands at (195,152).
            sdm.Location = new Point(this.Location.X + (this.Width - sdm.Width) / 2, this.Location.Y + (this.Height - sdm.Height) / 2);
            this.Controls.Add(sdm);
            sdm.Hide();

            uim = new UnInstallMessageBox();
            uim.Anchor = AnchorStyles.None;
            uim.BackColor = Color.Transparent;
            uim.Size = new Size(440, 200);
            uim.mo = this.mop;
            // The same centring as sdm: with the form at (0,0) and 931×504 in size, the 440×200
            // box lands at ((931-440)/2, (504-200)/2) = (245,152), using integer division.
            uim.Location = new Point(this.Location.X + (this.Width - uim.Width) / 2, this.Location.Y + (this.Height - uim.Height) / 2);
            uim.Dt = DeleteType.DeleteEbookMessage;
            // The handler named uim_VisibleChanged is attached to RefreshEvent, not to
            // VisibleChanged. It does work only when it finds uim hidden.
            uim.RefreshEvent += new EventHandler(uim_VisibleChanged);
            // TB_Delete_Click appends to this list, so it must exist before the first delete.
            uim.FilePath = new List<DeleteItem>();
            this.Controls.Add(uim);
            uim.Hide();

            tjuc = new TianjiaUserControl();
            tjuc.Anchor = AnchorStyles.None;
            tjuc.BackColor = Color.Transparent;
            tjuc.Size = new Size(698, 418);
            // The add dialog is centred the same way: a 698×418 box in a 931×504 form lands at
            // (116,43).
            tjuc.Location = new Point(this.Location.X + ((this.Width - tjuc.Width) / 2), this.Location.Y + ((this.Height - tjuc.Height) / 2));
            tjuc.Setguanliqufen("6");
            tjuc.mo = mop;
            tjuc.SetTitleName("添加电子书");
            this.Controls.Add(tjuc);
            tjuc.Hide();
            // Needed for the hover text. Every loader and the completion handler put path, size,
            // type and time into each row's ToolTipText.
            ListV_Ebook.ShowItemToolTips = true;
            _stringFormat = new StringFormat();
            _stringFormat.Alignment = StringAlignment.Center;
            _stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            _stringFormat.Trimming = StringTrimming.EllipsisWord;

            // Clicking the bare toolbar or side panel takes focus away from the search box and the
            // list.
            Pan_Top.MouseDown += new MouseEventHandler(Pan_Top_MouseDown);
            Pan_ImageShow.MouseDown += new MouseEventHandler(Pan_ImageShow_MouseDown);
        }

        /// <summary>
        /// Clicking the side panel moves focus to it, away from the search box or the list.
        /// </summary>
        void Pan_ImageShow_MouseDown(object sender, MouseEventArgs e)
        {
            Pan_ImageShow.Focus();
        }

        /// <summary>
        /// Clicking the toolbar background moves focus to the toolbar panel itself.
        /// </summary>
        void Pan_Top_MouseDown(object sender, MouseEventArgs e)
        {
            Pan_Top.Focus();
        }

		/// <summary>
		/// Runs when the page is first shown. It builds the search box, skins the buttons, links
		/// the owner's task manager, registers the two views and starts the first "all" load for
		/// the phone or disk case. Owner must already be a MainForm, or the casts below throw.
		/// </summary>
		private void EBookManager_Load(object sender, EventArgs e)
		{
            this.Pan_ImageShow.BackgroundImage = StaticImageTools.BackgroundImage;
            // Created here rather than in InitializeComponent, so it does not exist until Load
            // runs. Pan_Top_Resize checks it for null because a resize can happen before then.
            searchBox = new SearchBox();
            searchBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            searchBox.BackColor = System.Drawing.Color.Transparent;
            searchBox.BackgroundImageLayout = ImageLayout.None;
            searchBox.Ico = null;
            // The starting place only. Pan_Top_Resize later moves the box to Width - 20 - 187 from
            // the left.
            searchBox.Location = new System.Drawing.Point(732, 6);
            searchBox.Name = "searchBox1";
            searchBox.Size = new System.Drawing.Size(187, 27);
            searchBox.TabIndex = 8;
            searchBox.CancelIco = StaticImageTools.SearchClear;
            searchBox.BackgroundImage = StaticImageTools.SearchboxBackgroundImage;
            Pan_Top.Controls.Add(searchBox);

            TB_AddEbook.UpdateImage(StaticImageTools.TopButton, 25);
            TB_Delete.UpdateImage(StaticImageTools.TopButton, 25);
            TB_DownLoadFile.UpdateImage(StaticImageTools.TopButton, 25);
            TB_Rest.UpdateImage(StaticImageTools.redo_black, 25);
            TB_EbookAll.UpdateImage(StaticImageTools.TreeNodeSelected, 24);
            TB_EbookAll.SelectedState = 3;
            TB_EbookLast.UpdateImage(StaticImageTools.TreeNodeSelected, 24);
            TB_EbookLast.SelectedState = 3;


            // Owner must be the MainForm; its task manager drives the add dialog's transfers.
            tjuc.Tm = (base.Owner as MainForm).taskManagerEx1;
            // Loaded from the images/button folder under the startup path. new Bitmap throws when
            // that file is missing, which would end this handler before the load starts.
            searchBox.Ico = new Bitmap(Application.StartupPath + @"/images/button/button_seach.png");
            // The search runs on the button's click, not while typing.
            searchBox.AddSearchButClick(new EventHandler(searchBox_Click));
            // The registry, covers and rows are emptied before CreatDir adds the two views again,
            // so the Adds in CreatDir cannot meet a key that is already there.
            EbookDiclist.Clear();
            ImageList.Images.Clear();
            ListV_Ebook.Items.Clear();
            CreatDir();
            // GetEbook is set only when both the card and the settings are known; otherwise it
            // keeps its previous value.
            if ((AdbHelper.SdCard != null) && (SettingTools.Configration != null))
            {
                // With a card path of "/sdcard" and an EBookSaveDir of "Ebook", the command
                // becomes "GetEbook:/sdcard/Ebook". This is the "all" form that GetEbookAllForList
                // sends.
                GetEbook = "GetEbook:" + AdbHelper.SdCard.Path + "/" + SettingTools.Configration.EBookSaveDir;
            }
            // The memory-card branch also needs SdCard. The disk branch needs only a selected
            // device. Everything else is treated as having no card, and both view buttons are
            // disabled.
            if (AdbHelper.selectedadc != null && AdbHelper.SdCard != null && AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
            {
                Lab_SerachInfo.Text = "没有与搜索条件匹配的文件";
                Lab_SerachInfo.Visible = false;
                TB_EbookLast.Enabled = true;
                // Marks "all" as the current view, so a click on that button returns early and the
                // refresh handler reloads this view.
                TB_EbookAll.Beselect = true;
                // The toolbar and search box stay disabled until the loader's last OnPage step, or
                // LoadFailed, turns them back on.
                Pan_Top.Enabled = false;
                searchBox.Enabled = false;
                // Background thread, so it does not keep the process alive after the window
                // closes.
                threadToGetEbook = new Thread(GetEbookAllForList);
                threadToGetEbook.IsBackground = true;
                threadToGetEbook.Start();
            }
            else if (AdbHelper.selectedadc != null && AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
            {
                Lab_SerachInfo.Text = "没有与搜索条件匹配的文件";
                Lab_SerachInfo.Visible = false;
                TB_EbookLast.Enabled = true;
                TB_EbookAll.Beselect = true;
                Pan_Top.Enabled = false;
                searchBox.Enabled = false;
                // The disk case starts the folder scan instead of the phone command, and GetEbook
                // is not used by it.
                threadToGetEbook = new Thread(GetEbookAllForListdisc);
                threadToGetEbook.IsBackground = true;
                threadToGetEbook.Start();
            }
            else
            {
                // No usable card or disk: both view buttons are disabled and the notice label
                // takes the place of the list.
                strsavePath = "";
                Pan_Top.Enabled = false;
                searchBox.Enabled = false;
                Lab_SerachInfo.Text = "侦测到您的手机没有SD卡，请您插入SD卡。";
                Lab_SerachInfo.Visible = true;
                TB_EbookLast.Enabled = false;
                TB_EbookAll.Enabled = false;
                TB_EbookAll.State4 = 0;
            }

            (base.Owner as MainForm).taskManagerEx1.TaskCompleteEvent += new TaskManagerEx.TaskCompleteHandle(taskManagerEx1_TaskCompleteEvent_Ebook);
        }

        /// <summary>
        /// Runs a change of the page's controls on the page's thread. The loaders (threadToGetEbook) and the e-book
        /// push's completion (the transfer's thread) change them from other threads, where under Mono a control
        /// paints while the window's thread paints too and GDI+ fails; their requests to the phone stay on those
        /// threads. The change of a load whose thread a view switch or refresh has aborted meanwhile is dropped.
        /// </summary>
        private void OnPage(MethodInvoker change)
        {
            // When already on the page's thread, the change runs at once with no marshalling.
            if (!InvokeRequired)
            {
                change();
                return;
            }
            // Captured here because, inside the delegate, Thread.CurrentThread would be the page's
            // thread, not the loader.
            Thread caller = Thread.CurrentThread;
            // Invoke waits until the delegate has finished on the page's thread. This lets a
            // loader read what the change set, such as known or ImageList.Images.Count, right
            // after the call.
            Invoke(new MethodInvoker(delegate
            {
                // AbortRequested, Aborted and Stopped are flag bits, so the AND below is zero only
                // when none of them is set on the caller.
                System.Threading.ThreadState gone = System.Threading.ThreadState.AbortRequested | System.Threading.ThreadState.Aborted | System.Threading.ThreadState.Stopped;
                if ((caller.ThreadState & gone) == 0)
                    change();
            }));
        }

        /// <summary>
        /// A load that failed (not one that a view switch or refresh aborted) gives the toolbar and
        /// the search box back, hides the loading overlay and says so.
        /// </summary>
        private void LoadFailed(Exception ex)
        {
            // An aborted load is dropped silently, because the switch or refresh that aborted it
            // starts its own load and handles the toolbar itself.
            if (ex is ThreadAbortException)
                return;
            OnPage(delegate {
            searchBox.Enabled = true;
            Pan_Top.Enabled = true;
            sdm.Hide();
            mop.Hide();
            });
            // ShowMessage splits this at the comma into the message text and the caption, then
            // shows the box on the page's thread.
            ShowMessage("电子书加载失败,提示");
        }

        /// <summary>
        /// Loads the "all books" view from a phone that uses a memory card. It runs on
        /// threadToGetEbook, sends the command held in GetEbook, and merges the reply into edirAll
        /// and the list incrementally.
        /// </summary>
        private void GetEbookAllForList()
        {
            // The card is looked up only once per session. After iffindCard is set, later loads
            // skip the lookup.
            if (!AdbHelper.iffindCard)
            {
                AdbHelper.FindSdCard();
            }
            try
            {
                // Emptied first because the loop rebuilds it: rows still on screen are re-added
                // from the list through the path map, and new rows are appended.
                OnPage(delegate {
                list_viewItemForSearch.Clear();
                Pan_Top.Enabled = false;
                searchBox.Enabled = false;
                });
                // A copy is sent because Connect overwrites its argument with the reply. GetEbook
                // itself keeps the command for the next refresh.
                string msg = GetEbook;
                // msg carries the request in and the phone's reply out. "电子书为空" means there are no
                // books; any other reply is expected to be XML.
                AdbHelper.Connect(AdbHelper.hostName, ref msg, 10000);
                if (msg != "电子书为空")
                {
                    XmlDocument xd = new XmlDocument();
                    try
                    {
                        // A reply that is not valid XML ends the load quietly and re-enables the
                        // toolbar.
                        xd.LoadXml(msg);
                    }
                    catch
                    {
                        OnPage(delegate {
                        sdm.Hide();
                        mop.Hide();
                        searchBox.Enabled = true;
                        Pan_Top.Enabled = true;
                        });
                        return;
                    }
                    // Both count nodes are required. A missing one throws when its InnerText is
                    // read in the next step, and the load then ends through the outer catch.
                    XmlNode allCountNode = xd.SelectSingleNode("response/body/EbookCount/AllCount");
                    XmlNode lastCountNode = xd.SelectSingleNode("response/body/EbookCount/LastCount");

                    OnPage(delegate {
                    // The labels first show the reply's raw text. They are redrawn from the parsed
                    // numbers once the list is built.
                    TB_EbookAll.DrawText = "全部" + " (" + allCountNode.InnerText + ")";
                    TB_EbookLast.DrawText = "最近添加" + " (" + lastCountNode.InnerText + ")";
                    });
                    // int.Parse throws on a non-numeric count, and the outer catch then abandons
                    // the load.
                    ebookAllCount = int.Parse(allCountNode.InnerText);
                    ebookLastCount = int.Parse(lastCountNode.InnerText);
                    XmlNodeList nodelist = xd.SelectNodes("response/body/Ebook");
                    // Each book may need one or two PullFile calls over adb, which is why the
                    // whole loop runs off the page's thread.
                    foreach (XmlNode ebookNode in nodelist)
                    {
                        // name supplies only the row's caption, with its extension removed. path
                        // is the key used everywhere else: the row Name, the map and the EbookDic
                        // lookups.
                        string name = ebookNode.SelectSingleNode("name").InnerText;
                        string path = ebookNode.SelectSingleNode("ebookpath").InnerText;
                        // A path already in the map is on screen from an earlier load; its row
                        // stays searchable. Taking it out of the map marks it as still present, so
                        // only new books are pulled and added below.
                        bool known = false;
                        OnPage(delegate {
                        // The assignment inside the condition is deliberate: known carries the
                        // result out of the delegate, and the loader reads it after the
                        // synchronous Invoke returns.
                        if (known = OldedirAllList.ContainsKey(path))
                        {
                            // Items.Find matches on the row's Name, which is the book's path, so
                            // this recovers the existing row without searching sub-items.
                            list_viewItemForSearch.AddRange(ListV_Ebook.Items.Find(path, false));
                            OldedirAllList.Remove(path);
                        }
                        });
                        if (known)
                            continue;
                        string imagepath = ebookNode.SelectSingleNode("imagepath").InnerText;
                        string length = ebookNode.SelectSingleNode("length").InnerText;
                        // Only the first 10 characters of uploadtime are kept. A shorter value
                        // throws, and the outer catch then ends the whole load (LoadFailed).
                        string writetime = ebookNode.SelectSingleNode("uploadtime").InnerText.Substring(0, 10);
                        string type = ebookNode.SelectSingleNode("type").InnerText;
                        Ebookitem si = new Ebookitem();
                        si.EbookSdPath = path;
                        si.Size = length;
                        si.Type = type;
                        si.WriteTime = writetime;
                        // The cache path is Savepath\EBookSaveDir\device id\file name. For
                        // example, "C:\cache", "Ebook", device "abc" and "/sdcard/Ebook/a.txt"
                        // give "C:\cache\Ebook\abc\a.txt", because Path.GetFileName also splits on
                        // '/'.
                        si.EbookLocalPath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "\\" + AdbHelper.selectedadc.Id + "\\" + Path.GetFileName(si.EbookSdPath);
                        // An existing cached copy is reused as it is. Only a missing file is
                        // pulled from the phone.
                        if (!File.Exists(si.EbookLocalPath))
                        {
                            AdbHelper.PullFile(si.EbookSdPath, si.EbookLocalPath);
                        }
                        if (imagepath != "")
                        {
                            // Only the file name of the reported imagepath is used. The cover is
                            // fetched from the sibling folder named EBookSaveDir + "Image" on the
                            // card.
                            si.ImageSdPath = AdbHelper.SdCard.Path + "/" + SettingTools.Configration.EBookSaveDir + "Image/" + Path.GetFileName(imagepath);
                            si.ImageLocalPath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "Image\\" + AdbHelper.selectedadc.Id + "\\" + Path.GetFileName(si.ImageSdPath);
                            if (!File.Exists(si.ImageLocalPath))
                            {
                                AdbHelper.PullFile(si.ImageSdPath, si.ImageLocalPath);
                            }
                            // Backslashes are turned into '/' before loading. There is no fallback
                            // here: if no file arrived at that path, new Bitmap throws and the
                            // load ends in LoadFailed.
                            OnPage(delegate { ImageList.Images.Add(new Bitmap(si.ImageLocalPath.Replace(@"\", "/"))); });
                        }
                        else
                        {
                            si.ImageSdPath = "";
                            si.ImageLocalPath = "";
                            OnPage(delegate { ImageList.Images.Add(new Bitmap(StaticImageTools.Ebookdefult)); });
                        }

                        // Each branch above adds exactly one image, so Count-1 is the cover that
                        // was just added. The row's ImageIndex relies on this alignment.
                        OnPage(delegate {
                        si.Index = ImageList.Images.Count - 1;

                        // Appended in the same step as the row, so the position in
                        // edirAll.EbookList equals the row's position in ListV_Ebook, which the
                        // path map relies on.
                        edirAll.EbookList.Add(si);
                        ListViewItem lvi = new ListViewItem();
                        lvi.Name = si.EbookSdPath;
                        lvi.Text = Path.GetFileNameWithoutExtension(name);
                        lvi.ImageIndex = si.Index;
                        // Tag holds the cover's path on the card, or "" when there is none. The
                        // delete and rename handlers read it back with Tag.ToString().
                        lvi.Tag = si.ImageSdPath;
                        si.Information = si.Information + "文件路径:" + si.EbookSdPath + "\r\n";
                        si.Information = si.Information + "文件大小:" + AdbHelper.GetSizeByString(si.Size) + "\r\n";
                        si.Information = si.Information + "文件类型:" + Path.GetExtension(si.EbookSdPath) + "\r\n";
                        si.Information = si.Information + "修改时间:" + si.WriteTime;
                        lvi.ToolTipText = si.Information;
                        ListV_Ebook.Items.Add(lvi);
                        list_viewItemForSearch.Add(lvi);
                        });
                    }
                    // Reconciliation runs only when at least one book is listed. With an empty
                    // list, stale map entries are left as they are.
                    OnPage(delegate {
                    if (edirAll.EbookList.Count > 0)
                    {
                        List<int> list = new List<int>();
                        foreach (int position in OldedirAllList.Values)
                        {
                            list.Add(position);
                        }
                        // Entries still left in OldedirAllList here are paths the phone did not
                        // report this time. They are removed from the highest collected position
                        // down, so when the positions are in ascending order, each removal leaves
                        // the lower positions pointing at the same rows. A position that is out of
                        // range is skipped silently.
                        for (int i = list.Count - 1; i >= 0; i--)
                        {
                            try
                            {
                                // The row and the data entry are removed at the same index, which
                                // keeps the two lists aligned for the rebuilt map below.
                                ListV_Ebook.Items.RemoveAt(list[i]);
                                edirAll.EbookList.RemoveAt(list[i]);
                            }
                            catch { }
                        }
                        OldedirAllList.Clear();
                        // Rebuild the map so each path points at its current position in
                        // edirAll.EbookList. The next refresh skips any path found in the map and
                        // removes the rows of paths it never saw.
                        for (int j = 0; j < edirAll.EbookList.Count; j++)
                        {
                            OldedirAllList.Add(edirAll.EbookList[j].EbookSdPath, j);
                        }
                    }
                    // EbookCount follows the rows actually listed, while the button labels keep
                    // the counts the phone reported.
                    edirAll.EbookCount = edirAll.EbookList.Count;
                    TB_EbookAll.DrawText = "全部" + " (" + ebookAllCount.ToString() + ")";
                    TB_EbookLast.DrawText = "最近添加" + " (" + ebookLastCount.ToString() + ")";
                    });
                }
                else
                {
                    // A "no books" reply only zeroes the counts. The rows, data lists and maps
                    // from an earlier load are left as they are, although the search list was
                    // already emptied above.
                    ebookAllCount = 0;
                    ebookLastCount = 0;
                    OnPage(delegate {
                    TB_EbookAll.DrawText = "全部" +" (0)";
                    TB_EbookLast.DrawText = "最近添加" + " (0)";
                    });
                }
                // Reached on both the normal path and the empty-reply path. The invalid-XML branch
                // above does the same reset itself before returning.
                OnPage(delegate {
                searchBox.Enabled = true;
                Pan_Top.Enabled = true;
                sdm.Hide();
                mop.Hide();
                });
            }
            catch (Exception ex) { LoadFailed(ex); }
        }

        /// <summary>
        /// Same as GetEbookAllForList, but for the recent view. It fills edirLast and
        /// OldedirLastList, and its command is set to "GetEbookLast:" by TB_EbookLast_Click.
        /// </summary>
        private void GetEbookLastForList()
        {
            // Same card lookup as the "all" loader. Only the command held in GetEbook and the list
            // and map being filled differ.
            if (!AdbHelper.iffindCard)
            {
                AdbHelper.FindSdCard();
            }
            try
            {
                OnPage(delegate {
                list_viewItemForSearch.Clear();
                Pan_Top.Enabled = false;
                searchBox.Enabled = false;
                });
                // The reply has the same shape as for "GetEbook:", including both counts, so both
                // button labels are refreshed from it here too.
                string msg = GetEbook;
                AdbHelper.Connect(AdbHelper.hostName, ref msg, 10000);
                if (msg != "电子书为空")
                {
                    XmlDocument xd = new XmlDocument();
                    try
                    {
                        xd.LoadXml(msg);
                    }
                    catch
                    {
                        OnPage(delegate {
                        sdm.Hide();
                        mop.Hide();
                        searchBox.Enabled = true;
                        Pan_Top.Enabled = true;
                        });
                        return;
                    }
                    XmlNode allCountNode = xd.SelectSingleNode("response/body/EbookCount/AllCount");
                    XmlNode lastCountNode = xd.SelectSingleNode("response/body/EbookCount/LastCount");

                    OnPage(delegate {
                    TB_EbookAll.DrawText = "全部" + " (" + allCountNode.InnerText + ")";
                    TB_EbookLast.DrawText = "最近添加" + " (" + lastCountNode.InnerText + ")";
                    });
                    // Both counters are overwritten from the reply, so the deletes' local
                    // decrements do not last past a phone reload.
                    ebookAllCount = int.Parse(allCountNode.InnerText);
                    ebookLastCount = int.Parse(lastCountNode.InnerText);
                    XmlNodeList nodelist = xd.SelectNodes("response/body/Ebook");
                    foreach (XmlNode ebookNode in nodelist)
                    {
                        string name = ebookNode.SelectSingleNode("name").InnerText;
                        string path = ebookNode.SelectSingleNode("ebookpath").InnerText;
                        bool known = false;
                        OnPage(delegate {
                        // Checks the recent map, not the all map, so a book shown in both views is
                        // tracked separately for each view.
                        if (known = OldedirLastList.ContainsKey(path))
                        {
                            list_viewItemForSearch.AddRange(ListV_Ebook.Items.Find(path, false));
                            OldedirLastList.Remove(path);
                        }
                        });
                        if (known)
                            continue;
                        string imagepath = ebookNode.SelectSingleNode("imagepath").InnerText;
                        string length = ebookNode.SelectSingleNode("length").InnerText;
                        // The same ten-character cut as in the "all" loader. A shorter uploadtime
                        // throws and ends the load.
                        string writetime = ebookNode.SelectSingleNode("uploadtime").InnerText.Substring(0, 10);
                        string type = ebookNode.SelectSingleNode("type").InnerText;
                        Ebookitem si = new Ebookitem();
                        si.EbookSdPath = path;
                        si.Size = length;
                        si.Type = type;
                        si.WriteTime = writetime;
                        si.EbookLocalPath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "\\" + AdbHelper.selectedadc.Id + "\\" + Path.GetFileName(si.EbookSdPath);
                        if (!File.Exists(si.EbookLocalPath))
                        {
                            AdbHelper.PullFile(si.EbookSdPath, si.EbookLocalPath);
                        }
                        if (imagepath != "")
                        {
                            si.ImageSdPath = AdbHelper.SdCard.Path + "/" + SettingTools.Configration.EBookSaveDir + "Image/" + Path.GetFileName(imagepath);
                            si.ImageLocalPath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "Image\\" + AdbHelper.selectedadc.Id + "\\" + Path.GetFileName(si.ImageSdPath);
                            if (!File.Exists(si.ImageLocalPath))
                            {
                                AdbHelper.PullFile(si.ImageSdPath, si.ImageLocalPath);
                            }
                            // As in the "all" loader, one image is added per new book, so the
                            // Count-1 read in the next step is this book's cover.
                            OnPage(delegate { ImageList.Images.Add(new Bitmap(si.ImageLocalPath.Replace(@"\", "/"))); });
                        }
                        else
                        {
                            si.ImageSdPath = "";
                            si.ImageLocalPath = "";
                            OnPage(delegate { ImageList.Images.Add(new Bitmap(StaticImageTools.Ebookdefult)); });
                        }

                        OnPage(delegate {
                        si.Index = ImageList.Images.Count - 1;

                        // Rows go into edirLast, so the recent view's rows and its data list grow
                        // together.
                        edirLast.EbookList.Add(si);
                        ListViewItem lvi = new ListViewItem();
                        lvi.Name = si.EbookSdPath;
                        lvi.Text = Path.GetFileNameWithoutExtension(name);
                        lvi.ImageIndex = si.Index;
                        lvi.Tag = si.ImageSdPath;
                        si.Information = si.Information + "文件路径:" + si.EbookSdPath + "\r\n";
                        si.Information = si.Information + "文件大小:" + AdbHelper.GetSizeByString(si.Size) + "\r\n";
                        si.Information = si.Information + "文件类型:" + Path.GetExtension(si.EbookSdPath) + "\r\n";
                        si.Information = si.Information + "修改时间:" + si.WriteTime;
                        lvi.ToolTipText = si.Information;
                        ListV_Ebook.Items.Add(lvi);
                        list_viewItemForSearch.Add(lvi);
                        });
                    }
                    OnPage(delegate {
                    // The same stale-row removal and map rebuild as in the "all" loader, applied
                    // to OldedirLastList and edirLast.
                    if (edirLast.EbookList.Count > 0)
                    {
                        List<int> list = new List<int>();
                        foreach (int position in OldedirLastList.Values)
                        {
                            list.Add(position);
                        }
                        for (int i = list.Count - 1; i >= 0; i--)
                        {
                            try
                            {
                                ListV_Ebook.Items.RemoveAt(list[i]);
                                edirLast.EbookList.RemoveAt(list[i]);
                            }
                            catch { }
                        }
                        OldedirLastList.Clear();
                        for (int j = 0; j < edirLast.EbookList.Count; j++)
                        {
                            OldedirLastList.Add(edirLast.EbookList[j].EbookSdPath, j);
                        }
                    }
                    // EbookCount again follows the listed rows, not LastCount.
                    edirLast.EbookCount = edirLast.EbookList.Count;
                    TB_EbookAll.DrawText = "全部" + " (" + ebookAllCount.ToString() + ")";
                    TB_EbookLast.DrawText = "最近添加" + " (" + ebookLastCount.ToString() + ")";
                    });
                }
                else
                {
                    // As in the "all" loader, an empty reply only zeroes the counters and labels.
                    ebookAllCount = 0;
                    ebookLastCount = 0;
                    OnPage(delegate {
                    TB_EbookAll.DrawText = "全部" + " (0)";
                    TB_EbookLast.DrawText = "最近添加" + " (0)";
                    });
                }
                // Gives back the toolbar and search box and hides the loading overlay once the
                // recent list is built.
                OnPage(delegate {
                searchBox.Enabled = true;
                Pan_Top.Enabled = true;
                sdm.Hide();
                mop.Hide();
                });
            }
            catch (Exception ex) { LoadFailed(ex); }
        }

        /// <summary>
        /// Disk variant of the "all books" load. It scans the folder ClientDiskName + EBookSaveDir
        /// directly and copies books and covers into the local cache.
        /// </summary>
        private void GetEbookAllForListdisc()
        {
            // The disk scan does not use the card, but the lookup runs here the same way as in the
            // phone loaders.
            if (!AdbHelper.iffindCard)
            {
                AdbHelper.FindSdCard();
            }
            try
            {
                // Both counters are rebuilt from the disk scan on every call, unlike the phone
                // path where the phone reports them.
                ebookAllCount = 0;
                ebookLastCount = 0;
                OnPage(delegate {
                list_viewItemForSearch.Clear();
                Pan_Top.Enabled = false;
                searchBox.Enabled = false;
                });
                // The local cache folders for books and covers, both under Savepath and split by
                // device id, the same layout the phone loaders use.
                string strtargetebook = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "\\" + AdbHelper.selectedadc.Id;
                string strebookimage = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "Image\\" + AdbHelper.selectedadc.Id;
                // Created in advance so the File.Copy calls below have a target folder.
                if (!System.IO.Directory.Exists(strtargetebook))
                {
                    System.IO.Directory.CreateDirectory(strtargetebook);
                }
                if (!System.IO.Directory.Exists(strebookimage))
                {
                    System.IO.Directory.CreateDirectory(strebookimage);
                }
                // This is the same extension set that ListV_Ebook_DragDrop accepts for import.
                string strfilter = "*.txt|*.chm|*.umd|*.ndz|*.jar|*.epub|*.fb2|*.lit|*.lrf|*.mob|*.pdb|*.pdf|*.pmlz|*.rb|*.rtf|*.tcr|*.doc|*.docx|*.ceb|*.pdg|*.stk";
                // Gives 21 patterns. Each one is searched in a separate pass, so the folder is
                // listed 21 times.
                string[] patterns = strfilter.Split('|');
                for (int i = 0; i < patterns.Length; i++)//搜索文件选目录
                {
                    // When the folder is missing, no file is listed, both counts stay 0, and the
                    // reconciliation below is skipped unless edirAll already holds books.
                    if (System.IO.Directory.Exists(AdbHelper.ClientDiskName + SettingTools.Configration.EBookSaveDir))
                    {
                        // The folder name is ClientDiskName and EBookSaveDir joined as they are,
                        // with no separator added. GetFiles with a pattern searches only that
                        // folder, not its subfolders.
                        string[] files = System.IO.Directory.GetFiles(AdbHelper.ClientDiskName + SettingTools.Configration.EBookSaveDir, patterns[i]);
                        foreach (var filePath in files)
                        {
                            var extension = Path.GetExtension(filePath);
                            // A three-character pattern such as "*.doc" also matches ".docx" in
                            // Directory.GetFiles. This exact comparison stops such files from
                            // being counted and listed twice. It is also case-sensitive, so an
                            // upper-case extension like ".TXT" is skipped here.
                            if (extension.Equals(patterns[i].Substring(1)))
                            {
                                // Counted before the known check, so books already on screen are
                                // included in both totals.
                                ebookAllCount++;
                                // A book counts as recent if it was created on or after midnight
                                // ten days before today. With today's date D, anything created
                                // from 00:00 of D-10 counts.
                                if (new FileInfo(filePath).CreationTime >= DateTime.Now.Date.AddDays(-10)) //最近10天添加的
                                {
                                    ebookLastCount++;
                                }
                                bool known = false;
                                OnPage(delegate {
                                if (known = OldedirAllList.ContainsKey(filePath))
                                {
                                    list_viewItemForSearch.AddRange(ListV_Ebook.Items.Find(filePath, false));
                                    OldedirAllList.Remove(filePath);
                                }
                                });
                                if (known)
                                    continue;
                                Ebookitem si = new Ebookitem();
                                // On disk, the "card" path is the file's full disk path, and the
                                // row Name and the map key use it too.
                                si.EbookSdPath = filePath;
                                // Size is the length in bytes as text, the same form the phone
                                // reply gives in length.
                                si.Size = new FileInfo(filePath).Length.ToString();
                                // Type holds the search pattern, such as "*.txt", whereas the
                                // completion handler stores an extension such as ".txt".
                                si.Type = patterns[i];
                                // LastWriteTime.ToString() follows the current culture. The text
                                // before the first space is kept as the date.
                                si.WriteTime = new FileInfo(filePath).LastWriteTime.ToString().Split(' ')[0];
                                si.EbookLocalPath = strtargetebook + "\\" + Path.GetFileName(si.EbookSdPath);
                                if (!File.Exists(si.EbookLocalPath))
                                {
                                    // Copied only when no cached copy exists, the disk counterpart
                                    // of PullFile.
                                    File.Copy(si.EbookSdPath, si.EbookLocalPath);
                                }
                                // On the disk, a cover is looked up by the book's base name with
                                // ".png" in the "Image" folder next to the book folder.
                                string ImagePath = AdbHelper.ClientDiskName + SettingTools.Configration.EBookSaveDir + @"Image\" + Path.GetFileNameWithoutExtension(si.EbookSdPath) + ".png";
                                if (File.Exists(ImagePath))
                                {
                                    si.ImageSdPath = ImagePath;
                                    si.ImageLocalPath = strebookimage + "\\" + Path.GetFileName(si.ImageSdPath);
                                    if (!File.Exists(si.ImageLocalPath))
                                    {
                                        File.Copy(si.ImageSdPath, si.ImageLocalPath);
                                    }
                                    // The same slash change as in the phone loaders. Here the
                                    // cover was checked with File.Exists, but a failed copy would
                                    // still leave no file to load.
                                    OnPage(delegate { ImageList.Images.Add(new Bitmap(si.ImageLocalPath.Replace(@"\", "/"))); });
                                }
                                else
                                {
                                    si.ImageSdPath = "";
                                    si.ImageLocalPath = "";
                                    OnPage(delegate { ImageList.Images.Add(new Bitmap(StaticImageTools.Ebookdefult)); });
                                }

                                OnPage(delegate {
                                si.Index = ImageList.Images.Count - 1;

                                edirAll.EbookList.Add(si);
                                ListViewItem lvi = new ListViewItem();
                                lvi.Name = si.EbookSdPath;
                                // The caption comes from the file name itself, with its extension
                                // removed, because the disk has no separate name field.
                                lvi.Text = Path.GetFileNameWithoutExtension(si.EbookSdPath);
                                lvi.ImageIndex = si.Index;
                                lvi.Tag = si.ImageSdPath;
                                si.Information = si.Information + "文件路径:" + si.EbookSdPath + "\r\n";
                                si.Information = si.Information + "文件大小:" + AdbHelper.GetSizeByString(si.Size) + "\r\n";
                                si.Information = si.Information + "文件类型:" + Path.GetExtension(si.EbookSdPath) + "\r\n";
                                si.Information = si.Information + "修改时间:" + si.WriteTime;
                                lvi.ToolTipText = si.Information;
                                ListV_Ebook.Items.Add(lvi);
                                list_viewItemForSearch.Add(lvi);
                                });
                            }
                        }
                    }
                }

                // This last step also restores the toolbar and hides the overlay, so the disk
                // loader needs no separate final OnPage call.
                OnPage(delegate {
                if (edirAll.EbookList.Count > 0)
                {
                    List<int> list = new List<int>();
                    foreach (int position in OldedirAllList.Values)
                    {
                        list.Add(position);
                    }
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            ListV_Ebook.Items.RemoveAt(list[i]);
                            edirAll.EbookList.RemoveAt(list[i]);
                        }
                        catch { }
                    }
                    OldedirAllList.Clear();
                    for (int j = 0; j < edirAll.EbookList.Count; j++)
                    {
                        OldedirAllList.Add(edirAll.EbookList[j].EbookSdPath, j);
                    }
                }
                // EbookCount follows the listed rows, while ebookAllCount counts every matching
                // file, including those already known.
                edirAll.EbookCount = edirAll.EbookList.Count;
                TB_EbookAll.DrawText = "全部" + " (" + ebookAllCount.ToString() + ")"; 
                TB_EbookLast.DrawText ="最近添加" + " (" + ebookLastCount.ToString() + ")"; 

                searchBox.Enabled = true;
                Pan_Top.Enabled = true;
                sdm.Hide();
                mop.Hide();
                });
            }
            catch (Exception ex) { LoadFailed(ex); }
        }

        /// <summary>
        /// Disk variant of the recent view. Every matching file is counted, but only those created
        /// in the last ten days are listed.
        /// </summary>
        private void GetEbookLastForListdisc()
        {
            // The recent disk scan repeats the "all" scan and filters by creation time inside the
            // loop.
            if (!AdbHelper.iffindCard)
            {
                AdbHelper.FindSdCard();
            }
            try
            {
                ebookAllCount = 0;
                ebookLastCount = 0;
                OnPage(delegate {
                list_viewItemForSearch.Clear();
                Pan_Top.Enabled = false;
                searchBox.Enabled = false;
                });
                string strtargetebook = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "\\" + AdbHelper.selectedadc.Id;
                string strebookimage = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "Image\\" + AdbHelper.selectedadc.Id;
                if (!System.IO.Directory.Exists(strtargetebook))
                {
                    System.IO.Directory.CreateDirectory(strtargetebook);
                }
                if (!System.IO.Directory.Exists(strebookimage))
                {
                    System.IO.Directory.CreateDirectory(strebookimage);
                }
                string strfilter = "*.txt|*.chm|*.umd|*.ndz|*.jar|*.epub|*.fb2|*.lit|*.lrf|*.mob|*.pdb|*.pdf|*.pmlz|*.rb|*.rtf|*.tcr|*.doc|*.docx|*.ceb|*.pdg|*.stk";
                string[] patterns = strfilter.Split('|');
                for (int i = 0; i < patterns.Length; i++)//搜索文件选目录
                {
                    if (System.IO.Directory.Exists(AdbHelper.ClientDiskName + SettingTools.Configration.EBookSaveDir))
                    {
                        // Unlike the "all" disk scan, this one puts "\\" between ClientDiskName
                        // and EBookSaveDir. The Directory.Exists check just above still uses the
                        // two names joined directly.
                        string[] files = System.IO.Directory.GetFiles(AdbHelper.ClientDiskName + "\\" + SettingTools.Configration.EBookSaveDir, patterns[i]);
                        foreach (var filePath in files)
                        {
                            var extension = Path.GetExtension(filePath);
                            // The same exact extension match as in the "all" scan, so ".docx"
                            // files are not listed under "*.doc" as well.
                            if (extension.Equals(patterns[i].Substring(1)))
                            {
                                ebookAllCount++;
                                // Same ten-day cutoff as the "all" scan. With today's date D,
                                // files created from 00:00 of D-10 pass.
                                if (new FileInfo(filePath).CreationTime >= DateTime.Now.Date.AddDays(-10)) //最近10天添加的
                                {
                                    ebookLastCount++;
                                    // In the recent-only scan, only recent files go through the
                                    // map and onto the list, while ebookAllCount still counts
                                    // every matching file.
                                    bool known = false;
                                    OnPage(delegate {
                                    if (known = OldedirLastList.ContainsKey(filePath))
                                    {
                                        list_viewItemForSearch.AddRange(ListV_Ebook.Items.Find(filePath, false));
                                        OldedirLastList.Remove(filePath);
                                    }
                                    });
                                    if (known)
                                        continue;
                                    Ebookitem si = new Ebookitem();
                                    si.EbookSdPath = filePath;
                                    // Size in bytes, as text.
                                    si.Size = new FileInfo(filePath).Length.ToString();
                                    si.Type = patterns[i];
                                    si.WriteTime = new FileInfo(filePath).LastWriteTime.ToString().Split(' ')[0];
                                    si.EbookLocalPath = strtargetebook + "\\" + Path.GetFileName(si.EbookSdPath);
                                    if (!File.Exists(si.EbookLocalPath))
                                    {
                                        File.Copy(si.EbookSdPath, si.EbookLocalPath);
                                    }
                                    // Covers are looked up the same way as in the "all" scan: the
                                    // book's base name plus ".png" in the Image folder.
                                    string ImagePath = AdbHelper.ClientDiskName + SettingTools.Configration.EBookSaveDir + @"Image\" + Path.GetFileNameWithoutExtension(si.EbookSdPath) + ".png";
                                    if (File.Exists(ImagePath))
                                    {
                                        si.ImageSdPath = ImagePath;
                                        si.ImageLocalPath = strebookimage + "\\" + Path.GetFileName(si.ImageSdPath);
                                        if (!File.Exists(si.ImageLocalPath))
                                        {
                                            File.Copy(si.ImageSdPath, si.ImageLocalPath);
                                        }
                                        OnPage(delegate { ImageList.Images.Add(new Bitmap(si.ImageLocalPath.Replace(@"\", "/"))); });
                                    }
                                    else
                                    {
                                        si.ImageSdPath = "";
                                        si.ImageLocalPath = "";
                                        OnPage(delegate { ImageList.Images.Add(new Bitmap(StaticImageTools.Ebookdefult)); });
                                    }

                                    OnPage(delegate {
                                    si.Index = ImageList.Images.Count - 1;

                                    // Only recent books reach edirLast, so its positions match the
                                    // recent view's rows.
                                    edirLast.EbookList.Add(si);
                                    ListViewItem lvi = new ListViewItem();
                                    lvi.Name = si.EbookSdPath;
                                    // The caption is the file name without its extension, as in
                                    // the "all" disk scan.
                                    lvi.Text = Path.GetFileNameWithoutExtension(filePath);
                                    lvi.ImageIndex = si.Index;
                                    lvi.Tag = si.ImageSdPath;
                                    si.Information = si.Information + "文件路径:" + si.EbookSdPath + "\r\n";
                                    si.Information = si.Information + "文件大小:" + AdbHelper.GetSizeByString(si.Size) + "\r\n";
                                    si.Information = si.Information + "文件类型:" + Path.GetExtension(si.EbookSdPath) + "\r\n";
                                    si.Information = si.Information + "修改时间:" + si.WriteTime;
                                    lvi.ToolTipText = si.Information;
                                    ListV_Ebook.Items.Add(lvi);
                                    list_viewItemForSearch.Add(lvi);
                                    });
                                }
                            }
                        }
                    }
                }

                OnPage(delegate {
                // The same stale-row removal as in the other loaders, on the recent map and list.
                if (edirLast.EbookList.Count > 0)
                {
                    List<int> list = new List<int>();
                    foreach (int position in OldedirLastList.Values)
                    {
                        list.Add(position);
                    }
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            ListV_Ebook.Items.RemoveAt(list[i]);
                            edirLast.EbookList.RemoveAt(list[i]);
                        }
                        catch { }
                    }
                    OldedirLastList.Clear();
                    for (int j = 0; j < edirLast.EbookList.Count; j++)
                    {
                        OldedirLastList.Add(edirLast.EbookList[j].EbookSdPath, j);
                    }
                }
                // EbookCount here is the number of recent rows, and ebookLastCount equals it
                // unless some of the rows were already known.
                edirLast.EbookCount = edirLast.EbookList.Count;
                TB_EbookAll.DrawText = "全部" + " (" + ebookAllCount.ToString() + ")";
                TB_EbookLast.DrawText = "最近添加" + " (" + ebookLastCount.ToString() + ")";

                // Re-enabled inside the same OnPage step as the list update, as in the "all" disk
                // scan.
                searchBox.Enabled = true;
                Pan_Top.Enabled = true;

                sdm.Hide();
                mop.Hide();
                });
            }
            catch (Exception ex) { LoadFailed(ex); }
        }

        /// <summary>
        /// The search is a case-insensitive substring match on the file name (with extension) of
        /// each row's path. Rows are taken from list_viewItemForSearch, and an empty search
        /// restores all of them.
        /// </summary>
        void searchBox_Click(object sender, EventArgs e)
        {
            // The label is hidden first and shown again at the end only when there are no matches.
            Lab_SerachInfo.Hide();
            // Removing the rows does not touch list_viewItemForSearch, which keeps the same
            // ListViewItem objects so they can be added back.
            ListV_Ebook.Items.Clear();
            // ListV_Ebook's own HideScrollBar is called before the rows are added again.
            ListV_Ebook.HideScrollBar();
            foreach (ListViewItem lvi in list_viewItemForSearch)
            {
                // The match is on the file name in the row's Name (its path), with the extension,
                // not on the caption. "/sdcard/Ebook/a.txt" is matched as "a.txt", so searching
                // "TXT" finds it.
                string strname = Path.GetFileName(lvi.Name);
                if (string.IsNullOrEmpty(searchBox.SearchText) || strname.ToLower().Contains(searchBox.SearchText.ToLower()))
                {
                    ListV_Ebook.Items.Add(lvi);
                }
            }
            // The "no match" label is shown only for a non-empty search that found nothing.
            if (ListV_Ebook.Items.Count == 0 && searchBox.SearchText != "")
            {
                Lab_SerachInfo.Show();
            }
        }

        /// <summary>
        /// The 37-pixel corner pieces are drawn at each end, and the top strip is tiled between
        /// them. A 931-pixel panel gets a 857-pixel middle strip starting at x = 37.
        /// </summary>
        private void Pan_Top_Paint(object sender, PaintEventArgs e)
        {
            Pan_Top.SuspendLayout();
            e.Graphics.DrawImage(StaticImageTools.FormLeftTop, new Rectangle(0, 0, 37, 37), new Rectangle(0, 0, 37, 37), GraphicsUnit.Pixel);
            // The attributes carry only the TileFlipXY wrap mode for the middle strip and are
            // disposed right after that one draw.
            System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
            attributes.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
            // The strip rectangle runs from x = 37 to the right edge, 894 wide at a width of 931.
            // The right corner drawn next covers its last 37 pixels.
            e.Graphics.DrawImage(StaticImageTools.FormTop, new System.Drawing.Rectangle(37, 0, (Pan_Top.Width - 37), 37), 0, 0, StaticImageTools.FormTop.Width, StaticImageTools.FormTop.Height, GraphicsUnit.Pixel, attributes);
            attributes.Dispose();
            e.Graphics.DrawImage(StaticImageTools.FormRightTop, new Rectangle(Pan_Top.Width - 37, 0, 37, 37), new Rectangle(0, 0, 37, 37), GraphicsUnit.Pixel);

            Pan_Top.PerformLayout();
        }

        /// <summary>
        /// Keeps the search box pinned to the right when the toolbar is resized. The null check
        /// covers resizes before EBookManager_Load creates the box.
        /// </summary>
        private void Pan_Top_Resize(object sender, EventArgs e)
        {
            if (searchBox != null)
            {
                // Keeps the search box 20 pixels from the right edge. At a width of 931 and a box
                // 187 wide, it sits at x = 724.
                this.searchBox.Location = new System.Drawing.Point(Pan_Top.Width - 20 - searchBox.Width, 5);
            }
        }

		/// <summary>
		/// Runs when a queued transfer finishes. Only e-book module tasks are handled. The file
		/// (and its cover, if the task has one) is cached locally, and the book is added to both
		/// the all and the recent lists.
		/// </summary>
		private void taskManagerEx1_TaskCompleteEvent_Ebook(OperateInfo oi)
		{
			// Other modules' tasks are ignored. The handler runs on the thread that raises
			// TaskCompleteEvent, so control changes below go through OnPage.
			if (oi.ft == FileType.PD_电子书模块)
			{
                // The same local cache folders the loaders use, created here in case no load has
                // made them yet.
                string targetpath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "\\" + AdbHelper.selectedadc.Id;
                string localImagePath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "Image\\" + AdbHelper.selectedadc.Id;
                if (!System.IO.Directory.Exists(targetpath))
                {
                    System.IO.Directory.CreateDirectory(targetpath);
                }

                if (!System.IO.Directory.Exists(localImagePath))
                {
                    System.IO.Directory.CreateDirectory(localImagePath);
                }
                Ebookitem si = new Ebookitem();
                // clientPath is the book's path on the card or disk, and it becomes the row's Name
                // and the key in both maps.
                si.EbookSdPath = oi.clientPath;//文件
                si.EbookLocalPath = targetpath + "\\" + Path.GetFileName(si.EbookSdPath);
                // A null or empty pic means no cover. Both paths then become "", and Tag ends up
                // "" as in the loaders.
                if (oi.pic != null && oi.pic != string.Empty)
                {
                    si.ImageSdPath = oi.pic;
                    si.ImageLocalPath = localImagePath + "\\" + Path.GetFileName(si.ImageSdPath);
                }
                else
                {
                    si.ImageSdPath = "";
                    si.ImageLocalPath = "";
                }
                Trace.WriteLine("进入电子书下载");
                // Phone books are pulled over adb and disk books are copied. For any other card
                // state, nothing is fetched and the FileInfo calls below need a cached copy from
                // earlier.
                if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
                {
                    if (!File.Exists(si.EbookLocalPath))
                    {
                        AdbHelper.PullFile(si.EbookSdPath, si.EbookLocalPath);
                    }
                    if ((si.ImageSdPath != "") && !File.Exists(si.ImageLocalPath))
                    {
                        AdbHelper.PullFile(si.ImageSdPath, si.ImageLocalPath);
                    }
                }
                else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
                {
                    if (!File.Exists(si.EbookLocalPath))
                    {
                        File.Copy(si.EbookSdPath, si.EbookLocalPath);
                    }
                    if ((si.ImageSdPath != "") && !File.Exists(si.ImageLocalPath))
                    {
                        File.Copy(si.ImageSdPath, si.ImageLocalPath);
                    }
                }
                Trace.WriteLine("完成电子书下载");
                // A cover that failed to arrive falls back to the default image, so one image is
                // still added per book.
                OnPage(delegate {
                if (File.Exists(si.ImageLocalPath))
                {
                    ImageList.Images.Add(new Bitmap(si.ImageLocalPath.Replace(@"\", "/")));
                }
                else
                {
                    ImageList.Images.Add(new Bitmap(StaticImageTools.Ebookdefult));
                }
                // Size, type and time are read from the local copy, so this step throws if neither
                // the transfer nor an earlier load left the file in the cache.
                si.Size = new FileInfo(si.EbookLocalPath).Length.ToString();
                // Type is the extension with its dot, for example ".txt".
                si.Type = Path.GetExtension(si.EbookLocalPath);
                si.WriteTime = new FileInfo(si.EbookLocalPath).LastWriteTime.ToString().Split(' ')[0]; //时间
                // The image was added in this same step, so Count-1 is its index.
                si.Index = ImageList.Images.Count - 1;
                // The book goes into both views' data and maps whichever view is shown, but the
                // row is added only to the list currently on screen.
                edirAll.EbookList.Add(si);
                // The new book's position is the map's current size. Adding a path that is already
                // in the map throws ArgumentException.
                OldedirAllList.Add(si.EbookSdPath, OldedirAllList.Count);
                edirLast.EbookList.Add(si);
                OldedirLastList.Add(si.EbookSdPath, OldedirLastList.Count);
                // Both labels show the count plus one before the counters are incremented just
                // below.
                TB_EbookAll.DrawText = "全部" +" (" + (ebookAllCount + 1) + ")"; 
                TB_EbookLast.DrawText = "最近添加" + " (" + (ebookLastCount + 1) + ")"; 
                // The counters are raised after the labels have been drawn with the same plus-one
                // values, so labels and counters agree.
                ebookAllCount += 1;
                ebookLastCount += 1;
                // A row built the same way as in the loaders: path as Name, base name as caption,
                // cover path or "" as Tag.
                ListViewItem lvi = new ListViewItem();
                lvi.Name = si.EbookSdPath;
                lvi.Text = Path.GetFileNameWithoutExtension(si.EbookSdPath);
                lvi.ImageIndex = si.Index;
                lvi.Tag = si.ImageSdPath;
                si.Information = si.Information + "文件路径:" + si.EbookSdPath + "\r\n";
                si.Information = si.Information + "文件大小:" + AdbHelper.GetSizeByString(si.Size) + "\r\n";
                si.Information = si.Information + "文件类型:" + Path.GetExtension(si.EbookSdPath) + "\r\n";
                si.Information = si.Information + "修改时间:" + si.WriteTime;
                lvi.ToolTipText = si.Information;
                ListV_Ebook.Items.Add(lvi);
                // Added to the search list too, so the new book is found by the next search
                // without a reload.
                list_viewItemForSearch.Add(lvi);
                });
			}
		}

        /// <summary>
        /// Registers the two virtual folders, keyed by the card path plus "EbookAll" or
        /// "EbookLast", only when a card is known. EBookManager_Load clears EbookDiclist just
        /// before this, so these Adds don't meet existing keys.
        /// </summary>
        private void CreatDir()
        {
            // With no card, neither view is registered and both views keep the lists they already
            // had.
            if ((AdbHelper.SdCard != null))
            {
                // For a card path of "/sdcard", the key becomes "/sdcardEbookAll", with nothing
                // inserted between the two parts.
                edirAll.DicPath = AdbHelper.SdCard.Path + "EbookAll";
                edirAll.Name = "ebookAll";
                edirAll.EbookCount = 0;
                // A new empty list replaces the old one, so any books from a previous device are
                // dropped from this view.
                edirAll.EbookList = new List<Ebookitem>();
                EbookDiclist.Add(edirAll.DicPath, edirAll);

                edirLast.DicPath = AdbHelper.SdCard.Path + "EbookLast";
                edirLast.Name = "ebookLast";
                edirLast.EbookCount = 0;
                edirLast.EbookList = new List<Ebookitem>();
                EbookDiclist.Add(edirLast.DicPath, edirLast);
            }
        }

        /// <summary>
        /// Does nothing when this view is already selected. Otherwise it aborts any running load
        /// and clears the covers, rows and path map, so the load starts from nothing.
        /// </summary>
        private void TB_EbookAll_Click(object sender, EventArgs e)
        {
            // A click on the view already shown does nothing. Use the refresh button to reload it.
            if (TB_EbookAll.Beselect)
            {
                return;
            }
            TB_EbookAll.Beselect = true;
            TB_EbookLast.Beselect = false;
            Lab_SerachInfo.Hide();
            try
            {
                // Abort requests the thread's end. Any OnPage change it still makes is dropped by
                // OnPage's state check.
                if (threadToGetEbook != null && threadToGetEbook.IsAlive == true)
                {
                    threadToGetEbook.Abort();
                }
                // "GetEbook:" asks the phone for every book. TB_EbookLast_Click uses
                // "GetEbookLast:" for the recent ones.
                GetEbook = "GetEbook:" + AdbHelper.SdCard.Path + "/" + SettingTools.Configration.EBookSaveDir;
                if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
                {
                    // The covers are cleared together with the rows, because every ImageIndex
                    // would otherwise point at images from the other view.
                    ImageList.Images.Clear();
                    ListV_Ebook.Items.Clear();
                    // Emptying the map makes the loader treat every book as new, so it rebuilds
                    // the whole list.
                    OldedirAllList.Clear();
                    edirAll.EbookList.Clear();
                    threadToGetEbook = new Thread(GetEbookAllForList);
                    threadToGetEbook.IsBackground = true;
                    threadToGetEbook.Start();
                }
                else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
                {
                    ImageList.Images.Clear();
                    ListV_Ebook.Items.Clear();
                    OldedirAllList.Clear();
                    edirAll.EbookList.Clear();
                    threadToGetEbook = new Thread(GetEbookAllForListdisc);
                    threadToGetEbook.IsBackground = true;
                    threadToGetEbook.Start();
                }
                else
                {
                    // Without a card or disk, the list is emptied and the toolbar stays disabled.
                    // The "all" button itself stays enabled here.
                    ImageList.Images.Clear();
                    ListV_Ebook.Items.Clear();
                    Pan_Top.Enabled = false;
                    searchBox.Enabled = false;
                    Lab_SerachInfo.Text = "侦测到您的手机没有SD卡，请您插入SD卡。";
                    Lab_SerachInfo.Visible = true;
                    TB_EbookLast.Enabled = false;
                }

            }
            catch { }

        }

        /// <summary>
        /// Mirror of TB_EbookAll_Click for the recent view. It resets OldedirLastList and edirLast
        /// and loads them again.
        /// </summary>
        private void TB_EbookLast_Click(object sender, EventArgs e)
        {
            // Mirror of the "all" button's early return.
            if (TB_EbookLast.Beselect)
            {
                return;
            }
            TB_EbookAll.Beselect = false;
            TB_EbookLast.Beselect = true;
            Lab_SerachInfo.Hide();
            try
            {
                if (threadToGetEbook != null && threadToGetEbook.IsAlive == true)
                {
                    threadToGetEbook.Abort();
                }
                // The command is rebuilt with the "GetEbookLast:" prefix. TB_Rest_Click reuses it
                // unchanged.
                GetEbook = "GetEbookLast:" + AdbHelper.SdCard.Path + "/" + SettingTools.Configration.EBookSaveDir;
                if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
                {
                    ImageList.Images.Clear();
                    ListV_Ebook.Items.Clear();
                    // Only the recent map and list are reset. The "all" map is kept, but the rows
                    // it points at are gone once the list is cleared.
                    OldedirLastList.Clear();
                    edirLast.EbookList.Clear();
                    threadToGetEbook = new Thread(GetEbookLastForList);
                    threadToGetEbook.IsBackground = true;
                    threadToGetEbook.Start();
                }
                else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
                {
                    ImageList.Images.Clear();
                    ListV_Ebook.Items.Clear();
                    OldedirLastList.Clear();
                    edirLast.EbookList.Clear();
                    threadToGetEbook = new Thread(GetEbookLastForListdisc);
                    threadToGetEbook.IsBackground = true;
                    threadToGetEbook.Start();
                }
                else
                {
                    ImageList.Images.Clear();
                    ListV_Ebook.Items.Clear();
                    Pan_Top.Enabled = false;
                    searchBox.Enabled = false;
                    Lab_SerachInfo.Text = "侦测到您的手机没有SD卡，请您插入SD卡。";
                    Lab_SerachInfo.Visible = true;
                    TB_EbookLast.Enabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Prepares the add dialog's list header and shows it. The dialog works with the owner's
        /// task manager linked in EBookManager_Load.
        /// </summary>
        private void TB_AddEbook_Click(object sender, EventArgs e)
        {
            tjuc.SetdgvYingyongliebiaoHeader();
            tjuc.ShowDialog();
        }

        /// <summary>
        /// Reloads the current view without clearing anything, so only added or removed books
        /// change. It reuses whatever command GetEbook already holds.
        /// </summary>
        private void TB_Rest_Click(object sender, EventArgs e)
        {
            // Refresh neither clears the rows nor rebuilds GetEbook. The loader compares the reply
            // or scan with the current map and changes only what differs.
            try
            {
                if (threadToGetEbook != null && threadToGetEbook.IsAlive == true)
                {
                    threadToGetEbook.Abort();
                }
                // A null selectedadc throws here, and the empty catch below swallows it, so no
                // reload happens.
                if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
                {
                    // The view to reload is taken from the "all" button's selection state.
                    if (TB_EbookAll.Beselect)
                    {
                        threadToGetEbook = new Thread(GetEbookAllForList);
                        threadToGetEbook.IsBackground = true;
                        threadToGetEbook.Start();
                    }
                    else
                    {
                        threadToGetEbook = new Thread(GetEbookLastForList);
                        threadToGetEbook.IsBackground = true;
                        threadToGetEbook.Start();
                    }
                }
                else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
                {
                    if (TB_EbookAll.Beselect)
                    {
                        threadToGetEbook = new Thread(GetEbookAllForListdisc);
                        threadToGetEbook.IsBackground = true;
                        threadToGetEbook.Start();
                    }
                    else
                    {
                        threadToGetEbook = new Thread(GetEbookLastForListdisc);
                        threadToGetEbook.IsBackground = true;
                        threadToGetEbook.Start();
                    }
                }
                else
                {
                    // The same no-card state as a view switch.
                    ImageList.Images.Clear();
                    ListV_Ebook.Items.Clear();
                    Pan_Top.Enabled = false;
                    searchBox.Enabled = false;
                    Lab_SerachInfo.Text = "侦测到您的手机没有SD卡，请您插入SD卡。";
                    Lab_SerachInfo.Visible = true;
                    TB_EbookLast.Enabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Queues every selected row for deletion. Tag holds the cover path on the card, or "" when
        /// there is none. uim_VisibleChanged empties the queue again when the dialog closes.
        /// </summary>
        private void TB_Delete_Click(object sender, EventArgs e)
        {
            // One DeleteItem per selected row, keyed by the row's path. The queue starts empty
            // because uim_VisibleChanged clears it whenever the dialog hides.
            foreach (ListViewItem lvi in ListV_Ebook.SelectedItems)
            {
                DeleteItem di = new DeleteItem(lvi.Name);
                // Tag is never null for rows added by this class: it is the cover path, "" or the
                // rename's strimagedest.
                di.FileEbookImagepath = lvi.Tag.ToString();
                uim.FilePath.Add(di);
            }
            // Checked after the loop, so with no rows selected the queue stays empty and the
            // dialog is not shown.
            if (uim.FilePath.Count == 0)
            {
                MessageBox.Show("请选择您要删除的电子书！", "删除");
                return;
            }
            uim.ShowDialog();
        }

        /// <summary>
        /// Path.GetFileName accepts both '/' and '\' separators, so the same line names the export
        /// file for phone and disk paths.
        /// </summary>
        private void TB_DownLoadFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Exporting needs at least one selected row. The folder is asked for once and used
                // for every selected book.
                if (ListV_Ebook.SelectedItems != null && ListV_Ebook.SelectedItems.Count > 0)
                {
                    // A cancelled folder choice ends the export with nothing queued.
                    if (folderBrowserDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return;
                    for (int i = 0; i < ListV_Ebook.SelectedItems.Count; i++)
                    {
                        ListViewItem lvi = ListV_Ebook.SelectedItems[i];
                        // The target is the chosen folder plus the book's file name. For example,
                        // "/sdcard/Ebook/a.txt" exported to "C:\out" becomes "C:\out\a.txt".
                        string savepath = folderBrowserDialog1.SelectedPath + "\\" + Path.GetFileName(lvi.Name);
                        // Each book is queued with the owner's task manager: FilePull for a phone
                        // card, FilePulldisc for a disk. For any other state, nothing is queued.
                        if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
                        {
                            (base.Owner as MainForm).taskManagerEx1.FilePull(savepath, lvi.Name, FileType.PD_电子书模块);
                        }
                        else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
                        {
                            (base.Owner as MainForm).taskManagerEx1.FilePulldisc(savepath, lvi.Name, FileType.PD_电子书模块);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("请选择一个电子书！", "导出");
                }
            }
            catch { }
        }

        /// <summary>
        /// Validates the new caption, renames the book on the phone or the disk, then updates the
        /// map entry, the data entry and the row at selectedIndex so that they all carry the new
        /// path.
        /// </summary>
        private void ListV_Ebook_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // WinForms passes a null Label when the edit ended without a change. An empty or blank
            // name is refused as well.
            if (e.Label == null || e.Label.Trim() == "")
            {
                e.CancelEdit = true;
                return;
            }

            string strdest = string.Empty;
            string strsrc = string.Empty;
            string strimagedest = string.Empty;
            string strimagesrc = string.Empty;

            //文件名不能包含下列任何字符:\ / : * ? " < > |
            if (e.Label.Contains(@"\") || e.Label.Contains(@"/") || e.Label.Contains(@":") ||
                e.Label.Contains(@"*") || e.Label.Contains(@"?") || e.Label.Contains("\"") ||
                e.Label.Contains(@"<") || e.Label.Contains(@">") || e.Label.Contains(@"|"))
            {
                e.CancelEdit = true;
                // The message box is shown after this handler returns, so the edit is cancelled
                // without waiting for the box to close.
                Thread th = new Thread(ShowMessage);
                th.IsBackground = true;
                string message = "文件名不能包含下列任何字符:\n             \\ / : * ? \" < > |,重命名";
                th.Start(message);
                return;
            }
            // With an empty list, strsrc stays empty.
            if (ListV_Ebook.Items.Count > 0)
            {
                // The row being renamed is taken from selectedIndex, the first selected row's index set
                // in ListV_Ebook_SelectedIndexChanged.
                strsrc = ListV_Ebook.Items[selectedIndex].Name;
                // The cover path from Tag, or "" when the book has none. Only the disk branch uses
                // it.
                strimagesrc = ListV_Ebook.Items[selectedIndex].Tag.ToString();
            }
            if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
            {
                // Keep the phone folder up to the last '/', then use the new label with the old
                // extension. For example, "/sdcard/Ebook/a.txt" renamed to "b" becomes
                // "/sdcard/Ebook/b.txt".
                strdest = strsrc.Substring(0, strsrc.LastIndexOf(@"/") + 1) + e.Label + Path.GetExtension(strsrc);
                // Renaming to the same name changes nothing, so the edit is simply cancelled.
                if (strsrc.Equals(strdest))
                {
                    e.CancelEdit = true;
                    return;
                }
                // The length is measured on the local cover cache path the new name would produce,
                // which is Savepath\EBookSaveDir + "Image"\device id\new file name.
                string targetpath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "Image\\" + AdbHelper.selectedadc.Id + "\\" + Path.GetFileName(strdest);
                // 260 characters is the Windows path limit. The check is made against the local
                // cover cache path that the new name would produce.
                if (targetpath.Length >= 260)
                {
                    Thread th = new Thread(ShowMessage);
                    th.IsBackground = true;
                    string message = "您输入的文件名过长，请重新输入。,重命名";
                    th.Start(message);
                    e.CancelEdit = true;
                    return;
                }
                // For example, "RenameEbook:/sdcard/Ebook/a.txt;/sdcard/Ebook/b.txt". The reply
                // overwrites msg.
                string msg = "RenameEbook:" + strsrc + ";" + strdest;
                // A shorter wait than the 10000 the loaders pass to Connect.
                AdbHelper.Connect(AdbHelper.hostName, ref msg, 2000);
                // The phone answers "重命名成功" on success. Any other reply is shown to the user as
                // the error text, and the edit is cancelled.
                if (!msg.Equals("重命名成功"))
                {
                    Thread th = new Thread(ShowMessage);
                    th.IsBackground = true;
                    string message = msg + ",重命名";
                    th.Start(message);
                    e.CancelEdit = true;
                    return;
                }
            }
            else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
            {
                // On disk, the folder of the old path is kept and the new name takes the old
                // extension. "E:\Ebook\a.txt" renamed to "b" becomes "E:\Ebook\b.txt".
                strdest = Path.GetDirectoryName(strsrc) + "\\" + e.Label + Path.GetExtension(strsrc);
                string targetpath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "Image\\" + AdbHelper.selectedadc.Id + "\\" + Path.GetFileName(strdest);
                if (targetpath.Length >= 260)
                {
                    Thread th = new Thread(ShowMessage);
                    th.IsBackground = true;
                    string message = "您输入的文件名过长，请重新输入。,重命名";
                    th.Start(message);
                    e.CancelEdit = true;
                    return;
                }
                // The length check comes before the same-name check here, the reverse of the phone
                // branch.
                if (strsrc.Equals(strdest))
                {
                    e.CancelEdit = true;
                    return;
                }
                // An existing book with the new name cancels the rename and leaves both files
                // untouched.
                if (File.Exists(strdest))
                {
                    Thread th = new Thread(ShowMessage);
                    th.IsBackground = true;
                    string message = strdest + "已经存在,重命名";
                    th.Start(message);
                    e.CancelEdit = true;
                    return;
                }
                // The book itself is moved first, and its cover is then renamed to match.
                File.Move(strsrc, strdest);
                if (strimagesrc != "")
                {
                    // The cover is renamed to the new label plus its own extension, in its own
                    // folder. An existing target is deleted first because File.Move throws when
                    // the destination exists.
                    strimagedest = Path.GetDirectoryName(strimagesrc) + "\\" + e.Label + "" + Path.GetExtension(strimagesrc);
                    if (File.Exists(strimagedest))
                    {
                        File.Delete(strimagedest);
                    }
                    File.Move(strimagesrc, strimagedest);
                }
            }

            //更改列表list 和 tag
            if (TB_EbookAll.Beselect)
            {
                // Re-key the map entry under the new path and keep the same position, so the next
                // refresh treats the renamed book as already shown.
                OldedirAllList.Remove(strsrc);
                // Takes the row's current position, as remembered from the last selection.
                OldedirAllList.Add(strdest, selectedIndex);
            }
            else
            {
                OldedirLastList.Remove(strsrc);
                OldedirLastList.Add(strdest, selectedIndex);
            }

            (TB_EbookAll.Beselect ? edirAll : edirLast).EbookList[selectedIndex].EbookSdPath = strdest;
            (TB_EbookAll.Beselect ? edirAll : edirLast).EbookList[selectedIndex].Information = "";
            ListV_Ebook.Items[selectedIndex].Name = strdest;
            // The caption now includes the extension, "b.txt" for example, whereas the loaders
            // show it without.
            ListV_Ebook.Items[selectedIndex].Text = Path.GetFileName(strdest);
            // strimagedest is set only in the disk branch when the book had a cover. Otherwise the
            // Tag becomes "".
            ListV_Ebook.Items[selectedIndex].Tag = strimagedest;
            string strinfo = ListV_Ebook.Items[selectedIndex].ToolTipText;
            // The tooltip text embeds the full path, so the old path is swapped for the new one in
            // place.
            strinfo = strinfo.Replace(strsrc, strdest);
            ListV_Ebook.Items[selectedIndex].ToolTipText = strinfo;
            // Repaints the owner-drawn list so the new caption shows at once.
            ListV_Ebook.Refresh();
        }

        /// <summary>
        /// The argument has the form "text,caption". It is split at every comma, and only the first
        /// two parts are used.
        /// </summary>
        void ShowMessage(object o)
        {
            // Every caller passes "text,caption". A comma inside the text, such as in a reply from
            // the phone, moves the split, and only the first two parts are shown.
            string text = (string)o;
            string[] parts = text.Split(',');
            // Shown on the page's own thread: Mono's forms are not safe on a second UI thread.
            this.BeginInvoke(new MethodInvoker(() => MessageBox.Show(parts[0], parts[1])));
        }

        /// <summary>
        /// ListV_Ebook is owner-drawn, so without DrawDefault nothing would be painted.
        /// </summary>
        private void ListV_Ebook_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Lets the system draw each row with its image and caption.
            e.DrawDefault = true;
        }

        /// <summary>
        /// On a memory-card phone, a book with no cached copy is fetched through the task manager's
        /// FileOpen; a cached one is opened directly. On a disk, the row's own path is opened.
        /// </summary>
        private void ListV_Ebook_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a left double-click opens a book.
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            // Returns null when the double-click lands between rows, and then nothing happens.
            ListViewItem lvi = ListV_Ebook.GetItemAt(e.X, e.Y);
            if (lvi != null)
            {
                if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
                {
                    Ebookitem si;
                    if (TB_EbookAll.Beselect)
                    {
                        // The data entry is found by path through the view's EbookDic, using the
                        // row's Name.
                        si = edirAll[lvi.Name];
                    }
                    else
                    {
                        si = edirLast[lvi.Name];
                    }
                    // The cache path is rebuilt from the settings and device id each time, so a
                    // changed Savepath is honoured.
                    si.EbookLocalPath = SettingTools.Configration.Savepath + "\\" + SettingTools.Configration.EBookSaveDir + "\\" + AdbHelper.selectedadc.Id + "\\" + Path.GetFileName(si.EbookSdPath);
                    if (!File.Exists(si.EbookLocalPath))
                    {
                        (base.Owner as MainForm).taskManagerEx1.FileOpen(si.EbookLocalPath, lvi.Name, FileType.PD_电子书模块);
                    }
                    else
                    {
                        // Opens the cached copy with the program the system uses for that file
                        // type.
                        AdbHelper.OpenImageFileBySystem(si.EbookLocalPath);
                    }
                }
                else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
                {
                    // Disk books are opened in place, not from the cache.
                    AdbHelper.OpenImageFileBySystem(lvi.Name);
                }
            }
        }
        /// <summary>
        /// Runs on uim's RefreshEvent. After a confirmed delete, it removes only the rows whose
        /// deletion succeeded, clears the other view's map so that view reloads fully next time,
        /// and reloads this view through TB_Rest_Click.
        /// </summary>
        private void uim_VisibleChanged(object sender, EventArgs e)
        {
            // Runs only once the dialog is hidden. While it is still visible, the queue is left as
            // it is.
            if (!uim.Visible)
            {
                // HaveDone is the dialog's flag for a confirmed delete. Without it, the rows stay
                // as they are.
                if (uim.HaveDone)
                {
                    foreach (DeleteItem ddi in uim.FilePath)
                    {
                        foreach (ListViewItem lvi in ListV_Ebook.Items)
                        {
                            // Only rows whose own DeleteItem reports Succses are removed. A failed
                            // deletion keeps its row.
                            if (ddi.Filepath.Equals(lvi.Name) && ddi.Succses)
                            {
                                ListV_Ebook.Items.Remove(lvi);
                                if (TB_EbookAll.Beselect)
                                {
                                    // The lookup still works after the row is gone, because the
                                    // removed ListViewItem keeps its Name.
                                    Ebookitem si = edirAll[lvi.Name];
                                    edirAll.EbookList.Remove(si);
                                    OldedirAllList.Remove(lvi.Name);

                                    // The other view's map is emptied, so that view rebuilds from
                                    // nothing the next time it loads.
                                    OldedirLastList.Clear();

                                    // Both counters go down for each deleted book, whichever view
                                    // it was shown in. A following reload replaces them on the
                                    // phone path and recounts them on disk.
                                    ebookAllCount--;
                                    ebookLastCount--;
                                }
                                else
                                {
                                    Ebookitem si = edirLast[lvi.Name];
                                    edirLast.EbookList.Remove(si);
                                    OldedirLastList.Remove(lvi.Name);

                                    OldedirAllList.Clear();

                                    ebookAllCount--;
                                    ebookLastCount--;
                                }
                            }
                        }
                    }
                    // Reloads the current view through the refresh handler, which keeps the
                    // remaining rows and corrects any drift against the card or disk.
                    TB_Rest_Click(new object(), new EventArgs());
                }
                // The queue and flag are reset whenever the dialog hides, so the next delete
                // starts empty.
                uim.FilePath.Clear();
                uim.HaveDone = false;
            }
        }

        /// <summary>
        /// selectedIndex keeps its previous value when the selection becomes empty.
        /// </summary>
        private void ListV_Ebook_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first selected row is tracked. The rename handler acts on it.
            if (ListV_Ebook.SelectedItems.Count > 0 && ListV_Ebook.SelectedItems[0] != null)
            {
                selectedIndex = ListV_Ebook.SelectedItems[0].Index;
            }
            // Repaints the owner-drawn list so the selection highlight updates.
            ListV_Ebook.Refresh();
        }

        /// <summary>
        /// Drags the locally cached copies of the selected books as a file drop, so dropping them
        /// elsewhere copies those files.
        /// </summary>
        private void ListV_Ebook_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only a left-button drag starts a file drag.
            if (e.Button != MouseButtons.Left)
                return;

            if (ListV_Ebook.SelectedItems.Count <= 0)
            {
                return;
            }
            // One slot per selected row, filled in selection order.
            string[] filePaths = new string[ListV_Ebook.SelectedItems.Count];
            int count = 0;
            Ebookitem book;
            foreach (ListViewItem item in ListV_Ebook.SelectedItems)
            {
                if (TB_EbookAll.Beselect)
                {
                    // The path is looked up in the view shown, and its cached local copy is what
                    // gets dragged.
                    book = edirAll[item.Name];
                }
                else
                {
                    book = edirLast[item.Name];
                }
                filePaths[count++] = book.EbookLocalPath;
            }
            // The paths are offered both as a file drop and as string data, the latter carrying
            // the same path array.
            DataObject data = new DataObject(DataFormats.FileDrop, filePaths);
            data.SetData(DataFormats.StringFormat, filePaths);
            // DoDragDrop blocks until the drop ends, and only a copy is offered.
            DoDragDrop(data, DragDropEffects.Copy);

        }

        private void ListV_Ebook_DragEnter(object sender, DragEventArgs e)
        {
            // Only data that carries a file list is given an effect. ListV_Ebook_DragDrop reads
            // that same format.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                //允许执行拖曳操作
                e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Imports dropped files through the transfer queue. Folders are skipped by File.Exists,
        /// and the extension check is case-insensitive here. The list row is added later by
        /// taskManagerEx1_TaskCompleteEvent_Ebook.
        /// </summary>
        private void ListV_Ebook_DragDrop(object sender, DragEventArgs e)
        {
            // Dropping is allowed only after a card was found, on disk devices too.
            if (AdbHelper.iffindCard)
            {
                // Each path in the dropped list is checked on its own.
                string[] filePaths = e.Data.GetData(DataFormats.FileDrop) as string[];
                foreach (string sourcePath in filePaths)
                {
                    if (File.Exists(sourcePath))
                    {
                        // Lower-cased first, so ".TXT" is accepted here even though the disk scan
                        // matches extensions exactly.
                        string extension = Path.GetExtension(sourcePath).ToLower();
                        // The same 21 extensions as the disk scan's filter.
                        if (extension.Equals(".txt") || extension.Equals(".chm") || extension.Equals(".umd") ||
                            extension.Equals(".ndz") || extension.Equals(".jar") || extension.Equals(".epub") ||
                            extension.Equals(".fb2") || extension.Equals(".lit") || extension.Equals(".lrf") ||
                            extension.Equals(".mob") || extension.Equals(".pdb") || extension.Equals(".pdf") ||
                            extension.Equals(".pmlz") || extension.Equals(".rb") || extension.Equals(".rtf") ||
                            extension.Equals(".tcr") || extension.Equals(".doc") || extension.Equals(".docx") ||
                            extension.Equals(".ceb") || extension.Equals(".pdg") || extension.Equals(".stk"))
                        {
                            // Phone targets are joined with '/'. Disk targets are ClientDiskName +
                            // EBookSaveDir + '\' + file name.
                            if (AdbHelper.selectedadc.clientSDCardState == SDCardState.OuterSD)
                            {
                                ((MainForm)base.Owner).taskManagerEx1.FilePush(sourcePath, AdbHelper.SdCard.Path + "/" + SettingTools.Configration.EBookSaveDir + "/" + Path.GetFileName(sourcePath), FileType.PD_电子书模块);

                            }
                            else if (AdbHelper.selectedadc.clientSDCardState == SDCardState.ClientDisk)
                            {
                               ((MainForm)base.Owner).taskManagerEx1.FilePushdisc(sourcePath, AdbHelper.ClientDiskName + SettingTools.Configration.EBookSaveDir + "\\" + Path.GetFileName(sourcePath), FileType.PD_电子书模块);
                            }
                        }
                    }
                }
            }
            else
            {
                // Shown when no card has been found yet. Nothing is queued.
                MessageBox.Show("请先插入SD卡！");
            }
        }

        /// <summary>
        /// Releases the designer container and its components, then lets the base form dispose the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never ran.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ImageList shows every cover at 70×90 in 24-bit colour, and ListV_Ebook uses it as its
        /// large image list.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EBookManager));
            this.Pan_ImageShow = new System.Windows.Forms.Panel();
            this.TB_EbookLast = new TitileButton();
            this.TB_EbookAll = new TitileButton();
            this.label1 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.Pan_imageList = new System.Windows.Forms.Panel();
            this.Lab_SerachInfo = new System.Windows.Forms.Label();
            this.ListV_Ebook = new AdvancedListView();
            this.ImageList = new System.Windows.Forms.ImageList(this.components);
            this.vScrollBar_Items = new VScrollBarEx();
            this.SFD_SaveImage = new System.Windows.Forms.SaveFileDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.Pan_Top = new PanelEx();
            this.TB_Rest = new TitileButton();
            this.TB_DownLoadFile = new TitileButton();
            this.TB_Delete = new TitileButton();
            this.TB_AddEbook = new TitileButton();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.Pan_ImageShow.SuspendLayout();
            this.Pan_imageList.SuspendLayout();
            this.Pan_Top.SuspendLayout();
            this.SuspendLayout();
            // 
            // Pan_ImageShow
            // 
            this.Pan_ImageShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.Pan_ImageShow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(176)))), ((int)(((byte)(212)))));
            this.Pan_ImageShow.Controls.Add(this.TB_EbookLast);
            this.Pan_ImageShow.Controls.Add(this.TB_EbookAll);
            this.Pan_ImageShow.Controls.Add(this.label1);
            this.Pan_ImageShow.Location = new System.Drawing.Point(1, 37);
            this.Pan_ImageShow.Name = "Pan_ImageShow";
            this.Pan_ImageShow.Size = new System.Drawing.Size(208, 467);
            this.Pan_ImageShow.TabIndex = 0;
            // 
            // TB_EbookLast
            // 
            this.TB_EbookLast.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.TB_EbookLast.Beselect = false;
            this.TB_EbookLast.ButType = 0;
            this.TB_EbookLast.DrawText = "最近添加";
            this.TB_EbookLast.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TB_EbookLast.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(133)))), ((int)(((byte)(131)))));
            this.TB_EbookLast.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_EbookLast.IfOwnerDrawBackGround = false;
            this.TB_EbookLast.Location = new System.Drawing.Point(15, 57);
            this.TB_EbookLast.Name = "TB_EbookLast";
            this.TB_EbookLast.SelectedState = 1;
            this.TB_EbookLast.Size = new System.Drawing.Size(176, 24);
            this.TB_EbookLast.State1 = 0;
            this.TB_EbookLast.State2 = 1;
            this.TB_EbookLast.State3 = 2;
            this.TB_EbookLast.State4 = 0;
            this.TB_EbookLast.TabIndex = 8;
            this.TB_EbookLast.TextCenter = false;
            this.TB_EbookLast.Textpoint = new System.Drawing.Point(20, 5);
            this.TB_EbookLast.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_EbookLast.Click += new System.EventHandler(this.TB_EbookLast_Click);
            // 
            // TB_EbookAll
            // 
            this.TB_EbookAll.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.TB_EbookAll.Beselect = false;
            this.TB_EbookAll.ButType = 0;
            this.TB_EbookAll.DrawText = "全部";
            this.TB_EbookAll.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TB_EbookAll.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(133)))), ((int)(((byte)(131)))));
            this.TB_EbookAll.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_EbookAll.IfOwnerDrawBackGround = false;
            this.TB_EbookAll.Location = new System.Drawing.Point(15, 29);
            this.TB_EbookAll.Name = "TB_EbookAll";
            this.TB_EbookAll.SelectedState = 1;
            this.TB_EbookAll.Size = new System.Drawing.Size(176, 24);
            this.TB_EbookAll.State1 = 0;
            this.TB_EbookAll.State2 = 1;
            this.TB_EbookAll.State3 = 2;
            this.TB_EbookAll.State4 = 3;
            this.TB_EbookAll.TabIndex = 7;
            this.TB_EbookAll.TextCenter = false;
            this.TB_EbookAll.Textpoint = new System.Drawing.Point(20, 5);
            this.TB_EbookAll.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_EbookAll.Click += new System.EventHandler(this.TB_EbookAll_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(133)))), ((int)(((byte)(131)))));
            this.label1.Location = new System.Drawing.Point(13, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "电子书管理";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ImageFolder.png");
            // 
            // Pan_imageList
            // 
            this.Pan_imageList.AllowDrop = true;
            this.Pan_imageList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Pan_imageList.BackColor = System.Drawing.Color.Transparent;
            this.Pan_imageList.Controls.Add(this.Lab_SerachInfo);
            this.Pan_imageList.Controls.Add(this.ListV_Ebook);
            this.Pan_imageList.Controls.Add(this.vScrollBar_Items);
            this.Pan_imageList.Location = new System.Drawing.Point(209, 37);
            this.Pan_imageList.Name = "Pan_imageList";
            this.Pan_imageList.Size = new System.Drawing.Size(721, 467);
            this.Pan_imageList.TabIndex = 0;
            // 
            // Lab_SerachInfo
            // 
            this.Lab_SerachInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Lab_SerachInfo.BackColor = System.Drawing.Color.White;
            this.Lab_SerachInfo.Font = new System.Drawing.Font("Microsoft YaHei", 12F);
            this.Lab_SerachInfo.ForeColor = System.Drawing.Color.DarkRed;
            this.Lab_SerachInfo.Location = new System.Drawing.Point(197, 19);
            this.Lab_SerachInfo.Name = "Lab_SerachInfo";
            this.Lab_SerachInfo.Size = new System.Drawing.Size(324, 21);
            this.Lab_SerachInfo.TabIndex = 9;
            this.Lab_SerachInfo.Text = "没有与搜索条件匹配的文件";
            this.Lab_SerachInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Lab_SerachInfo.Visible = false;
            // 
            // ListV_Ebook
            // 
            this.ListV_Ebook.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.ListV_Ebook.AllowDrop = true;
            this.ListV_Ebook.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ListV_Ebook.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListV_Ebook.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
            this.ListV_Ebook.FullRowSelect = true;
            this.ListV_Ebook.GridLines = true;
            this.ListV_Ebook.LabelEdit = true;
            this.ListV_Ebook.HideSelection = false;
            this.ListV_Ebook.LargeImageList = this.ImageList;
            this.ListV_Ebook.Location = new System.Drawing.Point(0, 0);
            this.ListV_Ebook.Name = "ListV_Ebook";
            this.ListV_Ebook.OwnerDraw = true;
            this.ListV_Ebook.ShowGroups = false;
            this.ListV_Ebook.Size = new System.Drawing.Size(704, 467);
            this.ListV_Ebook.TabIndex = 9;
            this.ListV_Ebook.UseCompatibleStateImageBehavior = false;
            this.ListV_Ebook.VBar = null;
            this.ListV_Ebook.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListV_Ebook_MouseDoubleClick);
            this.ListV_Ebook.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ListV_Ebook_DrawItem);
            this.ListV_Ebook.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ListV_Ebook_AfterLabelEdit);
            this.ListV_Ebook.SelectedIndexChanged += new System.EventHandler(this.ListV_Ebook_SelectedIndexChanged);
            this.ListV_Ebook.DragDrop += new System.Windows.Forms.DragEventHandler(this.ListV_Ebook_DragDrop);
            this.ListV_Ebook.DragEnter += new System.Windows.Forms.DragEventHandler(this.ListV_Ebook_DragEnter);
            this.ListV_Ebook.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ListV_Ebook_ItemDrag);
            // 
            // ImageList
            // 
            this.ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.ImageList.ImageSize = new System.Drawing.Size(70, 90);
            this.ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // vScrollBar_Items
            // 
            this.vScrollBar_Items.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar_Items.Location = new System.Drawing.Point(704, 0);
            this.vScrollBar_Items.Maximum = 5000;
            this.vScrollBar_Items.Name = "vScrollBar_Items";
            this.vScrollBar_Items.Size = new System.Drawing.Size(15, 467);
            this.vScrollBar_Items.TabIndex = 8;
            this.vScrollBar_Items.V_ChannelImage_Normal = null;
            this.vScrollBar_Items.V_DownArrowImage_Down = null;
            this.vScrollBar_Items.V_DownArrowImage_Normal = null;
            this.vScrollBar_Items.V_DownArrowImage_Over = null;
            this.vScrollBar_Items.V_ThumbBottomImage_Down = null;
            this.vScrollBar_Items.V_ThumbBottomImage_Normal = null;
            this.vScrollBar_Items.V_ThumbBottomImage_Over = null;
            this.vScrollBar_Items.V_ThumbMiddleImage_Down = null;
            this.vScrollBar_Items.V_ThumbMiddleImage_Normal = null;
            this.vScrollBar_Items.V_ThumbMiddleImage_Over = null;
            this.vScrollBar_Items.V_ThumbTopImage_Down = null;
            this.vScrollBar_Items.V_ThumbTopImage_Normal = null;
            this.vScrollBar_Items.V_ThumbTopImage_Over = null;
            this.vScrollBar_Items.V_UpArrowImage_Down = null;
            this.vScrollBar_Items.V_UpArrowImage_Normal = null;
            this.vScrollBar_Items.V_UpArrowImage_Over = null;
            this.vScrollBar_Items.Visible = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "图片文件|*.png;*.jpg;*.bmp;*.gif";
            // 
            // Pan_Top
            // 
            this.Pan_Top.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Pan_Top.BackColor = System.Drawing.Color.DarkGray;
            this.Pan_Top.Controls.Add(this.TB_Rest);
            this.Pan_Top.Controls.Add(this.TB_DownLoadFile);
            this.Pan_Top.Controls.Add(this.TB_Delete);
            this.Pan_Top.Controls.Add(this.TB_AddEbook);
            this.Pan_Top.Location = new System.Drawing.Point(0, 0);
            this.Pan_Top.Name = "Pan_Top";
            this.Pan_Top.Size = new System.Drawing.Size(931, 37);
            this.Pan_Top.TabIndex = 7;
            this.Pan_Top.Paint += new System.Windows.Forms.PaintEventHandler(this.Pan_Top_Paint);
            this.Pan_Top.Resize += new System.EventHandler(this.Pan_Top_Resize);
            // 
            // TB_Rest
            // 
            this.TB_Rest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.TB_Rest.Beselect = false;
            this.TB_Rest.ButType = 0;
            this.TB_Rest.DrawText = "";
            this.TB_Rest.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TB_Rest.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(211)))), ((int)(((byte)(220)))));
            this.TB_Rest.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_Rest.IfOwnerDrawBackGround = false;
            this.TB_Rest.Location = new System.Drawing.Point(251, 6);
            this.TB_Rest.Name = "TB_Rest";
            this.TB_Rest.SelectedState = 1;
            this.TB_Rest.Size = new System.Drawing.Size(69, 25);
            this.TB_Rest.State1 = 0;
            this.TB_Rest.State2 = 1;
            this.TB_Rest.State3 = 2;
            this.TB_Rest.State4 = 3;
            this.TB_Rest.TabIndex = 10;
            this.TB_Rest.Textpoint = new System.Drawing.Point(20, 5);
            this.TB_Rest.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_Rest.Click += new System.EventHandler(this.TB_Rest_Click);
            // 
            // TB_DownLoadFile
            // 
            this.TB_DownLoadFile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.TB_DownLoadFile.Beselect = false;
            this.TB_DownLoadFile.ButType = 0;
            this.TB_DownLoadFile.DrawText = "导出";
            this.TB_DownLoadFile.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TB_DownLoadFile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(211)))), ((int)(((byte)(220)))));
            this.TB_DownLoadFile.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_DownLoadFile.IfOwnerDrawBackGround = false;
            this.TB_DownLoadFile.Location = new System.Drawing.Point(172, 6);
            this.TB_DownLoadFile.Name = "TB_DownLoadFile";
            this.TB_DownLoadFile.SelectedState = 1;
            this.TB_DownLoadFile.Size = new System.Drawing.Size(69, 25);
            this.TB_DownLoadFile.State1 = 0;
            this.TB_DownLoadFile.State2 = 1;
            this.TB_DownLoadFile.State3 = 2;
            this.TB_DownLoadFile.State4 = 3;
            this.TB_DownLoadFile.TabIndex = 11;
            this.TB_DownLoadFile.Textpoint = new System.Drawing.Point(20, 5);
            this.TB_DownLoadFile.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_DownLoadFile.Click += new System.EventHandler(this.TB_DownLoadFile_Click);
            // 
            // TB_Delete
            // 
            this.TB_Delete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.TB_Delete.Beselect = false;
            this.TB_Delete.ButType = 0;
            this.TB_Delete.DrawText = "删除";
            this.TB_Delete.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TB_Delete.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(211)))), ((int)(((byte)(220)))));
            this.TB_Delete.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_Delete.IfOwnerDrawBackGround = false;
            this.TB_Delete.Location = new System.Drawing.Point(93, 6);
            this.TB_Delete.Name = "TB_Delete";
            this.TB_Delete.SelectedState = 1;
            this.TB_Delete.Size = new System.Drawing.Size(69, 25);
            this.TB_Delete.State1 = 0;
            this.TB_Delete.State2 = 1;
            this.TB_Delete.State3 = 2;
            this.TB_Delete.State4 = 3;
            this.TB_Delete.TabIndex = 9;
            this.TB_Delete.Textpoint = new System.Drawing.Point(20, 5);
            this.TB_Delete.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_Delete.Click += new System.EventHandler(this.TB_Delete_Click);
            // 
            // TB_AddEbook
            // 
            this.TB_AddEbook.BackColor = System.Drawing.Color.Transparent;
            this.TB_AddEbook.Beselect = false;
            this.TB_AddEbook.ButType = 0;
            this.TB_AddEbook.DrawText = "添加";
            this.TB_AddEbook.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TB_AddEbook.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(211)))), ((int)(((byte)(220)))));
            this.TB_AddEbook.ForeColorBeSelect = System.Drawing.Color.White;
            this.TB_AddEbook.IfOwnerDrawBackGround = false;
            this.TB_AddEbook.Location = new System.Drawing.Point(14, 6);
            this.TB_AddEbook.Name = "TB_AddEbook";
            this.TB_AddEbook.SelectedState = 1;
            this.TB_AddEbook.Size = new System.Drawing.Size(69, 25);
            this.TB_AddEbook.State1 = 0;
            this.TB_AddEbook.State2 = 1;
            this.TB_AddEbook.State3 = 2;
            this.TB_AddEbook.State4 = 3;
            this.TB_AddEbook.TabIndex = 8;
            this.TB_AddEbook.Textpoint = new System.Drawing.Point(20, 5);
            this.TB_AddEbook.UnableForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.TB_AddEbook.Click += new System.EventHandler(this.TB_AddEbook_Click);
            // 
            // EBookManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.ClientSize = new System.Drawing.Size(931, 504);
            this.Controls.Add(this.Pan_imageList);
            this.Controls.Add(this.Pan_Top);
            this.Controls.Add(this.Pan_ImageShow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EBookManager";
            this.Text = "ImageManager";
            this.Load += new System.EventHandler(this.EBookManager_Load);
            this.Pan_ImageShow.ResumeLayout(false);
            this.Pan_ImageShow.PerformLayout();
            this.Pan_imageList.ResumeLayout(false);
            this.Pan_Top.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	}
}
