using C1.Win.Document;
using System;
using System.ComponentModel;

namespace C1.Win.Document.Util
{
	/// <summary>
	/// Provides information about the text formatting.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1TextRange
	{
		/// <summary>
		/// Gets the pointer to the font face.
		/// </summary>
		IntPtr GetFontFacePtr();

		/// <summary>
		/// Gets the font face.
		/// </summary>
		C1.Util.DX.DirectWrite.FontFace GetFontFace();

		/// <summary>
		/// Gets a value indicating whether the text format uses sideways glyphs; that is,
		/// each glyph is rotated 90 degrees to the right before rendering.
		/// </summary>
		bool IsSideways { get; }

		/// <summary>
		/// Gets the <see cref="byte"/> value that describes the directionality of the text.
		/// </summary>
		byte BidiLevel { get; }

		/// <summary>
		/// Gets the base line offset.
		/// </summary>
		/// <returns>The base line offset.</returns>
		double GetBaseLineOffset();

		/// <summary>
		/// Gets the logical size of the font in DIP units. A DIP ("device-independent pixel") is equal to 1/96 inch.
		/// </summary>
		float FontEmSize { get; }

		/// <summary>
		/// Gets the DWRite.DLL font family name.
		/// </summary>
		string DWFontFamilyName { get; }

		/// <summary>
		/// Gets the font's slope style (<see cref="C1FontStyle"/>).
		/// </summary>
		C1FontStyle DWFontStyle { get; }

		/// <summary>
		/// Gets the font weight (<see cref="C1FontWeight"/>) of the text
		/// object.
		/// </summary>
		C1FontWeight DWFontWeight { get; }

		/// <summary>
		/// Gets the font stretch (<see cref="C1FontStretch"/>) of the text object.
		/// </summary>
		C1FontStretch DWFontStretch { get; }

		/// <summary>
		/// Gets the GDI+ font name.
		/// </summary>

		string GdiFontName { get; }

		/// <summary>
		/// Gets the GDI+ <see cref="System.Drawing.FontStyle"/>.
		/// </summary>
		System.Drawing.FontStyle GdiFontStyle { get; }
	}

	/// <summary>
	/// Represents an object that stores text formatting information.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1TextFormat
	{
		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		IC1FontFaceProvider Font { get; set; }

		/// <summary>
		/// Gets the font name.
		/// </summary>
		string FontName { get; }
		/// <summary>
		/// Gets the font weight.
		/// </summary>
		C1FontWeight FontWeight { get; }

		/// <summary>
		/// Gets the font style.
		/// </summary>
		C1FontStyle FontStyle { get; }

		/// <summary>
		/// Gets the font stretch.
		/// </summary>
		C1FontStretch FontStretch { get; }

		/// <summary>
		/// Gets the font size.
		/// </summary>
		float FontSize { get; }

		/// <summary>
		/// Gets the culture.
		/// </summary>
		System.Globalization.CultureInfo Culture { get; }

		/// <summary>
		/// Gets a value indicating whether the text should be read from right to left.
		/// </summary>
		Nullable<bool> RightToLeft { get; }

		/// <summary>
		/// Gets the text decoration.
		/// </summary>
		C1TextDecoration TextDecoration { get; }

		/// <summary>
		/// Gets the back color.
		/// </summary>
		System.Drawing.Color BackColor { get; }

		/// <summary>
		/// Gets the brush.
		/// </summary>
		C1Brush Brush { get; }

		/// <summary>
		/// Gets the fore color.
		/// </summary>
		System.Drawing.Color ForeColor { get; }
	}

	/// <summary>
	/// Represents an object that provides DirectWrite.dll fonts.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1DXTextLayoutOwner
	{
		/// <summary>
		/// Gets the DirectWrite.dll factory.
		/// </summary>
		C1.Util.DX.DirectWrite.Factory Factory { get; }

		/// <summary>
		/// Gets the default font name.
		/// </summary>
		string DefaultFont { get; }

		/// <summary>
		/// Gets the fallback font names array.
		/// </summary>
		string[] FallbackFonts { get; }
	}

	/// <summary>
	/// Represents an object that provides text measurements.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1TextMeasurementContext
	{
		/// <summary>
		/// Create a new text layout.
		/// </summary>
		C1TextLayout CreateTextLayout();

		/// <summary>
		/// Gets the current text layout.
		/// </summary>
		C1TextLayout TextLayout { get; }
		/// <summary>
		/// Gets the number of device-independent pixels (DIPs) per logical inch along the x-axis.
		/// </summary>
		double DpiX { get; }

		/// <summary>
		/// Gets the number of device-independent pixels (DIPs) per logical inch along the y-axis.
		/// </summary>
		double DpiY { get; }
	}

	/// <summary>
	/// Represents an object that provides an access to the
	/// DirectWrite font face.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1FontFaceProvider
	{
		/// <summary>
		/// Gets the font face.
		/// </summary>
		C1.Util.DX.DirectWrite.FontFace GetFontFace();
	}

	/// <summary>
	/// Interface to determine whether the specified object implements the background.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1Background
	{
		/// <summary>
		/// Retrieves the background color object.
		/// </summary>
		System.Drawing.Color GetColor();

		/// <summary>
		/// Retrieves the background brush object.
		/// </summary>
		/// <returns><see cref="C1Brush"/> instance.</returns>
		C1Brush GetBrush();

		/// <summary>
		/// Retrieves the background image object.
		/// </summary>
		/// <returns><see cref="C1Image"/> instance.</returns>
		C1Image GetImage();

		/// <summary>
		/// Retrieves the background image align object.
		/// </summary>
		/// <returns><see cref="IImageAlign"/> instance.</returns>
		IImageAlign GetImageAlign();
	}
}
