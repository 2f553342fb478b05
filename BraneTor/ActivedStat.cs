/*
 * Sends one activation request to a URL read from the program's own configuration file, and skips
 * it when no URL is set.
 */
using System.Configuration;
using AdbTools;

namespace BraneTor
{
    /// <summary>
    /// 激活统计：启动时向统计地址发送一次请求，结果不用
    /// </summary>
    public static class ActivedStat
    {
        /// <summary>
        /// 统计地址写在 SolmerexLittleHelper.exe.config 的 appSettings "ActivedUrl" 中
        /// </summary>
        public static void ActivedRequest()
        {
            // OpenExeConfiguration with the assembly's path reads the .config file that sits next
            // to that assembly.
            Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(ActivedStat).Assembly.Location);
            KeyValueConfigurationElement url = config.AppSettings.Settings["ActivedUrl"];
            if (url == null || string.IsNullOrEmpty(url.Value))
                return;
            Proxy.WebRequest(url.Value);
        }
    }
}
