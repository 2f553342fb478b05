/*
 * Drives a TaskManagerEx through the kinds of work it queues, and checks the results. It checks
 * the files that reach the phone's folders or the local disk, each row's finished and failed
 * flags, and the row's error text. Each test makes its own phone by serial through Tm, queues
 * tasks, then polls with Wait, which pumps messages until a row reaches its end state. Rows are
 * read back through the list view's item tags, in the order their tasks were queued. Mouse input
 * goes straight to the list's protected handlers. Private fields and methods are reached by
 * reflection to hold a pull mid-transfer, to run the status timer, or to read the strip's
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using GarviLin;
using TaskManager;
using Xunit;
using ProcWithWord = TaskManager.ProcWithWord;

// The task list (TaskManagerEx) as MainForm uses it, against the adb / phone-helper, ffmpeg and HTTP stand-ins.
[Collection("Phones")]
public class TaskManagerTests : PhoneTest
{
    /// <summary>
    /// Every TaskCompleteEvent from any manager built by Tm lands here. The list is static, so it
    /// keeps entries from earlier tests, and assertions look only for their own row by reference.
    /// The handler that adds and the test that reads both take its lock.
    /// </summary>
    static List<OperateInfo> completed = new List<OperateInfo>();

    // A connected phone and a TaskManagerEx set up as MainForm does (images, save path, TaskCompleteEvent).
    static TaskManagerEx Tm(string serial)
    {
        Phones.Make(serial);
        Phones.Connect(serial);
        // Savepath points at a fresh temporary folder for each manager, and its Download folder is
        // created before SetSavePath is given that path.
        SettingTools.Configration.Savepath = Phones.Temp();
        System.IO.Directory.CreateDirectory(Path.Combine(SettingTools.Configration.Savepath, "Download"));
        TaskManagerEx tm = new TaskManagerEx();
        tm.TMProgressImage = StaticImageTools.TaskmanagerProgress;
        tm.TMBackGroundImage = StaticImageTools.TaskmanagerTaskBk;
        tm.TMButtonImage_Normal = StaticImageTools.TaskmanagerTMButtonImage_Normal;
        tm.SetSavePath(SettingTools.Configration.Savepath + @"\Download");
        // The handler only records the OperateInfo; tests check completion through this list and
        // through the row's own flags.
        tm.TaskCompleteEvent += new TaskManagerEx.TaskCompleteHandle(oi => { lock (completed) completed.Add(oi); });
        return tm;
    }

    /// <summary>
    /// Each list item carries its task's OperateInfo as Tag. Indexes follow the order tasks were
    /// queued, and drop by one when an earlier row is removed.
    /// </summary>
    static OperateInfo Row(TaskManagerEx tm, int i) { return (OperateInfo)tm.TP.listViewEx.Items[i].Tag; }

    static void Wait(Func<bool> done)
    {
        // Polls done every 20 ms and pumps the message queue with DoEvents between checks, so work
        // posted to this thread can run. After 60 s the assertion fails the test instead of
        // letting it hang.
        Stopwatch sw = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(sw.ElapsedMilliseconds < 60000, "task did not end");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    static string Local(string name, string text)
    {
        // Writes the text into a file in a fresh temporary folder and returns its path. The result
        // is the local source of pushes, or an existing local target.
        string f = Path.Combine(Phones.Temp(), name);
        File.WriteAllText(f, text);
        return f;
    }

    [Fact]
    public void InstallCompletesAndInstallFailedShowsItsError()
    {
        // The first package installs, and its copy appears under the phone's apps folder, named by
        // package. The second is built with minSdk 20 and fails with the version error text in et
        // while isFinished stays false, so failed and finished are separate flags.
        TaskManagerEx tm = Tm("tmi");
        string dir = Phones.Temp();
        tm.FileInstall(Phones.Apk(Path.Combine(dir, "a.apk"), "com.tm.a"));
        Wait(() => Row(tm, 0).isFinished);
        Assert.True(File.Exists(Path.Combine(Phones.Root, "tmi", "apps", "com.tm.a.apk")));

        tm.FileInstall(Phones.Apk(Path.Combine(dir, "b.apk"), "com.tm.b", minSdk: 20));
        Wait(() => Row(tm, 1).isFailed);
        Assert.Equal("手机版本过低", Row(tm, 1).et.ToString());
        Assert.False(Row(tm, 1).isFinished);
    }

    [Fact]
    public void InstallOfAMissingPackageOrWithoutAnAnswerFails()
    {
        TaskManagerEx tm = Tm("tmn");
        string dir = Phones.Temp();
        // A package gone by the time it is installed, under a name that is copied first (not ASCII).
        tm.FileInstall(Path.Combine(dir, "游戏.apk"));
        Wait(() => Row(tm, 0).isFailed);
        // No file was ever written at the first path, so that install fails. This next install
        // still finishing shows that a failed row does not block later tasks.
        tm.FileInstall(Phones.Apk(Path.Combine(dir, "a.apk"), "com.tm.n"));
        Wait(() => Row(tm, 1).isFinished);
        // adb answers neither result: "error: device not found".
        Phones.Set("tmn", "state", "offline");
        tm.FileInstall(Phones.Apk(Path.Combine(dir, "b.apk"), "com.tm.n2"));
        Wait(() => Row(tm, 2).isFailed);
    }

    [Fact]
    public void PushLandsOnTheCardAndRaisesTaskComplete()
    {
        TaskManagerEx tm = Tm("tmp");
        // The pushed text is read back from the card folder. The completion event carries the same
        // OperateInfo as row 0, with clientPath still the phone path, and no unfinished tasks
        // remain afterwards.
        tm.FilePush(Local("a.mp3", "song"), "/mnt/sdcard/Music/a.mp3", FileType.Audio);
        Wait(() => Row(tm, 0).isFinished);
        Assert.Equal("song", File.ReadAllText(Phones.Card("tmp", "Music/a.mp3")));
        lock (completed) Assert.Contains(completed, oi => oi == Row(tm, 0) && oi.clientPath == "/mnt/sdcard/Music/a.mp3");
        Assert.Equal(0, tm.GetUnfinishedTaskCount());
        // A file another program has open for reading is pushed too.
        string open = Local("b.mp3", "played");
        // The local file stays open for reading, with read sharing, until the push ends. Wait also
        // accepts failure, so a failed push reaches the content check below instead of timing out.
        using (new FileStream(open, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            tm.FilePush(open, "/mnt/sdcard/Music/b.mp3", FileType.Audio);
            Wait(() => Row(tm, 1).isFinished || Row(tm, 1).isFailed);
        }
        Assert.Equal("played", File.ReadAllText(Phones.Card("tmp", "Music/b.mp3")));
    }

    [Fact]
    public void PullAndOpenFetchThePhonesFile()
    {
        TaskManagerEx tm = Tm("tmo");
        // The phone's file is written straight into its card folder. The open target's folder does
        // not exist beforehand, and the test expects the file to be there afterwards.
        System.IO.Directory.CreateDirectory(Phones.Card("tmo", "Docs"));
        File.WriteAllText(Phones.Card("tmo", "Docs/n.txt"), "note");
        string dir = Phones.Temp();
        tm.FilePull(Path.Combine(dir, "n.txt"), "/mnt/sdcard/Docs/n.txt", FileType.File);
        tm.FileOpen(Path.Combine(dir, "open", "n.txt"), "/mnt/sdcard/Docs/n.txt", FileType.File);
        Wait(() => Row(tm, 0).isFinished && Row(tm, 1).isFinished);
        Assert.Equal("note", File.ReadAllText(Path.Combine(dir, "n.txt")));
        Assert.Equal("note", File.ReadAllText(Path.Combine(dir, "open", "n.txt")));
    }

    [Fact]
    public void CancelledPullKeepsTheLocalFileAndAPhoneGoneMidPullFailsIt()
    {
        TaskManagerEx tm = Tm("tmx");
        // 40,000,000 zero bytes give the pull a transfer to be held in, while the local file
        // already holds old text.
        File.WriteAllBytes(Phones.Card("tmx", "big.bin"), new byte[40000000]);
        string local = Local("big.bin", "old");
        ManualResetEvent gate = HeldPull(tm, local);
        // The row is removed while its worker is parked in HeldPull's handler, and the worker is
        // then released. The pull's .tmp file next to the local path must disappear and the old
        // contents must remain, so the removed pull leaves the local file as it was.
        tm.TP.listViewEx.RemoveItem(0);
        gate.Set();
        Wait(() => !File.Exists(local + ".tmp"));
        Assert.Equal("old", File.ReadAllText(local));

        // With the first row gone, this pull is row 0.
        gate = HeldPull(tm, Path.Combine(Phones.Temp(), "big.bin"));
        // The phone is unplugged: its helper ends with the file half sent.
        System.IO.Directory.Delete(Path.Combine(Phones.Root, "tmx"), true);
        // Ui.Started is polled until it lists nothing for this serial and the helper port. The
        // phone's side is then gone before the held transfer resumes, so the transfer must fail.
        Wait(() => !Ui.Started("\0tmx\0" + AdbHelper.PORT).Any());
        gate.Set();
        Wait(() => Row(tm, 0).isFailed);
    }

    // A pull of /mnt/sdcard/big.bin whose thread waits in its first progress report until the returned gate is set.
    static ManualResetEvent HeldPull(TaskManagerEx tm, string local)
    {
        // Takes three permits from TaskPanel's private static pull semaphore, so the queued pull
        // cannot start before the progress handler is attached. The same three permits are
        // released once it is attached.
        Semaphore pull = (Semaphore)typeof(TaskPanel).GetField("spPull", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        for (int i = 0; i < 3; i++) pull.WaitOne();
        tm.FilePull(local, "/mnt/sdcard/big.bin", FileType.File);
        ManualResetEvent gate = new ManualResetEvent(false), held = new ManualResetEvent(false);
        ProcWithWord pw = Row(tm, tm.TP.listViewEx.Items.Count - 1).pWord;
        Thread test = Thread.CurrentThread;
        // Only a thread other than the test's is held, so a report raised on the test thread
        // passes through. held tells the test that the worker is parked. The worker then stays
        // blocked until the caller sets the returned gate, which every caller must do.
        pw.TaskProgress += (s, e) => { if (Thread.CurrentThread != test) { held.Set(); gate.WaitOne(); } };
        pull.Release(3);
        // Fails after 60 s if the worker never reports progress.
        Assert.True(held.WaitOne(60000));
        return gate;
    }

    [Fact]
    public void PushdiscAndPulldiscCopyToAndFromTheMountedCard()
    {
        TaskManagerEx tm = Tm("tmd");
        // The card is an ordinary local folder without a Music folder, so the push is expected to
        // create it. The pull then copies the same file back to another folder.
        string card = Phones.Temp(), back = Path.Combine(Phones.Temp(), "b.mp3");
        tm.FilePushdisc(Local("a.mp3", "disc"), card + @"\Music\a.mp3", FileType.Audio);
        Wait(() => Row(tm, 0).isFinished);
        Assert.Equal("disc", File.ReadAllText(Path.Combine(card, "Music", "a.mp3")));
        tm.FilePulldisc(back, card + @"\Music\a.mp3", FileType.Audio);
        Wait(() => Row(tm, 1).isFinished);
        Assert.Equal("disc", File.ReadAllText(back));
    }

    [Fact]
    public void DiscCopiesThatFailMarkTheRowFailed()
    {
        TaskManagerEx tm = Tm("tmq");
        string card = Phones.Temp();
        File.WriteAllText(Path.Combine(card, "Music"), "");   // a file where the folder would go
        tm.FilePushdisc(Local("a.mp3", "disc"), Path.Combine(card, "Music", "a.mp3"), FileType.Audio);
        Wait(() => Row(tm, 0).isFailed);
        File.WriteAllText(Path.Combine(card, "b.mp3"), "b");
        // The pull's target folder "gone" does not exist, and this pull is expected to fail.
        tm.FilePulldisc(Path.Combine(Phones.Temp(), "gone", "b.mp3"), Path.Combine(card, "b.mp3"), FileType.Audio);
        Wait(() => Row(tm, 1).isFailed);
    }

    [Fact]
    public void PushEbookUnpacksBookAndCover()
    {
        TaskManagerEx tm = Tm("tme");
        // The zip holds a text book and a PNG cover of the same base name. After the push, the
        // book lies unpacked in Ebook, the row's clientPath names the text file instead of the
        // zip, and pic names the cover under EbookImage.
        string book = Local("book.txt", "chapter"), cover = Path.Combine(Path.GetDirectoryName(book), "book.png");
        File.WriteAllBytes(cover, new byte[] { 1, 2, 3 });
        string zip = Path.Combine(Phones.Temp(), "book.zip");
        ZipClass.ZipFile(zip, 9, 0x19000, new string[] { book, cover });
        tm.FilePushEbook(zip, "/mnt/sdcard/Ebook/book.zip", FileType.EBook);
        Wait(() => Row(tm, 0).isFinished);
        Assert.Equal("chapter", File.ReadAllText(Phones.Card("tme", "Ebook/book.txt")));
        Assert.Equal("/mnt/sdcard/Ebook/book.txt", Row(tm, 0).clientPath);
        Assert.Equal("/mnt/sdcard/EbookImage/book.png", Row(tm, 0).pic);
    }

    [Fact]
    public void RetriedEbookPushUnpacksTheBook()
    {
        TaskManagerEx tm = Tm("tmb");
        string zip = Path.Combine(Phones.Temp(), "novel.zip");
        ZipClass.ZipFile(zip, 9, 0x19000, new string[] { Local("novel.txt", "chapter") });
        System.IO.Directory.CreateDirectory(Phones.Card("tmb", "Ebook"));
        File.WriteAllText(Phones.Card("tmb", "Ebook/novel.zip"), "");   // the phone answers 文件已存在
        tm.FilePushEbook(zip, "/mnt/sdcard/Ebook/novel.zip", FileType.EBook);
        // The first attempt fails because the zip's phone path is taken. Deleting that file lets
        // the retry succeed.
        Wait(() => Row(tm, 0).isFailed);
        File.Delete(Phones.Card("tmb", "Ebook/novel.zip"));
        // The panel must be shown so that item and subitem bounds are laid out for the click. The
        // point is 35 px left of column 1's right edge and 15 px above column 2's bottom, and
        // every retry test clicks there on a failed row.
        tm.TP.Show();
        ListViewItem item = tm.TP.listViewEx.Items[0];
        // The retry runs the whole ebook push again, unpacking included, as the novel.txt check
        // shows.
        Click(tm.TP.listViewEx, item.SubItems[1].Bounds.Right - 35, item.SubItems[2].Bounds.Bottom - 15);
        Wait(() => Row(tm, 0).isFinished);
        Assert.Equal("chapter", File.ReadAllText(Phones.Card("tmb", "Ebook/novel.txt")));
    }

    [Fact]
    public void RetriedEbookAddedByThePagePushesTheBookAsSent()
    {
        TaskManagerEx tm = Tm("tmg");
        string book = Path.Combine(Phones.Temp(), "story.txt");
        // Under this page type the book is a loose text file, and nothing exists at its path when
        // the push starts.
        tm.FilePush(book, "/mnt/sdcard/Ebook/story.txt", FileType.PD_电子书模块);   // gone before its push
        Wait(() => Row(tm, 0).isFailed);
        File.WriteAllText(book, "once upon");
        tm.TP.Show();
        ListViewItem item = tm.TP.listViewEx.Items[0];
        // On retry the text file is pushed as it is, and clientPath keeps its phone path.
        Click(tm.TP.listViewEx, item.SubItems[1].Bounds.Right - 35, item.SubItems[2].Bounds.Bottom - 15);
        Wait(() => Row(tm, 0).isFinished);
        Assert.Equal("once upon", File.ReadAllText(Phones.Card("tmg", "Ebook/story.txt")));
        Assert.Equal("/mnt/sdcard/Ebook/story.txt", Row(tm, 0).clientPath);
    }

    [Fact]
    public void ConverterConvertsThenPushes()
    {
        TaskManagerEx tm = Tm("tmc");
        string src = Path.Combine(Phones.Temp(), "clip.avi");
        // ffmpeg writes a one-second 64x48 test pattern at 10 frames per second, and the test
        // waits for it to exit before converting to 32x24.
        Process.Start(new ProcessStartInfo("/usr/bin/ffmpeg", "-v quiet -f lavfi -i testsrc=duration=1:size=64x48:rate=10 -y \"" + src + "\"") { UseShellExecute = false }).WaitForExit();
        tm.FileConverter(src, "/mnt/sdcard/Video/clip.mp4", 32, 24);
        // Either end state stops the wait; if the row failed, the assertion message then shows et.
        Wait(() => Row(tm, 0).isFinished || Row(tm, 0).isFailed);
        Assert.True(Row(tm, 0).isFinished, Row(tm, 0).et.ToString());
        Assert.True(new FileInfo(Phones.Card("tmc", "Video/clip.mp4")).Length > 0);
    }

    [Fact]
    public void ConversionThatFfmpegFailsPushesNothing()
    {
        TaskManagerEx tm = Tm("tmf");
        // A clip.mp4 with other contents already sits in Download. After ffmpeg fails on the text
        // input, nothing may reach the phone's Video folder.
        File.WriteAllText(Path.Combine(SettingTools.Configration.Savepath, "Download", "clip.mp4"), "an earlier clip");
        tm.FileConverter(Local("clip.avi", "not a video"), "/mnt/sdcard/Video/clip.mp4", 32, 24);
        Wait(() => Row(tm, 0).isFinished || Row(tm, 0).isFailed);
        Assert.Equal("转换操作失败", Row(tm, 0).et.ToString());
        Assert.False(File.Exists(Phones.Card("tmf", "Video/clip.mp4")));
    }

    [Fact]
    public void BarWithSumZeroPaintsItsPercentage()
    {
        // There is no assertion: the test passes as long as OnPaint, raised through Ui.Raise on an
        // off-screen bitmap, does not throw when Sum is zero.
        ProcWithWord pw = new ProcWithWord();
        pw.Sum = 0;
        using (Bitmap b = new Bitmap(pw.Width, pw.Height))
        using (Graphics g = Graphics.FromImage(b))
            Ui.Raise(pw, "OnPaint", new PaintEventArgs(g, pw.ClientRectangle));
    }

    [Fact]
    public void DownloadThenInstallOrPushByClass()
    {
        TaskManagerEx tm = Tm("tmw");
        string apk = Phones.Apk(Path.Combine(Phones.Temp(), "w.apk"), "com.tm.web");
        // Class decides what follows each download: the Install row installs the package, and the
        // Audio row pushes the bytes to its clientPath.
        string save = SettingTools.Configration.Savepath + @"\Download\";
        tm.FileDownload(Info(Serve(File.ReadAllBytes(apk)), save + "Web-1.apk", FileType.Install, ""));
        tm.FileDownload(Info(Serve(new byte[] { 7, 8, 9 }), save + "Tune-2.mp3", FileType.Audio, "/mnt/sdcard/Music/Tune.mp3"));
        // A row is finished for a moment when its download ends, before the install or push starts.
        Wait(() => Row(tm, 0).isFinished && Row(tm, 0).type == OperateType.install && Row(tm, 1).isFinished && Row(tm, 1).type == OperateType.filePush);
        Assert.True(File.Exists(Path.Combine(Phones.Root, "tmw", "apps", "com.tm.web.apk")));
        Assert.Equal(new byte[] { 7, 8, 9 }, File.ReadAllBytes(Phones.Card("tmw", "Music/Tune.mp3")));

        // The server ends the response after 10 of the 100 bytes it announced.
        System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint. The
        // thread reads the request once, answers, and closes the connection, so the download gets
        // fewer bytes than Content-Length and its row must fail.
        l.Start();
        new Thread(() =>
        {
            using (System.Net.Sockets.TcpClient c = l.AcceptTcpClient())
            {
                c.GetStream().Read(new byte[4096], 0, 4096);
                byte[] r = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 100\r\n\r\n0123456789");
                c.GetStream().Write(r, 0, r.Length);
            }
            l.Stop();
        }) { IsBackground = true }.Start();
        tm.FileDownload(Info("http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/f", save + "Cut-3.mp3", FileType.Audio, "/mnt/sdcard/Music/Cut.mp3"));
        Wait(() => Row(tm, 2).isFailed);
    }

    // As MainForm.DownloadFile fills it.
    static OperateInfo Info(string url, string localPath, FileType cls, string clientPath)
    {
        // ft is Ordinary while Class carries the real type. name is the file name without its
        // extension, for example Web-1 for Web-1.apk.
        OperateInfo info = new OperateInfo();
        info.GoOnWorking = true;
        info.localPath = localPath;
        info.type = OperateType.download;
        info.clientPath = clientPath;
        info.ft = FileType.Ordinary;
        info.name = Path.GetFileNameWithoutExtension(localPath);
        info.url = url;
        info.Class = cls;
        return info;
    }

    static string Serve(byte[] data)
    {
        // Answers every request under the prefix with the same bytes and an exact Content-Length.
        // The thread never stops; as a background thread it ends with the test process.
        int port = Phones.FreePort();
        HttpListener l = new HttpListener();
        l.Prefixes.Add("http://127.0.0.1:" + port + "/");
        l.Start();
        Thread t = new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext c = l.GetContext();
                c.Response.ContentLength64 = data.Length;
                c.Response.OutputStream.Write(data, 0, data.Length);
                c.Response.Close();
            }
        });
        t.IsBackground = true;
        t.Start();
        return "http://127.0.0.1:" + port + "/f";
    }

    [Fact]
    public void RetryThenRemoveRowClearsTheDisplay()
    {
        TaskManagerEx tm = Tm("tmr");
        string local = Path.Combine(Phones.Temp(), "r.txt");
        // Nothing is on the card yet, so the pull fails, and a failed row still counts as
        // unfinished.
        tm.FilePull(local, "/mnt/sdcard/r.txt", FileType.File);
        Wait(() => Row(tm, 0).isFailed);
        Assert.Equal(1, tm.GetUnfinishedTaskCount());

        // Once the file exists, the retry click pulls it, and the finished row no longer counts as
        // unfinished.
        File.WriteAllText(Phones.Card("tmr", "r.txt"), "again");
        tm.TP.Show();
        ListViewItem item = tm.TP.listViewEx.Items[0];
        Click(tm.TP.listViewEx, item.SubItems[1].Bounds.Right - 35, item.SubItems[2].Bounds.Bottom - 15);
        Wait(() => Row(tm, 0).isFinished);
        Assert.Equal("again", File.ReadAllText(local));
        Assert.Equal(0, tm.GetUnfinishedTaskCount());

        // The centre of column 2 in the same row hits its remove button. The bounds come from the
        // item captured before the retry, since the list is empty afterwards.
        System.Drawing.Rectangle b = item.SubItems[2].Bounds;
        Click(tm.TP.listViewEx, b.Left + b.Width / 2, b.Top + b.Height / 2);
        Assert.Empty(tm.TP.listViewEx.Items);
        tm.TP.Hide();
        // The last row gone, the bar is reset (it showed the row's 100 %).
        Assert.Equal(0, typeof(TaskManagerEx).GetField("TMProgress", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tm));
    }

    [Fact]
    public void RemovePressReleasedOutsideTheListRemovesNothingLater()
    {
        TaskManagerEx tm = Tm("tmu");
        tm.FilePush(Local("a.txt", "a"), "/mnt/sdcard/a.txt", FileType.File);
        tm.FilePush(Local("b.txt", "b"), "/mnt/sdcard/b.txt", FileType.File);
        Wait(() => Row(tm, 0).isFinished && Row(tm, 1).isFinished);
        tm.TP.Show();
        ListViewEx lv = tm.TP.listViewEx;
        System.Drawing.Rectangle b = lv.Items[0].SubItems[2].Bounds;
        // Pressed on row 0's remove button, released outside the list (no release reaches it).
        Ui.Raise(lv, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, b.Left + b.Width / 2, b.Top + b.Height / 2, 0));
        // A full click elsewhere on row 1 must not complete the earlier press on row 0, so both
        // rows stay.
        Click(lv, lv.Items[1].SubItems[1].Bounds.X + 5, lv.Items[1].Bounds.Y + 5);
        Assert.Equal(2, lv.Items.Count);
        // Row 0 removed: the strip follows row 1, once.
        ProcWithWord last = Row(tm, 1).pWord;
        lv.RemoveItem(0);
        // The private StatusTimerTick is invoked directly by reflection, with a null sender and
        // empty args, so exactly one tick runs.
        typeof(TaskManagerEx).GetMethod("StatusTimerTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tm, new object[] { null, EventArgs.Empty });
        Assert.Equal(1, last.TaskProgressSum());
    }

    // A left click as Mono's ListView passes it on from its item area: OnMouseDown, then OnMouseUp.
    static void Click(ListViewEx lv, int x, int y)
    {
        // The same arguments go to both handlers, so press and release fall on one point.
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        Ui.Raise(lv, "OnMouseDown", e);
        Ui.Raise(lv, "OnMouseUp", e);
    }

    // Whether the window shows a pixel darker than brightness in r (its client coordinates).
    static bool Dark(Control c, Rectangle r, float brightness)
    {
        // Captures the window's image through MyOpaqueLayer.GetWindow and tests the pixels of r,
        // where brightness runs from 0 for black to 1 for white. A single pixel below the limit is
        // enough.
        Bitmap shown = MyOpaqueLayer.GetWindow(c.Handle);
        return Enumerable.Range(r.Left, r.Width).Any(x => Enumerable.Range(r.Top, r.Height).Any(y => shown.GetPixel(x, y).GetBrightness() < brightness));
    }

    [Fact]
    public void RowsAreAsHighAsAskedAndShowNameAndProgressInPlace()
    {
        TaskManagerEx tm = Tm("tml");
        tm.FilePush(Local("a.txt", "a"), "/mnt/sdcard/a.txt", FileType.File);
        tm.FilePush(Local("b.txt", "b"), "/mnt/sdcard/b.txt", FileType.File);
        Wait(() => Row(tm, 0).isFinished && Row(tm, 1).isFinished);
        ListViewEx lv = tm.TP.listViewEx;
        tm.TP.Show();
        // The panel is moved to the screen origin and refreshed so its rows are drawn. Ui.Pump
        // then polls until each row's bounds contain its progress bar's bounds, and row 1 must be
        // 64 px high.
        tm.TP.Location = Point.Empty;
        lv.Refresh();
        // Drawing the rows puts each row's progress bar in its row.
        Assert.True(Ui.Pump(() => lv.Items.Cast<ListViewItem>().All(i => i.Bounds.Contains(((OperateInfo)i.Tag).pWord.Bounds))));
        Assert.Equal(64, lv.Items[1].Bounds.Height);
        // The file names are seen (black text above the bar).
        foreach (ListViewItem i in lv.Items)
            Assert.True(Dark(lv, new Rectangle(i.SubItems[1].Bounds.X + 5, i.Bounds.Y + 5, 100, lv.Font.Height), 0.3f), i.Index + "");
    }

    [Fact]
    public void StripShowsItsTextWhereMainFormPutsIt()
    {
        // As on MainForm: transparent, on its skin image, away from the form's corner.
        TaskManagerEx tm = new TaskManagerEx();
        tm.BackColor = Color.Transparent;
        tm.TMBackGroundImage = StaticImageTools.TaskmanagerTaskBk;
        tm.Bounds = new Rectangle(150, 100, 191, 31);
        // The strip sits inside a plain Form at a fixed position so that its window can be
        // captured.
        Form f = new Form();
        f.StartPosition = FormStartPosition.Manual;
        f.Location = Point.Empty;
        f.ClientSize = new Size(400, 200);
        f.Controls.Add(tm);
        f.Show();
        // Once the skin is seen, "任务管理" is seen on it: grey on the lighter skin, in the progress area.
        Assert.True(Ui.Pump(() => MyOpaqueLayer.GetWindow(tm.Handle).GetPixel(1, 1).GetBrightness() > 0.8f));
        // Any pixel darker than 0.6 inside the 133 by 23 area at 34,4 counts as the text.
        Assert.True(Dark(tm, new Rectangle(34, 4, 133, 23), 0.6f));
    }

    [Fact]
    public void StripOfTheMainWindowFollowsALargePush()
    {
        // The transfer's thread reports its progress while the window paints: the strip shows it moving.
        Phones.Make("tmbig");
        // WebDownloadTests.Open gives the MainForm for this phone, and taskManagerEx1 is its
        // strip.
        BraneTor.MainForm f = WebDownloadTests.Open("tmbig");
        string big = Path.Combine(Phones.Temp(), "big.txt");
        File.WriteAllBytes(big, new byte[40000000]);
        f.taskManagerEx1.FilePush(big, "/mnt/sdcard/big.txt", FileType.File);
        HashSet<int> seen = new HashSet<int>();
        OperateInfo row = Row(f.taskManagerEx1, 0);
        // the strip's value as each report arrives (the window's thread, busy with the queued repaints, may look only at the end)
        row.pWord.TaskProgress += (s, e) => seen.Add(Ui.Get<int>(f.taskManagerEx1, "TMProgress"));
        Assert.True(Ui.Pump(() => row.isFinished, 60000));
        // At least one report must have seen the strip strictly between 0 and 100. The failure
        // message lists every value seen.
        Assert.True(seen.Any(p => p > 0 && p < 100), string.Join(",", seen));
        // All 40,000,000 bytes must reach the card.
        Assert.Equal(40000000, new FileInfo(Phones.Card("tmbig", "big.txt")).Length);
    }
}
