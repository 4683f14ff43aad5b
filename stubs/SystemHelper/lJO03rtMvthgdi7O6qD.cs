// Build-only stand-in for the protected build's date, path and byte helpers of the zip library,
// which are not in this source.
using System;

namespace SystemHelper
{
    internal static class lJO03rtMvthgdi7O6qD
    {
        internal static DateTime ILFwrLPgTs(int value)
        {
            throw new NotSupportedException();
        }

        internal static DateTime of5wReGmWM(DateTime time)
        {
            throw new NotSupportedException();
        }

        internal static object NsLwELU5yW(object path)
        {
            throw new NotSupportedException();
        }

        internal static long kYswT06NSh(object bytes, int index)
        {
            throw new NotSupportedException();
        }

        internal static int daPwVkR2Zd(object value)
        {
            throw new NotSupportedException();
        }
    }
}
