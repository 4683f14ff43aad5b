// Build-only stand-in for the zlib library's DeflateStream, which is not in this project.
namespace Ionic.Zlib
{
    public class DeflateStream
    {
        public int BufferSize { get; set; }

        public CompressionStrategy Strategy { get; set; }
    }
}
