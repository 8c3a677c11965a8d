/*
 * Gathers process-wide helpers for the ribbon controls: display scaling and OS version detection,
 * pixel scaling of sizes and margins, invariant text for colors, fonts and shortcut keys,
 * nine-slice image stretching and sprite-strip slicing, two-line caption wrapping, and Win32
 * window, focus and DWM glass queries. The static constructor fills the scale factor, DPI mode,
 * border metrics, OS version and key name table before any member is used. Every Scale call and
 * every OS check reads what it stored. Key formatting and parsing share one name table, and the
 * order names were added in fixes the order of modifiers in formatted text. The drawing helpers
 * write straight to the given Graphics and keep no state between calls.
 */
using C1.Util;
using C1.Util.Win;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Text;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Defines the DPI mode of a DPI aware program.
	/// </summary>
	public enum DpiMode
	{
		/// <summary>
		/// The font has size 8.25 or smaller, no scaling is needed.
		/// </summary>
		Default,
		/// <summary>
		/// The font has size 9.75 or smaller, 1.25 scale factor is needed.
		/// </summary>
		Dpi120,
		/// <summary>
		/// The font has size 11.25 or smaller, 1.50 scale factor is needed.
		/// </summary>
		Dpi144,
		/// <summary>
		/// The font has size 12.75 or smaller, 1.75 scale factor is needed.
		/// </summary>
		Dpi168,
		/// <summary>
		/// The font has size 14.25 or smaller, 2.00 scale factor is needed.
		/// </summary>
		Dpi192,
		/// <summary>
		/// The font has size 18.75 or smaller, 2.50 scale factor is needed.
		/// </summary>
		Dpi240,
		/// <summary>
		/// The font has size 18.75 or larger, 3.00 or larger scale factor is needed.
		/// </summary>
		HighDpi,
		// Names views give to the default and the highest scaling.
		Normal = Default,
		HighRes = HighDpi,
	}

    static class Util
    {
		/// <summary>
		/// OS version read through RtlGetVersion in the static constructor, or
		/// Environment.OSVersion when that call fails; the Is...OrBetter checks compare against it.
		/// </summary>
		private static Version _os;
		/// <summary>
		/// Ratio of the display's logical DPI to 96, averaged over both axes; it stays 1.0 until
		/// the static constructor replaces it, and every Scale and Unscale call multiplies or
		/// divides by it.
		/// </summary>
		private static float _scaleFactor = 1.0f;
		private static DpiMode _dpiMode;
		/// <summary>
		/// Converters for Color and Font, always called with the invariant culture so the text they
		/// produce parses back the same under any UI culture.
		/// </summary>
		private static TypeConverter _tc;
		private static TypeConverter _tf;
		/// <summary>
		/// Maps each short key name to its Keys value; FormatKeys and ParseKeys look names up here,
		/// and lookups are case-sensitive.
		/// </summary>
		private static IDictionary _keyNames;
		/// <summary>
		/// The same names in the order they were added; FormatKeys walks this list, so Ctrl comes
		/// before Alt and Alt before Shift in formatted text.
		/// </summary>
		private static List<string> _displayOrder;

		/// <summary>
		/// Width of a sizable window frame plus the padded border, both from GetSystemMetrics.
		/// </summary>
		internal static readonly int FrameBorderWidth;
		/// <summary>
		/// True when the system reports a nonzero padded border.
		/// </summary>
		internal static readonly bool NewBorderMode;

		static Util()
		{
			// calculate scale factor
			IntPtr hdc = Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			int logPixelsX = Win32.GetDeviceCaps(hdc, Win32.LOGPIXELSX);
			int logPixelsY = Win32.GetDeviceCaps(hdc, Win32.LOGPIXELSY);
			Win32.DeleteDC(hdc);
			// Average of the two axes divided by 2 x 96: 96 DPI gives 1.0, 120 gives 1.25, 144
			// gives 1.5. The chain below snaps the factor to a DpiMode at the midpoints between
			// modes, so 1.2 falls in Dpi120 and anything from 2.75 up is HighDpi; Scale uses the
			// exact factor, not the snapped mode.
			float scaleFactor = (logPixelsX + logPixelsY) / 192.0f;
			if (scaleFactor < 1.125f)
				_dpiMode = DpiMode.Default;
			else if (scaleFactor < 1.375f)
				_dpiMode = DpiMode.Dpi120;
			else if (scaleFactor < 1.625f)
				_dpiMode = DpiMode.Dpi144;
			else if (scaleFactor < 1.875f)
				_dpiMode = DpiMode.Dpi168;
			else if (scaleFactor < 2.25f)
				_dpiMode = DpiMode.Dpi192;
			else if (scaleFactor < 2.75f)
				_dpiMode = DpiMode.Dpi240;
			else
				_dpiMode = DpiMode.HighDpi;
			// Stored before the metrics step below, which calls Scale and so needs the factor in
			// place.
			_scaleFactor = scaleFactor;

			// MINIMIZEDMETRICS (minimized windows width, height etc.) does not scale with DPI,
			// we need to fix this (C1Ribbon form relies on this setting)
			if (_dpiMode != DpiMode.Default)
			{
				Win32.MINIMIZEDMETRICS mm = new Win32.MINIMIZEDMETRICS();
				// cbSize must hold the structure size before SystemParametersInfo fills the
				// structure.
				mm.cbSize = Marshal.SizeOf(typeof(Win32.MINIMIZEDMETRICS));
				bool ok = Win32.SystemParametersInfo(Win32.SPI_GETMINMETRICS, mm.cbSize, ref mm, 0);
				// Only the width is changed, and only when it still holds 154, so any other value
				// is left as it is. At factor 1.5, Scale(154) gives 231.
				if (ok && mm.iWidth == 154)		// 154,24,6 is default, scaled to 231,36,9
				{
					mm.iWidth = Scale(154);
					Win32.SystemParametersInfo(Win32.SPI_SETMINMETRICS, mm.cbSize, ref mm, 0);
				}
			}

			int frameBorderWidth = Win32.GetSystemMetrics(Win32.SM_CXSIZEFRAME);
			int sizing = Win32.GetSystemMetrics(Win32.SM_CXPADDEDBORDER);
			FrameBorderWidth = frameBorderWidth + sizing;
			NewBorderMode = sizing > 0;

			// Environment.OSVersion.Version is desupported from Windows 8.1 and returns 6.2.9200.0.  
			Win32.OSVERSIONINFOEX ov = new Win32.OSVERSIONINFOEX();
			// The size field is filled before RtlGetVersion, which reads it to decide how much of
			// the structure to fill.
			ov.dwOSVersionInfoSize = 276;
			unchecked
			{
				if (Win32.RtlGetVersion(ref ov) == 0) // STATUS_SUCCESSFUL = 0
				{
					// Builds the version from major, minor and build, with revision 0.
					_os = new Version((int)ov.dwMajorVersion, (int)ov.dwMinorVersion, (int)ov.dwBuildNumber, 0);
				}
				else
				{
					_os = Environment.OSVersion.Version;
				}
			}

			_tc = TypeDescriptor.GetConverter(typeof(Color));
			_tf = TypeDescriptor.GetConverter(typeof(Font));
			// Both collections are filled only here, through AddKey, so the name table and the
			// display order list hold the same names.
			_keyNames = new Hashtable(34);
			_displayOrder = new List<string>(34);
			AddKey("Enter", Keys.Return);
			AddKey("F12", Keys.F12);
			AddKey("F11", Keys.F11);
			AddKey("F10", Keys.F10);
			AddKey("End", Keys.End);
			AddKey("Ctrl", Keys.Control);
			AddKey("F8", Keys.F8);
			AddKey("F9", Keys.F9);
			AddKey("Alt", Keys.Alt);
			AddKey("F4", Keys.F4);
			AddKey("F5", Keys.F5);
			AddKey("F6", Keys.F6);
			AddKey("F7", Keys.F7);
			AddKey("F1", Keys.F1);
			AddKey("F2", Keys.F2);
			AddKey("F3", Keys.F3);
			AddKey("PgDn", Keys.Next);
			AddKey("Ins", Keys.Insert);
			AddKey("Home", Keys.Home);
			AddKey("Del", Keys.Delete);
			AddKey("Shift", Keys.Shift);
			AddKey("PgUp", Keys.Prior);
			AddKey("Back", Keys.Back);
			AddKey("0", Keys.D0);
			AddKey("1", Keys.D1);
			AddKey("2", Keys.D2);
			AddKey("3", Keys.D3);
			AddKey("4", Keys.D4);
			AddKey("5", Keys.D5);
			AddKey("6", Keys.D6);
			AddKey("7", Keys.D7);
			AddKey("8", Keys.D8);
			AddKey("9", Keys.D9);
		}
		/// <summary>
		/// Adding a name twice would replace its table entry but list it twice in display order.
		/// </summary>
		private static void AddKey(string key, Keys value)
		{
			_keyNames[key] = value;
			_displayOrder.Add(key);
		}

		/// <summary>
		/// Snapped mode set once by the static constructor; it reflects the display at first use
		/// and is not updated later.
		/// </summary>
		internal static DpiMode DpiMode
		{
			get { return _dpiMode; }
		}

		#region DPI scaling

		/// <summary>
		/// Inverse of Scale with the same rounding: at factor 1.5, Unscale(10) is 10 / 1.5 = 6.67,
		/// plus 0.4995 gives 7.17, truncated to 7.
		/// </summary>
		internal static int Unscale(int n)
		{
			return (int)((n / _scaleFactor) + ((n > 0) ? 0.4995f : -0.4995f));
		}

		/// <summary>
		/// Multiplies by the factor and adds 0.4995 toward the sign of n before truncating, so
		/// results round away from zero except that an exact .5 goes toward zero: at 1.5, Scale(7)
		/// = 10.5 + 0.4995 = 10.9995, giving 10, and Scale(-7) gives -10. Zero stays zero.
		/// </summary>
		internal static int Scale(int n)
        {
			return (int)((_scaleFactor * n) + ((n > 0) ? 0.4995f : -0.4995f));
        }

		/// <summary>
		/// Float overload with the same rounding, for fractional design sizes.
		/// </summary>
		internal static int Scale(float n)
		{
			return (int)((_scaleFactor * n) + ((n > 0) ? 0.4995f : -0.4995f));
		}

		internal static System.Drawing.Size SizeScale(System.Drawing.Size size)
		{
			return new System.Drawing.Size(Util.Scale(size.Width), Util.Scale(size.Height));
		}

		/// <summary>
		/// Grows both dimensions by twice the scaled delta, one margin per side: at 1.25, a 16x16
		/// size with delta 2 gives Scale(2) = 2 (2.5 + 0.4995 truncated), so delta is 4 and each
		/// side becomes 20 + 4 = 24.
		/// </summary>
		internal static System.Drawing.Size SizeScale(System.Drawing.Size size, int delta)
		{
			delta = Util.Scale(delta) * 2;
			return new System.Drawing.Size(Util.Scale(size.Width) + delta, Util.Scale(size.Height) + delta);
		}

		internal static System.Drawing.Size SizeScale(int width, int height)
		{
			return new System.Drawing.Size(Util.Scale(width), Util.Scale(height));
		}

		/// <summary>
		/// Scales one value and uses it for every side; the overloads below scale each given value
		/// separately.
		/// </summary>
		internal static Thickness ThickScale(int width)
		{
			return new Thickness(Util.Scale(width));
		}

		internal static Thickness ThickScale(int leftRight, int topBottom)
		{
			return new Thickness(Util.Scale(leftRight), Util.Scale(topBottom));
		}

		internal static Thickness ThickScale(int left, int top, int right, int bottom)
		{
			return new Thickness(Util.Scale(left), Util.Scale(top), Util.Scale(right), Util.Scale(bottom));
		}

		internal static Thickness ThickScale(float left, float top, float right, float bottom)
		{
			return new Thickness(Util.Scale(left), Util.Scale(top), Util.Scale(right), Util.Scale(bottom));
		}

		/// <summary>
		/// All four values, position included, go through Scale.
		/// </summary>
		internal static Rectangle RectScale(int left, int top, int width, int height)
		{
			return new Rectangle(Util.Scale(left), Util.Scale(top), Util.Scale(width), Util.Scale(height));
		}
		#endregion

		internal static bool IsWinXPOrBetter
		{
			get { return _os.Major > 5 || ((_os.Major == 5) && (_os.Minor >= 1) && (_os.MajorRevision >= 1)); }
		}

		internal static bool IsVistaOrBetter
		{
			get { return _os.Major >= 6; }
		}

		internal static bool IsWindows7OrBetter
		{
			// Windows 7 reports 6.1 and Windows 8 reports 6.2; any major version above 6 also
			// passes.
			get { return (_os.Major > 6) || ((_os.Major == 6) && (_os.Minor >= 1)); }
		}

		internal static bool IsWindows8OrBetter
		{
			get { return (_os.Major > 6) || ((_os.Major == 6) && (_os.Minor >= 2)); }
		}
		internal static bool IsWindows1803OrBetter
		{
			// On major version 10, build 17134 or higher, or a minor above 0, passes; majors above
			// 10 pass outright.
			get { return (_os.Major == 10 && (_os.Build >= 17134 || _os.Minor >= 1)) || _os.Major > 10; }
		}

		/// <summary>
		/// Formats the given color as a text string.
		/// </summary>
		/// <param name="color">Color to be converted to a string.</param>
		/// <returns>The converted color as a string.</returns>
		internal static string FormatColor(Color color)
		{
			return _tc.ConvertToString(null, CultureInfo.InvariantCulture, color);
		}

		/// <summary>
		/// Converts the given text string to a Color object.
		/// </summary>
		/// <param name="s">String to be converted to a color.</param>
		/// <returns>The converted color string.</returns>
		internal static Color ParseColor(string s)
		{
			return (Color)_tc.ConvertFromString(null, CultureInfo.InvariantCulture, s);
		}

		/// <summary>
		/// Invariant formatting for Font objects.
		/// </summary>
		/// <param name="font">The font to be converted.</param>
		/// <returns>Returns a "font specification string", containing all the
		/// font information except the NAME (for names use FormatFamily).</returns>
		internal static string FormatFont(Font font)
		{
			return _tf.ConvertToString(null, CultureInfo.InvariantCulture, font);
		}

		/// <summary>
		/// Invariant string-to-font parsing.
		/// </summary>
		/// <param name="s">String to be converted to a font.</param>
		/// <returns>The converted font.</returns>
		internal static Font ParseFont(string s)
		{
			return (Font)_tf.ConvertFromString(null, CultureInfo.InvariantCulture, s);
		}

		/// <summary>
		/// Format a keys combination as a string.
		/// </summary>
		/// <param name="keys">Key combination to format.</param>
		/// <returns>Returns the text representation of the keys.</returns>
		internal static string FormatKeys(Keys keys)
		{
			// First writes the modifier names in display order, joined by '+', then appends one
			// key-code name: the table's short name when one matches, otherwise the enum name.
			StringBuilder sb = new StringBuilder(32);
			Keys modifiers = keys & Keys.Modifiers;
			// Becomes true after the first modifier is written; it gates each later '+' and the
			// '+' after the last modifier.
			bool first = false;
			List<string> order = _displayOrder;
			for (int i = 0; i < order.Count; i++)
			{
				string key = order[i];
                // Non-modifier entries such as F5 or the digits share no bits with Keys.Modifiers,
                // so only Ctrl, Alt and Shift can match here.
                if (((Keys)_keyNames[key] & modifiers) != 0)
				{
					if (first) { sb.Append('+'); }
					sb.Append(key);
					first = true;
				}
			}
			if (first) { sb.Append('+'); }

			// Example: Control | Shift | A gives Ctrl and Shift above, so the text so far is
			// Ctrl+Shift+; A has no short name, so its enum name is appended, giving Ctrl+Shift+A.
			Keys key1 = keys & Keys.KeyCode;
			bool found = false;
			for (int i = 0; i < order.Count; i++)
			{
				string key = order[i];
				if (((Keys)_keyNames[key]).Equals(key1))
				{
					sb.Append(key);
					found = true;
					break;
				}
			}
			// Codes with a short name, such as Return shown as Enter, were handled above; other
			// codes are printed by enum name only when Keys defines that exact value.
			if (!found && Enum.IsDefined(typeof(Keys), (int)key1))
			{
				sb.Append(key1.ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Parse a keys combination from a given string.
		/// </summary>
		/// <param name="text">The text to be parsed.</param>
		/// <returns>The keys combination.</returns>
		internal static Keys ParseKeys(string text)
		{
			// Empty text means no shortcut; a null text throws here, since Length is read first.
			if (text.Length == 0) { return Keys.None; }
			// Each '+'-separated part is trimmed, so 'Ctrl + F5' parses the same as 'Ctrl+F5'.
			string[] keys = text.Split('+');
			Keys res = Keys.None;
			bool nonModifier = false;
			for (int i = 0; i < keys.Length; i++)
			{
				string k = keys[i].Trim();
				// The short name table is tried first; other parts go to Enum.Parse, which accepts
				// enum names such as PageDown and throws for unknown or empty parts, such as the
				// one after a trailing '+'.
				object value = _keyNames[k];
				if (value == null)
					value = Enum.Parse(typeof(Keys), k);
				if (value == null)
					throw new FormatException("Key name is not valid.");
				Keys key1 = (Keys)value;
				// Modifiers have no key-code bits; any part that has them counts as the main key,
				// and only one is allowed, so Ctrl+A+B throws while Ctrl+Shift+A yields Control |
				// Shift | A.
				if ((key1 & Keys.KeyCode) != 0)
				{
					// check for >1 non-modifier keys
					if (nonModifier) { throw new FormatException("Key combination is not valid."); }
					nonModifier = true;
				}
				res |= key1;
			}
			return res;
		}

		/// <summary>
		/// Make a color opaque, setting the alpha channel to 255.
		/// </summary>
		/// <param name="color">Color to transform.</param>
		/// <returns>Returns the transformed color.</returns>
		internal static Color MakeOpaque(Color color)
		{
			// Only the alpha changes; red, green and blue are kept.
			if (color.A < 255)
			{
				color = Color.FromArgb(255, color);
			}
			return color;
		}

		internal static DateTime TimeAsDateTime
		{
			get
			{
				// Drops fractions of a second, then adds the time of day to the calendar's
				// earliest date, so only the time part carries meaning: at 14:05:37.8 the result
				// is 14:05:37 on that date.
				TimeSpan ts = DateTime.Now.TimeOfDay;
				ts = new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds);
				return GetMinDate().Add(ts);
			}
		}

		internal static DateTime GetMinDate()
		{
			// Uses the current culture's calendar, so the date can differ between cultures; for
			// the Gregorian calendar it is DateTime.MinValue.
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;
			return calendar.MinSupportedDateTime;
		}

		/// <summary>
		/// Returns whether an object's properties have non-default values
		/// worth serializing.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		internal static bool ShouldSerializeObject(object obj)
		{
			// Returns at the first property that is not hidden from designer serialization and
			// reports a value worth saving; an object with no such property gives false.
			PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(obj);
			foreach (PropertyDescriptor pd in pds)
			{
				if (pd.SerializationVisibility != DesignerSerializationVisibility.Hidden)
				{
					if (pd.ShouldSerializeValue(obj))
						return true;
				}
			}
			return false;
		}

		internal static void TileStretchImage(System.Drawing.Graphics g, Image image,
			int left, int top, int width, int height)
		{
			// Stretches the image into the target like a nine-slice frame: corners keep their
			// size, edges stretch along one axis and the middle stretches both ways. Each border
			// is a third of the smaller of image size and target size on that axis.
			int iWidth = image.Width;
			int iHeight = image.Height;
			// When the height already matches, only the horizontal split is needed, and an exact
			// size match is drawn unscaled.
			if (iHeight == height)
			{
				if (iWidth != width)
				{
					TileStretchImageH(g, image, left, top, width, height);
				}
				else
				{
					g.DrawImage(image, left, top);
				}
				return;
			}
			if (iWidth == width)
			{
				TileStretchImageV(g, image, left, top, width, height);
				return;
			}
			// Example: a 30x30 image drawn into 100x40 gives hw = min(10, 33) = 10 and vw =
			// min(10, 13) = 10, so the middle 10x10 source block fills an 80x20 area at (left +
			// 10, top + 10).
			int hw = Math.Min(iWidth / 3, width / 3);
			int vw = Math.Min(iHeight / 3, height / 3);
			int dw = hw + hw;
			int dh = vw + vw;
			Rectangle destRect = new Rectangle(left + hw, top + vw, width - dw, height - dh);
			// The middle is drawn first in every case; the branches below add the borders around
			// it.
			g.DrawImage(image, destRect, hw, vw, iWidth - dw, iHeight - dh, GraphicsUnit.Pixel);
			if ((hw > 0) && (vw > 0))		// normal style
			{
				// Left and right edges keep width hw and stretch to the middle's height, then the
				// top and bottom edges follow, then the four corners, each copied from the
				// matching corner of the source.
				destRect.X = left;
				destRect.Width = hw;
				g.DrawImage(image, destRect, 0, vw, hw, iHeight - dh, GraphicsUnit.Pixel);
				destRect.X = left + width - hw;
				g.DrawImage(image, destRect, iWidth - hw, vw, hw, iHeight - dh, GraphicsUnit.Pixel);
				destRect.X = left + hw;
				destRect.Width = width - dw;
				destRect.Y = top;
				destRect.Height = vw;
				g.DrawImage(image, destRect, hw, 0, iWidth - dw, vw, GraphicsUnit.Pixel);
				destRect.Y = top + height - vw;
				g.DrawImage(image, destRect, hw, iHeight - vw, iWidth - dw, vw, GraphicsUnit.Pixel);
				destRect.X = left;
				destRect.Width = hw;
				g.DrawImage(image, destRect, 0, iHeight - vw, hw, vw, GraphicsUnit.Pixel);
				destRect.X = left + width - hw;
				g.DrawImage(image, destRect, iWidth - hw, iHeight - vw, hw, vw, GraphicsUnit.Pixel);
				destRect.Y = top;
				g.DrawImage(image, destRect, iWidth - hw, 0, hw, vw, GraphicsUnit.Pixel);
				destRect.X = left;
				g.DrawImage(image, destRect, 0, 0, hw, vw, GraphicsUnit.Pixel);
			}
			else if (hw > 0)	// only use left and right portions
			{
				// Reached when vw is 0, so destRect already spans the full target height and the
				// side pieces stretch over the whole image height.
				destRect.X = left;
				destRect.Width = hw;
				g.DrawImage(image, destRect, 0, 0, hw, iHeight, GraphicsUnit.Pixel);
				destRect.X = left + width - hw;
				g.DrawImage(image, destRect, iWidth - hw, 0, hw, iHeight, GraphicsUnit.Pixel);
			}
			else if (vw > 0)	// only use top and bottom portions
			{
				// Here hw is 0, so destRect already spans the full target width.
				destRect.Y = top;
				destRect.Height = vw;
				g.DrawImage(image, destRect, 0, 0, iWidth, vw, GraphicsUnit.Pixel);
				destRect.Y = top + height - vw;
				g.DrawImage(image, destRect, 0, iHeight - vw, iWidth, vw, GraphicsUnit.Pixel);
			}
			// else only middle will be used
		}

		internal static void TileStretchImageH(System.Drawing.Graphics g, Image image,
			int left, int top, int width, int height)
		{
			int iWidth = image.Width;
			int iHeight = image.Height;
			// Same one-third rule as TileStretchImage, horizontal only: the middle strip stretches
			// to width - 2 x hw and the two side pieces keep width hw, all at full target height.
			int hw = Math.Min(iWidth / 3, width / 3);
			Rectangle destRect = new Rectangle(left + hw, top, width - hw - hw, height);
			g.DrawImage(image, destRect, hw, 0, iWidth - hw - hw, iHeight, GraphicsUnit.Pixel);
			if (hw > 0)
			{
				destRect.X = left;
				destRect.Width = hw;
				g.DrawImage(image, destRect, 0, 0, hw, iHeight, GraphicsUnit.Pixel);
				destRect.X = left + width - hw;
				g.DrawImage(image, destRect, iWidth - hw, 0, hw, iHeight, GraphicsUnit.Pixel);
			}
		}

		internal static void TileStretchImageV(System.Drawing.Graphics g, System.Drawing.Image image,
			int left, int top, int width, int height)
		{
			int iWidth = image.Width;
			int iHeight = image.Height;
			// Vertical counterpart: the top and bottom vw rows keep their height and the middle
			// rows stretch to height - 2 x vw.
			int vw = Math.Min(iHeight / 3, height / 3);
			Rectangle destRect = new Rectangle(left, top + vw, width, height - vw - vw);
			g.DrawImage(image, destRect, 0, vw, iWidth, iHeight - vw - vw, GraphicsUnit.Pixel);
			if (vw > 0)
			{
				destRect.Y = top;
				destRect.Height = vw;
				g.DrawImage(image, destRect, 0, 0, iWidth, vw, GraphicsUnit.Pixel);
				destRect.Y = top + height - vw;
				g.DrawImage(image, destRect, 0, iHeight - vw, iWidth, vw, GraphicsUnit.Pixel);
			}
		}

		internal static Image ExtractImageH(Image batchImage, int index, int count)
		{
			Bitmap res = null;
			// Treats the image as count equal-width cells and returns cell index as a new
			// premultiplied 32-bit bitmap owned by the caller; a null image or an index not below
			// count gives null. Example: a 64x16 strip with count 4 has 16x16 cells, and index 2
			// copies from x = 32. Columns left over by the integer division are never copied.
			if (batchImage != null && index < count)
			{
				int h = batchImage.Height;
				int w = batchImage.Width / count;
				res = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				System.Drawing.Graphics g = Graphics.FromImage(res);
				g.DrawImage(batchImage, new Rectangle(0, 0, w, h), index * w, 0, w, h, GraphicsUnit.Pixel);
				g.Dispose();
			}
			return res;
		}

		internal static Image ExtractImageV(Image batchImage, int index, int count)
		{
			Bitmap res = null;
			if (batchImage != null && index < count)
			{
				// Vertical version: cells are stacked, so index picks the rows starting at index x
				// h.
				int h = batchImage.Height / count;
				int w = batchImage.Width;
				res = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				System.Drawing.Graphics g = Graphics.FromImage(res);
				g.DrawImage(batchImage, new Rectangle(0, 0, w, h), 0, index * h, w, h, GraphicsUnit.Pixel);
				g.Dispose();
			}
			return res;
		}

		internal static Image ExtractImageHV(Image batchImage, int xIndex, int xCount, int yIndex, int yCount)
		{
			Bitmap res = null;
			if (batchImage != null && xIndex < xCount && yIndex < yCount)
			{
				// Grid version: xIndex picks the column and yIndex the row; a 96x64 sheet with 3
				// columns and 2 rows has 32x32 cells, and (2, 1) copies from (64, 32).
				int w = batchImage.Width / xCount;
				int h = batchImage.Height / yCount;
				res = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				System.Drawing.Graphics g = Graphics.FromImage(res);
				g.DrawImage(batchImage, new Rectangle(0, 0, w, h),
					xIndex * w, yIndex * h, w, h, GraphicsUnit.Pixel);
				g.Dispose();
			}
			return res;
		}

		internal static string GetUniqueName(IContainer container, string proposedName)
		{
			// Null input, and input that is all whitespace, both give null.
			if (proposedName == null)
			{
				return null;
			}

			// generate a name with no blanks
			StringBuilder sb = new StringBuilder(proposedName.Length);
			for (int i = 0; i < proposedName.Length; i++)
			{
				char c = proposedName[i];
				if (!Char.IsWhiteSpace(c))
				{
					sb.Append(c);
				}
			}
			if (sb.Length == 0)
			{
				return null;
			}
			proposedName = sb.ToString();

			// check the name is not already in use
			string name = proposedName;
			// Compares case-insensitively with every component's site name and restarts the scan
			// after each clash with the next suffix: 'Paste Button' becomes PasteButton, then
			// PasteButton1, PasteButton2 and so on until no component uses the name.
			int suffix = 0;
			bool found;
			do
			{
				found = false;
				foreach (object component in container.Components)
				{
					if (String.Compare(((IComponent)component).Site.Name, name, true) == 0)
					{
						suffix++;
						name = proposedName + suffix.ToString();
						found = true;
						break;
					}
				}
			}
			while (found);

			// return valid name
			return name;
		}

		#region Text wrap

		/// <summary>
		/// Characters that may not begin the second line when a break is placed next to a CJK
		/// character.
		/// </summary>
		static string BadCharAtStart = "!%),.:;>?]}¢¨°·ˇˉ―‖’”„‟†‡›∶、。〃〆〈《「『〕〗〞︵︹︽︿﹃﹘﹚﹜！＂％＇），．：；？］｀｜｝～·–— ’”•‥„‧╴ 、。〆〈《「『〕〞︰︱︲︳︵︷︹︻︽︿﹁﹃﹏﹐﹑﹒\uFE53﹔﹕﹖﹘﹚﹜！），．：；？］｜｝､｝〕〉》」』】〙〗〟’”｠»ヽヾーァィゥェォッャュョヮヵヶぁぃぅぇぉっゃゅょゎゕゖㇰㇱㇲㇳㇴㇵㇶㇷㇸㇹㇺㇻㇼㇽㇾㇿ々〻‐゠–〜 ?!‼⁇⁈⁉・、。°’”℃〆〈《「『〕！％），．：；？］｝";
		static string BadCharAtEnd = "";

		/// <summary>
		/// A break between c and next is allowed when c is not barred from ending a line and next
		/// is not in BadCharAtStart.
		/// </summary>
		static bool CanBreak(char c, char next)
		{
			return BadCharAtEnd.IndexOf(c) < 0 && BadCharAtStart.IndexOf(next) < 0;
		}

		/// <summary>
		/// Counts as CJK the Hangul Jamo block, the range from CJK radicals through Hangul
		/// syllables, CJK compatibility ideographs, CJK compatibility forms, and halfwidth and
		/// fullwidth forms.
		/// </summary>
		static bool IsCJK(char c)
		{
			if (c >= 0x1100 && c <= 0x11FF)
				return true;
			if (c >= 0x2E80 && c <= 0xD7FF)
				return true;
			if (c >= 0xF900 && c <= 0xFAFF)
				return true;
			if (c >= 0xFE30 && c <= 0xFE4F)
				return true;
			if (c >= 0xFF00 && c <= 0xFFEF)
				return true;
			return false;
		}

		/// <summary>
		/// Splits a caption into two lines so that the wider of the two, each measured with its own
		/// element's style, is as narrow as possible.
		/// </summary>
		internal static void WrapText(Graphics g, string s, TextElement text1, TextElement text2)
		{
			Style style1 = text1.Style;
			Style style2 = text2.Style;
			bool hasSpace = s.IndexOf(' ') >= 0;
			// Without both styles nothing can be measured, and a single character cannot be split,
			// so all text goes to the first line.
			if (style1 == null || style2 == null || s.Length < 2)
			{
				text1.Text = s;
				text2.Text = string.Empty;
				return;
			}
			int bestMaxWidth = int.MaxValue;
			int bestIndex = -1;
			bool bestWithSpace = false;

			char prev = s[0];
			// CJK breaks are considered only when the text has no space at all; text with spaces
			// breaks only after a space or a hyphen.
			bool prevCJK = !hasSpace && IsCJK(prev);
			for (int i = 1; i < s.Length; i++)
			{
				char c = s[i];
				bool cCJK = !hasSpace && IsCJK(c);
				// A candidate break before index i comes after a space, which is then dropped from
				// the first line, after a hyphen, which stays on the first line, or next to a CJK
				// character when CanBreak allows it.
				bool canBreak = prev == ' ' || prev == '-' || ((cCJK || prevCJK) && CanBreak(prev, c));
				if (canBreak)
				{
					int maxWidth = Math.Max(
					   text1.Measure(style1, g, s.Substring(0, prev == ' ' ? i - 1 : i)).Width,
					   text2.Measure(style2, g, s.Substring(i)).Width);
					// Strict less-than keeps the earliest of equally good breaks. Example: 'Paste
					// Special' has one break, at index 6, giving 'Paste' and 'Special'.
					if (maxWidth < bestMaxWidth)
					{
						bestWithSpace = (prev == ' ');
						bestMaxWidth = maxWidth;
						bestIndex = i;
					}
				}
				prev = c;
				prevCJK = cCJK;
			}

			// remove space char if found, then perform word cutting
			if (bestIndex >= 0)
			{
				text1.Text = s.Substring(0, bestWithSpace ? bestIndex - 1 : bestIndex);
				text2.Text = s.Substring(bestIndex);
				return;
			}
			// No break was found; after the loop prev holds the last character, so a trailing
			// space is trimmed before the whole text goes to the first line.
			if (prev == ' ')
			{
				s = s.Substring(0, s.Length - 1);
			}
			text1.Text = s;
			text2.Text = string.Empty;
		}
		#endregion

		internal static string RemoveHotKeyPrefix(string text)
		{
			if (text == null) { return string.Empty; }
			// Deletes each '&' and resumes just after the character that moved into its place, so
			// a doubled '&&' leaves a single '&': 'Save && &Exit' becomes 'Save & Exit'.
			for (int i = 0; i < text.Length; )
			{
				int c = text.IndexOf('&', i);
				if (c < 0) { break; }
				text = text.Substring(0, c) + text.Substring(c + 1);
				i = c + 1;
			}
			return text;
		}

		internal static string EscapeAmpersands(string text)
		{
			if (text == null || text.Length == 0) { return string.Empty; }

			// Doubles every '&' and resumes after the pair, so the new '&' is not doubled again:
			// 'R&D' becomes 'R&&D'.
			for (int i = 0; ; )
			{
				int c = text.IndexOf('&', i);
				if (c < 0) { break; }
				text = text.Substring(0, c) + "&&" + text.Substring(c + 1);
				i = c + 2;
			}
			return text;
		}

		internal static bool IsMouseInWindow(IntPtr controlHandle)
		{
			// Walks up from the window under the cursor through its parents; the result is true
			// when that chain reaches controlHandle, so child windows of the control count as
			// inside.
			IntPtr windowUnderMouse = Win32.WindowFromPoint(new Win32.POINT(Control.MousePosition));
			while (windowUnderMouse != IntPtr.Zero && windowUnderMouse != controlHandle)
				windowUnderMouse = Win32.GetParent(windowUnderMouse);

			return windowUnderMouse != IntPtr.Zero;
		}

		internal static bool RestoreFocus(IRibbonControl rc)
		{
			Control last = rc.PreviousFocus;
			if (last != null)
			{
				// PreviousFocus is cleared before the checks, so a stored control gets only one
				// chance to take focus back.
				rc.PreviousFocus = null;
				if (!last.IsDisposed && last.Visible && last.Enabled)
				{
					last.Focus();
					return true;
				}
			}
			return false;
		}

		internal static Control GetFocusedControl(ContainerControl parent)
		{
			// Descends through nested container controls to the innermost active one; when a
			// container has no active control, that container itself is returned.
			Control result = parent.ActiveControl;
			ContainerControl cc = result as ContainerControl;
			if (cc != null)
				return GetFocusedControl(cc);
			return result ?? parent;
		}

		internal static bool IsMouseDownInControl(Control control)
		{
			bool res = false;
			// Counts only when the left button alone is down, since MouseButtons must equal Left
			// exactly; the bounds test includes x = Width and y = Height.
			if (Control.MouseButtons == MouseButtons.Left && control.Visible)
			{
				Point p = control.PointToClient(Control.MousePosition);
				if (((p.X >= 0) && (p.Y >= 0) && (p.X <= control.Width) && (p.Y <= control.Height)))
					res = true;
			}
			return res;
		}

		internal static bool IsAppActive(IntPtr thisWnd)
		{
			// Compares the process owning thisWnd with the process of the foreground window; when
			// there is no foreground window the result stays true.
			bool ret = true;
			int pid = 0;
			Win32.GetWindowThreadProcessId(thisWnd, ref pid);

			//our process id.
			IntPtr hwnd = Win32.GetForegroundWindow();
			if (hwnd != IntPtr.Zero)
			{
				int curPid = 0;
				Win32.GetWindowThreadProcessId(hwnd, ref curPid);
				if (curPid != pid)
				{
					ret = false;
				}
			}
			return ret;
		}

		internal static bool IsFormMaximized(Form form)
		{
			if (!form.IsHandleCreated) {
				return form.WindowState == FormWindowState.Maximized;
			}

			// Once the handle exists, the WS_MAXIMIZE bit of the live window style decides instead
			// of WindowState.
			var winInfo = Win32.WINDOWINFO.CreateInitialized();
			Win32.GetWindowInfo(form.Handle, ref winInfo);
			if ((winInfo.dwStyle & (uint)WindowStyles.WS_MAXIMIZE) == (uint)WindowStyles.WS_MAXIMIZE)
			{
				return true;
			}

			return false;
		}

		internal static bool IsFormMinimized(Form form)
		{
			if (!form.IsHandleCreated)
			{
				return form.WindowState == FormWindowState.Minimized;
			}

			// Same as IsFormMaximized, but tests the WS_MINIMIZE bit.
			var winInfo = Win32.WINDOWINFO.CreateInitialized();
			Win32.GetWindowInfo(form.Handle, ref winInfo);
			if ((winInfo.dwStyle & (uint)WindowStyles.WS_MINIMIZE) == (uint)WindowStyles.WS_MINIMIZE)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// This routine orders the forms z-order depending on which form was clicked by the user.
		/// </summary>
		/// <param name="forms"></param>
		internal static void BringFormsToFront(Form[] forms)
		{
			// The first visible form is used only to reach its window list; GW_HWNDFIRST then
			// gives the highest window of its kind in the z-order.
			IntPtr hWndFirst = IntPtr.Zero;
			for (int i = 0; i < forms.Length; i++)
			{
				Form form = forms[i];
				if (form.Visible)
				{
					hWndFirst = form.Handle;
					break;
				}
			}

			if (hWndFirst != IntPtr.Zero)
			{
				var forms1 = new List<Form>();

				hWndFirst = Win32.GetWindow(hWndFirst, (uint)GetWindow_Cmd.GW_HWNDFIRST);
				// Walks that list from top to bottom, collecting the given forms in their current
				// z-order; forms without a handle are skipped.
				while (hWndFirst != IntPtr.Zero)
				{
					for (int i = 0; i < forms.Length; i++)
					{
						Form form = forms[i];
						if (form.IsHandleCreated && form.Handle == hWndFirst)
						{
							forms1.Add(form);
							break;
						}
					}
					hWndFirst = Win32.GetWindow(hWndFirst, (uint)GetWindow_Cmd.GW_HWNDNEXT);
				}

				// Raises the collected forms from lowest to highest, each to the top, or into the
				// topmost band via -1 (HWND_TOPMOST) when TopMost is set, so they end above other
				// windows while keeping their order among themselves; size, position and
				// activation stay unchanged.
				for (int i = forms1.Count - 1; i >= 0; i--)
				{
					Form form = forms1[i];
					IntPtr topmost = form.TopMost ? new IntPtr(-1) : IntPtr.Zero;
					Win32.SetWindowPos(form.Handle, topmost, 0, 0, 0, 0, (uint)(SWP_Flags.SWP_NOOWNERZORDER | SWP_Flags.SWP_NOACTIVATE | SWP_Flags.SWP_NOMOVE | SWP_Flags.SWP_NOSIZE));
				}
			}
		}

		internal static void HideTooltip(Control host, C1.Win.SuperTooltip.C1SuperTooltipBase tt)
		{
			// Acts only while the tooltip is in tracking mode.
			if (tt != null && tt.TrackingMode)
			{
				tt.Hide();
				Form mainForm = host.FindForm();
				if (mainForm != null)
				{
					// WM_NCACTIVATE with wParam 1 makes an inactive main form draw its frame as
					// active; focus then returns to the form, and forms using transparency are
					// repainted as well.
					if (mainForm != Form.ActiveForm)
						Win32.SendMessage(mainForm.Handle, (uint)Win32.Msgs.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
					if (mainForm.CanFocus)
						mainForm.Focus();
					if (mainForm.AllowTransparency)
						mainForm.Invalidate();
				}
			}
		}

		internal static void ExtendGlassFromTop(Form form, int topMargin)
		{
			// Builds margins with only topMargin nonzero and passes them to
			// DwmExtendFrameIntoClientArea for the form's handle.
			Win32.MARGINS m = new Win32.MARGINS(0, 0, topMargin, 0);
			Win32.DwmExtendFrameIntoClientArea(form.Handle, ref m);
		}

		internal static int GetGlassButtonHeight(Form form)
		{
			// A fixed 27 design pixels scaled by the display factor, e.g. 34 at 1.25 (33.75 +
			// 0.4995 truncated).
			return Util.Scale(27);
		}

		internal static int GetGlassButtonAreaWidth(Form form)
		{
			if (!form.IsHandleCreated)
			{
				// Before the handle exists DWM cannot be queried, so a fixed unscaled width is
				// returned.
				return 45 + 24;
			}

			Win32.RECT rc = new Win32.RECT();
			// Width of the caption button bounds as DWM reports it.
			Win32.DwmGetWindowAttribute(form.Handle, (uint)Win32.DWMWINDOWATTRIBUTE.DWMWA_CAPTION_BUTTON_BOUNDS, ref rc, Marshal.SizeOf(rc));
			Rectangle rect = rc.ToRectangle();
			int bw = rect.Width;
			float factor = 1.0f;
			// When no process scaling is detected, the ratio of DWM's extended frame width to the
			// form's Width gives a factor, snapped to 1, 1.25, 1.5, 2 or 2.5; a ratio of 2.75 or
			// more is used as is.
			if (_dpiMode == DpiMode.Default)
			{
				Win32.DwmGetWindowAttribute(form.Handle, (uint)Win32.DWMWINDOWATTRIBUTE.DWMWA_EXTENDED_FRAME_BOUNDS, ref rc, Marshal.SizeOf(rc));
				int width = form.Width;
				if (width > 0)
				{
					factor = (float)rc.Width / width;
					if (factor < 1.125f)
						factor = 1.0f;
					else if (factor < 1.375f)
						factor = 1.25f;
					else if (factor < 1.75f)
						factor = 1.5f;
					else if (factor < 2.25f)
						factor = 2.0f;
					else if (factor < 2.75f)
						factor = 2.5f;
				}
			}
			// Converts back to unscaled pixels with rounding: buttons 138 wide at factor 1.5 give
			// 92.
			return (int)(bw / factor + 0.5f);
		}

		internal static void DrawGlowingCaption(Graphics graphics, string text, Font font, Rectangle bounds, int alignFormat, Color color, bool hasGlowing, bool rtl)
		{
			// Only the part of bounds inside the current clip is copied back at the end.
			Rectangle rectClip = Rectangle.Truncate(graphics.ClipBounds);
			rectClip.Intersect(bounds);

			IntPtr sHdc = graphics.GetHdc();
			IntPtr memHdc = Win32.CreateCompatibleDC(sHdc);

			Win32.BITMAPINFO dibInfo = new Win32.BITMAPINFO();
			dibInfo.bmiHeader.biSize = Marshal.SizeOf(dibInfo.bmiHeader);
			dibInfo.bmiHeader.biWidth = bounds.Width;
			// A negative height makes the 32-bit DIB top-down, so its rows follow screen order.
			dibInfo.bmiHeader.biHeight = -bounds.Height;
			dibInfo.bmiHeader.biPlanes = 1;
			dibInfo.bmiHeader.biBitCount = 32;
			dibInfo.bmiHeader.biCompression = 0;

			IntPtr hbitmap = Win32.CreateDIBSection(sHdc, ref dibInfo, 0, IntPtr.Zero, IntPtr.Zero, 0);
			IntPtr oldBitmap = Win32.SelectObject(memHdc, hbitmap);

			// Copies what is already on screen under bounds into the DIB, so the themed text is
			// composed over the real background.
			Win32.BitBlt(memHdc, 0, 0, bounds.Width, bounds.Height, sHdc, bounds.Left, bounds.Top, Win32.TernaryRasterOperations.SRCCOPY | Win32.TernaryRasterOperations.CAPTUREBLT);

			IntPtr hFont = font.ToHfont();
			IntPtr textOldFont = Win32.SelectObject(memHdc, hFont);

			VisualStyleRenderer renderer = new VisualStyleRenderer("WINDOW", 1, 1);// windowstyle.WindowCaption.Active.Normal
			int textFormatFlags = (int)(Win32.DrawTextFormatFlags.DT_SINGLELINE | Win32.DrawTextFormatFlags.DT_VCENTER | Win32.DrawTextFormatFlags.DT_NOPREFIX | Win32.DrawTextFormatFlags.DT_NOCLIP | Win32.DrawTextFormatFlags.DT_END_ELLIPSIS) | alignFormat;
			if (rtl)
			{
				textFormatFlags |= (int)Win32.DrawTextFormatFlags.DT_RTLREADING;
			}
			Win32.RECT txtRect = new Win32.RECT(0, 0, bounds.Width, bounds.Height);

			Win32.DTTOPTS DttOpts = new Win32.DTTOPTS();
			DttOpts.dwSize = Marshal.SizeOf(typeof(Win32.DTTOPTS));
			// DTT_COMPOSITED draws with alpha into the 32-bit DIB; the color is always set
			// explicitly, and a glow of size 10 is added only when hasGlowing is set.
			DttOpts.dwFlags = (Win32.DTT_COMPOSITED | Win32.DTT_TEXTCOLOR);
			DttOpts.crText = ColorTranslator.ToWin32(color);
			if (hasGlowing)
			{
				DttOpts.dwFlags |= Win32.DTT_GLOWSIZE;
				DttOpts.iGlowSize = 10;
			}

			Win32.DrawThemeTextEx(renderer.Handle, memHdc, 0, 1, text, -1, textFormatFlags, ref txtRect, ref DttOpts);
			// Copies only the clipped part back; source coordinates are shifted by the bounds
			// origin because the DIB starts at bounds.Location.
			Win32.BitBlt(sHdc, rectClip.X, rectClip.Y, rectClip.Width, rectClip.Height, memHdc, rectClip.X - bounds.X, rectClip.Y - bounds.Y, Win32.TernaryRasterOperations.SRCCOPY | Win32.TernaryRasterOperations.CAPTUREBLT);

			// The original bitmap and font are selected back before the created ones are deleted,
			// and the HDC is released to Graphics last.
			Win32.SelectObject(memHdc, oldBitmap);
			Win32.SelectObject(memHdc, textOldFont);
			Win32.DeleteObject(hbitmap);
			Win32.DeleteObject(hFont);
			Win32.DeleteDC(memHdc);

			graphics.ReleaseHdc(sHdc);
		}

		#region Throw constraint exceptions
		internal static void ConstraintGE(string propertyName, int value, int minValue)
		{
			// Each helper in this region always throws, formatting a localized message with the
			// value, the property name and the limit, and passing the property name as the
			// argument name.
			throw new ArgumentException(string.Format(Localization.Strings.MiscStrings.MustBeGreaterOrEqual, value, propertyName, minValue), propertyName);
		}

		internal static void ConstraintGE(string propertyName, decimal value, decimal minValue)
		{
			throw new ArgumentException(string.Format(Localization.Strings.MiscStrings.MustBeGreaterOrEqual, value, propertyName, minValue), propertyName);
		}

		internal static void ConstraintLE(string propertyName, int value, int maxValue)
		{
			throw new ArgumentException(string.Format(Localization.Strings.MiscStrings.MustBeLessOrEqual, value, propertyName, maxValue), propertyName);
		}

		internal static void ConstraintLE(string propertyName, decimal value, decimal maxValue)
		{
			throw new ArgumentException(string.Format(Localization.Strings.MiscStrings.MustBeLessOrEqual, value, propertyName, maxValue), propertyName);
		}

		internal static void ConstraintPositive(string propertyName)
		{
			// This message receives only the property name.
			throw new ArgumentException(string.Format(Localization.Strings.MiscStrings.ValueMustBePositive, propertyName), propertyName);
		}

		#endregion Throw constraint exceptions
	}
}
