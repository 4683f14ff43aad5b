/*
 * Appends timestamped, tagged entries to a log file under the common application-data folder,
 * creating the folder and file on first access. Before each entry in that file, the current lines
 * are read and a session marker line may be appended first. String messages are written on the
 * calling thread, while exception and test messages are queued to the thread pool and written
 * later. All appends share one lock, and failures go to Trace instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
namespace Tally
{
    public class Logger
    {
        /// <summary>
        /// The private constructor prevents instances, since every member is static.
        /// </summary>
        private Logger() { }
        /// <summary>
        /// Filled lazily by LogPath and then reused.
        /// </summary>
        private static string _logPath;
        // Log and TestLog run on several threads at once; each append holds this lock so that
        // no two open the same file together and lose an entry to the sharing conflict.
        private static readonly object _fileLock = new object();
        /// <summary>
        /// Read again on each access; a log line counts as a marker only if it equals this string
        /// exactly.
        /// </summary>
        private static string SessionMarker => ResourceLoader.PayloadLoader.ReadPayloadString(24600);
        public static string LogPath
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(_logPath))
                    {
                        _logPath = Path.Combine(Environment.GetFolderPath(
                        Environment.SpecialFolder.CommonApplicationData),
                        "PelvaTec\\Log.txt");
                    }
                    // Ensures the folder and the file exist so File.ReadAllLines in Log does not
                    // fail on first use; errors are traced and the path is still returned.
                    if (!File.Exists(_logPath))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(_logPath));
                        File.Create(_logPath).Dispose();
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e);
                }
                return _logPath;
            }
        }
        /// <summary>
        /// lastEntry defaults to now, so null or empty lines give a zero span; otherwise it is
        /// parsed from the last line's text before its first tab, minus the leading '['. If that
        /// text is not a date, as with a stack-trace line, the exception is traced and no marker is
        /// written.
        /// </summary>
        private static void WriteSessionMarker(string[] lines)
        {
            try
            {
                DateTime lastEntry = DateTime.Now;
                if (File.Exists(LogPath) && lines != null && lines.Length > 0)
                {
                    lastEntry = DateTime.Parse(lines.Last().Split('\t').First().TrimStart('['));
                }
                TimeSpan span = DateTime.Now - lastEntry;
                // The cast truncates, so 23 hours gives 0 days; the marker is written after a full
                // day or when no line matches it.
                if ((int)span.TotalDays > 0 || (lines != null && !lines.Any(line => line == SessionMarker)))
                {
                    using (StreamWriter ss = new StreamWriter(LogPath, true))
                    {
                        ss.WriteLine(SessionMarker);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
        }
        public static void Log(string LogMessage, LogTag TAG = LogTag.INFO)
        {
            StreamWriter ss = null;
            lock (_fileLock)
            {
                try
                {
                    // The marker check runs first, so any marker lands just above this entry.
                    WriteSessionMarker(File.ReadAllLines(LogPath));
                    // This bracketed form is what WriteSessionMarker parses back, as "[date"
                    // before the first tab.
                    string message = $"[{DateTime.Now}\t{TAG}]\t{LogMessage}";
                    ss = new StreamWriter(LogPath, true);
                    ss.WriteLine(message);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e);
                }
                finally
                {
                    // Disposing here flushes the appended line and releases the file even when
                    // WriteLine throws.
                    ss?.Dispose();
                }
            }
        }
        public static void Log(Exception exception, LogTag TAG = LogTag.ERROR)
        {
            // The caller returns before the write happens.
            ThreadPool.QueueUserWorkItem(r =>
            {
                lock (_fileLock)
                {
                    try
                    {
                        WriteSessionMarker(File.ReadAllLines(LogPath));
                        using (StreamWriter ss = new StreamWriter(LogPath, true))
                        {
                            // The trailing newline and stack trace make this entry span several
                            // lines.
                            string excepMsg =
                            $"[{DateTime.Now}\t{TAG}]\t{exception.Message}{Environment.NewLine}{exception.StackTrace}{Environment.NewLine}";
                            ss.WriteLine(excepMsg);
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e);
                    }
                }
            });
        }
        public static void TestLog(string message)
        {
            ThreadPool.QueueUserWorkItem(r =>
            {
                lock (_fileLock)
                {
                    try
                    {
                        // This relative path resolves against the working directory, not LogPath,
                        // and gets no session marker.
                        using (StreamWriter s = new StreamWriter("..\\log.txt", true))
                        {
                            s.WriteLine(message);
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e);
                    }
                }
            });
        }
    }
}
