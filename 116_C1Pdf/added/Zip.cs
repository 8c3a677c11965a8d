// Inflate reader for the Flate filter, named as the maker's zip library names it; System.IO.Compression does the work.
using System.IO;
using System.IO.Compression;

namespace C1.Zip
{
    internal class C1ZStreamReader : DeflateStream
    {
        /// <summary>
        /// Reads zlib data: the 2-byte zlib header is skipped.
        /// </summary>
        public C1ZStreamReader(Stream baseStream) : this(Skip(baseStream, 2), false, false)
        {
        }

        /// <summary>
        /// Reads raw deflate data from the stream's current position.
        /// </summary>
        public C1ZStreamReader(Stream baseStream, bool zip, bool sizeCompressed) : base(baseStream, CompressionMode.Decompress)
        {
        }

        static Stream Skip(Stream s, int count)
        {
            s.Position += count;
            return s;
        }
    }
}
