/*
 * Drives the ffmpeg.exe in the application folder. GetTotalTime runs it on an input alone, reads
 * the header from standard error and returns the length as h:m:ss. Convert, run inside a
 * BackgroundWorker's DoWork, transcodes to MPEG-4 at a given size while ReadFFmpegOutput turns
 * each time= line into a percentage for ReportProgress; failures go into the DoWork result.
 * Duration, Progress and isOver are static and shared by all instances, so Convert resets them per
 * run, and CancelConvert acts only while p holds a running conversion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace MP4_Converter
{
    public class ConvertDLL
    {
        /// <summary>
        /// Length of the input in seconds, parsed from the first header line; 0 means not yet
        /// known.
        /// </summary>
        private static double Duration = 0;
        private static double CurrentTime = 0;
        private static double Progress = 0;
        private Process p = null;
        private Process pt = null;
        /// <summary>
        /// Milliseconds: 7,200,000 is two hours, the longest either process is waited on.
        /// </summary>
        private static int TIME_OUT = 7200000;

        private string strOutPut = "";
        private string TotalTime = "";
        /// <summary>
        /// Set once ffmpeg has exited, after which late output lines are ignored.
        /// </summary>
        private static Boolean isOver = false;

        /// <summary>
        /// Kept so ReadFFmpegOutput can report progress and CancelConvert can flag the run.
        /// </summary>
        private System.ComponentModel.BackgroundWorker Worker = null;
        private System.ComponentModel.DoWorkEventArgs Et = null;

        public ConvertDLL()
        {

        }

        public string GetTotalTime(string inputFile)
        {
            // Returns "" for a missing file, a failed start, a timeout that needs a kill, or any
            // exception.
            if (!File.Exists(inputFile))
            {
                return "";
            }

            try
            {
                string strParam = "";
                pt = new Process();
                pt.StartInfo.CreateNoWindow = true;
                pt.StartInfo.FileName = Application.StartupPath + "\\ffmpeg.exe";
                pt.StartInfo.WorkingDirectory = Application.StartupPath;
                pt.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pt.StartInfo.UseShellExecute = false;
                pt.StartInfo.RedirectStandardError = true;

                strParam = @" -i """ + inputFile;
                pt.StartInfo.Arguments = strParam;
                if (pt.Start() == false)
                {
                    pt.Close();
                    pt.Dispose();
                    pt = null;
                    return "";
                }

                // The whole stream is read before waiting, so ffmpeg cannot block on a full pipe
                // while this thread waits for it to exit.
                string strOutPut = pt.StandardError.ReadToEnd();

                pt.WaitForExit(TIME_OUT);
                if (!pt.HasExited)
                {
                    // After the timeout, a process that does not take a close request is killed;
                    // one that does goes on to parsing.
                    if (!pt.CloseMainWindow())
                    {
                        pt.Kill();
                        return "";
                    }
                }

                pt.Close();
                pt.Dispose();
                pt = null;

                return FindFileDuration(strOutPut);
            }
            catch (Exception ex)
            {
                // pt is already null when the header could not be read (e.g. "Duration: N/A").
                if (pt != null)
                {
                    pt.Close();
                    pt.Dispose();
                }
                pt = null;
                return "";
            }
        }

        public string GetFileSize(string inputFile)
        {
            FileInfo info = new FileInfo(inputFile);
            // Bytes over 1024², two decimals: 5,242,880 bytes gives "5.00M". A missing file makes
            // Length throw, and that is not caught here.
            return  (info.Length/Math.Pow(1024,2)).ToString("0.00") + "M";
        }

        public void Convert(string inputFile, string outputFile, int nXResolution, int nYResolution, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            // Every early return leaves its message in Et.Result; a successful run leaves Result
            // untouched.
            Worker = worker;
            Et = e;
            // Reset per run, because ReadFFmpegOutput only reports a value above the current
            // Progress and takes Duration only while it is 0.
            Progress = 0;
            Duration = 0;
            isOver = false;

            string tmpOutputFile = outputFile;
            if (!File.Exists(inputFile))
            {
                Et.Result = "请检查输入文件路径！";
                return;
            }

            if (string.IsNullOrEmpty(tmpOutputFile.Trim()))
            {
                Et.Result = "请检查输出文件路径！";
                return;
            }

            string strFilePath = Path.GetDirectoryName(outputFile);
            if (!Directory.Exists(strFilePath))
            {
                Et.Result = "请检查输出文件路径！";
                return;
            }

            string strFileName = Path.GetFileName(outputFile);
            if (string.IsNullOrEmpty(strFileName.Trim()))
            {
                Et.Result = "请检查输入文件名！";
                return;
            }

            tmpOutputFile = tmpOutputFile.Replace(Path.GetExtension(tmpOutputFile), ".jpg");

            try
            {
                string strParam = "";
                p = new Process();
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = Application.StartupPath + "\\ffmpeg.exe";
                p.StartInfo.WorkingDirectory = Application.StartupPath;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = false;

                p.StartInfo.RedirectStandardError = true;

                p.ErrorDataReceived += new DataReceivedEventHandler(ReadFFmpegOutput);
                string presetFile = Application.StartupPath + "\\libx264-fast.ffpreset";
                string strResolution = nXResolution.ToString() + "x" + nYResolution.ToString();

                // -s takes WxH, e.g. 320x240, and -y overwrites an existing output without asking.
                strParam = @" -i """ + inputFile + @""" -vcodec mpeg4  -s " + strResolution + @" -y  """ + outputFile + @"""";
                p.StartInfo.Arguments = strParam;
                if (p.Start() == false)
                {
                    p.Close();
                    Et.Result = "转换进程启动失败！";
                    return;
                }

                // From here each error line raises ErrorDataReceived on another thread, which
                // calls ReadFFmpegOutput while this thread waits.
                p.BeginErrorReadLine();

                p.WaitForExit(TIME_OUT);
                if (!p.HasExited)
                {
                    if (!p.CloseMainWindow())
                    {
                        Et.Result = "转换操作失败！";
                        p.Kill();
                        return;
                    }
                }

                // Output lines still delivered after this point report nothing.
                isOver = true;
                // A run that ffmpeg ends with an error (e.g. a corrupt input) is reported as failed;
                // a cancelled run does not report completion.
                if (p.ExitCode != 0)
                {
                    Et.Result = "转换操作失败！";
                }
                else if (!Worker.CancellationPending)
                {
                    Worker.ReportProgress(100);
                }
            }
            catch (Exception ex)
            {
                Et.Result = ex.Message;
            }

            p.Close();
            p.Dispose();
            p = null;
        }

        public void Convert(string inputFile, string outputFile, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            Convert(inputFile, outputFile, 320, 240, worker, e);
        }

        public void CancelConvert()
        {
            // A local copy, because Convert may null p on its own thread between the check and the
            // Kill.
            Process running = p;
            if (running != null)
            {
                // Marks the DoWork run as cancelled, and the Kill makes Convert's wait return
                // early.
                Et.Cancel = true;
                Progress = 0;
                // A second cancel, or one while ffmpeg is ending, finds the process gone already.
                try { running.Kill(); }
                catch (InvalidOperationException) { }
            }
        }

        public void PauseConvert()
        {
            if (p != null)
            {

            }
        }

        //正在转换文件信息回显
        private void ReadFFmpegOutput(object sender, DataReceivedEventArgs outLine)
        {
            // Data is null once the stream ends; after isOver is set nothing more is parsed.
            if (string.IsNullOrEmpty(outLine.Data) || isOver)
            {
                return;
            }

            strOutPut = outLine.Data;
            // Duration is taken only from the first matching header line, while it is still 0; a
            // line without a readable length ("Duration: N/A", or no comma) leaves it 0.
            if ((strOutPut.Contains("Duration") || strOutPut.Contains("start")) && (Duration == 0))
            {
                try
                {
                    Duration = ParseDuration(strOutPut);
                }
                catch (Exception)
                {
                }
                return;
            }

            // Progress lines carry "frame" and "time". With CurrentTime 30 and Duration 120 the
            // ratio 0.25 reports 25; a value must lie in (0, 1] and exceed the last one, so
            // reports only rise.
            if (strOutPut.Contains("frame") && strOutPut.Contains("time") && !strOutPut.Contains("frametime"))
            {
                double tt = 0;
                CurrentTime = ParseCurrentTime(strOutPut);
                tt = System.Convert.ToDouble((CurrentTime / Duration).ToString("0.00"));
                if (tt <= 1 && tt > 0 && tt > Progress)
                {
                    Progress = tt;
                    Worker.ReportProgress((int)(Progress * 100));
                }
            }
            else if (strOutPut.Contains("Avg QP") && strOutPut.Contains("size"))
            {
                Worker.ReportProgress(100);
            }
        }

        private string FindFileDuration(string strOutPut)
        {
            // Works on the whole header, from "Duration" to the next comma: "Duration:
            // 00:01:23.45, start: ..." becomes "Duration:00:01:23.45", splits into Duration, 00,
            // 01 and 23.45, and returns "00:01:23" with seconds rounded to whole. Text with
            // "start" but no "Duration" throws, which GetTotalTime turns into "".
            string duration = strOutPut;
            if (duration.Contains("Duration") || duration.Contains("start"))
            {
                duration = duration.Remove(0, duration.IndexOf("Duration"));
                duration = duration.Remove(duration.IndexOf(','));
                duration = duration.Replace(" ", "");
                string[] rt = duration.Split(':');
                string h = rt[1];
                string m = rt[2];
                string s = rt[3];

                TotalTime = h + ":";
                TotalTime += m + ":";
                TotalTime += System.Convert.ToDouble(s).ToString("00");

                return TotalTime;
            }
            return "";

        }

        //解析转换文件总播放时间
        private double ParseDuration(string strDuration)
        {
            // Works on the line as given, so the part before its first colon is dropped: "
            // Duration: 00:01:23.45, start: 0.000" gives 0×3600 + 1×60 + 23.45 = 83.45 seconds.
            double dResult = 0;
            string duration = strDuration;
            duration = duration.Remove(duration.IndexOf(','));
            duration = duration.Replace(" ", "");
            string[] rt = duration.Split(':');
            string h = rt[1];
            string m = rt[2];
            string s = rt[3];

            dResult = System.Convert.ToDouble(h) * 60 * 60;
            dResult += System.Convert.ToDouble(m) * 60;
            dResult += System.Convert.ToDouble(s);

            return dResult;
        }

        //解析获得转换文件当前进度
        private double ParseCurrentTime(string strCurrentTime)
        {
            double dResult = 0d;
            string time = strCurrentTime;
            // Takes the text between "time=" and "bitrate": "... time=4.00 bitrate=..." gives 4.0;
            // a line without "bitrate" gives 0, which ReadFFmpegOutput does not report.
            time = time.Substring(time.IndexOf("time=") + 5);
            if (time.IndexOf("bitrate") < 0)
            {
                return 0d;
            }
            time = time.Remove(time.IndexOf("bitrate"));
            time = time.Replace(" ", "");
            dResult = System.Convert.ToDouble(time);
            return dResult;
        }
    }
}
