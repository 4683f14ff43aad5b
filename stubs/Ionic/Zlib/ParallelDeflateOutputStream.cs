// Build-only stand-in for the zlib library's ParallelDeflateOutputStream, which is not in this project.
using System;
using System.IO;

namespace Ionic.Zlib
{
    public class ParallelDeflateOutputStream
    {
        public int BufferSize { get; set; }

        public int MaxBufferPairs { get; set; }

        public void Reset(Stream stream)
        {
            throw new NotSupportedException();
        }
    }
}
