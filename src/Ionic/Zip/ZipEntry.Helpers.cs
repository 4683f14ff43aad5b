/*
 * Static forwarding methods that each take loosely typed object arguments, cast them to one
 * concrete type and make a single call: array copies, byte conversion, stream and counting-stream
 * access, Deflate settings, CRC, Console output and a few ZipFile callbacks. A wrong runtime type
 * surfaces as an InvalidCastException inside the helper rather than at the caller. The nested
 * UniqueNameGenerator builds a new name by inserting or incrementing a number, with a process-wide
 * limit on how many times it may be called. BufferReader is a cursor that reads 64-bit values from
 * a byte array, and BufferState holds a similar array, offset and count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Ionic;
using Ionic.Crc;
using Ionic.Zlib;

namespace Ionic.Zip
{
	public partial class ZipEntry
	{
		/// <summary>
		/// Buffer.BlockCopy measures offsets and count in bytes, not elements, so an int[] copy of
		/// 2 elements needs a count of 8; both arguments must be primitive arrays.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BlockCopyArray(object source, int sourceOffset, object destination, int destinationOffset, int count)
		{
			Buffer.BlockCopy((Array)source, sourceOffset, (Array)destination, destinationOffset, count);
		}

		/// <summary>
		/// The Zip64 setting comes entirely from the Wrapper instance; nothing is computed here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Zip64Option GetZip64Option(object container)
		{
			return ((WrapperHelpers.Wrapper)container).GetZip64Option();
		}

		/// <summary>
		/// The result is a new 8-byte array in the machine's byte order, typed as object, so
		/// callers must cast it back to byte[].
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Int64ToBytes(long value)
		{
			return BitConverter.GetBytes(value);
		}

		/// <summary>
		/// Unlike BlockCopyArray, Array.Copy counts elements and can convert between compatible
		/// element types.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyArray(object source, int sourceIndex, object destination, int destinationIndex, int length)
		{
			Array.Copy((Array)source, sourceIndex, (Array)destination, destinationIndex, length);
		}

		/// <summary>
		/// Returns a new 4-byte array in machine byte order, typed as object.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Int32ToBytes(int value)
		{
			return BitConverter.GetBytes(value);
		}

		/// <summary>
		/// The result is positive when first is later: 10:05 minus 10:00 gives +5 minutes, and
		/// swapping the arguments gives -5 minutes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static TimeSpan GetTimeDifference(DateTime first, DateTime second)
		{
			return first - second;
		}

		/// <summary>
		/// The argument must be a List&lt;byte[]&gt;; the count is the number of chunks, not their
		/// total byte length.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetChunkCount(object chunks)
		{
			return ((List<byte[]>)chunks).Count;
		}

		/// <summary>
		/// An index outside 0 to Length-1 throws IndexOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static char GetCharAt(object text, int index)
		{
			return ((string)text)[index];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object EncodeToBytes(object encoding, object text)
		{
			return ((Encoding)encoding).GetBytes((string)text);
		}

		/// <summary>
		/// String inequality compares contents ordinally, not references; two nulls count as equal
		/// and yield false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringsDiffer(object first, object second)
		{
			return (string)first != (string)second;
		}

		/// <summary>
		/// Check this before GetStreamLength, because Length throws NotSupportedException on
		/// streams that cannot seek.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsStreamSeekable(object stream)
		{
			return ((Stream)stream).CanSeek;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetStreamLength(object stream)
		{
			return ((Stream)stream).Length;
		}

		/// <summary>
		/// The length comes from SystemHelper.InputHelper rather than from a cast, so the input
		/// need not be a Stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetInputLength(object input)
		{
			return SystemHelper.InputHelper.GetLength(input);
		}

		/// <summary>
		/// The user callback picks the compression level from the file path and the entry name, in
		/// that argument order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static CompressionLevel InvokeCompressionCallback(object callback, object path, object entryName)
		{
			return ((SetCompressionCallback)callback).Invoke((string)path, (string)entryName);
		}

		/// <summary>
		/// Reads the CountingStream's computed position; use GetBytesWritten or GetBytesRead for
		/// the raw counters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetComputedPosition(object stream)
		{
			return ((CountingStream)stream).ComputedPosition;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCodePage(object encoding)
		{
			return ((Encoding)encoding).CodePage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyBoolSetting(object reader, bool value)
		{
			((EntryHelpers.EntryReader)reader).ApplyBoolSetting(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetUIntAt(object reader, int index)
		{
			return ((EntryHelpers.EntryReader)reader).GetUIntAt(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetUIntValue(object reader)
		{
			return ((EntryHelpers.EntryReader)reader).GetUIntValue();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteStreamBytes(object stream, object buffer, int offset, int count)
		{
			((Stream)stream).Write((byte[])buffer, offset, count);
		}

		/// <summary>
		/// File.Open returns a FileStream that the caller owns and must dispose, for example
		/// through DisposeStream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object OpenFileStream(object path, FileMode mode, FileAccess access, FileShare share)
		{
			return File.Open((string)path, mode, access, share);
		}

		/// <summary>
		/// CRC32.GetCrc32 reads the stream forward while computing, so the stream's position is
		/// left where the reading stopped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ComputeCrc32Stream(object crc, object stream)
		{
			return ((CRC32)crc).GetCrc32((Stream)stream);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static CompressionMethod GetCompressionMethod(object entry)
		{
			return ((ZipEntry)entry).CompressionMethod;
		}

		/// <summary>
		/// The bool from ZipFile.ProcessEntryRange is passed back to the caller unchanged, along
		/// with the progress counts it was given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool TryProcessEntryRange(object zipFile, object entry, long bytesTransferred, long totalBytes)
		{
			return ((ZipFile)zipFile).ProcessEntryRange((ZipEntry)entry, bytesTransferred, totalBytes);
		}

		/// <summary>
		/// TotalBytesSlurped is the number of bytes read so far through the CRC-computing stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetTotalBytesRead(object stream)
		{
			return ((CrcCalculatorStream)stream).TotalBytesSlurped;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeStream(object stream)
		{
			((Stream)stream).Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object InvokeOpenDelegate(object openDelegate, object name)
		{
			return ((OpenDelegate)openDelegate).Invoke((string)name);
		}

		/// <summary>
		/// Buffered bytes are pushed to the underlying stream; needed before reading counters or
		/// lengths that depend on written data.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FlushStream(object stream)
		{
			((Stream)stream).Flush();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetBytesWritten(object stream)
		{
			return ((CountingStream)stream).BytesWritten;
		}

		/// <summary>
		/// SetLength requires a stream that supports both seeking and writing; otherwise it throws
		/// NotSupportedException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStreamLength(object stream, long length)
		{
			((Stream)stream).SetLength(length);
		}

		/// <summary>
		/// Shifts the CountingStream's tally by delta; a negative delta lowers it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AdjustByteCount(object stream, long delta)
		{
			((CountingStream)stream).Adjust(delta);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetZipFileName(object zipFile)
		{
			return ((ZipFile)zipFile).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadUIntEntry(object source, uint value)
		{
			return EntryHelpers.EntryReader.ReadUIntEntry(source, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetLongValue(object container)
		{
			return ((WrapperHelpers.Wrapper)container).GetLongValue();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static CompressionStrategy GetCompressionStrategy(object container)
		{
			return ((WrapperHelpers.Wrapper)container).GetCompressionStrategy();
		}

		/// <summary>
		/// Hands the parallel Deflate stream to the Wrapper so it can be reached later through the
		/// same container.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetParallelOutputStream(object container, object stream)
		{
			((WrapperHelpers.Wrapper)container).SetParallelOutputStream((ParallelDeflateOutputStream)stream);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetIntState(object container)
		{
			return ((WrapperHelpers.Wrapper)container).GetIntState();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetObjectValue(object container)
		{
			return ((WrapperHelpers.Wrapper)container).GetObjectValue();
		}

		/// <summary>
		/// Buffer size and MaxBufferPairs together govern how much data the parallel Deflate stream
		/// holds in memory.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetParallelBufferSize(object stream, int value)
		{
			((ParallelDeflateOutputStream)stream).BufferSize = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetParallelMaxBufferPairs(object container)
		{
			return ((WrapperHelpers.Wrapper)container).ParallelDeflateMaxBufferPairs;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMaxBufferPairs(object stream, int value)
		{
			((ParallelDeflateOutputStream)stream).MaxBufferPairs = value;
		}

		/// <summary>
		/// Reset redirects the existing ParallelDeflateOutputStream to a new output stream so it
		/// can be reused for another entry.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ResetParallelStream(object stream, object output)
		{
			((ParallelDeflateOutputStream)stream).Reset((Stream)output);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDeflateBufferSize(object stream, int value)
		{
			((DeflateStream)stream).BufferSize = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDeflateStrategy(object stream, CompressionStrategy value)
		{
			((DeflateStream)stream).Strategy = value;
		}

		/// <summary>
		/// The ZipFile decides whether an exception raised for this entry is handled; its bool
		/// result is returned as is.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool HandleEntryException(object zipFile, object entry, object exception)
		{
			return ((ZipFile)zipFile).HandleEntryException((ZipEntry)entry, (Exception)exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long ReadLongAt(object reader, uint value, long offset)
		{
			return ((EntryHelpers.EntryReader)reader).ReadLongAt(value, offset);
		}

		/// <summary>
		/// The object returned here is what FillRandomBytes later casts to Random.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRandomGenerator(object seed)
		{
			return ObjectHelpers.BlockTransform.CreateRandom(seed);
		}

		/// <summary>
		/// NextBytes fills the whole buffer; its length decides how many random bytes are produced.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FillRandomBytes(object random, object buffer)
		{
			((Random)random).NextBytes((byte[])buffer);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadBytesChunk(object transform, object buffer, int count)
		{
			return ((ObjectHelpers.BlockTransform)transform).ReadBytesChunk((byte[])buffer, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Zip64Option GetZip64Mode(object container)
		{
			return ((WrapperHelpers.Wrapper)container).GetZip64Mode();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetBytesRead(object stream)
		{
			return ((CountingStream)stream).BytesRead;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentThread()
		{
			return Thread.CurrentThread;
		}

		/// <summary>
		/// The format string takes one argument; WriteLineConsole below takes an object[] of
		/// arguments instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteConsole(object format, object arg)
		{
			Console.Write((string)format, arg);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteLineConsole(object format, object args)
		{
			Console.WriteLine((string)format, (object[])args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeStatics()
		{
			Bootstrapper.RuntimeBootstrap.Initialize();
		}

		/// <summary>
		/// Produces a modified name by incrementing a trailing number found by numberedPattern, or
		/// by adding a number starting at 1, and keeps any part after a resource-supplied separator
		/// intact.
		/// </summary>
		private class UniqueNameGenerator
		{
			/// <summary>
			/// Used as a Regex whose group 1 must contain text that int.Parse accepts.
			/// </summary>
			private static object numberedPattern;

			/// <summary>
			/// Static, so it accumulates across every call from every caller; the 26th call throws.
			/// </summary>
			private static int retryCount;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static string GenerateUniqueName(object name)
			{
				// The counter is raised before any work, so even calls that would throw later
				// still count toward the limit.
				retryCount++;
				if (retryCount > 25)
				{
					throw new OverflowException(ResourceLoader.PayloadLoader.ReadPayloadString(14070));
				}
				// Starting value used when the name does not yet carry a number.
				int number = 1;
				// When the separator occurs, only the text before its last occurrence is matched,
				// and the tail from that position on is appended back unchanged.
				int index = GetLastIndexOf(name, GetResourceString(9920));
				if (index != -1)
				{
					Match match = (Match)MatchRegex(numberedPattern, GetSubstring(name, 0, index));
					if (match.Success)
					{
						// If group 1 captured "3", number becomes 4; the name becomes the text
						// before the match, the formatted 4, then the tail from index on, so
						// anything between the match start and index is replaced.
						number = ParseInt(GetCaptureValue(GetGroupAt(GetMatchGroups(match), 1))) + 1;
						string numbered = (string)FormatString(GetResourceString(14138), number);
						name = ConcatStrings(GetSubstring(name, 0, GetCaptureIndex(match)), numbered, GetSubstringFrom(name, index));
					}
					else
					{
						// No number before the separator, so the formatted 1 is inserted just
						// before the tail.
						string numbered = (string)FormatString(GetResourceString(14138), number);
						name = ConcatStrings(GetSubstring(name, 0, index), numbered, GetSubstringFrom(name, index));
					}
				}
				else
				{
					// Without a separator, the pattern is matched against the whole name.
					Match match = (Match)MatchRegex(numberedPattern, name);
					// A Match is a Group, so the cast inside IsSuccessful succeeds.
					if (IsSuccessful(match))
					{
						number = ParseInt(GetCaptureValue(GetGroupAt(GetMatchGroups(match), 1))) + 1;
						string numbered = (string)FormatString(GetResourceString(14138), number);
						// Everything from the match's start to the end of the name is discarded
						// and replaced by the incremented number.
						name = string.Concat(((string)name).Substring(0, GetCaptureIndex(match)), numbered);
					}
					else
					{
						string numbered = (string)FormatString(GetResourceString(14138), number);
						// No existing number, so the formatted 1 is appended to the end of the
						// name.
						name = string.Concat((string)name, numbered);
					}
				}
				return (string)name;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public UniqueNameGenerator()
			{
				InitializeStatics();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetResourceString(int id)
			{
				return ResourceLoader.PayloadLoader.ReadPayloadString(id);
			}

			/// <summary>
			/// String.LastIndexOf(string) uses the current culture for comparison and returns -1
			/// when the value is absent.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetLastIndexOf(object text, object value)
			{
				return ((string)text).LastIndexOf((string)value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsSuccessful(object group)
			{
				return ((Group)group).Success;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetMatchGroups(object match)
			{
				return ((Match)match).Groups;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetGroupAt(object groups, int index)
			{
				return ((GroupCollection)groups)[index];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetCaptureValue(object capture)
			{
				return ((Capture)capture).Value;
			}

			/// <summary>
			/// Throws FormatException for non-numeric text and OverflowException for values outside
			/// the int range.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int ParseInt(object text)
			{
				return int.Parse((string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetCaptureIndex(object capture)
			{
				return ((Capture)capture).Index;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FormatString(object format, object arg)
			{
				return string.Format((string)format, arg);
			}

			/// <summary>
			/// Throws ArgumentOutOfRangeException if startIndex plus length runs past the end of
			/// the string.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSubstring(object text, int startIndex, int length)
			{
				return ((string)text).Substring(startIndex, length);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object MatchRegex(object regex, object text)
			{
				return ((Regex)regex).Match((string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetSubstringFrom(object text, int startIndex)
			{
				return ((string)text).Substring(startIndex);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatStrings(object first, object second, object third)
			{
				return string.Concat((string)first, (string)second, (string)third);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeStatics()
			{
				Bootstrapper.RuntimeBootstrap.Initialize();
			}
		}

		/// <summary>
		/// Cursor over a byte array: Offset is the next read position and RemainingBytes is how
		/// many bytes are left, and each read moves both together.
		/// </summary>
		private sealed class BufferReader
		{
			public int RemainingBytes;

			/// <summary>
			/// Included only in the error message of ReadInt64; reading does not advance it.
			/// </summary>
			public long Position;

			public byte[] Buffer;

			public int Offset;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public BufferReader()
			{
				InitializeStatics();
			}

			/// <summary>
			/// With Offset 4 and RemainingBytes 12, one call reads bytes 4 to 11, leaving Offset 12
			/// and RemainingBytes 4, so the next call throws BadReadException. The value is decoded
			/// in machine byte order.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal long ReadInt64()
			{
				// The bounds check relies on RemainingBytes rather than the array length, so that
				// field must match the real data left in Buffer.
				if (RemainingBytes < 8)
				{
					throw new BadReadException((string)FormatString(GetResourceString(14200), Position));
				}
				long value = BitConverter.ToInt64(Buffer, Offset);
				Offset += 8;
				RemainingBytes -= 8;
				return value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InitializeStatics()
			{
				Bootstrapper.RuntimeBootstrap.Initialize();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetResourceString(int id)
			{
				return ResourceLoader.PayloadLoader.ReadPayloadString(id);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FormatString(object format, object arg)
			{
				return string.Format((string)format, arg);
			}
		}

		private sealed partial class BufferState
		{
			/// <summary>
			/// Offset and RemainingBytes describe the unread part of Data, in the same way as the
			/// fields of BufferReader.
			/// </summary>
			public byte[] Data;

			public int Offset;

			public int RemainingBytes;

			/// <summary>
			/// A single static slot shared by every BufferState; nothing in this class assigns it.
			/// </summary>
			private static BufferState cachedInstance;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public BufferState()
			{
				InitializeStatics();
			}
		}
	}
}
