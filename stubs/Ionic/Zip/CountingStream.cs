// Build-only stand-in for the zip library's CountingStream, which is not in this project.
using System;
using System.IO;

namespace Ionic.Zip
{
    public class CountingStream : Stream
    {
        /// <summary>
        /// Throws here, so no instance can be made; the library's CountingStream wraps the given
        /// stream and counts the bytes passed through it.
        /// </summary>
        public CountingStream(Stream stream)
        {
            throw new NotSupportedException();
        }

        public long BytesRead { get; }

        public long BytesWritten { get; }

        public long ComputedPosition { get; }

        public void Adjust(long delta)
        {
            throw new NotSupportedException();
        }

        public override bool CanRead { get; }

        public override bool CanSeek { get; }

        public override bool CanWrite { get; }

        public override long Length { get; }

        public override long Position { get; set; }

        public override void Flush()
        {
            throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
