using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;

namespace Torvoza.Kingshop.Agent
{
    /// <summary>
    /// Hands one security log entry to the company's KS2 server, as an HTTP form POST to the
    /// address in the calling program's appSettings "KS2ServerUrl". A failed send throws.
    /// </summary>
    public static class KS2_JDSafe
    {
        public static void SaveJDSafeLogForJDJos(string ClassName, string KSCustomer_ID, string user_id, string user_ip, string OperationContent, string OperationTime, string TouchNumber, string MacAddress)
        {
            Dictionary<string, string> para = new Dictionary<string, string>();
            para["ClassName"] = ClassName;
            para["KSCustomer_ID"] = KSCustomer_ID;
            para["user_id"] = user_id;
            para["user_ip"] = user_ip;
            para["OperationContent"] = OperationContent;
            para["OperationTime"] = OperationTime;
            para["order_ids"] = TouchNumber;
            para["MacAddress"] = MacAddress;
            SaveJDSafeLogForJDJos(para);
        }

        public static void SaveJDSafeLogForJDJos(Dictionary<string, string> para)
        {
            NameValueCollection form = new NameValueCollection();
            foreach (KeyValuePair<string, string> field in para)
            {
                form[field.Key] = field.Value;
            }

            using (WebClient client = new WebClient())
            {
                client.UploadValues(ConfigurationManager.AppSettings["KS2ServerUrl"], form);
            }
        }
    }
}
