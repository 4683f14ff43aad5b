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

        public ZipEntry this[string fileName]
        {
            get { throw new NotSupportedException(); }
        }

        public void RemoveEntry(ZipEntry entry)
        {
            throw new NotSupportedException();
        }

        internal void YDOKAHdWOu(string name, ZipEntry entry)
        {
            throw new NotSupportedException();
        }

        internal void kReK0q8hoH()
        {
            throw new NotSupportedException();
        }

        internal void pvrCv5gGWU(bool value)
        {
            throw new NotSupportedException();
        }

        internal ZipEntry bSiKzKn5k8(uint index)
        {
            throw new NotSupportedException();
        }

        internal bool jyWCB1d8gs(ZipEntry entry, long start, long length)
        {
            throw new NotSupportedException();
        }

        internal bool j8JCY9jUAS(ZipEntry entry, string path, bool overwrite)
        {
            throw new NotSupportedException();
        }

        internal bool hq8CqFIGAk()
        {
            throw new NotSupportedException();
        }

        internal void gw9CKyW7lf(ZipEntry entry)
        {
            throw new NotSupportedException();
        }

        internal void W7lCCYU1IE(bool value, ZipEntry entry)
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
