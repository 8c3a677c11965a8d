// Stand-in for the maker's C1.Util.DX WIC wrapper (not available): decoders, encoders, streams and
// metadata readers, done with System.Drawing (GDI+ / libgdiplus codecs: BMP, GIF, ICO, JPEG, PNG, TIFF).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using C1.Util.DX.Storage;
using SD = System.Drawing;
using SDI = System.Drawing.Imaging;

namespace C1.Util.DX.Storage
{
    /// <summary>Wraps a .NET stream; the stream stays owned by the caller.</summary>
    public class WicStream : ComObject
    {
        internal Stream Stream;
        public static WicStream Create(WIC.ImagingFactory factory, Stream stream) { return new WicStream { Stream = stream }; }
    }
}

namespace C1.Util.DX.WIC
{
    public partial class BitmapDecoder : ComObject
    {
        readonly Guid _expected;
        SD.Bitmap _image;

        internal BitmapDecoder(Guid expectedFormat) { _expected = expectedFormat; }

        /// <summary>Decoder that finds the format from the stream content.</summary>
        public static BitmapDecoder Create(ImagingFactory factory, WicStream stream, DecodeOptions options)
        {
            var d = new BitmapDecoder(Guid.Empty);
            d.Initialize(stream, options);
            return d;
        }

        public void Initialize(WicStream stream, DecodeOptions options)
        {
            var img = SD.Image.FromStream(stream.Stream);
            if (_expected != Guid.Empty && img.RawFormat.Guid != _expected)
            {
                img.Dispose();
                throw new InvalidDataException("The stream does not hold an image of the decoder's format.");
            }
            _image = (SD.Bitmap)img;
        }

        public Guid GetContainerFormat() { return _image.RawFormat.Guid; }

        public BitmapFrameDecode GetFrame(int index)
        {
            var dims = _image.FrameDimensionsList;
            if (dims.Length > 0) _image.SelectActiveFrame(new SDI.FrameDimension(dims[0]), index);
            // Pixels keep their format where System.Drawing holds it, else become 32bpp BGRA.
            var pf = PixelFormat.IsGdi(PixelFormat.FromGdi(_image.PixelFormat)) ? _image.PixelFormat : SDI.PixelFormat.Format32bppArgb;
            var bm = BitmapSource.Render(_image, new SD.Rectangle(0, 0, _image.Width, _image.Height), pf);
            return new BitmapFrameDecode(bm, _image.PropertyItems);
        }

        public MetadataQueryReader GetMetadataQueryReader() { return new MetadataQueryReader(_image.PropertyItems); }

        protected override void Dispose(bool disposing)
        {
            if (_image != null) { _image.Dispose(); _image = null; }
        }
    }

    public static class BmpBitmapDecoder { public static BitmapDecoder Create(ImagingFactory f) { return new BitmapDecoder(ContainerFormatGuids.Bmp); } }
    public static class GifBitmapDecoder { public static BitmapDecoder Create(ImagingFactory f) { return new BitmapDecoder(ContainerFormatGuids.Gif); } }
    public static class JpegBitmapDecoder { public static BitmapDecoder Create(ImagingFactory f) { return new BitmapDecoder(ContainerFormatGuids.Jpeg); } }
    public static class PngBitmapDecoder { public static BitmapDecoder Create(ImagingFactory f) { return new BitmapDecoder(ContainerFormatGuids.Png); } }
    public static class TiffBitmapDecoder { public static BitmapDecoder Create(ImagingFactory f) { return new BitmapDecoder(ContainerFormatGuids.Tiff); } }
    public static class WmpBitmapDecoder { public static BitmapDecoder Create(ImagingFactory f) { return new BitmapDecoder(ContainerFormatGuids.Wmp); } }

    public class BitmapFrameDecode : BitmapSource
    {
        readonly SDI.PropertyItem[] _items;
        internal BitmapFrameDecode(SD.Bitmap image, SDI.PropertyItem[] items) { Image = image; _items = items; }
        public MetadataQueryReader GetMetadataQueryReader() { return new MetadataQueryReader(_items); }
    }

