// Build-only stand-ins for the zlib library's enums, which are not in this project. No member of
// them is named by this source, so none is written.
namespace Ionic.Zlib
{
    public enum CompressionLevel
    {
    }

    public enum CompressionStrategy
    {
    }
}
