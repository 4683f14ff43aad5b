// Build-only stand-in for the zip library's CRC32, which is not in this project.
using System;
using System.IO;

namespace Ionic.Crc
{
    public class CRC32
    {
        public int GetCrc32(Stream input)
        {
            throw new NotSupportedException();
        }
    }
}
