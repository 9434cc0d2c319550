namespace Torvoza.Kingshop.JDSafe
{
    public static class GlobalJDSafe
    {
        private static Computer _computer;
        public static Computer Computer
        {
            get
            {
                // Filled on first read and cached after that; the check has no lock, so concurrent
                // first reads may each query WMI.
                if (_computer == null)
                {
                    HardwareInfo hardWare = new HardwareInfo();
                    _computer = hardWare.GetComputerInfo();
                }
                return _computer;
            }
        }
    }
}