    /// <summary>Reads the image's property items under query paths "/{ushort=id}".</summary>
    public class MetadataQueryReader : ComObject
    {
        readonly Dictionary<string, SDI.PropertyItem> _items = new Dictionary<string, SDI.PropertyItem>();

        internal MetadataQueryReader(SDI.PropertyItem[] items)
        {
            foreach (var p in items) _items["/{ushort=" + p.Id + "}"] = p;
        }

        public IEnumerable<string> QueryPaths { get { return _items.Keys.ToList(); } }

        public Result TryGetMetadataByName(string name, ref object value)
        {
            SDI.PropertyItem p;
            if (!_items.TryGetValue(name, out p)) return new Result(false);
            var v = p.Value ?? new byte[0];
            switch (p.Type)
            {
                case 2: value = Encoding.ASCII.GetString(v).TrimEnd('\0'); break;
                case 3: value = v.Length >= 2 ? (object)BitConverter.ToUInt16(v, 0) : v; break;
                case 4: value = v.Length >= 4 ? (object)BitConverter.ToUInt32(v, 0) : v; break;
                default: value = v; break;
            }
            return new Result(true);
        }
    }

    public partial class BitmapEncoder : ComObject
    {
        Stream _stream;
        readonly SDI.ImageFormat _format;
        internal BitmapFrameEncode Frame;

        internal BitmapEncoder(Stream stream, SDI.ImageFormat format) { _stream = stream; _format = format; }

        bool _written;

        /// <summary>Writes the committed frame to the stream, unless a frame was written there already.</summary>
        public void Commit()
        {
            if (Frame == null || Frame.Image == null) throw new InvalidOperationException("No frame was written.");
            Write(Frame);
        }

        /// <summary>
        /// Encodes the frame's pixels into the stream: when an image encoder writes the frame (a caller may read
        /// the stream then, before committing) or at the latest on Commit. GDI+ saves one image, so the encoder
        /// writes one frame, the first.
        /// </summary>
        internal void Write(BitmapFrameEncode frame)
        {
            if (_written) return;
            _written = true;
            var o = frame.Options;
            var codec = SDI.ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == _format.Guid);
            if (codec == null) throw new NotSupportedException("No encoder for this format.");
            var ps = new List<SDI.EncoderParameter>();
            if (o.ImageQuality.HasValue && _format.Guid == SDI.ImageFormat.Jpeg.Guid)
                ps.Add(new SDI.EncoderParameter(SDI.Encoder.Quality, (long)Math.Round(o.ImageQuality.Value * 100)));
            using (var eps = new SDI.EncoderParameters(ps.Count))
            {
                for (int i = 0; i < ps.Count; i++) eps.Param[i] = ps[i];
                frame.Image.Save(_stream, codec, eps);
            }
        }

