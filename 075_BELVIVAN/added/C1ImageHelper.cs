// The WPF edition's image (in no part), written from its callers: the serializer's image type
// (C1ReaderBase/C1WriterBase), the HTML back end's native image and the drawing library's bitmap
// conversion (GcBitmapExt.ToImage), and the XML writer's image (Utils.WriteImageToStream). It keeps the encoded bytes and reads the pixel size and
// resolution from the first frame through WPF's decoder.
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace BELVIVAN.Document
{
    public class C1ImageHelper : IDisposable
    {
        private MemoryStream _stream;
        private BitmapDecoder _decoder;
        private BitmapSource _frame;

        private C1ImageHelper(MemoryStream stream, BitmapDecoder decoder)
        {
            _stream = stream;
            _decoder = decoder;
            _frame = decoder.Frames[0];
        }

        /// <summary>
        /// Copies the stream from its current position and decodes its first frame.
        /// </summary>
        public static C1ImageHelper FromStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            var decoder = BitmapDecoder.Create(copy, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            return new C1ImageHelper(copy, decoder);
        }

        /// <summary>
        /// The encoded image bytes.
        /// </summary>
        public MemoryStream Stream { get { return _stream; } }

        /// <summary>
        /// The codec of the encoded bytes (the format the image was read in).
        /// </summary>
        public BitmapCodecInfo RawFormat { get { return _decoder.CodecInfo; } }

        public int Width { get { return _frame.PixelWidth; } }

        public int Height { get { return _frame.PixelHeight; } }

        public double HorizontalResolution { get { return _frame.DpiX; } }

        public double VerticalResolution { get { return _frame.DpiY; } }

        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
            _decoder = null;
            _frame = null;
        }
    }
}
