// Build-only stand-in for the protected build's input-length helper of the zip library, which is
// not in this source.
using System;

namespace SystemHelper
{
    internal static class InputHelper
    {
        internal static long GetLength(object input)
        {
            throw new NotSupportedException();
        }
    }
}
