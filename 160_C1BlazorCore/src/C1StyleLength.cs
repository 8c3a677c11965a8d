using System.Linq;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Unit of length.
    /// </summary>
    public enum C1StyleLengthKind
    {
        /// <summary>
        /// Auto.
        /// </summary>
        Auto,

        /// <summary>
        /// IntrinsicMinimum.
        /// </summary>
        MinContent,

        /// <summary>
        /// IntrinsicPreferred.
        /// </summary>
        MaxContent,

        /// <summary>
        /// Length.
        /// </summary>
        Length,

        /// <summary>
        /// Inherits this property from its parent element.
        /// </summary>
        Inherit
    }

    /// <summary>
    /// Abstract for unit of length.
    /// </summary>
    public enum C1StyleLengthUnit
    {
        #region unit definition
        /// <summary>
        /// One pixel.
        /// </summary>
        PX,

        /// <summary>
        /// Centimeter.
        /// </summary>
        CM,

        /// <summary>
        /// Millimeter.
        /// </summary>
        MM,

        /// <summary>
        /// Inch.
        /// </summary>
        IN,

        /// <summary>
        /// Point.
        /// </summary>
        PT,

        /// <summary>
        /// Pica.
        /// </summary>
        PC,

        /// <summary>
        /// Relative to the font-size on the affected element.
        /// </summary>
        EM,

        /// <summary>
        /// Relative to the x-height on the affected element.
        /// </summary>
        EX,

        /// <summary>
        /// Relative to the width of the '0' (ZERO, U+0030) glyph of the element’s font.
        /// </summary>
        CH,

        /// <summary>
        /// Relative to the font-size of the root element.
        /// </summary>
        REM,

        /// <summary>
        /// Relative to 1% of the width of the viewport’s initial containing block.
        /// </summary>
        VW,

        /// <summary>
        /// Relative to 1% of the height of the viewport’s initial containing block.
        /// </summary>
        VH,

        /// <summary>
        /// Relative to 1% of the viewport’s initial containing block’s smaller dimension.
        /// </summary>
        VMIN,

        /// <summary>
        /// Relative to 1% of the viewport’s initial containing block’s larger dimension.
        /// </summary>
        VMAX,


        /// <summary>
        /// Percentage of parent size value.
        /// </summary>
        PERCENTAGE,
        #endregion
    }
}
