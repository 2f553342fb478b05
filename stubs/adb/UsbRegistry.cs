// Stand-in for what Windows records of the phones plugged in by USB, read by the program's USB class (009 USB.cs)
// from the registry (here Mono's). Each "adb devices" brings it up to date: a phone whose card is mounted on the PC
// (phone.txt sdcard=disk) gets the entries Windows writes for a USB phone with a mass-storage volume:
//   HKLM\SYSTEM\CurrentControlSet\Enum\USB\VID_18D1&PID_<from the serial>\<SERIAL>  Mfg, DeviceDesc, Driver and the
//       "Control" subkey Windows keeps while the device is attached (plus AdbStubPhone: the phone's folder)
//   HKLM\SYSTEM\MountedDevices  \DosDevices\<drive> = "\??\USBSTOR#Disk&...#<SERIAL>&0#{...}" (UTF-16), the drive
//       being the phone's sdcard folder
// and the entries of a phone that is gone (folder deleted, or its card no longer mounted) are removed.
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace Stubs
{
    static class UsbRegistry
    {
        const string UsbKey = @"SYSTEM\CurrentControlSet\Enum\USB";
        const string MountedKey = @"SYSTEM\MountedDevices";

        static bool Mounted(Phone p) { return Directory.Exists(p.Dir) && p.SdPath == "disk"; }

        static Phone PhoneAt(string dir) { return new Phone(Path.GetDirectoryName(dir), Path.GetFileName(dir)); }

        public static void Update()
        {
            using (RegistryKey usb = Registry.LocalMachine.CreateSubKey(UsbKey))
            using (RegistryKey mounted = Registry.LocalMachine.CreateSubKey(MountedKey))
            {
                foreach (string device in usb.GetSubKeyNames())
                    using (RegistryKey d = usb.OpenSubKey(device, true))
                        foreach (string instance in d.GetSubKeyNames())
                        {
                            string dir;
                            using (RegistryKey i = d.OpenSubKey(instance)) dir = i.GetValue("AdbStubPhone") as string;
                            if (dir != null && !Mounted(PhoneAt(dir)))
                                d.DeleteSubKeyTree(instance);
                        }
                // the drives named by a phone's sdcard folder
                foreach (string name in mounted.GetValueNames().Where(n => n.StartsWith(@"\DosDevices\/")))
                    if (!Mounted(PhoneAt(Path.GetDirectoryName(name.Substring(12)))))
                        mounted.DeleteValue(name);
                foreach (Phone p in Phone.All().Where(Mounted))
                {
                    int pid = p.Serial.Aggregate(0, (h, c) => (h * 31 + c) & 0xFFFF);
                    using (RegistryKey i = usb.CreateSubKey("VID_18D1&PID_" + pid.ToString("X4") + "\\" + p.Serial.ToUpper()))
                    {
                        i.SetValue("AdbStubPhone", p.Dir);
                        i.SetValue("Mfg", "@oem1.inf,%mfg%;Android");
                        i.SetValue("DeviceDesc", "@oem1.inf,%desc%;Android Phone");
                        i.SetValue("Driver", @"{36fc9e60-c465-11cf-8056-444553540000}\0001");
                        i.CreateSubKey("Control").Close();
                        i.Flush();
                    }
                    mounted.SetValue(@"\DosDevices\" + p.Card, Encoding.Unicode.GetBytes(@"\??\USBSTOR#Disk&Ven_Android&Prod_Phone&Rev_0100#"
                        + p.Serial.ToUpper() + "&0#{53f56307-b6bf-11d0-94f2-00a0c91efb8b}"), RegistryValueKind.Binary);
                }
                usb.Flush();
                mounted.Flush();
            }
        }
    }
}
