using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using C1.Util.DX;

namespace C1.Win.Bitmap
{
  /// <summary>
  /// Defines a palette color that contains alpha (transparent)
  /// information.
  /// </summary>
  public struct PaletteColor : IEquatable<PaletteColor>, IFormattable
  {
    /// <summary>
    /// The value of the color. Contains a 32 bits (argb) color value.
    /// </summary>
    public Int32 Value;

    /// <summary>
    /// Initializes a new instance of the PaletteColor structure with a specified ARGB value.
    /// </summary>
    /// <param name="argb">ARGB representation of the color.</param>
    [CLSCompliant(false)]
    public PaletteColor(UInt32 argb)
    {
      // The bits are reinterpreted, not range-checked. For example, 0xFF000000u becomes the
      // negative int -16777216, and the component getters still read alpha as 255.
      Value = unchecked((Int32)argb);
    }

    /// <summary>
    /// Initializes a new instance of the PaletteColor structure by using a specified set
    /// of arguments.
    /// </summary>
    /// <param name="red">Red component of the new color.</param>
    /// <param name="green">Green component of the new color.</param>
    /// <param name="blue">Blue component of the new color.</param>
    /// <param name="alpha">Color's transparency level.</param>

    public PaletteColor(int red, int green, int blue, int alpha = 0xff)
    {
      // Packed as AARRGGBB. Red, green and blue are masked to their low 8 bits, so a red of 0x1FF
      // is stored as 0xFF. Example: (255, 0, 0) with the default alpha gives 0xFFFF0000.
      Value = (alpha << 24)
        | ((red & 0xff) << 16)
        | ((green & 0xff) << 8)
        | (blue & 0xff);
    }
    /// <summary>
    /// Initializes a new instance of the PaletteColor structure by using a set
    /// of arguments from a specified ColorF structure.
    /// </summary>
    /// <param name="value">Source color.</param>
    public PaletteColor(ColorF value)
    {
      // ColorF.ToArgb is expected to give the same AARRGGBB layout that the component properties
      // read.
      Value = value.ToArgb();
    }

    /// <summary>
    /// Initializes a new instance of the PaletteColor structure by using a set
    /// of arguments from a specified Color structure.
    /// </summary>
    /// <param name="color">Source color.</param>
    public PaletteColor(Color color)
    {
      // Color.ToArgb uses the AARRGGBB layout, so Color values round-trip through Value unchanged.
      Value = color.ToArgb();
    }

    /// <summary>
    /// Gets or sets a red component of the color.
    /// </summary>
    public int R
    {
      // The cast to uint comes before the shift so that a set alpha sign bit cannot spread into
      // the result. Example: for 0xFF123456, R is 0x12.
      get { return (int)((((uint)(Value)) >> 16) & 0xFF); }
      // Only bits 16 to 23 are cleared and replaced, and the input is masked to 8 bits, so A, G
      // and B are unchanged.
      set { Value = Value & ~0xff0000 | ((value & 0xff) << 16); }
    }

    /// <summary>
    /// Gets or sets a green component of the color.
    /// </summary>
    public int G
    {
      // For 0xFF123456, G is 0x34.
      get { return (int)((((uint)(Value)) >> 8) & 0xFF); }
      // Only bits 8 to 15 are replaced. Values above 255 wrap, so 256 stores 0.
      set { Value = Value & ~0xff00 | ((value & 0xff) << 8); }
    }

    /// <summary>
    /// Gets or sets a blue component of the color.
    /// </summary>
    public int B
    {
      // For 0xFF123456, B is 0x56.
      get { return (int)(((uint)(Value)) & 0xFF); }
      // Precedence puts & before |, so this clears the low byte and then ORs in the masked blue
      // value.
      set { Value = Value & ~0xff | value & 0xff; }
    }

    /// <summary>
    /// Gets or sets an alpha component of the color.
    /// </summary>
    public int A
    {
      // An unsigned shift gives 0 to 255. A signed shift would give -1 for a fully opaque color.
      get { return (int)(((uint)(Value)) >> 24); }
      // The low 24 bits (RGB) are kept, and the new alpha is shifted into the top byte.
      set { Value = Value & 0xffffff | (value << 24); }
    }

    /// <summary>
    /// Determines whether this color is empty ( contains 0 value).
    /// </summary>
    public bool IsEmpty
    {
      // Only the all-zero value counts as empty. Transparent (0x00FFFFFF) has alpha 0 but is not
      // empty.
      get { return Value == 0; }
    }

    /// <summary>
    /// Determines whether this color contains alpha information and its stroke ( alpha equals 0)
    /// is transparent.
    /// </summary>
    public bool IsTransparent
    {
      // Only the alpha byte is tested, so any color with alpha 0 is transparent, whatever its RGB
      // values.
      get { return (Value & unchecked((int)0xff000000)) == 0; }
    }

    /// <summary>
    /// Gets the C1.Util.DX.ColorF structure which this PaletteColor stores.
    /// </summary>
    /// <returns>Source color structure.</returns>
    public ColorF ToColorF()
    {
      // The cast back to UInt32 keeps the bit pattern unchanged, including the alpha in the top
      // byte.
      return new ColorF((UInt32)Value);
    }

