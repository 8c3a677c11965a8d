/*
 * Holds one image per StyleGlyph value for a ribbon style and makes recolored copies of them.
 * Update and RescaleGlyphForDpi install images and notify the style. GetColored turns a glyph once
 * into a per-pixel opacity scan, stamps the requested RGB onto it and caches the bitmap by glyph,
 * color and flip. Any glyph change clears every colored copy, and Clear releases all images. The
 * set disposes the images it owns, its own clones and its colored copies, so callers get shared
 * images.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Drawing.Design;

using C1.Framework;
using C1.Win;


namespace C1.Win.Ribbon
{
	/// <summary>
	///Collection of some common icons used in toolbars and other UI.
	///Please keep in mind that returned Image may be shared. If you need to make alterations
	///create a clone of the image first.
	/// </summary>
	public class StyleGlyphSet
	{
		static string[] _glyphNames;
		static int _count;

		static StyleGlyphSet()
		{
			// Every per-glyph array below is sized from this name count and indexed by the glyph's
			// integer value.
			_glyphNames = Enum.GetNames(typeof(StyleGlyph));
			_count = _glyphNames.Length;
		}

		private static bool TryParseGlyphName(string glyphName, out int styleGlyphIndex)
		{
			if (!string.IsNullOrEmpty(glyphName))
			{
				// On a match the result is the position in the name array, compared ignoring case;
				// on failure it is 0.
				for (int i = 1; i < _count; i++) // skip null.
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

		#region fields

		RibbonStyle _ribbonStyle;
		Image[] _glyphs;
		/// <summary>
		/// Set bits mark glyphs this set disposes when they are replaced or cleared.
		/// </summary>
		BitArray _owns;
		int[][] _scans; // cached scans used to build colored images.
		BitArray _flips; // last scan for RTL
		Dictionary<int, Image> _coloredCache = new Dictionary<int, Image>();
		Size[] _sizes; // sizes of cached scans

		/// <summary>
		/// Private clones of the images given to Update, kept so DPI rescaling always starts from
		/// the unscaled source.
		/// </summary>
		Image[] _originCache; // cached for scaling after dpi changes
		#endregion fields

		internal StyleGlyphSet(RibbonStyle ribbonStyle)
		{
			_ribbonStyle = ribbonStyle;
			_glyphs = new Image[StyleGlyphSet._count];
			_originCache = new Image[StyleGlyphSet._count];
			_owns = new BitArray(StyleGlyphSet._count, false);
			_scans = new int[StyleGlyphSet._count][];
			_flips = new BitArray(StyleGlyphSet._count, false);
			_sizes = new Size[StyleGlyphSet._count];
		}

		#region public
		/// <summary>
		/// Returns an Image for a given StyleGlyphSet.
		/// </summary>
		/// <param name="styleGlyph">The specific toolbar glyph.</param>
		/// <returns>Image on success. Null on errors.</returns>
		public Image this[StyleGlyph styleGlyph]
		{
			get
			{
				return _glyphs[(int)styleGlyph];
			}
		}

		public void Update(StyleGlyph styleGlyph, Image img, bool owns)
		{
			int x = (int)styleGlyph;
			// Index 0 and negative values are ignored.
			if (x <= 0)
				return;
			Image orig = _glyphs[x];
			bool ownsOld = _owns[x];
			// A null image is never marked as owned.
			_owns[x] = owns && img != null;
			if (orig != img)
			{
				_glyphs[x] = img;
				_originCache[x]?.Dispose();
				_originCache[x] = img != null ? (Image)img.Clone() : null;

				// Colored keys mix all glyphs, so the whole colored cache is dropped, not just
				// this glyph's entries.
				if (_coloredCache.Count > 0)
				{
					ClearColoredCache();
				}
				_scans[x] = null;
				if (ownsOld)
					orig.Dispose();
				_ribbonStyle.NotifyStyleChanged();
			}
		}

		internal void RescaleGlyphForDpi(StyleGlyph styleGlyph, Image glyph, int deviceDpiNew, ISupportDpi control)
		{
			int x = (int)styleGlyph;
			if (x <= 0)
				return;

			Image cachedOrigin = (Image)_originCache[x].Clone();
			// Only scales up: the clone is used as is unless the new DPI is above the clone's
			// horizontal resolution.
			if (deviceDpiNew > cachedOrigin.HorizontalResolution)
			{
				Bitmap tmp = (Bitmap)cachedOrigin;
				control.ScaleBitmapLogicalToDevice(ref tmp);
				cachedOrigin = tmp;
			}

			Image orig = _glyphs[x];
			bool ownsOld = _owns[x];
			// Ownership carries over from the previous image for this slot.
			_owns[x] = _owns[x] && cachedOrigin != null;
			if (orig != cachedOrigin)
			{
				_glyphs[x] = cachedOrigin;

				if (_coloredCache.Count > 0)
				{
					ClearColoredCache();
				}
				_scans[x] = null;
				if (ownsOld)
					orig.Dispose();
				_ribbonStyle.NotifyStyleChanged();
			}
		}

		public C1PathIcon CreateIcon(StyleGlyph styleGlyph)
		{
			switch (styleGlyph)
			{
				case StyleGlyph.CloseButton:
					return new C1PathIcon() { Data = C1IconTemplate.CloseButton, Size = new Size(10, 10), AllowSmoothing = false };
				case StyleGlyph.RestoreButton:
					return new C1PathIcon() { Data = C1IconTemplate.RestoreButton, Size = new Size(10, 10), AllowSmoothing = false };
				case StyleGlyph.MinimizeButton:
					return new C1PathIcon() { Data = C1IconTemplate.MinimizeButton, Size = new Size(10, 10), AllowSmoothing = false };
				case StyleGlyph.MaximizeButton:
					return new C1PathIcon() { Data = C1IconTemplate.MaximizeButton, Size = new Size(10, 10), AllowSmoothing = false };
				case StyleGlyph.HelpButton:
					// Drawn in a 26 by 26 view box and scaled to 10 by 10, with smoothing on,
					// unlike the other buttons.
					return new C1PathIcon() { Data = C1IconTemplate.HelpButton, ViewBox = new Rectangle(0, 0, 26, 26), Size = new Size(10, 10), AllowSmoothing = true };
			}
			return new C1PathIcon();
		}

		/// <summary>
		/// Used to draw glyphs with Color.
		/// </summary>
		/// <param name="styleGlyph">Type of glyph</param>
		/// <param name="foreColor">Color for glyph set.</param>
		/// <param name="flipRtl">whether to flip ltr to match RightToLeft</param>
		/// <returns>An image with foreColor blended, or null if the glyph has no image.</returns>
		public Image GetColored(StyleGlyph styleGlyph, Color foreColor, bool flipRtl)
		{
			int x = (int)styleGlyph;
			int foreKeyed = foreColor.ToArgb() & 0x00FFFFFF;
			// The glyph index fills the top 8 bits and the RGB the low 24, so alpha is ignored;
			// glyph 3 in red 0xFF0000 gives key 0x03FF0000.
			int key = x << 24 | foreKeyed;
			if (flipRtl)
				key = -key;

			// get colored
			Image result;
			// see if cached
			if (!_coloredCache.TryGetValue(key, out result))
			{
				result = _glyphs[x];
				if (result != null)
				{
					int[] scan = _scans[x];
					// Each glyph caches one scan for one flip state, so asking for the other
					// direction rebuilds it.
					if (scan == null || _flips[x] != flipRtl)
					{
						int w = result.Width;
						int h = result.Height;
						_sizes[x] = new Size(w, h);
						scan = PrepareScan(result, w, h, flipRtl);
						_scans[x] = scan;
						_flips[x] = flipRtl;
					}
					result = GenerateColoredGlyph(scan, foreKeyed, _sizes[x]);
					_coloredCache.Add(key, result);
				}
			}

			return result;
		}

		public Size GetSize(StyleGlyph styleGlyph)
		{
			int x = (int)styleGlyph;
			// Sizes recorded when the scan was built take precedence over the image's current
			// size.
			if (_scans[x] != null)
				return _sizes[x];
			Image i = _glyphs[x];
			if (i != null)
				return new Size(i.Width, i.Height);
			return Size.Empty;
		}

		internal void Clear()
		{
			if (_coloredCache.Count > 0)
			{
				ClearColoredCache();
			}
			// Starts at 1, matching the slots Update can fill. The style is not notified here.
			for (int i = 1; i < _count; i++)
			{
				_scans[i] = null;
				var img = _glyphs[i];
				_glyphs[i] = null;
				if (_owns[i])
					img.Dispose();
				_originCache[i]?.Dispose();
				_originCache[i] = null;
			}
			_owns.SetAll(false);
		}

		private void ClearColoredCache()
		{
			foreach (KeyValuePair<int, Image> kvp in _coloredCache)
			{
				if (kvp.Value != null)
					kvp.Value.Dispose();
			}
			_coloredCache.Clear();
		}
		#endregion public

		#region private

		private static int[] PrepareScan(Image srcImage, int w, int h, bool flip)
		{
			int size = w * h;
			int[] result = new int[size];
			// Redrawing into a 32bpp ARGB bitmap of the given size gives one int per pixel,
			// whatever the source format.
			Bitmap scanBitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (Graphics graphics = Graphics.FromImage(scanBitmap))
			{
				graphics.DrawImage(srcImage, 0, 0, w, h);
			}
			if (flip)
				scanBitmap.RotateFlip(RotateFlipType.RotateNoneFlipX);
			var bitmapData = scanBitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(bitmapData.Scan0, result, 0, size);
			scanBitmap.UnlockBits(bitmapData);
			scanBitmap.Dispose();

			for (int i = 0; i < size; i++) // flip Alpha to back.
				result[i] = ~result[i] << 8;
			return result;
		}

		private static Image GenerateColoredGlyph(int[] scan, int foreKeyed, Size sz)
		{
            int total = sz.Width * sz.Height;
            // Overwrites the cached scan in place; the top byte is kept, so later colors can reuse
            // it. A scan entry of 0xFF000000 with red 0xFF0000 becomes opaque red 0xFFFF0000.
            for (int i = 0; i < total; i++)
            {
                scan[i] = scan[i] & unchecked((int)0xFF000000) | foreKeyed;
            }
			Bitmap b = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);

			var bitmapData = b.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(scan, 0, bitmapData.Scan0, total);
			b.UnlockBits(bitmapData);

			return b;
		}
		#endregion private
	}
}
