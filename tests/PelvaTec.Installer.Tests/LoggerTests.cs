using System;
using System.IO;
using System.Linq;
using System.Threading;
using Tally;
using Xunit;

namespace PelvaTec.Installer.Tests
{
    public class LoggerTests
    {
        // The string store's stand-in gives string 24600 as "24600".
        private const string Marker = "24600";

        private static string[] WaitForLine(string path, string text)
        {
            for (int i = 0; i < 100; i++)
            {
                if (File.Exists(path) && File.ReadAllText(path).Contains(text))
                    return File.ReadAllLines(path);
                Thread.Sleep(50);
            }
            throw new TimeoutException(text);
        }

        [Fact]
        public void LogsMessagesExceptionsAndTestLines()
        {
            File.Delete(Logger.LogPath);
            Logger.Log("installing", LogTag.INFO);
            string[] lines = File.ReadAllLines(Logger.LogPath);
            Assert.Equal(Marker, lines[0]);
            Assert.Matches(@"^\[[^\t]+\tINFO\]\tinstalling$", lines[1]);

            Logger.Log(new InvalidOperationException("disk full"));
            Assert.Contains(WaitForLine(Logger.LogPath, "disk full"), l => l.EndsWith("\tERROR]\tdisk full"));

            File.Delete("..\\log.txt");
            Logger.TestLog("test line");
            Assert.Equal(new[] { "test line" }, WaitForLine("..\\log.txt", "test line"));
            File.Delete("..\\log.txt");
        }

        [Fact]
        public void WritesANewMarkerOnlyAfterADay()
        {
            File.WriteAllLines(Logger.LogPath, new[] { Marker, $"[{DateTime.Now.AddDays(-2)}\tINFO]\told" });
            Logger.Log("new");
            string[] lines = File.ReadAllLines(Logger.LogPath);
            Assert.Equal(4, lines.Length);
            Assert.Equal(Marker, lines[2]);
            Assert.EndsWith("\tINFO]\tnew", lines[3]);

            Logger.Log("again");
            Assert.Equal(2, File.ReadAllLines(Logger.LogPath).Count(l => l == Marker));
        }
    }
}
