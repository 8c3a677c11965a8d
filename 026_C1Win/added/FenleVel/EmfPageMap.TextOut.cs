using System;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Util.Win;

namespace C1.Win.FenleVel
{
	// The page map's reader of text records, in no part, written from its caller (EmfPageMap.ScanRecord,
	// src/FenleVel/EmfPageMap.cs) and from what the map's elements hold (EmfPageMapElem: the record's index, the text's
	// rectangle in the metafile's units and the offsets of its characters from the rectangle's left, one more than the
	// characters). An EMR_EXTTEXTOUTW (after its EMR header, as the enumeration hands it over): the bounds (RECTL), the
	// graphics mode, two scales, then EMRTEXT: the reference point, the number of characters, the string's offset, the
	// options, the clipping rectangle and the offset of the character advances (both offsets from the record's start,
	// its header included). The text is placed at the reference point by the alignment the last EMR_SETTEXTALIGN set
	// and measured by the advances (or, where the record has none, by the selected font's height).
	internal partial class EmfPageMap
	{
		private const int c_EmrHeaderSize = 8;
		private const uint c_TA_RIGHT = 2;
		private const uint c_TA_CENTER = 6;
		private const uint c_TA_HORZMASK = 6;
		private const uint c_TA_BOTTOM = 8;
		private const uint c_TA_BASELINE = 24;
		private const uint c_TA_VERTMASK = 24;
		private const uint c_ETO_GLYPH_INDEX = 0x10;
		private const uint c_ETO_PDY = 0x2000;

		/// <summary>Adds the text of an EMR_EXTTEXTOUTW record to the map (records of glyph indices carry no text).</summary>
		/// <param name="data">Pointer to data.</param>
		/// <param name="dataSize">Size of data.</param>
		private void EmfExtTextOutW(IntPtr data, int dataSize)
		{
			const int emrTextOffset = 28; // rclBounds, iGraphicsMode, exScale, eyScale
			if (data == IntPtr.Zero || dataSize < emrTextOffset + 36)
				return;
			int refX = Marshal.ReadInt32(data, emrTextOffset);
			int refY = Marshal.ReadInt32(data, emrTextOffset + 4);
			int nChars = Marshal.ReadInt32(data, emrTextOffset + 8);
			int offString = Marshal.ReadInt32(data, emrTextOffset + 12) - c_EmrHeaderSize;
			uint options = (uint)Marshal.ReadInt32(data, emrTextOffset + 16);
			int offDx = Marshal.ReadInt32(data, emrTextOffset + 36) - c_EmrHeaderSize;
			if (nChars <= 0 || (options & c_ETO_GLYPH_INDEX) != 0 || offString < 0 || offString + nChars * 2 > dataSize)
				return;
			string text = Marshal.PtrToStringUni(IntPtr.Add(data, offString), nChars);

			float ascent, height;
			this.SelectedFontHeights(out ascent, out height);

			// the characters' offsets from the text's left:
			int[] charmap = new int[nChars + 1];
			int step = (options & c_ETO_PDY) != 0 ? 2 : 1;
			bool haveDx = offDx >= 0 && offDx + nChars * step * 4 <= dataSize;
			for (int i = 0; i < nChars; i++)
			{
				int dx = haveDx ? Marshal.ReadInt32(data, offDx + i * step * 4) : (int)Math.Round(height / 2);
				charmap[i + 1] = charmap[i] + Math.Abs(dx);
			}
			int width = charmap[nChars];

			int left;
			switch (this._textAlign & c_TA_HORZMASK)
			{
				case c_TA_RIGHT:
					left = refX - width;
					break;
				case c_TA_CENTER:
					left = refX - width / 2;
					break;
				default:
					left = refX;
					break;
			}
			float top;
			switch (this._textAlign & c_TA_VERTMASK)
			{
				case c_TA_BASELINE:
					top = refY - ascent;
					break;
				case c_TA_BOTTOM:
					top = refY - height;
					break;
				default:
					top = refY;
					break;
			}
			Rectangle rect = new Rectangle(left, (int)Math.Round(top), width, Math.Max(1, (int)Math.Round(height)));
			this._map.Add(new EmfPageMapElem(this._currentEmfRecordIdx, MapItemFlags.String, rect, text, charmap));
		}

		/// <summary>
		/// The ascent and the line height (metafile units) of the selected font: a negative LOGFONT height is the em
		/// height, a positive one the cell's; the family's own proportions where it is installed, otherwise four fifths
		/// of the cell above the baseline. With no font selected, the height of the default font at the metafile's
		/// resolution.
		/// </summary>
		private void SelectedFontHeights(out float ascent, out float height)
		{
			float emHeight, cellHeight;
			float ascentRatio = 0.8f, cellRatio = 1f;
			string face = null;
			FontStyle style = FontStyle.Regular;
			int lfHeight = 0;
			if (this._selectedFont is Win32.LOGFONT_UNMANAGED)
			{
				Win32.LOGFONT_UNMANAGED lf = (Win32.LOGFONT_UNMANAGED)this._selectedFont;
				lfHeight = lf.lfHeight;
				face = lf.FaceName;
				if (lf.lfWeight >= 700)
					style |= FontStyle.Bold;
				if (lf.lfItalic != 0)
					style |= FontStyle.Italic;
			}
			try
			{
				if (!string.IsNullOrEmpty(face))
					using (FontFamily family = new FontFamily(face))
					{
						if (family.IsStyleAvailable(style))
						{
							float em = family.GetEmHeight(style);
							cellRatio = (family.GetCellAscent(style) + family.GetCellDescent(style)) / em;
							ascentRatio = family.GetCellAscent(style) / (family.GetCellAscent(style) + family.GetCellDescent(style));
						}
					}
			}
			catch (ArgumentException)
			{
				// the face is not installed: the proportions above
			}
			if (lfHeight < 0)
			{
				emHeight = -lfHeight;
				cellHeight = emHeight * cellRatio;
			}
			else if (lfHeight > 0)
				cellHeight = lfHeight;
			else
			{
				float dpiY = this._metafileDpiY > 0 ? this._metafileDpiY : 96;
				cellHeight = SystemFonts.DefaultFont.SizeInPoints * dpiY / 72f * cellRatio;
			}
			height = cellHeight;
			ascent = cellHeight * ascentRatio;
		}
	}
}
