/*
 * Lists the four states a device can be in.
 */
namespace BraneTor
{
    /// <summary>
    /// 设备状态
    /// </summary>
    public enum DeviceState
    {
        Offline,
        Online,
        Bootloader,
        Recovery
    }
}
