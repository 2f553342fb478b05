/*
 * Reads the package name, label, version and icon path of an APK by running the bundled aapt with
 * "d badging" and pulling quoted values out of its text output. GetIco then uses the icon path to
 * find the matching entry inside the APK's zip data and decode it. UnZipEbook unpacks an e-book
 * archive into a text file and a cover image. It renames the cover after the book so both share
 * one base name, and uses CopyFileReSetnameDisc so an existing book is not overwritten. No state
 * is kept between calls.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace AdbTools
{
    /// <summary>
    /// APK 与电子书压缩包的处理
    /// </summary>
    public static class APKHelper
    {
        /// <summary>
        /// 用 aapt 读取 APK 的 "d badging" 信息
        /// </summary>
        private static string GetBadging(string apkPath)
        {
            Process proc = new Process();
            // aapt.exe is looked up under the apktool folder next to the program's base directory,
            // and the APK path is quoted in the arguments so spaces survive.
            proc.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "\\apktool\\aapt.exe";
            proc.StartInfo.Arguments = "d badging \"" + apkPath + "\"";
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.StandardOutputEncoding = Encoding.UTF8;
            proc.Start();
            // Reading all output before WaitForExit keeps aapt from blocking on a full stdout
            // pipe; the 3-second wait only limits how long the exit is awaited after that.
            string outputText = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit(3000);
            proc.Close();
            return outputText;
        }

        /// <summary>
        /// 取 info 中 key 之后第一个单引号内的值，没有时返回 ""
        /// </summary>
        private static string GetValue(string info, string key)
        {
            int start = info.IndexOf(key);
            if (start < 0)
                return "";
            // The search starts after the key. With key "package: name=" and text package:
            // name='com.a.b' versionCode='3', open is the quote right after name= and close is the
            // next quote, so the result is com.a.b.
            int open = info.IndexOf("'", start + key.Length);
            int close = open < 0 ? -1 : info.IndexOf("'", open + 1);
            if (close < 0)
                return "";
            return info.Substring(open + 1, close - open - 1);
        }

        /// <summary>
        /// 读取 APK 的包名、显示名称和版本
        /// </summary>
        public static void GetAPKInfor(string apkPath, out string packageName, out string displayName, out string versionName)
        {
            string info = GetBadging(apkPath);
            packageName = GetValue(info, "package: name=");
            versionName = GetValue(info, "versionName=");
            // An empty label falls back to the package name, so displayName is only empty when no
            // package name was found either.
            displayName = GetValue(info, "application: label=");
            if (displayName == "")
                displayName = packageName;
        }

        /// <summary>
        /// 读取 APK 的图标，没有时返回 null
        /// </summary>
        public static Bitmap GetIco(string apkPath)
        {
            try
            {
                // The icon= value is a path inside the archive, such as res/drawable/icon.png, and
                // is compared exactly with entry names below. Any failure, including aapt or image
                // decoding errors, ends in the null at the bottom.
                string icopath = GetValue(GetBadging(apkPath), "icon=");
                if (icopath == "")
                    return null;
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(apkPath)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (icopath.Equals(theEntry.Name))
                        {
                            // Bitmap 需要可定位的流，先读到内存
                            MemoryStream ms = new MemoryStream();
                            // CopyTo copies just the current entry, because ZipInputStream reports
                            // end of stream at each entry's boundary.
                            s.CopyTo(ms);
                            ms.Position = 0;
                            return new Bitmap(ms);
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 目标文件已存在时，返回 "名称(1).扩展名" 这样一个尚不存在的路径
        /// </summary>
        public static string CopyFileReSetnameDisc(string targetPath)
        {
            string dir = Path.GetDirectoryName(targetPath);
            string name = Path.GetFileNameWithoutExtension(targetPath);
            string ext = Path.GetExtension(targetPath);
            string path = targetPath;
            // Counting starts at 1 and stops at the first free name. With book.txt and book(1).txt
            // present the result is book(2).txt; if targetPath itself is free, it comes back
            // unchanged.
            for (int i = 1; File.Exists(path); i++)
            {
                path = Path.Combine(dir, name + "(" + i + ")" + ext);
            }
            return path;
        }

        /// <summary>
        /// 解开电子书压缩包：书放到 destDir，封面放到同级的 "destDir名Image" 目录，命名为 书名.png
        /// </summary>
        public static void UnZipEbook(string zipPath, string destDir, out string bookPath, out string picPath)
        {
            bookPath = "";
            picPath = "";
            // Trailing slashes are trimmed so the image folder is a sibling: C:\Books\Ebook\ gives
            // C:\Books\EbookImage.
            string imageDir = destDir.TrimEnd('\\', '/') + "Image";
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipPath)))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Only the file-name part of each entry is used, so folders inside the archive
                    // are flattened; directory entries and names ending in a slash are skipped.
                    string fileName = Path.GetFileName(theEntry.Name);
                    if (!theEntry.IsFile || fileName == string.Empty)
                        continue;
                    string target;
                    // Any entry not ending in .txt (case-insensitive) is treated as the cover and
                    // saved with a .png extension whatever its real format. When several entries
                    // of one kind exist, the last one written is the one reported.
                    if (Path.GetExtension(fileName).ToLower() == ".txt")
                    {
                        // Books get a fresh name when the file already exists, while covers are
                        // overwritten in place.
                        target = CopyFileReSetnameDisc(Path.Combine(destDir, fileName));
                        bookPath = target;
                    }
                    else
                    {
                        target = Path.Combine(imageDir, Path.GetFileNameWithoutExtension(fileName) + ".png");
                        picPath = target;
                    }
                    System.IO.Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (FileStream fs = File.Create(target))
                    {
                        s.CopyTo(fs);
                    }
                }
            }
            // 封面按书的名称保存，与磁盘方式下电子书列表查找封面的方式一致
            if (bookPath != "" && picPath != "")
            {
                // Example: the book is saved as novel(1).txt and cover.jpg as cover.png; the cover
                // is then moved to novel(1).png. Any older file of that name is deleted first,
                // because File.Move fails when the target exists.
                string pic = Path.Combine(imageDir, Path.GetFileNameWithoutExtension(bookPath) + ".png");
                if (pic != picPath)
                {
                    if (File.Exists(pic))
                        File.Delete(pic);
                    File.Move(picPath, pic);
                    picPath = pic;
                }
            }
        }
    }
}
