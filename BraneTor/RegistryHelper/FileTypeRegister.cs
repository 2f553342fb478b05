/*
 * Writes file-association keys under HKEY_CLASSES_ROOT: the extension key points to a type name,
 * and the type key carries the description, the icon and the open command.
 */
using Microsoft.Win32;

namespace RegistryHelper
{
    /// <summary>
    /// 在 HKEY_CLASSES_ROOT 下注册文件关联
    /// </summary>
    public static class FileTypeRegister
    {
        /// <summary>
        /// 扩展名 → 关联名（说明、图标、打开命令）
        /// </summary>
        public static void RegisterFileType(FileTypeRegInfo regInfo)
        {
            // The type name is the extension minus its first character, upper-cased, so ".apk"
            // gives "APK_FileType".
            string relationName = regInfo.ExtendName.Substring(1).ToUpper() + "_FileType";

            RegistryKey root = Registry.ClassesRoot;
            RegistryKey fileTypeKey = root.CreateSubKey(regInfo.ExtendName);
            fileTypeKey.SetValue("", relationName);
            fileTypeKey.Close();

            RegistryKey relationKey = root.CreateSubKey(relationName);
            relationKey.SetValue("", regInfo.Description);

            RegistryKey iconKey = relationKey.CreateSubKey("DefaultIcon");
            iconKey.SetValue("", regInfo.IcoPath);
            iconKey.Close();

            RegistryKey commandKey = relationKey.CreateSubKey("shell").CreateSubKey("open").CreateSubKey("command");
            // Both the program path and %1 are quoted; the shell replaces %1 with the opened
            // file's path, so paths with spaces stay whole.
            commandKey.SetValue("", "\"" + regInfo.ExePath + "\" \"%1\"");
            commandKey.Close();
            relationKey.Close();
        }
    }
}
