/*
 * Rasterizes each page in Range with Direct2D at Resolution dots per inch and encodes it with WIC
 * into its own stream, named "page{n}.{ext}". The container format comes from the subclass's
 * GetFormatGuid. Formats that report IsRandomAccessStreamRequired are first encoded into a memory
 * buffer and then copied to the output stream. Per-page encoder objects and streams are released
 * in a finally block before progress is reported.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using BELVIVAN.Document.Util;
using System.Text;
using C1.Util.DX.WIC;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using C1.Util.DX;
using C1.Util.DX.Storage;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Base class for raster image filters.
    /// </summary>
    public abstract class RasterImageFilter : ImageFilter
    {
        /// <summary>
        /// At the default 300 dpi, a page 8.5 inches wide becomes a 2550-pixel-wide image.
        /// </summary>
        private const float c_DefResolution = 300f;

        private float _resolution = c_DefResolution;

        internal abstract Guid GetFormatGuid();

        /// <summary>
        /// When true, encoding goes to a MemoryStream, which is copied to the output after the
        /// encoder commits.
        /// </summary>
        internal abstract bool IsRandomAccessStreamRequired();

        private void DXExport(IExecutionContext context)
        {
            using (C1DXGraphics g = new C1DXGraphics())
            {
                Guid guid = GetFormatGuid();

                float dpix, dpiy;
                // The bitmap uses the desktop DPI, under which Direct2D maps one DIP to dpi/96
                // pixels. The scale below cancels this, so one inch of page becomes Resolution
                // pixels.
                g.Factory.GetDesktopDpi(out dpix, out dpiy);
                var dpiProperties = new BitmapProperties1(
                    new PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied),
                    dpix, dpiy, BitmapOptions.Target);

                int totalPages = this.Range.GetPageCount(1, Pages.Count);
                int currentPage = 1;
                IEnumerator<int> pageNumbers = this.Range.GetEnumerator(1, Pages.Count);
                DrawAttrs drawAttrs = DrawAttrs.Whiten;
                while (pageNumbers.MoveNext())
                {
                    int pn = pageNumbers.Current;
                    var page = Pages[pn - 1];

                    // The name uses the page's own one-based number, e.g. the fourth page exported
                    // as PNG is "page4.png".
                    var stream = GetStream(string.Format("page{0}.{1}", pn, ExportProvider.DefaultExtension));
                    Stream stream2;
                    if (IsRandomAccessStreamRequired())
                    {
                        stream2 = new MemoryStream();
                    }
                    else
                    {
                        stream2 = stream;
                    }
                    WicStream str = null;
                    BitmapEncoder encoder = null;
                    BitmapFrameEncode wfe = null;
                    ImageEncoder im = null;
                    try
                    {
                        encoder = BitmapEncoder.Create(g.ImagingFactory, guid);
                        str = WicStream.Create(g.ImagingFactory, stream2);
                        encoder.Initialize(str);

                        float imageWidth = (float)Unit.Convert(
                            page.FullWidth, page.Document.MeasurementUnits, (double)Resolution);
                        float imageHeight = (float)Unit.Convert(
                            page.FullHeight, page.Document.MeasurementUnits, (double)Resolution);
                        // Rounded by adding 0.5 and truncating, e.g. 2550.4 gives 2550 and 2550.5
                        // gives 2551.
                        var imageSize = new Size2L((int)(imageWidth + .5f), (int)(imageHeight + .5f));

                        var bitmap = Bitmap1.Create(g.Context, imageSize, dpiProperties);
                        g.Context.SetTarget(bitmap);
                        g.Context.BeginDraw();
                        // E.g. 300 dpi on a 96 dpi desktop gives a scale of 3.125. For PDF sources
                        // the extra dpi/96 factor makes the scale Resolution/96 at any desktop
                        // DPI, e.g. 300/144 × 1.5 is again 3.125.
                        float scaleX = Resolution / dpix;
                        float scaleY = Resolution / dpiy;
                        if (DocumentSource is C1PdfDocumentSource)
                        {
                            scaleX *= dpix / 96.0f;
                            scaleY *= dpiy / 96.0f;
                        }
                        var scaleMatrix = Matrix3x2.Scale(scaleX, scaleY);
                        g.Context.Transform = scaleMatrix;
                        page.Draw(g, Utils.ZeroPoint, null, null, drawAttrs);
                        g.Context.Transform = Matrix3x2.Identity;

                        // If EndDraw reports failure, the bitmap is released and the whole export
                        // returns, so the remaining pages are not written; the finally block still
                        // releases this page's objects.
                        if (!g.Context.EndDraw(false))
                        {
                            bitmap.Dispose();
                            return;
                        }

                        im = ImageEncoder.Create(g.ImagingFactory, g.Device);
                        // The encoded image carries Resolution as its horizontal and vertical DPI.
                        var ip = new ImageParameters(dpiProperties.PixelFormat, Resolution, Resolution, 0, 0, imageSize.Width, imageSize.Height);

                        wfe = BitmapFrameEncode.Create(encoder);
                        wfe.Initialize();
                        // The steps run in order: write the frame, release the bitmap, commit the
                        // frame, then commit the encoder. Each reference is nulled after release
                        // so the finally block does not release it again.
                        im.WriteFrame(bitmap, wfe, ip);
                        bitmap.Dispose();
                        wfe.Commit();
                        wfe.Dispose();
                        wfe = null;
                        encoder.Commit();
                        im.Dispose();
                        im = null;

                        // The buffer is copied only after the encoder has committed, so the output
                        // stream receives the complete image.
                        if (stream2 != stream)
                        {
                            stream2.Flush();
                            stream2.Seek(0, SeekOrigin.Begin);
                            ((MemoryStream)stream2).WriteTo(stream);
                        }
                    }
                    finally
                    {
                        // After an exception, a frame still held is committed and released, and
                        // the encoder is committed only if the image encoder had been created.
                        if (wfe != null)
                        {
                            wfe.Commit();
                            wfe.Dispose();
                            wfe = null;
                        }

                        if (encoder != null && im != null)
                        {
                            encoder.Commit();
                        }

                        if (im != null)
                        {
                            im.Dispose();
                            im = null;
                        }
                        if (wfe != null)
                        {
                            wfe.Dispose();
                            wfe = null;
                        }
                        if (encoder != null)
                        {
                            encoder.Dispose();
                            encoder = null;
                        }
                        if (str != null)
                        {
                            str.Dispose();
                            str = null;
                        }
                        // The per-page output stream is flushed and disposed here for every page,
                        // on success or failure.
                        if (stream != null)
                        {
                            stream.Flush();
                            stream.Dispose();
                        }
                        if (stream2 != stream)
                        {
                            stream2.Dispose();
                        }
                        stream2 = null;
                        stream = null;
                    }
                    // Progress is the fraction of the range done, e.g. the second of eight pages
                    // gives 0.25; a cancellation throws here.
                    context.LongOperationThrowIfCancelled((double)currentPage / totalPages);
                    currentPage++;
                }
            }
        }

        internal override void InternalExport(IExecutionContext context)
        {
            DXExport(context);
        }

        /// <summary>
        /// Gets or sets the resolution (in dots per inch).
        /// </summary>
        public float Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }
    }
}
