/*
 * Reads a four-byte seconds count at the current offset, steps past it, and returns that many
 * seconds after the Unix epoch.
 */
using System;
using System.Security.Cryptography;
namespace Ionic.Zip
{
    public partial class ZipEntry
    {
        private sealed partial class BufferState
        {
            internal DateTime ReadDateTime()
            {
                int seconds = ReadInt32(Data, Offset);
                Offset += 4;
                RemainingBytes -= 4;
                return ZipEntry.UnixEpoch.AddSeconds(seconds);
            }

            internal static int ReadInt32(object buffer, int index)
            {
                // Uses the machine's byte order, and throws unless four bytes remain from index.
                return BitConverter.ToInt32((byte[])buffer, index);
            }
        }
    }
}
