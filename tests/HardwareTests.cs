/*
 * Checks that the hardware snapshot describes the running machine and that the global snapshot is
 * one shared instance.
 */
using System.Linq;
using System.Net.NetworkInformation;
using Xunit;

namespace Torvoza.Kingshop.JDSafe.Tests
{
    public class HardwareTests
    {
        [Fact]
        public void SnapshotReadsThisMachine()
        {
            Computer computer = new HardwareInfo().GetComputerInfo();
            // These are the addresses the adapter query reports: loopback skipped, only bound
            // interfaces, colon-joined uppercase hex bytes.
            string[] boundMacs = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetIPProperties().UnicastAddresses.Count > 0)
                .Select(n => string.Join(":", n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))))
                .ToArray();
            Assert.Contains(computer.MacAddress, boundMacs);
            Assert.NotEqual("", computer.CPUID);
            Assert.NotEqual("unknown", computer.CPUID);
            Assert.Same(GlobalJDSafe.Computer, GlobalJDSafe.Computer);
        }
    }
}
