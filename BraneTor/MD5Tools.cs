/*
 * Writes an XML manifest of every file under a folder, giving each file's path relative to that
 * folder, its size and its lowercase MD5 hex. The manifest file itself is skipped. Any error comes
 * back as false, with the exception message in errMsg.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;

namespace BraneTor
{
    /// <summary>
    /// 安装目录文件的MD5清单
    /// </summary>
    public static class MD5Tools
    {
        /// <summary>
        /// 把 rootDir 下每个文件的相对路径、大小和MD5写入 xmlPath
        /// </summary>
        public static bool Creat_FileTree_Md5Xml(string rootDir, string xmlPath, ref string errMsg)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                XmlElement root = xd.CreateElement("Files");
                xd.AppendChild(root);
                // The root gets exactly one trailing separator, so Substring leaves a clean
                // relative path: root "C:\app" or "C:\app\" with file "C:\app\lib\a.dll" gives
                // "lib\a.dll".
                string fullRoot = Path.GetFullPath(rootDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullXml = Path.GetFullPath(xmlPath);
                using (MD5 md5 = MD5.Create())
                {
                    foreach (string file in System.IO.Directory.GetFiles(rootDir, "*", SearchOption.AllDirectories))
                    {
                        string full = Path.GetFullPath(file);
                        // Skips the manifest so an older copy inside the tree is not hashed into
                        // the new one.
                        if (full == fullXml)
                            continue;
                        byte[] hash;
                        // ReadWrite sharing lets files already open for writing elsewhere still be
                        // read.
                        using (FileStream fs = new FileStream(full, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            hash = md5.ComputeHash(fs);
                        }
                        XmlElement node = xd.CreateElement("File");
                        node.SetAttribute("path", full.Substring(fullRoot.Length));
                        node.SetAttribute("size", new FileInfo(full).Length.ToString());
                        // Hash bytes 0A FF become "0A-FF", then "0AFF", then "0aff".
                        node.SetAttribute("md5", BitConverter.ToString(hash).Replace("-", "").ToLower());
                        root.AppendChild(node);
                    }
                }
                // Saved only after every file was hashed, so a failure earlier leaves xmlPath
                // untouched.
                xd.Save(xmlPath);
                return true;
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }
    }
}
