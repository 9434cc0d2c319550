/*
 * Sets the session user, masks a phone, a name and an address through both string.Format
 * formatters and HideValue, prints the hardware snapshot and a file hash, then sends log entries
 * to the server in appSettings KS2ServerUrl.
 */
using System;
using System.IO;
using System.Threading;
using Torvoza.Common;
using Torvoza.Kingshop.JDSafe;

namespace Example
{
    /// <summary>
    /// The calling program's part: masks customer data, takes the hardware snapshot and logs what
    /// the user touches through the KS2 server named in App.config.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Must be set before any log call, since each entry carries this value as its user_id.
            GlobalObject.UserID = "clerk01";

            Console.WriteLine(string.Format(new DesensitizationPhone(), "{0}", "13812345678"));
            Console.WriteLine(string.Format(new DesensitizationName(), "{0}", "Wang Li"));
            Console.WriteLine(string.Format(new DesensitizationDetailAddress(), "{0}", "12 Garden Road, Haidian District, Beijing"));
            // HideValue picks its mask by field name, so this prints the same 138****5678 as the
            // phone formatter.
            Console.WriteLine(JDSafeLog.HideValue("ReceiverMobile", "13812345678"));
            Console.WriteLine(JDSafeLog.HideValue("ReceiverName", "Wang Li"));
            Console.WriteLine(JDSafeLog.HideValue("ReceiverAddress", "12 Garden Road, Haidian District, Beijing"));

            Computer computer = GlobalJDSafe.Computer;
            Console.WriteLine("CPUID " + computer.CPUID + ", MAC " + computer.MacAddress + ", IP " + computer.IP);

            string fileName = Path.GetTempFileName();
            File.WriteAllText(fileName, "order export");
            Console.WriteLine("MD5 " + JDSafeLog.GetMD5HashFromFile(fileName));

            JDSafeLog.SaveJDSafeLogSync("OrderForm", "C1001", "viewed order", "ORDER-1001");
            // Naming a file adds that file's MD5 to the entry as fileMD5.
            JDSafeLog.SaveJDSafeLogSync("ExportForm", "C1001", "exported orders", "ORDER-1002", fileName);
            JDSafeLog.SaveJDSafeLogAsync("OrderForm", "C1001", "printed order", "ORDER-1003");
            // Gives the asynchronous send two seconds before Main returns.
            Thread.Sleep(2000);
        }
    }
}
