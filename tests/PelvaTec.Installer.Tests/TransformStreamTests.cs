/*
 * Checks TransformStream, which runs bytes through a BlockTransform on their way to or from an
 * inner stream, in the one direction its TransformMode sets.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using App.Streams;
using ObjectHelpers;
using Xunit;

namespace PelvaTec.Installer.Tests
{
    public class TransformStreamTests
    {
        /// <summary>
        /// Returns just what reached the inner stream; nothing flushes or disposes the wrapper, so
        /// Write must pass the bytes on at once.
        /// </summary>
        private static byte[] WriteThrough(string password, byte[] buffer, int offset, int count)
        {
            var inner = new MemoryStream();
            new TransformStream(inner, new BlockTransform(password), TransformMode.Write).Write(buffer, offset, count);
            return inner.ToArray();
        }

        [Fact]
        public void WrittenDataReadsBackWithTheSamePassword()
        {
            byte[] plain = Encoding.ASCII.GetBytes("setup payload 0123456789");
            byte[] written = WriteThrough("pass", plain, 0, plain.Length);
            // The cipher works byte for byte, so the output is exactly as long as the input.
            Assert.Equal(plain.Length, written.Length);
            Assert.NotEqual(plain, written);

            // A fresh BlockTransform is needed because its keys advance with each byte; the
            // writer's instance would no longer start from the password's keys.
            var reader = new TransformStream(new MemoryStream(written), new BlockTransform("pass"), TransformMode.Read);
            byte[] read = new byte[plain.Length + 4];
            // Asks for 26 bytes at offset 2 though only 24 exist; Read returns 24 and leaves
            // read[0], read[1] and the last two bytes untouched.
            int n = reader.Read(read, 2, plain.Length + 2);
            Assert.Equal(plain.Length, n);
            Assert.Equal(plain, read.Skip(2).Take(n).ToArray());
        }

        [Fact]
        public void EncryptsAsTheZipFormatsTraditionalCipher()
        {
            byte[] written = WriteThrough("secret", Encoding.ASCII.GetBytes("Hello, installer!"), 0, 17);
            // The expected ciphertext of the 17 input bytes, written as 34 lowercase hex digits.
            Assert.Equal("8075f632204de8b64d4751ef489c252808", string.Concat(written.Select(b => b.ToString("x2"))));
        }

        [Fact]
        public void RefusesTheWrongDirectionAndNullAndSendsOnlyTheGivenSlice()
        {
            var writer = new TransformStream(new MemoryStream(), new BlockTransform("p"), TransformMode.Write);
            var reader = new TransformStream(new MemoryStream(new byte[4]), new BlockTransform("p"), TransformMode.Read);
            // Each mode refuses the other direction with NotSupportedException, and a null buffer
            // gives ArgumentNullException either way.
            Assert.Throws<NotSupportedException>(() => writer.Read(new byte[4], 0, 4));
            Assert.Throws<NotSupportedException>(() => reader.Write(new byte[4], 0, 4));
            Assert.Throws<ArgumentNullException>(() => writer.Write(null, 0, 4));
            Assert.Throws<ArgumentNullException>(() => reader.Read(null, 0, 4));

            byte[] buffer = { 9, 9, 9, 9, 1, 2, 3, 9 };
            // The slice at offset 4 with length 3 must encrypt exactly bytes 1, 2, 3, matching the
            // same bytes sent from offset 0.
            Assert.Equal(WriteThrough("p", new byte[] { 1, 2, 3 }, 0, 3), WriteThrough("p", buffer, 4, 3));
            Assert.Empty(WriteThrough("p", buffer, 0, 0));
        }
    }
}