        /// <summary>Releases the committed frame's pixels, which the frame handed over on its Commit.</summary>
        protected override void Dispose(bool disposing)
        {
            if (Frame != null && Frame.Image != null) { Frame.Image.Dispose(); Frame.Image = null; }
        }
    }

    public class BmpBitmapEncoder : BitmapEncoder { BmpBitmapEncoder(Stream s) : base(s, SDI.ImageFormat.Bmp) { } public static BmpBitmapEncoder Create(ImagingFactory f, Stream s) { return new BmpBitmapEncoder(s); } }
    public class GifBitmapEncoder : BitmapEncoder { GifBitmapEncoder(Stream s) : base(s, SDI.ImageFormat.Gif) { } public static GifBitmapEncoder Create(ImagingFactory f, Stream s) { return new GifBitmapEncoder(s); } }
    public class JpegBitmapEncoder : BitmapEncoder { JpegBitmapEncoder(Stream s) : base(s, SDI.ImageFormat.Jpeg) { } public static JpegBitmapEncoder Create(ImagingFactory f, Stream s) { return new JpegBitmapEncoder(s); } }
    public class PngBitmapEncoder : BitmapEncoder { PngBitmapEncoder(Stream s) : base(s, SDI.ImageFormat.Png) { } public static PngBitmapEncoder Create(ImagingFactory f, Stream s) { return new PngBitmapEncoder(s); } }
    public class TiffBitmapEncoder : BitmapEncoder { TiffBitmapEncoder(Stream s) : base(s, SDI.ImageFormat.Tiff) { } public static TiffBitmapEncoder Create(ImagingFactory f, Stream s) { return new TiffBitmapEncoder(s); } }
    /// <summary>JPEG XR: System.Drawing has no such encoder, so Commit throws NotSupportedException.</summary>
    public class WmpBitmapEncoder : BitmapEncoder { WmpBitmapEncoder(Stream s) : base(s, new SDI.ImageFormat(ContainerFormatGuids.Wmp)) { } public static WmpBitmapEncoder Create(ImagingFactory f, Stream s) { return new WmpBitmapEncoder(s); } }

    /// <summary>Encoder options; the codecs here use ImageQuality (JPEG) and BitmapTransform.</summary>
    public class EncoderOptions
    {
        public bool EnableV5Header32bppBGRA { get; set; }
        public float? ImageQuality { get; set; }
        public Enum BitmapTransform { get; set; }
        public bool SuppressApp0 { get; set; }
        public byte AlphaDataDiscard { get; set; }
        public byte AlphaQuality { get; set; }
        public bool CompressedDomainTranscode { get; set; }
        public bool FrequencyOrder { get; set; }
        public ushort HorizontalTileSlices { get; set; }
        public bool IgnoreOverlap { get; set; }
        public byte ImageDataDiscard { get; set; }
        public bool InterleavedAlpha { get; set; }
        public bool Lossless { get; set; }
        public byte Overlap { get; set; }
        public bool ProgressiveMode { get; set; }
        public byte Quality { get; set; }
        public bool StreamOnly { get; set; }
        public byte Subsampling { get; set; }
        public bool UseCodecOptions { get; set; }
        public ushort VerticalTileSlices { get; set; }
        public bool InterlaceOption { get; set; }
        public Enum FilterOption { get; set; }
        public float CompressionQuality { get; set; }
        public Enum TiffCompressionMethod { get; set; }
    }

    public partial class BitmapFrameEncode : ComObject
    {
        readonly BitmapEncoder _encoder;
        internal SD.Bitmap Image;

        BitmapFrameEncode(BitmapEncoder encoder) { _encoder = encoder; Options = new EncoderOptions(); }

        public static BitmapFrameEncode Create(BitmapEncoder encoder) { return new BitmapFrameEncode(encoder); }

        public EncoderOptions Options { get; }

        public void Initialize() { }

        /// <summary>rect points to an X, Y, Width, Height rectangle, or is zero for the whole source.</summary>
        public void WriteSource(BitmapSource source, IntPtr rect)
        {
            Image = rect == IntPtr.Zero ? BitmapSource.Copy(source.Image) : BitmapSource.Crop(source.Image, Bitmap.ReadRect(rect));
            if (Options.BitmapTransform != null)
            {
                var r = new BitmapFlipRotator();
                r.Initialize(new Bitmap(Image), Options.BitmapTransform);
                Image.Dispose();
                Image = r.Image;
            }
        }

        public void Commit() { _encoder.Frame = this; }

        /// <summary>Has the encoder write the frame's pixels into its stream now.</summary>
        internal void Write() { _encoder.Write(this); }

        /// <summary>A committed frame's pixels belong to the encoder (a caller may dispose the frame before committing the encoder).</summary>
        protected override void Dispose(bool disposing)
        {
            if (Image != null && _encoder.Frame != this) { Image.Dispose(); Image = null; }
        }
    }
}
