// Written for the build: the blend modes PdfGraphicsState (src/_GraphicsState.cs) writes, in no part.
namespace C1.Pdf
{
    /// <summary>
    /// How colors painted on a page combine with the colors already there (the PDF blend modes).
    /// </summary>
    public enum BlendMode
    {
        /// <summary>The painted color replaces the backdrop.</summary>
        Normal,
        /// <summary>Multiplies the colors.</summary>
        Multiply,
        /// <summary>Multiplies the complements of the colors.</summary>
        Screen,
        /// <summary>Multiplies or screens, depending on the backdrop.</summary>
        Overlay,
        /// <summary>Keeps the darker of the colors.</summary>
        Darken,
        /// <summary>Keeps the lighter of the colors.</summary>
        Lighten,
        /// <summary>Brightens the backdrop to reflect the painted color.</summary>
        ColorDodge,
        /// <summary>Darkens the backdrop to reflect the painted color.</summary>
        ColorBurn,
        /// <summary>Multiplies or screens, depending on the painted color.</summary>
        HardLight,
        /// <summary>Darkens or lightens, depending on the painted color.</summary>
        SoftLight,
        /// <summary>Subtracts the darker of the colors from the lighter.</summary>
        Difference,
        /// <summary>Like Difference, with lower contrast.</summary>
        Exclusion
    }
}
