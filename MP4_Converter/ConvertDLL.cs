/*
 * Runs the ffmpeg.exe beside the application, either to read a media file's length or to re-encode
 * a file to MPEG-4 at a chosen frame size while reporting progress through a BackgroundWorker.
 * GetTotalTime starts ffmpeg with only an input, reads its whole error stream, and cuts the
 * "Duration" entry into an hh:mm:ss string. Convert takes the worker and the DoWorkEventArgs of
 * its DoWork handler, checks the paths and starts ffmpeg. ReadFFmpegOutput then parses each
 * error-stream line as it arrives: first the total length, then the elapsed time, with their ratio
 * turned into a percentage. Failures come back as text in the DoWorkEventArgs Result, and
 * CancelConvert kills the running process from another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using MP4_Converter.Properties;

namespace MP4_Converter
{
    public class ConvertDLL
    {
        /// <summary>
        /// 后台执行辅助处理线程
        /// </summary>
        private BackgroundWorker Worker;
        /// <summary>
        /// 后台执行辅助处理线程接入参数
        /// </summary>
        private DoWorkEventArgs Et;
        /// <summary>
        /// 视频持续长度
        /// </summary>
        private static double Duration = 0;
        /// <summary>
        /// 当前处理到的视频帧
        /// </summary>
        private static double CurrentTime = 0;
        /// <summary>
        /// 转换进程
        /// </summary>
        private  Process p;
        /// <summary>
        /// 视频转换进度
        /// </summary>
        private static double Progress = 0;
        /// <summary>
        /// 定义超时退出时间
        /// </summary>
        private static int TIME_OUT = 1000 * 60 * 120;
        /// <summary>
        /// Set by Convert once ffmpeg has ended; while true, ReadFFmpegOutput ignores incoming
        /// lines. Like Duration and Progress it is static, so all instances share it, and Convert
        /// resets all three at the start of a run.
        /// </summary>
        private static bool isOver = false;

        /// <summary>
        /// 读取文件的同时，将输出信息按行读到strOutPut输出
        /// </summary>
        private string strOutPut = "";
        /// <summary>
        /// Holds the last hh:mm:ss string built by FindFileDuration.
        /// </summary>
        private string TotalTime = "";
        /// <summary>
        /// Process used only by GetTotalTime, kept apart from p so a length query does not replace
        /// the handle that CancelConvert kills.
        /// </summary>
        private Process pt;

        /// <summary>
        /// 获取格式为00:07:31类型的时间字符
        /// </summary>
        public string GetTotalTime(string inputFile)
        {
            if (!File.Exists(inputFile))
            {
                return "";
            }
            try
            {
                string strParms = "";
                pt = new Process();
                pt.StartInfo.CreateNoWindow = true;
                pt.StartInfo.FileName = Application.StartupPath + "\\ffmpeg.exe";
                pt.StartInfo.WorkingDirectory = Application.StartupPath;
                pt.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                pt.StartInfo.UseShellExecute = false;
                pt.StartInfo.RedirectStandardError = true;
                // Only an input is given, so ffmpeg just prints the file's header, including the
                // Duration entry, to its error stream and ends.
                strParms = " -i \"" + inputFile + "\"";
                pt.StartInfo.Arguments = strParms;
                if (!pt.Start())
                {
                    pt.Close();
                    pt.Dispose();
                    pt = null;
                    return "";
                }

                // ReadToEnd returns once ffmpeg closes the stream; reading before waiting keeps a
                // full pipe from stalling the process.
                string strRst = pt.StandardError.ReadToEnd();
                // TIME_OUT is 1000 * 60 * 120 = 7,200,000 ms, two hours.
                pt.WaitForExit(TIME_OUT);
                if (!pt.HasExited)
                {
                    if (!pt.CloseMainWindow())
                    {
                        pt.Kill();
                        return "";
                    }
                }
                pt.Close();
                pt.Dispose();
                pt = null;
                // FindFileDuration throws on a header it cannot cut up; the catch below turns that
                // into "".
                return FindFileDuration(strRst);
            }
            catch(Exception e)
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
            FileInfo f = new FileInfo(inputFile);
            // Bytes divided by 1,048,576 with two decimals, e.g. 5,767,168 bytes gives "5.50M".
            // FileInfo.Length throws if the file does not exist.
            return (f.Length / (1024.0 * 1024)).ToString("0.00") + "M";
        }
        /// <param name="inputFile">文件位置</param>
        /// <param name="nXResolution">X轴分辨率</param>
        /// <param name="nYResolution">Y轴分辨率</param>
        public void Convert(string inputFile,
                             string outputFile,
                             int nXResolution,
                             int nYResolution,
                             BackgroundWorker worker,
                             DoWorkEventArgs e)
        {
            // Kept in fields because ReadFFmpegOutput and CancelConvert use them from other
            // threads.
            Worker = worker;
            Et = e;

			// Duration 0 makes ReadFFmpegOutput parse the new file's length instead of keeping the
			// previous run's.
			Progress = 0;
            Duration = 0;
            isOver = false;
            string _outputFile = outputFile;
            // Each check writes a message to Et.Result and returns before ffmpeg starts; the
            // output directory must already exist.
            if (!File.Exists(inputFile))
            {
                Et.Result = "请检查输入文件路径！";
                return;
            }

            if (string.IsNullOrEmpty(_outputFile.Trim()))
            {
                Et.Result = "请检查输出文件路径！";
                return;
            }

            string strOutputPath = Path.GetDirectoryName(outputFile);
            string strOutputFile;
            if (!Directory.Exists(strOutputPath))
            {
                Et.Result = "请检查输出文件路径！";
                return;
            }
            strOutputFile = Path.GetFileName(outputFile);

            if (string.IsNullOrEmpty(strOutputFile.Trim()))
            {
                Et.Result = "请检查输入文件名！";
                return;
            }

            _outputFile = _outputFile.Replace(Path.GetExtension(_outputFile),".jpg");
            try
            {
                string strParms = "";
                p = new Process();
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = Application.StartupPath + "\\ffmpeg.exe";
                p.StartInfo.WorkingDirectory = Application.StartupPath;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardError = true;//重定向错误输出流
                // Attached before Start; lines arrive only after BeginErrorReadLine.
                p.ErrorDataReceived += new DataReceivedEventHandler(ReadFFmpegOutput);
                string sResolution = nXResolution.ToString() + "x" + nYResolution.ToString();
                // For C:\a.avi, C:\b.mp4 and 320x240 this gives -i "C:\a.avi" -vcodec mpeg4 -s
                // 320x240 -y "C:\b.mp4"; the quotes keep paths with spaces whole, and -y lets
                // ffmpeg overwrite an existing output.
                strParms = " -i \"" + inputFile+"\" -vcodec mpeg4 " + " -s " + sResolution + " -y " + " \"" + outputFile+ "\"";
                p.StartInfo.Arguments = strParms;
                if (!p.Start())
                {
                    p.Close();
                    Et.Result = "转换进程启动失败！";
                    return;
                }
                // Each error-stream line is now passed to ReadFFmpegOutput on a thread-pool thread
                // while this thread waits.
                p.BeginErrorReadLine();
                //异步超时阻塞，最大等待时间为TIME_OUT
                p.WaitForExit(TIME_OUT);
                if (!p.HasExited)
                {
                    {
                        if (!p.CloseMainWindow())
                        {
                            Et.Result = "转换操作失败！";
                            p.Kill();
                            return;
                        }
                    }
                }
                // A timed WaitForExit can return before every redirected line is handled; isOver
                // makes late lines be ignored.
                isOver = true;
                // A run that ffmpeg ends with an error (e.g. a corrupt input) is reported as failed;
                // after a cancel, the final 100 is not reported.
                if (p.ExitCode != 0)
                {
                    Et.Result = "转换操作失败！";
                }
                else if (!Worker.CancellationPending)
                {
                    // On success nothing is written to Et.Result.
                    Worker.ReportProgress(100);
                }
            }
            catch (Exception ex)
            {
                Et.Result = ex.Message;
            }
            // Setting p to null tells CancelConvert that no conversion is running.
            p.Close();
            p.Dispose();
            p = null;
        }

        public void Convert(string inputFile,
                             string outputFile,                           
                             BackgroundWorker worker,
                             DoWorkEventArgs e)
        {
            // Uses a 320x240 frame size.
            Convert(inputFile, outputFile,320, 240, worker, e);
        }


        public void CancelConvert()
        {
            // Copied to a local because Convert sets p to null on the worker thread; the local
            // cannot turn null between the check and Kill.
            Process running = p;
            if (running != null)
            {
                // Setting Cancel on the DoWork arguments makes the worker report the run as
                // cancelled; killing ffmpeg lets Convert's wait return.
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
        /// <summary>
        /// 读取ffmpeg的输出流信息，解析视频转换进度
        /// </summary>
        private void ReadFFmpegOutput(Object sender, DataReceivedEventArgs outLine)
        {

            // A null Data marks the end of the stream and is skipped along with empty lines.
            if (!string.IsNullOrEmpty(outLine.Data))
            {
                if (!isOver)
                {
                    strOutPut = outLine.Data;
                    if (strOutPut.Contains("Duration") ||
                        strOutPut.Contains("start"))
                    {
                        // Only the first line containing "Duration" or "start" sets the total
                        // length, and later matches fall through to the progress checks. A line
                        // without a readable length ("Duration: N/A", or no comma) leaves it 0.
                        if (Duration == 0)
                        {
                            //解析视频持续长度
                            try
                            {
                                // "  Duration: 00:07:31.45, start: 0.000000, ..." gives 0*3600 +
                                // 7*60 + 31.45 = 451.45 seconds.
                                Duration = ParseDuration(strOutPut);
                            }
                            catch (Exception)
                            {
                            }
                            // The line that supplies the length is not checked for progress.
                            return;
                        }
                    }
                    if (strOutPut.Contains("frame") &&
                        strOutPut.Contains("time"))
                    {
                        double prog = 0;
                        //解析当前时间
                        CurrentTime = ParseCurrentTime(strOutPut);
                        // With Duration 451.45 and CurrentTime 225.72, the ratio 0.49998 rounds to
                        // "0.50", so 50 is reported; 0.996 rounds to 1.00, so 100 can be reported
                        // before ffmpeg finishes.
                        prog = System.Convert.ToDouble((CurrentTime / Duration).ToString("0.00"));
                        //对一个数字转为两位小数操作可能会四舍五入
                        if (prog <= 1 && prog > 0 && prog > Progress)
                        {
                            //设置进展状况
                            Progress = prog;
                            // The checks let Progress only grow and stay within 0–1.
                            // ReportProgress throws unless the worker has WorkerReportsProgress
                            // set.
                            Worker.ReportProgress((int)(Progress * 100));
                        }
                    }
                    else if (strOutPut.Contains("Avg QP") &&
                        strOutPut.Contains("size"))
                    {
                        // A summary line holding "Avg QP" and "size" reports 100 whatever Progress
                        // is.
                        Worker.ReportProgress(100);
                    }
                }
            }

        }
        /// <summary>
        /// 从初次扫描时视频信息中找到文件Duration信息
        /// </summary>
        /// <param name="strOutPut"></param>
        private string FindFileDuration(string strOutPut)
        {
            string strScan = strOutPut;
            if (strScan.Contains("Duration") ||
                strScan.Contains("start"))
            {
                // From "  Duration: 00:07:31.45, start: ..." the steps leave
                // "Duration:00:07:31.45", split into "Duration", "00", "07", "31.45". If only
                // "start" occurs, IndexOf gives -1 and Remove throws, which GetTotalTime turns
                // into "".
                strScan = strScan.Remove(0, strScan.IndexOf("Duration"));
                strScan = strScan.Remove(strScan.IndexOf(','));
                strScan = strScan.Replace(" ", "");
                string[] dura = strScan.Split(':');
                string h = dura[1];
                string m = dura[2];
                string ss_ms = dura[3];
                // ToString("00") rounds the seconds: 31.45 gives "00:07:31", 31.5 would give "32".
                TotalTime = h + ":"; TotalTime += m + ":"; TotalTime += System.Convert.ToDouble(ss_ms).ToString("00");
                 return TotalTime;
            }
            return "";
        }
        /// <summary>
        /// 解析FFmpeg报告的视频持续长度信息
        /// </summary>
        /// <param name="strDuration"></param>
        private double ParseDuration(string strDuration)
        {
            double seconds = 0;
            string strScan = strDuration;
            // Nothing before the first colon is removed, so the line must begin, after spaces,
            // with the label; a line without a comma makes Remove throw, which the caller
            // swallows, leaving Duration 0.
            strScan = strScan.Remove(strScan.IndexOf(','));
            strScan = strScan.Replace(" ", "");
            string[] dura = strScan.Split(':');
            string h = dura[1];
            string m = dura[2];
            string ss_ms = dura[3];
            //转换为秒为单位
            seconds = System.Convert.ToDouble(h) * 60 * 60;
            seconds += (System.Convert.ToDouble(m) * 60);
            seconds += System.Convert.ToDouble(ss_ms);

            return seconds;
        }
        /// <summary>
        /// 解析FFmpeg报告的视频转换进展情况
        /// </summary>
        /// <param name="strCurrentTime"></param>
        private double ParseCurrentTime(string strCurrentTime)
        {
            double currTime = 0;
            string strScan = strCurrentTime;
            // The +5 skips the five characters of "time="; the text up to "bitrate" must parse as
            // seconds, e.g. "time=225.72 bitrate=" gives 225.72, and a line without "bitrate"
            // makes Remove throw.
            strScan = strScan.Substring(strScan.IndexOf("time=") + 5);
            strScan = strScan.Remove(strScan.IndexOf("bitrate"));
            strScan = strScan.Replace(" ", "");
            currTime = System.Convert.ToDouble(strScan);

            return currTime;

        }
    }
}
