/*
 * Tests that drive the GarviLin forms and controls as a user would, through reflection on their
 * private fields, by raising their protected On* handlers, and with real X input. The static Ui
 * helpers find controls by field name, pump the message loop until a condition holds, and answer
 * modal dialogs from WinForms timers that tick inside those dialogs' own loops. Settings tests run
 * inside KeepSettings, which puts back the settings file and the static Configration reference
 * afterwards. Control tests host one control in a bare form. Phone tests first set up phones
 * through the Phones helpers, then read from or change them through the controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AdbTools;
using GarviLin;
using Xunit;

/// <summary>Helpers for driving the GarviLin controls as a user would (under Xvfb).</summary>
static class Ui
{
    /// <summary>Ids of the running processes whose command line names exe.</summary>
    public static IEnumerable<int> Started(string exe)
    {
        // Each numeric folder under /proc is a process id, and its cmdline file holds that
        // process's arguments separated by NUL bytes, so Contains matches exe anywhere in them.
        // Entries such as "self" fail TryParse and are skipped. A process that ends between the
        // listing and the read throws, and the catch skips it.
        foreach (string d in System.IO.Directory.GetDirectories("/proc"))
        {
            int pid;
            string cmd;
            if (!int.TryParse(Path.GetFileName(d), out pid)) continue;
            try { cmd = File.ReadAllText(Path.Combine(d, "cmdline")); } catch { continue; }
            if (cmd.Contains(exe)) yield return pid;
        }
    }

    /// <summary>
    /// Reaches public, protected and private instance members for Get, Raise and Threads. Private
    /// fields declared on a base class are not found through the derived type with these flags.
    /// </summary>
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// The "__Internal" library name makes Mono resolve the function inside the running process
    /// rather than from a separate library file.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern int mono_runtime_set_main_args(int argc, IntPtr[] argv);

    /// <summary>
    /// Under dotnet test, Application.StartupPath (Mono: the folder of the command line's first
    /// argument) is the SDK's testhost folder; the controls load bin/images/ from beside the program.
    /// Runs when Tests.dll loads, before any control's images are loaded.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void StartInBin()
    {
        // Passes a single argument, the full path of Tests.dll in the test output folder, so the
        // folder of that path becomes Application.StartupPath.
        mono_runtime_set_main_args(1, new[] { System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll")) });
        // The settings file (under the user's application data) stays in this run's folder.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Phones.Root, ".config"));
    }

    /// <summary>
    /// Reads a field by name from the object's runtime type. An unknown name makes GetField return
    /// null, and GetValue then throws. A field of another type throws InvalidCastException at the
    /// cast.
    /// </summary>
    public static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, Any).GetValue(o);
    }

    /// <summary>Raises the control's protected OnX(EventArgs) as the mouse would, e.g. OnClick.</summary>
    public static void Raise(Control c, string on, EventArgs e = null)
    {
        // Takes the first method with that name and exactly one parameter, and First throws if
        // there is none. A null e becomes EventArgs.Empty, which only suits handlers that take a
        // plain EventArgs, so callers pass KeyEventArgs, MouseEventArgs and the like themselves.
        MethodInfo m = c.GetType().GetMethods(Any).First(x => x.Name == on && x.GetParameters().Length == 1);
        m.Invoke(c, new object[] { e ?? EventArgs.Empty });
    }

    /// <summary>
    /// Goes straight to the OnClick handler, without the hit testing that a real mouse click passes
    /// through.
    /// </summary>
    public static void Click(object o, string field) { Raise(Get<Control>(o, field), "OnClick"); }

    /// <summary>Pumps this thread's messages until cond holds (or the timeout passes).</summary>
    public static bool Pump(Func<bool> cond, int ms = 10000)
    {
        // cond is checked before the first pump, so a condition that already holds returns true
        // without calling DoEvents. Each round handles queued messages, then sleeps 20 ms, so the
        // default 10000 ms allows about 500 rounds. Callers use Pump(() => false, n) as a plain
        // wait of n ms that keeps the window responsive.
        Stopwatch sw = Stopwatch.StartNew();
        while (!cond())
        {
            if (sw.ElapsedMilliseconds > ms) return false;
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }

    /// <summary>Disposes f once the threads its controls keep (their fields of type Thread) have ended; they report
    /// back through Invoke, so this thread pumps meanwhile.</summary>
    public static void Close(Form f)
    {
        // ToList takes the threads before any waiting starts, and each thread gets up to 60 s.
        // Blocking on Join instead would stall any thread that is waiting in Invoke for this
        // thread.
        foreach (Thread t in Threads(f).ToList()) Assert.True(Pump(() => !t.IsAlive, 60000), f.Name + ": a thread is still running");
        f.Dispose();
    }

    /// <summary>Closes every open form, then handles the messages left queued (such as the quit message that
    /// Application.Exit posts, which would end the next modal dialog at once).</summary>
    public static void CloseAll()
    {
        // Transfers are ended first so that none is still reporting into a form when it is
        // disposed. ToList is needed because disposing a form removes it from OpenForms while the
        // loop runs.
        EndTransfers();
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) Close(f);
        Application.DoEvents();
    }

    /// <summary>Waits until every task row has finished or failed and no transfer holds TaskPanel's semaphores or its
    /// install mutex, so that a test leaves no transfer running into the next one (or into its closed window).</summary>
    static void EndTransfers()
    {
        // all starts as null so that the lambda can call itself. It yields a control followed by
        // all of its descendants, depth first.
        Func<Control, IEnumerable<Control>> all = null;
        all = c => new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(all));
        // A TaskManagerEx whose TP is null counts as idle. Each row's Tag is cast to OperateInfo,
        // so a row with any other Tag throws instead of being skipped.
        Assert.True(Pump(() => Application.OpenForms.Cast<Form>().SelectMany(all).OfType<TaskManager.TaskManagerEx>()
            .All(t => t.TP == null || t.TP.listViewEx.Items.Cast<ListViewItem>().All(i => ((TaskManager.OperateInfo)i.Tag).isFinished || ((TaskManager.OperateInfo)i.Tag).isFailed)), 60000), "a task is still running");
        // Each pair is the name of a static semaphore and its number of slots, and a semaphore
        // counts as free when all of its slots can be taken. spDownLoad and spPull have 3 slots,
        // spPush and spConverter 1.
        foreach (var sp in new[] { Tuple.Create("spDownLoad", 3), Tuple.Create("spPush", 1), Tuple.Create("spPull", 3), Tuple.Create("spConverter", 1) })
        {
            Semaphore s = (Semaphore)typeof(TaskManager.TaskPanel).GetField(sp.Item1, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(Pump(() =>
            {
                // Takes slots without waiting until the count is reached or none is left, then
                // gives back every slot it took, so the check leaves the semaphore as it found it.
                // For example, with a download holding 1 of 3 slots, taken stops at 2, both are
                // released, and Pump tries again.
                int taken = 0;
                while (taken < sp.Item2 && s.WaitOne(0)) taken++;
                if (taken > 0) s.Release(taken);
                return taken == sp.Item2;
            }, 60000), "a transfer holds " + sp.Item1);
        }
        // Unlike a semaphore, the mutex is owned by a thread, so it is taken and released on this
        // same thread.
        Mutex install = (Mutex)typeof(TaskManager.TaskPanel).GetField("spInstall", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.True(Pump(() =>
        {
            // AbandonedMutexException means the mutex was acquired after its owner thread ended
            // without releasing it. This thread then owns it, so execution falls through to the
            // release.
            try { if (!install.WaitOne(0)) return false; }
            catch (AbandonedMutexException) { }
            install.ReleaseMutex();
            return true;
        }, 60000), "an install is still running");
    }

    /// <summary>
    /// Gathers the non-null fields of type Thread from this control and, recursively, from its
    /// child controls, so Close can wait on threads that nested controls started.
    /// </summary>
    static IEnumerable<Thread> Threads(Control c)
    {
        return c.GetType().GetFields(Any).Where(x => x.FieldType == typeof(Thread)).Select(x => (Thread)x.GetValue(c)).Where(t => t != null)
            .Concat(c.Controls.Cast<Control>().SelectMany(Threads));
    }

    /// <summary>
    /// The form is placed at the screen origin and shown without a modal loop. The 300 ms pump lets
    /// handles be created and the first layout and paint happen before the test touches the
    /// control. The caller closes the returned form.
    /// </summary>
    public static Form Host(Control c, Size size)
    {
        Form f = new Form();
        f.StartPosition = FormStartPosition.Manual;
        f.Location = new Point(0, 0);
        f.ClientSize = size;
        c.Dock = DockStyle.Fill;
        f.Controls.Add(c);
        f.Show();
        Pump(() => false, 300);
        return f;
    }

    /// <summary>Runs action on f once it is up (for a form about to be shown modally).</summary>
    public static void WhenShown(Form f, Action action)
    {
        // A WinForms timer ticks on this thread, including inside the modal loop that ShowDialog
        // runs, so action executes while the dialog is open. The timer stops before calling
        // action, so action runs at most once.
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        t.Tick += (s, e) =>
        {
            if (!f.Visible) return;
            t.Stop();
            action();
        };
        t.Start();
    }

    /// <summary>Runs action, accepting (default button) each folder dialog and message box it brings up.</summary>
    public static void Accept(Action action)
    {
        // The timer keeps running for as long as action runs, so several dialogs opened one after
        // another are each accepted. The dialog is matched by its type's name, and its
        // AcceptButton is cast and clicked, which throws if that dialog has no accept button.
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        t.Tick += (s, e) =>
        {
            Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && (x.GetType().Name == "DialogForm" || x.GetType().Name == "MessageBoxForm"));
            if (d != null) ((Button)d.AcceptButton).PerformClick();
        };
        t.Start();
        action();
        t.Stop();
    }

    /// <summary>Real X input, as a user gives it (xdotool): the pointer to screen point p, then text typed and Enter.</summary>
    public static void TypeAt(Point p, string text)
    {
        // Runs three separate xdotool processes in order: move the pointer, type the text it reads
        // from standard input (--file -), then press Return.
        foreach (string command in new[] { "mousemove " + p.X + " " + p.Y, "type --delay 20 --file -", "key Return" })
        {
            ProcessStartInfo i = new ProcessStartInfo("xdotool", command);
            i.UseShellExecute = false;
            i.RedirectStandardInput = true;
            using (Process x = Process.Start(i))
            {
                // Only the type command gets the text. Standard input is closed for each command
                // so that xdotool sees the end of its input, and WaitForExit keeps the three steps
                // from overlapping.
                if (command.StartsWith("type")) x.StandardInput.Write(text);
                x.StandardInput.Close();
                x.WaitForExit();
            }
        }
    }

    /// <summary>Runs action, answering the MessageBox it shows (then or later, unless shown says none comes);
    /// returns the message text.</summary>
    public static string AnswerMessageBox(Action action, Func<bool> shown = null)
    {
        // text stays null until a MessageBoxForm is found. The tick then reads its private
        // msgbox_text, stops the timer, and closes the box.
        string text = null;
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        t.Tick += (s, e) =>
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            if (box == null) return;
            text = Get<string>(box, "msgbox_text");
            t.Stop();
            box.Close();
        };
        t.Start();
        action();
        // When shown returns false, no box is awaited. Otherwise Pump waits up to its default 10
        // s, and the method returns null if no box appeared by then.
        if (shown == null || shown())
            Pump(() => text != null);
        t.Stop();
        return text;
    }
}

/// <summary>
/// All tests in the "Settings" collection run one after another, since they share the settings file
/// and the static Configration instance.
/// </summary>
[Collection("Settings")]
public class GarviLinSettingTests
{
    static string SettingFile()
    {
        // Reads the path of the settings file from a private static field of SettingTools.
        return (string)typeof(SettingTools).GetField("SettingFile", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    /// <summary>Runs body with the settings file put back afterwards.</summary>
    static void KeepSettings(Action body)
    {
        // Keeps the file's bytes, or null when the file does not exist yet. The finally block
        // writes them back, or deletes a file that did not exist before, even when body throws.
        string file = SettingFile();
        byte[] old = File.Exists(file) ? File.ReadAllBytes(file) : null;
        SettingTools keep = SettingTools.Configration;
        try { body(); }
        finally
        {
            SettingTools.Configration = keep;
            if (old != null) File.WriteAllBytes(file, old); else File.Delete(file);
        }
    }

    [Fact]
    public void SettingOpensEditsSavesAndRestoresDefaults()
    {
        KeepSettings(() =>
        {
            // A fresh SettingTools keeps values set by earlier tests out of this one. Saving it
            // makes both the in-memory instance and the file hold the two test values before the
            // form opens.
            SettingTools.Configration = new SettingTools();
            SettingTools.Configration.EBookSaveDir = "MyBooks";
            SettingTools.Configration.OpenStarHelper = true;
            SettingTools.Configration.SaveSetting();

            Setting s = new Setting();
            s.Show();
            // The 200 ms pump lets the form's load handling fill its boxes before they are read.
            Ui.Pump(() => false, 200);
            Assert.Equal("MyBooks", Ui.Get<TextBox>(s, "Tb_EBookPath").Text);
            Assert.True(Ui.Get<CheckBox>(s, "Cb_OpenStarHelper").Checked);

            Ui.Get<TextBox>(s, "Tb_AudioPath").Text = "Songs";
            Ui.Get<CheckBox>(s, "Cb_OpenStarHelper").Checked = false;
            // Tb_Ok is expected to copy the form into Configration and also write it out. The XML
            // checks show the element names and that a bool is saved as False.
            Ui.Click(s, "Tb_Ok");
            Assert.Equal("Songs", SettingTools.Configration.AudioSaveDir);
            string xml = File.ReadAllText(SettingFile());
            Assert.Contains("<AudioSaveDir>Songs</AudioSaveDir>", xml);
            Assert.Contains("<OpenStarHelper>False</OpenStarHelper>", xml);

            // defaults of the "路径设置" page
            Setting s2 = new Setting();
            s2.Show();
            Ui.Pump(() => false, 200);
            // The path page is opened first, and Tb_BackBase is expected to refill the boxes with
            // the default folder names in place of the Songs value saved above.
            Ui.Click(s2, "Tb_DownloadPathSetting");
            Ui.Click(s2, "Tb_BackBase");
            Assert.Equal("Ebook", Ui.Get<TextBox>(s2, "Tb_EBookPath").Text);
            Assert.Equal("Music", Ui.Get<TextBox>(s2, "Tb_AudioPath").Text);
            s2.Close();
        });
    }

    [Fact]
    public void MovingTheSavePathCarriesDownloadAndBackupThenRemovesTheOldFolder()
    {
        KeepSettings(() =>
        {
            // old and to are separate temporary folders. moved is where the move is expected to
            // land: a subfolder with a fixed name inside the chosen folder. The files cover a
            // nested folder and a folder with a non-ASCII name.
            string old = Path.Combine(Phones.Temp(), "old"), to = Phones.Temp(), moved = Path.Combine(to, "MaxthonlittleHelper");
            foreach (string file in new[] { "Download/x.txt", "Download/apps/y.apk", "备份/z.bak" })
            {
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(old, file)));
                File.WriteAllText(Path.Combine(old, file), file);
            }
            SettingTools.Configration.Savepath = old;
            SettingTools.Configration.SaveSetting();
            Setting s = new Setting();
            s.Show();
            // SelectedPath is set before the click, so when Accept presses OK on the folder
            // dialog, that folder is the one chosen. Accept also confirms any message boxes the
            // move shows.
            Ui.Get<FolderBrowserDialog>(s, "folderBrowserDialog1").SelectedPath = to;
            Ui.Accept(() => Ui.Click(s, "Tb_Brow"));
            // The private MoveSavePath flag is true while the move runs. The wait ends, within 30
            // s, once the flag is false and the old folder is gone.
            Assert.True(Ui.Pump(() => !Ui.Get<bool>(s, "MoveSavePath") && !System.IO.Directory.Exists(old), 30000));
            foreach (string file in new[] { "Download/x.txt", "Download/apps/y.apk", "备份/z.bak" })
                Assert.Equal(file, File.ReadAllText(Path.Combine(moved, file)));
            Ui.Click(s, "Tb_Ok");
            // Backslashes are replaced because the saved path may use them as separators, while
            // moved is joined with forward slashes.
            Assert.Equal(moved, SettingTools.Configration.Savepath.Replace('\\', '/'));
        });
    }

    [Fact]
    public void MovingTheSavePathOverAnEarlierCopyIntoItselfAndOntoItselfKeepsTheFiles()
    {
        KeepSettings(() =>
        {
            // The current folder already has the fixed name, and the destination already holds an
            // older x.txt with "earlier" in it. The newer file is expected to win.
            string old = Path.Combine(Phones.Temp(), "MaxthonlittleHelper"), to = Phones.Temp(), moved = Path.Combine(to, "MaxthonlittleHelper");
            System.IO.Directory.CreateDirectory(Path.Combine(old, "Download"));
            File.WriteAllText(Path.Combine(old, "Download/x.txt"), "now");
            // an earlier move left its own x.txt in the new folder
            System.IO.Directory.CreateDirectory(Path.Combine(moved, "Download"));
            File.WriteAllText(Path.Combine(moved, "Download/x.txt"), "earlier");
            SettingTools.Configration.Savepath = old;
            SettingTools.Configration.SaveSetting();
            Setting s = new Setting();
            s.Show();
            // s.Enabled is false right after Accept returns, so the move runs in the background
            // with the form disabled, and the form is enabled again once MoveSavePath clears.
            Action moveTo = () =>
            {
                Ui.Accept(() => Ui.Click(s, "Tb_Brow"));
                // no second move or reset while this one runs
                Assert.False(s.Enabled);
                Assert.True(Ui.Pump(() => !Ui.Get<bool>(s, "MoveSavePath"), 30000));
                Assert.True(s.Enabled);
            };
            Ui.Get<FolderBrowserDialog>(s, "folderBrowserDialog1").SelectedPath = to;
            moveTo();
            Assert.Equal("now", File.ReadAllText(Path.Combine(moved, "Download/x.txt")));
            Assert.False(System.IO.Directory.Exists(old));
            // into a folder inside the current one, then onto the current one itself
            Ui.Get<FolderBrowserDialog>(s, "folderBrowserDialog1").SelectedPath = moved;
            moveTo();
            Assert.Equal("now", File.ReadAllText(Path.Combine(moved, "MaxthonlittleHelper/Download/x.txt")));
            moveTo();
            Assert.Equal("now", File.ReadAllText(Path.Combine(moved, "MaxthonlittleHelper/Download/x.txt")));
            s.Close();
        });
    }

    [Fact]
    public void SettingProxyTestGoesThroughTheProxy()
    {
        // An HttpListener on a free port plays the proxy. A request sent through a proxy carries
        // the full URL, so asked records the host the client asked for rather than the listener's
        // own address. BeginGetContext is called once, so only the first request is answered.
        int port = Phones.FreePort();
        HttpListener proxy = new HttpListener();
        proxy.Prefixes.Add("http://*:" + port + "/");
        proxy.Start();
        string asked = null;
        proxy.BeginGetContext(ar =>
        {
            HttpListenerContext c = proxy.EndGetContext(ar);
            asked = c.Request.Url.Host;
            byte[] body = Encoding.UTF8.GetBytes("<html>ok</html>");
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }, null);
        try
        {
            Setting s = new Setting();
            s.Show();
            Ui.Pump(() => false, 200);
            Ui.Get<RadioButton>(s, "Rb_ProxyOn").Checked = true;
            Ui.Get<TextBox>(s, "Tb_ProxyServer").Text = "127.0.0.1";
            Ui.Get<TextBox>(s, "Tb_ProxyPort").Text = port.ToString();
            // OnKeyUp on the server box is what enables Tb_TestProxy, which is checked next.
            // Setting the Text property alone is not what that check tests.
            Ui.Raise(Ui.Get<Control>(s, "Tb_ProxyServer"), "OnKeyUp", new KeyEventArgs(Keys.D1));
            Assert.True(Ui.Get<Control>(s, "Tb_TestProxy").Enabled);
            string answer = Ui.AnswerMessageBox(() => Ui.Click(s, "Tb_TestProxy"));
            Assert.Equal("测试成功", answer);
            Assert.Equal("bbs.example", asked);
            s.Close();
        }
        finally
        {
            proxy.Close();
        }
    }

    [Fact]
    public void CloseDialogChoicesWithAndWithoutRemember()
    {
        KeepSettings(() =>
        {
            foreach (bool close in new[] { false, true })
            {
                foreach (bool remember in new[] { false, true })
                {
                    // Each of the four combinations starts again from Ask, so a choice remembered
                    // in the previous round cannot carry into this one. Ct always holds the
                    // choice, while the setting changes only when remember is checked.
                    SettingTools.Configration.CloseToClose = CloseType.Ask;
                    CloseDialog cd = new CloseDialog();
                    cd.Show();
                    Ui.Get<RadioButton>(cd, close ? "Rb_Close" : "Rb_Hiden").Checked = true;
                    Ui.Get<CheckBox>(cd, "Cb_Reme").Checked = remember;
                    Ui.Get<Button>(cd, "Bu_OK").PerformClick();
                    CloseType chosen = close ? CloseType.CloseApplication : CloseType.MinToNotify;
                    Assert.Equal(chosen, cd.Ct);
                    Assert.Equal(remember ? chosen : CloseType.Ask, SettingTools.Configration.CloseToClose);
                }
            }
            // closed without OK: ask again next time
            CloseDialog c2 = new CloseDialog();
            c2.Show();
            c2.Close();
            Assert.Equal(CloseType.Ask, c2.Ct);
        });
    }
}

public class GarviLinControlTests
{
    [Fact]
    public void ShowMessageBoxAnswers()
    {
        // Each pair is a button field and the DialogResult expected in Dr after WhenShown clicks
        // that button inside the dialog's modal loop.
        foreach (var answer in new[] { Tuple.Create("Tb_Client", DialogResult.Yes), Tuple.Create("Tb_DownLoad", DialogResult.No), Tuple.Create("Tb_Cancel", DialogResult.Cancel) })
        {
            ShowMessageBox mb = new ShowMessageBox();
            Ui.WhenShown(mb, () => Ui.Click(mb, answer.Item1));
            mb.ShowDialog(false);
            Assert.Equal(answer.Item2, mb.Dr);
        }
        // no SD card: no connect button
        ShowMessageBox nosd = new ShowMessageBox();
        // clientShown starts as true, so the assertion below passes only if the callback ran and
        // read the button as hidden.
        bool clientShown = true;
        Ui.WhenShown(nosd, () => { clientShown = Ui.Get<Control>(nosd, "Tb_Client").Visible; Ui.Click(nosd, "Tb_DownLoad"); });
        nosd.ShowDialog(true);
        Assert.False(clientShown);
        Assert.Equal(DialogResult.No, nosd.Dr);
        // shown again and closed from the title bar: Cancel, not the earlier choice
        Ui.WhenShown(nosd, () => nosd.Close());
        nosd.ShowDialog(false);
        Assert.Equal(DialogResult.Cancel, nosd.Dr);
    }

    [Fact]
    public void SearchBoxTypedTextReachesSearch()
    {
        // Both icons are set before the control is hosted. The handler records SearchText when the
        // search fires.
        SearchBox sb = new SearchBox();
        sb.Ico = StaticImageTools.SearchClear;
        sb.CancelIco = StaticImageTools.SearchClear;
        string searched = null;
        sb.AddSearchButClick((s, e) => searched = sb.SearchText);
        Form f = Ui.Host(sb, new Size(187, 27));
        // The label is clicked first, as a user would to bring up the text box. The search is then
        // expected to fire from the typed text alone, without a button click, within 3 s, and
        // SearchText comes back in lower case.
        Ui.Click(sb, "Lab_search");
        Ui.Get<RichTextBox>(sb, "AT_Text").Text = "Hello";
        Assert.True(Ui.Pump(() => searched != null, 3000));
        Assert.Equal("hello", searched);
        f.Close();
    }

    [Fact]
    public void SelectPhoneAddsPagesAndSelects()
    {
        // PList keeps the phones in the order they were added. With four phones the next button is
        // visible. After one click, the first label is expected to show the phone after its
        // previous one, wrapping round: if it showed index 3, it then shows index 0.
        SelectPhone sp = new SelectPhone();
        sp.SetDefaultImage();
        Form f = Ui.Host(sp, new Size(552, 450));
        string[] sids = { "emulator-5554", "emulator-5556", "emulator-5558", "emulator-5560" };
        foreach (string sid in sids) sp.AddClient(sid);
        Assert.Equal(sids, sp.PList.Select(p => p.sid).ToArray());
        Label first = Ui.Get<Label>(sp, "lab1_name");
        Assert.True(Ui.Get<Control>(sp, "btn_next").Visible);
        string before = first.Text;
        Ui.Click(sp, "btn_next");
        Assert.Equal(sids[(Array.IndexOf(sids, before) + 1) % 4], first.Text);

        // picked starts as the default value, so only a raised SelectPhoneEvent fills in sid and
        // ct.
        SelectPhone.picDeviceInfo picked = default(SelectPhone.picDeviceInfo);
        sp.SelectPhoneEvent += p => picked = p;
        Ui.Raise(Ui.Get<Control>(sp, "pb_2"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        Assert.Equal(Ui.Get<Label>(sp, "lab2_name").Text, picked.sid);
        Assert.Equal(ClientType.ADB, picked.ct);
        f.Close();
    }

    [Fact]
    public void SelectPhoneFilledByTheDeviceScanThreadShowsItsPagingButtons()
    {
        SelectPhone sp = new SelectPhone();
        sp.SetDefaultImage();
        Form f = Ui.Host(sp, new Size(552, 450));
        Exception failed = null;
        // With this static flag on, touching a control from the wrong thread throws
        // InvalidOperationException, which the scan thread stores in failed. The flag applies
        // process-wide, so the finally block restores it.
        bool check = Control.CheckForIllegalCrossThreadCalls;
        Control.CheckForIllegalCrossThreadCalls = true;
        try
        {
            // the device monitor adds phones from its own thread, as BasePage's scan does
            Thread scan = new Thread(() =>
            {
                try { foreach (string sid in new[] { "emulator-5554", "emulator-5556", "emulator-5558", "emulator-5560" }) sp.AddClient(sid); }
                catch (Exception e) { failed = e; }
            });
            scan.Start();
            // Pump is used rather than Join because AddClient may marshal its work to this thread,
            // which then has to be handling messages.
            Assert.True(Ui.Pump(() => !scan.IsAlive));
        }
        finally { Control.CheckForIllegalCrossThreadCalls = check; }
        Assert.Null(failed);
        Assert.True(Ui.Get<Control>(sp, "btn_next").Visible);
        f.Close();
    }

    /// <summary>
    /// Builds seven columns 60 px wide, puts "rowN" in the third column of row N, and adds 40x40
    /// images in solid colours whose red value is 10 * (i + 1): 10, 20, 30. LargeImageList is used
    /// without being created here.
    /// </summary>
    static ListViewPr RowList(View view, int rows, int images)
    {
        ListViewPr lv = new ListViewPr();
        lv.View = view;
        for (int c = 0; c < 7; c++) lv.Columns.Add("c" + c, 60);
        for (int i = 0; i < rows; i++) lv.Items.Add(new ListViewItem(new[] { "", "", "row" + i, "", "", "", "" }));
        for (int i = 0; i < images; i++)
        {
            Bitmap b = new Bitmap(40, 40);
            using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.FromArgb(10 * (i + 1), 0, 0));
            lv.LargeImageList.Images.Add(b);
        }
        return lv;
    }

    [Fact]
    public void ListViewPrRemovesARowWithAllItsControlsButtonAndPicture()
    {
        ListViewPr lv = RowList(View.Details, 3, 3);
        Form f = Ui.Host(lv, new Size(500, 200));
        // One button is added for each row.
        Button[] buttons = Enumerable.Range(0, 3).Select(i => new Button()).ToArray();
        foreach (Button b in buttons) lv.addButtons(b);
        Label a = new Label(), b2 = new Label(), next = new Label();
        // a and b2 both go in row 0 and next goes in row 1, so removing row 0 shows whether every
        // control of that row goes and whether the following row shifts up.
        lv.AddEmbeddedControl(a, 1, 0);
        lv.AddEmbeddedControl(b2, 2, 0);
        lv.AddEmbeddedControl(next, 1, 1);
        // both controls of the row go, the next row's control moves up
        Assert.True(lv.RemoveItemByIndex(0));
        Assert.False(lv.Controls.Contains(a) || lv.Controls.Contains(b2));
        Assert.Same(next, lv.GetEmbeddedControl(0));

        // RemoveItem takes the row's button and picture along
        lv.RemoveItem(0);
        Assert.Equal(new[] { buttons[2] }, lv.Buttons.Cast<Button>().ToArray());
        Assert.False(lv.Controls.Contains(buttons[1]));
        Assert.Equal(1, lv.LargeImageList.Images.Count);
        Assert.Equal(30, ((Bitmap)lv.LargeImageList.Images[0]).GetPixel(5, 5).R);
        Assert.Equal("row2", lv.Items[0].SubItems[2].Text);

        // cleared, the list still has its rename box
        lv.ItemClear();
        Assert.Same(lv, lv.EditText.Parent);
        f.Close();
    }

    [Fact]
    public void ListViewPrIconViewDrawsRowsBeyondItsPictures()
    {
        // Two rows but only one image. The test passes if drawing row 1, which has no image at its
        // index, does not throw. Raise surfaces any exception as a TargetInvocationException.
        ListViewPr lv = RowList(View.LargeIcon, 2, 1);
        Form f = Ui.Host(lv, new Size(300, 200));
        // the second row has no picture: it is drawn without one
        using (Bitmap canvas = new Bitmap(300, 200))
        using (Graphics g = Graphics.FromImage(canvas))
            Ui.Raise(lv, "OnDrawItem", new DrawListViewItemEventArgs(g, lv.Items[1], lv.Items[1].Bounds, 1, 0));
        f.Close();
    }

    [Fact]
    public void ProcWithWordFillsWithItsImageAndShowsPercentOfNothing()
    {
        // With the image style and NowIndex 50, the pixel a quarter of the way across is expected
        // to lie in the filled part and take the image's blue.
        ProcWithWord p = new ProcWithWord();
        Form f = Ui.Host(p, new Size(100, 22));
        Bitmap image = new Bitmap(8, 8);
        using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Blue);
        p.BitForImageStaly = image;
        p.Pt = PrcType.Image;
        p.ShowText = false;
        p.NowIndex = 50;
        using (Bitmap canvas = new Bitmap(p.Width, p.Height))
        {
            using (Graphics g = Graphics.FromImage(canvas))
                Ui.Raise(p, "OnPaint", new PaintEventArgs(g, p.ClientRectangle));
            Assert.Equal(Color.Blue.ToArgb(), canvas.GetPixel(p.Width / 4, p.Height / 2).ToArgb());
        }
        // a total of 0 with the percentage shown
        p.ShowText = true;
        p.ShowTextStaly = ShowTextStatly.Prc;
        // The paint must get through a total of 0 with the percentage showing and not throw.
        p.Sum = 0;
        using (Bitmap canvas = new Bitmap(p.Width, p.Height))
        using (Graphics g = Graphics.FromImage(canvas))
            Ui.Raise(p, "OnPaint", new PaintEventArgs(g, p.ClientRectangle));
        f.Close();
    }

    [Fact]
    public void YouxiPermissionTableBecomesRowsAndRowExpands()
    {
        DataTable t = new DataTable();
        t.Columns.Add("wrnStatus"); t.Columns.Add("minTitleName"); t.Columns.Add("xiangqing");
        t.Rows.Add("1", "SEND_SMS", "android.permission.SEND_SMS and more"); // 34 characters: 3 lines
        t.Rows.Add("0", "INTERNET", "net");
        var y = new YouxiWindowsFormsControl.YouxiUcontrol();
        Form f = Ui.Host(y, new Size(240, 300));
        // Dock is set to None after hosting so that the control's Height follows its rows instead
        // of the form.
        y.Dock = DockStyle.None;
        y.SetQuanxianList(t, StaticImageTools.LittleiconsWarning_32);
        Assert.Equal(2, y.ShowSystemQuanxinItem.Count);
        Assert.Equal(160, y.Height);
        var row = y.ShowSystemQuanxinItem[0];
        Ui.Raise(row.linkXiangqing, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(row.linkXiangqing.Links[0]));
        // Expanded, the first row is 35 plus 12 for each of its 3 lines, so 71. The second row
        // then starts at 100 + 71 = 171, and the link text changes to its collapse label.
        Assert.Equal(35 + 12 * 3, row.Height);
        Assert.Equal(100 + row.Height, y.ShowSystemQuanxinItem[1].Top);
        Assert.Equal("收起", row.linkXiangqing.Text);
        f.Close();
    }

    [Fact]
    public void OpaqueLayerShowsDarkenedSnapshotOfItsPage()
    {
        OpaqueForm page = new OpaqueForm();
        page.FormBorderStyle = FormBorderStyle.None;
        page.StartPosition = FormStartPosition.Manual;
        // bottom right of the shared 1280x1024 test screen, clear of the other tests' windows
        page.Location = new Point(970, 814);
        page.Size = new Size(300, 200);
        page.BackColor = Color.FromArgb(200, 100, 50);
        page.Show();
        Ui.Pump(() => false, 400);
        // Of ties the layer to the page it covers. The layer stays hidden until the snapshot is
        // taken.
        page.mop = new MyOpaqueLayer(100, false);
        page.mop.Of = page;
        page.mop.Dock = DockStyle.Fill;
        page.Controls.Add(page.mop);
        page.mop.Hide();
        page.BringToFront();
        Ui.Pump(() => false, 200);

        // The back image is taken while the layer is still hidden, so it shows the bare page, and
        // the layer is shown afterwards.
        page.mop.GetNewBackImage(true);
        page.mop.Show();
        page.mop.BringToFront();
        Ui.Pump(() => false, 400);
        Bitmap shown = MyOpaqueLayer.GetWindow(page.Handle);
        Assert.Equal(new Size(300, 200), shown.Size);
        // black at alpha 50 over (200,100,50)
        Color c = shown.GetPixel(150, 100);
        // Black blended at alpha 50 of 255 keeps 205/255 of each channel: 200 → 160.8 → 161, 100 →
        // 80.4 → 80, and 50 → 40.2 → 40.
        Assert.Equal(Color.FromArgb(161, 80, 40).ToArgb(), c.ToArgb());
        page.Close();
    }

    [Fact]
    public void OpaqueLayerSnapshotsGiveTheirBitmapHandlesBack()
    {
        Form page = new Form();
        page.FormBorderStyle = FormBorderStyle.None;
        page.StartPosition = FormStartPosition.Manual;
        page.Location = new Point(0, 0);
        page.Size = new Size(1000, 1000);
        page.Show();
        Ui.Pump(() => false, 300);
        // Collecting and running finalizers before each reading means released bitmaps are no
        // longer counted. The first snapshot is taken before the baseline so that one-time
        // allocations are not counted either.
        Func<long> used = () => { GC.Collect(); GC.WaitForPendingFinalizers(); return Process.GetCurrentProcess().WorkingSet64; };
        MyOpaqueLayer.GetWindow(page.Handle).Dispose();
        long before = used();
        // each 1000x1000 snapshot is 4 MB
        for (int i = 0; i < 30; i++) MyOpaqueLayer.GetWindow(page.Handle).Dispose();
        // 30 snapshots of 1000 * 1000 * 4 bytes would keep about 120 MB if none were released, and
        // the limit is 40 << 20 bytes, 40 MB. The message calls used() again, so it reports a
        // fresh reading.
        Assert.True(used() - before < 40 << 20, "snapshots kept " + ((used() - before) >> 20) + " MB");
        page.Close();
    }

    [Fact]
    public void ToolsFormStartsToolsAndSendsShortcutToDesktop()
    {
        ToolsForm tf = new ToolsForm();
        tf.Show();
        foreach (var tool in new[] { Tuple.Create("Tb_FileManager", "FtpFileManager.exe"), Tuple.Create("Tb_ApkInstall", "ApkInstallHelper.exe"), Tuple.Create("Tb_VideoConverter", "VideoConverter.exe") })
        {
            // The path searched for is joined with a backslash for the file manager and a slash
            // for the other two, matching the command line each tool is expected to start with.
            string path = Application.StartupPath + (tool.Item2 == "FtpFileManager.exe" ? "\\" : "/") + tool.Item2;
            Ui.Raise(Ui.Get<Control>(tf, tool.Item1), "OnDoubleClick");
            int pid = 0;
            // pid is set inside the condition, so after Pump it holds the first matching process,
            // which is then killed so that no tool keeps running.
            Assert.True(Ui.Pump(() => (pid = Ui.Started(path).FirstOrDefault()) != 0, 5000), tool.Item2 + " not started");
            Process.GetProcessById(pid).Kill();
        }

        string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        System.IO.Directory.CreateDirectory(desktop);
        string lnk = Path.Combine(desktop, "示例批量安装器.lnk");
        // Any earlier shortcut is deleted so that the read below sees only the one made now.
        File.Delete(lnk);
        // A single click selects the tool, which enables Tb_SendToDock.
        Ui.Click(tf, "Tb_ApkInstall");
        Assert.True(Ui.Get<Control>(tf, "Tb_SendToDock").Enabled);
        Ui.Click(tf, "Tb_SendToDock");
        byte[] b = File.ReadAllBytes(lnk);
        // A Windows shell link file begins with its header size, 0x4C. The decoded bytes are also
        // expected to contain the tool's full path.
        Assert.Equal(0x4C, b[0]);
        Assert.Contains(Application.StartupPath + "\\ApkInstallHelper.exe", Encoding.Default.GetString(b));
        File.Delete(lnk);
        tf.Close();
    }
}

/// <summary>
/// The phone tests run one after another in the "Phones" collection.
/// </summary>
[Collection("Phones")]
public class GarviLinPhoneTests : PhoneTest
{
    [Fact]
    public void SelectPhoneSimpleListsAdbPhones()
    {
        Phones.Make("sps1", "Brandy", "M1");
        Phones.Make("sps2", "Brandy", "M2");
        SelectPhoneSimple s = new SelectPhoneSimple();
        s.CheckOrRadio = false;
        Form f = Ui.Host(s, new Size(300, 200));
        // GetClient starts the scan, and Pump waits up to 60 s for rows. Each row is expected to
        // end with the brand and model the phone was made with. With CheckOrRadio false, exactly
        // one phone is expected to be selected.
        s.GetClient();
        Control items = Ui.Get<Control>(s, "Pan_ClientItems");
        Assert.True(Ui.Pump(() => items.Controls.Count > 0, 60000));
        string[] texts = items.Controls.Cast<Control>().Select(c => c.Text.Trim()).ToArray();
        Assert.Contains(texts, t => t.EndsWith("Brandy M1"));
        Assert.Contains(texts, t => t.EndsWith("Brandy M2"));
        Assert.Single(s.SelectedAndroidClient);
        f.Close();
        // a scan that ends after its window was closed
        typeof(SelectPhoneSimple).GetMethod("NewThreadGetClient", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, null);
    }

    /// <summary>TCP connections to the phone helper that this machine's clients have not closed (ESTABLISHED, CLOSE_WAIT).</summary>
    static int OpenHelperConnections()
    {
        // In /proc/net/tcp, after splitting on spaces, x[2] is the remote address as hex IP:PORT
        // and x[3] is the state in hex. PORT is formatted as four upper-case hex digits to match,
        // so a port of 8080 would be matched as ":1F90". State 01 is ESTABLISHED and 08 is
        // CLOSE_WAIT. The header line never ends with the port.
        string port = ":" + AdbHelper.PORT.ToString("X4");
        return new[] { "/proc/net/tcp", "/proc/net/tcp6" }.Where(File.Exists).SelectMany(File.ReadAllLines)
            .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            .Count(x => x.Length > 3 && x[2].EndsWith(port) && (x[3] == "01" || x[3] == "08"));
    }

    [Fact]
    public void SoftListListsSearchesTicksAndReadsPermissions()
    {
        // The phone gets two user apps, one app installed with the true flag, and a built APK with
        // two permissions. That APK is copied straight into the phone's apps folder after Connect.
        Phones.Make("soft1");
        Phones.Install("soft1", "com.t.alpha");
        Phones.Install("soft1", "com.t.beta");
        Phones.Install("soft1", "com.android.sys", true);
        string apk = Phones.Apk(Path.Combine(Phones.Temp(), "p.apk"), "com.t.perm", "Perm", "1.0", 4, "android.permission.SEND_SMS", "android.permission.INTERNET");
        Phones.Connect("soft1");
        System.IO.File.Copy(apk, Path.Combine(Phones.Root, "soft1", "apps", "com.t.perm.apk"));

        SettingTools.Configration.Savepath = Phones.Temp();
        SoftListControl sl = new SoftListControl();
        Form f = Ui.Host(sl, new Size(719, 467));
        // DefaultIco has to be set before the first read.
        sl.DefaultIco = new Bitmap(45, 45); // set by the hosting page
        sl.ShowSystemSoft = true;
        sl.StartGetSoftInfo();
        // With ShowSystemSoft set, only the app installed with the true flag is listed.
        Assert.Equal(new[] { "com.android.sys" }, sl.SoftList.Select(a => a.Apkname).ToArray());
        // read again once the icon is cached (no icon connection then): each list read closes its connection
        string icons = Path.Combine(SettingTools.Configration.Savepath, "ICO");
        // The result of this wait is not asserted. Once the cache holds the single .ico file, the
        // next read makes no icon connection, so any connection still open afterwards comes from
        // the list read itself.
        Ui.Pump(() => System.IO.Directory.Exists(icons) && System.IO.Directory.GetFiles(icons, "*.ico", SearchOption.AllDirectories).Length == 1 && OpenHelperConnections() == 0);
        sl.StartGetSoftInfo();
        Thread.Sleep(100);
        Assert.Equal(0, OpenHelperConnections());
        sl.ShowSystemSoft = false;
        sl.StartGetSoftInfo();
        // Sorting makes the comparison independent of the order the phone lists its apps in.
        Assert.Equal(new[] { "com.t.alpha", "com.t.beta", "com.t.perm" }, sl.SoftList.Select(a => a.Apkname).OrderBy(n => n).ToArray());
        Assert.Equal(3, sl.listViewPr1.Items.Count);

        sl.SearchSoft("beta");
        Assert.Single(sl.listViewPr1.Items.Cast<ListViewItem>());
        // tick the row found: the app ticked is beta
        Rectangle r = sl.listViewPr1.Items[0].Bounds;
        // The click lands 20 px in from the row's left edge, at its vertical middle, which is
        // expected to tick the row.
        Ui.Raise(sl.listViewPr1, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, r.X + 20, r.Y + r.Height / 2, 0));
        Assert.Equal(new[] { "com.t.beta" }, sl.SelectedItems.Select(a => a.Apkname).ToArray());

        // permissions of one app
        SoftItem perm = sl.SoftList.First(a => a.Apkname == "com.t.perm");
        // The private method fills perm.Perssion with column 0 as the status and column 1 as the
        // name, the same layout as the table YouxiUcontrol reads. SEND_SMS gets status 1 and
        // INTERNET gets 0.
        typeof(SoftListControl).GetMethod("GetPerssionForItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sl, new object[] { perm });
        string[] titles = perm.Perssion.Rows.Cast<DataRow>().Select(x => x[1] + "=" + x[0]).ToArray();
        Assert.Equal(new[] { "SEND_SMS=1", "INTERNET=0" }, titles);
        f.Close();
    }

    [Fact]
    public void SoftListReadAgainFromAnotherThreadShowsThePhonesNewList()
    {
        Phones.Make("soft2");
        Phones.Install("soft2", "com.t.alpha");
        Phones.Install("soft2", "com.t.beta");
        Phones.Connect("soft2");
        SettingTools.Configration.Savepath = Phones.Temp();
        SoftListControl sl = new SoftListControl();
        Form f = Ui.Host(sl, new Size(719, 467));
        sl.DefaultIco = new Bitmap(45, 45);
        sl.ShowSystemSoft = false;
        sl.StartGetSoftInfo();
        Assert.Equal(2, sl.listViewPr1.Items.Count);
        // an app is uninstalled, and the list read again on a thread of its own, as SoftManager.GetSoft does
        File.Delete(Path.Combine(Phones.Root, "soft2", "apps", "com.t.alpha.apk"));
        bool check = Control.CheckForIllegalCrossThreadCalls;
        Control.CheckForIllegalCrossThreadCalls = true;
        try
        {
            // The first pass rereads the user apps with one app selected. The second reads system
            // apps, of which this phone has none, so the list ends empty.
            foreach (bool system in new[] { false, true })
            {
                sl.ShowSystemSoft = system;
                if (!system) sl.SelectedItems.Add(sl.SoftList[0]);
                Thread read = new Thread(sl.StartGetSoftInfo);
                read.Start();
                if (!system)
                {
                    // this thread pumps no messages until the read waits for it; till then SoftList and SelectedItems are as they were
                    Assert.True(SpinWait.SpinUntil(() => (read.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0, 10000));
                    Assert.Equal(2, sl.SoftList.Count);
                    Assert.Single(sl.SelectedItems);
                }
                Assert.True(Ui.Pump(() => !read.IsAlive));
                // Sub-item 3 holds the package name. Only beta is left after the uninstall.
                if (!system) Assert.Equal(new[] { "com.t.beta" }, sl.listViewPr1.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray());
            }
        }
        finally { Control.CheckForIllegalCrossThreadCalls = check; }
        Assert.Empty(sl.listViewPr1.Items.Cast<ListViewItem>());
        // CheckAll is expected to be hidden when the list has no rows.
        Assert.False(Ui.Get<Control>(sl, "CheckAll").Visible);
        f.Close();
    }

    [Fact]
    public void UnInstallMessageBoxDeletesOnThePhone()
    {
        Phones.Make("del1");
        System.IO.Directory.CreateDirectory(Phones.Card("del1", "Ebook"));
        File.WriteAllText(Phones.Card("del1", "Ebook/a.txt"), "book");
        Phones.Connect("del1");
        // The trailing slash is trimmed so that the card path can be joined with "/Ebook/...".
        string card = AdbHelper.SdCard.Path.TrimEnd('/');

        OpaqueForm page = new OpaqueForm();
        page.Show();
        page.mop = new MyOpaqueLayer(100, false);
        page.mop.Of = page;
        page.Controls.Add(page.mop);
        page.mop.Hide();
        UnInstallMessageBox uim = new UnInstallMessageBox();
        // mo points the box at the page's layer, which is expected to show with the box and hide
        // when the box closes.
        uim.mo = page.mop;
        uim.Dt = DeleteType.DeleteEbookMessage;
        page.Controls.Add(uim);
        uim.Hide();
        int refreshed = 0;
        uim.RefreshEvent += (s, e) => refreshed++;
        // The second path does not exist on the phone, so one delete is expected to succeed and
        // one to fail.
        uim.FilePath.Add(new DeleteItem(card + "/Ebook/a.txt"));
        uim.FilePath.Add(new DeleteItem(card + "/Ebook/missing.txt"));
        Ui.Pump(() => false, 200);
        // The asserts follow this call directly, so it returns before the box is answered rather
        // than running a modal loop.
        uim.ShowDialog();
        Assert.True(uim.Visible && page.mop.Visible);
        Ui.Click(uim, "Tb_Ok");
        Assert.False(File.Exists(Phones.Card("del1", "Ebook/a.txt")));
        Assert.True(uim.FilePath[0].Succses);
        Assert.False(uim.FilePath[1].Succses);
        Assert.True(uim.HaveDone);
        Assert.False(uim.Visible || page.mop.Visible);
        // RefreshEvent is raised once for the whole batch, not once per file.
        Assert.Equal(1, refreshed);
        page.Close();
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler recognises this attribute by its full name, so declaring it here is what makes
    /// StartInBin a module initializer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ModuleInitializerAttribute : Attribute { }
}
