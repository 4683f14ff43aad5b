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

        internal Stream iyNo2oHbK3()
        {
            throw new NotSupportedException();
        }

        internal void DZseka1hHB(long bytesTransferred, long totalBytes)
        {
            throw new NotSupportedException();
        }

        internal void ps0eIkIkp4()
        {
            throw new NotSupportedException();
        }

        internal int zwOem5VXpY(Stream stream, short cycle)
        {
            throw new NotSupportedException();
        }

        internal static object EaBw0UadQv(object first, object second)
        {
            throw new NotSupportedException();
        }

        internal static object SVkeUce0Qi(object zip, ZipEntrySource source, object name, object path)
        {
            throw new NotSupportedException();
        }

        internal static int a0keeGKcpD(EncryptionAlgorithm algorithm)
        {
            throw new NotSupportedException();
        }

        internal static bool opker06fTp(int value)
        {
            throw new NotSupportedException();
        }

        internal static bool rtVwunVmHp(int value)
        {
            throw new NotSupportedException();
        }

        internal static int Pm3eRlwwD7(object first, object second)
        {
            throw new NotSupportedException();
        }

        internal static bool yxmeTwJam7(object first, object second)
        {
            throw new NotSupportedException();
        }

        internal static void dxJeQyvr5N(object resource)
        {
            throw new NotSupportedException();
        }
    }
}
