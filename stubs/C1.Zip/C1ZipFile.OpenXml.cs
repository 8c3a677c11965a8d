// Stand-in for the maker's zip library, the members the Word model's .docx reader and writer call (095's build of
// 075's OpenXmlReader/OpenXmlWriter): a zip file opened or created by path and disposed when done, its compression
// level, entries looked up by name with their uncompressed size, and entries added from a stream.
using System;
using System.IO;
using System.IO.Compression;

namespace C1.Zip
{
    public partial class C1ZipFile : IDisposable
    {
        private Stream _file;
        private CompressionLevelEnum _compressionLevel = CompressionLevelEnum.DefaultCompression;

        /// <summary>Opens the zip file at a path to read.</summary>
        public C1ZipFile(string fileName)
            : this(fileName, false)
        {
        }

        /// <summary>Opens the zip file at a path to read, or with <paramref name="create"/> makes a new one there.</summary>
        public C1ZipFile(string fileName, bool create)
            : this(create ? File.Create(fileName) : (Stream)File.OpenRead(fileName), create, true)
        {
        }

        private C1ZipFile(Stream file, bool create, bool owned)
            : this(file, create)
        {
            _file = file;
        }

        /// <summary>The level entries added from now on are compressed at.</summary>
        public CompressionLevelEnum CompressionLevel
        {
            get { return _compressionLevel; }
            set
            {
                _compressionLevel = value;
                Entries.CompressionLevel = value == CompressionLevelEnum.NoCompression ? System.IO.Compression.CompressionLevel.NoCompression
                    : value == CompressionLevelEnum.BestSpeed ? System.IO.Compression.CompressionLevel.Fastest
                    : System.IO.Compression.CompressionLevel.Optimal;
            }
        }

        /// <summary>Writes the entries added and closes the file opened by path.</summary>
        public void Dispose()
        {
            Close();
            if (_file != null)
            {
                _file.Dispose();
                _file = null;
            }
        }
    }

    public partial class C1ZipEntryCollection
    {
        internal System.IO.Compression.CompressionLevel CompressionLevel { get; set; } = System.IO.Compression.CompressionLevel.Optimal;

        /// <summary>The entry of a name, or null when there is none.</summary>
        public C1ZipEntry this[string name]
        {
            get
            {
                var entry = _archive.GetEntry(name);
                return entry == null ? null : new C1ZipEntry(entry);
            }
        }

        /// <summary>Adds an entry of a name holding the rest of a stream, from its position.</summary>
        public void Add(Stream stream, string entryName)
        {
            using (var target = _archive.CreateEntry(entryName, CompressionLevel).Open())
                stream.CopyTo(target);
        }
    }

    public partial class C1ZipEntry
    {
        /// <summary>The size of the entry's content when read.</summary>
        public long SizeUncompressed
        {
            get { return _entry.Length; }
        }
    }
}
