using System;
using C1.Framework;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Defines indexed access collection to
	/// <see cref="InputStyle"/> glyphs.
	/// </summary>
	public class StyleGlyphSet
	{
		private static string[] _glyphNames;
		private static int _count;
		static StyleGlyphSet()
		{
			_glyphNames = Enum.GetNames(typeof(StyleGlyph));
			_count = _glyphNames.Length;
		}
		private static bool TryParseGlyphName(string glyphName, out int styleGlyphIndex)
		{
			if (!string.IsNullOrEmpty(glyphName))
			{
				for (int i = 1; i < _count; i++)
				{
					if (glyphName.Equals(_glyphNames[i], StringComparison.OrdinalIgnoreCase))
					{
						styleGlyphIndex = i;
						return true;
					}
				}
			}
			styleGlyphIndex = 0;
			return false;
		}

		private InputStyle _inputStyle;
		private Image[] _glyphs;
		private BitArray _owns;
		private int[][] _scans;
		private BitArray _flips;
		private Size[] _sizes;
		/// <summary>
		/// The key packs the glyph index into the high byte and the RGB color into the low 24 bits.
		/// RTL entries are stored negated.
		/// </summary>
		private Dictionary<int, Image> _coloredCache = new Dictionary<int, Image>();

		internal StyleGlyphSet(InputStyle inputStyle)
		{
			_inputStyle = inputStyle;
			_glyphs = new Image[_count];
			_owns = new BitArray(_count, false);
			_scans = new int[_count][];
			_flips = new BitArray(_count, false);
			_sizes = new Size[_count];
		}

		/// <summary>
		/// Access <see cref="Image"/> by indexer.
		/// </summary>
		/// <param name="styleGlyph">A well-known value <see cref="Image"/> to be retrieved.</param>
		/// <returns>A <see cref="Image"/> instance of the corresponding glyph.</returns>
		public Image this[StyleGlyph styleGlyph]
		{
			get
			{
				return _glyphs[(int)styleGlyph];
			}
		}

		/// <summary>
		/// Updates for the glyph.
		/// </summary>
		/// <param name="styleGlyph">A well-known value <see cref="Image"/> to be updated.</param>
		/// <param name="img">The <see cref="Image"/> instance of the corresponding glyph.</param>
		/// <param name="owns">true if the glyph set owns the new image and disposes it when it is replaced.</param>
		public void Update(StyleGlyph styleGlyph, Image img, bool owns)
		{
			int index = (int)styleGlyph;
			if (index > 0)
			{
				Image last = _glyphs[index];
				bool lastOwns = _owns[index];
				// Ownership is recorded even when the image is unchanged, so callers can switch
				// who disposes the same image.
				_owns[index] = owns && img != null;
				if (last != img)
				{
					_glyphs[index] = img;
					// The whole colored cache is cleared, not just this glyph's entries, because
					// the keys do not list their images by index.
					if (_coloredCache.Count > 0)
					{
						ClearColoredCache();
					}
					_scans[index] = null;
					if (lastOwns)
					{
						last.Dispose();
					}
					_inputStyle.NotifyStyleChanged();
				}
			}
		}

		/// <summary>
		/// Return the colored glyph for the given style glyph.
		/// </summary>
		/// <param name="styleGlyph">A well-known value of the glyph.</param>
		/// <param name="foreColor">The color to paint the glyph with.</param>
		/// <param name="flipRtl">true to flip the glyph horizontally.</param>
		/// <returns>The colored glyph image, or null if there is no glyph.</returns>
		public Image GetColored(StyleGlyph styleGlyph, Color foreColor, bool flipRtl)
		{
			int index = (int)styleGlyph;
			// Alpha is dropped from the color. Glyph transparency comes from the source image
			// only.
			int color = foreColor.ToArgb() & 0x00FFFFFF;
			// For example, index 3 with red FF0000 gives 0x03FF0000. Because the index is shifted
			// left by 24, indexes up to 127 keep the key positive before RTL negation.
			int packed = (index << 24) | color;
			if (flipRtl)
			{
				packed = -packed;
			}
			Image image;
			if (!_coloredCache.TryGetValue(packed, out image))
			{
				image = _glyphs[index];
				if (image != null)
				{
					int[] scan = _scans[index];

					// reuse if the style is not being switched to/from RTL
					if (scan == null || _flips[index] != flipRtl)
					{
						int w = image.Width;
						int h = image.Height;
						_sizes[index] = new Size(w, h);
						scan = PrepareScan(image, w, h, flipRtl);
						_scans[index] = scan;
						_flips[index] = flipRtl;
					}
					image = GenerateColoredGlyph(scan, color, _sizes[index]);

					_coloredCache.Add(packed, image);
				}
			}
			return image;
		}

		public Size GetSize(StyleGlyph styleGlyph)
		{
			int index = (int)styleGlyph;
			// Once a scan exists, the size it was built with is returned, even if the image was
			// replaced later.
			if (_scans[index] != null)
			{
				return _sizes[index];
			}
			Image image = _glyphs[index];
			if (image != null)
			{
				return image.Size;
			}
			return Size.Empty;
		}

		internal void Clear()
		{
			if (_coloredCache.Count > 0)
			{
				ClearColoredCache();
			}
			for (int i = 1; i < _count; i++)
			{
				_scans[i] = null;
				Image img = _glyphs[i];
				_glyphs[i] = null;
				// Only owned images are disposed. An image supplied by the caller is left for the
				// caller to dispose.
				if (_owns[i])
				{
					img.Dispose();
				}
			}
			_owns.SetAll(false);
		}

		private void ClearColoredCache()
		{
			foreach (KeyValuePair<int, Image> pair in _coloredCache)
			{
				if (pair.Value != null)
				{
					pair.Value.Dispose();
				}
			}
			_coloredCache.Clear();
		}

		#region generating colored glyph image

		static int[] PrepareScan(Image srcImage, int w, int h, bool flip)
		{
			int count = w * h;
			int[] rgb = new int[count];

			using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
			{
				// x. draw ARGB into the bitmap
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.DrawImage(srcImage, 0, 0, w, h);
				}

				// x. flip RTL or not
				if (flip)
				{
					bmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
				}

				// x. extract 
				BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				Marshal.Copy(bd.Scan0, rgb, 0, count);
				bmp.UnlockBits(bd);
			}
			for (int i = 0; i < count; i++)
			{
				// The inverted pixel is shifted so that the inverted blue channel lands in the
				// alpha byte. Dark pixels in the source become opaque, and light pixels become
				// transparent.
				rgb[i] = ~rgb[i] << 8;
			}
			return rgb;
		}

		static Image GenerateColoredGlyph(int[] scan, int color, Size sz)
		{
			int count = sz.Width * sz.Height;

			// x. paint the metrics
			for (int i = 0; i < count; i++)
			{
				// The scan is overwritten in place. The alpha byte is kept, so the cached scan
				// stays reusable for any later color.
				scan[i] = (scan[i] & unchecked((int)0xFF000000)) | color;
			}

			// x. construct the result image
			Bitmap bmp = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(scan, 0, bd.Scan0, count);
			bmp.UnlockBits(bd);

			// x. done
			return bmp;
		}

		#endregion
	}
}
