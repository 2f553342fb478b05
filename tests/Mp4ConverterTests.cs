/*
 * Checks ConvertDLL's length and size readouts and its conversion runs, covering progress, failure
 * and cancel. The test videos are generated with ffmpeg and their frame sizes are measured with
 * ffprobe. TestVideo keeps its files in a shared temp folder and reuses any that already exist.
 * Convert runs the conversion on a BackgroundWorker with cancellation and waits up to two minutes
 * for it to complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MP4_Converter;
using Xunit;

// Test videos made with Debian's ffmpeg (test pattern and a tone); ffprobe reads sizes back.
static class TestVideo
{
    public static string Make(string name, int seconds)
    {
        string dir = Path.Combine(Path.GetTempPath(), "convtests");
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, name);
        // The lock stops tests running in parallel from generating the same file twice. A name
        // ending in .m4v adds "-f m4v", which writes a raw stream whose header carries no
        // duration.
        lock (typeof(TestVideo))
            if (!File.Exists(file))
                Run("/usr/bin/ffmpeg", "-v error -y -f lavfi -i testsrc=duration=" + seconds + ":size=320x240:rate=25 -f lavfi -i sine=duration=" + seconds + " -shortest -vcodec mpeg4 -acodec aac " + (name.EndsWith(".m4v") ? "-f m4v " : "") + "\"" + file + "\"");
        return file;
    }

    // A file ffmpeg cannot read.
    public static string Corrupt()
    {
        string file = Path.Combine(Path.GetTempPath(), "convtests", "corrupt.mp4");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // A block of zero bytes has no video container header.
        lock (typeof(TestVideo))
            if (!File.Exists(file))
                File.WriteAllBytes(file, new byte[100000]);
        return file;
    }

    public static string Size(string file)
    {
        // ffprobe prints the first video stream's size as width x height, for example "160x120".
        return Run("/usr/bin/ffprobe", "-v error -select_streams v:0 -show_entries stream=width,height -of csv=p=0:s=x \"" + file + "\"").Trim();
    }

    static string Run(string exe, string args)
    {
        // Standard output is read to its end before WaitForExit, so the child cannot block on a
        // full pipe while the test waits for it to exit.
        var p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true });
        string o = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return o;
    }
}

public class Mp4ConverterTests
{
    // Runs ConvertDLL.Convert on a BackgroundWorker; cancelAtFirstProgress cancels as a form would.
    static RunWorkerCompletedEventArgs Convert(string input, string output, int width, int height, List<int> progress, bool cancelAtFirstProgress = false)
    {
        var dll = new ConvertDLL();
        var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        var done = new ManualResetEvent(false);
        RunWorkerCompletedEventArgs result = null;
        // Convert receives the worker and the DoWork arguments, so it can report progress and set
        // Result or Cancel.
        worker.DoWork += (s, e) => dll.Convert(input, output, width, height, worker, e);
        worker.ProgressChanged += (s, e) =>
        {
            // The list is locked because ProgressChanged may run on a pool thread with no
            // synchronization context.
            lock (progress) progress.Add(e.ProgressPercentage);
            // Cancelling calls both CancelAsync and CancelConvert, once a progress report below
            // 100 arrives.
            if (cancelAtFirstProgress && e.ProgressPercentage < 100) { worker.CancelAsync(); dll.CancelConvert(); }
        };
        worker.RunWorkerCompleted += (s, e) => { result = e; done.Set(); };
        worker.RunWorkerAsync();
        // A two-minute cap turns a hang into a test failure.
        Assert.True(done.WaitOne(120000));
        return result;
    }

    [Fact]
    public void TotalTimeAndSize()
    {
        string input = TestVideo.Make("short.mp4", 3);
        var dll = new ConvertDLL();
        // A 3-second clip reads as "00:00:03".
        Assert.Equal("00:00:03", dll.GetTotalTime(input));
        // The size is the length divided by 1048576, shown to two decimals with "M"; for example,
        // 2097152 bytes gives "2.00M".
        Assert.Equal((new FileInfo(input).Length / 1048576.0).ToString("0.00") + "M", dll.GetFileSize(input));
        // A raw stream's header reads "Duration: N/A": no length.
        Assert.Equal("", dll.GetTotalTime(TestVideo.Make("raw.m4v", 3)));
    }

    [Fact]
    public void CorruptInputFails()
    {
        var progress = new List<int>();
        var r = Convert(TestVideo.Corrupt(), Path.Combine(Path.GetTempPath(), "convtests", "mp4corrupt.mp4"), 160, 120, progress);
        // On failure the worker's Result carries this message string, and progress never reaches
        // 100.
        Assert.Equal("转换操作失败！", r.Result);
        Assert.DoesNotContain(100, progress);
    }

    [Fact]
    public void ConvertEndsAt100WithOutput()
    {
        string output = Path.Combine(Path.GetTempPath(), "convtests", "mp4out.mp4");
        File.Delete(output);
        var progress = new List<int>();
        var r = Convert(TestVideo.Make("short.mp4", 3), output, 160, 120, progress);
        Assert.Null(r.Error);
        // A successful run leaves Result null, ends with progress 100 and writes output scaled to
        // 160x120.
        Assert.Null(r.Result);
        Assert.Equal(100, progress[progress.Count - 1]);
        Assert.Equal("160x120", TestVideo.Size(output));
    }

    [Fact]
    public void CancelStopsConversion()
    {
        var progress = new List<int>();
        // A 60-second clip at 1280x960 keeps the conversion running long enough for the cancel to
        // land before it finishes.
        var r = Convert(TestVideo.Make("long.mp4", 60), Path.Combine(Path.GetTempPath(), "convtests", "mp4cancel.mp4"), 1280, 960, progress, true);
        Assert.True(r.Cancelled, r.Error + " " + string.Join(",", progress));
        Assert.DoesNotContain(100, progress);
    }
}
