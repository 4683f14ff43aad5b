// Build-only stand-in for the rest of the zip library's ZipEntry, which is not in this project:
// the members that this source's part of ZipEntry uses. Every method throws.
using System;
using System.IO;
using System.Text;

namespace Ionic.Zip
{
    public partial class ZipEntry
    {
        private static object syncLock = new object();

        private static Encoding DefaultEncoding;

        private static DateTime UnixEpoch;

        private static DateTime FileTimeEpoch;

        private static DateTime ZeroDateTime;

        private int BufferSize { get; set; }

        private long DataStartOffset { get; set; }

        private long TotalLength { get; set; }

        private long HeaderLength { get; set; }

        private long LeadingOffset { get; set; }

        private long VariableLength { get; set; }

        public Encoding AlternateEncoding { get; set; }

        public ZipOption AlternateEncodingUsage { get; set; }

        public CompressionMethod CompressionMethod { get; set; }

        internal Stream GetEntryStream()
        {
            throw new NotSupportedException();
        }

        internal void ReportProgress(long bytesTransferred, long totalBytes)
        {
            throw new NotSupportedException();
        }

        internal void ResetEntry()
        {
            throw new NotSupportedException();
        }

        internal int WriteHeader(Stream stream, short cycle)
        {
            throw new NotSupportedException();
        }

        internal static object CombineObjectsCore(object first, object second)
        {
            throw new NotSupportedException();
        }

        internal static object AddEntrySourceCore(object zip, ZipEntrySource source, object name, object path)
        {
            throw new NotSupportedException();
        }

        internal static int GetEncryptionKeySizeCore(EncryptionAlgorithm algorithm)
        {
            throw new NotSupportedException();
        }

        internal static bool CheckFlagCore(int value)
        {
            throw new NotSupportedException();
        }

        internal static bool IsValidCodeCore(int value)
        {
            throw new NotSupportedException();
        }

        internal static int CompareStringsCore(object first, object second)
        {
            throw new NotSupportedException();
        }

        internal static bool IsEqualObjectCore(object first, object second)
        {
            throw new NotSupportedException();
        }

        internal static void DisposeResourceCore(object resource)
        {
            throw new NotSupportedException();
        }
    }
}