    /// <summary>
    /// Gets the Color structure which this PaletteColor stores.
    /// </summary>
    /// <returns>Source color structure.</returns>
    public Color ToColor()
    {
      // Color.FromArgb(int) reads the same AARRGGBB layout, so the conversion keeps every bit.
      return Color.FromArgb(Value);
    }

    /// <summary>
    /// Indicates one instance of the PaletteColor is equivalent of another.
    /// </summary>
    /// <param name="left">The first structure to compare.</param>
    /// <param name="right">The second structure to compare.</param>
    /// <returns>true if both structures are equal; otherwise, false.</returns>

    public static bool operator ==(PaletteColor left, PaletteColor right)
    {
      // Equality compares the packed 32-bit value, so Aqua and Cyan, which share 0xFF00FFFF,
      // compare equal.
      return left.Value == right.Value;
    }

    /// <summary>
    /// Indicates one instance of the PaletteColor is not equivalent of another.
    /// </summary>
    /// <param name="left">The first structure to compare.</param>
    /// <param name="right">The second structure to compare.</param>
    /// <returns>true if both structures are not equal; otherwise, false.</returns>

    public static bool operator !=(PaletteColor left, PaletteColor right)
    {
      return left.Value != right.Value;
    }

    /// <summary>
    /// Converts a PaletteColor structure to C1.Util.DX.ColorF structure.
    /// </summary>
    /// <param name="value">Structure for conversion.</param>
    /// <returns>Converted structure.</returns>
    public static explicit operator ColorF(PaletteColor value)
    {
      // Same bit-preserving conversion as ToColorF.
      return new ColorF((uint)value.Value);
    }

    /// <summary>
    /// Converts a PaletteColor structure to Color structure.
    /// </summary>
    /// <param name="value">Structure for conversion.</param>
    /// <returns>Converted structure.</returns>
    public static explicit operator Color(PaletteColor value)
    {
      // Same conversion as ToColor.
      return Color.FromArgb(value.Value);
    }

    /// <summary>
    /// Converts a C1.Util.DX.ColorF structure to PaletteColor structure.
    /// </summary>
    /// <param name="color">Structure for conversion.</param>
    /// <returns>Converted structure.</returns>
    public static explicit operator PaletteColor(ColorF color)
    {
      // The object initializer sets Value directly, which gives the same result as the ColorF
      // constructor.
      return new PaletteColor() { Value = color.ToArgb() };
    }

    /// <summary>
    /// Converts a Color structure to PaletteColor structure.
    /// </summary>
    /// <param name="color">Structure for conversion.</param>
    /// <returns>Converted structure.</returns>
    public static explicit operator PaletteColor(Color color)
    {
      // Same result as the Color constructor.
      return new PaletteColor() { Value = color.ToArgb() };
    }

    /// <summary>
    /// Creates and formats a string value that represents this instance.
    /// </summary>
    /// <returns>A string representation.</returns>
    public override string ToString()
    {
      // The text depends on the current culture, so do not parse it back in a different culture.
      return String.Format(CultureInfo.CurrentCulture
        , "Red:{0} Green:{1} Blue:{2} Alpha:{3}", R, G, B, A);
    }

    /// <summary>
    /// Creates and formats a string value that represents this instance.
    /// </summary>
    /// <param name="format">The format parameter is a null reference
    /// (Nothing in Visual Basic), the return value is the result of 
    /// invoking the value-returning ToString() method.</param>
    /// <returns>A string representation.</returns>
    public string ToString(string format)
    {
      // A null format falls back to the parameterless overload, which uses the current culture.
      if (format == null)
        return ToString();

      // The culture is read once, so all four components are formatted with the same culture.
      var currentCulture = CultureInfo.CurrentCulture;
      // The format applies to each component separately. For example, "X2" gives "Red:FF Green:00
      // Blue:00 Alpha:FF" for Red.
      return String.Format(currentCulture
        , "Red:{0} Green:{1} Blue:{2} Alpha:{3}", R.ToString(format, currentCulture)
        , G.ToString(format, currentCulture)
        , B.ToString(format, currentCulture)
        , A.ToString(format, currentCulture));
    }

    /// <summary>
    /// Creates and formats a string value that represents this instance.
    /// </summary>
    /// <param name="formatProvider">The format provider used to format 
    /// the returned string.</param>
    /// <returns>A string representation</returns>
    public string ToString(IFormatProvider formatProvider)
    {
      // The components are formatted with the provider's default number format.
      return String.Format(formatProvider
        , "Red:{0} Green:{1} Blue:{2} Alpha:{3}", R, G, B, A);
    }


