/*
 * Renders each page of the selected range into its own raster image, one output stream per page
 * named page{n}.{extension}, where n is the 1-based page number. A subclass supplies the GDI+
 * image format, the WIC container GUID and whether its encoder needs a seekable stream.
 * InternalExport uses the Direct2D/WIC path when DirectX is available and the GDI+ path otherwise.
 * When a seekable stream is needed, the image is encoded into a MemoryStream and then copied to
 * the output stream. After each page, progress is reported through the execution context, which
 * can cancel the export.
 */
using System;
using System.IO;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Util.DX.WIC;
using C1.Util.DX.Storage;
using C1.Win.Document.Util;
using Bitmap = System.Drawing.Bitmap;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Factory = C1.Util.DX.Direct2D.Factory;
using FactoryType = C1.Util.DX.Direct2D.FactoryType;
using RenderTarget = C1.Util.DX.Direct2D.RenderTarget;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// Provides functionality for exporting C1Document pages to raster images of one of
    /// the supported formats.
    /// </summary>
    abstract public class RasterImageFilter : ImageFilter
    {
        protected RasterImageFilter()
        {
        }

        /// <summary>
        /// The GDI+ path uses the ImageFormat, the DX path uses the WIC container GUID, and the
        /// bool decides whether encoding goes through a memory buffer.
        /// </summary>
        internal abstract ImageFormat GetImageFormat();
        internal abstract Guid GetFormatGuid();
        internal abstract bool IsRandomAccessStreamRequired();

        /// <summary>
        /// The dialog title uses the provider's extension in upper case, for example "PNG".
        /// </summary>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            RasterImageOptionsForm form = (RasterImageOptionsForm)f;
            form.Text = string.Format(Strings.SaveAsFmt, ExportProvider.DefaultExtension.ToUpper());
            form.Resolution = Resolution;
        }

        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            RasterImageOptionsForm form = (RasterImageOptionsForm)f;
            Resolution = form.Resolution;
        }

        /// <summary>
        /// Pixels per inch for exported images, 300 by default. Only the DX path reads it; the GDI+
        /// path sizes images from the reference DPI.
        /// </summary>
        private float _resolution = c_DefResolution;
        private const float c_DefResolution = 300.0f;

        /// <summary>
        /// Takes the DPI from a temporary bitmap-based graphics object, then draws each page on a
        /// white background into a GDI+ bitmap of that DPI.
        /// </summary>
        private void GdiExport(IExecutionContext context)
        {
            float dpix, dpiy;
            using (GraphicsHolder gh = GraphicsHolder.FromBitmap())
            {
                dpix = gh.DpiX;
                dpiy = gh.DpiY;
            }

            // The range yields 1-based page numbers, hence the minus one when indexing Pages.
            int pagesToProcess = Range.GetPageCount(1, Pages.Count), processedPages = 1;
            var pageNums = Range.GetEnumerator(1, Pages.Count);
            var attrs = DrawAttrs.Whiten;
            ImageFormat imgFormat = GetImageFormat();
            while (pageNums.MoveNext())
            {
                C1Page page = Pages[pageNums.Current - 1];
                // Adding 0.5 before truncation rounds to the nearest pixel; for example 8.5 inches
                // at 96 DPI gives 816.
                int width = (int)(Unit.Convert(page.FullWidth, Document.MeasurementUnits, dpix) + 0.5);
                int height = (int)(Unit.Convert(page.FullHeight, Document.MeasurementUnits, dpiy) + 0.5);

                using (var image = new System.Drawing.Bitmap(width, height))
                {
                    image.SetResolution(dpix, dpiy);

                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image))
                    {
                        using (var gr = new C1GdiGraphics(g))
                        {
                            page.Draw(gr, Utils.ZeroPoint, null, null, attrs);
                        }
                    }

                    using (Stream stream = GetStream($"page{pageNums.Current}.{ExportProvider.DefaultExtension}"))
                    {
                        // A buffer is used only when the target cannot seek and this format needs
                        // seeking under GDI+.
                        Stream outstream = (!stream.CanSeek && IsGdiRandomAccessStreamRequired()) ?
                            new MemoryStream() : stream;
                        try
                        {
                            image.Save(outstream, imgFormat);
                        }
                        finally
                        {
                            // The buffer is rewound, because Save leaves it at the end, and then
                            // copied into the real stream.
                            if (outstream != stream)
                            {
                                outstream.Flush();
                                outstream.Seek(0, SeekOrigin.Begin);
                                Utils.CopyStream(outstream, stream);
                            }
                        }
                    }
                    // The fraction runs from 1/n up to 1; for example with 3 pages it reports 1/3,
                    // 2/3 and then 1.
                    context.LongOperationThrowIfCancelled((double)processedPages / pagesToProcess);
                    ++processedPages;
                }
            }
        }

        /// <summary>
        /// Each page gets a new WIC encoder and a Direct2D target bitmap sized from Resolution; the
        /// page is drawn into the bitmap, which is then written as a single frame. Unlike the GDI+
        /// path, the buffer choice ignores whether the target stream can seek.
        /// </summary>
        private void DXExport(IExecutionContext context)
        {
            Guid formatGuid = GetFormatGuid();

            using (var gh = new C1DXGraphics())
            {  
                float dpiX = 0, dpiY = 0;
                gh.Factory.GetDesktopDpi(out dpiX, out dpiY);
                
                // 32-bit BGRA with premultiplied alpha, at desktop DPI, usable as a render target.
                var rtProperties = new C1.Util.DX.Direct2D.BitmapProperties1(new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied),
                    dpiX, dpiY, C1.Util.DX.Direct2D.BitmapOptions.Target);
                
                int pagesToProcess = Range.GetPageCount(1, Pages.Count), processedPages = 1;
                var pageNums = Range.GetEnumerator(1, Pages.Count);
                var attrs = DrawAttrs.Whiten;
                while (pageNums.MoveNext())
                {
                    C1Page page = Pages[pageNums.Current - 1];
                    
                    Stream stream = GetStream($"page{pageNums.Current}.{ExportProvider.DefaultExtension}");
                    Stream outstream = IsRandomAccessStreamRequired() ? new MemoryStream() : stream;
                    WicStream container = null;
                    BitmapEncoder encoder = null;
                    BitmapFrameEncode frameEncoder = null;
                    C1.Util.DX.WIC.ImageEncoder wicEncoder = null;
                    try
                    {
                        encoder = BitmapEncoder.Create(gh.ImagingFactory, formatGuid);
                        container = WicStream.Create(gh.ImagingFactory, outstream);
                        encoder.Initialize(container);

                        // Pixel size comes from Resolution; for example 8.5 inches at 300 gives
                        // 2550 pixels.
                        float pageSizeX = (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, _resolution);
                        float pageSizeY = (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, _resolution);
                    
                        int width = (int) (pageSizeX + 0.5), height = (int) (pageSizeY + 0.5);
                    
                        Size2L realSize = new Size2L(width, height);
                        var image = C1.Util.DX.Direct2D.Bitmap1.Create(gh.Context, realSize, rtProperties);

                        gh.Context.SetTarget(image);
                        gh.Context.BeginDraw(); // main draw

                        // Drawing units are scaled by Resolution/DPI to fill the bitmap; for a
                        // C1PdfDocumentSource the extra factor makes it Resolution/96. For
                        // example, at 144 DPI and 300 resolution the factor is about 2.08, and
                        // 3.125 for PDF sources.
                        float x = _resolution / dpiX, y = _resolution / dpiY;
                        if (DocumentSource is C1PdfDocumentSource)
                        {
                            x *= dpiX / 96;
                            y *= dpiY / 96;
                        }
                        var mt = C1.Util.DX.Matrix3x2.Scale(x, y);
                        gh.Context.Transform = mt;
                        page.Draw(gh, Utils.ZeroPoint, null, null, attrs);
                        // Resetting to identity keeps the scale from carrying over to later
                        // drawing on the shared context.
                        gh.Context.Transform = C1.Util.DX.Matrix3x2.Identity;
                        // If EndDraw fails, the bitmap is freed and the method returns, so no
                        // further pages are exported; the finally block still releases this page's
                        // objects.
                        if (!gh.Context.EndDraw(false))
                        {
                            image.Dispose();
                            return;
                        }



                        wicEncoder = C1.Util.DX.WIC.ImageEncoder.Create(gh.ImagingFactory, gh.Device);
                        // The frame is written at Resolution DPI over the whole bitmap.
                        var parameters = new ImageParameters(rtProperties.PixelFormat, _resolution, _resolution, 0, 0, realSize.Width, realSize.Height);
                        
                        frameEncoder = BitmapFrameEncode.Create(encoder);

                        frameEncoder.Initialize();
                        wicEncoder.WriteFrame(image, frameEncoder, parameters);
                        image.Dispose();
                        // The frame must be committed before the encoder, and the image encoder
                        // disposed only after that; setting the fields to null tells the finally
                        // block which objects are already released.
                        frameEncoder.Commit();
                        frameEncoder.Dispose();
                        frameEncoder = null;
                        encoder.Commit();
                        wicEncoder.Dispose();
                        wicEncoder = null;
                        // The memory buffer is copied here, after the frame and encoder are
                        // committed.
                        if (outstream != stream)
                        {
                            outstream.Flush();
                            outstream.Seek(0, SeekOrigin.Begin);
                            ((MemoryStream) outstream).WriteTo(stream);
                        }
                    }
                    finally
                    {
                        // Cleanup after a failure: whatever is still non-null is committed or
                        // disposed in frame, encoder, container, stream order. The encoder is
                        // committed only if the WIC image encoder was created.
                        if (frameEncoder != null)
                        {
                            frameEncoder.Commit();
                            frameEncoder.Dispose();
                            frameEncoder = null;
                        }

                        if (encoder != null && wicEncoder != null)
                        {
                            encoder.Commit();
                        }

                        if (wicEncoder != null)
                        {
                            wicEncoder.Dispose();
                            wicEncoder = null;
                        }

                        if (frameEncoder != null)
                        {
                            frameEncoder.Dispose();
                            frameEncoder = null;
                        }

                        if (encoder != null)
                        {
                            encoder.Dispose();
                            encoder = null;
                        }

                        if (container != null)
                        {
                            container.Dispose();
                            container = null;
                        }


                        // The page's stream is flushed and closed here, and the memory buffer is
                        // disposed separately when one was used.
                        if (stream != null)
                        {
                            stream.Flush();
                            stream.Dispose();
                        }
                        
                        if(outstream != stream)
                        {
                            outstream.Dispose();
                        }

                        outstream = null;
                        stream = null;
                    }
                    context.LongOperationThrowIfCancelled((double)processedPages / pagesToProcess);
                    ++processedPages;
                }
            }
        }

        /// <summary>
        /// By default GDI+ has the same seeking need as WIC; a subclass can override this to
        /// differ.
        /// </summary>
        internal virtual bool IsGdiRandomAccessStreamRequired() => IsRandomAccessStreamRequired();

        /// <summary>
        /// Checked on each export, so the path can differ between runs.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            if (!Utils.IsDXAvailable())
            {
                GdiExport(context);
                return;
            }
            DXExport(context);
        }

        /// <summary>
        /// Gets or sets the resolution of the exported images.
        /// </summary>
        public float Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }
    }
}
