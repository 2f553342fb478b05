using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;

namespace USBClassLibrary
{
    /// <summary>
    /// Turns WM_DEVICECHANGE messages forwarded from a form into arrival, removal and change
    /// events, and lists attached USB devices.
    /// </summary>
    public class USBClass    //Used for check USB Devices
    {
        #region Definitions
        public delegate void USBDeviceEventHandler(object sender, EventArgs e);
        public event USBDeviceEventHandler USBDeviceChanged;
        public event USBDeviceEventHandler USBDeviceArrival;
        public event USBDeviceEventHandler USBDeviceRemove;

        public struct DeviceProperties
        {
            public string FriendlyName;
            public string DeviceProduct;
            public string InstanceID;
            public string DeviceSerialNumber;
            public string DeviceManufacturer;
            public string HardID;
            public string DiskName;
        }

        /// <summary>
        /// Maps drive root to the VID/PID part of the instance ID. It is filled on arrival and
        /// emptied on remove-complete, and LoadUSBDevice reads it as a fallback.
        /// </summary>
        private Hashtable htInstanceDrive = new Hashtable();
        /// <summary>
        /// Field order and 32-bit sizes must match the native volume broadcast header, since
        /// PtrToStructure copies it field by field from LParam.
        /// </summary>
        public struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
        }
        #endregion

        public USBClass()
        {
            
        }

        /// <summary>
        /// Must be called from the WndProc of the Form
        /// to process the events that perform USBClasee
        /// </summary>
        /// <param name="m"></param>
        public void ProcessWindowsMessage(ref Message m)
        {
            const int WM_DEVICECHANGE = 0x219;

            const int DBT_DEVICEARRIVAL = 0x8000;
            const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
            int unitMask;

            if (m.Msg == WM_DEVICECHANGE)
            {
                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:
                        DEV_BROADCAST_VOLUME v = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_VOLUME));
                        unitMask = v.dbcv_unitmask;
                        // The unit mask is formatted as bare hex so DriveLetterFromUnitMask can match it as
                        // text, e.g. 0x10 becomes "10", which is E:\.
                        string unitMaskHex = unitMask.ToString("x");

                        // A mask with no bit or more than one bit set yields an empty string, so
                        // no mapping is recorded but the events below still fire.
                        string driveLetter = DriveLetterFromUnitMask(unitMaskHex);

                        if (!string.IsNullOrEmpty(driveLetter))
                        {
                            string cid = USB.FindInstanceIDByDriveLetter(driveLetter);
                            if (!string.IsNullOrEmpty(cid))
                            {
                                // Keyed by drive root such as "E:\" and valued by the 17
                                // characters after "USB\", e.g. "VID_1234&PID_5678". A second
                                // arrival for a letter already mapped replaces its entry. An
                                // instance ID shorter than 21 characters throws here.
                                htInstanceDrive[driveLetter] = cid.Substring(4, 17);
                            }
                        }

                        // Events fire for every arrival, whether or not a drive letter or instance
                        // ID was resolved.
                        EventArgs e = new EventArgs();
                        if (USBDeviceArrival != null)
                            USBDeviceArrival(this, e); //Raise USBDeviceArrival event
                        if (USBDeviceChanged != null)
                            USBDeviceChanged(this, e); //Raise USBDeviceChanged event
                        break;

