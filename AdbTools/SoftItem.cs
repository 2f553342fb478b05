/*
 * An installed app entry built on AdbObj: the base keeps the name and write time, and this class
 * adds the package name, size text, icon, permission table, version, list index and an uninstall
 * flag. The constructor fixes the inherited ft to FileType.Soft. Every other member is a plain
 * settable property that stays at its default until assigned.
 */
using System;
using System.Drawing;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using System.Data;

namespace AdbTools
{
    public class SoftItem : AdbObj
    {
        private string apkname;

        public string Apkname
        {
            get { return apkname; }
            set { apkname = value; }
        }

        private string size;

        public string Size
        {
            get { return size; }
            set { size = value; }
        }
        private Bitmap ico;

        public Bitmap Ico
        {
            get { return ico; }
            set { ico = value; }
        }

        private DataTable perssion;

        public DataTable Perssion
        {
            get { return perssion; }
            set { perssion = value; }
        }
        private string version;

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public SoftItem(string _name, string _writetime, string _apkname, string _size)
            : base(_name, _writetime)
        {
            apkname = _apkname;
            size = _size;
            ft = FileType.Soft;
        }
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        private bool isUninstall;

        public bool IsUninstall
        {
            get { return isUninstall; }
            set { isUninstall = value; }
        }
    }
}
