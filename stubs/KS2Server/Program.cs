// Stand-in for the company's KS2 server, which cannot be had here: records each log entry that the
// agent KS2_JDSafe posts, as one line of tab-separated name=value fields in a log file.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace KS2Server
{
    public static class Program
    {
        /// <summary>
        /// Usage: KS2Server.exe PREFIX LOGFILE, e.g. http://127.0.0.1:18931/ ks2.log; serves until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("KS2 stand-in listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                NameValueCollection entry;
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                {
                    entry = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }
                // The agent leaves the user ip to the server, which knows where the entry came from.
                if (entry["user_ip"] == "#ClientID#")
                {
                    entry["user_ip"] = context.Request.RemoteEndPoint.Address.ToString();
                }
                string line = string.Join("\t", entry.AllKeys.Select(k => k + "=" + entry[k]));
                File.AppendAllText(args[1], line + Environment.NewLine);
                Console.WriteLine(line);
                byte[] answer = Encoding.UTF8.GetBytes("success");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}
