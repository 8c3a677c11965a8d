/*
 * Converts System.Drawing images into PDF image XObjects. Write picks one of three encodings.
 * 1-bit bitmaps keep their packed bits under Flate. Images judged opaque go out as JPEG when an
 * encoder is present. Everything else is scaled to a pixel budget and written as Flate-compressed
 * RGB, with an optional soft-mask object for partial transparency and a color-key Mask for fully
 * transparent pixels. BitmapPixelReader supplies pixels from indexed bitmaps by parsing their
 * saved BMP bytes, and from a 32bpp premultiplied copy otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using DrawingImage = System.Drawing.Image;
using DrawingRectangle = System.Drawing.Rectangle;
using DrawingSize = System.Drawing.Size;
using DrawingColor = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;

namespace C1.Pdf
{
	internal class PdfImageCollection:List<PdfImage>
	{
		private C1PdfDocumentBase _doc;

		public PdfImageCollection(C1PdfDocumentBase doc)
		{
			_doc = doc;
		}

		/// <summary>
		/// Only images already written carry a nonzero object number, so each image's Write(doc)
		/// must run first for it to appear. An entry reads " /I3 42 0 R".
		/// </summary>
		public void Write()
		{
			foreach (PdfImage pdfImage in this)
			{
				if (pdfImage._objID != 0)
					_doc.Write(" /I{0} {1} 0 R", IndexOf(pdfImage), pdfImage._objID);
			}
		}

		/// <summary>
		/// Disposes each image before emptying the list. Because new hides rather than overrides,
		/// this runs only when called through a PdfImageCollection reference, not through
		/// List&lt;PdfImage&gt;.
		/// </summary>
		new public void Clear()
        {
            foreach (PdfImage pdfImage in this)
                pdfImage.Dispose();
			base.Clear();
		}
	}

	internal class PdfImage : IDisposable
	{
		/// <summary>
		/// Replaces every fully transparent pixel in the RGB output, and the Mask range built from
		/// it hides those pixels.
		/// </summary>
		internal static DrawingColor _chromaKey = DrawingColor.FromArgb(255, 254, 254, 254);

		internal int _objID;
		/// <summary>
		/// Set by CompressImageData to a color-key range when some pixel had alpha 0, and to null
		/// otherwise.
		/// </summary>
		internal string _chromaMask;
		internal DrawingImage _image;

		internal PdfImage(DrawingImage image)
		{
			_image = image;
		}

		internal PdfImage(byte[] data)
		{
			// The stream is left open because Image.FromStream needs it for the image's lifetime.
			MemoryStream st = new MemoryStream(data);
			_image = DrawingImage.FromStream(st);
		}

		public virtual void Dispose()
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}

		internal bool IsMask1 { get { return (this is PdfImageDIB) && ((PdfImageDIB)this).IsMask; } }
		internal int Width { get { return _image.Width; } }
		internal int Height { get { return _image.Height; } }

		internal virtual void Write(C1PdfDocumentBase doc)
		{
            bool monochrome = false;
			_objID = doc.BeginObj("Image");
			byte[] data = null;
			byte[] maskData;

			DrawingImage img = _image;
			Bitmap bmp = img as Bitmap;
			// monochrome comes back true when the pixel reader takes its 1bpp branch, giving
			// DeviceGray at 1 bit per component.
			if (bmp != null && bmp.PixelFormat == PixelFormat.Format1bppIndexed)
			{
				// black and white
                byte[] imgData = CompressImageData(bmp, doc.Compression, out monochrome, out maskData);
				doc.BeginDict();
				doc.AddDictEntry("Type", "/XObject");
				doc.AddDictEntry("Subtype", "/Image");
				if (doc.IsCompressed)
					doc.AddDictEntry("Filter", "/FlateDecode");
				doc.AddDictEntry("Length", doc.Security.GetStreamLength(imgData));
				doc.AddDictEntry("Width", img.Width);
				doc.AddDictEntry("Height", img.Height);
                doc.AddDictEntry("ColorSpace", monochrome ? "/DeviceGray" : "/DeviceRGB");
                doc.AddDictEntry("BitsPerComponent", monochrome ? 1 : 8);
				doc.AddDictEntry("Mask", _chromaMask);
				doc.EndDict();
				doc.WriteStream(_objID, imgData);
				doc.EndObj();
				return;
			}
			// Non-Bitmap images, for which ImageHasTransparency returns true, skip the JPEG
			// attempt, as do 32bpp CMYK bitmaps.
			if (!ImageHasTransparency(doc,bmp) && (bmp == null || bmp.PixelFormat != (PixelFormat)0x200F)) // 0x200F: Format32bppCmyk, which the net48 enum does not name
			{
				// no transparency, try JPEG:
				MemoryStream st = new MemoryStream();
				// A false return, meaning no encoder or a failed save, falls through to the Flate
				// path with _objID already begun.
				if (SaveImageToJpg(_image, st, doc.ImageQuality))
				{
					byte[] jpgData = st.ToArray();

					doc.BeginDict();
					doc.AddDictEntry("Type", "/XObject");
					doc.AddDictEntry("Subtype", "/Image");
					doc.AddDictEntry("Filter", "/DCTDecode");
					doc.AddDictEntry("Length", doc.Security.GetStreamLength(jpgData));
					doc.AddDictEntry("Width", img.Width);
					doc.AddDictEntry("Height", img.Height);
					doc.AddDictEntry("BitsPerComponent", 8);
					doc.AddDictEntry("ColorSpace", "/DeviceRGB");
					doc.EndDict();
					doc.WriteStream(_objID, jpgData);
					doc.EndObj();
					return;
				}
			}

			// or Deflate if JPEG encoder not present or image has transparency:
			bmp = TranslateScaleImage(img, doc.ImageQuality);

            // Scaling happens before compression, so the Width and Height written below come from
            // the scaled bitmap, not from img.
            data = CompressImageData(bmp, doc.Compression, out maskData);
			// create alpha map as a separate object:
			if (maskData != null)
			{
				// The mask is one alpha byte per pixel in row order, written as an 8-bit
				// DeviceGray image under the object begun above. The main image then gets a fresh
				// object.
				maskData = C1PdfDocumentBase.CompressData(maskData, doc.Compression);
				doc.BeginDict();
				doc.AddDictEntry("Type", "/XObject");
				doc.AddDictEntry("Subtype", "/Image");
				if (doc.IsCompressed)
					doc.AddDictEntry("Filter", "/FlateDecode");
				doc.AddDictEntry("Length", doc.Security.GetStreamLength(maskData));
				doc.AddDictEntry("Width", bmp.Width);
				doc.AddDictEntry("Height", bmp.Height);
				doc.AddDictEntry("BitsPerComponent", 8);
				doc.AddDictEntry("ColorSpace", "/DeviceGray");
				doc.EndDict();
				doc.WriteStream(_objID, maskData);
				doc.EndObj();
				// The SMask entry below refers to _objID - 1, so it names this mask only if
				// BeginObj numbers the two objects consecutively. No other object may begin in
				// between.
				_objID = doc.BeginObj("MainImage");
			}

			doc.BeginDict();
			doc.AddDictEntry("Type", "/XObject");
			doc.AddDictEntry("Subtype", "/Image");
			if (doc.IsCompressed)
				doc.AddDictEntry("Filter", "/FlateDecode");
			doc.AddDictEntry("Length", doc.Security.GetStreamLength(data));
			doc.AddDictEntry("Width", bmp.Width);
			doc.AddDictEntry("Height", bmp.Height);
			doc.AddDictEntry("ColorSpace", monochrome ? "/DeviceGray" : "/DeviceRGB");
			doc.AddDictEntry("BitsPerComponent", monochrome ? 1 : 8);
            if (maskData != null)
				doc.AddDictEntry("SMask", doc.FmtReference(_objID - 1));
            if (!String.IsNullOrEmpty(_chromaMask))
				doc.AddDictEntry("Mask", _chromaMask);
			doc.EndDict();
			doc.WriteStream(_objID, data);
			doc.EndObj();
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			if (_image != null)
				hash += _image.GetHashCode();
			return hash;
		}

		/// <summary>
		/// Two images match when their color-key strings are equal and BitmapEquals finds their
		/// pixels equal.
		/// </summary>
		public override bool Equals(object value)
		{
			if (value is PdfImage)
			{
				PdfImage img = (PdfImage)value;
				if (_chromaMask != img._chromaMask)
					return false;
				if (BitmapEquals(img, this))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Bitmaps compare directly. Any other image pair is first redrawn at Low quality, so both
		/// go through the same downscaling. Returns false when either image is null.
		/// </summary>
		private static bool BitmapEquals(PdfImage img1, PdfImage img2)
		{
			if (img1 == img2)
				return true;
			Bitmap bmp1 = img1._image as Bitmap;
			Bitmap bmp2 = img2._image as Bitmap;
			if (bmp1 != null && bmp2 != null)
			{
				return BitmapEquals(bmp1, bmp2);
			}
			if (img1._image != null && img2._image != null)
			{
				bmp1 = TranslateScaleImage(img1._image, ImageQuality.Low);
				bmp2 = TranslateScaleImage(img2._image, ImageQuality.Low);
				if (bmp1 != null && bmp2 != null)
				{
					return BitmapEquals(bmp1, bmp2);
				}
			}
			return false;
		}

		/// <summary>
		/// After requiring equal sizes, compares the raw locked bytes, row padding included.
		/// Buffers of different length, as from different pixel formats, count as different. The
		/// finally block unlocks both bitmaps even on an early return.
		/// </summary>
		private static bool BitmapEquals(Bitmap bmp1, Bitmap bmp2)
		{
            if (bmp1 == bmp2)
				return true;
			if (bmp1.Size != bmp2.Size)
				return false;
            BitmapData bmpd1 = null;
		    BitmapData bmpd2 = null;
			try
			{
                DrawingRectangle rc = new DrawingRectangle(0, 0, bmp1.Width, bmp1.Height);
				bmpd1 = bmp1.LockBits(rc, ImageLockMode.ReadOnly, bmp1.PixelFormat);
				bmpd2 = bmp2.LockBits(rc, ImageLockMode.ReadOnly, bmp2.PixelFormat);
				byte[] buff1 = new byte[Math.Abs(bmpd1.Stride) * bmp1.Height];
				byte[] buff2 = new byte[Math.Abs(bmpd2.Stride) * bmp2.Height];
				if (buff1.Length != buff2.Length)
					return false;
				Marshal.Copy(bmpd1.Scan0, buff1, 0, buff1.Length);
				Marshal.Copy(bmpd2.Scan0, buff2, 0, buff2.Length);
				for (int i = 0; i < buff1.Length; i++)
				{
					if (buff1[i] != buff2[i])
						return false;
				}
			}
			finally
			{
                if (bmpd1 != null)
					bmp1.UnlockBits(bmpd1);
                if (bmpd2 != null)
					bmp2.UnlockBits(bmpd2);
			}
			return true;
		}

		public virtual DrawingSize GetPixelSize()
		{
			return _image.Size;
		}

		/// <summary>
		/// Uses the first installed encoder whose MIME type is image/jpeg. Quality maps Low to 25,
		/// Medium to 50, Default to 75 and High to 100, and any other value keeps 75. Any exception
		/// from Save is swallowed and reported as false.
		/// </summary>
		protected static bool SaveImageToJpg(DrawingImage img, Stream stream, ImageQuality quality)
		{
			ImageCodecInfo info = null;
			foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
			{
				if (ici.MimeType == "image/jpeg")
				{
					info = ici;
					break;
				}
			}
			if (info != null)
			{
				long jpgQuality = 75;
				switch (quality)
				{
					case ImageQuality.Low:
						jpgQuality = 25;
						break;
					case ImageQuality.Medium:
						jpgQuality = 50;
						break;
					case ImageQuality.Default:
						jpgQuality = 75;
						break;
					case ImageQuality.High:
						jpgQuality = 100;
						break;
				}
				EncoderParameters ep = new EncoderParameters();
				ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, jpgQuality);
				try
				{
					img.Save(stream, info, ep);
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Shrinks the image when its pixel count exceeds the quality's budget by multiplying both
		/// sides by k = budget / area. Example: the Default budget of 4,000,000 and a 4000 x 2000
		/// image give k 0.5 and a 2000 x 1000 result. A Bitmap within budget is returned as is, not
		/// copied, while any other image is redrawn into a new Bitmap. A zero size keeps k at 1.
		/// </summary>
		protected static Bitmap TranslateScaleImage(DrawingImage image, ImageQuality quality)
		{
			// adjust image size (reduce size of the images)
			int maxSize = 4000000;
			switch (quality)
			{
				case ImageQuality.Low:
					maxSize = 500000 - 10000;
					break;
				case ImageQuality.Medium:
					maxSize = 1000000;
					break;
				case ImageQuality.Default:
					maxSize = 4000000;
					break;
				case ImageQuality.High:
					maxSize = 9000000;
					break;
			}
			double k = 1;
            DrawingSize size = image.Size;
			if (size.Width > 0 && size.Height > 0 && maxSize > 0)
			{
				k = (double)maxSize / (size.Width * size.Height);
				if (k < 1)
				{
					size.Width = (int)(size.Width * k);
					size.Height = (int)(size.Height * k);
				}
			}
			Bitmap bmp = image as Bitmap;
			if (bmp == null || k < 1)
				bmp = new Bitmap(image, size);
			return bmp;
		}

		/// <summary>
		/// A null bitmap counts as transparent even when SaveAllImagesAsJpeg is set, because that
		/// test comes second. Otherwise the alpha pixel format decides, except for TIFF. A palette
		/// with any entry below full alpha also counts as transparent.
		/// </summary>
		private static bool ImageHasTransparency(C1PdfDocumentBase doc, Bitmap bmp)
		{
			if (bmp == null)
				return true;

			if (doc.SaveAllImagesAsJpeg)
				return false;

			bool hasAlpha = DrawingImage.IsAlphaPixelFormat(bmp.PixelFormat);
			// bug found for the Win2003@x64 which says to us that all tiff images have hasAlpha = true:
			if (hasAlpha && Equals(bmp.RawFormat, ImageFormat.Tiff))
				hasAlpha = false;
			if (!hasAlpha && bmp != null && bmp.Palette != null)
			{
				DrawingColor[] entries = bmp.Palette.Entries;
				for (int i = 0; i < entries.Length; i++)
				{
					if (entries[i].A < Byte.MaxValue)
					{
						hasAlpha = true;
						break;
					}
				}
			}
			return hasAlpha;
		}

        protected byte[] CompressImageData(Bitmap bmp, CompressionLevel compress, out byte[] maskData)
        {
            bool monochrome;
			return CompressImageData(bmp, compress, out monochrome, out maskData);
		}

        protected byte[] CompressImageData(Bitmap bmp, CompressionLevel compress, out bool monochrome, out byte[] maskData)
		{
			int width = bmp.Width;
			int height = bmp.Height;
			// Capacity is sized for the RGB output at 3 bytes per pixel.
			using (MemoryStream stm = new MemoryStream(3 * height * width))
			using (BinaryWriter bw = new BinaryWriter(stm))
			{
				// Reset on each call so a key from an earlier call does not carry over.
				_chromaMask = null;
                monochrome = false;
				List<byte> listA = new List<byte>();
				maskData = null;
				int transparencyCount = 0;
				bool chromaRequired = false;

				BitmapPixelReader bpr = new BitmapPixelReader(bmp);
				// Packed rows are copied top to bottom using BytesPerRow, so the BMP stride
				// padding is dropped.
				if (bpr.IsMonochrome)
				{
					// Monochrome (black and white) image only:
                    byte[] buff = bpr.GetBuffer();
					int len = bpr.BytesPerRow;
					for (int y = 0; y < height; y++)
					{
                        bw.Write(buff, bpr.GetRowIndex(y), len);
					}
					monochrome = true;
				}
				else
				{
					// RGB image and, possibly, the alpha channel:
					for (int y = 0; y < height; y++)
					{
						for (int x = 0; x < width; x++)
						{
							DrawingColor color = bpr.GetPixel(x, y);

							// Every pixel's alpha is recorded, but the list becomes maskData only
							// if at least one pixel had alpha from 1 to 237. An image with only
							// alpha 0 and 255 gets the color key alone.
							listA.Add(color.A);
							if (color.A == 0)
							{
								color = _chromaKey;
								chromaRequired = true;
							}
							else
							{
								if (color.A < 238)
								{
									++transparencyCount;
								}
								// Rounds each channel to the nearest multiple of 5, so 127 becomes
								// 125, 128 becomes 130 and 254 becomes 255. No opaque pixel can
								// therefore match the 254 key.
								int r = (color.R + 2)/5 * 5;
								int g = (color.G + 2)/5 * 5;
								int b = (color.B + 2)/5 * 5;

								color = DrawingColor.FromArgb(color.A, r, g, b);
							}

							bw.Write(color.R);
							bw.Write(color.G);
							bw.Write(color.B);
						}
					}
					if (chromaRequired)
					{
						// A range whose minimum and maximum are equal masks exactly one color,
						// e.g. [254 254 254 254 254 254].
						_chromaMask = String.Format("[{0} {0} {1} {1} {2} {2}]", _chromaKey.R, _chromaKey.G, _chromaKey.B);
					}
				}
				bw.Flush();
				if (transparencyCount > 0)
				{
					maskData = listA.ToArray();
				}
				return C1PdfDocumentBase.CompressData(stm.ToArray(), compress);
			}
		}

		/// <summary>
		/// Helper class allows to handle bitmaps of different pixel color depth.
		/// Supported formats are: 1bpp indexed, 8bpp indexed, 32bpp.
		/// </summary>
		class BitmapPixelReader
		{
			Bitmap _bmp;
			byte[] _buff;
			int _offset, _bpr, _bytesPerRowOut;
			int _bpp;
			int _height;
			DrawingColor[] _colors;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="bmp">Bitmap used for reading.</param>
			public BitmapPixelReader(Bitmap bmp)
			{
				// Indexed formats are read from their saved BMP bytes. If that parsing throws, the
				// bitmap is read as 32bpp instead.
				PixelFormat pf = bmp.PixelFormat;
				if (pf == PixelFormat.Format1bppIndexed || pf == PixelFormat.Format8bppIndexed)
				{
					try
					{
						GetBitmapInfoIndexed(bmp);
					}
					catch
					{
						GetBitmapInfo32bpp(bmp);
					}
				}
				else
				{
					GetBitmapInfo32bpp(bmp);
				}
			}

			/// <summary>
			/// Uses raw bitmap structure to retrieve required information.
			/// </summary>
			/// <param name="bmp">Bitmap used for reading..</param>
			private void GetBitmapInfoIndexed(Bitmap bmp)
			{
				MemoryStream ms = new MemoryStream();

				// produce BMP file stream
				bmp.Save(ms, ImageFormat.Bmp);
				// read file
				ms.Position = 0;
				BinaryReader rdr = new BinaryReader(ms);

				// read header
				byte[] sigBM = rdr.ReadBytes(2);
				// Reads the 14-byte file header and the 40-byte info header in order, leaving the
				// reader at the palette.
				int totalSize = rdr.ReadInt32();
				rdr.ReadInt32();
				int offsetWhereBitmapDataCanBeFound = rdr.ReadInt32();
				rdr.ReadInt32();
				int w = rdr.ReadInt32();
				int h = rdr.ReadInt32();
				short cp = rdr.ReadInt16();
				short bpp = rdr.ReadInt16();
				int comp = rdr.ReadInt32();
				rdr.ReadInt32();
				rdr.ReadInt32();
				rdr.ReadInt32();
				rdr.ReadInt32();
				rdr.ReadInt32();

				// perform general checks
				if (sigBM[0] != (byte) 'B' || sigBM[1] != (byte) 'M')
					return;
				if (cp != 1 || comp != 0)
					return;
				if(totalSize != ms.Length)
					return;
				if(w != bmp.Width || h != bmp.Height)
					return;

				// calculate count of colors
				int nc = (offsetWhereBitmapDataCanBeFound - 52)/4;

				// RGBQUAD structure consists of 4 BYTEs which is (Blue, Green, Red and reserved)
				_colors = new DrawingColor[nc];
				DrawingColor[] palEntries = bmp.Palette.Entries;
				for (int i = 0; i < nc; i++)
				{
					byte b = rdr.ReadByte();
					byte g = rdr.ReadByte();
					byte r = rdr.ReadByte();
					rdr.ReadByte();
					// BMP palette bytes hold no alpha, so alpha comes from the matching GDI+
					// palette entry, or is 255 past its end.
					_colors[i] = DrawingColor.FromArgb(i < palEntries.Length ? palEntries[i].A : 255, r, g, b);
				}
				// memorize buffers and settings calculated
				_bmp = bmp;
				// The whole underlying array is kept, so pixel bytes are addressed from _offset.
				_buff = ms.GetBuffer();
				_offset = offsetWhereBitmapDataCanBeFound;

				_bpp = bpp;
                // BMP rows are padded to 4 bytes, so width 10 at 1 bpp gives (10 + 31) / 32 * 4 =
                // 4 bytes.
                _bpr = ((_bmp.Width * bpp + 31) / 32) * 4;
				_height = _bmp.Height;
				switch (bpp)
				{
					case 1:
						// Output rows keep only whole bytes of pixels, so width 10 needs 2.
						_bytesPerRowOut = _bmp.Width/8;
						if (_bmp.Width % 8 != 0)
							++_bytesPerRowOut;
						// Makes bit 0 in the packed buffer stand for the palette entry with the
						// lower ARGB value.
						CheckInvert();
						break;

					case 8:
						_bytesPerRowOut = _bmp.Width;
						break;

					case 32:
						_bytesPerRowOut = 4 * _bmp.Width;
						break;
				}
			}

			/// <summary>
			/// Fetch pixel data and memorize settings. Unknown image format is normally transformed
			/// to 32Bpp PARGB image.
			/// </summary>
			/// <param name="bmp">Bitmap to be read.</param>
			private void GetBitmapInfo32bpp(Bitmap bmp)
			{
				// Other formats are redrawn onto a transparent 32bpp premultiplied canvas, so
				// GetPixel reads one layout. RGB values read back stay premultiplied by alpha.
				if (bmp.PixelFormat != PixelFormat.Format32bppPArgb)
				{
					Bitmap newBmp = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppPArgb);

					using (Graphics g = Graphics.FromImage(newBmp))
					{
						g.FillRectangle(System.Drawing.Brushes.Transparent, 0, 0, bmp.Width, bmp.Height);
						g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
					}

					bmp = newBmp;
				}

				_bmp = bmp;

                BitmapData bmpd = null;
                try
				{
                    DrawingRectangle rc = new DrawingRectangle(0, 0, bmp.Width, bmp.Height);
                    bmpd = bmp.LockBits(rc, ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
					_buff = new byte[Math.Abs(bmpd.Stride) * bmp.Height];
					System.Runtime.InteropServices.Marshal.Copy(bmpd.Scan0, _buff, 0, _buff.Length);
				}
				finally
				{
                    if (bmp != null && bmpd != null)
                        bmp.UnlockBits(bmpd);
				}

				_bpp = 32;
				// _offset stays 0 here. The row stride comes from the locked data, which is 4 *
				// width for this format.
				_bytesPerRowOut = _bpr = _buff.Length/_bmp.Height;
				_height = _bmp.Height;
			}

			/// <summary>
			/// Fetch pixel color.
			/// </summary>
			/// <param name="x">Horizontal position.</param>
			/// <param name="y">Vertical position.</param>
			public DrawingColor GetPixel(int x, int y)
			{
				// Indexed rows are stored bottom-up, so y is flipped. A 1bpp pixel is bit 7 - x %
				// 8 of byte x / 8, so x 10 is mask 0x20 in byte 1. 32bpp bytes are in B, G, R, A
				// order. An unknown depth returns Transparent.
				int np;
				switch (_bpp)
				{
					case 1:
						{
							y = _height - y - 1;
							np = _offset + y*_bpr + (x >> 3);
							int msk = 0x80 >> (x % 8);
							if ((_buff[np] & msk) != 0)
								return _colors[1];
							else
								return _colors[0];
						}

					case 8:
						{
							y = _height - y - 1;
							np = _offset + y*_bpr + x;
							return _colors[(int) _buff[np]];
						}

					case 32:
						{
							np = _offset + y*_bpr + 4*x;
							return DrawingColor.FromArgb(_buff[np + 3], _buff[np + 2], _buff[np + 1], _buff[np]);
						}
				}
				return DrawingColor.Transparent;
			}

			/// <summary>
			/// Returns entire buffer - sometimes it is useful to process image in one chunk.
			/// </summary>
			/// <returns>Byte array buffer.</returns>
			public byte[] GetBuffer()
			{
				return _buff;
			}

			/// <summary>
			/// Output bitmap row width in bytes.
			/// (Source bitmap row part can be stripped off when format is 1Bpp).
			/// </summary>
			public int BytesPerRow { get { return _bytesPerRowOut; } }

			/// <summary>
			/// If image is in Black & White format - tells, there is no need to walk on pixel by pixel - just request an entire buffer.
			/// </summary>
			public bool IsMonochrome { get { return _bmp.PixelFormat == PixelFormat.Format1bppIndexed; } }

			/// <summary>
			/// Index in the buffer where the given pixel row starts.
			/// </summary>
			/// <param name="y">Row index, counted from the top.</param>
			public int GetRowIndex(int y)
			{
				// Indexed rows are flipped as in GetPixel, so row 0 is the top. Returns -1 for an
				// unknown depth.
				switch (_bpp)
				{
					case 1:
					case 8:
						y = _height - y - 1;
						return _offset + y*this._bpr;

					case 32:
						return y*this._bpr;
				}
				return -1;
			}

			private void CheckInvert()
			{
                // ToArgb is signed, but for opaque entries the order still holds. White is -1 and
                // black is a large negative, so a white entry 0 triggers inversion.
                if (_colors[0].ToArgb() > _colors[1].ToArgb())
				{
					byte[] buff = GetBuffer();
					for (int y = 0; y < _height; y++)
					{
						// line offset
						int ofs = GetRowIndex(y);
						// Only the BytesPerRow bytes of each row are flipped, which leaves the
						// stride padding as it is.
						for (int x = 0; x < BytesPerRow; x++)
						{
							// reverse bits
							buff[ofs + x] = (byte) ~buff[ofs + x];
						}
					}
				}
			}
        }
	}
}
