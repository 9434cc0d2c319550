/*
 * Starts the log server as a child process on the configured KS2ServerUrl, sends entries through
 * the sync and async calls, and reads the server's log file to check each entry's fields. One
 * fixture serves every test in the class, so entries are told apart by unique order numbers.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Torvoza.Common;
using Xunit;

namespace Torvoza.Kingshop.JDSafe.Tests
{
    /// <summary>
    /// Runs the stubs/ KS2 server at the address the agent is configured with, logging to a temp file.
    /// </summary>
    public sealed class KS2ServerFixture : IDisposable
    {
        public readonly string LogFile = Path.GetTempFileName();
        private readonly Process _server;

        public KS2ServerFixture()
        {
            string exe = typeof(KS2Server.Program).Assembly.Location;
            // The URL and log file become the server's first and second arguments.
            _server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + ConfigurationManager.AppSettings["KS2ServerUrl"] + " \"" + LogFile + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server prints its listening line, so no entry is sent before the
            // listener has started.
            _server.StandardOutput.ReadLine();
            // Every entry sent by these tests carries this user_id.
            GlobalObject.UserID = "clerk7";
        }

        /// <summary>
        /// The logged line of the entry for this order number, waiting up to waitMs for it; null if none.
        /// </summary>
        public string Entry(string order, int waitMs = 0)
        {
            // With waitMs 0 the log is read once; with 10000 it is read up to 101 times, 100 ms
            // apart.
            for (int waited = 0; ; waited += 100)
            {
                // The tabs on both sides keep "T-1" from matching "T-10". The match works because
                // order_ids is never the first or last field.
                string line = File.ReadAllLines(LogFile).FirstOrDefault(l => l.Contains("\torder_ids=" + order + "\t"));
                if (line != null || waited >= waitMs)
                {
                    return line;
                }
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            _server.Kill();
        }
    }

    public class LoggingTests : IClassFixture<KS2ServerFixture>
    {
        private readonly KS2ServerFixture _server;

        public LoggingTests(KS2ServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void SyncEntryReachesServerWithUserAndCallerAddress()
        {
            JDSafeLog.SaveJDSafeLogSync("OrderForm", "C1", "viewed order", "T-1");
            string line = _server.Entry("T-1");
            Assert.StartsWith("ClassName=OrderForm\tKSCustomer_ID=C1\tuser_id=clerk7\tuser_ip=127.0.0.1\tOperationContent=viewed order\tOperationTime=", line);
            Assert.EndsWith("\tMacAddress=" + GlobalJDSafe.Computer.MacAddress, line);
        }

        [Fact]
        public void FileEntryCarriesHashAndMissingFileSendsNothing()
        {
            string fileName = Path.GetTempFileName();
            File.WriteAllText(fileName, "abc");
            JDSafeLog.SaveJDSafeLogSync("ExportForm", "C1", "exported", "T-2", fileName);
            JDSafeLog.SaveJDSafeLogSync("ExportForm", "C1", "exported", "T-3", "");
            JDSafeLog.SaveJDSafeLogSync("ExportForm", "C1", "exported", "T-4", fileName + ".missing");
            // The synchronous sends above have already been answered, so one read of the log is
            // enough.
            Assert.EndsWith("\tfileMD5=900150983CD24FB0D6963F7D28E17F72", _server.Entry("T-2"));
            Assert.EndsWith("\tfileMD5=", _server.Entry("T-3"));
            // A missing file sends nothing at all. An empty file name, as for T-3, still sends an
            // entry with an empty fileMD5.
            Assert.Null(_server.Entry("T-4"));
        }

        [Fact]
        public void AsyncEntriesArrive()
        {
            JDSafeLog.SaveJDSafeLogAsync("OrderForm", "C1", "printed order", "T-5");
            JDSafeLog.SaveJDSafeLogAsync("ExportForm", "C1", "exported", "T-6", "");
            // Asynchronous entries may land later, so each lookup polls for up to ten seconds.
            Assert.Contains("\tuser_id=clerk7\t", _server.Entry("T-5", 10000));
            Assert.Contains("\tfileMD5=", _server.Entry("T-6", 10000));
        }
    }
}