                    case DBT_DEVICEREMOVECOMPLETE:
                        DEV_BROADCAST_VOLUME v2 = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_VOLUME));
                        unitMask = v2.dbcv_unitmask;
                        string unitMaskHex2 = unitMask.ToString("x");

                        string driveLetter2 = DriveLetterFromUnitMask(unitMaskHex2);

                        if (!string.IsNullOrEmpty(driveLetter2))
                        {
                            // A letter is mapped only if this instance saw its arrival, so a drive
                            // attached earlier has no entry here.
                            if (htInstanceDrive.ContainsKey(driveLetter2))
                            {
                                htInstanceDrive.Remove(driveLetter2);
                            }
                        }

                        // Only USBDeviceRemove is raised on removal; USBDeviceChanged fires on
                        // arrival alone.
                        EventArgs e2 = new EventArgs();
                        if (USBDeviceRemove != null)
                            USBDeviceRemove(this, e2); //Raise USBDeviceRemove event
                        
                        break;
                }
            }
        }


        /// <summary>
        /// For using with the RescanTimer
        /// </summary>
        /// <param name="source"></param>
        /// <param name="t"></param>
        public void theout(Object source, ElapsedEventArgs t)
        {

        }
        
        /// <summary>
        /// <para>Search all USB Devices connected and return his properties.</para>
        /// </summary>
        /// <returns></returns>
        public ReadOnlyCollection<DeviceProperties> LoadUSBDevice()
        {
            List<DeviceProperties> list = new List<DeviceProperties>();
            ReadOnlyCollection<String> usbInstanceID = USB.GetUsbInstanceID();
            ReadOnlyCollection<String> hidInstanceID = USB.GetHidInstanceID();
            Hashtable htDriveLetters = USB.FindDriveLetter();
            USB.USBDevice dev = null;
            string temp = string.Empty;

            foreach (string id in usbInstanceID)
            {
                // Only instance IDs of the form "USB\VID..." are listed; Substring(4, 17) takes
                // the VID/PID part after "USB\".
                if (id.StartsWith(@"USB\VID"))
                {
                    string vidPid = id.Substring(4, 17);
                    bool isHid = false;

                    // If the device is also listed in the HidInstanceID array, it is a Human Interface device and must be skipped
                    foreach (string hidID in hidInstanceID)
                    {
                        // Matching is by VID/PID text, so any USB entry whose VID/PID appears
                        // inside a HID instance ID is skipped as well.
                        if (hidID.Contains(vidPid))
                        {
                            isHid = true;
                            break;
                        }
                    }

                    if (!isHid)
                    {
                        dev = USB.FindDeviceByInstanceID(id, temp);
                        if (dev != null)
                        {
                            DeviceProperties structDevice = new DeviceProperties();
                            structDevice.DeviceManufacturer = dev.Manufacturer;
                            structDevice.DeviceProduct = dev.Product;
                            
                            structDevice.DeviceSerialNumber = dev.SerialNumber;
                            // An empty serial number is reported as "?".
                            if (structDevice.DeviceSerialNumber.Equals(""))
                            {
                                structDevice.DeviceSerialNumber = "?";
                            }

                            string hardID = dev.InstanceID;
                            hardID = hardID.Substring(4, 17);
                            structDevice.HardID = hardID;

                            // Builds the form CheckIfDriverInstalled documents:
                            // "VID_1234&PID_5678" becomes "VID=1234&PID=5678&SysID=" followed by
                            // USB.GetOSVersion(). HardID keeps the underscore form.
                            hardID = hardID.Replace("_", "=");
                            hardID = hardID + "&SysID=" + USB.GetOSVersion();

                            structDevice.InstanceID = hardID;

                            // The letter comes first from the table USB.FindDriveLetter builds,
                            // then falls back to the letters recorded at arrival. The first
                            // arrival entry with the same VID/PID wins, so drives sharing a
                            // VID/PID get the same letter.
                            structDevice.DiskName = (string)htDriveLetters[id.Substring(4, 17)];
                            
                            if (structDevice.DiskName == null)
                            {
                                foreach (DictionaryEntry de in htInstanceDrive)
                                {
                                    string s = (string)de.Value;
                                    if (s.Equals(id.Substring(4, 17)))
                                    {
                                        structDevice.DiskName = (string)de.Key;
                                        break;
                                    }
                                }
                            }
                            list.Add(structDevice);
                        }
                    }
                } 
            }
            return list.AsReadOnly();
        }

        /// <summary>
        /// Returns true if a driver is installed for the device described by this
        /// hardware ID and serial number
        /// </summary>
        /// <param name="hardID">A hardware ID in the form XXXX=XXXXX&SysID=XXXXXX</param>
        /// <returns></returns>
        public static bool CheckIfDriverInstalled(string hardID, string SerialNumber)
        {
            bool found = false;

            RegistryKey USBDevicesKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB");
            // The keys are named "VID_1234&PID_5678", so "VID=1234&PID=5678&SysID=..." is matched
            // without its SysID part and with '_' for '='; the underscore form passes unchanged.
            string keyID = hardID.Split(new string[] { "&SysID=" }, StringSplitOptions.None)[0].Replace("=", "_");
            // The result is true only if at least one subkey name contains keyID, ignoring case,
            // and every instance under each such key has a non-empty Driver value. The first
            // instance without one returns false at once.
            foreach (string keyName in USBDevicesKey.GetSubKeyNames())
            {
                if (keyName.ToUpper().Contains(keyID.ToUpper()))
                {
                    RegistryKey deviceKey = USBDevicesKey.OpenSubKey(keyName);
                    string[] instanceNames = deviceKey.GetSubKeyNames();
                    foreach (string instanceName in instanceNames)
                    {
                        RegistryKey instanceKey = deviceKey.OpenSubKey(instanceName);
                        string driverDesc = (string)instanceKey.GetValue("Driver");
                        if (string.IsNullOrEmpty(driverDesc))
                        {
                            return false;
                        }
                    }
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Match a DriveLetter
        /// </summary>
        /// <param name="unitMask"></param>
        /// <returns></returns>
        public string DriveLetterFromUnitMask(string unitMask)
        {
            /*
             * http://msdn.microsoft.com/library/default.asp?url=/library/en-us/wmisdk/wmi/win32_logicaldisk.asp
             * 
             * To prevent conflicts with storage aggregations formed by RAID,
             * hardware snapshot, or hardware mirroring, the unit mask should always specify only a single logical unit.
             * 
             * UnitMask 0x0001 = Drive A01
             * UnitMask 0x0002 = Drive B02
             * UnitMask 0x0004 = Drive C03
             * ...
             * UnitMask 0x0020 = Drive F06
             * UnitMask 0x0040 = Drive G07
             * ...
             * 
             * */
            string a = "";
            // Each case is one bit of the unit mask, bit n naming the letter n places after A: "1"
            // is A:\, "20" is F:\, "2000000" is Z:\. Zero, several bits or anything else returns
            // "".
            switch (unitMask)
            {
                case "1":
                    a = @"A:\";
                    break;
                case "2":
                    a = @"B:\";
                    break;
                case "4":
                    a = @"C:\";
                    break;
                case "8":
                    a = @"D:\";
                    break;
                case "10":
                    a = @"E:\";
                    break;
                case "20":
                    a = @"F:\";
                    break;
                case "40":
                    a = @"G:\";
                    break;
                case "80":
                    a = @"H:\";
                    break;
                case "100":
                    a = @"I:\";
                    break;
                case "200":
                    a = @"J:\";
                    break;
                case "400":
                    a = @"K:\";
                    break;
                case "800":
                    a = @"L:\";
                    break;
                case "1000":
                    a = @"M:\";
                    break;
                case "2000":
                    a = @"N:\";
                    break;
                case "4000":
                    a = @"O:\";
                    break;
                case "8000":
                    a = @"P:\";
                    break;
                case "10000":
                    a = @"Q:\";
                    break;
                case "20000":
                    a = @"R:\";
                    break;
                case "40000":
                    a = @"S:\";
                    break;
                case "80000":
                    a = @"T:\";
                    break;
                case "100000":
                    a = @"U:\";
                    break;
                case "200000":
                    a = @"V:\";
                    break;
                case "400000":
                    a = @"W:\";
                    break;
                case "800000":
                    a = @"X:\";
                    break;
                case "1000000":
                    a = @"Y:\";
                    break;
                case "2000000":
                    a = @"Z:\";
                    break;

                default:
                    break;
            }
            return a;
        }
    }
}
