/*
 * Builds a PDF font entry for a font whose file path is passed in. The constructor selects a
 * temporary GDI font into a bitmap's device context and reads outline metrics and character widths
 * at a size where widths come out per 1000 em units. When the metrics' embedding field passes both
 * checks, it loads a subset source from the file. It then deselects and frees every handle. The
 * base font name adds an "-EUDC" marker and a style suffix to the encoded family name.
 */
using System;
using System.Text;
using System.Drawing;
using C1.Util;
using C1.Util.Win;

namespace C1.Pdf
{
	internal class PdfFontEUDC : PdfFont
	{
		internal PdfFontEUDC(Font font, string flnm)
			: base(String.Empty, false, null)
		{
			Font = font;
			FaceName = GetBaseFontName();
			_tm.otmSize = 212;

			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// This point size makes the em 1000 device pixels: at DpiX 96 it is 72000 / 96 =
				// 750 pt, which renders 1000 px high.
				float dpi = 72000 / g.DpiX;
				Font realFont = new Font(font.Name, dpi, font.Style, GraphicsUnit.Point, font.GdiCharSet, font.GdiVerticalFont);
				// If GDI+ substituted another family, the code falls back to a clone of the
				// requested font at its own size.
				if (font.Name != realFont.Name)
				{
					realFont = font.Clone() as Font;
				}

				IntPtr hdc = g.GetHdc();
				IntPtr hFont = PdfFont.CreateFontHandle(realFont);
				IntPtr hOld = Win32.SelectObject(hdc, (IntPtr)hFont);

				// widths:
				if (Win32.GetOutlineTextMetrics(hdc, 212, ref _tm) != 0)
				{
					Win32.TEXTMETRIC tm = _tm.otmTextMetrics;
					// Widths stop at character 255. For example, first 32 and last 0xFFFF become
					// 32..255, a 224-entry array.
					tm.tmLastChar = Convert.ToChar(Math.Min(255, Convert.ToInt32(tm.tmLastChar)));
					int[] widths = new int[tm.tmLastChar - tm.tmFirstChar + 1];

					if (Environment.OSVersion.Platform >= PlatformID.Win32NT)
					{
						Win32.GetCharWidth32(hdc, tm.tmFirstChar, tm.tmLastChar, widths);
					}
					else
					{
						Size size = Size.Empty;
						for (int i = 0; i < widths.Length; i++)
						{
							string txt = ((char)(tm.tmFirstChar + i)).ToString();
							Win32.GetTextExtentPoint32(hdc, txt, 1, ref size);
							widths[i] = size.Width;
						}
					}

					SetCharWidths(widths);
				}

				// PdfTools:
				if (_tm.otmfsType != 2 &&
					(_tm.otmfsType & 0x200) == 0)
				{
					_fss = RawFontSubSet.GetFontSubSet(flnm);
					_embedded = true;
					if (_fss.IsInvalid || !_fss.CanEmbed)
						_fss = null;

				}

				// restore and release device context:
				Win32.SelectObject(hdc, hOld);
				g.ReleaseHdc(hdc);

				realFont.Dispose();
				// The handle is deleted only after the old object was selected back, so the
				// context no longer holds it.
				Win32.DeleteObject(hFont);
			}
		}
		/// <summary>
		/// Example: bold Arial gives "/" + EncodeDBCS("Arial") + "-EUDC,Bold". Bold plus italic
		/// gives the single ",BoldItalic" suffix rather than two.
		/// </summary>
		internal override string GetBaseFontName()
		{
			StringBuilder sb = new StringBuilder("/");
			sb.Append(EncodeDBCS(Font.Name));
			sb.Append("-EUDC");
			if (Font.Bold && Font.Italic)
			{
				sb.Append(",BoldItalic");
			}
			else
			{
				if (Font.Bold)
				{
					sb.Append(",Bold");
				}
				else if (Font.Italic)
				{
					sb.Append(",Italic");
				}
			}
			return sb.ToString();
		}
	}
}
