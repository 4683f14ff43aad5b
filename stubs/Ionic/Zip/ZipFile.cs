// Build-only stand-in for the zip library's ZipFile, which is not in this project: its only
// callers are ZipEntry's helpers, which cannot run, so every method throws.
using System;
using System.IO;

namespace Ionic.Zip
{
    public class ZipFile
    {
        public string Name { get; set; }

        public TextWriter StatusMessageTextWriter { get; set; }

        public bool FlattenFoldersOnExtract { get; set; }

        public int MaxOutputSegmentSize { get; set; }

        /// <summary>
        /// Throws here; the library's ZipFile indexer looks up an entry by its name and gives null
        /// when none matches.
        /// </summary>
        public ZipEntry this[string fileName]
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Throws here; the library's RemoveEntry drops the entry from the archive's list of
        /// entries.
        /// </summary>
        public void RemoveEntry(ZipEntry entry)
        {
            throw new NotSupportedException();
        }

        internal void InsertEntry(string name, ZipEntry entry)
        {
            throw new NotSupportedException();
        }

        internal void CommitChanges()
        {
            throw new NotSupportedException();
        }

        internal void SetBoolOption(bool value)
        {
            throw new NotSupportedException();
        }

        internal ZipEntry GetEntryAt(uint index)
        {
            throw new NotSupportedException();
        }

        internal bool ValidateEntryRange(ZipEntry entry, long start, long length)
        {
            throw new NotSupportedException();
        }

        internal bool ExtractEntryTo(ZipEntry entry, string path, bool overwrite)
        {
            throw new NotSupportedException();
        }

        internal bool NeedsZip64()
        {
            throw new NotSupportedException();
        }

        internal void AddEntryInternal(ZipEntry entry)
        {
            throw new NotSupportedException();
        }

        internal void SetEntryFlag(bool value, ZipEntry entry)
        {
            throw new NotSupportedException();
        }

        internal bool ProcessEntryRange(ZipEntry entry, long bytesTransferred, long totalBytes)
        {
            throw new NotSupportedException();
        }

        internal bool HandleEntryException(ZipEntry entry, Exception exception)
        {
            throw new NotSupportedException();
        }
    }
}
