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
            using (RegistryKey root = Registry.LocalMachine.OpenSubKey(EnumKey + enumerator))
            {
                if (root != null)
                {
                    foreach (string device in root.GetSubKeyNames())
                    {
                        foreach (string instance in SubKeyNames(root, device))
                        {
                            if (Exists(root, device + "\\" + instance + "\\Control"))
                                list.Add((enumerator + "\\" + device + "\\" + instance).ToUpper());
                        }
                    }
                }
            }
            return list.AsReadOnly();
        }

        // Keys are closed after reading: Mono's registry reads a key from disk again only once no handle to it is
        // open, and the adb stand-in (another process) writes the phones' entries.
        private static string[] SubKeyNames(RegistryKey parent, string name)
        {
            using (RegistryKey key = parent.OpenSubKey(name))
                return key == null ? new string[0] : key.GetSubKeyNames();
        }

        private static bool Exists(RegistryKey parent, string name)
        {
            using (RegistryKey key = parent.OpenSubKey(name))
                return key != null;
        }

        /// <summary>
        /// "E:\" (or a folder a disk is mounted on) → the USB device that holds the disk mounted there, from MountedDevices
        /// ("\??\USBSTOR#Disk&amp;...#&lt;serial&gt;&amp;0#{...}") back to Enum\USB; "" if none.
        /// </summary>
        public static string FindInstanceIDByDriveLetter(string driveLetter)
        {
            byte[] data;
            using (RegistryKey mounted = Registry.LocalMachine.OpenSubKey(@"SYSTEM\MountedDevices"))
            {
                if (mounted == null)
                    return "";
                data = mounted.GetValue(@"\DosDevices\" + driveLetter.TrimEnd('\\')) as byte[];
            }
            if (data == null)
                return "";
            string[] parts = Encoding.Unicode.GetString(data).Split('#');
            if (parts.Length < 3 || !parts[0].ToUpper().EndsWith("USBSTOR"))
                return "";
            // The USBSTOR instance is the USB instance (its serial, or its ParentIdPrefix) followed by "&<lun>".
            string storInstance = parts[2];
            string serial = storInstance.Substring(0, Math.Max(storInstance.LastIndexOf('&'), 0));
            using (RegistryKey usb = Registry.LocalMachine.OpenSubKey(EnumKey + "USB"))
            {
                if (usb == null)
                    return "";
                foreach (string device in usb.GetSubKeyNames())
                {
                    foreach (string instance in SubKeyNames(usb, device))
                    {
                        string prefix;
                        using (RegistryKey key = usb.OpenSubKey(device + "\\" + instance))
                            prefix = key.GetValue("ParentIdPrefix") as string;
                        if (instance.Equals(serial, StringComparison.OrdinalIgnoreCase)
                            || (!string.IsNullOrEmpty(prefix) && storInstance.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)))
                            return (@"USB\" + device + "\\" + instance).ToUpper();
                    }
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
            string[] names;
            using (RegistryKey mounted = Registry.LocalMachine.OpenSubKey(@"SYSTEM\MountedDevices"))
            {
                if (mounted == null)
                    return ht;
                names = mounted.GetValueNames();
            }
            foreach (string name in names)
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
            USBDevice dev = new USBDevice();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(EnumKey + instanceID))
            {
                if (key == null)
                    return null;
                dev.Manufacturer = RegistryText(key.GetValue("Mfg"));
                dev.Product = RegistryText(key.GetValue("DeviceDesc"));
            }
            dev.InstanceID = instanceID;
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
