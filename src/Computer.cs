/*
 * Holds the processor ID, MAC address and IP address strings of one machine, as filled in by
 * HardwareInfo.
 */
namespace Torvoza.Kingshop.JDSafe
{
    public class Computer
    {
        public string CPUID
        {
            get;
            set;
        }

        public string MacAddress
        {
            get;
            set;
        }

        public string IP
        {
            get;
            set;
        }
    }
}
