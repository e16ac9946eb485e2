/*
 * Tests the StatEntry_GameClock helpers, each inside its own temporary folder. They cover the UDP
 * listener, which stores each datagram and raises a callback, and the XPath read and write helpers
 * on an XML file. They also cover zipping files into an in-memory archive.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NLog;
using NLog.Config;
using NLog.Targets;
using StatEntry_GameClock;
using Xunit;

namespace Tests
{
    public class GameClockTests : TempDirectoryTest
    {
        [Fact]
        public void UDP_HoldsDatagramCallsHandlerAndLogsTick()
        {
            // A memory target captures logged messages as plain text so the test can look for the
            // tick line.
            var memory = new MemoryTarget { Layout = "${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(memory);
            LogManager.Configuration = config;
            var received = new ManualResetEventSlim();
            byte[] datagram = Encoding.ASCII.GetBytes("1st 12:34");

            using (var udp = new UDP(47622, () => received.Set()))
            using (var sender = new UdpClient())
            {
                sender.Send(datagram, datagram.Length, "127.0.0.1", 47622);
                // The handler only signals. Waiting on it with a five-second limit keeps the test
                // from hanging if no datagram arrives.
                Assert.True(received.Wait(5000));
                Assert.Equal("1st 12:34", udp.GameClock);
                Assert.Equal(datagram, udp.GameClockBytes);
                // The log line may be written after the handler fires, so the test polls for it
                // before asserting.
                SpinWait.SpinUntil(() => memory.Logs.Contains("Received GameClock: 1st 12:34"), 5000);
                Assert.Contains("Received GameClock: 1st 12:34", memory.Logs);
            }
        }

        [Fact]
        public void XMLValue_ReadsChangesAndAddsNodes_AndLeavesMissingFileAlone()
        {
            string file = Write("settings.xml", "<root><port>1</port><net /></root>");

            Assert.Equal("1", Utils.GetXMLValue(file, "/root/port"));
            Utils.SetXMLValue(file, "/root/port", "2");
            Assert.Equal("2", Utils.GetXMLValue(file, "/root/port"));
            // A missing node reads as an empty string, and setting it adds the node under /root.
            Assert.Equal("", Utils.GetXMLValue(file, "/root/host"));
            Utils.SetXMLValue(file, "/root/host", "localhost");
            Assert.Equal("localhost", Utils.GetXMLValue(file, "/root/host"));
            Utils.SetXMLValue(file, "/root/net/host", "127.0.0.1");
            Assert.Equal("127.0.0.1", Utils.GetXMLValue(file, "/root/net/host"));

            string missing = Path.Combine(dir_, "missing.xml");
            Assert.Equal("", Utils.GetXMLValue(missing, "/root/port"));
            // Writing to a file that does not exist does nothing and does not create the file.
            Utils.SetXMLValue(missing, "/root/port", "2");
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void AddFilesToZipFromMemory_ZipsExistingFilesOnly()
        {
            // The middle path does not exist and is skipped. Entries are named by file name only
            // and keep the input order.
            byte[] zip = Utils.AddFilesToZipFromMemory(new[] { Write("a.txt", "alpha"), Path.Combine(dir_, "none.txt"), Write("b.txt", "beta") });

            using (var archive = new ZipArchive(new MemoryStream(zip)))
            {
                Assert.Equal(new[] { "a.txt", "b.txt" }, archive.Entries.Select(e => e.FullName));
                Assert.Equal(new[] { "alpha", "beta" }, archive.Entries.Select(e => new StreamReader(e.Open()).ReadToEnd()));
            }
        }
    }
}
