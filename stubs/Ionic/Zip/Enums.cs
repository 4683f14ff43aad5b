// Build-only stand-ins for the zip library's enums and delegates, which are not in this project.
// No member of them is named by this source, so none is written.
using System.IO;
using Ionic.Zlib;

namespace Ionic.Zip
{
    public enum Zip64Option
    {
    }

    public enum ZipOption
    {
    }

    public enum CompressionMethod
    {
    }

    public enum EncryptionAlgorithm
    {
    }

    public enum ZipEntrySource
    {
    }

    public delegate CompressionLevel SetCompressionCallback(string localFileName, string fileNameInArchive);

    public delegate Stream OpenDelegate(string entryName);
}
