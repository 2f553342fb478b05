/*
 * Plain data holders for items listed from the phone. AdbObj carries a name, write time, path and
 * kind flag, and Directory is the same object preset to the Directory kind.
 */
using System;

namespace AdbTools
{
    /// <summary>
    /// 手机上的对象（软件、音乐、目录）：名称、路径、修改时间
    /// </summary>
    public class AdbObj
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        public enum FileType { Soft, Sound, Directory, File }

        /// <summary>
        /// Defaults to File; subclasses or callers overwrite it to mark the kind.
        /// </summary>
        public FileType ft = FileType.File;

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string writeTime;
        public string WriteTime
        {
            get { return writeTime; }
            set { writeTime = value; }
        }

        private string path;
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Path is not set here and stays null until assigned.
        /// </summary>
        public AdbObj(string _name, string _writetime)
        {
            name = _name;
            writeTime = _writetime;
        }
    }

    /// <summary>
    /// 手机上的目录（如SD卡根目录）
    /// </summary>
    public class Directory : AdbObj
    {
        public Directory(string _name, string _writetime)
            : base(_name, _writetime)
        {
            ft = FileType.Directory;
        }
    }
}
