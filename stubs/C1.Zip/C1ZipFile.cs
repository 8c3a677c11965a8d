// Stand-in for the maker's zip library (C1.Zip is in no part and not served): only the members the
// theme code (C1Theme) and the map's KMZ reading call, handing the work on to
// System.IO.Compression.ZipArchive.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace C1.Zip
{
    public partial class C1ZipFile
    {
        private readonly ZipArchive _archive;

        public C1ZipFile(Stream stream, bool create)
        {
            _archive = new ZipArchive(stream, create ? ZipArchiveMode.Create : ZipArchiveMode.Read, true);
            Entries = new C1ZipEntryCollection(_archive);
        }

        public C1ZipFile(Stream stream)
            : this(stream, false)
        {
        }

        /// <summary>True when the stream starts with a zip local-file header ("PK\3\4"); the position is kept.</summary>
        public static bool IsZipFile(Stream stream)
        {
            long pos = stream.Position;
            var sig = new byte[4];
            int n = stream.Read(sig, 0, 4);
            stream.Position = pos;
            return n == 4 && sig[0] == 0x50 && sig[1] == 0x4B && sig[2] == 3 && sig[3] == 4;
        }

        public C1ZipEntryCollection Entries { get; }

        public void Close()
        {
            _archive.Dispose();
        }
    }

    public partial class C1ZipEntryCollection : IEnumerable<C1ZipEntry>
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

        public IEnumerator<C1ZipEntry> GetEnumerator()
        {
            foreach (var entry in _archive.Entries)
                yield return new C1ZipEntry(entry);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class C1ZipEntry
    {
        private readonly ZipArchiveEntry _entry;

        internal C1ZipEntry(ZipArchiveEntry entry)
        {
            _entry = entry;
        }

        public string FileName
        {
            get { return _entry.FullName; }
        }

        public Stream OpenReader()
        {
            return _entry.Open();
        }
    }
}
