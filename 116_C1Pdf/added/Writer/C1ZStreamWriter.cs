// Written for the build from the form-field writer's calls (src/PdfAcrofield.cs): the zlib (Flate) writer,
// named as the maker's zip library names it, next to the reader's C1ZStreamReader (added/Zip.cs).
using System;
using System.IO;
using C1.Pdf;

namespace C1.Zip
{
    /// <summary>
    /// Compresses what is written to it as zlib data on a base stream. Flush ends the data written
    /// so far as one whole zlib stream (header, deflate data, Adler-32) on the base stream; later
    /// writes start another. The base stream stays open.
    /// </summary>
    internal class C1ZStreamWriter : Stream
    {
        readonly Stream _baseStream;
        readonly MemoryStream _pending = new MemoryStream();

        public C1ZStreamWriter(Stream baseStream)
        {
            if (baseStream == null)
                throw new ArgumentNullException("baseStream");
            _baseStream = baseStream;
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _pending.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            if (_pending.Length == 0)
                return;
            byte[] compressed = C1PdfDocumentBase.CompressData(_pending.ToArray(), CompressionLevel.DefaultCompression);
            _baseStream.Write(compressed, 0, compressed.Length);
            _baseStream.Flush();
            _pending.SetLength(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Flush();
            base.Dispose(disposing);
        }

        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
