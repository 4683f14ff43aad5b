// Stand-in for the protected build's block transform: the zip format's traditional (PKWARE)
// encryption. Its three zip-library members are build-only and throw.
using System;

namespace ObjectHelpers
{
    internal class BlockTransform
    {
        private static readonly uint[] crcTable = CreateCrcTable();

        private uint key0 = 0x12345678;

        private uint key1 = 0x23456789;

        private uint key2 = 0x34567890;

        public BlockTransform(string password)
        {
            foreach (char c in password)
            {
                UpdateKeys((byte)c);
            }
        }

        // Encrypts the first count bytes of data into a new array; data is not changed.
        internal byte[] Encrypt(byte[] data, int count)
        {
            byte[] result = new byte[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = (byte)(data[i] ^ KeyByte());
                UpdateKeys(data[i]);
            }
            return result;
        }

        // Decrypts the first count bytes of data into a new array; data is not changed.
        internal byte[] Decrypt(byte[] data, int count)
        {
            byte[] result = new byte[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = (byte)(data[i] ^ KeyByte());
                UpdateKeys(result[i]);
            }
            return result;
        }

        internal static object JoinObjects(object first, object second)
        {
            throw new NotSupportedException();
        }

        internal static object CreateRandom(object seed)
        {
            throw new NotSupportedException();
        }

        internal object ReadBytesChunk(byte[] buffer, int count)
        {
            throw new NotSupportedException();
        }

        private byte KeyByte()
        {
            uint t = key2 | 2;
            return (byte)((t * (t ^ 1)) >> 8);
        }

        private void UpdateKeys(byte plain)
        {
            key0 = Crc32(key0, plain);
            key1 = (key1 + (key0 & 0xFF)) * 134775813 + 1;
            key2 = Crc32(key2, (byte)(key1 >> 24));
        }

        private static uint Crc32(uint crc, byte b)
        {
            return crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        }

        private static uint[] CreateCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
