// Stand-in for the old Windows ffmpeg.exe (about 2010) that 005 ConvertDLL, 010 NewConvertDLL and the
// TaskManager's TaskPanel start from Application.StartupPath. It hands its arguments on to Debian's
// /usr/bin/ffmpeg (Windows '\' path separators become '/') and copies ffmpeg's stderr line by line,
// rewriting it in the old form those parsers read: "time=00:01:02.50" becomes "time=62.50" (plain
// seconds) and "time=N/A" becomes "time=0.00". Progress lines that ffmpeg ends with '\r' are written
// as lines of their own. The exit code is ffmpeg's. ffmpeg runs under "setpriv --pdeathsig KILL", so
// it ends when this process is killed (the converters' cancel).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

static class Program
{
    static readonly Regex Time = new Regex(@"time=(-?)(\d+):(\d+):(\d+(?:\.\d+)?)");

    static int Main(string[] args)
    {
        StringBuilder cmd = new StringBuilder();
        string file = "/usr/bin/ffmpeg";
        if (File.Exists("/usr/bin/setpriv"))
        {
            cmd.Append("--pdeathsig KILL -- /usr/bin/ffmpeg");
            file = "/usr/bin/setpriv";
        }
        foreach (string a in args)
            cmd.Append(" \"").Append(a.Replace('\\', '/').Replace("\"", "\\\"").Replace("$", "\\$").Replace("`", "\\`")).Append('"');

        ProcessStartInfo psi = new ProcessStartInfo(file, cmd.ToString().TrimStart());
        psi.UseShellExecute = false;
        psi.RedirectStandardError = true;
        Process p = Process.Start(psi);

        TextWriter err = Console.Error;
        StringBuilder line = new StringBuilder();
        int c;
        while ((c = p.StandardError.Read()) >= 0)
        {
            if (c == '\r' || c == '\n')
            {
                if (line.Length > 0)
                {
                    err.WriteLine(OldForm(line.ToString()));
                    err.Flush();
                }
                line.Length = 0;
            }
            else
                line.Append((char)c);
        }
        if (line.Length > 0)
            err.WriteLine(OldForm(line.ToString()));
        err.Flush();
        p.WaitForExit();
        return p.ExitCode;
    }

    static string OldForm(string s)
    {
        s = s.Replace("time=N/A", "time=0.00");
        return Time.Replace(s, m =>
        {
            double sec = int.Parse(m.Groups[2].Value) * 3600 + int.Parse(m.Groups[3].Value) * 60
                + double.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture);
            return "time=" + m.Groups[1].Value + sec.ToString("0.00", CultureInfo.InvariantCulture);
        });
    }
}
