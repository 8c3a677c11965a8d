/*
 * Exports the document's pages as a multi-page TIFF by drawing each page with Direct2D into an
 * offscreen bitmap and encoding it as a WIC frame. InternalExport hands control to DXExport, which
 * opens the encoder on the main output stream. For each page it then creates a frame with
 * compression chosen by Monochrome, draws the page at Resolution, encodes and commits the frame,
 * and reports progress. A finally block commits the encoder and disposes the native objects, so
 * the container is finished even when the loop ends early.
 */
using System;
using System.IO;
using System.Text;
using C1.Util;
using BELVIVAN.Document.Util;
using GrapeCity.Documents.Imaging;
using C1.Util.DX.WIC;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using C1.Util.DX.Storage;
using C1.Util.DX;

namespace BELVIVAN.Document.Export
{
    public class TiffFilter : RasterImageFilter
    {
        /// <summary>
        /// When true, frames use CCITT Group 4 compression, which is meant for bilevel images; when
        /// false, they use Zip.
        /// </summary>
        private bool _monoChrome = c_DefMonoChrome;
        private const bool c_DefMonoChrome = true;

        #region DX
        private void DXExport(IExecutionContext context)
        {
            using (var g = new C1DXGraphics())
            {
                var stream = GetMainStream();

                var encoderClsid = ContainerFormatGuids.Tiff;

                // These are declared outside the try so the finally block can commit or dispose
                // whatever was created before a failure.
                WicStream tiffStream = null;
                BitmapEncoder encoder = null;
                BitmapFrameEncode frame = null;
                ImageEncoder _ie = null;
                try
                {
                    tiffStream = WicStream.Create(g.ImagingFactory, stream);
                    encoder = BitmapEncoder.Create(g.ImagingFactory, encoderClsid);
                    encoder.Initialize(tiffStream);
                    float dpix, dpiy;
                    g.Factory.GetDesktopDpi(out dpix, out dpiy);
                    BitmapProperties1 bp1 = new BitmapProperties1(new C1.Util.DX.Direct2D.PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied), dpix, dpiy, BitmapOptions.Target);
                    // n is used only for progress fractions; the enumerator yields 1-based page
                    // numbers, hence the -1 when indexing Pages.
                    int n = Range.GetPageCount(1, Pages.Count);
                    int idx = 1;
                    var pageNumbers = Range.GetEnumerator(1, Pages.Count);
                    while (pageNumbers.MoveNext())
                    {
                        C1Page page = Pages[pageNumbers.Current - 1];
                        frame = BitmapFrameEncode.Create(encoder);
                        if (_monoChrome)
                        {
                            frame.Options.TiffCompressionMethod = TiffCompressionOption.Ccitt4;
                        }
                        else
                        {
                            frame.Options.TiffCompressionMethod = TiffCompressionOption.Zip;
                        }
                        frame.Initialize();
                        float pageWidth = (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, Resolution);
                        float pageHeight = (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, Resolution);
                        // Page size is converted to pixels at Resolution and rounded to the
                        // nearest integer, e.g. 1275.6 becomes 1276.
                        Size2L imgSize = new Size2L((int)(pageWidth + 0.5), (int)(pageHeight + 0.5));
                        Bitmap1 b2 = Bitmap1.Create(g.Context, imgSize, bp1);
                        g.Context.SetTarget(b2);
                        g.Context.BeginDraw();
                        // The context draws in desktop-dpi units, so this scales output up to
                        // Resolution; at 300 against 96 dpi the factor is 3.125. The transform is
                        // reset once the page is drawn.
                        Matrix3x2 m = Matrix3x2.Scale(Resolution / dpix, Resolution / dpiy);
                        g.Context.Transform = m;
                        page.Draw(g, Utils.ZeroPoint, null, null, DrawAttrs.Whiten);
                        g.Context.Transform = Matrix3x2.Identity;
                        // On a failed EndDraw the bitmap is released and export stops; the finally
                        // block still commits the encoder and disposes the uncommitted frame.
                        if (!g.Context.EndDraw(false))
                        {
                            b2.Dispose();
                            return;
                        }
                        _ie = ImageEncoder.Create(g.ImagingFactory, g.Device);
                        ImageParameters ip = new ImageParameters(
                            bp1.PixelFormat,
                            Resolution, Resolution,
                            0f, 0f,
                            imgSize.Width, imgSize.Height);
                        _ie.WriteFrame(
                            b2,
                            frame,
                            ip
                            );
                        frame.Commit();
                        // Clearing the references after disposal keeps the finally block from
                        // disposing them a second time.
                        frame.Dispose(); frame = null;
                        _ie.Dispose(); _ie = null;
                        b2.Dispose();
                        // Progress is idx/n, e.g. 0.3 after the third of ten pages; this call is
                        // also the point where a cancellation ends the loop.
                        context.LongOperationThrowIfCancelled((double)idx / n);
                        ++idx;
                    }
                }
                finally
                {
                    // The encoder is committed before anything is disposed, so the frames written
                    // so far are finalized into the stream.
                    if (encoder != null)
                    {
                        encoder.Commit();
                    }
                    if (_ie != null)
                    {
                        _ie.Dispose();
                    }
                    if (frame != null)
                    {
                        frame.Dispose();
                    }
                    if (encoder != null)
                    {
                        encoder.Dispose();
                    }
                    if (tiffStream != null)
                    {
                        tiffStream.Dispose();
                    }
                }
            }
        }
        #endregion


        #region Public

        /// <summary>
        /// Gets the export provider format.
        /// </summary>
        public override ExportProvider ExportProvider { get { return ExportProvider.TiffExportProvider; } }

        /// <summary>
        /// Gets or sets if monochrome effect is performed on export or not.
        /// </summary>
        public bool Monochrome { get { return _monoChrome; } set { _monoChrome = value; } }

        #endregion

        #region Internal

        internal override Guid GetFormatGuid()
        {
            return ContainerFormatGuids.Tiff;
        }

        internal override bool IsRandomAccessStreamRequired()
        {
            return false;
        }

        internal override void InternalExport(IExecutionContext context)
        {
            DXExport(context);
        }
        #endregion
    }
}
