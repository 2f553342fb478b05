/*
 * Pairs a device serial number with its DeviceState; the constructor stores both as given in
 * public, writable fields.
 */
namespace BraneTor
{
    public class Device
    {
        public string mSerialNumber;
        public DeviceState mState;
        public Device(string serialNumber, DeviceState deviceState)
        {
            this.mSerialNumber = serialNumber;
            this.mState = deviceState;
        }
    }
}
