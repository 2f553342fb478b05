/*
 * Holds preformatted usage texts, each starting empty: the strsd fields describe the SD card and
 * the strm fields the phone memory. User has no members.
 */
using System;

namespace AdbTools
{
    /// <summary>
    /// 手机内存与SD卡的使用情况（已格式化的文字）：总量、视频、图片、电子书、其他、音乐、剩余
    /// </summary>
    public class Prememorry
    {
        public string strsdsum = "", strsdmov = "", strsdpic = "", strsdbook = "", strsdother = "", strsdmu = "", strsdfree = "";
        public string strmsum = "", strmmov = "", strmpic = "", strmbook = "", strmother = "", strmmu = "", strmfree = "";
    }

    /// <summary>
    /// 当前用户
    /// </summary>
    public class User
    {
    }
}