    /// <summary>
    /// Creates and formats a string value that represents this instance.
    /// </summary>
    /// <param name="format">The provided format parameter follows the same rules as the
    /// format parameter of the value type being invoked. See Remarks.</param>
    /// <param name="formatProvider">The format provider used to format 
    /// the returned string.
    /// </param>
    /// <returns>A string representation</returns>
    public string ToString(string format, IFormatProvider formatProvider)
    {
      // A null format falls back to the provider-only overload, so the provider is still used.
      if (format == null)
        return ToString(formatProvider);

      // Both the numbers and the surrounding template use formatProvider.
      return String.Format(formatProvider
        , "Red:{0} Green:{1} Blue:{2} Alpha:{3}", R.ToString(format, formatProvider)
        , G.ToString(format, formatProvider)
        , B.ToString(format, formatProvider)
        , A.ToString(format, formatProvider));
    }

    #region IEquatable<PaletteColor> Members

    /// <summary>
    /// Returns a hash code of this structure.
    /// </summary>
    /// <returns>Hash code.</returns>
    public override int GetHashCode()
    {
      // The packed value is the hash, so equal colors always hash equally, consistent with Equals.
      return Value;
    }

    /// <summary>
    /// Indicates whether this instance is equivalent of another.
    /// </summary>
    /// <param name="other">Structure to compare.</param>
    /// <returns>true if structures are equal; otherwise, false.</returns>
    public bool Equals(PaletteColor other)
    {
      return Value == other.Value;
    }

    /// <summary>
    /// Indicates whether this instance is equivalent of another.
    /// </summary>
    /// <param name="value">Structure to compare.</param>
    /// <returns>true if structures are equal; otherwise, false.</returns>
    public override bool Equals(object value)
    {
      // A boxed value of any other type, including Color, is never equal to a PaletteColor.
      return value is PaletteColor && Value == ((PaletteColor)value).Value;
    }

    #endregion

    #region Predefined color constants (COLORREF)
    /// <summary>
    /// Represents palette color with zero value.
    /// </summary>
    public static readonly PaletteColor Empty = new PaletteColor();

