using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace GarviLin
{
    /// <summary>
    /// 添加列表项委托
    /// </summary>
    /// <param name="si"></param>
    public delegate void AddListItemHandler(AdbTools.SoftItem si);

    /// <summary>
    /// 状态枚举
    /// </summary>
    public enum ControlState
    {
        /// <summary>
        /// 传输状态
        /// </summary>
        Working = 0,
        /// <summary>
        /// 传输完成状态
        /// </summary>
        Complete = 1,
        /// <summary>
        /// 空闲状态
        /// </summary>
        Free = 2,
        /// <summary>
        /// 传输失败状态
        /// </summary>
        Error = 3,
    }

    /// <summary>
    /// 删除类型枚举
    /// </summary>
    public enum DeleteType
    {
        /// <summary>
        /// 卸载软件
        /// </summary>
        Uninstall = 0,
        /// <summary>
        /// 删除文件
        /// </summary>
        DeleteFile = 1,
        /// <summary>
        /// 删除电子书
        /// </summary>
        DeleteEbook = 2,
        DeleteEbookMessage = DeleteEbook,
    }

    /// <summary>
    /// 贴图样式枚举
    /// </summary>
    public enum PrcType
    {
        /// <summary>
        /// 文件类型
        /// </summary>
        Image = 0,
        /// <summary>
        /// 色块类型
        /// </summary>
        Color = 1,
        /// <summary>
        /// 色渐类型
        /// </summary>
        LinearGradien = 2,
    }

    //结构体
    public struct RECT
    {

        /// <summary>
        /// Sequential layout follows declaration order, so this struct lies in memory as right,
        /// left, bottom, top. Anything that reads or marshals it by position sees that order, and
        /// reordering the fields changes it.
        /// </summary>
        public Int32 right;
        public Int32 left;
        public Int32 bottom;
        public Int32 top;
    }

    /// <summary>
    /// 进度文字统计类型
    /// </summary>
    public enum ShowTextStatly
    {
        /// <summary>
        /// 传输量统计
        /// </summary>
        Sum = 0,
        /// <summary>
        /// 占整体进度统计
        /// </summary>
        Prc = 1,
    }
}
