using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    /// <summary>
    /// Stand-in for the few System.Management (WMI) types the project uses, for Mono, whose own
    /// System.Management throws NotImplementedException. It answers "Win32_USBControllerDevice"
    /// queries with this machine's USB devices, read from sysfs, as WMI gives them on Windows: the
    /// Dependent of each is the Win32_PnPEntity path of a device instance such as
    /// USB\VID_xxxx&amp;PID_yyyy\... (with &amp;MI_zz for each interface of a composite device).
    /// A run adds devices by listing their instance paths, one a line, in the file named by the
    /// environment variable USB_DEVICES_FILE.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string _query;

        public ManagementObjectSearcher(string queryString)
        {
            _query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var objects = new List<ManagementObject>();
            if (_query.IndexOf("Win32_USBControllerDevice", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                foreach (string instance in UsbDeviceInstances())
                {
                    objects.Add(new ManagementObject(new Dictionary<string, object>
                    {
                        { "Antecedent", "\\\\" + Environment.MachineName + "\\root\\cimv2:Win32_USBController.DeviceID=\"PCI\\\\USB\"" },
                        { "Dependent", "\\\\" + Environment.MachineName + "\\root\\cimv2:Win32_PnPEntity.DeviceID=\"" + instance.Replace("\\", "\\\\") + "\"" }
                    }));
                }
            }
            return new ManagementObjectCollection(objects);
        }

        public void Dispose()
        {
        }

        private static string Read(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        private static IEnumerable<string> UsbDeviceInstances()
        {
            const string sysfs = "/sys/bus/usb/devices";
            if (Directory.Exists(sysfs))
            {
                foreach (string device in Directory.GetDirectories(sysfs))
                {
                    string name = Path.GetFileName(device), vendor = Read(device, "idVendor"), product = Read(device, "idProduct");
                    if (vendor == null || product == null)
                        continue;
                    string id = "USB\\VID_" + vendor.ToUpperInvariant() + "&PID_" + product.ToUpperInvariant();
                    yield return id + "\\" + (Read(device, "serial") ?? name);
                    if (int.Parse(Read(device, "bNumInterfaces") ?? "1") < 2)
                        continue;
                    foreach (string usbInterface in Directory.GetDirectories(sysfs, name + ":*"))
                        yield return id + "&MI_" + Read(usbInterface, "bInterfaceNumber") + "\\" + Path.GetFileName(usbInterface).Replace(':', '&');
                }
            }
            string added = Environment.GetEnvironmentVariable("USB_DEVICES_FILE");
            if (!string.IsNullOrEmpty(added) && File.Exists(added))
            {
                foreach (string line in File.ReadAllLines(added))
                    if (line.Trim().Length > 0)
                        yield return line.Trim();
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> _properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        public object this[string propertyName]
        {
            get { return _properties[propertyName]; }
        }
    }
}
