/*
 * Static helpers that convert report-level settings into values for the document engine. They load
 * embedded images, convert twips to device units, measure images in twips, map picture, field and
 * barcode alignments to engine enums, and parse colors from text. The alignment mappers cover only
 * the named enum members and throw InvalidOperationException for any other value.
 * PicturePropsToImageAlign builds on PictureAlignToDocAlign.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.Interop;
using C1.Util.Licensing;

using C1.Win.Document;
using Size = C1.Win.Interop.Size;

namespace C1.Win.FlexReport
{
	static partial class Utils
	{
		/// <summary>
		/// The name is looked up under the "C1.Win.FlexReport.Resources." prefix in the FlexReport
		/// assembly.
		/// </summary>
		public static Image GetImageEmbeddedResource(string imageName)
		{
			return Document.Utils.GetImageEmbeddedResource(
				typeof(C1FlexReport).Assembly,
				"C1.Win.FlexReport.Resources." + imageName);
		}

		/// <summary>
		/// Twips are converted to inches and then to units at the given dpi; half an inch of twips
		/// at 96 dpi gives 48.
		/// </summary>
		public static double FromTwips(double valueTw, double dpi)
		{
			return valueTw / SuperDoc.TwipsPerInch * dpi;
		}

		/// <summary>
		/// Return image size in twips, as it should appear on screen (actual size independently on destination resolution).
		/// </summary>
		public static Size GetImageSize(Image image)
		{
			Size sz = new Size();
			// make stretched metafiles screen normal
			Metafile mf = image as Metafile;
			if (mf != null)
			{
				// A metafile whose horizontal and vertical resolutions are both under 200 dpi is
				// sized against the screen's logical dpi and the system scale factors, not its own
				// resolution.
				if (mf.HorizontalResolution < 200 && mf.VerticalResolution < 200)
				{
					float xDpiDest, yDpiDest;
					Document.Utils.GetScreenLogicalDpi(out xDpiDest, out yDpiDest);
					float xSysPercent, ySysPercent;
					Document.Utils.GetSystemResolutionScaleFactors(out xSysPercent, out ySysPercent);
					sz.Width = image.Width / xDpiDest * SuperDoc.TwipsPerInch * xSysPercent;
					sz.Height = image.Height / yDpiDest * SuperDoc.TwipsPerInch * ySysPercent;
				}
				else
				{
					// Higher-resolution metafiles and all other images use their own resolution: a
					// 300-pixel-wide bitmap at 150 dpi is 2 inches, which is 2 × TwipsPerInch
					// twips.
					sz.Width = image.Width / image.HorizontalResolution * SuperDoc.TwipsPerInch;
					sz.Height = image.Height / image.VerticalResolution * SuperDoc.TwipsPerInch;
				}
			}
			else
			{
				sz.Width = image.Width / image.HorizontalResolution * SuperDoc.TwipsPerInch;
				sz.Height = image.Height / image.VerticalResolution * SuperDoc.TwipsPerInch;
			}
			return sz;
		}

		public static void PictureAlignToDocAlign(PictureAlignEnum pa, out ImageAlignHorzEnum h, out ImageAlignVertEnum v)
		{
			switch (pa)
			{
				case PictureAlignEnum.LeftTop: h = ImageAlignHorzEnum.Left; v = ImageAlignVertEnum.Top; break;
				case PictureAlignEnum.CenterTop: h = ImageAlignHorzEnum.Center; v = ImageAlignVertEnum.Top; break;
				case PictureAlignEnum.RightTop: h = ImageAlignHorzEnum.Right; v = ImageAlignVertEnum.Top; break;
				case PictureAlignEnum.LeftMiddle: h = ImageAlignHorzEnum.Left; v = ImageAlignVertEnum.Middle; break;
				case PictureAlignEnum.CenterMiddle: h = ImageAlignHorzEnum.Center; v = ImageAlignVertEnum.Middle; break;
				case PictureAlignEnum.RightMiddle: h = ImageAlignHorzEnum.Right; v = ImageAlignVertEnum.Middle; break;
				case PictureAlignEnum.LeftBottom: h = ImageAlignHorzEnum.Left; v = ImageAlignVertEnum.Bottom; break;
				case PictureAlignEnum.CenterBottom: h = ImageAlignHorzEnum.Center; v = ImageAlignVertEnum.Bottom; break;
				case PictureAlignEnum.RightBottom: h = ImageAlignHorzEnum.Right; v = ImageAlignVertEnum.Bottom; break;
				// Any value outside the nine named positions is rejected rather than given a
				// default alignment.
				default: throw new InvalidOperationException();
			}
		}

		public static void FieldAlignEnumToDocAlign(FieldAlignEnum align, object value, out AlignHorzEnum horz, out AlignVertEnum vert)
		{
			switch (align)
			{
				case FieldAlignEnum.General:
					// General alignment depends on the value: numbers are right-aligned, anything
					// else left-aligned, and both go to the top.
					horz = Document.Utils.IsNumber(value) ? AlignHorzEnum.Right : AlignHorzEnum.Left;
					vert = AlignVertEnum.Top;
					break;
				case FieldAlignEnum.CenterBottom:
					horz = AlignHorzEnum.Center;
					vert = AlignVertEnum.Bottom;
					break;
				case FieldAlignEnum.CenterMiddle:
					horz = AlignHorzEnum.Center;
					vert = AlignVertEnum.Middle;
					break;
				case FieldAlignEnum.CenterTop:
					horz = AlignHorzEnum.Center;
					vert = AlignVertEnum.Top;
					break;
				case FieldAlignEnum.JustBottom:
					horz = AlignHorzEnum.Justified;
					vert = AlignVertEnum.Bottom;
					break;
				case FieldAlignEnum.JustMiddle:
					horz = AlignHorzEnum.Justified;
					vert = AlignVertEnum.Middle;
					break;
				case FieldAlignEnum.JustTop:
					horz = AlignHorzEnum.Justified;
					vert = AlignVertEnum.Top;
					break;
				case FieldAlignEnum.LeftBottom:
					horz = AlignHorzEnum.Left;
					vert = AlignVertEnum.Bottom;
					break;
				case FieldAlignEnum.LeftMiddle:
					horz = AlignHorzEnum.Left;
					vert = AlignVertEnum.Middle;
					break;
				case FieldAlignEnum.LeftTop:
					horz = AlignHorzEnum.Left;
					vert = AlignVertEnum.Top;
					break;
				case FieldAlignEnum.RightBottom:
					horz = AlignHorzEnum.Right;
					vert = AlignVertEnum.Bottom;
					break;
				case FieldAlignEnum.RightMiddle:
					horz = AlignHorzEnum.Right;
					vert = AlignVertEnum.Middle;
					break;
				case FieldAlignEnum.RightTop:
					horz = AlignHorzEnum.Right;
					vert = AlignVertEnum.Top;
					break;
				default: throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Barcode alignment uses Near for left or top, Center for the middle, and Far for right or
		/// bottom, on each axis.
		/// </summary>
		public static void PictureAlignToBarCodeAlign(PictureAlignEnum pa, out BarcodeAlign h, out BarcodeAlign v)
		{
			switch (pa)
			{
				case PictureAlignEnum.CenterBottom:
					h = BarcodeAlign.Center;
					v = BarcodeAlign.Far;
					break;
				case PictureAlignEnum.CenterMiddle:
					h = BarcodeAlign.Center;
					v = BarcodeAlign.Center;
					break;
				case PictureAlignEnum.CenterTop:
					h = BarcodeAlign.Center;
					v = BarcodeAlign.Near;
					break;
				case PictureAlignEnum.LeftBottom:
					h = BarcodeAlign.Near;
					v = BarcodeAlign.Far;
					break;
				case PictureAlignEnum.LeftMiddle:
					h = BarcodeAlign.Near;
					v = BarcodeAlign.Center;
					break;
				case PictureAlignEnum.LeftTop:
					h = BarcodeAlign.Near;
					v = BarcodeAlign.Near;
					break;
				case PictureAlignEnum.RightBottom:
					h = BarcodeAlign.Far;
					v = BarcodeAlign.Far;
					break;
				case PictureAlignEnum.RightMiddle:
					h = BarcodeAlign.Far;
					v = BarcodeAlign.Center;
					break;
				case PictureAlignEnum.RightTop:
					h = BarcodeAlign.Far;
					v = BarcodeAlign.Near;
					break;
				default: throw new InvalidOperationException();
			}
		}

		public static ImageAlign PicturePropsToImageAlign(PictureScaleEnum ps, PictureAlignEnum pa)
		{
			ImageAlign a = new ImageAlign();
			switch (ps)
			{
				// Clip draws the image at its natural size, with no stretching and no tiling.
				case PictureScaleEnum.Clip:
					a.StretchHorz = false;
					a.StretchVert = false;
					a.KeepAspectRatio = true;
					a.TileHorz = false;
					a.TileVert = false;
					break;
				// Stretch and Scale both fill the area, but only Scale keeps the aspect ratio.
				case PictureScaleEnum.Stretch:
				case PictureScaleEnum.Scale:
					a.StretchHorz = true;
					a.StretchVert = true;
					a.KeepAspectRatio = (ps == PictureScaleEnum.Scale);
					a.TileHorz = false;
					a.TileVert = false;
					break;
				case PictureScaleEnum.Tile:
					a.StretchHorz = false;
					a.StretchVert = false;
					a.KeepAspectRatio = true;
					a.TileHorz = true;
					a.TileVert = true;
					break;
			}
			ImageAlignHorzEnum h;
			ImageAlignVertEnum v;
			// Alignment is mapped after scaling and can throw for an unknown picture alignment.
			PictureAlignToDocAlign(pa, out h, out v);
			a.AlignHorz = h;
			a.AlignVert = v;
			return a;
		}

		public static bool TryColorFromString(string s, CultureInfo culture, out Color v)
		{
			// An empty or null string counts as a valid Transparent color, not as a parse failure.
			if (string.IsNullOrEmpty(s))
			{
				v = C1Colors.Transparent;
				return true;
			}
			if (C1Colors.TryGetColorByName(s, out v))
				return true;

			// Component lists use the culture's list separator, such as "255,0,0" under a culture
			// that uses commas.
			string listSep = culture.TextInfo.ListSeparator;
			int colorStart;
			byte a, r, g, b;

			// The separator must come after the first character; a string that starts with it
			// drops through to the other formats.
			if (s.IndexOf(listSep) > 0)
			{
				// Three parts are read as RGB and four as ARGB. Each part is cast to byte, so only
				// its low 8 bits are kept, and 256 becomes 0.
				string[] split = s.Split(new string[] { listSep }, Int32.MaxValue, StringSplitOptions.None);
				if (split.Length < 2 || split.Length > 4)
					return false;
				int[] rgb = new int[split.Length];
				for (int i = 0; i < rgb.Length; i++)
				{
					if (!int.TryParse(split[i], out rgb[i]))
						return false;
				}
				switch (rgb.Length)
				{
					case 3: v = C1Colors.FromRgb((byte)rgb[0], (byte)rgb[1], (byte)rgb[2]); return true;
					case 4: v = C1Colors.FromArgb((byte)rgb[0], (byte)rgb[1], (byte)rgb[2], (byte)rgb[3]); return true;
					default: v = C1Colors.FromRgb(rgb[0]); return true;
				}
			}
			else if (s.Length > 2 && (s[0] == '\'' || s[0] == '\"'))
			{ 
				// trying to set the color like "Colors.Red" or '32768'
				return C1Colors.TryGetColorByName(s.Substring(1, s.Length - 2), out v);
			}
			else if ((s.Length == 7 || s.Length == 9) && s[0] == '#')
				colorStart = 1;
			else if ((s.Length == 8 || s.Length == 10) && s.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ||
				((s.Length == 8 || s.Length == 10) && s.StartsWith("&h", StringComparison.OrdinalIgnoreCase)))
				colorStart = 2;
			else
				return false;

			// Six hex digits after the prefix mean no alpha was given, so the color is opaque;
			// "0xFF00FF" starts at index 2 and gives a = 255.
			if (s.Length - colorStart == 6)
				a = 255;
			else
			{
				// With eight digits, the first pair is alpha: "#80FF0000" gives a = 0x80, r =
				// 0xFF, g = 0, b = 0.
				if (!byte.TryParse(s.Substring(colorStart, 2), NumberStyles.AllowHexSpecifier, culture, out a))
					return false;
				colorStart += 2;
			}
			if (!byte.TryParse(s.Substring(colorStart, 2), NumberStyles.AllowHexSpecifier, culture, out r))
				return false;
			colorStart += 2;
			if (!byte.TryParse(s.Substring(colorStart, 2), NumberStyles.AllowHexSpecifier, culture, out g))
				return false;
			colorStart += 2;
			if (!byte.TryParse(s.Substring(colorStart, 2), NumberStyles.AllowHexSpecifier, culture, out b))
				return false;
			v = C1Colors.FromArgb(a, r, g, b);
			return true;
		}
	}
}
