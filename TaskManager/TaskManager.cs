using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;
namespace TaskManager
{
    #region 枚举结构

    /// <summary>
    /// 文件枚举类型
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// 图片
        /// </summary>
        Image = 0,
        /// <summary>
        /// 音频
        /// </summary>
        Audio = 1,
        /// <summary>
        /// 视频
        /// </summary>
        Video = 2,
        /// <summary>
        /// 软件
        /// </summary>
        Software = 3,
        /// <summary>
        /// 游戏
        /// </summary>
        Game = 4,
        /// <summary>
        /// 文件
        /// </summary>
        File = 5,
        /// <summary>
        /// 文件上传
        /// </summary>
        FileDownload = 6,
        /// <summary>
        /// 电子书类型
        /// </summary>
        Ebook = 7,
        /// <summary>
        /// WIFI兼容软件类型
        /// </summary>
        WifiSoftware = 8,
        Toum = 9,
        Ordinary = FileDownload,
        Install = Software,
        MoveApk = WifiSoftware,
        WallPaper = Image,
        EBook = Ebook,
        PD_电子书模块 = Ebook,
    }

    #endregion
    /// <summary>
    /// 自定义ToolStrip状态枚举
    /// </summary>
    enum TaskManagerState
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 热 即鼠标移动到图标上方 
        /// </summary>
        Hot = 1,
        /// <summary>
        /// 活动
        /// </summary>
        Active = 2,
        /// <summary>
        /// 按下 
        /// </summary>
        Pressed = 3,
        /// <summary>
        /// 无效
        /// </summary>
        Disabled = 4,
    }
}
