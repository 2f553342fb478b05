/*
 * Writes a new zip archive from a list of files, each stored under its bare file name at the
 * chosen compression level.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace AdbTools
{
    /// <summary>
    /// 打包文件
    /// </summary>
    public static class ZipClass
    {
        /// <summary>
        /// 把 files 平放进新建的压缩包 zipPath
        /// </summary>
        /// <param name="level">压缩级别 0-9</param>
        /// <param name="blockSize">每次读写的字节数</param>
        public static void ZipFile(string zipPath, int level, int blockSize, string[] files)
        {
            using (ZipOutputStream zs = new ZipOutputStream(File.Create(zipPath)))
            {
                zs.SetLevel(level);
                // blockSize sets the buffer length; with zero, Read returns 0 at once and each
                // entry is written empty.
                byte[] buffer = new byte[blockSize];
                foreach (string file in files)
                {
                    // Only the file name is kept, so two files with the same name in different
                    // folders become two entries with one name.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                    // Each entry gets the time of zipping, not the source file's modification
                    // time.
                    entry.DateTime = DateTime.Now;
                    zs.PutNextEntry(entry);
                    using (FileStream fs = File.OpenRead(file))
                    {
                        int n;
                        while ((n = fs.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            zs.Write(buffer, 0, n);
                        }
                    }
                    zs.CloseEntry();
                }
                zs.Finish();
            }
        }
    }
}
