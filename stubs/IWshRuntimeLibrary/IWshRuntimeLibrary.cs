// Stand-in for the COM interop assembly IWshRuntimeLibrary ("Windows Script Host Object Model"),
// which Mono lacks. Only the shortcut part that ToolsForm uses: WshShell.CreateShortcut and
// IWshShortcut. Save() writes a real Windows shortcut (.lnk, MS-SHLLINK format) from the values set.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
        int WindowStyle { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string fullName;

        public WshShortcut(string fullName)
        {
            this.fullName = fullName;
            TargetPath = Arguments = WorkingDirectory = Description = IconLocation = "";
            WindowStyle = 1;
        }

        public string FullName { get { return fullName; } }
        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
        public int WindowStyle { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }

        public void Save()
        {
            // "path, index" as WSH takes it.
            string iconPath = IconLocation;
            int iconIndex = 0;
            int comma = IconLocation.LastIndexOf(',');
            if (comma >= 0 && int.TryParse(IconLocation.Substring(comma + 1).Trim(), out iconIndex))
            {
                iconPath = IconLocation.Substring(0, comma).Trim();
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // ShellLinkHeader
            uint flags = 0x02 | 0x10 | 0x80; // HasLinkInfo, HasWorkingDir, IsUnicode
            if (Description.Length > 0) flags |= 0x04; // HasName
            if (Arguments.Length > 0) flags |= 0x20; // HasArguments
            if (iconPath.Length > 0) flags |= 0x40; // HasIconLocation
            w.Write(0x4C);
            w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
            w.Write(flags);
            w.Write(0x20); // FILE_ATTRIBUTE_ARCHIVE
            w.Write(0L); w.Write(0L); w.Write(0L); // creation, access, write times
            w.Write(0); // file size
            w.Write(iconIndex);
            w.Write(WindowStyle);
            w.Write((ushort)0); w.Write((ushort)0); w.Write(0); w.Write(0); // hotkey, reserved

            // LinkInfo: a local volume and the target's base path
            byte[] basePath = Encoding.Default.GetBytes(TargetPath + "\0");
            byte[] volumeId = new byte[17];
            BitConverter.GetBytes(17).CopyTo(volumeId, 0);
            BitConverter.GetBytes(3).CopyTo(volumeId, 4); // DRIVE_FIXED
            BitConverter.GetBytes(0x10).CopyTo(volumeId, 12); // empty label at offset 16
            int headerSize = 0x1C;
            int size = headerSize + volumeId.Length + basePath.Length + 1;
            w.Write(size);
            w.Write(headerSize);
            w.Write(1); // VolumeIDAndLocalBasePath
            w.Write(headerSize);
            w.Write(headerSize + volumeId.Length);
            w.Write(0);
            w.Write(size - 1); // common path suffix: empty
            w.Write(volumeId);
            w.Write(basePath);
            w.Write((byte)0);

            // StringData, in the order the format fixes
            if (Description.Length > 0) WriteString(w, Description);
            WriteString(w, WorkingDirectory);
            if (Arguments.Length > 0) WriteString(w, Arguments);
            if (iconPath.Length > 0) WriteString(w, iconPath);
            w.Write(0); // terminal block
            File.WriteAllBytes(fullName, ms.ToArray());
        }

        private static void WriteString(BinaryWriter w, string s)
        {
            w.Write((ushort)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }
    }
}
