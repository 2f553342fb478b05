namespace RegistryHelper
{
    /// <summary>
    /// 文件类型注册信息
    /// </summary>
    public class FileTypeRegInfo
    {
        /// <summary>
        /// 扩展名，如 ".apk"
        /// </summary>
        public string ExtendName;
        /// <summary>
        /// 说明
        /// </summary>
        public string Description;
        /// <summary>
        /// 关联的程序
        /// </summary>
        public string ExePath;
        /// <summary>
        /// 图标
        /// </summary>
        public string IcoPath;

        public FileTypeRegInfo(string extendName)
        {
            this.ExtendName = extendName;
        }
    }
}
