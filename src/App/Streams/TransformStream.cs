/*
 * Wraps another stream so that bytes read come back through the block transform's Decrypt and
 * bytes written go out through its Encrypt. The mode fixed in the constructor allows one direction
 * only: the other call throws NotSupportedException, and CanRead and CanWrite report the same
 * choice. Each Read or Write call is transformed on its own, with no data carried between calls.
 * Seeking, Length and Position all throw, and Flush does nothing, so any buffering belongs to the
 * inner stream.
 */
using System;
using System.IO;
using ObjectHelpers;

namespace App.Streams
{
    internal class TransformStream : Stream
    {
        private BlockTransform transform;

        private Stream innerStream;

        /// <summary>
        /// Read throws when this is Write, and Write throws when this is Read.
        /// </summary>
        private TransformMode mode;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int Read(byte[] buffer, int offset, int count)
        {
            byte[] data = default(byte[]);

            int i = default(int), bytesRead = default(int);

            if (mode == TransformMode.Write) throw new NotSupportedException(ResourceLoader.PayloadLoader.ReadPayloadString(7668));

            if (null == buffer) throw new ArgumentNullException(ResourceLoader.PayloadLoader.ReadPayloadString(5220));

            // The scratch array is sized by count, not by the caller's buffer, so a request larger
            // than the space after offset fails only when the copy loop indexes past the buffer.
            data = new byte[count];

            bytesRead = innerStream.Read(data, 0, count);

            // Decrypt receives the whole count-sized array plus the number of bytes actually read,
            // and only the first bytesRead bytes of its result are used. For example, asking for
            // 16 bytes and getting 10 copies result[0..9] into buffer[offset..offset+9].
            data = transform.Decrypt(data, bytesRead);

            // Only the bytes actually read are copied back, so a short read passes through
            // and 0 still signals end of stream.
            for (i = 0; i < bytesRead; ++i) buffer[offset + i] = data[i];

            return bytesRead;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] output = default(byte[]);

            int i = default(int);

            byte[] input = default(byte[]);

            if (mode == TransformMode.Read) throw new NotSupportedException(ResourceLoader.PayloadLoader.ReadPayloadString(7750));

            if (null == buffer) throw new ArgumentNullException(ResourceLoader.PayloadLoader.ReadPayloadString(5220));

            // A zero-length write returns before Encrypt, so nothing reaches the inner stream.
            if (0 == count) return;

            // With offset 0 the caller's array is passed as is, so Encrypt must rely on count
            // rather than the array length. For example, a 100-byte buffer with count 40 becomes
            // Encrypt(buffer, 40). With offset 5 and count 40, bytes 5 to 44 are copied into a new
            // 40-byte array.
            if (0 != offset)
            {
                input = new byte[count];

                for (i = 0; i < count; ++i) input[i] = buffer[1L * offset + i];
            }
            else input = buffer;

            output = transform.Encrypt(input, count);

            // The encrypted output may differ in length from count, so its full length is written.
            innerStream.Write(output, 0, output.Length);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TransformStream(Stream stream, BlockTransform blockTransform, TransformMode transformMode)
        {
            transform = blockTransform;

            innerStream = stream;

            mode = transformMode;
        }

        public override bool CanRead
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (mode == TransformMode.Read);
            }
        }

        public override bool CanSeek
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (mode == TransformMode.Write);
            }
        }
        /// <summary>
        /// Nothing is held here between calls, so there is nothing to push to the inner stream.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Flush() { }

        public override long Length
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The stream is not seekable, so Length, Position, Seek and SetLength all throw.
                throw new NotSupportedException();
            }
        }

        public override long Position
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                throw new NotSupportedException();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                throw new NotSupportedException();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
