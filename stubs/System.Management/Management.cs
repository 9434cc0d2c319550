// Stand-in for WMI's System.Management, which has no service to ask off Windows: only the members
// that HardwareInfo calls, answering from this machine (/proc/cpuinfo and its network interfaces).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    /// <summary>
    /// One WMI class; Win32_Processor and Win32_NetworkAdapterConfiguration are known, names in any case.
    /// </summary>
    public class ManagementClass
    {
        private readonly string _className;

        public ManagementClass(string path)
        {
            _className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (string.Equals(_className, "Win32_Processor", StringComparison.OrdinalIgnoreCase))
            {
                return new ManagementObjectCollection(GetProcessors());
            }
            if (string.Equals(_className, "Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
            {
                return new ManagementObjectCollection(GetAdapters());
            }
            throw new NotSupportedException("WMI class " + _className);
        }

        /// <summary>
        /// One instance per processor block of /proc/cpuinfo; ProcessorId joins its identifying lines.
        /// </summary>
        private static IEnumerable<ManagementObject> GetProcessors()
        {
            string[] idKeys = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU variant", "CPU part", "CPU revision" };
            string[] blocks = File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string block in blocks)
            {
                Dictionary<string, string> lines = new Dictionary<string, string>();
                foreach (string[] pair in block.Split('\n').Select(l => l.Split(new[] { ':' }, 2)).Where(p => p.Length == 2))
                {
                    lines[pair[0].Trim()] = pair[1].Trim();
                }
                if (lines.ContainsKey("processor"))
                {
                    ManagementObject processor = new ManagementObject();
                    processor["ProcessorId"] = string.Join("-", idKeys.Where(lines.ContainsKey).Select(k => lines[k]));
                    yield return processor;
                }
            }
        }

        /// <summary>
        /// One instance per network interface but loopback; IPEnabled where an address is bound to it.
        /// </summary>
        private static IEnumerable<ManagementObject> GetAdapters()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                ManagementObject adapter = new ManagementObject();
                adapter["IPEnabled"] = nic.GetIPProperties().UnicastAddresses.Count > 0;
                adapter["MacAddress"] = string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                yield return adapter;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            _objects = objects.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }
    }

    /// <summary>
    /// One instance; properties are named in any case, as in WMI.
    /// </summary>
    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                return _properties[propertyName];
            }
            set
            {
                _properties[propertyName] = value;
            }
        }

        public void Dispose()
        {
        }
    }
}
