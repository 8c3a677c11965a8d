/*
 * Wraps one WIC bitmap together with a cached description of it: size, DPI, pixel format,
 * container format and optional metadata dictionaries. The image can be loaded from a stream or
 * file through a format-specific or auto-selected decoder, saved through one encoder per container
 * format, and exported to System.Drawing bitmaps, Direct2D bitmaps or a byte array. Load,
 * Transform and CreateImage all fill _bm and the cached fields, mostly through InitFromSource and
 * RefreshMetadata. DiscardImage clears both before each new image. The WIC factory is shared
 * between an instance and the bitmaps its Transform produces, and a small reference counter
 * decides which Dispose releases it. Static tables built once map the PixelFormat enum, by integer
 * value, to WIC GUIDs and bit depths.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using SD = System.Drawing;
using IO = System.IO;
using C1.Util.DX;
using C1.Util.DX.WIC;
using C1.Util.DX.Storage;
using C1.Util.DX.DXGI;
using WicPixelFormat = C1.Util.DX.WIC.PixelFormat;

namespace C1.Win.Bitmap
{
    public partial class C1Bitmap : IDisposable
    {
        #region Fields

        /// <summary>
        /// Native WIC bitmap holding the pixels; null means no image is loaded. DiscardImage
        /// disposes it, so any reference obtained through NativeBitmap becomes disposed on the next
        /// Load, CreateImage, DiscardImage or Dispose.
        /// </summary>
        private C1.Util.DX.WIC.Bitmap _bm;
        /// <summary>
        /// Factory used for every decoder, encoder, palette and converter. The parameterless
        /// constructor creates and counts it, the public factory constructor borrows it uncounted,
        /// and bitmaps made by Transform share it.
        /// </summary>
        private ImagingFactory _wicFactory;
        /// <summary>
        /// Shared with every bitmap built from this one by Transform. It is null when the factory
        /// came from the caller, and in that case Dispose never disposes the factory.
        /// </summary>
        private RefCounter _refCounter;

        /// <summary>
        /// Container format detected by LoadGlobalMetadata; it stays Unknown for images made by
        /// CreateImage or Transform.
        /// </summary>
        private ContainerFormat _containerFormat;
        /// <summary>
        /// Container-level metadata keyed by query path. It is filled only for GIF input while
        /// ExtendedMetadata is on, and is otherwise null.
        /// </summary>
        private Dictionary<string, object> _globalMetadata;
        /// <summary>
        /// Per-frame metadata keyed by query path, filled only while ExtendedMetadata is on; null
        /// when no query could be read.
        /// </summary>
        private Dictionary<string, object> _frameMetadata;
        /// <summary>
        /// Cached description of the image. RefreshMetadata reads it from the WIC source,
        /// CreateImage sets it directly, and DiscardImage resets it to Unknown and zeros.
        /// </summary>
        private PixelFormat _pixelFormat;
        private int _pixelWidth;
        private int _pixelHeight;
        private double _dpiX;
        private double _dpiY;
        /// <summary>
        /// True when the cached size, DPI and format are valid. It can be true with no pixels after
        /// LoadMetadata, which is why HasMetadata and HasImage are separate.
        /// </summary>
        private bool _hasMetadata;
        /// <summary>
        /// Read at load time: when set, the decoder caches metadata on load and the metadata
        /// dictionaries are collected.
        /// </summary>
        private bool _extendedMetadata;

        private bool _disposed;

        /// <summary>
        /// Lookup tables indexed by (int)PixelFormat and filled in the static constructor; index 0
        /// is left empty and stands for Unknown.
        /// </summary>
        private static Guid[] _formatGuids;
        /// <summary>
        /// Reverse of _formatGuids, used to turn a WIC pixel format GUID back into the enum value.
        /// </summary>
        private static Dictionary<Guid, PixelFormat> _formatMap;
        /// <summary>
        /// Bits per pixel for each enum value, with 0 for Unknown.
        /// </summary>
        private static byte[] _formatBpp;

        #endregion

        #region Construction

        /// <summary>
        /// Creates its own factory and a counter starting at 1, so whichever of this instance and
        /// its Transform results is disposed last disposes the factory.
        /// </summary>
        public C1Bitmap()
        {
            _wicFactory = ImagingFactory.Create();
            _refCounter = new RefCounter();
        }

        /// <summary>
        /// Uses a caller-supplied factory without a counter. Dispose leaves that factory alive, so
        /// the caller keeps ownership of it.
        /// </summary>
        public C1Bitmap(ImagingFactory imagingFactory)
        {
            _wicFactory = imagingFactory;
        }

        /// <summary>
        /// Used by Transform. Shares the source's factory and, when the source counts references,
        /// joins its counter. If the source has already been disposed its factory is null, and so
        /// is this one's.
        /// </summary>
        private C1Bitmap(C1Bitmap sourceBitmap)
        {
            ImagingFactory f = sourceBitmap._wicFactory;
            if (f != null)
            {
                _wicFactory = f;
                RefCounter r = sourceBitmap._refCounter;
                if (r != null)
                {
                    _refCounter = r;
                    r.AddRef();
                }
            }
        }

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        /// <summary>
        /// Releases native objects now and suppresses the finalizer, which would otherwise call
        /// Dispose(false) later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only once and only on the explicit path. On the finalizer path it just sets the
        /// flag and touches no other object, because during finalization the wrapped native objects
        /// may already have been finalized themselves.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                DiscardImage();
                if (_refCounter != null)
                {
                    // The factory is disposed only by the Release that brings the shared count to
                    // zero. For example, an instance plus two Transform results put the count at
                    // 3, and only the third Dispose disposes the factory.
                    if (_refCounter.Release())
                    {
                        _wicFactory.Dispose();
                    }
                }
                // Cleared even while other instances still use the factory, so this instance can
                // no longer create anything.
                _wicFactory = null;
                _refCounter = null;
            }
            _disposed = true;
        }

        /// <summary>
        /// Finalizer path: marks the instance disposed without releasing native resources.
        /// </summary>
        ~C1Bitmap()
        {
            Dispose(false);
        }

        #endregion

        #region Information

        public ImagingFactory ImagingFactory
        {
            get { return _wicFactory; }
        }

        /// <summary>
        /// Returns the internal bitmap itself, which stays owned by this instance.
        /// </summary>
        public C1.Util.DX.WIC.Bitmap NativeBitmap
        {
            get { return _bm; }
        }

        public bool HasImage
        {
            get { return _bm != null; }
        }

        /// <summary>
        /// True after Load, LoadMetadata, CreateImage or Transform fill the cached size and format,
        /// even when HasImage is false.
        /// </summary>
        public bool HasMetadata
        {
            get { return _hasMetadata; }
        }

        public ContainerFormat ContainerFormat
        {
            get { return _containerFormat; }
        }

        public PixelFormat PixelFormat
        {
            get { return _pixelFormat; }
        }

        public int PixelWidth
        {
            get { return _pixelWidth; }
        }

        public int PixelHeight
        {
            get { return _pixelHeight; }
        }

        public double DpiX
        {
            get { return _dpiX; }
        }

        public double DpiY
        {
            get { return _dpiY; }
        }

        /// <summary>
        /// Read by Load and LoadMetadata, so it must be set before loading to change the decode
        /// options and the metadata collection.
        /// </summary>
        public bool ExtendedMetadata
        {
            get { return _extendedMetadata; }
            set { _extendedMetadata = value; }
        }

        /// <summary>
        /// Null unless a GIF was loaded with ExtendedMetadata on.
        /// </summary>
        public Dictionary<string, object> GlobalMetadata
        {
            get { return _globalMetadata; }
        }

        public Dictionary<string, object> FrameMetadata
        {
            get { return _frameMetadata; }
        }

        #endregion

        #region Image management

        /// <summary>
        /// Allocates a blank bitmap of the given size and format at 96 DPI. The old image is
        /// discarded first, so it is gone even when the arguments are then rejected.
        /// </summary>
        public void CreateImage(int width, int height, PixelFormat pixelFormat)
        {
            DiscardImage();

            if (width <= 0 || height <= 0)
            {
                // The argument name reported is width when width is not positive, otherwise
                // height.
                throw new ArgumentException("Unable to create an image of empty size.", width <= 0 ? "width" : "height");
            }

            // Unknown has no WIC GUID, so it is refused before the factory is called.
            if (pixelFormat == PixelFormat.Unknown)
            {
                throw new System.FormatException(string.Format("PixelFormat ({0}) of the image is unsupported.", pixelFormat));
            }

            _bm = _wicFactory.CreateBitmap(width, height, PixelFormatToGuid(pixelFormat), BitmapCreateCacheOption.CacheOnLoad);
            // New images start at 96 DPI, set on both the native bitmap and the cached fields.
            _dpiX = 96;
            _dpiY = 96;
            _bm.SetResolution(_dpiX, _dpiY);

            _pixelWidth = width;
            _pixelHeight = height;
            _pixelFormat = pixelFormat;
            // Marks the cached size and format as valid while the container format stays Unknown.
            _hasMetadata = true;
        }

        /// <summary>
        /// Releases the pixels and resets the cached description. Calling it again, or with nothing
        /// loaded, does nothing. The reset of dictionaries and cached values is gated on
        /// _hasMetadata, so it happens only after a load or creation has set that flag.
        /// </summary>
        public void DiscardImage()
        {
            if (_bm != null)
            {
                _bm.Dispose();
                _bm = null;
            }

            if (_hasMetadata)
            {
                _hasMetadata = false;
                _containerFormat = ContainerFormat.Unknown;
                _globalMetadata = null;
                _frameMetadata = null;
                _pixelWidth = 0;
                _pixelHeight = 0;
                _pixelFormat = PixelFormat.Unknown;
                _dpiX = 0;
                _dpiY = 0;
            }
        }

        public void SetDpi(double dpi)
        {
            SetDpi(dpi, dpi);
        }

        /// <summary>
        /// Updates both the native bitmap and the cached values, so DpiX, DpiY, GDI export and
        /// Direct2D export all see the new resolution. Throws after LoadMetadata alone, since no
        /// bitmap exists then.
        /// </summary>
        public void SetDpi(double dpiX, double dpiY)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            _bm.SetResolution(dpiX, dpiY);
            _dpiX = dpiX;
            _dpiY = dpiY;
        }

        /// <summary>
        /// Stride is available only through a lock, so the whole bitmap (zero rectangle pointer) is
        /// locked for reading just long enough to read it.
        /// </summary>
        public int GetImageStride()
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            int stride;
            using (BitmapLock l = _bm.Lock(IntPtr.Zero, BitmapLockFlags.Read))
            {
                stride = l.GetStride();
            }
            return stride;
        }

        #endregion

        #region Loading image from file or stream

        /// <summary>
        /// Auto-detects the container and loads the whole first frame.
        /// </summary>
        public void Load(IO.Stream stream, params BaseTransform[] transforms)
        {
            Load(stream, ContainerFormat.Unknown, null, transforms);
        }

        /// <summary>
        /// Decodes frame 0 of the stream into a cached WIC bitmap. A recognised containerFormat
        /// picks a specific decoder. The transforms run in array order, and imageRect, when given,
        /// crops the output of the last transform.
        /// </summary>
        public void Load(IO.Stream stream, ContainerFormat containerFormat, ImageRect? imageRect, params BaseTransform[] transforms)
        {
            DiscardImage();
            WicStream decodingStream = null;
            BitmapFrameDecode frame = null;
            BitmapDecoder decoder = null;
            // Any value not listed, including Unknown, leaves decoder null so the stream content
            // decides.
            switch (containerFormat)
            {
                case ContainerFormat.Bmp: decoder = BmpBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.Gif: decoder = GifBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.Ico: decoder = _wicFactory.CreateDecoder(ContainerFormatGuids.Ico); break;
                case ContainerFormat.Jpeg: decoder = JpegBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.JpegXR: decoder = WmpBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.Png: decoder = PngBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.Tiff: decoder = TiffBitmapDecoder.Create(_wicFactory); break;
            }
            try
            {
                decodingStream = WicStream.Create(_wicFactory, stream);
                // CacheOnLoad has the decoder cache metadata when the stream is opened, which the
                // metadata readers then rely on; otherwise metadata is read on demand.
                DecodeOptions options = _extendedMetadata ? DecodeOptions.CacheOnLoad : DecodeOptions.CacheOnDemand;
                if (decoder == null)
                {
                    // No specific decoder was requested, so the factory chooses one from the
                    // stream's content.
                    decoder = BitmapDecoder.Create(_wicFactory, decodingStream, options);
                }
                else
                {
                    // A pre-created decoder still has to be bound to the stream before frames can
                    // be read.
                    decoder.Initialize(decodingStream, options);
                }
                // Must run before LoadFrameMetadata, which decides what to read from the
                // _containerFormat set here.
                LoadGlobalMetadata(decoder);
                // Only the first frame is used, so later frames of a GIF or TIFF are not loaded.
                frame = decoder.GetFrame(0);
                if (_extendedMetadata)
                {
                    LoadFrameMetadata(frame);
                }
                // The pixels are copied into _bm here, which is why the frame, stream and decoder
                // can all be released in the finally block.
                InitFromSource(frame, imageRect, transforms);
            }
            finally
            {
                // Released whether decoding succeeded or threw.
                DXUtil.Dispose(ref frame);
                DXUtil.Dispose(ref decodingStream);
                DXUtil.Dispose(ref decoder);
            }
        }

        /// <summary>
        /// Reads only the description of frame 0 (size, DPI, pixel format, container and optional
        /// metadata) without creating a bitmap. Afterwards HasMetadata is true but HasImage is
        /// false, and pixel methods still throw.
        /// </summary>
        public void LoadMetadata(IO.Stream stream, ContainerFormat containerFormat)
        {
            DiscardImage();
            WicStream decodingStream = null;
            BitmapFrameDecode frame = null;
            BitmapDecoder decoder = null;
            switch (containerFormat)
            {
                case ContainerFormat.Bmp: decoder = BmpBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.Gif: decoder = GifBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.Ico: decoder = _wicFactory.CreateDecoder(ContainerFormatGuids.Ico); break;
                case ContainerFormat.Jpeg: decoder = JpegBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.JpegXR: decoder = WmpBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.Png: decoder = PngBitmapDecoder.Create(_wicFactory); break;
                case ContainerFormat.Tiff: decoder = TiffBitmapDecoder.Create(_wicFactory); break;
            }
            try
            {
                decodingStream = WicStream.Create(_wicFactory, stream);
                if (decoder == null)
                {
                    // Metadata is always cached on load here, whatever ExtendedMetadata says.
                    decoder = BitmapDecoder.Create(_wicFactory, decodingStream, DecodeOptions.CacheOnLoad);
                }
                else
                {
                    decoder.Initialize(decodingStream, DecodeOptions.CacheOnLoad);
                }
                LoadGlobalMetadata(decoder);
                frame = decoder.GetFrame(0);
                if (_extendedMetadata)
                {
                    LoadFrameMetadata(frame);
                }
                // Takes the size, DPI and format from the frame itself, since no bitmap copy is
                // made.
                RefreshMetadata(frame);
            }
            finally
            {
                DXUtil.Dispose(ref frame);
                DXUtil.Dispose(ref decodingStream);
                DXUtil.Dispose(ref decoder);
            }
        }

        /// <summary>
        /// The file is opened read-only and closed once loading returns; by then the pixels are
        /// already copied into _bm.
        /// </summary>
        public void Load(string fileName, params BaseTransform[] transforms)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Open, IO.FileAccess.Read))
            {
                Load(fs, transforms);
            }
        }

        public void Load(string fileName, ContainerFormat containerFormat, ImageRect? imageRect, params BaseTransform[] transforms)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Open, IO.FileAccess.Read))
            {
                Load(fs, containerFormat, imageRect, transforms);
            }
        }

        public void LoadMetadata(string fileName, ContainerFormat containerFormat)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Open, IO.FileAccess.Read))
            {
                LoadMetadata(fs, containerFormat);
            }
        }

        /// <summary>
        /// Maps the decoder's container GUID to the enum. Only for GIF, and only with
        /// ExtendedMetadata on, it also collects container-level metadata; other containers leave
        /// _globalMetadata as it was.
        /// </summary>
        private void LoadGlobalMetadata(BitmapDecoder decoder)
        {
            Guid format = decoder.GetContainerFormat();
            if (format == ContainerFormatGuids.Png)
            {
                _containerFormat = ContainerFormat.Png;
            }
            else if (format == ContainerFormatGuids.Jpeg)
            {
                _containerFormat = ContainerFormat.Jpeg;
            }
            else if (format == ContainerFormatGuids.Gif)
            {
                _containerFormat = ContainerFormat.Gif;
                if (_extendedMetadata)
                {
                    // When the decoder offers no reader, _globalMetadata is left as it was.
                    MetadataQueryReader mdqr = decoder.GetMetadataQueryReader();
                    if (mdqr != null)
                    {
                        _globalMetadata = new Dictionary<string, object>();
                        object val = null;
                        // Query paths whose value cannot be read are skipped; val is reused as the
                        // output slot for each query.
                        foreach (var query in mdqr.QueryPaths)
                        {
                            if (mdqr.TryGetMetadataByName(query, ref val).Success)
                            {
                                // Add throws on a repeated query path.
                                _globalMetadata.Add(query, val);
                            }
                        }
                        mdqr.Dispose();
                    }
                }
            }
            else if (format == ContainerFormatGuids.Ico)
            {
                _containerFormat = ContainerFormat.Ico;
            }
            else if (format == ContainerFormatGuids.Tiff)
            {
                _containerFormat = ContainerFormat.Tiff;
            }
            else if (format == ContainerFormatGuids.Bmp)
            {
                _containerFormat = ContainerFormat.Bmp;
            }
            else if (format == ContainerFormatGuids.Wmp)
            {
                _containerFormat = ContainerFormat.JpegXR;
            }
            else
            {
                _containerFormat = ContainerFormat.Unknown;
            }
        }

        /// <summary>
        /// Collects frame metadata for the listed containers; BMP, ICO and Unknown get none. The
        /// dictionary is created on the first readable query, so if none succeeds _frameMetadata
        /// ends up null rather than empty.
        /// </summary>
        private void LoadFrameMetadata(BitmapFrameDecode frame)
        {
            switch (_containerFormat)
            {
                case ContainerFormat.Gif:
                case ContainerFormat.Jpeg:
                case ContainerFormat.JpegXR:
                case ContainerFormat.Png:
                case ContainerFormat.Tiff:
                    MetadataQueryReader mdqr = frame.GetMetadataQueryReader();
                    if (mdqr != null)
                    {
                        Dictionary<string, object> metadata = null;
                        object val = null;
                        foreach (var query in mdqr.QueryPaths)
                        {
                            if (mdqr.TryGetMetadataByName(query, ref val).Success)
                            {
                                if (metadata == null)
                                {
                                    metadata = new Dictionary<string, object>();
                                }
                                metadata.Add(query, val);
                            }
                        }
                        // Assigned even when null, replacing any earlier frame metadata.
                        _frameMetadata = metadata;
                        mdqr.Dispose();
                    }
                    break;
            }
        }

        #endregion

        #region Saving image to file or stream

        /// <summary>
        /// Dispatches to the per-format save. Because of the cast, options must be null or the
        /// options type of that format; any other type throws InvalidCastException. ICO and Unknown
        /// have no encoder and are rejected.
        /// </summary>
        public void Save(IO.Stream stream, ContainerFormat format, BaseOptions options = null)
        {
            switch (format)
            {
                case ContainerFormat.Bmp: SaveAsBmp(stream, (BmpOptions)options); break;
                case ContainerFormat.Gif: SaveAsGif(stream, (GifOptions)options); break;
                case ContainerFormat.Jpeg: SaveAsJpeg(stream, (JpegOptions)options); break;
                case ContainerFormat.JpegXR: SaveAsJpegXR(stream, (JpegXROptions)options); break;
                case ContainerFormat.Png: SaveAsPng(stream, (PngOptions)options); break;
                case ContainerFormat.Tiff: SaveAsTiff(stream, (TiffOptions)options); break;
                default: throw new ArgumentException(string.Format("No encoder for {0} format.", format), "format");
            }
        }

        /// <summary>
        /// Each SaveAs method follows the same order: create the encoder on the stream, create one
        /// frame, copy each option that has a value, Initialize, write the source, then commit the
        /// frame and finally the encoder. Options without a value stay at the encoder defaults, and
        /// only one frame is written.
        /// </summary>
        public unsafe void SaveAsBmp(IO.Stream stream, BmpOptions options)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            using (BmpBitmapEncoder encoder = BmpBitmapEncoder.Create(_wicFactory, stream))
            {
                BitmapFrameEncode ff = BitmapFrameEncode.Create(encoder);
                if (options != null)
                {
                    if (options.EnableV5Header32bppBGRA.HasValue)
                    {
                        ff.Options.EnableV5Header32bppBGRA = options.EnableV5Header32bppBGRA.Value;
                    }
                }
                ff.Initialize();
                // A zero pointer writes the whole bitmap. Otherwise the address of a stack copy of
                // SourceRect is passed, which stays valid for the duration of the call.
                if (options == null || !options.SourceRect.HasValue)
                {
                    ff.WriteSource(_bm, IntPtr.Zero);
                }
                else
                {
                    ImageRect r = options.SourceRect.Value;
                    ff.WriteSource(_bm, new IntPtr(&r));
                }
                // The frame is committed before the encoder, the order WIC requires.
                ff.Commit();
                encoder.Commit();
                ff.Dispose();
            }
        }

        /// <summary>
        /// GIF takes no encoder options here; only SourceRect is honoured.
        /// </summary>
        public unsafe void SaveAsGif(IO.Stream stream, GifOptions options)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            using (GifBitmapEncoder encoder = GifBitmapEncoder.Create(_wicFactory, stream))
            {
                BitmapFrameEncode ff = BitmapFrameEncode.Create(encoder);
                ff.Initialize();
                if (options == null || !options.SourceRect.HasValue)
                {
                    ff.WriteSource(_bm, IntPtr.Zero);
                }
                else
                {
                    ImageRect r = options.SourceRect.Value;
                    ff.WriteSource(_bm, new IntPtr(&r));
                }
                ff.Commit();
                encoder.Commit();
                ff.Dispose();
            }
        }

        /// <summary>
        /// Same sequence as SaveAsBmp, with the JPEG quality, transform and APP0 options.
        /// </summary>
        public unsafe void SaveAsJpeg(IO.Stream stream, JpegOptions options)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            using (JpegBitmapEncoder encoder = JpegBitmapEncoder.Create(_wicFactory, stream))
            {
                BitmapFrameEncode ff = BitmapFrameEncode.Create(encoder);
                if (options != null)
                {
                    if (options.ImageQuality.HasValue)
                    {
                        ff.Options.ImageQuality = options.ImageQuality.Value;
                    }
                    if (options.TransformOptions.HasValue)
                    {
                        ff.Options.BitmapTransform = options.TransformOptions.Value;
                    }
                    if (options.SuppressApp0.HasValue)
                    {
                        ff.Options.SuppressApp0 = options.SuppressApp0.Value;
                    }
                }
                ff.Initialize();
                if (options == null || !options.SourceRect.HasValue)
                {
                    ff.WriteSource(_bm, IntPtr.Zero);
                }
                else
                {
                    ImageRect r = options.SourceRect.Value;
                    ff.WriteSource(_bm, new IntPtr(&r));
                }
                ff.Commit();
                encoder.Commit();
                ff.Dispose();
            }
        }

        /// <summary>
        /// Same sequence, with each JPEG XR option copied only when it has a value.
        /// </summary>
        public unsafe void SaveAsJpegXR(IO.Stream stream, JpegXROptions options)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            using (WmpBitmapEncoder encoder = WmpBitmapEncoder.Create(_wicFactory, stream))
            {
                BitmapFrameEncode ff = BitmapFrameEncode.Create(encoder);
                if (options != null)
                {
                    if (options.AlphaDataDiscard.HasValue)
                    {
                        ff.Options.AlphaDataDiscard = options.AlphaDataDiscard.Value;
                    }
                    if (options.AlphaQuality.HasValue)
                    {
                        ff.Options.AlphaQuality = options.AlphaQuality.Value;
                    }
                    if (options.TransformOptions.HasValue)
                    {
                        ff.Options.BitmapTransform = options.TransformOptions.Value;
                    }
                    if (options.CompressedDomainTranscode.HasValue)
                    {
                        ff.Options.CompressedDomainTranscode = options.CompressedDomainTranscode.Value;
                    }
                    if (options.FrequencyOrder.HasValue)
                    {
                        ff.Options.FrequencyOrder = options.FrequencyOrder.Value;
                    }
                    if (options.HorizontalTileSlices.HasValue)
                    {
                        ff.Options.HorizontalTileSlices = options.HorizontalTileSlices.Value;
                    }
                    if (options.IgnoreOverlap.HasValue)
                    {
                        ff.Options.IgnoreOverlap = options.IgnoreOverlap.Value;
                    }
                    if (options.ImageDataDiscard.HasValue)
                    {
                        ff.Options.ImageDataDiscard = options.ImageDataDiscard.Value;
                    }
                    if (options.ImageQuality.HasValue)
                    {
                        ff.Options.ImageQuality = options.ImageQuality.Value;
                    }
                    if (options.InterleavedAlpha.HasValue)
                    {
                        ff.Options.InterleavedAlpha = options.InterleavedAlpha.Value;
                    }
                    if (options.Lossless.HasValue)
                    {
                        ff.Options.Lossless = options.Lossless.Value;
                    }
                    if (options.Overlap.HasValue)
                    {
                        ff.Options.Overlap = options.Overlap.Value;
                    }
                    if (options.ProgressiveMode.HasValue)
                    {
                        ff.Options.ProgressiveMode = options.ProgressiveMode.Value;
                    }
                    if (options.Quality.HasValue)
                    {
                        ff.Options.Quality = options.Quality.Value;
                    }
                    if (options.StreamOnly.HasValue)
                    {
                        ff.Options.StreamOnly = options.StreamOnly.Value;
                    }
                    if (options.Subsampling.HasValue)
                    {
                        ff.Options.Subsampling = options.Subsampling.Value;
                    }
                    if (options.UseCodecOptions.HasValue)
                    {
                        ff.Options.UseCodecOptions = options.UseCodecOptions.Value;
                    }
                    if (options.VerticalTileSlices.HasValue)
                    {
                        ff.Options.VerticalTileSlices = options.VerticalTileSlices.Value;
                    }
                }
                ff.Initialize();
                if (options == null || !options.SourceRect.HasValue)
                {
                    ff.WriteSource(_bm, IntPtr.Zero);
                }
                else
                {
                    ImageRect r = options.SourceRect.Value;
                    ff.WriteSource(_bm, new IntPtr(&r));
                }
                ff.Commit();
                encoder.Commit();
                ff.Dispose();
            }
        }

        /// <summary>
        /// Same sequence, with the PNG interlace and filter options.
        /// </summary>
        public unsafe void SaveAsPng(IO.Stream stream, PngOptions options)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            using (PngBitmapEncoder encoder = PngBitmapEncoder.Create(_wicFactory, stream))
            {
                BitmapFrameEncode ff = BitmapFrameEncode.Create(encoder);
                if (options != null)
                {
                    if (options.Interlace.HasValue)
                    {
                        ff.Options.InterlaceOption = options.Interlace.Value;
                    }
                    if (options.Filter.HasValue)
                    {
                        ff.Options.FilterOption = options.Filter.Value;
                    }
                }
                ff.Initialize();
                if (options == null || !options.SourceRect.HasValue)
                {
                    ff.WriteSource(_bm, IntPtr.Zero);
                }
                else
                {
                    ImageRect r = options.SourceRect.Value;
                    ff.WriteSource(_bm, new IntPtr(&r));
                }
                ff.Commit();
                encoder.Commit();
                ff.Dispose();
            }
        }

        /// <summary>
        /// Same sequence, with TIFF compression quality and compression method.
        /// </summary>
        public unsafe void SaveAsTiff(IO.Stream stream, TiffOptions options)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            using (TiffBitmapEncoder encoder = TiffBitmapEncoder.Create(_wicFactory, stream))
            {
                BitmapFrameEncode ff = BitmapFrameEncode.Create(encoder);
                if (options != null)
                {
                    if (options.CompressionQuality.HasValue)
                    {
                        ff.Options.CompressionQuality = options.CompressionQuality.Value;
                    }
                    if (options.TIFFCompressionMethod.HasValue)
                    {
                        ff.Options.TiffCompressionMethod = options.TIFFCompressionMethod.Value;
                    }
                }
                ff.Initialize();
                if (options == null || !options.SourceRect.HasValue)
                {
                    ff.WriteSource(_bm, IntPtr.Zero);
                }
                else
                {
                    ImageRect r = options.SourceRect.Value;
                    ff.WriteSource(_bm, new IntPtr(&r));
                }
                ff.Commit();
                encoder.Commit();
                ff.Dispose();
            }
        }

        /// <summary>
        /// Same dispatch and casting rules as the stream overload.
        /// </summary>
        public void Save(string fileName, ContainerFormat format, BaseOptions options = null)
        {
            switch (format)
            {
                case ContainerFormat.Bmp: SaveAsBmp(fileName, (BmpOptions)options); break;
                case ContainerFormat.Gif: SaveAsGif(fileName, (GifOptions)options); break;
                case ContainerFormat.Jpeg: SaveAsJpeg(fileName, (JpegOptions)options); break;
                case ContainerFormat.JpegXR: SaveAsJpegXR(fileName, (JpegXROptions)options); break;
                case ContainerFormat.Png: SaveAsPng(fileName, (PngOptions)options); break;
                case ContainerFormat.Tiff: SaveAsTiff(fileName, (TiffOptions)options); break;
                default: throw new ArgumentException(string.Format("No encoder for {0} format.", format), "format");
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. The stream is closed when the save returns
        /// or throws.
        /// </summary>
        public void SaveAsBmp(string fileName, BmpOptions options)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Create, IO.FileAccess.Write))
            {
                SaveAsBmp(fs, options);
            }
        }

        public void SaveAsGif(string fileName, GifOptions options)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Create, IO.FileAccess.Write))
            {
                SaveAsGif(fs, options);
            }
        }

        public void SaveAsJpeg(string fileName, JpegOptions options)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Create, IO.FileAccess.Write))
            {
                SaveAsJpeg(fs, options);
            }
        }

        public void SaveAsJpegXR(string fileName, JpegXROptions options)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Create, IO.FileAccess.Write))
            {
                SaveAsJpegXR(fs, options);
            }
        }

        public void SaveAsPng(string fileName, PngOptions options)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Create, IO.FileAccess.Write))
            {
                SaveAsPng(fs, options);
            }
        }

        public void SaveAsTiff(string fileName, TiffOptions options)
        {
            using (var fs = new IO.FileStream(fileName, IO.FileMode.Create, IO.FileAccess.Write))
            {
                SaveAsTiff(fs, options);
            }
        }

        /// <summary>
        /// Copies the whole locked buffer in one block, row padding included. The size is stride
        /// times height, so row y starts at y * stride in the result, not at y * width * bytes per
        /// pixel. For example, a reported stride of 400 and a height of 50 give a 20,000-byte
        /// array.
        /// </summary>
        public unsafe byte[] ToByteArray(out int stride)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            byte[] array = null;
            using (BitmapLock l = _bm.Lock(IntPtr.Zero, BitmapLockFlags.Read))
            {
                IntPtr ptr = l.GetDataPointer();
                stride = l.GetStride();
                int size = stride * _pixelHeight;
                array = new byte[size];
                // The array is pinned so its address can go to CopyMemory while the lock keeps the
                // source pointer valid.
                fixed (byte* ptrTarget = array)
                {
                    DXUtil.CopyMemory(new IntPtr(ptrTarget), ptr, size);
                }
            }
            return array;
        }

        #endregion

        #region Exporting/importing to/from System.Drawing.Bitmap

        /// <summary>
        /// Creates a GDI bitmap with the same size, format, palette and DPI. Formats with no GDI
        /// counterpart in ToGdiPixelFormat are rejected rather than converted.
        /// </summary>
        public SD.Bitmap ToGdiBitmap()
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            // DontCare marks formats with no GDI equivalent.
            var gdiFormat = ToGdiPixelFormat(_pixelFormat);
            if (gdiFormat == SD.Imaging.PixelFormat.DontCare)
            {
                throw new System.FormatException(string.Format("PixelFormat ({0}) of the image is incompatible with System.Drawing.Bitmap.", _pixelFormat));
            }
            // Exports the whole image as one rectangle of its full size.
            var r = new ImageRect(_pixelWidth, _pixelHeight);
            var bmp = new SD.Bitmap(r.Width, r.Height, gdiFormat);
            // Copies the WIC palette into the GDI one for indexed formats; other formats are left
            // as they are.
            UpdateGdiPalette(bmp);

            // GDI stores resolution as float, so the double DPI values are narrowed.
            bmp.SetResolution((float)_dpiX, (float)_dpiY);
            // ExportFragmentCore receives the rectangle and GDI format only after every check
            // above has passed.
            ExportFragmentCore(bmp, r, gdiFormat);
            return bmp;
        }

        /// <summary>
        /// Exports a sub-rectangle of the image into a new GDI bitmap of the rectangle's size.
        /// </summary>
        public SD.Bitmap ToGdiBitmap(ImageRect srcRect)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            // HasSpace false means nothing to export, so null is returned instead of a GDI bitmap.
            if (!srcRect.HasSpace)
            {
                return null;
            }
            // The rectangle must lie wholly inside the image; partial overlap is rejected, not
            // clipped.
            if (srcRect.X < 0 || srcRect.Y < 0 || srcRect.Right > _pixelWidth || srcRect.Bottom > _pixelHeight)
            {
                throw new ArgumentException("Incorrect position of the source rectangle.", "srcRect");
            }
            var gdiFormat = ToGdiPixelFormat(_pixelFormat);
            if (gdiFormat == SD.Imaging.PixelFormat.DontCare)
            {
                throw new System.FormatException(string.Format("PixelFormat ({0}) of the image is incompatible with System.Drawing.Bitmap.", _pixelFormat));
            }
            // The bit offset of the left edge must be a multiple of 8. For Format4bppIndexed (4
            // bits), X = 3 gives 12 & 7 = 4 and is rejected, while X = 2 gives 8 & 7 = 0 and
            // passes. Every format of 8 bits or more always passes.
            if (((srcRect.X * _formatBpp[(int)_pixelFormat]) & 0x7) != 0)
            {
                throw new ArgumentException("Unable to export the image fragment with given X offset.", "srcRect");
            }
            var bmp = new SD.Bitmap(srcRect.Width, srcRect.Height, gdiFormat);
            UpdateGdiPalette(bmp);

            bmp.SetResolution((float)_dpiX, (float)_dpiY);
            ExportFragmentCore(bmp, srcRect, gdiFormat);
            return bmp;
        }

        /// <summary>
        /// Writes a region of this image into an existing GDI bitmap whose size equals the
        /// rectangle and whose pixel format equals the mapped format. Unlike ToGdiBitmap, it leaves
        /// the target's palette and resolution unchanged. An empty rectangle does nothing.
        /// </summary>
        public void ExportFragment(SD.Bitmap gdiBitmap, ImageRect srcRect)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            if (!srcRect.HasSpace)
            {
                return;
            }
            // The rectangle size must equal the target bitmap size exactly; nothing is scaled.
            if (srcRect.Width != gdiBitmap.Width || srcRect.Height != gdiBitmap.Height)
            {
                throw new ArgumentException("The source size does not correspond to the size of the destination System.Drawing.Bitmap.", "srcRect");
            }
            if (srcRect.X < 0 || srcRect.Y < 0 || srcRect.Right > _pixelWidth || srcRect.Bottom > _pixelHeight)
            {
                throw new ArgumentException("Incorrect position of the source rectangle.", "srcRect");
            }
            var gdiFormat = ToGdiPixelFormat(_pixelFormat);
            if (gdiFormat != gdiBitmap.PixelFormat)
            {
                throw new System.FormatException(string.Format("PixelFormat ({0}) of the source image does not match the format of the target System.Drawing.Bitmap.", _pixelFormat));
            }
            // Same byte-boundary rule for the left edge as in ToGdiBitmap.
            if (((srcRect.X * _formatBpp[(int)_pixelFormat]) & 0x7) != 0)
            {
                throw new ArgumentException("Unable to export the image fragment with given X offset.", "srcRect");
            }
            ExportFragmentCore(gdiBitmap, srcRect, gdiFormat);
        }

        /// <summary>
        /// Only the three indexed formats carry a palette worth copying; for every other format
        /// this does nothing.
        /// </summary>
        private void UpdateGdiPalette(SD.Bitmap gdiBitmap)
        {
            switch (_pixelFormat)
            {
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format4bppIndexed:
                case PixelFormat.Format8bppIndexed:
                    // GetPalette returns null when the native bitmap has no palette, and the copy
                    // is then skipped.
                    var c1BmPalette = GetPalette();
                    var gdiPal = gdiBitmap.Palette;
                    if (c1BmPalette != null && gdiPal != null)
                    {
                        var c1Clr = c1BmPalette.Colors;
                        var gdiClr = gdiPal.Entries;
                        // Copies only as many entries as both palettes hold. For example, 10
                        // colors into a 16-entry 4bpp palette set the first 10 entries and leave
                        // the rest unchanged.
                        var n = Math.Min(c1BmPalette.Colors.Count, gdiClr.Length);
                        for (int k = 0; k < n; k++)
                        {
                            gdiClr[k] = c1Clr[k].ToColor();
                        }
                        // Assigned back because Bitmap.Palette hands out a copy; editing gdiClr
                        // alone would not change the bitmap.
                        gdiBitmap.Palette = gdiPal;
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Exporting/importing to/from Direct2D Bitmap1

        /// <summary>
        /// Builds a Direct2D bitmap from the WIC bitmap after running the transforms in order. Only
        /// four WIC formats are accepted, and anything else throws FormatException. Intermediate
        /// transform objects are disposed once creation succeeds or fails.
        /// </summary>
        public C1.Util.DX.Direct2D.Bitmap1 ToD2DBitmap1(C1.Util.DX.Direct2D.DeviceContext context,
            C1.Util.DX.Direct2D.BitmapOptions bitmapOptions,
            params BaseTransform[] transforms)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            C1.Util.DX.Direct2D.Bitmap1 bm = null;
            // A null transforms array is treated as empty.
            int t = transforms != null ? transforms.Length : 0;
            List<ComObject> objs = null;
            if (t > 0)
            {
                objs = new List<ComObject>(t);
            }
            BitmapSource src = _bm;
            try
            {
                for (int i = 0; i < t; i++)
                {
                    // Each transform wraps the previous source, and its result is recorded for
                    // disposal.
                    src = transforms[i].Init(_wicFactory, src);
                    objs.Add(src);
                }
                var fmt = Format.FormatUnknown;
                var alpha = C1.Util.DX.Direct2D.AlphaMode.Unknown;
                // The check uses the pixel format of the last transform's output, not the cached
                // _pixelFormat, so a conversion transform changes what is accepted.
                switch (PixelFormatFromGuid(src.GetPixelFormat()))
                {
                    case PixelFormat.Format8bppAlpha:
                        fmt = Format.FormatA8Unorm;
                        alpha = C1.Util.DX.Direct2D.AlphaMode.Straight;
                        break;
                    case PixelFormat.Format32bppPBGRA:
                        fmt = Format.FormatB8G8R8A8Unorm;
                        alpha = C1.Util.DX.Direct2D.AlphaMode.Premultiplied;
                        break;
                    case PixelFormat.Format32bppPRGBA:
                        fmt = Format.FormatR8G8B8A8Unorm;
                        alpha = C1.Util.DX.Direct2D.AlphaMode.Premultiplied;
                        break;
                    // 32bppBGR has no alpha, so it uses the BGRA layout with alpha ignored.
                    case PixelFormat.Format32bppBGR:
                        fmt = Format.FormatB8G8R8A8Unorm;
                        alpha = C1.Util.DX.Direct2D.AlphaMode.Ignore;
                        break;
                    default:
                        throw new System.FormatException(string.Format("PixelFormat ({0}) of the image is incompatible with D2D.Bitmap1. Supported pixel formats: Format8bppAlpha, Format32bppPBGRA, Format32bppPRGBA, Format32bppBGR.", _pixelFormat));
                }
                // DPI comes from this image's cached values, not from the transformed source.
                var props = new C1.Util.DX.Direct2D.BitmapProperties1(new C1.Util.DX.Direct2D.PixelFormat(fmt, alpha), (float)_dpiX, (float)_dpiY, bitmapOptions);
                bm = context.CreateBitmap1FromWicBitmap(src, props);
            }
            finally
            {
                // Only objects created by transforms are disposed; _bm remains owned by this
                // instance.
                if (objs != null)
                {
                    for (int i = 0; i < objs.Count; i++)
                    {
                        objs[i].Dispose();
                    }
                }
            }
            return bm;
        }

        /// <summary>
        /// Maps a Direct2D format back to the enum. Premultiplied BGRA and RGBA keep their
        /// premultiplied variants, any other alpha mode on those layouts maps to the formats
        /// without alpha, and unlisted formats give Unknown.
        /// </summary>
        private static PixelFormat FromD2DPixelFormat(C1.Util.DX.Direct2D.PixelFormat d2dPf)
        {
            var pf = PixelFormat.Unknown;
            switch (d2dPf.Format)
            {
                case Format.FormatB8G8R8A8Unorm:
                    if (d2dPf.AlphaMode == C1.Util.DX.Direct2D.AlphaMode.Premultiplied)
                    {
                        pf = PixelFormat.Format32bppPBGRA;
                    }
                    else
                    {
                        pf = PixelFormat.Format32bppBGR;
                    }
                    break;
                case Format.FormatR8G8B8A8Unorm:
                    if (d2dPf.AlphaMode == C1.Util.DX.Direct2D.AlphaMode.Premultiplied)
                    {
                        pf = PixelFormat.Format32bppPRGBA;
                    }
                    else
                    {
                        pf = PixelFormat.Format32bppRGB;
                    }
                    break;
                case Format.FormatA8Unorm:
                    pf = PixelFormat.Format8bppAlpha;
                    break;
                case Format.FormatB8G8R8X8Unorm:
                    pf = PixelFormat.Format32bppBGR;
                    break;
            }
            return pf;
        }

        #endregion

        #region Palettes

        /// <summary>
        /// Needs no loaded image. The native palette is temporary: it is initialized, wrapped into
        /// a Palette and disposed in every case.
        /// </summary>
        public Palette CreatePredefinedPalette(PaletteType paletteType, bool addTransparentColor)
        {
            Palette palette = null;
            var pal = _wicFactory.CreatePalette();
            try
            {
                pal.Initialize(paletteType, addTransparentColor);
                palette = new Palette(pal);
            }
            finally
            {
                pal.Dispose();
            }
            return palette;
        }

        /// <summary>
        /// Builds a palette of colorCount colors computed from the current pixels, optionally
        /// adding a transparent entry; the temporary native palette is always disposed.
        /// </summary>
        public Palette CreatePaletteFromBitmap(int colorCount, bool addTransparentColor)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            Palette palette = null;
            var pal = _wicFactory.CreatePalette();
            try
            {
                pal.Initialize(_bm, colorCount, addTransparentColor);
                palette = new Palette(pal);
            }
            finally
            {
                pal.Dispose();
            }
            return palette;
        }

        /// <summary>
        /// Returns null when the bitmap has no palette to copy.
        /// </summary>
        public Palette GetPalette()
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            Palette palette = null;
            var pal = _wicFactory.CreatePalette();
            try
            {
                // CopyPalette reports false when there is no palette, leaving palette null.
                if (_bm.CopyPalette(pal))
                {
                    palette = new Palette(pal);
                }
            }
            finally
            {
                pal.Dispose();
            }
            return palette;
        }

        /// <summary>
        /// palette must not be null: it is dereferenced to fill the temporary native palette before
        /// that palette is attached to the bitmap.
        /// </summary>
        public void SetPalette(Palette palette)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }

            var pal = _wicFactory.CreatePalette();
            try
            {
                palette.UpdateWicPalette(pal);
                _bm.SetPalette(pal);
            }
            finally
            {
                pal.Dispose();
            }
        }

        public partial class Palette
        {
            /// <summary>
            /// Managed palette description: PaletteType and HasAlpha are plain settable values, and
            /// Colors is a live list the caller may edit.
            /// </summary>
            private PaletteType _paletteType;
            private List<PaletteColor> _colors;
            private bool _hasAlpha;

            /// <summary>
            /// Starts with an empty color list.
            /// </summary>
            public Palette()
            {
                _colors = new List<PaletteColor>();
            }

            public PaletteType PaletteType
            {
                get { return _paletteType; }
                set { _paletteType = value; }
            }

            public bool HasAlpha
            {
                get { return _hasAlpha; }
                set { _hasAlpha = value; }
            }

            public List<PaletteColor> Colors
            {
                get { return _colors; }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Builds the three format tables once per process. Indexes are the enum's integer values,
        /// so the enum order and these assignments must stay in step. The assignments reach index
        /// 84, so the enum needs at least 85 values. Each index from 1 up must hold a distinct
        /// GUID, or the dictionary Add below throws.
        /// </summary>
        static C1Bitmap()
        {
            // The array length follows the number of enum values, so any enum value can index the
            // tables.
            int size = Enum.GetValues(typeof(PixelFormat)).Length;
            _formatGuids = new Guid[size];
            _formatGuids[1] = WicPixelFormat.FormatBlackWhite;
            _formatGuids[2] = WicPixelFormat.Format1bppIndexed;
            _formatGuids[3] = WicPixelFormat.Format2bppGray;
            _formatGuids[4] = WicPixelFormat.Format2bppIndexed;
            _formatGuids[5] = WicPixelFormat.Format4bppGray;
            _formatGuids[6] = WicPixelFormat.Format4bppIndexed;
            _formatGuids[7] = WicPixelFormat.Format8bppAlpha;
            _formatGuids[8] = WicPixelFormat.Format8bppCb;
            _formatGuids[9] = WicPixelFormat.Format8bppCr;
            _formatGuids[10] = WicPixelFormat.Format8bppGray;
            _formatGuids[11] = WicPixelFormat.Format8bppIndexed;
            _formatGuids[12] = WicPixelFormat.Format8bppY;
            _formatGuids[13] = WicPixelFormat.Format16bppBGR555;
            _formatGuids[14] = WicPixelFormat.Format16bppBGR565;
            _formatGuids[15] = WicPixelFormat.Format16bppBGRA5551;
            _formatGuids[16] = WicPixelFormat.Format16bppCbCr;
            _formatGuids[17] = WicPixelFormat.Format16bppGray;
            _formatGuids[18] = WicPixelFormat.Format16bppGrayFixedPoint;
            _formatGuids[19] = WicPixelFormat.Format16bppGrayHalf;
            _formatGuids[20] = WicPixelFormat.Format24bpp3Channels;
            _formatGuids[21] = WicPixelFormat.Format24bppBGR;
            _formatGuids[22] = WicPixelFormat.Format24bppRGB;
            _formatGuids[23] = WicPixelFormat.Format32bpp3ChannelsAlpha;
            _formatGuids[24] = WicPixelFormat.Format32bpp4Channels;
            _formatGuids[25] = WicPixelFormat.Format32bppBGR;
            _formatGuids[26] = WicPixelFormat.Format32bppBGR101010;
            _formatGuids[27] = WicPixelFormat.Format32bppBGRA;
            _formatGuids[28] = WicPixelFormat.Format32bppCMYK;
            _formatGuids[29] = WicPixelFormat.Format32bppGrayFixedPoint;
            _formatGuids[30] = WicPixelFormat.Format32bppGrayFloat;
            _formatGuids[31] = WicPixelFormat.Format32bppPBGRA;
            _formatGuids[32] = WicPixelFormat.Format32bppPRGBA;
            _formatGuids[33] = WicPixelFormat.Format32bppRGB;
            _formatGuids[34] = WicPixelFormat.Format32bppRGBA;
            _formatGuids[35] = WicPixelFormat.Format32bppRGBA1010102;
            _formatGuids[36] = WicPixelFormat.Format32bppRGBA1010102XR;
            _formatGuids[37] = WicPixelFormat.Format32bppRGBE;
            _formatGuids[38] = WicPixelFormat.Format40bpp4ChannelsAlpha;
            _formatGuids[39] = WicPixelFormat.Format40bpp5Channels;
            _formatGuids[40] = WicPixelFormat.Format40bppCMYKAlpha;
            _formatGuids[41] = WicPixelFormat.Format48bpp3Channels;
            _formatGuids[42] = WicPixelFormat.Format48bpp5ChannelsAlpha;
            _formatGuids[43] = WicPixelFormat.Format48bpp6Channels;
            _formatGuids[44] = WicPixelFormat.Format48bppBGR;
            _formatGuids[45] = WicPixelFormat.Format48bppBGRFixedPoint;
            _formatGuids[46] = WicPixelFormat.Format48bppRGB;
            _formatGuids[47] = WicPixelFormat.Format48bppRGBFixedPoint;
            _formatGuids[48] = WicPixelFormat.Format48bppRGBHalf;
            _formatGuids[49] = WicPixelFormat.Format56bpp6ChannelsAlpha;
            _formatGuids[50] = WicPixelFormat.Format56bpp7Channels;
            _formatGuids[51] = WicPixelFormat.Format64bpp3ChannelsAlpha;
            _formatGuids[52] = WicPixelFormat.Format64bpp4Channels;
            _formatGuids[53] = WicPixelFormat.Format64bpp7ChannelsAlpha;
            _formatGuids[54] = WicPixelFormat.Format64bpp8Channels;
            _formatGuids[55] = WicPixelFormat.Format64bppBGRA;
            _formatGuids[56] = WicPixelFormat.Format64bppBGRAFixedPoint;
            _formatGuids[57] = WicPixelFormat.Format64bppCMYK;
            _formatGuids[58] = WicPixelFormat.Format64bppPBGRA;
            _formatGuids[59] = WicPixelFormat.Format64bppPRGBA;
            _formatGuids[60] = WicPixelFormat.Format64bppPRGBAHalf;
            _formatGuids[61] = WicPixelFormat.Format64bppRGB;
            _formatGuids[62] = WicPixelFormat.Format64bppRGBA;
            _formatGuids[63] = WicPixelFormat.Format64bppRGBAFixedPoint;
            _formatGuids[64] = WicPixelFormat.Format64bppRGBAHalf;
            _formatGuids[65] = WicPixelFormat.Format64bppRGBFixedPoint;
            _formatGuids[66] = WicPixelFormat.Format64bppRGBHalf;
            _formatGuids[67] = WicPixelFormat.Format72bpp8ChannelsAlpha;
            _formatGuids[68] = WicPixelFormat.Format80bpp4ChannelsAlpha;
            _formatGuids[69] = WicPixelFormat.Format80bpp5Channels;
            _formatGuids[70] = WicPixelFormat.Format80bppCMYKAlpha;
            _formatGuids[71] = WicPixelFormat.Format96bpp5ChannelsAlpha;
            _formatGuids[72] = WicPixelFormat.Format96bpp6Channels;
            _formatGuids[73] = WicPixelFormat.Format96bppRGBFixedPoint;
            _formatGuids[74] = WicPixelFormat.Format96bppRGBFloat;
            _formatGuids[75] = WicPixelFormat.Format112bpp6ChannelsAlpha;
            _formatGuids[76] = WicPixelFormat.Format112bpp7Channels;
            _formatGuids[77] = WicPixelFormat.Format128bpp7ChannelsAlpha;
            _formatGuids[78] = WicPixelFormat.Format128bpp8Channels;
            _formatGuids[79] = WicPixelFormat.Format128bppPRGBAFloat;
            _formatGuids[80] = WicPixelFormat.Format128bppRGBAFixedPoint;
            _formatGuids[81] = WicPixelFormat.Format128bppRGBAFloat;
            _formatGuids[82] = WicPixelFormat.Format128bppRGBFixedPoint;
            _formatGuids[83] = WicPixelFormat.Format128bppRGBFloat;
            _formatGuids[84] = WicPixelFormat.Format144bpp8ChannelsAlpha;

            // Bit depth per enum value, in the same index order as _formatGuids.
            _formatBpp = new byte[size];
            _formatBpp[1] = 1;
            _formatBpp[2] = 1;
            _formatBpp[3] = 2;
            _formatBpp[4] = 2;
            _formatBpp[5] = 4;
            _formatBpp[6] = 4;
            _formatBpp[7] = 8;
            _formatBpp[8] = 8;
            _formatBpp[9] = 8;
            _formatBpp[10] = 8;
            _formatBpp[11] = 8;
            _formatBpp[12] = 8;
            _formatBpp[13] = 16;
            _formatBpp[14] = 16;
            _formatBpp[15] = 16;
            _formatBpp[16] = 16;
            _formatBpp[17] = 16;
            _formatBpp[18] = 16;
            _formatBpp[19] = 16;
            _formatBpp[20] = 24;
            _formatBpp[21] = 24;
            _formatBpp[22] = 24;
            _formatBpp[23] = 32;
            _formatBpp[24] = 32;
            _formatBpp[25] = 32;
            _formatBpp[26] = 32;
            _formatBpp[27] = 32;
            _formatBpp[28] = 32;
            _formatBpp[29] = 32;
            _formatBpp[30] = 32;
            _formatBpp[31] = 32;
            _formatBpp[32] = 32;
            _formatBpp[33] = 32;
            _formatBpp[34] = 32;
            _formatBpp[35] = 32;
            _formatBpp[36] = 32;
            _formatBpp[37] = 32;
            _formatBpp[38] = 40;
            _formatBpp[39] = 40;
            _formatBpp[40] = 40;
            _formatBpp[41] = 48;
            _formatBpp[42] = 48;
            _formatBpp[43] = 48;
            _formatBpp[44] = 48;
            _formatBpp[45] = 48;
            _formatBpp[46] = 48;
            _formatBpp[47] = 48;
            _formatBpp[48] = 48;
            _formatBpp[49] = 56;
            _formatBpp[50] = 56;
            _formatBpp[51] = 64;
            _formatBpp[52] = 64;
            _formatBpp[53] = 64;
            _formatBpp[54] = 64;
            _formatBpp[55] = 64;
            _formatBpp[56] = 64;
            _formatBpp[57] = 64;
            _formatBpp[58] = 64;
            _formatBpp[59] = 64;
            _formatBpp[60] = 64;
            _formatBpp[61] = 64;
            _formatBpp[62] = 64;
            _formatBpp[63] = 64;
            _formatBpp[64] = 64;
            _formatBpp[65] = 64;
            _formatBpp[66] = 64;
            _formatBpp[67] = 72;
            _formatBpp[68] = 80;
            _formatBpp[69] = 80;
            _formatBpp[70] = 80;
            _formatBpp[71] = 96;
            _formatBpp[72] = 96;
            _formatBpp[73] = 96;
            _formatBpp[74] = 96;
            _formatBpp[75] = 112;
            _formatBpp[76] = 112;
            _formatBpp[77] = 128;
            _formatBpp[78] = 128;
            _formatBpp[79] = 128;
            _formatBpp[80] = 128;
            _formatBpp[81] = 128;
            _formatBpp[82] = 128;
            _formatBpp[83] = 128;
            _formatBpp[84] = 144;

            // Index 0 is skipped, so Unknown is never a map value, and a GUID missing from the
            // table falls through to Unknown in PixelFormatFromGuid.
            _formatMap = new Dictionary<Guid, PixelFormat>(size - 1);
            for (int i = 1; i < size; i++)
            {
                _formatMap.Add(_formatGuids[i], (PixelFormat)i);
            }
        }

        /// <summary>
        /// Direct table lookup: Unknown gives 0, and a value outside the enum range throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static int BitsPerPixel(PixelFormat pixelFormat)
        {
            return _formatBpp[(int)pixelFormat];
        }

        /// <summary>
        /// Unknown throws rather than returning the empty GUID stored at index 0.
        /// </summary>
        public static Guid PixelFormatToGuid(PixelFormat pixelFormat)
        {
            int i = (int)pixelFormat;
            if (i == 0) throw new ArgumentException("No GUID for Unknown pixel format.");
            return _formatGuids[i];
        }

        /// <summary>
        /// Any GUID not in the table returns Unknown.
        /// </summary>
        public static PixelFormat PixelFormatFromGuid(Guid pfGuid)
        {
            PixelFormat pf;
            if (_formatMap.TryGetValue(pfGuid, out pf))
            {
                return pf;
            }
            return PixelFormat.Unknown;
        }

        /// <summary>
        /// GDI names its BGR-ordered in-memory layouts Rgb and Argb, so each BGR-order WIC format
        /// maps to the like-named GDI format. DontCare marks formats GDI cannot hold, and the
        /// export methods test for it.
        /// </summary>
        public static SD.Imaging.PixelFormat ToGdiPixelFormat(C1.Win.Bitmap.PixelFormat pixelFormat)
        {
            switch (pixelFormat)
            {
                case C1.Win.Bitmap.PixelFormat.Format1bppIndexed: return SD.Imaging.PixelFormat.Format1bppIndexed;
                case C1.Win.Bitmap.PixelFormat.Format4bppIndexed: return SD.Imaging.PixelFormat.Format4bppIndexed;
                case C1.Win.Bitmap.PixelFormat.Format8bppIndexed: return SD.Imaging.PixelFormat.Format8bppIndexed;
                case C1.Win.Bitmap.PixelFormat.Format16bppGray: return SD.Imaging.PixelFormat.Format16bppGrayScale;
                case C1.Win.Bitmap.PixelFormat.Format16bppBGR555: return SD.Imaging.PixelFormat.Format16bppRgb555;
                case C1.Win.Bitmap.PixelFormat.Format16bppBGR565: return SD.Imaging.PixelFormat.Format16bppRgb565;
                case C1.Win.Bitmap.PixelFormat.Format16bppBGRA5551: return SD.Imaging.PixelFormat.Format16bppArgb1555;
                case C1.Win.Bitmap.PixelFormat.Format24bppBGR: return SD.Imaging.PixelFormat.Format24bppRgb;
                case C1.Win.Bitmap.PixelFormat.Format32bppBGR: return SD.Imaging.PixelFormat.Format32bppRgb;
                case C1.Win.Bitmap.PixelFormat.Format32bppBGRA: return SD.Imaging.PixelFormat.Format32bppArgb;
                case C1.Win.Bitmap.PixelFormat.Format32bppPBGRA: return SD.Imaging.PixelFormat.Format32bppPArgb;
                case C1.Win.Bitmap.PixelFormat.Format48bppBGR: return SD.Imaging.PixelFormat.Format48bppRgb;
                case C1.Win.Bitmap.PixelFormat.Format64bppBGRA: return SD.Imaging.PixelFormat.Format64bppArgb;
                case C1.Win.Bitmap.PixelFormat.Format64bppPBGRA: return SD.Imaging.PixelFormat.Format64bppPArgb;
                default: return SD.Imaging.PixelFormat.DontCare;
            }
        }

        /// <summary>
        /// Inverse of ToGdiPixelFormat for the same 14 pairs; any other GDI format returns Unknown.
        /// </summary>
        public static PixelFormat FromGdiPixelFormat(SD.Imaging.PixelFormat pixelFormat)
        {
            switch (pixelFormat)
            {
                case SD.Imaging.PixelFormat.Format1bppIndexed: return C1.Win.Bitmap.PixelFormat.Format1bppIndexed;
                case SD.Imaging.PixelFormat.Format4bppIndexed: return C1.Win.Bitmap.PixelFormat.Format4bppIndexed;
                case SD.Imaging.PixelFormat.Format8bppIndexed: return C1.Win.Bitmap.PixelFormat.Format8bppIndexed;
                case SD.Imaging.PixelFormat.Format16bppGrayScale: return C1.Win.Bitmap.PixelFormat.Format16bppGray;
                case SD.Imaging.PixelFormat.Format16bppRgb555: return C1.Win.Bitmap.PixelFormat.Format16bppBGR555;
                case SD.Imaging.PixelFormat.Format16bppRgb565: return C1.Win.Bitmap.PixelFormat.Format16bppBGR565;
                case SD.Imaging.PixelFormat.Format16bppArgb1555: return C1.Win.Bitmap.PixelFormat.Format16bppBGRA5551;
                case SD.Imaging.PixelFormat.Format24bppRgb: return C1.Win.Bitmap.PixelFormat.Format24bppBGR;
                case SD.Imaging.PixelFormat.Format32bppRgb: return C1.Win.Bitmap.PixelFormat.Format32bppBGR;
                case SD.Imaging.PixelFormat.Format32bppArgb: return C1.Win.Bitmap.PixelFormat.Format32bppBGRA;
                case SD.Imaging.PixelFormat.Format32bppPArgb: return C1.Win.Bitmap.PixelFormat.Format32bppPBGRA;
                case SD.Imaging.PixelFormat.Format48bppRgb: return C1.Win.Bitmap.PixelFormat.Format48bppBGR;
                case SD.Imaging.PixelFormat.Format64bppArgb: return C1.Win.Bitmap.PixelFormat.Format64bppBGRA;
                case SD.Imaging.PixelFormat.Format64bppPArgb: return C1.Win.Bitmap.PixelFormat.Format64bppPBGRA;
                default: return C1.Win.Bitmap.PixelFormat.Unknown;
            }
        }

        /// <summary>
        /// Works from the cached description, so it also answers after LoadMetadata with no pixels
        /// loaded. A temporary format converter is asked whether the current format converts to the
        /// target; it answers false without metadata or for an Unknown target.
        /// </summary>
        public bool CanConvertTo(PixelFormat pixelFormat)
        {
            if (!_hasMetadata || pixelFormat == PixelFormat.Unknown)
            {
                return false;
            }
            using (var fc = _wicFactory.CreateFormatConverter())
            {
                // Both formats become GUIDs through the table by their integer values.
                return fc.CanConvert(_formatGuids[(int)_pixelFormat], _formatGuids[(int)pixelFormat]);
            }
        }

        /// <summary>
        /// Runs the transforms on the current pixels into a new bitmap that shares this instance's
        /// factory, leaving this instance unchanged. Container format and metadata dictionaries are
        /// not carried over.
        /// </summary>
        public C1Bitmap Transform(params BaseTransform[] transforms)
        {
            if (_bm == null)
            {
                throw new System.Exception("Image was not loaded into C1Bitmap.");
            }
            // Shares the factory and joins the reference count, if there is one.
            var result = new C1Bitmap(this);
            try
            {
                result.InitFromSource(_bm, null, transforms);
            }
            catch
            {
                // Disposing the half-built result releases its share of the counter before the
                // exception is rethrown.
                result.Dispose();
                throw;
            }
            return result;
        }

        /// <summary>
        /// Applies the transforms in array order, each wrapping the previous source. It then copies
        /// the result, or the imageRect part of it, into a new cached bitmap and reads its
        /// description. The incoming source is not among the disposed objects, so the caller still
        /// owns it.
        /// </summary>
        private void InitFromSource(BitmapSource bitmapSource, ImageRect? imageRect, BaseTransform[] transforms)
        {
            BitmapSource src = bitmapSource;
            // A null transforms array means no transforms.
            int t = transforms != null ? transforms.Length : 0;

            List<ComObject> objs = null;
            if (t > 0)
            {
                objs = new List<ComObject>(t);
            }
            try
            {
                for (int i = 0; i < t; i++)
                {
                    src = transforms[i].Init(_wicFactory, src);
                    objs.Add(src);
                }
                if (!imageRect.HasValue)
                {
                    // CacheOnLoad makes the new bitmap hold its own pixels, so the source chain
                    // can be released in the finally block.
                    _bm = _wicFactory.CreateBitmapFromSource(src, BitmapCreateCacheOption.CacheOnLoad);
                }
                else
                {
                    // Copies just this region, with its position taken relative to the transformed
                    // source.
                    ImageRect r = imageRect.Value;
                    _bm = _wicFactory.CreateBitmapFromSourceRect(src, r.X, r.Y, r.Width, r.Height);
                }
                RefreshMetadata(_bm);
            }
            finally
            {
                if (objs != null)
                {
                    for (int i = 0; i < objs.Count; i++)
                    {
                        objs[i].Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Reads size, resolution and pixel format into the cached fields and marks them valid; a
        /// format GUID missing from the table becomes Unknown.
        /// </summary>
        private void RefreshMetadata(BitmapSource source)
        {
            // GetSize and GetResolution write straight into the fields through ref.
            source.GetSize(ref _pixelWidth, ref _pixelHeight);
            source.GetResolution(ref _dpiX, ref _dpiY);
            _pixelFormat = PixelFormatFromGuid(source.GetPixelFormat());
            _hasMetadata = true;
        }

        /// <summary>
        /// Count of instances sharing one factory. It starts at 1 for the creating instance and is
        /// incremented by the copy constructor.
        /// </summary>
        private class RefCounter
        {
            private long _counter = 1;

            internal void AddRef()
            {
                _counter++;
            }

            /// <summary>
            /// True only for the call that brings the count to zero, which tells that caller to
            /// dispose the factory.
            /// </summary>
            internal bool Release()
            {
                return (--_counter) == 0L;
            }
        }

        #endregion
    }
}
