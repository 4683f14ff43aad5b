// Build-only stand-in for the protected build's date, path and byte helpers of the zip library,
// which are not in this source.
using System;

namespace SystemHelper
{
    internal static class ValueHelper
    {
        internal static DateTime ToDateTime(int value)
        {
            throw new NotSupportedException();
        }

        internal static DateTime ConvertToUtc(DateTime time)
        {
            throw new NotSupportedException();
        }

        internal static object NormalizePath(object path)
        {
            throw new NotSupportedException();
        }

        internal static long GetInt64At(object bytes, int index)
        {
            throw new NotSupportedException();
        }

        internal static int GetHashValue(object value)
        {
            throw new NotSupportedException();
        }
    }
}
