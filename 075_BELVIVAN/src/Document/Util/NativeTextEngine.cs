/*
 * Contracts that connect the document's text model to a DirectWrite-based layout. An owner
 * supplies the factory, the default font and the fallback fonts. A measurement context creates or
 * exposes a text layout along with its DPI. A format describes font, culture, direction,
 * decoration and colors. A range exposes a run's font face, bidi level, sideways flag, baseline
 * offset and font properties, as well as a GDI font name and style.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace BELVIVAN.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1DXTextLayoutOwner
    {
        C1.Util.DX.DirectWrite.Factory Factory { get; }
        string DefaultFont { get; }
        string[] FallbackFonts { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1TextMeasurementContext
    {
        C1TextLayout CreateTextLayout();
        C1TextLayout TextLayout { get; }

        double DpiX { get; }
        double DpiY { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1FontFaceProvider
    {
        C1.Util.DX.DirectWrite.FontFace GetFontFace();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1TextFormat
    {
        /// <summary>
        /// Font is the only settable member; every other format property is read-only.
        /// </summary>
        IC1FontFaceProvider Font { get; set; }
        string FontName { get; }
        C1FontWeight FontWeight { get; }
        C1FontStyle FontStyle { get; }
        C1FontStretch FontStretch { get; }
        float FontSize { get; }
        System.Globalization.CultureInfo Culture { get; }
        /// <summary>
        /// Nullable, so null gives no direction instead of forcing left-to-right or right-to-left.
        /// </summary>
        bool? RightToLeft { get; }
        C1TextDecoration TextDecoration { get; }

        Color BackColor { get; }
        C1Brush Brush { get; }
        Color ForeColor { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1TextRange
    {
        /// <summary>
        /// The font face is available both as a raw pointer and as a wrapped object.
        /// </summary>
        IntPtr GetFontFacePtr();
        C1.Util.DX.DirectWrite.FontFace GetFontFace();

        bool IsSideways { get; }
        /// <summary>
        /// In the Unicode bidirectional algorithm, odd embedding levels run right-to-left and even
        /// levels run left-to-right.
        /// </summary>
        byte BidiLevel { get; }
        double GetBaseLineOffset();

        float FontEmSize { get; }
        string DWFontFamilyName { get; }
        C1FontStyle DWFontStyle { get; }
        C1FontWeight DWFontWeight { get; }
        C1FontStretch DWFontStretch { get; }

        // GDI dirty hacks:
        string GdiFontName { get; }
        /// <summary>
        /// This is System.Drawing.FontStyle, not the FontStyle flag enum declared in this
        /// namespace.
        /// </summary>
        System.Drawing.FontStyle GdiFontStyle { get; }
    }
}
