using System;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Creates <see cref="Gdi.Font"/> object and defines the property needed when creates a font.
	/// </summary>
	/// <remarks>
	/// The <see cref="FontBuilder"/> class is designed to simplify creating a Gdi.Font object.
	/// </remarks>
	public sealed class FontBuilder
	{
		#region Fields
		private int _height;
		private int _width;
		private int _escapement;
		private int _orientation;
		private int _weight;
		private bool _italic;
		private bool _underline;
		private bool _strikeOut;
		/// <summary>
		/// Defaults to the default charset when a constructor does not set one.
		/// </summary>
		private byte _charSet = (byte)GdiFontCharSet.Default;
		private FontOutPrecision _outPrecision;
		private FontClipPrecision _clipPrecision;
		private FontQuality _quality;
		private FontPitch _pitch;
		private FontFamily _family;
		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		private string _faceName = string.Empty;
		#endregion

		#region Ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="font">The <see cref="Gdi.Font"/> object from where builds.</param>
		public FontBuilder(Font font)
		{
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			UnsafeNativeMethods.GetObject(font.Handle, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
			_height = logFont.lfHeight;
			_width = logFont.lfWidth;
			_escapement = logFont.lfEscapement;
			_orientation = logFont.lfOrientation;
			_weight = logFont.lfWeight;
			// Only the value 1 counts as set; any other non-zero byte reads as false.
			_italic = logFont.lfItalic == 1 ? true : false;
			_underline = logFont.lfUnderline == 1 ? true : false;
			_strikeOut = logFont.lfStrikeOut == 1 ? true : false;
			_charSet = logFont.lfCharSet;
			_outPrecision = (FontOutPrecision)logFont.lfOutPrecision;
			_clipPrecision = (FontClipPrecision)logFont.lfClipPrecision;
			_quality = (FontQuality)logFont.lfQuality;
			// Low nibble holds the pitch and high nibble the family, e.g. 0x22 gives pitch 0x2 and
			// family 0x20.
			_pitch = (FontPitch)((logFont.lfPitchAndFamily) & 0xF);
			_family = (FontFamily)((logFont.lfPitchAndFamily) & 0xF0);
			_faceName = logFont.lfFaceName;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FontBuilder"/> class.
        /// </summary>
        /// <param name="gdiplusFont">The System.Drawing.Font object from where builds.</param>
        public FontBuilder(System.Drawing.Font gdiplusFont)
        {
            // Null is rejected here, so the fallback on the next line is never reached.
            if (gdiplusFont == null)
            {
                throw new ArgumentNullException();
            }
            IntPtr hFont = gdiplusFont != null ? gdiplusFont.ToHfont() : System.Windows.Forms.Control.DefaultFont.ToHfont();
            NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
            UnsafeNativeMethods.GetObject(hFont, Marshal.SizeOf(typeof(NativeMethods.LOGFONT)), ref logFont);
            // The LOGFONT has been copied by value, so the temporary handle can be deleted before
            // the fields are read.
            UnsafeNativeMethods.DeleteObject(hFont);

            _height = logFont.lfHeight;
            _width = logFont.lfWidth;
            _escapement = logFont.lfEscapement;
            _orientation = logFont.lfOrientation;
            _weight = logFont.lfWeight;
            _italic = logFont.lfItalic == 1 ? true : false;
            _underline = logFont.lfUnderline == 1 ? true : false;
            _strikeOut = logFont.lfStrikeOut == 1 ? true : false;
            _charSet = logFont.lfCharSet;
            _outPrecision = (FontOutPrecision)logFont.lfOutPrecision;
            _clipPrecision = (FontClipPrecision)logFont.lfClipPrecision;
            _quality = (FontQuality)logFont.lfQuality;
            _pitch = (FontPitch)((logFont.lfPitchAndFamily) & 0xF);
            _family = (FontFamily)((logFont.lfPitchAndFamily) & 0xF0);
            _faceName = logFont.lfFaceName;
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">Name of the font.</param>
		/// <param name="family">the family of font.</param>
		/// <param name="height">The height.</param>
		/// <param name="escapement">The escapement.</param>
		/// <param name="width">The width.</param>
		/// <param name="weight">The weight.</param>
		/// <param name="italic">if set to <c>true</c> [italic].</param>
		/// <param name="underline">if set to <c>true</c> [underline].</param>
		/// <param name="strikeOut">if set to <c>true</c> [strike out].</param>
		/// <param name="orientation">The orientation.</param>
		/// <param name="charSet">The char set.</param>
		/// <param name="outPrecision">The out precision.</param>
		/// <param name="clipPrecision">The clip precision.</param>
		/// <param name="quality">The quality.</param>
		/// <param name="pitch">The pitch.</param>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement, int width, int weight,
			bool italic, bool underline, bool strikeOut, int orientation, byte charSet,
			FontOutPrecision outPrecision, FontClipPrecision clipPrecision, FontQuality quality, FontPitch pitch)
		{  
			_height = height;
			_width = width;
			_escapement = escapement;
			_orientation = orientation;
			_weight = weight;
			_italic = italic;
			_underline = underline;
			_strikeOut = strikeOut;
			_charSet = charSet;
			_outPrecision = outPrecision;
			_clipPrecision = clipPrecision;
			_quality = quality;
			_pitch = pitch;
			_family = family;
			_faceName = faceName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">Name of the font.</param>
		/// <param name="height">The size.</param>
		public FontBuilder(string faceName, int height)
			: this(faceName, FontFamily.DontCare, height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">Name of the font.</param>
		/// <param name="family">the family of font.</param>
		/// <param name="height">The height.</param>
		public FontBuilder(string faceName, FontFamily family, int height)
		{
			// Fields not set here keep their defaults: zero weight, no style flags, the default
			// charset.
			_faceName = faceName;
			_family = family;
			_height = height;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">Name of the font.</param>
		/// <param name="family">the family of font.</param>
		/// <param name="height">The size.</param>
		/// <param name="fontStyle">The font style.</param>
		public FontBuilder(string faceName, FontFamily family, int height, System.Drawing.FontStyle fontStyle)
			: this(faceName, family, height, 0, fontStyle, 0, FontPitch.DontCare)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">Name of the font.</param>
		/// <param name="family">the family of font.</param>
		/// <param name="height">The size.</param>
		/// <param name="escapement">The escapement.</param>
		/// <param name="fontStyle">The font style.</param>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement, System.Drawing.FontStyle fontStyle)
			: this(faceName, family, height, escapement, fontStyle, 0, FontPitch.DontCare)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">Name of the font.</param>
		/// <param name="family">the family of font.</param>
		/// <param name="height">The size.</param>
		/// <param name="fontStyle">The font style.</param>
		/// <param name="orientation">The orientation.</param>
		public FontBuilder(string faceName, FontFamily family, int height, System.Drawing.FontStyle fontStyle, int orientation)
			: this(faceName, family, height, 0, fontStyle, orientation, FontPitch.DontCare)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">Name of the font.</param>
		/// <param name="family">the family of font.</param>
		/// <param name="height">The size.</param>
		/// <param name="escapement">The escapement.</param>
		/// <param name="fontStyle">The font style.</param>
		/// <param name="orientation">The orientation.</param>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement, System.Drawing.FontStyle fontStyle, int orientation)
			: this(faceName, family, height, escapement, fontStyle, orientation, FontPitch.DontCare)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontBuilder"/> class.
		/// </summary>
		/// <param name="faceName">Name of the font.</param>
		/// <param name="family">the family of font.</param>
		/// <param name="height">The size.</param>
		/// <param name="escapement">The escapement.</param>
		/// <param name="fontStyle">The font style.</param>
		/// <param name="orientation">The orientation.</param>
		/// <param name="pitch">The pitch.</param>
		public FontBuilder(string faceName, FontFamily family, int height, int escapement, System.Drawing.FontStyle fontStyle, int orientation, FontPitch pitch)
		{
			// Style flags only switch attributes on. A builder is fresh here, so unset flags stay
			// false or zero.
			_height = height;
			_faceName = faceName;
			_family = family;
			// Creates the font style
			if ((fontStyle & FontStyle.Bold) == FontStyle.Bold)
			{
				// Weight is left at zero unless Bold is present.
				_weight = (int) FontWeight.Bold;
			}
			if ((fontStyle & FontStyle.Italic) == FontStyle.Italic)
			{
				_italic = true;
			}
			if ((fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
			{
				_strikeOut = true;
			}
			if ((fontStyle & FontStyle.Underline) == FontStyle.Underline)
			{
				_underline = true;
			}
			_escapement = escapement;
			_orientation = orientation;
			_pitch = pitch;
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets the height of font.
		/// </summary>
		/// <value>The height.</value>
		public int Height
		{
			get { return _height; }
			set { _height = value; }
		}
		
		/// <summary>
		/// Gets or sets the average width of font.
		/// </summary>
		/// <value>The width.</value>
		public int Width
		{
			get { return _width; }
			set { _width = value; }
		}
		
		/// <summary>
		/// Gets or sets the angle, in tenths of degrees, between the escapement vector and x-axis of the device.
		/// </summary>
		/// <value>The escapement.</value>
		public int Escapement
		{
			get { return _escapement; }
			set { _escapement = value; }
		}

		/// <summary>
		/// Gets or sets the angle, in tenths of degrees, between each character's base line and the x-axis.
		/// </summary>
		/// <value>The orientation.</value>
		public int Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		/// <summary>
		/// Gets or sets the font weight.
		/// </summary>
		/// <value>The weight.</value>
		public int Weight
		{
			get { return _weight; }
			set { _weight = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the italic attribute is set.
		/// </summary>
		/// <value><c>true</c> if italic; otherwise, <c>false</c>.</value>
		public bool Italic
		{
			get { return _italic; }
			set { _italic = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the underlined attribute is set.
		/// </summary>
		/// <value><c>true</c> if underline; otherwise, <c>false</c>.</value>
		public bool Underline
		{
			get { return _underline; }
			set { _underline = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a strikeout font is indicated.
		/// </summary>
		/// <value><c>true</c> if [strike out]; otherwise, <c>false</c>.</value>
		public bool StrikeOut
		{
			get { return _strikeOut; }
			set { _strikeOut = value; }
		}

		/// <summary>
		/// Gets or sets the character set.
		/// </summary>
		/// <value>The char set.</value>
		public byte CharSet
		{
			get { return _charSet; }
			set { _charSet = value; }
		}

		/// <summary>
		/// Gets or sets the output precision.
		/// </summary>
		/// <value>The out precision.</value>
		public FontOutPrecision OutPrecision
		{
			get { return _outPrecision; }
			set { _outPrecision = value; }
		}

		/// <summary>
		/// Gets or sets the clipping precision.
		/// </summary>
		/// <value>The clip precision.</value>
		public FontClipPrecision ClipPrecision
		{
			get { return _clipPrecision; }
			set { _clipPrecision = value; }
		}

		/// <summary>
		/// Gets or sets the output quality.
		/// </summary>
		/// <value>The quality.</value>
		public FontQuality Quality
		{
			get { return _quality; }
			set { _quality = value; }
		}

		/// <summary>
		/// Gets or sets the pitch.
		/// </summary>
		/// <value>The pitch.</value>
		public FontPitch Pitch
		{
			get { return _pitch; }
			set { _pitch = value; }
		}

		/// <summary>
		/// Gets or sets the font family.
		/// </summary>
		/// <value>The family.</value>
		public FontFamily Family
		{
			get { return _family; }
			set { _family = value; }
		}

		/// <summary>
		/// Gets or sets the name of the font.
		/// </summary>
		/// <value>The name of the font.</value>
		public string FaceName
		{
			get { return _faceName; }
			set { _faceName = value; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Creates an exact copy of this object.
		/// </summary>
		/// <returns>Exact copy for this <see cref="Gdi.FontBuilder"/></returns>
		public FontBuilder Clone()
		{
			// The argument order matches the full constructor, escapement before width. Swapping
			// them would exchange the two values silently.
			return new FontBuilder(_faceName,
				_family, _height, _escapement, _width, _weight, _italic, _underline, _strikeOut, _orientation,
				_charSet, _outPrecision, _clipPrecision, _quality, _pitch);
		}

		/// <summary>
		/// Creates a new Gdi.Font by the parameter defined in this <see cref="FontBuilder"/> object.
		/// </summary>
		/// <returns>The new created <see cref="Gdi.Font"/></returns>
		public Font Create()
		{
			// Each call makes a new Font with its own handle, which the caller must dispose.
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			logFont.lfHeight = _height;
			logFont.lfWidth = _width;
			logFont.lfEscapement = _escapement;
			logFont.lfOrientation = _orientation;
			logFont.lfWeight = _weight;
			logFont.lfItalic = (byte)(_italic ? 1 : 0);
			logFont.lfUnderline = (byte)(_underline ? 1 : 0);
			logFont.lfStrikeOut = (byte)(_strikeOut ? 1 : 0);
			logFont.lfCharSet = _charSet;
			logFont.lfOutPrecision = (byte)_outPrecision;
			logFont.lfClipPrecision = (byte)_clipPrecision;
			logFont.lfQuality = (byte)_quality;
			// Pitch and family share one byte: pitch in the low nibble, family in the high nibble.
			logFont.lfPitchAndFamily = (byte)((byte)_pitch | (byte)_family);
			logFont.lfFaceName = _faceName;
			return new Font(logFont);
		}
		
		/// <summary>
		/// Creates a system.Drawing font object by the parameter defined in this <see cref="FontBuilder"/> object.
		/// </summary>
		/// <returns></returns>
		[Obsolete("This is method is not suggested to used" +
			"\nInstead, you can create a Gdi.Font first, then call Font.ToGdiplusFont()")]
		public System.Drawing.Font CreateGdiplusFont()
		{
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			logFont.lfHeight = _height;
			logFont.lfWidth = _width;
			logFont.lfEscapement = _escapement;
			logFont.lfOrientation = _orientation;
			logFont.lfWeight = _weight;
			logFont.lfItalic = (byte)(_italic ? 1 : 0);
			logFont.lfUnderline = (byte)(_underline ? 1 : 0);
			logFont.lfStrikeOut = (byte)(_strikeOut ? 1 : 0);
			logFont.lfCharSet = _charSet;
			logFont.lfOutPrecision = (byte)_outPrecision;
			logFont.lfClipPrecision = (byte)_clipPrecision;
			logFont.lfQuality = (byte)_quality;
			logFont.lfPitchAndFamily = (byte)((byte)_pitch | (byte)_family);
			logFont.lfFaceName = _faceName;

			// FromHfont copies the font, so the native handle is deleted straight after.
			IntPtr newFont = UnsafeNativeMethods.CreateFontIndirect(ref logFont);
			System.Drawing.Font gFont = System.Drawing.Font.FromHfont(newFont);
			UnsafeNativeMethods.DeleteObject(newFont);
			return gFont;
		}
		#endregion
		
		#region Public static methods
		/// <summary>
		/// Zooms the specific font by the specified zoom factor.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <param name="zoomFactor">zoomFactor.</param>
		/// <returns>The zoomed font.</returns>
		public static Font Zoom(Font font,float zoomFactor)
		{
			// The size is truncated to whole points before resizing, e.g. 9 * 1.5 = 13.5 becomes
			// 13.
			return new Font(font, (int) (font.Size * zoomFactor));
		}

		/// <summary>
		/// Makes the specific font bold.
		/// </summary>
		/// <param name="font">The font.</param>
		/// <returns>The bold version font.</returns>
		public static Font Bold(Font font)
		{
			if (font.Bold)
			{
				// An already bold font still yields a new object, so the caller always owns and
				// must dispose the result.
				return (Font)font.Clone();
			}
			return new Font(font, FontStyle.Bold);
		}
		#endregion

		#region Static internal methods
		internal static FontBuilder FromNative(NativeMethods.LOGFONT logFont)
		{
			// The family comes from the high nibble and the pitch from the low nibble of
			// lfPitchAndFamily.
			return new FontBuilder(logFont.lfFaceName, (FontFamily)(logFont.lfPitchAndFamily & 0xF0), logFont.lfHeight ,
					logFont.lfEscapement, logFont.lfWidth, logFont.lfWeight, logFont.lfItalic == 1 ? true : false, 
					logFont.lfUnderline == 1 ? true : false, logFont.lfStrikeOut == 1 ? true : false,
					logFont.lfOrientation, logFont.lfCharSet, (FontOutPrecision)logFont.lfOutPrecision, 
					(FontClipPrecision)logFont.lfClipPrecision, (FontQuality)logFont.lfQuality, 
					(FontPitch)(logFont.lfPitchAndFamily & 0xF));
		}
		
		internal static NativeMethods.LOGFONT ToNative(FontBuilder fontBuilder)
		{
			// The inverse of FromNative, packing pitch and family back into one byte.
			NativeMethods.LOGFONT logFont = new NativeMethods.LOGFONT();
			logFont.lfFaceName = fontBuilder._faceName;
			logFont.lfHeight = fontBuilder._height;
			logFont.lfWidth = fontBuilder._width;
			logFont.lfEscapement = fontBuilder._escapement;
			logFont.lfOrientation = fontBuilder._orientation;
			logFont.lfWeight = fontBuilder._weight;
			logFont.lfItalic = (byte)(fontBuilder._italic ? 1 : 0);
			logFont.lfUnderline = (byte)(fontBuilder._underline ? 1 : 0);
			logFont.lfStrikeOut = (byte)(fontBuilder._strikeOut ? 1 : 0);
			logFont.lfCharSet = fontBuilder._charSet;
			logFont.lfOutPrecision = (byte)fontBuilder._outPrecision;
			logFont.lfClipPrecision = (byte)fontBuilder._clipPrecision;
			logFont.lfQuality = (byte)fontBuilder._quality;
			logFont.lfPitchAndFamily = (byte)((byte)fontBuilder._pitch | (byte)fontBuilder._family);
			logFont.lfFaceName = fontBuilder._faceName;
			return logFont;
		}
		#endregion
	}
}
