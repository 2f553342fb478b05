/*
 * Checks USBClass against registry entries that WithRegistry writes under the Enum and
 * MountedDevices keys of HKLM before each test and deletes afterwards, even when the test throws.
 * Device-change messages are built by hand from a volume structure in unmanaged memory and passed
 * to ProcessWindowsMessage. The events it raises are recorded as letters. Other tests call the
 * driver check, the unit-mask decoder and the device listing directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using USBClassLibrary;
using Xunit;

public class UsbTests
{
    /// <summary>
    /// Root of the device keys: each device is a hardware-ID key with an instance key beneath it.
    /// </summary>
    const string Enum = @"SYSTEM\CurrentControlSet\Enum\";

    // A phone with a card (drive E:), a second device without a driver, and a HID mouse, as Windows
    // records them; runs here on Mono's registry.
    static void WithRegistry(Action test)
    {
        // The phone's instance key gets Driver, Mfg, DeviceDesc and a Control subkey. The 4EE3
        // device gets no values, and the driver check reports it as not installed. The mouse is
        // recorded under both USB and HID, and the listing must leave it out.
        RegistryKey k = Registry.LocalMachine.CreateSubKey(Enum + @"USB\VID_18D1&PID_4EE2\0123ABCD");
        k.SetValue("Driver", @"{36fc9e60-c465-11cf-8056-444553540000}\0042");
        k.SetValue("Mfg", "@usb.inf,%google%;Google");
        k.SetValue("DeviceDesc", "@usb.inf,%usb%;Nexus One");
        k.CreateSubKey("Control");
        Registry.LocalMachine.CreateSubKey(Enum + @"USB\VID_18D1&PID_4EE3\X1");
        Registry.LocalMachine.CreateSubKey(Enum + @"USB\VID_046D&PID_C077\5&2&0&1").CreateSubKey("Control");
        Registry.LocalMachine.CreateSubKey(Enum + @"HID\VID_046D&PID_C077\7&1&0&0").CreateSubKey("Control");
        // MountedDevices is shared with the adb stand-in's processes: written through at once and not kept open.
        using (RegistryKey m = Registry.LocalMachine.CreateSubKey(@"SYSTEM\MountedDevices"))
        {
            // This value ties drive E: to a disk whose ID contains the phone's serial 0123ABCD,
            // and LoadUSBDevice is expected to find E: through it.
            m.SetValue(@"\DosDevices\E:", Encoding.Unicode.GetBytes(@"\??\USBSTOR#Disk&Ven_Google&Prod_Nexus&Rev_0100#0123ABCD&0#{53f56307-b6bf-11d0-94f2-00a0c91efb8b}"), RegistryValueKind.Binary);
            m.Flush();
        }
        try { test(); }
        finally
        {
            // With false, DeleteSubKeyTree does not throw when a key is already gone, and the
            // drive value is removed the same way.
            foreach (string d in new[] { @"USB\VID_18D1&PID_4EE2", @"USB\VID_18D1&PID_4EE3", @"USB\VID_046D&PID_C077", @"HID\VID_046D&PID_C077" })
                Registry.LocalMachine.DeleteSubKeyTree(Enum + d, false);
            using (RegistryKey m = Registry.LocalMachine.CreateSubKey(@"SYSTEM\MountedDevices"))
            {
                m.DeleteValue(@"\DosDevices\E:", false);
                m.Flush();
            }
        }
    }

    static Message VolumeMessage(int wParam, int unitmask)
    {
        // 16 bytes are both given in dbcv_size and allocated for the structure. The unit mask
        // holds one bit per drive letter.
        var v = new USBClass.DEV_BROADCAST_VOLUME { dbcv_size = 16, dbcv_devicetype = 2, dbcv_unitmask = unitmask };
        IntPtr p = Marshal.AllocHGlobal(16);
        Marshal.StructureToPtr(v, p, false);
        // LParam points at the structure, and WParam carries the event code the test passes in.
        return Message.Create(IntPtr.Zero, 0x219, (IntPtr)wParam, p);
    }

    [Fact]
    public void DeviceChangeMessagesRaiseEvents()
    {
        WithRegistry(() =>
        {
            var usb = new USBClass();
            string events = "";
            usb.USBDeviceArrival += (s, e) => events += "A";
            usb.USBDeviceChanged += (s, e) => events += "C";
            usb.USBDeviceRemove += (s, e) => events += "R";
            // Unit mask 0x10 is bit 4, drive E:. In the expected events, 0x8000 raises arrival
            // then change, and 0x8004 below raises remove.
            Message m = VolumeMessage(0x8000, 0x10);
            usb.ProcessWindowsMessage(ref m);
            Assert.Equal("AC", events);
            // A repeated arrival for the mapped drive (media arrival) raises the events again.
            usb.ProcessWindowsMessage(ref m);
            Assert.Equal("ACAC", events);
            m = VolumeMessage(0x8004, 0x10);
            usb.ProcessWindowsMessage(ref m);
            Assert.Equal("ACACR", events);
        });
    }

    [Fact]
    public void UnitMaskGivesDrive()
    {
        var usb = new USBClass();
        // The mask is read as hex. 10 is bit 4, and A plus 4 gives E. 2000000 is bit 25, which
        // gives Z. 30 sets bits 4 and 5, two drives, which gives an empty string.
        Assert.Equal(@"E:\", usb.DriveLetterFromUnitMask("10"));
        Assert.Equal(@"Z:\", usb.DriveLetterFromUnitMask("2000000"));
        Assert.Equal("", usb.DriveLetterFromUnitMask("30"));
    }

    [Fact]
    public void CheckIfDriverInstalledReadsRegistry()
    {
        WithRegistry(() =>
        {
            // The ID matches regardless of case: the lower-case ID finds the upper-case key.
            Assert.True(USBClass.CheckIfDriverInstalled("vid_18d1&pid_4ee2", ""));
            Assert.False(USBClass.CheckIfDriverInstalled("VID_18D1&PID_4EE3", ""));
        });
    }

    [Fact]
    public void LoadUSBDeviceListsPhoneWithDisk()
    {
        WithRegistry(() =>
        {
            var list = new USBClass().LoadUSBDevice();
            var phone = Assert.Single(list, d => d.HardID == "VID_18D1&PID_4EE2");
            Assert.Equal("Google", phone.DeviceManufacturer);
            Assert.Equal("Nexus One", phone.DeviceProduct);
            Assert.Equal("0123ABCD", phone.DeviceSerialNumber);
            // DiskName comes from the MountedDevices value, and InstanceID is rebuilt in a
            // VID=/PID=/SysID= form.
            Assert.Equal(@"E:\", phone.DiskName);
            Assert.StartsWith("VID=18D1&PID=4EE2&SysID=", phone.InstanceID);
            // The hardware ID in that form finds the phone's installed driver.
            Assert.True(USBClass.CheckIfDriverInstalled(phone.InstanceID, phone.DeviceSerialNumber));
            Assert.DoesNotContain(list, d => d.HardID.Contains("C077"));
        });
    }
}
