// Build-only stand-in for the protected build's wrapper of zip-library settings, which is not in
// this source.
using System;
using Ionic.Zip;
using Ionic.Zlib;

namespace WrapperHelpers
{
    internal class Wrapper
    {
        internal int ParallelDeflateMaxBufferPairs { get; set; }

        internal Zip64Option GetZip64Option()
        {
            throw new NotSupportedException();
        }

        internal object GetWrappedValue()
        {
            throw new NotSupportedException();
        }

        internal object GetWrappedObject()
        {
            throw new NotSupportedException();
        }

        internal object GetWrappedStream()
        {
            throw new NotSupportedException();
        }

        internal long GetLongValue()
        {
            throw new NotSupportedException();
        }

        internal CompressionStrategy GetCompressionStrategy()
        {
            throw new NotSupportedException();
        }

        internal void SetParallelOutputStream(ParallelDeflateOutputStream stream)
        {
            throw new NotSupportedException();
        }

        internal int GetIntState()
        {
            throw new NotSupportedException();
        }

        internal object GetObjectValue()
        {
            throw new NotSupportedException();
        }

        internal Zip64Option GetZip64Mode()
        {
            throw new NotSupportedException();
        }
    }
}
