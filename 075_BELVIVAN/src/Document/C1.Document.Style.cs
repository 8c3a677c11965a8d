using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Specifies how to justify text within rich text box paragraphs.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum AlignVertEnum
    {
        /// <summary>
        /// The text is aligned to the top of the text box that contains it. Equivalent of .NET <see cref="VerticalAlignment.Top"/> enumeration value.
        /// </summary>
        Top,
        /// <summary>
        /// The text is aligned to the middle between the top and bottom bounds of the text box that contains it. Equivalent of
        /// .NET <see cref="VerticalAlignment.Center"/> enumeration value.
        /// </summary>
        Center,
        /// <summary>
        /// The text is aligned to the bottom of the text box that contains it. Equivalent of .NET <see cref="VerticalAlignment.Bottom"/> enumeration value.
        /// </summary>
        Bottom,
        /// <summary>
        /// The text is spread out to fill the text box that contains it. Equivalent of .NET <see cref="VerticalAlignment.Stretch"/> enumeration value.
        /// </summary>
        Justify,
        // The name the WPF report engine (037) writes for this value (near is the top).
        Near = Top,
    }

    /// <summary>
    /// Specifies how to align text horizontally within a paragraph. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum AlignHorzEnum
    {
        /// <summary>
        /// The text is aligned to near-left. Equal to .NET <see cref="HorizontalAlignment.Left"/> value.
        /// </summary>
        Near,
        /// <summary>
        /// The text is aligned to the horizontal center.
        /// </summary>
        Center,
        /// <summary>
        /// The text is aligned to far-right. Equal to .NET <see cref="HorizontalAlignment.Right"/> value.
        /// </summary>
        Far,
        /// <summary>
        /// The text is evenly spread out to fit line. Equal to .NET <see cref="HorizontalAlignment.Stretch"/> value.
        /// </summary>
        Justify,
        /// <summary>
        /// The text characters are evenly spread out to fit line.
        /// </summary>
        JustifyChars,
        // The names the WPF report engine (037) writes for these values.
        Left = Near, Right = Far, Justified = Justify,
    }

    /// <summary>
    /// Specifies font styles.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1FontStyle
    {
        /// <summary>
        /// Normal font style.
        /// </summary>
        Normal,

        /// <summary>
        /// Slanted font style.
        /// </summary>
        Oblique,

        /// <summary>
        /// Italic font style.
        /// </summary>
        Italic
    }
}
