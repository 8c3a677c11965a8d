using System;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Defines the font.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Fonts are created with exact attributes and metric. 
	/// </para>
	/// </remarks>
	public sealed class Font : GdiObject
	{
		#region Fields
		// the font's style
		private System.Drawing.FontStyle _fontStyle;
		
		// the font's name
		private string _faceName;

		// the font's charset
		private byte _charSet;

		// the font's height
		private int _height;

		// the font Metric information
		private FontMetric? _metric;

		/// <summary>
		/// Gets the default font of controls.
		/// </summary>
		/// <value>The default font.</value>
		public static Font ControlDefault
		{
			get
			{
				// Created lazily on first read and then kept for the process. Later changes to
				// Control.DefaultFont are not reflected.
				if(_defaultFont == null)
				{
					// The handle built here is reused by every later caller, so disposing this
					// font affects all of them.
					_defaultFont = FromGdiplusFont(System.Windows.Forms.Control.DefaultFont);
				}
				return _defaultFont;
			}
		}

		// Returns the dpis.
		private static int DPIs
		{
			get
			{
				// -1 marks "not read yet". The screen value is read once and cached, so a later
				// DPI change is not seen.
				if(_Dpis == -1)
				{
					// The screen DC is released right after the query so no device context is held
					// between calls.
					IntPtr bits = UnsafeNativeMethods.GetDC(IntPtr.Zero);
					_Dpis = UnsafeNativeMethods.GetDeviceCaps(bits, 88);
					UnsafeNativeMethods.ReleaseDC(IntPtr.Zero, bits);
				}
				return _Dpis;
			}
		}
		#endregion

		#region Ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <param name="style">The style.</param>
		public Font(Font font, System.Drawing.FontStyle style)
		{
			// Fonts built from another font are treated as point-sized when converted back with
			// ToGdiplusFont.
			_graphicsUnit = GraphicsUnit.Point;
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			// Starts from the source font's full LOGFONT, so face, charset and height carry over
			// and only the style fields change.
			UnsafeNativeMethods.GetObject(font.Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			if((style & FontStyle.Bold) != 0)
			{
				// Sets bold; without the Bold flag the weight is reset to normal.
				logFont.lfWeight = (int)FontWeight.Bold;
			}
			else
			{
				logFont.lfWeight = (int)FontWeight.Normal;
			}
			if ((style & FontStyle.Italic) != 0)
			{
				logFont.lfItalic = 1;
			}
			else
			{
				logFont.lfItalic = 0;
			}
			if ((style & FontStyle.Strikeout) != 0)
			{
				logFont.lfStrikeOut = 1;
			}
			else
			{
				logFont.lfStrikeOut = 0;
			}
			if ((style & FontStyle.Underline) != 0)
			{
				logFont.lfUnderline = 1;
			}
			else
			{
				logFont.lfUnderline = 0;
			}
			// A zero handle means GDI could not create the font, so the constructor throws rather
			// than keep an invalid handle.
			IntPtr hFont = UnsafeNativeMethods.CreateFontIndirect(ref logFont);
			if(hFont == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			Handle = hFont;
			// Cached fields are taken from the LOGFONT that was requested, not read back from the
			// created handle.
			SyncLocalVariable(logFont);
		}

		private GraphicsUnit _graphicsUnit;
        /// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <param name="size">The size.</param>
		public Font(Font font, float size)
		{
            _graphicsUnit = GraphicsUnit.Point;
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(font.Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			// Converts points to pixels, e.g. size 9 at 96 DPI: (int)(9*96)=864, /72 = 12. The
			// result is negated to select by character height and truncates toward zero.
			logFont.lfHeight = -((int)(size * DPIs) / 72);
			IntPtr hFont = UnsafeNativeMethods.CreateFontIndirect(ref logFont);
			if(hFont == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			Handle = hFont;
			SyncLocalVariable(logFont);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class.
		/// </summary>
		/// <param name="fontName">Name of the font.</param>
		/// <param name="size">The size.</param>
		public Font(string fontName, float size) :
			this(fontName, size, FontStyle.Regular, 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class.
		/// </summary>
		/// <param name="fontName">Name of the font.</param>
		/// <param name="size">The size.</param>
		/// <param name="style">The style.</param>
		/// <param name="charSet">The char set.</param>
		public Font(string fontName, float size, System.Drawing.FontStyle style, byte charSet)
		{
			// Creates a temporary System.Drawing.Font  
            _graphicsUnit = GraphicsUnit.Point;
			// GDI+ builds the LOGFONT from name, size and style; only its LOGFONT is kept, and a
			// native font is then created from it.
			System.Drawing.Font gdiplusFont = new System.Drawing.Font(fontName, size, style, GraphicsUnit.Point, charSet);
			IntPtr hFont = gdiplusFont != null ? gdiplusFont.ToHfont() : System.Windows.Forms.Control.DefaultFont.ToHfont();
			// Copy it's LOGFONT 
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			// The LOGFONT must be read before hFont is deleted below.
			UnsafeNativeMethods.GetObject(hFont, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			// The create a real font
			IntPtr orgFont = UnsafeNativeMethods.CreateFontIndirect(ref logFont);
			if(orgFont == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			// Handle is the font created from the copied LOGFONT; hFont is only a temporary and is
			// deleted here.
			Handle = orgFont;
			SyncLocalVariable(logFont);
			// Delete the temparary one.
			UnsafeNativeMethods.DeleteObject(hFont);
			gdiplusFont.Dispose();
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class.
		/// </summary>
		/// <param name="logFont">The attributes for this font.<see cref="NativeMethods.LOGFONT"/></param>
		internal Font(NativeMethods.LOGFONT logFont)
		{
            _graphicsUnit = GraphicsUnit.Point;
			// Shared path for Clone, FontBuilder.Create and FromGdiplusFont; throws when GDI
			// returns no handle.
			IntPtr hFont = UnsafeNativeMethods.CreateFontIndirect(ref logFont);
			if(hFont == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			Handle = hFont;
			SyncLocalVariable(logFont);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets the name of this font.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _faceName; }
		}

		/// <summary>
		/// Gets the style of this font.
		/// </summary>
		/// <value>The style.</value>
		public System.Drawing.FontStyle Style
		{
			get
			{
				return _fontStyle;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this font is bold.
		/// </summary>
		/// <value><c>true</c> if bold; otherwise, <c>false</c>.</value>
		public bool Bold
		{
			get
			{
				return (Style & FontStyle.Bold) != 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this font is italic.
		/// </summary>
		/// <value><c>true</c> if italic; otherwise, <c>false</c>.</value>
		public bool Italic
		{
			get
			{
				return (Style & FontStyle.Italic) != 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this font is underline.
		/// </summary>
		/// <value><c>true</c> if underline; otherwise, <c>false</c>.</value>
		public bool Underline
		{
			get
			{
				return (Style & FontStyle.Underline) != 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this font is strikeout.
		/// </summary>
		/// <value><c>true</c> if strikeout; otherwise, <c>false</c>.</value>
		public bool Strikeout 
		{
			get
			{
				return (Style & FontStyle.Strikeout) != 0;
			}
		}

		/// <summary>
		/// Gets the character set of this font.
		/// </summary>
		/// <value>The char set.</value>
		public byte CharSet
		{
			get
			{
				return _charSet;
			}
		}

		/// <summary>
		/// Gets the height.
		/// </summary>
		/// <value>The height.</value>
		public int Height
		{
			get
			{
				return _height;
			}
		}

		/// <summary>
		/// Gets the size.
		/// </summary>
		/// <value>The size.</value>
		public float Size
		{
			get
			{
				// Height is in pixels, and its sign is dropped. E.g. height -12 at 96 DPI gives
				// 12*72/96 = 9 points.
				return (float)(Math.Abs(_height) * 72) / DPIs;
			}
		}

		/// <summary>
		/// Gets the metric info of font. 
		/// </summary>
		/// <value>The metric.</value>
		public FontMetric Metric
		{
			get
			{
				// Metrics are measured once and cached. Since the font's attributes never change
				// after construction, the cache stays valid.
				if(!_metric.HasValue)
				{
					NativeMethods.TEXTMETRIC metric = new NativeMethods.TEXTMETRIC();
					// The font must be selected into the shared DC for GetTextMetrics to report
					// it. The previous font is put back so the DC state is unchanged.
					IntPtr hPreviousFont = Graphics.Default.DeviceContext.SelectObject(Handle);
					UnsafeNativeMethods.GetTextMetrics(Graphics.Default.DeviceContext.Handle, ref metric);
					Graphics.Default.DeviceContext.SelectObject(hPreviousFont);
					FontMetric fontMetric = new FontMetric();
					fontMetric.Height = metric.Height;
					fontMetric.Ascent = metric.Ascent;
					fontMetric.Descent = metric.Descent;
					fontMetric.InternalLeading = metric.InternalLeading;
					fontMetric.ExternalLeading = metric.ExternalLeading;
					fontMetric.AveCharWidth = metric.AveCharWidth;
					fontMetric.MaxCharWidth = metric.MaxCharWidth;
					fontMetric.Weight = metric.Weight;
					fontMetric.Overhang = metric.Overhang;
					fontMetric.DigitizedAspectX = metric.DigitizedAspectX;
					fontMetric.DigitizedAspectY = metric.DigitizedAspectY;
					fontMetric.FirstChar = metric.FirstChar;
					fontMetric.LastChar = metric.LastChar;
					fontMetric.DefaultChar = metric.DefaultChar;
					fontMetric.BreakChar = metric.BreakChar;
					fontMetric.Italic = metric.Italic;
					fontMetric.Underlined = metric.Underlined;
					fontMetric.StruckOut = metric.StruckOut;
					fontMetric.PitchAndFamily = metric.PitchAndFamily;
					fontMetric.CharSet = metric.CharSet;
					_metric = fontMetric;
				}
				return _metric.Value;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Creates an exact copy of object.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Makes a new native handle from the same LOGFONT, so the clone and the original can
			// be disposed independently.
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			return new Font(logFont);
		}
		#endregion

		#region Private methods
		private void Initialize(IntPtr hFont)
		{
			if(hFont == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			Handle = hFont;
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			_fontStyle = FontStyle.Regular;
			if(logFont.lfItalic != 0)
			{
				_fontStyle |= FontStyle.Italic;
			}
			if(logFont.lfUnderline != 0)
			{
				_fontStyle |= FontStyle.Underline;
			}
			if(logFont.lfStrikeOut != 0)
			{
				_fontStyle |= FontStyle.Strikeout;
			}
			if(logFont.lfWeight == (int)FontWeight.Bold)
			{
				_fontStyle |= FontStyle.Bold;
			}
			_faceName = logFont.lfFaceName;
			_charSet = logFont.lfCharSet;
			_height = logFont.lfHeight;
		}
		
		private void SyncLocalVariable(NativeMethods.LOGFONT logFont)
		{
			_fontStyle = FontStyle.Regular;
			if(logFont.lfItalic != 0)
			{
				_fontStyle |= FontStyle.Italic;
			}
			if(logFont.lfUnderline != 0)
			{
				_fontStyle |= FontStyle.Underline;
			}
			if(logFont.lfStrikeOut != 0)
			{
				_fontStyle |= FontStyle.Strikeout;
			}
			if(logFont.lfWeight == (int)FontWeight.Bold)
			{
				_fontStyle |= FontStyle.Bold;
			}
			_faceName = logFont.lfFaceName;
			_charSet = logFont.lfCharSet;
			_height = logFont.lfHeight;
		}

		private IntPtr CreateFont(IntPtr hFont, ref NativeMethods.LOGFONT logFont)
		{
			UnsafeNativeMethods.GetObject(hFont, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			return UnsafeNativeMethods.CreateFontIndirect(ref logFont);
		}

		/// <summary>
		/// Creates a <see cref="Font"/> from System.Drawing.Font
		/// </summary>
		/// <param name="gdiplusFont">The gdiplus font.</param>
		/// <returns></returns>
		public static Font FromGdiplusFont(System.Drawing.Font gdiplusFont)
		{
            // A null argument falls back to the control default font.
            IntPtr hFont = gdiplusFont != null ? gdiplusFont.ToHfont() : System.Windows.Forms.Control.DefaultFont.ToHfont();
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(hFont, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			try
			{
                // The unit is kept so ToGdiplusFont can give back a font in the same unit.
                return new Font(logFont){ _graphicsUnit = gdiplusFont != null ? gdiplusFont.Unit : System.Windows.Forms.Control.DefaultFont.Unit };
			}
			finally
			{
				// The temporary HFONT from ToHfont is always deleted, even if construction throws;
				// the new Font owns its own handle.
				UnsafeNativeMethods.DeleteObject(hFont);
			}
		}

		/// <summary>
		/// Creates a System.Drawing.Font from <see cref="Font"/> 
		/// </summary>
		/// <param name="font">The font.</param>
		/// <returns></returns>
		public static System.Drawing.Font ToGdiplusFont(Font font)
		{
			// Pixel height divided by DPI gives inches, and the switch then scales to the unit,
			// e.g. 12/96 = 0.125 inch * 72 = 9 points.
			float fontSize = (float)Math.Abs(font.Height) / DPIs;

			switch (font._graphicsUnit)
			{
				case GraphicsUnit.Millimeter:
					fontSize = fontSize * 25.548388f;
					break;
				case GraphicsUnit.Document:
					fontSize = fontSize * 264f;
					break;
				case GraphicsUnit.Point:
					fontSize = fontSize * 72f;
					break;
				case GraphicsUnit.Display:
					fontSize = fontSize * 75f;
					break;
				case GraphicsUnit.Pixel:
					fontSize = fontSize * DPIs;
					break;
				case GraphicsUnit.World:
					fontSize = fontSize * 99f;
					break;
				default:
					break;
			}
			// Units not listed in the switch keep the inch value unscaled.
			return new System.Drawing.Font(font.Name, fontSize , font.Style, font._graphicsUnit, font.CharSet);
		}
		#endregion

		#region Private fields
		private static Font _defaultFont = null;
		private static int _Dpis = -1;
		#endregion
	}
}
