namespace C1.Pdf.Reader {
    using System.Drawing;

    /// <summary>
    /// Specifies the color space for the <see cref="PdfColor" />.
    /// </summary>
    internal enum ColorSpace
        : int {
        /// <summary>
        /// Specifies the unknown colorspace.
        /// </summary>
        Unknown       = 0,

        /// <summary>
        /// Specifies the YCbCr color space.
        /// </summary>
        YCbCr = 1,

        /// <summary>
        /// Specifies the YCbCrK color space.
        /// </summary>
        YCbCrK = 2,

        /// <summary>
        /// Specifies the gray color space.
        /// </summary>
        Gray = 10,
        
        /// <summary>
        /// Specifies the RGB color space.
        /// </summary>
        RGB = 20,

        /// <summary>
        /// Specifies the CMYK color space.
        /// </summary>
        CMYK = 30,

        /// <summary>
        /// Specifies the undefined or unknown color space.
        /// </summary>
        Undefined = 100,
        
        /// <summary>
        /// Specifies the separation color space.
        /// </summary>
        Separation = 101,
        
        /// <summary>
        /// Specifies the pattern color space.
        /// </summary>
        Pattern = 102,
        
        /// <summary>
        /// Specifies the deviceN color space.
        /// </summary>
        DeviceN = 103,
        
        /// <summary>
        /// Specifies the unsupported color space.
        /// </summary>
        Unsupported = 104
    }

    /// <summary>
    /// Determines the color and the color space for the PDF object.
    /// </summary>
    internal struct PdfColor {
        /// <summary>
        /// Specifies the color space.
        /// </summary>
        public ColorSpace ColorSpace;

        /// <summary>
        /// Specifies the color value.
        /// </summary>
        public Color Color;
    }

    /// <summary>
    /// Specifies the rule to determine whether a given point is inside a path or not.
    /// </summary>
    internal enum PdfFillRule
        : int {
        /// <summary>
        /// Specifies the even-odd rule. 
        /// </summary>
        EvenOdd,

        /// <summary>
        /// Specifies the nonzero winding number rule. 
        /// </summary>
        Nonzero,
    }

    /// <summary>
    /// Specifies the line end cap style to use in stroking a path.
    /// </summary>
    internal enum PdfLineCapStyle
        : int {
        /// <summary>
        /// The stroke is squared off at the endpoint of the path. There is no projection
        /// beyond the end of the path.
        /// </summary>
        Butt,

        /// <summary>
        /// A semicircular arc with a diameter equal to the line width is stroked
        /// around the endpoint and is filled in.
        /// </summary>
        Round,

        /// <summary>
        /// The stroke continues beyond the endpoint of the path for a distance equal to half the line
        /// width and is squared off.
        /// </summary>
        ProjectingSquare
    }

    /// <summary>
    /// Specifies the line join style to use in stroking a path.
    /// </summary>
    internal enum PdfLineJoinStyle
        : int {
        /// <summary>
        /// The outer edges of the strokes for the two segments are extended until they meet at an angle,
        /// as in a picture frame.
        /// </summary>
        Miter,

        /// <summary>
        /// An arc of a circle with a diameter equal to the line width is stroked around the
        /// point where the two segments meet, connecting the outer edges of the strokes for the two
        /// segments.
        /// </summary>
        Round,

        /// <summary>
        /// The two segments are finished with butt caps.
        /// </summary>
        Bevel
    }

    /// <summary>
    /// Specifies the highlighting effect when the mouse button is pressed while the cursor is in
    /// an active area.
    /// </summary>
    internal enum PdfLinkHighlightingMode
        : int {
        /// <summary>
        /// No visual emphasis when the mouse button is pressed.
        /// </summary>
        None,

        /// <summary>
        /// Invert the colors used to display the contents of the link rectangle.
        /// </summary>
        Invert,

        /// <summary>
        /// Invert the link's border.
        /// </summary>
        Outline,

        /// <summary>
        /// Display the link as if it were "pushed" below the surface of the page.
        /// </summary>
        Push
    }

    /// <summary>
    /// Represents the method that will handle the <see cref="PdfPage.BeginParse" />
    /// and <see cref="PdfPage.EndParse" />.
    /// </summary>
    internal delegate void PdfPageOperatorDelegate(PdfPageParserBase pageParser);
}
