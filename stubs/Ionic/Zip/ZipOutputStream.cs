// Build-only stand-in for the zip library's ZipOutputStream, which is not in this project.
using System;

namespace Ionic.Zip
{
    public class ZipOutputStream
    {
        internal object FinishOutput()
        {
            throw new NotSupportedException();
        }
    }
}
