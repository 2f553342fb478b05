using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Microsoft.Win32;

namespace USBClassLibrary
{
    /// <summary>
    /// Reads the USB, HID and disk entries Windows keeps in the registry (HKLM\SYSTEM\CurrentControlSet\Enum
    /// and HKLM\SYSTEM\MountedDevices), the same way USBClass.CheckIfDriverInstalled reads them.
    /// Instance IDs are given in upper case, as Windows writes them (Mono's registry keeps key names in lower case).
    /// </summary>
    public static class USB
    {
        private const string EnumKey = @"SYSTEM\CurrentControlSet\Enum\";

        public class USBDevice
        {
            public string Manufacturer = "";
            public string Product = "";
            public string SerialNumber = "";
            public string InstanceID = "";
        }

        /// <summary>
        /// Instance IDs such as "USB\VID_0BB4&amp;PID_0C02\SH0BTPL00001" of the devices now present
        /// (Windows keeps the volatile "Control" subkey only while a device is attached).
        /// </summary>
        public static ReadOnlyCollection<string> GetUsbInstanceID()
        {
            return GetInstanceIDs("USB");
        }

        public static ReadOnlyCollection<string> GetHidInstanceID()
        {
            return GetInstanceIDs("HID");
        }

        private static ReadOnlyCollection<string> GetInstanceIDs(string enumerator)
        {
            List<string> list = new List<string>();
            RegistryKey root = Registry.LocalMachine.OpenSubKey(EnumKey + enumerator);
            if (root != null)
            {
                foreach (string device in root.GetSubKeyNames())
                {
                    RegistryKey key = root.OpenSubKey(device);
                    foreach (string instance in key.GetSubKeyNames())
                    {
                        RegistryKey inst = key.OpenSubKey(instance);
                        if (inst.OpenSubKey("Control") != null)
                            list.Add((enumerator + "\\" + device + "\\" + instance).ToUpper());
                    }
                }
            }
            return list.AsReadOnly();
        }

        /// <summary>
        /// "E:\" → the USB device that holds the disk mounted there, from MountedDevices
        /// ("\??\USBSTOR#Disk&amp;...#&lt;serial&gt;&amp;0#{...}") back to Enum\USB; "" if none.
        /// </summary>
        public static string FindInstanceIDByDriveLetter(string driveLetter)
        {
            RegistryKey mounted = Registry.LocalMachine.OpenSubKey(@"SYSTEM\MountedDevices");
            if (mounted == null)
                return "";
            byte[] data = mounted.GetValue(@"\DosDevices\" + driveLetter.Substring(0, 2).ToUpper()) as byte[];
            if (data == null)
                return "";
            string[] parts = Encoding.Unicode.GetString(data).Split('#');
            if (parts.Length < 3 || !parts[0].ToUpper().EndsWith("USBSTOR"))
                return "";
            // The USBSTOR instance is the USB instance (its serial, or its ParentIdPrefix) followed by "&<lun>".
            string storInstance = parts[2];
            string serial = storInstance.Substring(0, Math.Max(storInstance.LastIndexOf('&'), 0));
            RegistryKey usb = Registry.LocalMachine.OpenSubKey(EnumKey + "USB");
            if (usb == null)
                return "";
            foreach (string device in usb.GetSubKeyNames())
            {
                RegistryKey key = usb.OpenSubKey(device);
                foreach (string instance in key.GetSubKeyNames())
                {
                    string prefix = key.OpenSubKey(instance).GetValue("ParentIdPrefix") as string;
                    if (instance.Equals(serial, StringComparison.OrdinalIgnoreCase)
                        || (!string.IsNullOrEmpty(prefix) && storInstance.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)))
                        return (@"USB\" + device + "\\" + instance).ToUpper();
                }
            }
            return "";
        }

        /// <summary>
        /// "VID_xxxx&amp;PID_xxxx" → "X:\" for every drive letter in MountedDevices that belongs to a USB device.
        /// </summary>
        public static Hashtable FindDriveLetter()
        {
            Hashtable ht = new Hashtable();
            RegistryKey mounted = Registry.LocalMachine.OpenSubKey(@"SYSTEM\MountedDevices");
            if (mounted == null)
                return ht;
            foreach (string name in mounted.GetValueNames())
            {
                if (!name.StartsWith(@"\DosDevices\"))
                    continue;
                string drive = name.Substring(12) + "\\";
                string id = FindInstanceIDByDriveLetter(drive);
                if (id.Length >= 21)
                    ht[id.Substring(4, 17)] = drive;
            }
            return ht;
        }

        /// <summary>
        /// The device's Mfg and DeviceDesc texts (after the ';' of "@usb.inf,%key%;text"); the serial
        /// is the instance name unless Windows made it up (it then holds '&amp;'). Null if the key is missing.
        /// </summary>
        public static USBDevice FindDeviceByInstanceID(string instanceID, string unknown)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(EnumKey + instanceID);
            if (key == null)
                return null;
            USBDevice dev = new USBDevice();
            dev.InstanceID = instanceID;
            dev.Manufacturer = RegistryText(key.GetValue("Mfg"));
            dev.Product = RegistryText(key.GetValue("DeviceDesc"));
            string instance = instanceID.Substring(instanceID.LastIndexOf('\\') + 1);
            dev.SerialNumber = instance.Contains("&") ? "" : instance;
            return dev;
        }

        private static string RegistryText(object value)
        {
            string s = value as string ?? "";
            return s.Substring(s.LastIndexOf(';') + 1);
        }

        /// <summary>
        /// Windows version as "major.minor", e.g. "6.1".
        /// </summary>
        public static string GetOSVersion()
        {
            return Environment.OSVersion.Version.ToString(2);
        }
    }
}
