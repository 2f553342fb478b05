/*
 * Runs the VideoConverter form end to end. Run fills its named controls, clicks convert, and may
 * cancel once progress appears. It then pumps messages until the convert button is enabled again,
 * after which the tests read the status label, the progress bar and the output's frame size.
 * FormContext carries the conversion worker's posted events to the form's thread. One test calls
 * NewConvertDLL directly on a BackgroundWorker with no synchronization context, to pause a run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using VideoConverter;
using Xunit;

public class VideoConverterTests
{
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "convtests");

    // Fills VideoConverter's main form, clicks 转换 (and 取消 once progress shows when cancel is set),
    // pumps messages until the run ends; returns the form for its progress bar and state label.
    static MainForm Run(string input, string output, int width, int height, int sign, bool cancel = false)
    {
        var f = new MainForm();
        f.Show();
        // The worker's events come back on this thread (Mono's WindowsFormsSynchronizationContext
        // posts to the thread that first used it, maybe another test's).
        SynchronizationContext.SetSynchronizationContext(new FormContext(f));
        f.Controls["txtInput"].Text = input;
        f.Controls["txtOutput"].Text = output;
        ((NumericUpDown)f.Controls["numWidth"]).Value = width;
        ((NumericUpDown)f.Controls["numHeight"]).Value = height;
        ((NumericUpDown)f.Controls["numFormat"]).Value = sign;
        // The convert button stays disabled while a run is going, so Enabled turning true marks
        // the end. The loop gives up after 120 s, and the assertion below then fails.
        var convert = (Button)f.Controls["btnConvert"];
        var bar = (ProgressBar)f.Controls["progressBar1"];
        convert.PerformClick();
        var sw = Stopwatch.StartNew();
        while (!convert.Enabled && sw.Elapsed.TotalSeconds < 120)
        {
            // Cancel is clicked on every pass while the bar is strictly between 0 and 100, until
            // the run ends.
            if (cancel && bar.Value > 0 && bar.Value < 100)
                ((Button)f.Controls["btnCancel"]).PerformClick();
            Application.DoEvents();
            Thread.Sleep(10);
        }
        Assert.True(convert.Enabled);
        return f;
    }

    [Theory]
    [InlineData("vc0.mp4", 0)]
    [InlineData("vc1.mp4", 1)]
    [InlineData("vc.avi", 0)]
    [InlineData("vc.flv", 0)]
    public void ConvertsAtGivenSize(string name, int sign)
    {
        string output = Path.Combine(Dir, name);
        // The old output is deleted first, so the size check reads only this run's file.
        File.Delete(output);
        var f = Run(TestVideo.Make("short.mp4", 3), output, 176, 144, sign);
        Assert.Equal("转换完成", f.Controls["lblState"].Text);
        Assert.Equal(100, ((ProgressBar)f.Controls["progressBar1"]).Value);
        Assert.Equal("176x144", TestVideo.Size(output));
        f.Close();
    }

    [Fact]
    public void CancelMidway()
    {
        var f = Run(TestVideo.Make("long.mp4", 60), Path.Combine(Dir, "vccancel.avi"), 1280, 960, 0, true);
        Assert.Equal("已取消", f.Controls["lblState"].Text);
        // A bar below 100 shows that the run stopped before finishing.
        Assert.True(((ProgressBar)f.Controls["progressBar1"]).Value < 100);
        f.Close();
    }

    [Fact]
    public void CorruptInputFails()
    {
        var f = Run(TestVideo.Corrupt(), Path.Combine(Dir, "vccorrupt.mp4"), 176, 144, 0);
        Assert.Equal("转换操作失败！", f.Controls["lblState"].Text);
        Assert.True(((ProgressBar)f.Controls["progressBar1"]).Value < 100);
        f.Close();
    }

    [Fact]
    public void PauseEndsRunWithoutError()
    {
        SynchronizationContext.SetSynchronizationContext(null);   // the worker's events come on pool threads
        var convert = new MP4_Converter.NewConvertDLL();
        var worker = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true };
        var done = new ManualResetEvent(false);
        System.ComponentModel.RunWorkerCompletedEventArgs r = null;
        bool paused = false;
        worker.DoWork += (s, e) => convert.Convert(TestVideo.Make("long.mp4", 60), Path.Combine(Dir, "vcpause.avi"), 1280, 960, 0, worker, e);
        // Only the first progress report pauses the conversion; the flag keeps later reports from
        // calling PauseConvert again.
        worker.ProgressChanged += (s, e) => { if (!paused) { paused = true; convert.PauseConvert(); } };
        worker.RunWorkerCompleted += (s, e) => { r = e; done.Set(); };
        worker.RunWorkerAsync();
        Assert.True(done.WaitOne(120000));
        // The pause ends the run without an exception, and Convert's result is the same failure
        // text the form shows for a corrupt input.
        Assert.Null(r.Error);
        Assert.Equal("转换操作失败！", r.Result);
    }

    [Fact]
    public void MissingInputAndEmptyOutput()
    {
        // Each run stops at validation with its own status text: first for a missing input file,
        // then for an empty output path.
        var f = Run(Path.Combine(Dir, "none.mp4"), Path.Combine(Dir, "x.mp4"), 176, 144, 0);
        Assert.Equal("请检查输入文件路径！", f.Controls["lblState"].Text);
        f.Close();
        f = Run(TestVideo.Make("short.mp4", 3), "", 176, 144, 0);
        Assert.Equal("请检查输出文件路径！", f.Controls["lblState"].Text);
        f.Close();
    }
}

class FormContext : SynchronizationContext
{
    readonly Control c;
    public FormContext(Control c) { this.c = c; }
    /// <summary>
    /// Only Post is overridden, and BackgroundWorker posts its progress and completion events, so
    /// they reach the form's thread through BeginInvoke. BeginInvoke needs the form's handle, which
    /// exists because Run shows the form before setting this context.
    /// </summary>
    public override void Post(SendOrPostCallback d, object state) { c.BeginInvoke(d, state); }
}
