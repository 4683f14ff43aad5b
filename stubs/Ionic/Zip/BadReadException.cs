// Build-only stand-in for the zip library's BadReadException, which is not in this project.
using System;

namespace Ionic.Zip
{
    public class BadReadException : Exception
    {
        public BadReadException(string message)
            : base(message)
        {
        }
    }
}
