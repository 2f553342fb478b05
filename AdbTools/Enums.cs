/*
 * Option sets shared across the program. Several members are aliases with equal values, so they
 * compare equal and can't both be case labels in one switch.
 */
using System;

namespace AdbTools
{
    /// <summary>
    /// 客户端连接方式；WiFi、androidClient、ADBSocket 都是不经adb、直接通过网络连接手机助手
    /// </summary>
    public enum NetType
    {
        USB = 0,
        WiFi = 1,
        /// <summary>
        /// Both aliases equal WiFi (1), so NetType.ADBSocket == NetType.WiFi is true.
        /// </summary>
        androidClient = WiFi,
        ADBSocket = WiFi
    }

    /// <summary>
    /// 客户端类型（显示在设备列表中）
    /// </summary>
    public enum ClientType
    {
        未装驱动 = 0,
        USB = 1,
        ADB = 2
    }

    /// <summary>
    /// SD卡状态：none 无卡；charge 通过手机助手访问；disk 作为磁盘挂载在电脑上
    /// </summary>
    public enum SDCardState
    {
        none = 0,
        charge = 1,
        OuterSD = charge,
        Internal = charge,
        disk = 2,
        ClientDisk = disk,
        IsSDcard = disk,
        External = disk
    }

    /// <summary>
    /// 操作结果
    /// </summary>
    public enum ErrorType
    {
        Noting = 0,
        /// <summary>
        /// 属性就绪 and Noting share the value 0, while 卸载失败 is 10.
        /// </summary>
        属性就绪 = Noting,
        卸载失败 = 10
    }

    /// <summary>
    /// 关闭主窗口时的动作
    /// </summary>
    public enum CloseType
    {
        Ask = 0,
        AskClose = Ask,
        MinToNotify = 1,
        ClostToHiden = MinToNotify,
        CloseToMin = MinToNotify,
        CloseApplication = 2,
        ClostToClose = CloseApplication,
        CloseToClose = CloseApplication
    }
}
