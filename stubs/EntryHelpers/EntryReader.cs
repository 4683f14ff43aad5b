// Build-only stand-in for the protected build's reader of zip entry values, which is not in this
// source.
using System;

namespace EntryHelpers
{
    internal class EntryReader
    {
        internal void ApplyBoolSetting(bool value)
        {
            throw new NotSupportedException();
        }

        internal uint GetUIntAt(int index)
        {
            throw new NotSupportedException();
        }

        internal uint GetUIntValue()
        {
            throw new NotSupportedException();
        }

        internal static object ReadUIntEntry(object source, uint value)
        {
            throw new NotSupportedException();
        }

        internal long ReadLongAt(uint value, long offset)
        {
            throw new NotSupportedException();
        }
    }
}
