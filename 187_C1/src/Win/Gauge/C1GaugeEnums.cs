using System;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Specifies the alignment of gauge items.
    /// Not all gauge items support all alignment types.
    /// </summary>
    [Serializable]
    public enum C1GaugeAlignment
    {
        /// <summary>
        /// Aligns gauge item inside specified bounds.
        /// </summary>
        In,
        /// <summary>
        /// Aligns gauge item outside specified bounds.
        /// </summary>
        Out,
        /// <summary>
        /// Aligns gauge item on borders (actually means used as "Middle").
        /// </summary>
        Center
    }

    /// <summary>
    /// Specifies the style of borders.
    /// </summary>
    [Serializable]
    public enum C1GaugeBorderStyle
    {
        /// <summary>
        /// No border.
        /// </summary>
        None = 0,

        /// <summary>
        /// Solid border.
        /// </summary>
        Solid = 1,

        /// <summary>
        /// Dashed border.
        /// </summary>
        Dash = 2,

        /// <summary>
        /// Dotted border.
        /// </summary>
        Dot = 3,

        /// <summary>
        /// Dashed-dotted border.
        /// </summary>
        DashDot = 4,

        /// <summary>
        /// Dashed-dotted-dotted border.
        /// </summary>
        DashDotDot = 5
    }

    /// <summary>
    /// Specifies the type of brush.
    /// </summary>
    [Serializable]
    public enum C1GaugeBrushType
    {
        /// <summary>
        /// No filling is specified.
        /// </summary>
        None = 0,
        /// <summary>
        /// Solid color is used for filling.
        /// </summary>
        SolidColor = 1,
        /// <summary>
        /// C1GaugeGradientStyle setting is used for filling.
        /// </summary>
        Gradient = 2,
        /// <summary>
        /// Hatch pattern is used for filling.
        /// </summary>
        Hatch = 3,
        /// <summary>
        /// Image file is used for filling.
        /// </summary>
        Texture = 4
    }

    /// <summary>
    /// Specifies the result of clip operation.
    /// </summary>
    [Serializable]
    public enum C1GaugeClipOperation
    {
        /// <summary>
        /// No operation.
        /// </summary>
        None = 0,
        /// <summary>
        /// Region is updated to include only areas that selected by last operation.
        /// </summary>
        Replace = 1,
        /// <summary>
        /// Region is updated to include only overlapping area.
        /// </summary>
        Intersect = 2,
        /// <summary>
        /// Region is updated to include all areas.
        /// </summary>
        Union = 3,
        /// <summary>
        /// Region is updated to include areas that not covered by last operation.
        /// </summary>
        Xor = 4,
        /// <summary>
        /// Region is updated to keep only not covered areas.
        /// </summary>
        Exclude = 5,
        /// <summary>
        /// Affects only last operation. It complements the areas covered by last
        /// operation only.
        /// </summary>
        Complement = 6
    }

    /// <summary>
    /// Specifies flip type for item.
    /// </summary>
    [Serializable]
    public enum C1GaugeFlipType
    {
        /// <summary>
        /// No flip.
        /// </summary>
        FlipNone,
        /// <summary>
        /// Flips vertically.
        /// </summary>
        FlipX,
        /// <summary>
        /// Flips horizontally.
        /// </summary>
        FlipY,
        /// <summary>
        /// Flips both X and Y.
        /// </summary>
        FlipXY
    }

    /// <summary>
    /// Specifies gradient direction used for filling.
    /// </summary>
    [Serializable]
    public enum C1GaugeGradientDirection
    {
        /// <summary>
        /// Horizontal direction.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Vertical direction.
        /// </summary>
        Vertical,
        /// <summary>
        /// Forward diagonal direction.
        /// </summary>
        ForwardDiagonal,
        /// <summary>
        /// Backward diagonal direction.
        /// </summary>
        BackwardDiagonal,
        /// <summary>
        /// First start point for filling, and then header point for filling.
        /// </summary>
        RadialInner,
        /// <summary>
        /// First header for filling, and then start point for filling.
        /// </summary>
        RadialOuter,
        /// <summary>
        /// First border for filling, and then border part color for filling.
        /// </summary>
        CornerRay
    }

    /// <summary>
    /// Specifies falloff type for gradiant filling (FalloffGradient is defined).
    /// </summary>
    [Serializable]
    public enum C1GaugeGradientFalloff
    {
        /// <summary>
        /// Constant speed filling.
        /// </summary>
        Plain,
        /// <summary>
        /// Increasingly fast filling.
        /// </summary>
        Triangular,
        /// <summary>
        /// First slow filling, and then quick filling, and then slow filling. finally, the same as Triangular method.
        /// </summary>
        SigmaBell
    }

    /// <summary>
    /// Specifies background image layout in the control.
    /// </summary>
    [Serializable]
    public enum C1GaugeImageLayout
    {
        /// <summary>
        /// No image painting.
        /// </summary>
        None,
        /// <summary>
        /// Image paints again and again.
        /// </summary>
        Tile,
        /// <summary>
        /// Image is painted at center.
        /// </summary>
        Center,
        /// <summary>
        /// Stretches image out inside control with considering aspect ratio.
        /// </summary>
        Stretch,
        /// <summary>
        /// Resizes image without considering aspect ratio.
        /// </summary>
        Zoom
    }

    /// <summary>
    /// Specifies the shape of marks.
    /// </summary>
    [Serializable]
    public enum C1GaugeMarkShape
    {
        /// <summary>
        /// Shape is specified by Shapes property.
        /// </summary>
        Custom,
        /// <summary>
        /// Shape is Rectangle.
        /// </summary>
        Rectangle,
        /// <summary>
        /// Shape is Circle.
        /// </summary>
        Round,
        /// <summary>
        /// Shape is Triangle.
        /// </summary>
        Triangle
    }

    /// <summary>
    /// Specifies the orientation of items.
    /// </summary>
    [Serializable]
    public enum C1GaugeOrientation
    {
        /// <summary>
        /// Items are paint from left to right.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Items are paint from down to up.
        /// </summary>
        Vertical,
    }

    /// <summary>
    /// Specifies the shape of pointers.
    /// </summary>
    [Serializable]
    public enum C1GaugePointerShape
    {
        /// <summary>
        /// Specifies PointerStyle.PointerLength setting at the beginning and header parts to make a shape,
        /// and then sets each points saved Shapes module.
        /// </summary>
        Custom,
        /// <summary>
        /// Completely different with previous ones, sets Shapes directly.
        /// </summary>
        Arrow1,
        /// <summary>
        /// Make a more shape to round based on Arrow1 shape.
        /// </summary>
        Arrow2,
        /// <summary>
        /// Different with Arrow1, Shapes settins may have some simlilars.
        /// </summary>
        Arrow3,
        /// <summary>
        /// The same as C1GaugeMarkShape.Rectangle.
        /// </summary>
        Rectangle,
        /// <summary>
        /// The same as C1GaugeMarkShape.Round.
        /// </summary>
        Round,
        /// <summary>
        /// Combination of C1GaugeMarkShape.Round and Rectangle.
        /// </summary>
        Thumb,
        /// <summary>
        /// The same as C1GaugeMarkShape.Triangle.
        /// </summary>
        Triangle
    }

    /// <summary>
    /// Specifies the anti-aliasing mode used for drawing range bars.
    /// </summary>
    [Serializable]
    public enum C1GaugeRangeAntiAliasing
    {
        /// <summary>
        /// Ranges will be drawn without smoothing (antialiasing).
        /// </summary>
        None,
        /// <summary>
        /// Ranges will be drawn with low-quality smoothing (antialiasing)
        /// if Windows version is 2000 or higher.
        /// </summary>
        LowQuality,
        /// <summary>
        /// Ranges will be drawn with high-quality smoothing (antialiasing)
        /// if Windows version is 2000 or higher.
        /// </summary>
        HighQuality
    }

    /// <summary>
    /// Specifies falloff type for color on the scale to use when painting      scale ranges, markers, and pointers.
    /// The scheme used is the same as C1GaugeGradientFalloff.
    /// </summary>
    [Serializable]
    public enum C1GaugeValueColorFalloff
    {
        /// <summary>
        /// Color of element will be the same at all value positions.
        /// </summary>
        None,
        /// <summary>
        /// Color at middle value position of element will be blend from start and end
        /// color of element that proportional to its value.
        /// </summary>
        Linear,
        /// <summary>
        /// Color will be like the Linear mode except for the elements that have only
        /// start color will be fully filled.
        /// </summary>
        Smooth,
        /// <summary>
        /// Color will be like the Linear except for the elements that have only
        /// start color will be fully filled, and the elements that have only end color
        /// will be fully filled when get the value.
        /// </summary>
        Sharp,
    }
}
