// Stand-in for WMI's System.Management: WMI is a Windows host service that these machines lack,
// and Mono's System.Management throws NotImplementedException. Only the members that
// SALEMERCHANT.CLASS.HardwareInfo calls, answering Win32_Processor and Win32_DiskDrive from this
// machine's /proc and /sys.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            // A property the object lacks gives null in this stub, where a WMI object throws a
            // ManagementException.
            get { return properties.TryGetValue(propertyName, out object value) ? value : null; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string wmiClass;

        public ManagementObjectSearcher(string queryString)
        {
            // Only the class name after FROM is read here, and the select list and any WHERE
            // clause are ignored, unlike WMI, which returns just the objects and properties the
            // query asks for.
            wmiClass = Regex.Match(queryString, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> found = new List<ManagementObject>();
            // Any class other than these two gives an empty collection in this stub, where WMI
            // returns that class's instances.
            if (wmiClass.Equals("Win32_Processor", StringComparison.OrdinalIgnoreCase))
            {
                found.Add(Item("ProcessorId", ProcessorId()));
            }
            else if (wmiClass.Equals("Win32_DiskDrive", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string disk in Directory.Exists("/sys/block") ? Directory.GetDirectories("/sys/block").OrderBy(d => d) : Enumerable.Empty<string>())
                {
                    string serial = ReadFirst(disk + "/serial", disk + "/device/serial");
                    if (serial.Length > 0)
                    {
                        found.Add(Item("SerialNumber", serial));
                    }
                }
                if (found.Count == 0)
                {
                    // A virtual disk with no serial: the machine's own id stands for it.
                    found.Add(Item("SerialNumber", ReadFirst("/etc/machine-id", "/var/lib/dbus/machine-id")));
                }
            }
            return new ManagementObjectCollection(found);
        }

        public void Dispose()
        {
        }

        private static ManagementObject Item(string name, object value)
        {
            return new ManagementObject(new Dictionary<string, object> { { name, value } });
        }

        // The identity fields of the first processor in /proc/cpuinfo, in hex, 16 digits as WMI gives:
        // family, model, stepping on x86; implementer, variant, part, revision on ARM.
        private static string ProcessorId()
        {
            Dictionary<string, string> cpu = new Dictionary<string, string>();
            foreach (string line in File.ReadLines("/proc/cpuinfo"))
            {
                if (line.Trim().Length == 0 && cpu.Count > 0)
                {
                    break;
                }
                int colon = line.IndexOf(':');
                if (colon > 0 && !cpu.ContainsKey(line.Substring(0, colon).Trim()))
                {
                    cpu[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            string[] fields = { "cpu family", "model", "stepping", "CPU implementer", "CPU variant", "CPU part", "CPU revision" };
            string id = "";
            foreach (string field in fields)
            {
                if (cpu.TryGetValue(field, out string value) && Regex.IsMatch(value, @"^(0x[0-9a-fA-F]+|\d+)$"))
                {
                    id += Convert.ToInt64(value, value.StartsWith("0x") ? 16 : 10).ToString("X");
                }
            }
            return id.PadLeft(16, '0');
        }

        private static string ReadFirst(params string[] paths)
        {
            foreach (string path in paths)
            {
                if (File.Exists(path))
                {
                    string text = File.ReadAllText(path).Trim();
                    if (text.Length > 0)
                    {
                        return text;
                    }
                }
            }
            return "";
        }
    }
}
