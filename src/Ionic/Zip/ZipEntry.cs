/*
 * Copies an entry's stored bytes from its source to an output stream with progress reports, writes
 * per-thread coloured trace lines to the console, and sets the type's static encoding and epoch
 * values. Most of the rest are one-line static helpers: each takes object-typed arguments, casts
 * them to the concrete type (ZipFile, ZipEntry, Stream, string, byte[]) and forwards to a single
 * member, so a wrongly typed argument fails with InvalidCastException at the cast. CopyEntryData
 * depends on DataStartOffset and the length fields already being set, and it replaces
 * DataStartOffset with the output position, so its seek on the source must come first.
 */
using Ionic.Crc;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Ionic.Zip
{
    public partial class ZipEntry
    {
        /// <summary>
        /// Streams TotalLength bytes from the entry's source, starting at DataStartOffset, into s
        /// in chunks no larger than BufferSize, and reports cumulative progress after each chunk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyEntryData(Stream s)
        {
            byte[] buffer = new byte[BufferSize];
            // The counting wrapper supplies BytesRead, which is the figure passed to
            // ReportProgress.
            CountingStream counter = new CountingStream(GetEntryStream());
            // This seek uses DataStartOffset as it stands on entry, the data start in the source;
            // it must run before the assignment below replaces that value with the destination
            // position.
            counter.Seek(DataStartOffset, SeekOrigin.Begin);

            // Zero is treated as not yet computed, and the total is rebuilt from its three parts;
            // for example, HeaderLength 30, LeadingOffset 0 and VariableLength 1000 give 1030
            // bytes to copy.
            if (TotalLength == 0)
            {
                TotalLength = HeaderLength + LeadingOffset + VariableLength;
            }

            // A counting destination reports its position through GetComputedPosition; any other
            // stream is asked for Position directly, which a stream without position support may
            // reject.
            CountingStream cs = s as CountingStream;
            DataStartOffset = (cs != null)
                ? GetComputedPosition(cs)
                : GetStreamPosition(s);

            Int64 remain = TotalLength;
            while (remain > 0)
            {
                // Takes the smaller of what remains and the buffer size; with a 4096-byte buffer
                // and 10000 bytes left the reads ask for 4096, 4096, then 1808. The int cast in
                // the first branch cannot overflow because remain is at most buffer.Length there.
                int bytesToRead = (remain <= buffer.Length) ? (int)remain : buffer.Length;
                // Read may return fewer bytes than requested, so only n bytes are written and
                // subtracted, and the loop keeps reading until remain reaches zero.
                int n = ReadStream(counter, buffer, 0, bytesToRead);
                WriteStreamBytes(s, buffer, 0, n);
                remain -= n;
                // Progress is the running count read from the source, measured against the fixed
                // TotalLength.
                ReportProgress(counter.BytesRead, TotalLength);
            }
        }

        /// <summary>
        /// Because of Conditional("Trace"), calls to this method are left out of callers compiled
        /// without the Trace symbol.
        /// </summary>
        [Conditional("Trace")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteTrace(string message, params object[] args)
        {
            // The lock keeps the colour change, prefix, message and colour reset of one thread
            // from interleaving with another's.
            lock (syncLock)
            {
                int threadHash = GetCurrentThread().GetHashCode();
                // The remainder plus 8 maps the thread hash into the upper ConsoleColor range 8 to
                // 15; for example, a hash of 13 gives 13 % 8 + 8 = 13. C# keeps the sign of the
                // dividend, so a negative hash such as -3 gives -3 + 8 = 5.
                Console.ForegroundColor = (ConsoleColor)(threadHash % 8 + 8);
                // The prefix format comes from the string table and takes the thread hash as its
                // argument.
                WriteConsole(LoadString(14020), threadHash);
                WriteLineConsole(message, args);
                // Restores the console colours so that output after the trace is not coloured.
                Console.ResetColor();
            }
        }

        /// <summary>
        /// Runs InitializeStatics before anything else, then sets the defaults; if the loaded
        /// encoding name is not recognised, GetEncoding throws and the type initializer fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ZipEntry()
        {
            InitializeStatics();
            DefaultEncoding = System.Text.Encoding.GetEncoding((string)LoadString(6988));
            UnixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // A file time of zero gives the start of the Windows file-time scale, expressed in
            // UTC.
            FileTimeEpoch = FromFileTime(0L);
            // Holds the same tick count as DateTime.MinValue, marked Utc; since DateTime equality
            // compares ticks only, it still equals MinValue.
            ZeroDateTime = new System.DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        /// <summary>
        /// Returns the string for the given id as an object; callers cast it, as the static
        /// constructor does before passing it to GetEncoding.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadString(int id) => ResourceLoader.PayloadLoader.ReadPayloadString(id);

        /// <summary>
        /// Returns the same StringBuilder it appended to, so calls can be chained.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendString(object builder, object text) => ((StringBuilder)builder).Append((string)text);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatString(object format, object arg) => string.Format((string)format, arg);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime ToDateTime(int value) => SystemHelper.ValueHelper.ToDateTime(value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEmptyString(object text) => string.IsNullOrEmpty((string)text);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime ConvertToUtc(System.DateTime time) => SystemHelper.ValueHelper.ConvertToUtc(time);

        /// <summary>
        /// DateTime == compares ticks only and ignores Kind, so a UTC value and a local value with
        /// equal ticks count as equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DateTimesEqual(System.DateTime first, System.DateTime second) => first == second;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWrappedValue(object wrapper) => ((WrapperHelpers.Wrapper)wrapper).GetWrappedValue();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombineObjects(object first, object second) => CombineObjectsCore(first, second);

        /// <summary>
        /// String == is an ordinal, null-tolerant comparison: two nulls are equal, and null never
        /// equals an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object first, object second) => (string)first == (string)second;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveEntryFromFile(object zip, object entry) => ((ZipFile)zip).RemoveEntry((ZipEntry)entry);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InsertEntry(object zip, object name, object entry) => ((ZipFile)zip).InsertEntry((string)name, (ZipEntry)entry);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CommitChanges(object zip) => ((ZipFile)zip).CommitChanges();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEncodingByName(object name) => System.Text.Encoding.GetEncoding((string)name);

        /// <summary>
        /// Returns an empty string for a path that ends in a directory separator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileNameOf(object path) => System.IO.Path.GetFileName((string)path);

        /// <summary>
        /// If the second path is rooted, Path.Combine returns it and drops the first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePaths(object first, object second) => System.IO.Path.Combine((string)first, (string)second);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object NormalizePath(object path) => SystemHelper.ValueHelper.NormalizePath(path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AddEntrySource(object zip, ZipEntrySource source, object name, object path) => AddEntrySourceCore(zip, source, name, path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime GetUtcNow() => System.DateTime.UtcNow;

        /// <summary>
        /// Returns local time, and for a missing file returns a fixed placeholder rather than
        /// throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime GetFileLastWriteTime(object path) => System.IO.File.GetLastWriteTime((string)path);

        /// <summary>
        /// Returns false, not an exception, for a null, invalid or inaccessible path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FileExists(object path) => System.IO.File.Exists((string)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path) => System.IO.Directory.Exists((string)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFullPath(object path) => System.IO.Path.GetFullPath((string)path);

        /// <summary>
        /// The string overload of EndsWith compares using the current culture, not ordinally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEndsWith(object text, object suffix) => ((string)text).EndsWith((string)suffix);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second) => string.Concat((string)first, (string)second);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBoolOption(object zip, bool value) => ((ZipFile)zip).SetBoolOption(value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEntryAt(object zip, uint index) => ((ZipFile)zip).GetEntryAt(index);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FinishOutput(object output) => ((ZipOutputStream)output).FinishOutput();

        /// <summary>
        /// CopyEntryData uses this to record the output offset when the destination is not a
        /// CountingStream.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetStreamPosition(object stream) => ((Stream)stream).Position;

        /// <summary>
        /// Returns the number of bytes actually read, which may be less than count and is 0 at the
        /// end of the stream.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadStream(object stream, object buffer, int offset, int count) => ((Stream)stream).Read((byte[])buffer, offset, count);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long SeekStream(object stream, long offset, SeekOrigin origin) => ((Stream)stream).Seek(offset, origin);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetEncryptionKeySize(EncryptionAlgorithm algorithm) => GetEncryptionKeySizeCore(algorithm);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ValidateEntryRange(object zip, object entry, long start, long length) => ((ZipFile)zip).ValidateEntryRange((ZipEntry)entry, start, length);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ExtractEntryTo(object zip, object entry, object path, bool overwrite) => ((ZipFile)zip).ExtractEntryTo((ZipEntry)entry, (string)path, overwrite);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.IO.FileAttributes GetFileAttributes(object path) => System.IO.File.GetAttributes((string)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFileAttributes(object path, System.IO.FileAttributes attributes) => System.IO.File.SetAttributes((string)path, attributes);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool NeedsZip64(object zip) => ((ZipFile)zip).NeedsZip64();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStatusWriter(object zip) => ((ZipFile)zip).StatusMessageTextWriter;

        /// <summary>
        /// The args object must be an object array; it is passed as the format arguments of
        /// WriteLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteStatusLine(object writer, object format, object args) => ((TextWriter)writer).WriteLine((string)format, (object[])args);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWrappedObject(object wrapper) => ((WrapperHelpers.Wrapper)wrapper).GetWrappedObject();

        /// <summary>
        /// Returns null for a root path, so callers that combine the result must allow for that.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDirectoryNameOf(object path) => System.IO.Path.GetDirectoryName((string)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream) => ((Stream)stream).Close();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text) => ((string)text).Length;

        /// <summary>
        /// Throws ArgumentOutOfRangeException when start plus length runs past the end of the
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringRange(object text, int start, int length) => ((string)text).Substring(start, length);

        /// <summary>
        /// The two-argument File.Move throws if the destination already exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void MoveFile(object source, object destination) => System.IO.File.Move((string)source, (string)destination);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEntryByName(object zip, object name) => ((ZipFile)zip)[(string)name];

        /// <summary>
        /// Deleting a file that does not exist does not throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeleteFile(object path) => System.IO.File.Delete((string)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatThreeArgs(object format, object first, object second) => string.Format((string)format, first, second);

        /// <summary>
        /// Reads the CRC that the calculator stream holds at the time of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCrcValue(object stream) => ((CrcCalculatorStream)stream).Crc;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable) => ((IDisposable)disposable).Dispose();

        /// <summary>
        /// Sets the time as UTC, while SetFileLastWriteTime below takes a local time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFileLastWriteUtc(object path, System.DateTime time) => System.IO.File.SetLastWriteTimeUtc((string)path, time);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDirectoryCreationUtc(object path, System.DateTime time) => System.IO.Directory.SetCreationTimeUtc((string)path, time);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDirectoryAccessUtc(object path, System.DateTime time) => System.IO.Directory.SetLastAccessTimeUtc((string)path, time);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFileLastWriteTime(object path, System.DateTime time) => System.IO.File.SetLastWriteTime((string)path, time);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDirectoryLastWriteTime(object path, System.DateTime time) => System.IO.Directory.SetLastWriteTime((string)path, time);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object exception) => ((Exception)exception).Message;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatFourArgs(object format, object first, object second, object third) => string.Format((string)format, first, second, third);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinObjects(object first, object second) => ObjectHelpers.BlockTransform.JoinObjects(first, second);

        /// <summary>
        /// Replace throws ArgumentException when oldValue is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReplaceString(object text, object oldValue, object newValue) => ((string)text).Replace((string)oldValue, (string)newValue);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringFrom(object text, int start) => ((string)text).Substring(start);

        /// <summary>
        /// Like StringEndsWith, this compares using the current culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringStartsWith(object text, object prefix) => ((string)text).StartsWith((string)prefix);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetFlattenFoldersOnExtract(object zip) => ((ZipFile)zip).FlattenFoldersOnExtract;

        /// <summary>
        /// Creates any missing parent directories and does not fail if the directory already
        /// exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDirectoryAt(object path) => System.IO.Directory.CreateDirectory((string)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckFlag(int value) => CheckFlagCore(value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEntryStream(object entry) => ((ZipEntry)entry).GetEntryStream();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsValidCode(int value) => IsValidCodeCore(value);

        /// <summary>
        /// Returns the shared UTF-8 instance, whose preamble is the byte order mark.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUtf8Encoding() => System.Text.Encoding.UTF8;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAlternateEncoding(object entry, object encoding) => ((ZipEntry)entry).AlternateEncoding = (System.Text.Encoding)encoding;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAlternateEncodingUsage(object entry, ZipOption value) => ((ZipEntry)entry).AlternateEncodingUsage = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAlternateEncoding(object entry) => ((ZipEntry)entry).AlternateEncoding;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DecodeBytes(object encoding, object bytes, int index, int count) => ((System.Text.Encoding)encoding).GetString((byte[])bytes, index, count);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetEntry(object entry) => ((ZipEntry)entry).ResetEntry();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int WriteHeader(object entry, object stream, short cycle) => ((ZipEntry)entry).WriteHeader((Stream)stream, cycle);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddEntryInternal(object zip, object entry) => ((ZipFile)zip).AddEntryInternal((ZipEntry)entry);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetInt64At(object bytes, int index) => SystemHelper.ValueHelper.GetInt64At(bytes, index);

        /// <summary>
        /// BitConverter reads in the machine's byte order and throws if fewer than 8 bytes remain
        /// from index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ToInt64At(object bytes, int index) => BitConverter.ToInt64((byte[])bytes, index);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CompareStrings(object first, object second) => CompareStringsCore(first, second);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWrappedStream(object wrapper) => ((WrapperHelpers.Wrapper)wrapper).GetWrappedStream();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEntryFlag(object zip, bool value, object entry) => ((ZipFile)zip).SetEntryFlag(value, (ZipEntry)entry);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEqualObject(object first, object second) => IsEqualObjectCore(first, second);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeResource(object resource) => DisposeResourceCore(resource);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetHashValue(object value) => SystemHelper.ValueHelper.GetHashValue(value);

        /// <summary>
        /// Reads 4 bytes in machine byte order; throws if the array is too short from index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ToInt32At(object bytes, int index) => BitConverter.ToInt32((byte[])bytes, index);

        /// <summary>
        /// The result has Kind Utc; a negative file time throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime FromFileTime(long fileTime) => System.DateTime.FromFileTimeUtc(fileTime);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMaxOutputSegmentSize(object zip) => ((ZipFile)zip).MaxOutputSegmentSize;
    }
}
