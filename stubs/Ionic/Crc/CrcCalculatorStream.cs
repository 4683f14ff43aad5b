// Build-only stand-in for the zip library's CrcCalculatorStream, which is not in this project.
namespace Ionic.Crc
{
    public class CrcCalculatorStream
    {
        public int Crc { get; }

        public long TotalBytesSlurped { get; }
    }
}
