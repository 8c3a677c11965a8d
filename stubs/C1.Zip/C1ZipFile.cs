// Stand-in for the zip library the theme code calls (C1.Zip is in no part): only the members
// C1Theme uses, handing the work on to System.IO.Compression.ZipArchive.
using System.IO;
using System.IO.Compression;

namespace C1.Zip
{
    public class C1ZipFile
    {
        private readonly ZipArchive _archive;

        public C1ZipFile(Stream stream, bool create)
        {
            _archive = new ZipArchive(stream, create ? ZipArchiveMode.Create : ZipArchiveMode.Read, true);
            Entries = new C1ZipEntryCollection(_archive);
        }

        public C1ZipEntryCollection Entries { get; }

        public void Close()
        {
            _archive.Dispose();
        }
    }

    public class C1ZipEntryCollection
    {
        private readonly ZipArchive _archive;

        internal C1ZipEntryCollection(ZipArchive archive)
        {
            _archive = archive;
        }

        public C1ZipEntry this[int index]
        {
            get { return new C1ZipEntry(_archive.Entries[index]); }
        }

        public Stream OpenWriter(string entryName, bool compress)
        {
            return _archive.CreateEntry(entryName, compress ? CompressionLevel.Optimal : CompressionLevel.NoCompression).Open();
        }
    }

    public class C1ZipEntry
    {
        private readonly ZipArchiveEntry _entry;

        internal C1ZipEntry(ZipArchiveEntry entry)
        {
            _entry = entry;
        }

        public Stream OpenReader()
        {
            return _entry.Open();
        }
    }
}