    /// <summary>
    /// Represents a transparent color  (0x00FFFFFF).
    /// </summary>
    public static readonly PaletteColor Transparent = new PaletteColor(0x00FFFFFFu);
    /// <summary>
    /// Represents the color AliceBlue  (0xFFF0F8FF).
    /// </summary>
    public static readonly PaletteColor AliceBlue = new PaletteColor(0xFFF0F8FFu);
    /// <summary>
    /// Represents the color AntiqueWhite  (0xFFFAEBD7).
    /// </summary>
    public static readonly PaletteColor AntiqueWhite = new PaletteColor(0xFFFAEBD7u);
    /// <summary>
    /// Represents the color Aqua  (0xFF00FFFF).
    /// </summary>
    public static readonly PaletteColor Aqua = new PaletteColor(0xFF00FFFFu);
    /// <summary>
    /// Represents the color Aquamarine  (0xFF7FFFD4).
    /// </summary>
    public static readonly PaletteColor Aquamarine = new PaletteColor(0xFF7FFFD4u);
    /// <summary>
    /// Represents the color Azure  (0xFFF0FFFF).
    /// </summary>
    public static readonly PaletteColor Azure = new PaletteColor(0xFFF0FFFFu);
    /// <summary>
    /// Represents the color Beige  (0xFFF5F5DC).
    /// </summary>
    public static readonly PaletteColor Beige = new PaletteColor(0xFFF5F5DCu);
    /// <summary>
    /// Represents the color Bisque  (0xFFFFE4C4).
    /// </summary>
    public static readonly PaletteColor Bisque = new PaletteColor(0xFFFFE4C4u);
    /// <summary>
    /// Represents the color Black  (0xFF000000).
    /// </summary>
    public static readonly PaletteColor Black = new PaletteColor(0xFF000000u);
    /// <summary>
    /// Represents the color BlanchedAlmond  (0xFFFFEBCD).
    /// </summary>
    public static readonly PaletteColor BlanchedAlmond = new PaletteColor(0xFFFFEBCDu);
    /// <summary>
    /// Represents the color Blue  (0xFF0000FF).
    /// </summary>
    public static readonly PaletteColor Blue = new PaletteColor(0xFF0000FFu);
    /// <summary>
    /// Represents the color BlueViolet  (0xFF8A2BE2).
    /// </summary>
    public static readonly PaletteColor BlueViolet = new PaletteColor(0xFF8A2BE2u);
    /// <summary>
    /// Represents the color Brown  (0xFFA52A2A).
    /// </summary>
    public static readonly PaletteColor Brown = new PaletteColor(0xFFA52A2Au);
    /// <summary>
    /// Represents the color BurlyWood  (0xFFDEB887).
    /// </summary>
    public static readonly PaletteColor BurlyWood = new PaletteColor(0xFFDEB887u);
    /// <summary>
    /// Represents the color CadetBlue  (0xFF5F9EA0).
    /// </summary>
    public static readonly PaletteColor CadetBlue = new PaletteColor(0xFF5F9EA0u);
    /// <summary>
    /// Represents the color Chartreuse  (0xFF7FFF00).
    /// </summary>
    public static readonly PaletteColor Chartreuse = new PaletteColor(0xFF7FFF00u);
    /// <summary>
    /// Represents the color Chocolate  (0xFFD2691E).
    /// </summary>
    public static readonly PaletteColor Chocolate = new PaletteColor(0xFFD2691Eu);
    /// <summary>
    /// Represents the color Coral  (0xFFFF7F50).
    /// </summary>
    public static readonly PaletteColor Coral = new PaletteColor(0xFFFF7F50u);
    /// <summary>
    /// Represents the color CornflowerBlue  (0xFF6495ED).
    /// </summary>
    public static readonly PaletteColor CornflowerBlue = new PaletteColor(0xFF6495EDu);
    /// <summary>
    /// Represents the color Cornsilk  (0xFFFFF8DC).
    /// </summary>
    public static readonly PaletteColor Cornsilk = new PaletteColor(0xFFFFF8DCu);
    /// <summary>
    /// Represents the color Crimson  (0xFFDC143C).
    /// </summary>
    public static readonly PaletteColor Crimson = new PaletteColor(0xFFDC143Cu);
    /// <summary>
    /// Represents the color Cyan  (0xFF00FFFF).
    /// </summary>
    public static readonly PaletteColor Cyan = new PaletteColor(0xFF00FFFFu);
    /// <summary>
    /// Represents the color DarkBlue  (0xFF00008B).
    /// </summary>
    public static readonly PaletteColor DarkBlue = new PaletteColor(0xFF00008Bu);
    /// <summary>
    /// Represents the color DarkCyan  (0xFF008B8B).
    /// </summary>
    public static readonly PaletteColor DarkCyan = new PaletteColor(0xFF008B8Bu);
    /// <summary>
    /// Represents the color DarkGoldenrod  (0xFFB8860B).
    /// </summary>
    public static readonly PaletteColor DarkGoldenrod = new PaletteColor(0xFFB8860Bu);
    /// <summary>
    /// Represents the color DarkGray  (0xFFA9A9A9).
    /// </summary>
    public static readonly PaletteColor DarkGray = new PaletteColor(0xFFA9A9A9u);
    /// <summary>
    /// Represents the color DarkGreen  (0xFF006400).
    /// </summary>
    public static readonly PaletteColor DarkGreen = new PaletteColor(0xFF006400u);
    /// <summary>
    /// Represents the color DarkKhaki  (0xFFBDB76B).
    /// </summary>
    public static readonly PaletteColor DarkKhaki = new PaletteColor(0xFFBDB76Bu);
    /// <summary>
    /// Represents the color DarkMagenta  (0xFF8B008B).
    /// </summary>
    public static readonly PaletteColor DarkMagenta = new PaletteColor(0xFF8B008Bu);
    /// <summary>
    /// Represents the color DarkOliveGreen  (0xFF556B2F).
    /// </summary>
    public static readonly PaletteColor DarkOliveGreen = new PaletteColor(0xFF556B2Fu);
    /// <summary>
    /// Represents the color DarkOrange  (0xFFFF8C00).
    /// </summary>
    public static readonly PaletteColor DarkOrange = new PaletteColor(0xFFFF8C00u);
    /// <summary>
    /// Represents the color DarkOrchid  (0xFF9932CC).
    /// </summary>
    public static readonly PaletteColor DarkOrchid = new PaletteColor(0xFF9932CCu);
    /// <summary>
    /// Represents the color DarkRed  (0xFF8B0000).
    /// </summary>
    public static readonly PaletteColor DarkRed = new PaletteColor(0xFF8B0000u);
    /// <summary>
    /// Represents the color DarkSalmon  (0xFFE9967A).
    /// </summary>
    public static readonly PaletteColor DarkSalmon = new PaletteColor(0xFFE9967Au);
    /// <summary>
    /// Represents the color DarkSeaGreen  (0xFF8FBC8B).
    /// </summary>
    public static readonly PaletteColor DarkSeaGreen = new PaletteColor(0xFF8FBC8Bu);
    /// <summary>
    /// Represents the color DarkSlateBlue  (0xFF483D8B).
    /// </summary>
    public static readonly PaletteColor DarkSlateBlue = new PaletteColor(0xFF483D8Bu);
    /// <summary>
    /// Represents the color DarkSlateGray  (0xFF2F4F4F).
    /// </summary>
    public static readonly PaletteColor DarkSlateGray = new PaletteColor(0xFF2F4F4Fu);
    /// <summary>
    /// Represents the color DarkTurquoise  (0xFF00CED1).
    /// </summary>
    public static readonly PaletteColor DarkTurquoise = new PaletteColor(0xFF00CED1u);
    /// <summary>
    /// Represents the color DarkViolet  (0xFF9400D3).
    /// </summary>
    public static readonly PaletteColor DarkViolet = new PaletteColor(0xFF9400D3u);
    /// <summary>
    /// Represents the color DeepPink  (0xFFFF1493).
    /// </summary>
    public static readonly PaletteColor DeepPink = new PaletteColor(0xFFFF1493u);
    /// <summary>
    /// Represents the color DeepSkyBlue  (0xFF00BFFF).
    /// </summary>
    public static readonly PaletteColor DeepSkyBlue = new PaletteColor(0xFF00BFFFu);
    /// <summary>
    /// Represents the color DimGray  (0xFF696969).
    /// </summary>
    public static readonly PaletteColor DimGray = new PaletteColor(0xFF696969u);
    /// <summary>
    /// Represents the color DodgerBlue  (0xFF1E90FF).
    /// </summary>
    public static readonly PaletteColor DodgerBlue = new PaletteColor(0xFF1E90FFu);
    /// <summary>
    /// Represents the color Firebrick  (0xFFB22222).
    /// </summary>
    public static readonly PaletteColor Firebrick = new PaletteColor(0xFFB22222u);
    /// <summary>
    /// Represents the color FloralWhite  (0xFFFFFAF0).
    /// </summary>
    public static readonly PaletteColor FloralWhite = new PaletteColor(0xFFFFFAF0u);
    /// <summary>
    /// Represents the color ForestGreen  (0xFF228B22).
    /// </summary>
    public static readonly PaletteColor ForestGreen = new PaletteColor(0xFF228B22u);
    /// <summary>
    /// Represents the color Fuchsia  (0xFFFF00FF).
    /// </summary>
    public static readonly PaletteColor Fuchsia = new PaletteColor(0xFFFF00FFu);
    /// <summary>
    /// Represents the color Gainsboro  (0xFFDCDCDC).
    /// </summary>
    public static readonly PaletteColor Gainsboro = new PaletteColor(0xFFDCDCDCu);
    /// <summary>
    /// Represents the color GhostWhite  (0xFFF8F8FF).
    /// </summary>
    public static readonly PaletteColor GhostWhite = new PaletteColor(0xFFF8F8FFu);
    /// <summary>
    /// Represents the color Gold  (0xFFFFD700).
    /// </summary>
    public static readonly PaletteColor Gold = new PaletteColor(0xFFFFD700u);
    /// <summary>
    /// Represents the color Goldenrod  (0xFFDAA520).
    /// </summary>
    public static readonly PaletteColor Goldenrod = new PaletteColor(0xFFDAA520u);
    /// <summary>
    /// Represents the color Gray  (0xFF808080).
    /// </summary>
    public static readonly PaletteColor Gray = new PaletteColor(0xFF808080u);
    /// <summary>
    /// Represents the color Green  (0xFF008000).
    /// </summary>
    public static readonly PaletteColor Green = new PaletteColor(0xFF008000u);
    /// <summary>
    /// Represents the color GreenYellow  (0xFFADFF2F).
    /// </summary>
    public static readonly PaletteColor GreenYellow = new PaletteColor(0xFFADFF2Fu);
    /// <summary>
    /// Represents the color Honeydew  (0xFFF0FFF0).
    /// </summary>
    public static readonly PaletteColor Honeydew = new PaletteColor(0xFFF0FFF0u);
    /// <summary>
    /// Represents the color HotPink  (0xFFFF69B4).
    /// </summary>
    public static readonly PaletteColor HotPink = new PaletteColor(0xFFFF69B4u);
    /// <summary>
    /// Represents the color IndianRed  (0xFFCD5C5C).
    /// </summary>
    public static readonly PaletteColor IndianRed = new PaletteColor(0xFFCD5C5Cu);
    /// <summary>
    /// Represents the color Indigo  (0xFF4B0082).
    /// </summary>
    public static readonly PaletteColor Indigo = new PaletteColor(0xFF4B0082u);
    /// <summary>
    /// Represents the color Ivory  (0xFFFFFFF0).
    /// </summary>
    public static readonly PaletteColor Ivory = new PaletteColor(0xFFFFFFF0u);
    /// <summary>
    /// Represents the color Khaki  (0xFFF0E68C).
    /// </summary>
    public static readonly PaletteColor Khaki = new PaletteColor(0xFFF0E68Cu);
    /// <summary>
    /// Represents the color Lavender  (0xFFE6E6FA).
    /// </summary>
    public static readonly PaletteColor Lavender = new PaletteColor(0xFFE6E6FAu);
    /// <summary>
    /// Represents the color LavenderBlush  (0xFFFFF0F5).
    /// </summary>
    public static readonly PaletteColor LavenderBlush = new PaletteColor(0xFFFFF0F5u);
    /// <summary>
    /// Represents the color LawnGreen  (0xFF7CFC00).
    /// </summary>
    public static readonly PaletteColor LawnGreen = new PaletteColor(0xFF7CFC00u);
    /// <summary>
    /// Represents the color LemonChiffon  (0xFFFFFACD).
    /// </summary>
    public static readonly PaletteColor LemonChiffon = new PaletteColor(0xFFFFFACDu);
    /// <summary>
    /// Represents the color LightBlue  (0xFFADD8E6).
    /// </summary>
    public static readonly PaletteColor LightBlue = new PaletteColor(0xFFADD8E6u);
    /// <summary>
    /// Represents the color LightCoral  (0xFFF08080).
    /// </summary>
    public static readonly PaletteColor LightCoral = new PaletteColor(0xFFF08080u);
    /// <summary>
    /// Represents the color LightCyan  (0xFFE0FFFF).
    /// </summary>
    public static readonly PaletteColor LightCyan = new PaletteColor(0xFFE0FFFFu);
    /// <summary>
    /// Represents the color LightGoldenrodYellow  (0xFFFAFAD2).
    /// </summary>
    public static readonly PaletteColor LightGoldenrodYellow = new PaletteColor(0xFFFAFAD2u);
    /// <summary>
    /// Represents the color LightGray  (0xFFD3D3D3).
    /// </summary>
    public static readonly PaletteColor LightGray = new PaletteColor(0xFFD3D3D3u);
    /// <summary>
    /// Represents the color LightGreen  (0xFF90EE90).
    /// </summary>
    public static readonly PaletteColor LightGreen = new PaletteColor(0xFF90EE90u);
    /// <summary>
    /// Represents the color LightPink  (0xFFFFB6C1).
    /// </summary>
    public static readonly PaletteColor LightPink = new PaletteColor(0xFFFFB6C1u);
    /// <summary>
    /// Represents the color LightSalmon  (0xFFFFA07A).
    /// </summary>
    public static readonly PaletteColor LightSalmon = new PaletteColor(0xFFFFA07Au);
    /// <summary>
    /// Represents the color LightSeaGreen  (0xFF20B2AA).
    /// </summary>
    public static readonly PaletteColor LightSeaGreen = new PaletteColor(0xFF20B2AAu);
    /// <summary>
    /// Represents the color LightSkyBlue  (0xFF87CEFA).
    /// </summary>
    public static readonly PaletteColor LightSkyBlue = new PaletteColor(0xFF87CEFAu);
    /// <summary>
    /// Represents the color LightSlateGray  (0xFF778899).
    /// </summary>
    public static readonly PaletteColor LightSlateGray = new PaletteColor(0xFF778899u);
    /// <summary>
    /// Represents the color LightSteelBlue  (0xFFB0C4DE).
    /// </summary>
    public static readonly PaletteColor LightSteelBlue = new PaletteColor(0xFFB0C4DEu);
    /// <summary>
    /// Represents the color LightYellow  (0xFFFFFFE0).
    /// </summary>
    public static readonly PaletteColor LightYellow = new PaletteColor(0xFFFFFFE0u);
    /// <summary>
    /// Represents the color Lime  (0xFF00FF00).
    /// </summary>
    public static readonly PaletteColor Lime = new PaletteColor(0xFF00FF00u);
    /// <summary>
    /// Represents the color LimeGreen  (0xFF32CD32).
    /// </summary>
    public static readonly PaletteColor LimeGreen = new PaletteColor(0xFF32CD32u);
    /// <summary>
    /// Represents the color Linen  (0xFFFAF0E6).
    /// </summary>
    public static readonly PaletteColor Linen = new PaletteColor(0xFFFAF0E6u);
    /// <summary>
    /// Represents the color Magenta  (0xFFFF00FF).
    /// </summary>
    public static readonly PaletteColor Magenta = new PaletteColor(0xFFFF00FFu);
    /// <summary>
    /// Represents the color Maroon  (0xFF800000).
    /// </summary>
    public static readonly PaletteColor Maroon = new PaletteColor(0xFF800000u);
    /// <summary>
    /// Represents the color MediumAquamarine  (0xFF66CDAA).
    /// </summary>
    public static readonly PaletteColor MediumAquamarine = new PaletteColor(0xFF66CDAAu);
    /// <summary>
    /// Represents the color MediumBlue  (0xFF0000CD).
    /// </summary>
    public static readonly PaletteColor MediumBlue = new PaletteColor(0xFF0000CDu);
    /// <summary>
    /// Represents the color MediumOrchid  (0xFFBA55D3).
    /// </summary>
    public static readonly PaletteColor MediumOrchid = new PaletteColor(0xFFBA55D3u);
    /// <summary>
    /// Represents the color MediumPurple  (0xFF9370DB).
    /// </summary>
    public static readonly PaletteColor MediumPurple = new PaletteColor(0xFF9370DBu);
    /// <summary>
    /// Represents the color MediumSeaGreen  (0xFF3CB371).
    /// </summary>
    public static readonly PaletteColor MediumSeaGreen = new PaletteColor(0xFF3CB371u);
    /// <summary>
    /// Represents the color MediumSlateBlue  (0xFF7B68EE).
    /// </summary>
    public static readonly PaletteColor MediumSlateBlue = new PaletteColor(0xFF7B68EEu);
    /// <summary>
    /// Represents the color MediumSpringGreen  (0xFF00FA9A).
    /// </summary>
    public static readonly PaletteColor MediumSpringGreen = new PaletteColor(0xFF00FA9Au);
    /// <summary>
    /// Represents the color MediumTurquoise  (0xFF48D1CC).
    /// </summary>
    public static readonly PaletteColor MediumTurquoise = new PaletteColor(0xFF48D1CCu);
    /// <summary>
    /// Represents the color MediumVioletRed  (0xFFC71585).
    /// </summary>
    public static readonly PaletteColor MediumVioletRed = new PaletteColor(0xFFC71585u);
    /// <summary>
    /// Represents the color MidnightBlue  (0xFF191970).
    /// </summary>
    public static readonly PaletteColor MidnightBlue = new PaletteColor(0xFF191970u);
    /// <summary>
    /// Represents the color MintCream  (0xFFF5FFFA).
    /// </summary>
    public static readonly PaletteColor MintCream = new PaletteColor(0xFFF5FFFAu);
    /// <summary>
    /// Represents the color MistyRose  (0xFFFFE4E1).
    /// </summary>
    public static readonly PaletteColor MistyRose = new PaletteColor(0xFFFFE4E1u);
    /// <summary>
    /// Represents the color Moccasin  (0xFFFFE4B5).
    /// </summary>
    public static readonly PaletteColor Moccasin = new PaletteColor(0xFFFFE4B5u);
    /// <summary>
    /// Represents the color NavajoWhite  (0xFFFFDEAD).
    /// </summary>
    public static readonly PaletteColor NavajoWhite = new PaletteColor(0xFFFFDEADu);
    /// <summary>
    /// Represents the color Navy  (0xFF000080).
    /// </summary>
    public static readonly PaletteColor Navy = new PaletteColor(0xFF000080u);
    /// <summary>
    /// Represents the color OldLace  (0xFFFDF5E6).
    /// </summary>
    public static readonly PaletteColor OldLace = new PaletteColor(0xFFFDF5E6u);
    /// <summary>
    /// Represents the color Olive  (0xFF808000).
    /// </summary>
    public static readonly PaletteColor Olive = new PaletteColor(0xFF808000u);
    /// <summary>
    /// Represents the color OliveDrab  (0xFF6B8E23).
    /// </summary>
    public static readonly PaletteColor OliveDrab = new PaletteColor(0xFF6B8E23u);
    /// <summary>
    /// Represents the color Orange  (0xFFFFA500).
    /// </summary>
    public static readonly PaletteColor Orange = new PaletteColor(0xFFFFA500u);
    /// <summary>
    /// Represents the color OrangeRed  (0xFFFF4500).
    /// </summary>
    public static readonly PaletteColor OrangeRed = new PaletteColor(0xFFFF4500u);
    /// <summary>
    /// Represents the color Orchid  (0xFFDA70D6).
    /// </summary>
    public static readonly PaletteColor Orchid = new PaletteColor(0xFFDA70D6u);
    /// <summary>
    /// Represents the color PaleGoldenrod  (0xFFEEE8AA).
    /// </summary>
    public static readonly PaletteColor PaleGoldenrod = new PaletteColor(0xFFEEE8AAu);
    /// <summary>
    /// Represents the color PaleGreen  (0xFF98FB98).
    /// </summary>
    public static readonly PaletteColor PaleGreen = new PaletteColor(0xFF98FB98u);
    /// <summary>
    /// Represents the color PaleTurquoise  (0xFFAFEEEE).
    /// </summary>
    public static readonly PaletteColor PaleTurquoise = new PaletteColor(0xFFAFEEEEu);
    /// <summary>
    /// Represents the color PaleVioletRed  (0xFFDB7093).
    /// </summary>
    public static readonly PaletteColor PaleVioletRed = new PaletteColor(0xFFDB7093u);
    /// <summary>
    /// Represents the color PapayaWhip  (0xFFFFEFD5).
    /// </summary>
    public static readonly PaletteColor PapayaWhip = new PaletteColor(0xFFFFEFD5u);
    /// <summary>
    /// Represents the color PeachPuff  (0xFFFFDAB9).
    /// </summary>
    public static readonly PaletteColor PeachPuff = new PaletteColor(0xFFFFDAB9u);
    /// <summary>
    /// Represents the color Peru  (0xFFCD853F).
    /// </summary>
    public static readonly PaletteColor Peru = new PaletteColor(0xFFCD853Fu);
    /// <summary>
    /// Represents the color Pink  (0xFFFFC0CB).
    /// </summary>
    public static readonly PaletteColor Pink = new PaletteColor(0xFFFFC0CBu);
    /// <summary>
    /// Represents the color Plum  (0xFFDDA0DD).
    /// </summary>
    public static readonly PaletteColor Plum = new PaletteColor(0xFFDDA0DDu);
    /// <summary>
    /// Represents the color PowderBlue  (0xFFB0E0E6).
    /// </summary>
    public static readonly PaletteColor PowderBlue = new PaletteColor(0xFFB0E0E6u);
    /// <summary>
    /// Represents the color Purple  (0xFF800080).
    /// </summary>
    public static readonly PaletteColor Purple = new PaletteColor(0xFF800080u);
    /// <summary>
    /// Represents the color Red  (0xFFFF0000).
    /// </summary>
    public static readonly PaletteColor Red = new PaletteColor(0xFFFF0000u);
    /// <summary>
    /// Represents the color RosyBrown  (0xFFBC8F8F).
    /// </summary>
    public static readonly PaletteColor RosyBrown = new PaletteColor(0xFFBC8F8Fu);
    /// <summary>
    /// Represents the color RoyalBlue  (0xFF4169E1).
    /// </summary>
    public static readonly PaletteColor RoyalBlue = new PaletteColor(0xFF4169E1u);
    /// <summary>
    /// Represents the color SaddleBrown  (0xFF8B4513).
    /// </summary>
    public static readonly PaletteColor SaddleBrown = new PaletteColor(0xFF8B4513u);
    /// <summary>
    /// Represents the color Salmon  (0xFFFA8072).
    /// </summary>
    public static readonly PaletteColor Salmon = new PaletteColor(0xFFFA8072u);
    /// <summary>
    /// Represents the color SandyBrown  (0xFFF4A460).
    /// </summary>
    public static readonly PaletteColor SandyBrown = new PaletteColor(0xFFF4A460u);
    /// <summary>
    /// Represents the color SeaGreen  (0xFF2E8B57).
    /// </summary>
    public static readonly PaletteColor SeaGreen = new PaletteColor(0xFF2E8B57u);
    /// <summary>
    /// Represents the color SeaShell  (0xFFFFF5EE).
    /// </summary>
    public static readonly PaletteColor SeaShell = new PaletteColor(0xFFFFF5EEu);
    /// <summary>
    /// Represents the color Sienna  (0xFFA0522D).
    /// </summary>
    public static readonly PaletteColor Sienna = new PaletteColor(0xFFA0522Du);
    /// <summary>
    /// Represents the color Silver  (0xFFC0C0C0).
    /// </summary>
    public static readonly PaletteColor Silver = new PaletteColor(0xFFC0C0C0u);
    /// <summary>
    /// Represents the color SkyBlue  (0xFF87CEEB).
    /// </summary>
    public static readonly PaletteColor SkyBlue = new PaletteColor(0xFF87CEEBu);
    /// <summary>
    /// Represents the color SlateBlue  (0xFF6A5ACD).
    /// </summary>
    public static readonly PaletteColor SlateBlue = new PaletteColor(0xFF6A5ACDu);
    /// <summary>
    /// Represents the color SlateGray  (0xFF708090).
    /// </summary>
    public static readonly PaletteColor SlateGray = new PaletteColor(0xFF708090u);
    /// <summary>
    /// Represents the color Snow  (0xFFFFFAFA).
    /// </summary>
    public static readonly PaletteColor Snow = new PaletteColor(0xFFFFFAFAu);
    /// <summary>
    /// Represents the color SpringGreen  (0xFF00FF7F).
    /// </summary>
    public static readonly PaletteColor SpringGreen = new PaletteColor(0xFF00FF7Fu);
    /// <summary>
    /// Represents the color SteelBlue  (0xFF4682B4).
    /// </summary>
    public static readonly PaletteColor SteelBlue = new PaletteColor(0xFF4682B4u);
    /// <summary>
    /// Represents the color Tan  (0xFFD2B48C).
    /// </summary>
    public static readonly PaletteColor Tan = new PaletteColor(0xFFD2B48Cu);
    /// <summary>
    /// Represents the color Teal  (0xFF008080).
    /// </summary>
    public static readonly PaletteColor Teal = new PaletteColor(0xFF008080u);
    /// <summary>
    /// Represents the color Thistle  (0xFFD8BFD8).
    /// </summary>
    public static readonly PaletteColor Thistle = new PaletteColor(0xFFD8BFD8u);
    /// <summary>
    /// Represents the color Tomato  (0xFFFF6347).
    /// </summary>
    public static readonly PaletteColor Tomato = new PaletteColor(0xFFFF6347u);
    /// <summary>
    /// Represents the color Turquoise  (0xFF40E0D0).
    /// </summary>
    public static readonly PaletteColor Turquoise = new PaletteColor(0xFF40E0D0u);
    /// <summary>
    /// Represents the color Violet  (0xFFEE82EE).
    /// </summary>
    public static readonly PaletteColor Violet = new PaletteColor(0xFFEE82EEu);
    /// <summary>
    /// Represents the color Wheat  (0xFFF5DEB3).
    /// </summary>
    public static readonly PaletteColor Wheat = new PaletteColor(0xFFF5DEB3u);
    /// <summary>
    /// Represents the color White  (0xFFFFFFFF).
    /// </summary>
    public static readonly PaletteColor White = new PaletteColor(0xFFFFFFFFu);
    /// <summary>
    /// Represents the color WhiteSmoke  (0xFFF5F5F5).
    /// </summary>
    public static readonly PaletteColor WhiteSmoke = new PaletteColor(0xFFF5F5F5u);
    /// <summary>
    /// Represents the color Yellow  (0xFFFFFF00).
    /// </summary>
    public static readonly PaletteColor Yellow = new PaletteColor(0xFFFFFF00u);
    /// <summary>
    /// Represents the color YellowGreen  (0xFF9ACD32).
    /// </summary>
    public static readonly PaletteColor YellowGreen = new PaletteColor(0xFF9ACD32u);
    #endregion
  }
}
