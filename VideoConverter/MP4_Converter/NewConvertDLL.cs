/*
 * Runs ffmpeg.exe from the application folder as a hidden child process and turns its stderr
 * status lines into BackgroundWorker progress. Convert checks the paths and picks ffmpeg arguments
 * from the output extension. It then starts the process and reads stderr asynchronously through
 * ReadFFmpegOutput, blocking for up to two hours before checking how ffmpeg ended.
 * ReadFFmpegOutput takes the total length from the header line via ParseDuration, then divides
 * each status line's time from ParseCurrentTime by it and reports only rising percentages.
 * CancelConvert and PauseConvert act on the process field from another thread while Convert is
 * blocked. Duration, CurrentTime, Progress and the last line are static, so every instance shares
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace MP4_Converter
{
    /// <summary>
    /// Runs the bundled ffmpeg.exe for one conversion at a time per instance, since each call
    /// overwrites the worker, the event args and the process field. Failures (ffmpeg's exit code
    /// included) come back as a message string in e.Result; Result is set only on failure.
    /// </summary>
    public class NewConvertDLL
    {
        /// <summary>
        /// Set by each Convert call before the process starts, because ReadFFmpegOutput uses it
        /// from the stderr callback thread to report progress.
        /// </summary>
        private BackgroundWorker Worker;//异步任务 
        /// <summary>
        /// Arguments of the DoWork call now running: failure messages are written to its Result,
        /// and CancelConvert sets its Cancel flag.
        /// </summary>
        private DoWorkEventArgs Et;//通知任务完成或出错 
        /// <summary>
        /// Non-null only from process creation until Convert's cleanup; CancelConvert and
        /// PauseConvert test it before acting.
        /// </summary>
        private Process p = null;//转换进程

        /// <summary>
        /// Zero means the length is not yet known, which also lets a header line that has only
        /// "start" be parsed in ReadFFmpegOutput.
        /// </summary>
        public static double Duration = 0;//整个视频的时间长度，以秒为单位
        public static double CurrentTime = 0;//目前已经转换成功的视频时间长度，以秒为单位
        /// <summary>
        /// Fraction from 0 to 1, rounded to two decimals; a new value is reported only when it is
        /// larger than this one.
        /// </summary>
        private static double Progress = 0;//转换进度
        /// <summary>
        /// Holds the last non-empty stderr line ffmpeg wrote.
        /// </summary>
        private static string strOutPut = "";

        public NewConvertDLL()
        { }
        /// <summary>
        /// 转换视频格式
        /// </summary>
        /// <param name="inputFile">原始文件</param>
        /// <param name="outputFile">目标文件</param>
        /// <param name="nXResolution">输出分辨率的宽度</param>
        /// <param name="nYResolution">输出分辨率的高度</param>
        /// <param name="formatsign">视频类型标识</param>
        public void Convert(string inputFile, string outputFile, int nXResolution, int nYResolution, int formatsign, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Stored before any check so that each early return below can put its message in
            // Et.Result.
            this.Worker = worker;
            this.Et = e;

            string strOutputFile = outputFile;

            //检查输入文件
            if (!System.IO.File.Exists(inputFile))
            {
                this.Et.Result = "请检查输入文件路径！";
                return;
            }
            //检查输出文件
            if (string.IsNullOrEmpty(strOutputFile.Trim()))
            {
                this.Et.Result = "请检查输出文件路径！";
                return;
            }

            // For a bare file name such as "a.mp4" this gives an empty directory, which
            // Directory.Exists rejects, so the output path must name an existing folder.
            string strpath = System.IO.Path.GetDirectoryName(outputFile);
            if (!System.IO.Directory.Exists(strpath))
            {
                this.Et.Result = "请检查输出文件路径！";
                return;
            }

            // A path ending in a separator gives an empty file name, which the next check rejects.
            strOutputFile = System.IO.Path.GetFileName(outputFile);
            if (string.IsNullOrEmpty(strOutputFile.Trim()))
            {
                this.Et.Result = "请检查输入文件名！";
                return;
            }
            // Reset so the previous run's length cannot skew this run's fractions, and so the
            // first positive fraction is reported.
            Progress = 0;
            Duration = 0;

            //设置转换时间为2个小时
            int nWaitTime = 2 * 1000 * 60 * 60;
            try
            {
                string strFormat = "";
                p = new Process();
                p.StartInfo.CreateNoWindow = true;
                // ffmpeg.exe, and the preset file used below, must sit in the same folder as the
                // application.
                p.StartInfo.FileName = Application.StartupPath + "\\ffmpeg.exe";
                p.StartInfo.WorkingDirectory = Application.StartupPath;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // Redirecting stderr requires UseShellExecute to be false.
                p.StartInfo.UseShellExecute = false;
                // Only stderr is redirected because that is where ffmpeg writes its header and
                // status lines.
                p.StartInfo.RedirectStandardError = true;
                // The handler is called once per line on a separate thread, starting after
                // BeginErrorReadLine.
                p.ErrorDataReceived += new DataReceivedEventHandler(ReadFFmpegOutput);

                // Width 640 and height 480 give "640x480" for the -s option.
                string strSize = nXResolution.ToString() + "x" + nYResolution.ToString();//视频大小分辨率

                // ToUpper makes the match case-insensitive, so "clip.Mp4" matches; an extension
                // matching no branch leaves strFormat empty.
                if (outputFile.ToUpper().EndsWith("MP4"))	//转换为.mp4格式
                {
                    // Zero selects libx264 with the fast preset file; any other value selects
                    // mpeg4 video with mono 8000 Hz audio.
                    if (formatsign == 0)
                    {
                        string strPreset = Application.StartupPath + "\\libx264-fast.ffpreset";

                        // Both paths are wrapped in double quotes so a path containing spaces
                        // stays one argument.
                        strFormat = " -i \"" + inputFile + "\"" 
                            + " -vcodec libx264 -fpre \"" + strPreset + "\""
                            + " -s " + strSize + " -ab 32000 -y"
                            + "  \"" + outputFile + "\"";
                    }
                    else
                    {
                        strFormat = "-i " + "\"" + inputFile + "\""
                            + " -y -vcodec mpeg4" + " -ab " + "12200"
                            + " -ar " + "8000" + " -ac " + "1"
                            + " -qscale " + "6" + " -r " + "29.97"
                            + " -s " + strSize + " " + "\"" + outputFile + "\"";
                    }
                }
                else if (outputFile.ToUpper().EndsWith(".FLV"))	//转换为.flv格式
                {
                    // No -f or -vcodec here, so ffmpeg chooses the container from the ".flv"
                    // extension.
                    strFormat = "-i " + "\"" + inputFile + "\""
                        + " -y -ab " + "56" + " -ar " + "22050"
                        + " -qscale " + "6" + " -r " + "29.97"
                        + " -s " + strSize + " " + "\"" + outputFile + "\"";
                }
                else if (outputFile.ToUpper().EndsWith(".MKV"))	//转换为.mkv格式
                {
                    strFormat = "-i " + "\"" + inputFile + "\""
                        + " -y " + " -ab " + "128000" + " -ar " + "8000"
                        + " -qscale " + "6" + " -r " + "29.97"
                        + " -s " + strSize + " " + "\"" + outputFile + "\"";
                }
                else if (outputFile.ToUpper().EndsWith(".AVI"))	//转换为.avi格式
                {
                    // -f avi forces the container regardless of what ffmpeg would infer.
                    strFormat = "-i " + "\"" + inputFile + "\""
                        + " -f avi" + " -y " + " -ab " + "128000" + " -ar " + "8000"
                        + " -qscale " + "6" + " -r " + "29.97"
                        + " -s " + strSize + " " + "\"" + outputFile + "\"";
                }
                else if (outputFile.ToUpper().EndsWith(".3GP"))	//转换为.3gp格式(手机视频)
                {
                    // Phone-oriented 3gp output: mpeg4 video with mono 8000 Hz audio.
                    strFormat = "-i " + "\"" + inputFile + "\""
                        + " -y -f 3gp -vcodec mpeg4" + " -ab " + "12200" + " -ar " + "8000"
                        + " -ac " + "1" + " -qscale " + "6" + " -r " + "29.97"
                        + " -s " + strSize + " " + "\"" + outputFile + "\"";
                }
                else if (outputFile.ToUpper().EndsWith(".RM"))	//转换为.rm格式
                {
                    strFormat = "-i " + "\"" + inputFile + "\""
                        + " -f rm" + " -y " + " -ab " + "128000"
                        + " -ar " + "8000" + " -qscale " + "6"
                        + " -r " + "29.97" + " -s " + strSize + " " + "\"" + outputFile + "\"";
                }
                else if (outputFile.ToUpper().EndsWith(".MOV"))	//转换为.mov格式
                {
                    strFormat = "-i " + "\"" + inputFile + "\""
                        + " -f mov" + " -y " + " -ab " + "12800" + " -ar " + "8000"
                        + " -qscale " + "6" + " -r " + "29.97"
                        + " -s " + strSize + " " + "\"" + outputFile + "\"";
                }
                else if (outputFile.ToUpper().EndsWith(".WMV"))	//转换为.wmv格式
                {
                    // A ".wmv" file is written with the asf container.
                    strFormat = "-i " + "\"" + inputFile + "\""
                        + " -f asf" + " -y " + " -ab " + "12800" + " -ar " + "8000"
                        + " -qscale " + "6" + " -r " + "29.97" + " -s " + strSize + " " + "\"" + outputFile + "\"";
                }

                p.StartInfo.Arguments = strFormat;

                //启动进程
                if (p.Start() == false)
                {
                    p.Close();
                    this.Et.Result = "转换进程启动失败！";
                    return;
                }
                // Asynchronous reading can only begin after Start; ReadFFmpegOutput starts
                // receiving lines from here.
                p.BeginErrorReadLine();
                // Blocks the worker thread; it returns early when ffmpeg finishes or is killed by
                // CancelConvert or PauseConvert.
                p.WaitForExit(nWaitTime);
                //进程异常
                if (!p.HasExited && !p.CloseMainWindow())
                {
                    // Reached when ffmpeg is still running after the two-hour wait and
                    // CloseMainWindow could not ask it to close.
                    this.Et.Result = "转换操作失败！";
                    p.Kill();
                    return;
                }
                //进度报告
                // ffmpeg's exit code tells a failed run (e.g. a corrupt input) from a finished one.
                if (p.ExitCode != 0)
                {
                    this.Et.Result = "转换操作失败！";
                }
                else if (!Worker.CancellationPending)
                {
                    // Skipped after a cancel, so a cancelled run never shows completion;
                    // ReportProgress throws if the worker does not report progress, and the catch
                    // below turns that into the result message.
                    Worker.ReportProgress(100);
                }
                // Clearing p after disposal means a later CancelConvert or PauseConvert finds no
                // process and does nothing.
                p.Close();
                p.Dispose();
                p = null;
            }
            catch (Exception ee)
            {
                p.Close();
                p.Dispose();
                p = null;
                // Any exception, such as a failed start, becomes the result message instead of
                // reaching the worker.
                this.Et.Result = ee.Message;
            }
        }

        /// <summary>
        /// 转换视频格式
        /// </summary>
        /// <param name="inputFile">原始文件</param>
        /// <param name="outputFile">目标文件</param>
        public void Convert(string inputFile, string outputFile, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Same flow as the other overload, but the output is always libx264 at 320x240,
            // whatever the output extension.
            this.Worker = worker;
            this.Et = e;

            string strOutputFile = outputFile;

            //检查输入文件
            if (!System.IO.File.Exists(inputFile))
            {
                this.Et.Result = "请检查输输入文件路径！";
                return;
            }
            //检查输出文件
            if (string.IsNullOrEmpty(strOutputFile.Trim()))
            {
                this.Et.Result = "请检查输入文件路径！";
                return;
            }

            string strpath = System.IO.Path.GetDirectoryName(outputFile);
            if (!System.IO.Directory.Exists(strpath))
            {
                this.Et.Result = "请检查输出文件路径！";
                return;
            }

            strOutputFile = System.IO.Path.GetFileName(outputFile);
            if (string.IsNullOrEmpty(strOutputFile.Trim()))
            {
                this.Et.Result = "请检查输入文件名！";
                return;
            }
            strOutputFile = strOutputFile.Replace(System.IO.Path.GetExtension(strOutputFile), ".jpg");
            Progress = 0;
            Duration = 0;
            //设置转换时间为2个小时
            int nWaitTime = 2 * 1000 * 60 * 60;
            try
            {
                string strFormat = "";
                p = new Process();
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = Application.StartupPath + "\\ffmpeg.exe";
                p.StartInfo.WorkingDirectory = Application.StartupPath;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardError = true;
                p.ErrorDataReceived += new DataReceivedEventHandler(ReadFFmpegOutput);

                string strPreset = Application.StartupPath + "\\libx264-fast.ffpreset";
                // The output path is passed exactly as the caller gave it.
                strFormat = " -i \"" + inputFile + "\"" + " -vcodec libx264 -fpre \"" + strPreset + "\""
                    + " -s 320x240" + " -y " + " \"" + outputFile + "\"";
                p.StartInfo.Arguments = strFormat;

                //启动进程
                if (p.Start() == false)
                {
                    p.Close();
                    this.Et.Result = "转换进程启动失败！";
                    return;
                }
                p.BeginErrorReadLine();
                p.WaitForExit(nWaitTime);
                //进程异常
                if (!p.HasExited && !p.CloseMainWindow())
                {
                    p.Kill();
                    this.Et.Result = "转换操作失败！";
                    return;
                }
                //进度报告
                // ffmpeg's exit code tells a failed run (e.g. a corrupt input) from a finished one.
                if (p.ExitCode != 0)
                {
                    this.Et.Result = "转换操作失败！";
                }
                else if (!Worker.CancellationPending)
                {
                    Worker.ReportProgress(100);
                }
                p.Close();
                p.Dispose();
                p = null;
            }
            catch (Exception ee)
            {
                p.Close();
                p.Dispose();
                p = null;
                this.Et.Result = ee.Message;
            }
        }

        #region 取消和暂停操作
        /// <summary>
        /// 取消正在进行的操作
        /// </summary>
        public void CancelConvert()
        {
            // Reads the field once, so Convert clearing p concurrently cannot leave Kill called on
            // null.
            Process running = p;
            if (running != null)
            {
                // Cancel is set before the kill, so the caller's completed event reports
                // Cancelled.
                // Convert closes and clears p itself once the killed process has exited.
                Et.Cancel = true;
                // A second 取消, or one while ffmpeg is ending, finds the process gone already.
                try { running.Kill(); }
                catch (InvalidOperationException) { }
            }
        }

        /// <summary>
        /// 暂停正在进行的操作
        /// </summary>
        public void PauseConvert()
        {
            // This stops the process the same way as cancelling, but it leaves Et.Cancel unset, so
            // the run ends with its failure message. No state is kept for a later resume. Convert
            // closes and clears p itself once the killed process has exited.
            if (p != null)
            {
                p.Kill();
            }
        }
        #endregion

        #region 读入转换过程数据
        /// <summary>
        /// 读入转换过程数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="outLine"></param>
        private void ReadFFmpegOutput(object sender, DataReceivedEventArgs outLine)
        {
            // Data is null when the stream ends; empty lines carry nothing to parse.
            if (string.IsNullOrEmpty(outLine.Data) == false)
            {
                strOutPut = outLine.Data;
                // && binds tighter than ||, so any line containing "Duration" is always parsed,
                // while a line with only "start" is parsed only while Duration is still 0.
                // A line without a readable length ("Duration: N/A", or no comma) leaves Duration as it is.
                if (strOutPut.Contains("Duration") || strOutPut.Contains("start") && Duration == 0)
                {
                    try
                    {
                        Duration = ParseDuration(strOutPut);
                    }
                    catch (Exception)
                    {
                    }
                    // Header lines return here, so they are never treated as status lines.
                    return;
                }

                // Status lines carry "frame=" and "time="; "frametime" is excluded so it does not
                // count as a status line.
                if (strOutPut.Contains("frame") && strOutPut.Contains("time") && !strOutPut.Contains("frametime"))
                {
                    double tProgress = 0;

                    // E.g. "frame= 100 ... time=45.25 bitrate= 92.7kbits/s" gives 45.25; with
                    // Duration 90.5 the fraction is 0.50 and 50 is reported.
                    CurrentTime = ParseCurrentTime(strOutPut);

                    // Rounds to two decimals by formatting and parsing again; both steps use the
                    // current culture, so the round trip agrees.
                    tProgress = System.Convert.ToDouble((CurrentTime / Duration).ToString("0.00"));

                    // Only a fraction strictly above the last one and within (0, 1] is reported,
                    // so the bar never moves back and repeated values are skipped.
                    if (tProgress <= 1 && tProgress > 0 && tProgress > Progress)
                    {
                        Progress = tProgress;
                        Worker.ReportProgress((int)(Progress * 100));
                    }

                    // The value came from parsing "0.99", so this exact comparison can match; a
                    // run whose last status line lands at 99% then shows 100.
                    if (tProgress == 0.99)
                    {
                        Worker.ReportProgress(100);
                    }
                }
                else if (strOutPut.Contains("Avg QP") && strOutPut.Contains("size"))
                {
                    // A line containing both "Avg QP" and "size" is taken as the encoder's closing
                    // summary and reported as 100%.
                    Worker.ReportProgress(100);
                }
            }
        }
        #endregion

        #region 解析视频时间信息
        /// <summary>
        /// Expects the ffmpeg header line, e.g. "  Duration: 00:01:30.50, start: 0.000000, ...".
        /// Cutting at the first comma and removing spaces gives "Duration:00:01:30.50", which
        /// splits into hours 0, minutes 1 and seconds 30.50, for 0*3600 + 1*60 + 30.5 = 90.5. A
        /// line without a comma or a time throws; ReadFFmpegOutput then keeps the Duration it has.
        /// </summary>
        private double ParseDuration(string strDuration)
        {
            double nDuration = 0;
            string strtmpDuration = strDuration;

            strtmpDuration = strtmpDuration.Remove(strtmpDuration.IndexOf(','));
            strtmpDuration = strtmpDuration.Replace(" ", "");

            string[] arrstrDuration = strtmpDuration.Split(':');
            string strHour = arrstrDuration[1];
            string strMin = arrstrDuration[2];
            string strSec = arrstrDuration[3];

            nDuration = System.Convert.ToDouble(strHour) * 60 * 60;
            nDuration += System.Convert.ToDouble(strMin) * 60;
            nDuration += System.Convert.ToDouble(strSec);
            return nDuration;
        }

        /// <summary>
        /// Expects the time as plain seconds between "time=" and "bitrate"; it returns 0 when no
        /// "bitrate" follows, and a 0 fraction is never reported.
        /// </summary>
        private double ParseCurrentTime(string strCurrentTime)
        {
            double nCurrentTime = 0;
            string strtmpCurrentTime = strCurrentTime;

            // Adding 5 skips the five characters of "time=".
            strtmpCurrentTime = strtmpCurrentTime.Substring(strtmpCurrentTime.IndexOf("time=") + 5);
            if (strtmpCurrentTime.IndexOf("bitrate") < 0)
            {
                return 0;
            }
            strtmpCurrentTime = strtmpCurrentTime.Remove(strtmpCurrentTime.IndexOf("bitrate"));
            strtmpCurrentTime = strtmpCurrentTime.Replace(" ", "");

            nCurrentTime = System.Convert.ToDouble(strtmpCurrentTime);
            return nCurrentTime;
        }
        #endregion

    }
}
