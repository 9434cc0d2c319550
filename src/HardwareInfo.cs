/*
 * Reads machine identity through WMI and DNS: GetComputerInfo runs the processor, network adapter
 * and host address queries once each and packs their strings into a Computer. Each query catches
 * any exception and returns "unknown" instead, so every field ends up holding a string.
 */
using System;
using System.Management;
using System.Net;

namespace Torvoza.Kingshop.JDSafe
{
    /// <summary>
    /// 获取硬件信息
    /// </summary>
    public class HardwareInfo
    {
        public Computer GetComputerInfo()
        {
            Computer computer = new Computer();
            computer.CPUID = GetProcessID();
            computer.MacAddress = GetNetwordAdapter();
            // Index 1 picks the second entry of the host's address list; with fewer entries the
            // lookup throws and IP becomes "unknown".
            computer.IP = GetAddressIP(1);
            return computer;
        }

        /// <summary>
        /// 获取网卡信息
        /// </summary>
        /// <returns></returns>
        public string GetNetwordAdapter()
        {
            try
            {
                string str = String.Empty;
                //取得网卡列表
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                // When several adapters have IP enabled, each one overwrites str, so the last
                // one's MAC address is returned; none enabled gives an empty string.
                foreach (ManagementObject mo in moc)
                {

                    if ((bool)mo["IPEnabled"] == true) //  选取IPEnabled    为   True   的网卡   
                    {
                        str = mo["MacAddress"].ToString().Trim();
                        mo.Dispose();
                    }
                }
                return str;
            }
            catch
            {
                return "unknown";
            }
        }

        public string GetProcessID()
        {
            try
            {
                string str = String.Empty;
                ManagementClass mc = new ManagementClass("win32_processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // On machines with several processors, only the last processor's ID is kept.
                    str = mo["processorid"].ToString();
                }
                return str;
            }
            catch
            {
                return "unknown";
            }
        }

        public string GetAddressIP(int type)
        {
            try
            {
                string hostName = Dns.GetHostName();
                IPHostEntry iphostentry = Dns.GetHostEntry(hostName);
                return iphostentry.AddressList[type].ToString();
            }
            catch
            {
                return "unknown";
            }
        }
    }
}
