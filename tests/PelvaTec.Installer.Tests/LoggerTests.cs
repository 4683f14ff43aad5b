/*
 * Checks Tally's Logger: a new log file starts with a marker line (the string store's text for
 * 24600), followed by entries shaped as "[time, tab, tag], tab, message". Log(string) is in the
 * file by the time it returns, but logged exceptions and TestLog lines appear later, so those are
 * read through WaitForLine's polling.
 */
using System;
using System.Collections.Generic;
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

        // Reads the file once its length has held still, sharing write access: under Mono, a
        // reader that has it open while the logger's threads write makes their next append fail.
        private static string[] WaitForLine(string path, string text)
        {
            // Starts at -1 so the first sample never counts as unchanged; a read happens only when
            // two samples 100 ms apart agree, and 100 tries end in a TimeoutException.
            long length = -1;
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(100);
                long now = File.Exists(path) ? new FileInfo(path).Length : -1;
                if (now >= 0 && now == length)
                {
                    var lines = new List<string>();
                    using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        for (string line; (line = reader.ReadLine()) != null;)
                            lines.Add(line);
                    if (lines.Any(l => l.EndsWith(text)))
                        return lines.ToArray();
                }
                length = now;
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

            // Exceptions logged close together, beside a message, all land in the file.
            for (int i = 0; i < 200; i++)
                Logger.Log(new InvalidOperationException("burst " + i));
            // No tag is given; the wait below expects this line to be written as INFO.
            Logger.Log("beside the burst");
            string[] logged = WaitForLine(Logger.LogPath, "\tINFO]\tbeside the burst");
            for (int i = 0; i < 200; i++)
                Assert.Contains(logged, l => l.EndsWith("\tburst " + i));

            // TestLog writes bare text, with no time or tag, to log.txt one folder above the
            // working directory; the file is deleted before and after so older lines don't count.
            File.Delete("..\\log.txt");
            Logger.TestLog("test line");
            Assert.Equal(new[] { "test line" }, WaitForLine("..\\log.txt", "test line"));
            for (int i = 0; i < 200; i++)
                Logger.TestLog("line " + i);
            string[] tested = WaitForLine("..\\log.txt", "line 199");
            for (int i = 0; i < 200; i++)
                Assert.Contains("line " + i, tested);
            File.Delete("..\\log.txt");
        }

        [Fact]
        public void WritesANewMarkerOnlyAfterADay()
        {
            // Seeds a marker and an entry stamped two days back in the current culture's DateTime
            // format; the next Log adds a marker and then its entry, four lines in all.
            File.WriteAllLines(Logger.LogPath, new[] { Marker, $"[{DateTime.Now.AddDays(-2)}\tINFO]\told" });
            Logger.Log("new");
            string[] lines = File.ReadAllLines(Logger.LogPath);
            Assert.Equal(4, lines.Length);
            Assert.Equal(Marker, lines[2]);
            Assert.EndsWith("\tINFO]\tnew", lines[3]);

            // An entry written moments ago adds no marker, so the count stays at two.
            Logger.Log("again");
            Assert.Equal(2, File.ReadAllLines(Logger.LogPath).Count(l => l == Marker));
        }
    }
}
