/*
 * xUnit tests open MainForm's e-book tab on a prepared phone and check the EBookManager page. They
 * cover listing with covers, sizes and counts, the recent view, refresh, adding through the dialog
 * and by dropping, delete, export, in-place rename, opening by double-click, search, and the same
 * operations with the card mounted as a PC disk. The page loads its list on the thread held in
 * threadToGetEbook, and Loaded waits for that thread to end after each open, refresh, view switch
 * or delete. Private handlers are called by name through reflection, so renaming them in
 * EBookManager breaks these tests.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using BraneTor;
using GarviLin;
using TianjiaWindowsFormsControl;
using Xunit;

/// <summary>The e-book page (006 EBookManager) opened from MainForm's tab, on the stand-in phone.</summary>
[Collection("Phones")]
public class EBookTests : PhoneTest
{
    /// <summary>
    /// Writes a book file with the given text and moves both its write and creation times back by
    /// daysOld days, which decides whether the recent view lists it.
    /// </summary>
    static string Book(string file, string text, int daysOld = 0)
    {
        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        File.SetLastWriteTime(file, DateTime.Now.AddDays(-daysOld));
        File.SetCreationTime(file, DateTime.Now.AddDays(-daysOld));
        return file;
    }

    /// <summary>
    /// Writes a 70x90 PNG filled with one colour; tests sample its centre pixel (35, 45) to tell
    /// which cover a row shows.
    /// </summary>
    static void Png(string file, Color c)
    {
        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(file));
        using (Bitmap b = new Bitmap(70, 90))
        {
            using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
            b.Save(file, ImageFormat.Png);
        }
    }

    /// <summary>A phone with a.txt (red cover), b.pdf, c.epub (30 days old) in its e-book folder, connected, and
    /// MainForm's e-book tab opened. disk: the card is mounted on the PC and the phone is picked on the home page.</summary>
    static EBookManager Open(string serial, out MainForm f, out string card, bool disk = false)
    {
        Phones.Make(serial);
        card = Phones.Card(serial);
        if (disk)
        {
            Phones.Set(serial, "sdcard", "disk");
            Phones.Install(serial, "com.jalleto.helper");
        }
        // d.exe is not a book type and must never be listed; c.epub, at 30 days old, is left out
        // of the recent view.
        Book(Path.Combine(card, "Ebook/a.txt"), "book a");
        Png(Path.Combine(card, "EbookImage/a.png"), Color.Red);
        Book(Path.Combine(card, "Ebook/b.pdf"), "book bb");
        Book(Path.Combine(card, "Ebook/c.epub"), "book ccc", 30);
        Book(Path.Combine(card, "Ebook/d.exe"), "no book");
        // Savepath is a fresh temp folder for each test, so the cached copies the tests check land
        // under Savepath/Ebook/serial.
        SettingTools.Configration.Savepath = Phones.Temp();
        SettingTools.Configration.EBookSaveDir = "Ebook";
        f = WebDownloadTests.Open(disk ? null : serial);
        if (disk)
            MainProgramTests.Pick(f, "pb_1");
        Ui.Click(f, "TB_EbookManager");
        EBookManager eb = Ui.Get<EBookManager>(f, "ebook");
        Loaded(eb);
        return eb;
    }

    static void Loaded(EBookManager eb)
    {
        // A null thread means loading has not started yet, so only a started thread that has
        // finished counts; the short wait after it lets the page apply what the load posted.
        Assert.True(Ui.Pump(() => { Thread t = Ui.Get<Thread>(eb, "threadToGetEbook"); return t != null && !t.IsAlive; }, 30000));
        Ui.Pump(() => false, 100);
    }

    static ListView List(EBookManager eb) { return Ui.Get<ListView>(eb, "ListV_Ebook"); }

    static string[] Names(EBookManager eb) { return List(eb).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); }

    /// <summary>
    /// Counts are read from the buttons' DrawText, in the form 全部 (3).
    /// </summary>
    static string Count(EBookManager eb, string button) { return Ui.Get<TitileButton>(eb, button).DrawText; }

    static void Call(object o, string method, params object[] args)
    {
        // Invokes a private instance handler by name; any exception it throws arrives wrapped in
        // TargetInvocationException.
        o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
    }

    static void Select(EBookManager eb, string name)
    {
        // Selects exactly the rows with that text and deselects the rest; an empty name deselects
        // every row.
        foreach (ListViewItem i in List(eb).Items) i.Selected = i.Text == name;
    }

    [Fact]
    public void TabListsBooksWithCoversSizesAndCountsAndRecentLeavesOldOut()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb1", out f, out card);
        // Rows come as a, b, c, and d.exe is left out.
        Assert.Equal(new[] { "a", "b", "c" }, Names(eb));
        Assert.Equal("全部 (3)", Count(eb, "TB_EbookAll"));
        Assert.Equal("最近添加 (2)", Count(eb, "TB_EbookLast"));
        ImageList covers = Ui.Get<ImageList>(eb, "ImageList");
        // Row a shows its red cover; row b has no cover file and gets a different image.
        Assert.Equal(Color.Red.ToArgb(), ((Bitmap)covers.Images[List(eb).Items[0].ImageIndex]).GetPixel(35, 45).ToArgb());
        Assert.NotEqual(Color.Red.ToArgb(), ((Bitmap)covers.Images[List(eb).Items[1].ImageIndex]).GetPixel(35, 45).ToArgb());
        // b.pdf holds book bb, which is 7 bytes, and its tooltip shows that size formatted by
        // GetSizeByString.
        Assert.Contains("文件大小:" + AdbHelper.GetSizeByString("7"), List(eb).Items[1].ToolTipText);

        // Switching views reloads the list, hence the wait after each click.
        Ui.Click(eb, "TB_EbookLast");
        Loaded(eb);
        Assert.Equal(new[] { "a", "b" }, Names(eb));
        Ui.Click(eb, "TB_EbookAll");
        Loaded(eb);
        Assert.Equal(new[] { "a", "b", "c" }, Names(eb));
    }

    [Fact]
    public void RefreshAddsABookThatAppearedAndDropsOneThatVanished()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb2", out f, out card);
        // The card changes while the page is not looking; only the refresh below should make the
        // page notice.
        Book(Path.Combine(card, "Ebook/e.rtf"), "new");
        File.Delete(Path.Combine(card, "Ebook/b.pdf"));
        // the load changes the page's controls on the page's thread (under Mono, changes from another thread broke painting)
        Thread page = Thread.CurrentThread, elsewhere = null;
        // EnabledChanged fires when the load disables and re-enables the toolbar, and any thread
        // other than the test's own is recorded.
        Ui.Get<PanelEx>(eb, "Pan_Top").EnabledChanged += (s, e) => { if (Thread.CurrentThread != page) elsewhere = Thread.CurrentThread; };
        Ui.Click(eb, "TB_Rest");
        Loaded(eb);
        Assert.Null(elsewhere);
        Assert.Equal(new[] { "a", "c", "e" }, Names(eb));
        Assert.Equal("全部 (3)", Count(eb, "TB_EbookAll"));
        // a cover that is no picture ends the load: the page says so and gives its toolbar back
        Book(Path.Combine(card, "Ebook/x.txt"), "x");
        Book(Path.Combine(card, "EbookImage/x.png"), "no picture");
        Assert.Equal("电子书加载失败", Ui.AnswerMessageBox(() => { Ui.Click(eb, "TB_Rest"); Loaded(eb); }));
        // The toolbar panel must be enabled again after the failed load, or the page would stay
        // locked.
        Assert.True(Ui.Get<PanelEx>(eb, "Pan_Top").Enabled);
    }

    /// <summary>Add through the dialog and by dropping files; each book shows up once its push completes.</summary>
    static void AddAndDrop(EBookManager eb, string card)
    {
        // The files to add are made outside the card, so only pushing can put them there.
        string dir = Phones.Temp();
        TianjiaUserControl tjuc = Ui.Get<TianjiaUserControl>(eb, "tjuc");
        Ui.Click(eb, "TB_AddEbook");
        Assert.True(tjuc.Visible);
        // The third cell of the grid row holds the full path that gets pushed.
        Ui.Get<DataGridView>(tjuc, "dgvYingyongliebiao").Rows.Add("f.txt", "", Book(Path.Combine(dir, "f.txt"), "via dialog"));
        Ui.Click(tjuc, "But_OK");
        Assert.False(tjuc.Visible);
        string[] dropped = { Book(Path.Combine(dir, "g.pdf"), "dropped"), Book(Path.Combine(dir, "h.exe"), "refused") };
        // The drop handler is called directly with a FileDrop of two files; h.exe is not a book
        // type and must be refused.
        Call(eb, "ListV_Ebook_DragDrop", List(eb), new DragEventArgs(new DataObject(DataFormats.FileDrop, dropped), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Move));
        // Pushes complete in the background, so the wait is on the names appearing rather than on
        // Loaded.
        Assert.True(Ui.Pump(() => Names(eb).Contains("f") && Names(eb).Contains("g"), 30000));
        Assert.Equal("via dialog", File.ReadAllText(Path.Combine(card, "Ebook/f.txt")));
        Assert.Equal("dropped", File.ReadAllText(Path.Combine(card, "Ebook/g.pdf")));
        Assert.False(File.Exists(Path.Combine(card, "Ebook/h.exe")));
    }

    [Fact]
    public void AddThroughTheDialogAndByDroppingShowsTheBooksOncePushed()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb3", out f, out card);
        AddAndDrop(eb, card);
        // The three loaded books plus f and g make five.
        Assert.Equal("全部 (5)", Count(eb, "TB_EbookAll"));
    }

    static void Delete(EBookManager eb)
    {
        // With nothing selected, delete only shows a message asking for a selection.
        Select(eb, "");
        Assert.Equal("请选择您要删除的电子书！", Ui.AnswerMessageBox(() => Ui.Click(eb, "TB_Delete")));
        Select(eb, "a");
        Ui.Click(eb, "TB_Delete");
        // Deleting goes through the confirmation control uim; clicking Tb_Ok starts the removal
        // and the reload.
        UnInstallMessageBox uim = Ui.Get<UnInstallMessageBox>(eb, "uim");
        Assert.True(uim.Visible);
        Ui.Click(uim, "Tb_Ok");
        Loaded(eb);
        Assert.DoesNotContain("a", Names(eb));
    }

    [Fact]
    public void DeleteRemovesTheSelectedBookAndCoverAndLaterCountsFollowTheCard()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb4", out f, out card);
        Delete(eb);
        Assert.False(File.Exists(Path.Combine(card, "Ebook/a.txt")));
        Assert.False(File.Exists(Path.Combine(card, "EbookImage/a.png")));
        Assert.Equal(new[] { "b", "c" }, Names(eb));
        // After a is deleted, b is recent and c is 30 days old: 2 in all, 1 recent.
        Assert.Equal("全部 (2) 最近添加 (1)", Count(eb, "TB_EbookAll") + " " + Count(eb, "TB_EbookLast"));
        // later adds and refreshes keep the list and the counts as the card has them
        AddAndDrop(eb, card);
        Ui.Click(eb, "TB_Rest");
        Loaded(eb);
        // f and g add to both counts, giving 4 in all and 3 recent; OrderBy is used because added
        // rows need not come in sorted order.
        Assert.Equal(new[] { "b", "c", "f", "g" }, Names(eb).OrderBy(n => n));
        Assert.Equal("全部 (4) 最近添加 (3)", Count(eb, "TB_EbookAll") + " " + Count(eb, "TB_EbookLast"));
    }

    [Fact]
    public void ExportPullsTheSelectedBooksIntoTheChosenFolder()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb5", out f, out card);
        string dest = Phones.Temp();
        FolderBrowserDialog fbd = Ui.Get<FolderBrowserDialog>(eb, "folderBrowserDialog1");
        // SelectedPath is preset so that accepting the folder dialog picks dest.
        fbd.SelectedPath = dest;
        // a and b are selected and c is not, so the export must copy only those two.
        foreach (ListViewItem i in List(eb).Items) i.Selected = i.Text != "c";
        Ui.Accept(() => Ui.Click(eb, "TB_DownLoadFile"));
        // Export runs in the background, so the test waits for both files to appear.
        Assert.True(Ui.Pump(() => File.Exists(Path.Combine(dest, "a.txt")) && File.Exists(Path.Combine(dest, "b.pdf")), 30000));
        Assert.Equal("book bb", File.ReadAllText(Path.Combine(dest, "b.pdf")));
        Assert.False(File.Exists(Path.Combine(dest, "c.epub")));
    }

    /// <summary>Renames the row as a user does: its label edited, the new name typed and Enter; returns the message
    /// shown, if any.</summary>
    static string Rename(EBookManager eb, string name, string label)
    {
        Select(eb, name);
        ListViewItem item = List(eb).Items.Cast<ListViewItem>().First(i => i.Text == name);
        LabelEditEventArgs ended = null;
        LabelEditEventHandler seen = (s, e) => ended = e;
        List(eb).AfterLabelEdit += seen;
        // BeginEdit opens the label editor; the text is then typed on screen at the lower middle
        // of the item, where its label sits.
        item.BeginEdit();
        Point at = List(eb).PointToScreen(new Point(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Bottom - 5));
        string shown = Ui.AnswerMessageBox(() => { Ui.TypeAt(at, label); Assert.True(Ui.Pump(() => ended != null)); }, () => ended.CancelEdit);
        // The handler is removed afterwards, so the next rename waits for its own edit to end.
        List(eb).AfterLabelEdit -= seen;
        return shown;
    }

    [Fact]
    public void RenameInPlaceRenamesOnThePhoneRefusesForbiddenCharactersAndWorksInTheRecentView()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb6", out f, out card);
        // A clean rename shows no message and changes both the file on the card and the row's
        // Name, which holds the full card path.
        Assert.Null(Rename(eb, "b", "bee"));
        Assert.True(File.Exists(Path.Combine(card, "Ebook/bee.pdf")));
        Assert.Contains(List(eb).Items.Cast<ListViewItem>(), i => i.Name == AdbHelper.SdCard.Path + "/Ebook/bee.pdf");
        // Each of the nine characters that Windows forbids in file names must be refused with the
        // same message, leaving a.txt in place.
        foreach (string bad in new[] { "x\\y", "x/y", "x:y", "x*y", "x?y", "x\"y", "x<y", "x>y", "x|y" })
            Assert.StartsWith("文件名不能包含下列任何字符", Rename(eb, "a", bad));
        Assert.True(File.Exists(Path.Combine(card, "Ebook/a.txt")));

        // in the recent view the renamed book still opens
        Ui.Click(eb, "TB_EbookLast");
        Loaded(eb);
        Assert.Null(Rename(eb, "a", "ay"));
        // The renamed book opens by its new name: its cached copy is ay.txt, holding the 6 bytes
        // of book a.
        DoubleClick(eb, 0, Path.Combine(SettingTools.Configration.Savepath, "Ebook", "eb6", "ay.txt"), 6);
        // its cover went with it
        Ui.Click(eb, "TB_EbookAll");
        Loaded(eb);
        ListViewItem ay = List(eb).Items.Cast<ListViewItem>().First(i => i.Text == "ay");
        // The cover was renamed along with the book, so row ay still shows red.
        Assert.Equal(Color.Red.ToArgb(), ((Bitmap)Ui.Get<ImageList>(eb, "ImageList").Images[ay.ImageIndex]).GetPixel(35, 45).ToArgb());
    }

    /// <summary>Double-clicks row i and waits for the book to be fetched into its cached copy.</summary>
    static void DoubleClick(EBookManager eb, int i, string cached, int length)
    {
        // The cached copy is deleted first, so its reappearance proves that this double-click
        // fetched it.
        File.Delete(cached);
        Rectangle r = List(eb).Items[i].Bounds;
        // A left double-click is raised at the centre of the row's bounds.
        Ui.Raise(List(eb), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
        Assert.True(Ui.Pump(() => File.Exists(cached) && new FileInfo(cached).Length == length, 30000));
    }

    [Fact]
    public void DoubleClickFetchesTheBookAndOpensIt()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb7", out f, out card);
        string cached = Path.Combine(SettingTools.Configration.Savepath, "Ebook", "eb7", "b.pdf");
        // Loading has already cached b.pdf, so the file exists before the double-click.
        Assert.True(File.Exists(cached));
        // Row 1 is b, and 7 is the length of book bb.
        DoubleClick(eb, 1, cached, 7);
    }

    [Fact]
    public void SearchAfterARefreshFiltersByNameAndSaysWhenNothingMatches()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb8", out f, out card);
        // The refresh comes first because the test checks search on a reloaded list.
        Ui.Click(eb, "TB_Rest");
        Loaded(eb);
        SearchBox sb = Ui.Get<SearchBox>(eb, "searchBox");
        Label info = Ui.Get<Label>(eb, "Lab_SerachInfo");
        // B.P matches only b.pdf, so the match ignores case and takes in the extension.
        Ui.Get<RichTextBox>(sb, "AT_Text").Text = "B.P";
        Call(eb, "searchBox_Click", sb, EventArgs.Empty);
        Assert.Equal(new[] { "b" }, Names(eb));
        Ui.Get<RichTextBox>(sb, "AT_Text").Text = "zzz";
        Call(eb, "searchBox_Click", sb, EventArgs.Empty);
        Assert.Empty(Names(eb));
        // With no match the list is empty and the info label is shown instead.
        Assert.True(info.Visible);
        Assert.Equal("没有与搜索条件匹配的文件", info.Text);
    }

    [Fact]
    public void OnACardMountedAsADiskListRefreshAddDeleteAndRenameWork()
    {
        MainForm f;
        string card;
        EBookManager eb = Open("eb9", out f, out card, true);
        // The disk case is confirmed first, so the rest of the test runs on the mounted path.
        Assert.Equal(SDCardState.ClientDisk, AdbHelper.selectedadc.clientSDCardState);
        Assert.Equal(new[] { "a", "b", "c" }, Names(eb).OrderBy(n => n));
        Assert.Equal("最近添加 (2)", Count(eb, "TB_EbookLast"));
        ImageList covers = Ui.Get<ImageList>(eb, "ImageList");
        ListViewItem a = List(eb).Items.Cast<ListViewItem>().First(i => i.Text == "a");
        Assert.Equal(Color.Red.ToArgb(), ((Bitmap)covers.Images[a.ImageIndex]).GetPixel(35, 45).ToArgb());

        // A book written straight onto the disk shows up after a refresh.
        Book(Path.Combine(card, "Ebook/e.txt"), "new");
        Ui.Click(eb, "TB_Rest");
        Loaded(eb);
        Assert.Contains("e", Names(eb));

        // The same add, delete and rename helpers run here as on the phone's card.
        AddAndDrop(eb, card);
        Delete(eb);
        Assert.False(File.Exists(Path.Combine(card, "Ebook/a.txt")));
        Assert.False(File.Exists(Path.Combine(card, "EbookImage/a.png")));
        Assert.Null(Rename(eb, "b", "bee"));
        Assert.True(File.Exists(Path.Combine(card, "Ebook/bee.pdf")));
        // Only the end of Name is checked because, on a disk, the path starts with the PC drive
        // rather than /mnt/sdcard.
        Assert.Contains(List(eb).Items.Cast<ListViewItem>(), i => i.Name.EndsWith("bee.pdf"));
        Assert.Contains("g", Names(eb));
    }
}
