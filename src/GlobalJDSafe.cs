/*
 * Builds the machine's Computer details on the first read of Computer and returns that same cached
 * instance on later reads.
 */
namespace Torvoza.Kingshop.JDSafe
{
    public static class GlobalJDSafe
    {
        private static Computer _computer;
        public static Computer Computer
        {
            get
            {
                if (_computer == null)
                {
                    _computer = new HardwareInfo().GetComputerInfo();
                }
                return _computer;
            }
        }
    }
}
