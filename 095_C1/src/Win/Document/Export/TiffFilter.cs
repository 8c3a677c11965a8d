/*
 * Writes the pages of the selected range as frames of one multipage TIFF in the main stream. When
 * DX is available it uses Direct2D and WIC; otherwise it falls back to GDI+. Both paths draw each
 * page with DrawAttrs.Whiten and pick CCITT4 compression when Monochrome is set. Without
 * Monochrome, the DX path uses Zip and the GDI+ path uses LZW. The GDI+ path also converts
 * monochrome pages to 1-bit itself. After each page, progress is reported through the execution
 * context, whose call can throw to cancel the export. The Monochrome flag is copied to and from
 * the options form around the export.
 */
using System;
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;
using C1.Win.Document.Util;
using C1.Win.Document.Util.Debug;
using System.Text;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using C1.Util.DX.Storage;
using Bitmap = System.Drawing.Bitmap;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// Exports a document to an image sequence - one image per page.
	/// </summary>
	public class TiffFilter : RasterImageFilter
	{

		#region Bool option
		/// <summary>
		/// Monochrome output is on unless it is changed through the property or the options form.
		/// </summary>
		private const bool c_DefMonoChrome = true;
		#endregion

		//---------------------------------------
		protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
		{
			// The form is expected to be a TiffOptionsForm. Base properties are copied first, and
			// the monochrome flag is added on top.
			base.CopyPropertiesToOptionsForm(f);
			((TiffOptionsForm)f).Monochrome = Monochrome;
		}

		//---------------------------------------
		protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesFromOptionsForm(f);
			TiffOptionsForm form = (TiffOptionsForm)f;
			// External properties:
			Monochrome = form.Monochrome;
		}

		//---------------------------------------
		private void DXExport(IExecutionContext context)
		{
			// Draws each page with Direct2D into an offscreen bitmap at Resolution and encodes it
			// as a TIFF frame through WIC. Encoder objects are held in locals outside the try, so
			// the finally block can commit the container. It also releases whatever is still open
			// after an error, a cancellation or an early return.
			using var wrapper = new C1DXGraphics();
			var _stream = GetMainStream();
			var encoderGuid = ContainerFormatGuids.Tiff;
			WicStream stream = null;
			BitmapEncoder bitmapEncoder = null;
			BitmapFrameEncode frame = null;
			ImageEncoder imageEncoder = null;
			try
			{
				stream = WicStream.Create(wrapper.ImagingFactory, _stream);
				bitmapEncoder = BitmapEncoder.Create(wrapper.ImagingFactory, encoderGuid);
				bitmapEncoder.Initialize(stream);
				float dpiX, dpiY;
				((C1.Util.DX.Direct2D.Factory)wrapper.Factory).GetDesktopDpi(out dpiX, out dpiY);
				// Every page bitmap uses premultiplied 32-bit BGRA at the desktop DPI and is
				// created as a target, so the context can draw into it.
				var p = new BitmapProperties1(
					new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied),
					dpiX, dpiY,
					BitmapOptions.Target);
				// export pages:
				int n = Range.GetPageCount(1, Pages.Count);
				int i = 1;
				var enumerator = Range.GetEnumerator(1, Pages.Count);
				while (enumerator.MoveNext())
				{
					C1Page page = Pages[enumerator.Current - 1];
					// A new frame is created for each page. Its compression is set before
					// frame.Initialize: CCITT4 for monochrome, Zip otherwise.
					frame = BitmapFrameEncode.Create(bitmapEncoder);
					if (_monoChrome)
						frame.Options.TiffCompressionMethod = TiffCompressionOption.Ccitt4;
					else
						frame.Options.TiffCompressionMethod = TiffCompressionOption.Zip;
					frame.Initialize();

					// The pixel size comes from the full page size at Resolution, rounded to
					// nearest.
					float w = (float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, Resolution);
					float h = (float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, Resolution);
					var size = new C1.Util.DX.Size2L((int)(w + 0.5), (int)(h + 0.5));
					var bitmap = C1.Util.DX.Direct2D.Bitmap1.Create(wrapper.Context, size, p);
					wrapper.Context.SetTarget(bitmap);
					wrapper.Context.BeginDraw();
					// The context works at the desktop DPI, so drawing is scaled by Resolution
					// over that DPI. For example, with Resolution 192 and a desktop DPI of 96, the
					// page is drawn twice as large and fills the bitmap sized above.
					var matrix = C1.Util.DX.Matrix3x2.Scale(Resolution / dpiX, Resolution / dpiY);
					wrapper.Context.Transform = matrix;

					var attrs = DrawAttrs.Whiten;
					page.Draw(wrapper, Utils.ZeroPoint, null, null, attrs);

					// The transform is reset before EndDraw, so the next page starts from
					// identity.
					wrapper.Context.Transform = C1.Util.DX.Matrix3x2.Identity;
					// If drawing fails, the export stops here. The frame is still released and the
					// container committed in the finally block.
					if (!wrapper.Context.EndDraw(false))
					{
						bitmap.Dispose();
						return;
					}

					imageEncoder = ImageEncoder.Create(wrapper.ImagingFactory, wrapper.Device);

					var parameters = new ImageParameters(
						p.PixelFormat,
						Resolution, Resolution,
						0.0f, 0.0f,
						size.Width, size.Height);

					imageEncoder.WriteFrame(
						bitmap,
						frame,
						parameters
					);
					// After each page the frame and image encoder are disposed and their locals
					// cleared. As a result, the finally block only releases objects left open by
					// an interrupted page.
					frame.Commit();
					frame.Dispose();
					frame = null;
					imageEncoder.Dispose();
					imageEncoder = null;
					// The page bitmap is released, and progress is then reported as the fraction
					// done. For example, page 3 of 10 gives 0.3.
					bitmap.Dispose();
					// progress
					context.LongOperationThrowIfCancelled((double)i / n);
					i++;
				}
			}
			finally
			{
				// Committing the encoder writes out the frames committed so far, even when the
				// loop ended early. This runs before any WIC object is disposed.
				if (bitmapEncoder != null)
					bitmapEncoder.Commit();
				if (imageEncoder != null)
					imageEncoder.Dispose();
				if (frame != null)
					frame.Dispose();
				if (bitmapEncoder != null)
					bitmapEncoder.Dispose();
				if (stream != null)
					stream.Dispose();
			}
		}

		/// <summary>
		/// Returns a new 1-bit indexed bitmap with the original's resolution, and the caller keeps
		/// ownership of the original. Any other pixel format is first drawn into a temporary 32-bit
		/// ARGB copy, so the loop can always read 4 bytes per pixel.
		/// </summary>
		private static Bitmap ConvertToMonochrome(Bitmap original)
		{
			Bitmap bmpTemp = original;
			Bitmap bmpResult;
			if (original.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb)
			{
				bmpTemp = new Bitmap(original.Width, original.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				bmpTemp.SetResolution(original.HorizontalResolution, original.VerticalResolution);
				using (Graphics g = Graphics.FromImage(bmpTemp))
				{
					g.DrawImageUnscaled(original, 0, 0);
				}
			}
			// Pixels are copied into a managed array and the lock is released at once. srcStride
			// is saved because data is reused for the destination lock.
			BitmapData data = bmpTemp.LockBits(new System.Drawing.Rectangle(0, 0, bmpTemp.Width, bmpTemp.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			int size = data.Stride * data.Height;
			byte[] src = new byte[size];
			// Copy bitmap to byte[]
			Marshal.Copy(data.Scan0, src, 0, size);
			bmpTemp.UnlockBits(data);
			int srcStride = data.Stride;

			bmpResult = new Bitmap(bmpTemp.Width, bmpTemp.Height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
			bmpResult.SetResolution(original.HorizontalResolution, original.VerticalResolution);

			data = bmpResult.LockBits(new System.Drawing.Rectangle(0, 0, bmpResult.Width, bmpResult.Height), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
			size = data.Stride * data.Height;
			byte[] dst = new byte[size];
			int offsetSrc = 0, offsetDst = 0;
			byte accum = 0;
			int mask = 128;
			int h = bmpTemp.Height;
			int w = bmpTemp.Width;

			// A pixel becomes white when the sum of bytes 0 to 2 of its BGRA layout (B, G, R) is
			// above 500; for example opaque mid-grey 128 gives 128+128+128 = 384, which is black.
			int treshold = 500;

			// Each row starts at its own stride offset, since rows may be padded. Pixels are
			// packed eight per byte, with the leftmost pixel in the high bit. Alpha plays no part
			// in the test.
			for (int i = 0; i < h; i++)
			{
				offsetSrc = i * srcStride;
				offsetDst = i * data.Stride;
				accum = 0;
				mask = 128;
				for (int x = 0; x < w; x++, offsetSrc += 4)
				{
					if (src[offsetSrc] + src[offsetSrc + 1] + src[offsetSrc + 2] > treshold)
						accum += (byte)mask;
					if (mask == 1)
					{
						dst[offsetDst] = accum;
						offsetDst++;
						accum = 0;
						mask = 128;
					}
					else mask >>= 1;
				}
				// A row whose width is not a multiple of 8 leaves a partial byte. With width 10,
				// one full byte is stored after 8 pixels, and the last two bits, with mask now 32,
				// are stored here.
				if (mask != 128)
					dst[offsetDst] = accum;
			}

			// Copy byte[] to bitmap
			Marshal.Copy(dst, 0, data.Scan0, size);
			bmpResult.UnlockBits(data);
			// The temporary copy is disposed only when it was created above.
			if (bmpTemp != original)
				bmpTemp.Dispose();
			return bmpResult;
		}

		//---------------------------------------
		private void GdiExport(IExecutionContext context)
		{
			// Find TIFF incoder:
			ImageCodecInfo codecInfo = null;
			// Uses the first installed GDI+ encoder whose format is TIFF. Without one, the export
			// throws before anything is written to the stream.
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
				if (codec.FormatID.Equals(ImageFormat.Tiff.Guid))
				{
					codecInfo = codec;
					break;
				}
			if (codecInfo == null)
				throw new Exception("Can't find TIFF codec filter.");
			float dpiX, dpiY;
			// This path renders at the DPI of the graphics from GraphicsHolder, not at Resolution.
			using (GraphicsHolder gh = GraphicsHolder.FromBitmap())
			{
				dpiX = gh.DpiX;
				dpiY = gh.DpiY;
			}
			// export pages:
			int n = Range.GetPageCount(1, Pages.Count);
			int i = 1;
			var enumerator = Range.GetEnumerator(1, Pages.Count);


			var attrs = DrawAttrs.Whiten;
			var imageFormat = GetImageFormat();

			long tiffCompress = _monoChrome ? (long)EncoderValue.CompressionCCITT4 : (long)EncoderValue.CompressionLZW;

			Bitmap bmpMst = null;
			Stream _stream = GetMainStream();
			while (enumerator.MoveNext())
			{
				C1Page page = Pages[enumerator.Current - 1];
				int width = (int)(Unit.Convert(page.FullWidth, this.Document.MeasurementUnits, (double)dpiX) + 0.5);
				int height = (int)(Unit.Convert(page.FullHeight, this.Document.MeasurementUnits, (double)dpiY) + 0.5);
				// Monochrome pages are drawn in 32-bit ARGB, the format ConvertToMonochrome reads
				// without an extra copy. Colour pages use 16-bit RGB555.
				var bmp = new Bitmap(width, height,
					_monoChrome ? System.Drawing.Imaging.PixelFormat.Format32bppArgb : System.Drawing.Imaging.PixelFormat.Format16bppRgb555);
				// set resolution:
				bmp.SetResolution(dpiX, dpiY);
				// make bitmap:
				using (Graphics g = Graphics.FromImage(bmp))
				{
					using (var graphics = new C1GdiGraphics(g))

						page.Draw(graphics, Utils.ZeroPoint, null, null, attrs);
				}
				// The converted 1-bit bitmap replaces the drawn one, which is disposed.
				if (_monoChrome)
				{
					Bitmap bm = ConvertToMonochrome(bmp);
					bmp.Dispose();
					bmp = bm;
				}
				// The first page becomes the master bitmap and is saved with the MultiFrame flag,
				// which starts the multipage file. The master stays alive until the final flush.
				if (bmpMst == null)
				{
					bmpMst = bmp;
					using (EncoderParameters ep1 = new EncoderParameters(2))
					{
						ep1.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
						ep1.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, tiffCompress);
						bmpMst.Save(_stream, codecInfo, ep1);
					}
				}
				else
				{
					// Later pages are appended to the master as new pages with the same
					// compression and are then disposed.
					using (EncoderParameters ep1 = new EncoderParameters(2))
					{
						ep1.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
						ep1.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, tiffCompress);
						bmpMst.SaveAdd(bmp, ep1);
					}
					bmp.Dispose();
				}
				// progress
				context.LongOperationThrowIfCancelled((double)i / n);
				i++;
			}
			// The Flush flag closes the multipage file after the last page has been appended.
			using (EncoderParameters ep3 = new EncoderParameters(1))
			{
				ep3.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.Flush);
				bmpMst.SaveAdd(ep3);
			}
		}

		internal override ImageFormat GetImageFormat() =>ImageFormat.Tiff;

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
			// DX rendering is used whenever it is available, and GDI+ is the fallback.
			if (!Utils.IsDXAvailable())
			{
				GdiExport(context);
				return;
			}
			DXExport(context);
		}


		//---------------------------------------
		public override ExportProvider ExportProvider
		{
			get { return Win.Document.Export.ExportProvider.TiffExportProvider; }
		}
		//---------------------------------------
		#region Bool options

		private bool _monoChrome = c_DefMonoChrome;

		/// <summary>
		/// Gets or sets whether to create monochrome images.
		/// Monochrome images are stored with CCITT4 compression.
		/// </summary>
		public bool Monochrome
		{
			get { return _monoChrome; }
			set { _monoChrome = value; }
		}
		#endregion
	}
}
