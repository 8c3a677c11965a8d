namespace C1.Win.C1Themes.Shared
{
    #region Scalar Enum

    /// <summary>Specifies the horizontal alignment of text within a table or cell.</summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignHorzEnum
    {
        /// <summary>Data of the specified type is aligned based on the data type.</summary>
        General = 0,
        /// <summary>Specifies that the text should be close to the left border.</summary>
        Near = 1,
        /// <summary>Specifies that the text should be centered between the left and right borders.</summary>
        Center = 2,
        /// <summary>Specifies that the text should be close to the right border.</summary>
        Far = 3,
        /// <summary>Specifies that the text should be justified between the left and right borders.</summary>
        Justify = 4,
    }

    /// <summary>Specifies the vertical alignment of text within a table or cell.</summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignVertEnum
    {
        /// <summary>Specifies that the text should be close to the top border.</summary>
        Top = 0,
        /// <summary>Specifies that the text should be centered between the top and bottom borders.</summary>
        Center = 1,
        /// <summary>Specifies that the text should be close to the bottom border.</summary>
        Bottom = 2,
    }

    /// <summary>
    /// Indicates the alignment of a C1ImageChartElement's image or C1TextBoxBase's picture.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_AlignImageEnum
    {
        /// <summary>
        /// The image is not shown.
        /// </summary>
        Hide,
        /// <summary>
        /// The image is aligned with the left edge of the render area.
        /// </summary>
        Left,
        /// <summary>
        /// The image is aligned with the right edge of the render area.
        /// </summary>
        Right,
        /// <summary>
        /// The image is aligned with the top edge of the render area.
        /// </summary>
        Top,
        /// <summary>
        /// The image is aligned with the bottom edge of the render area.
        /// </summary>
        Bottom,
        /// <summary>
        /// The image is centered within the render area.
        /// </summary>
        Center,
        /// <summary>
        /// The image is stretched or shrunk to fill the render area.
        /// </summary>
        Scale,
        /// <summary>
        /// The image is stretched to completely fill the render area.
        /// </summary>
        Stretch,
        /// <summary>
        /// The image fills the entire surface with "tiles" of the image.
        /// </summary>
        Tile
    }

    /// <summary>
    /// Indicates the shape of a C1TextBoxBase's border.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_BorderStyleEnum
    {
        /// <summary>
        /// The view's BorderStyle property has not been set.
        /// </summary>
        NotSet,
        /// <summary>
        /// No border.
        /// </summary>
        None,
        /// <summary>
        /// Members without explicit values are numbered in order, so inserting or moving one shifts
        /// every later value; here None is 1 and Empty is 2.
        /// </summary>
        Empty,
        /// <summary>
        /// The border takes the color of the table style's border or foreground.
        /// </summary>
        Solid,
        /// <summary>
        /// The border takes on a raised appearance.
        /// </summary>
        Raised,
        /// <summary>
        /// The border takes on a inset appearance.
        /// </summary>
        Inset,
        /// <summary>
        /// The border takes on a raisedbevel appearance.
        /// </summary>
        RaisedBevel,
        /// <summary>
        /// The border takes on a insetbevel appearance.
        /// </summary>
        InsetBevel,
        /// <summary>
        /// The border takes on a groove appearance.
        /// </summary>
        Groove,
        /// <summary>
        /// The border appears with a rounded rectangle appearance.
        /// </summary>
        Fillet,
        /// <summary>
        /// The border is drawn with a double band.
        /// </summary>
        Double,
        /// <summary>
        /// The border is drawn with a dashed pattern.
        /// </summary>
        Dashed,
        /// <summary>
        /// Opaque is last and takes the next number after Dashed.
        /// </summary>
        Opaque
    }

    /// <summary>
    /// Specifies the color generation to use.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_ColorGeneration
    {
        /// <summary>
        /// Copies the current colors to custom colors.
        /// </summary>
        CopyCurrentToCustom = -2,
        /// <summary>
        /// Indicates that custom colors should be used.
        /// </summary>
        Custom,
        /// <summary>
        /// Indicates that standard colors should be used.
        /// </summary>
        Standard,
        /// <summary>
        /// Specifies Office colors.
        /// </summary>
        Office,
        /// <summary>
        /// Specifies Grayscale palette colors.
        /// </summary>
        GrayScale,
        /// <summary>
        /// Specifies Apex palette colors.
        /// </summary>
        Apex,
        /// <summary>
        /// Specifies Aspect palette colors.
        /// </summary>
        Aspect,
        /// <summary>
        /// Specifies Civic palette colors.
        /// </summary>
        Civic,
        /// <summary>
        /// Specifies Concourse palette colors.
        /// </summary>
        Concourse,
        /// <summary>
        /// Specifies Equity palette colors.
        /// </summary>
        Equity,
        /// <summary>
        /// Specifies Flow palette colors.
        /// </summary>
        Flow,
        /// <summary>
        /// Specifies Foundry palette colors.
        /// </summary>
        Foundry,
        /// <summary>
        /// Specifies Median palette colors.
        /// </summary>
        Median,
        /// <summary>
        /// Specifies Metro palette colors.
        /// </summary>
        Metro,
        /// <summary>
        /// Specifies Module palette colors.
        /// </summary>
        Module,
        /// <summary>
        /// Specifies Opulent palette colors.
        /// </summary>
        Opulent,
        /// <summary>
        /// Specifies Oriel palette colors.
        /// </summary>
        Oriel,
        /// <summary>
        /// Specifies Origin palette colors.
        /// </summary>
        Origin,
        /// <summary>
        /// Specifies Paper palette colors.
        /// </summary>
        Paper,
        /// <summary>
        /// Specifies Solstice palette colors.
        /// </summary>
        Solstice,
        /// <summary>
        /// Specifies Technic palette colors.
        /// </summary>
        Technic,
        /// <summary>
        /// Specifies Trek palette colors.
        /// </summary>
        Trek,
        /// <summary>
        /// Specifies Urban palette colors.
        /// </summary>
        Urban,
        /// <summary>
        /// Specifies Verve palette colors.
        /// </summary>
        Verve
    }

    /// <summary>
    /// Indicates a specific type of background gradient.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_GradientStyleEnum
    {
        /// <summary>
        /// The back end colors are ignored.
        /// </summary>
        None,
        /// <summary>
        /// The gradient is drawn horizontally between the edges of the bounding rectangle, using Color and then Color2.
        /// </summary>
        Horizontal,
        /// <summary>
        /// The gradient is drawn horizontally between the center and edges of the bounding rectangle, using Color and then Color2.
        /// </summary>
        HorizontalCenter,
        /// <summary>
        /// The gradient is drawn vertically between the edges of the bounding rectangle, using Color and then Color2.
        /// </summary>
        Vertical,
        /// <summary>
        /// The gradient is drawn vertically between the center and edges of the bounding rectangle, using Color and then Color2.
        /// </summary>
        VerticalCenter,
        /// <summary>
        /// The gradient is drawn as a biaxial (X and Y) linear gradient, using Color and then Color2.
        /// </summary>
        Diagonal,
        /// <summary>
        /// The gradient is drawn as a biaxial (X and Y) linear gradient starting from the center, using Color and then Color2.
        /// </summary>
        DiagonalCenter,
        /// <summary>
        /// The gradient is drawn as a diagonal linear gradient, using Color and then Color2.
        /// </summary>
        DiagonalBack,
        /// <summary>
        /// The gradient is drawn as a diagonal linear gradient starting from the center, using Color and then Color2.
        /// </summary>
        DiagonalBackCenter,
        /// <summary>
        /// The gradient is drawn as a rectangle that completely encloses the edges of the bounding rectangle, using Color and then Color2.
        /// </summary>
        Radial,
        /// <summary>
        /// The gradient is drawn a series of rectangles starting from the edges of the bounding rectangle and continuing to the center, using Color and then Color2.
        /// </summary>
        FromCenter
    }

    /// <summary>
    /// Specifies the rotation and mirroring effects to use for image originally containing no rotation or mirroring.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_RotationEnum
    {
        /// <summary>
        /// No Rotation/Mirroring.
        /// </summary>
        Rotate0 = 0,
        /// <summary>
        /// Rotate 90 degrees.
        /// </summary>
        Rotate90,
        /// <summary>
        /// Rotate 180 degrees.
        /// </summary>
        Rotate180,
        /// <summary>
        /// Rotate 270 degrees.
        /// </summary>
        Rotate270,
    }

    /// <summary>
    /// Members are numbered implicitly from 0, with System as the default value.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum CheckBoxStyleEnum
    {
        System,
        Office2007Black,
        Office2007Blue,
        Office2007Silver,
        Office2010Black,
        Office2010Blue,
        Office2010Silver,
        Office2013,
        Windows10
    }

    /// <summary>
    /// Normal is 0 and is the default value.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Dock_SizeMode
    {
        Normal,
        Fit,
        FillToEnd
    }

    /// <summary>
    /// Side or sides of the cell to draw a border on.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_BorderDirEnum : byte
    {
        /// <summary>Both.</summary>
        Both = 0,
        /// <summary>Horizontal.</summary>
        Horizontal = 1,
        /// <summary>Vertical.</summary>
        Vertical = 2
    }

    /// <summary>
    /// The type of border used to draw a border around a cell.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_BorderStyleEnum : byte
    {
        /// <summary>
        /// No border is drawn.
        /// </summary>
        None = 0,
        /// <summary>
        /// Draw a flat border.
        /// </summary>
        Flat,
        /// <summary>
        /// Draw a double border.
        /// </summary>
        Double,
        /// <summary>
        /// Draw a raised border.
        /// </summary>
        Raised,
        /// <summary>
        /// Draw an inset border.
        /// </summary>
        Inset,
        /// <summary>
        /// Draw a groove border.
        /// </summary>
        Groove,
        /// <summary>
        /// Draw a fillet border.
        /// </summary>
        Fillet,
        /// <summary>
        /// Draw a dotted line rectangle.
        /// </summary>
        Dotted
    }

    /// <summary>
    /// Indicates how to display a cell's text and its picture.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_DisplayEnum : byte
    {
        /// <summary>
        /// Only display the text. Ignore the cell's picture.
        /// </summary>
        TextOnly = 0,
        /// <summary>
        /// Only display the cell's picture. Ignore the cell's text.
        /// </summary>
        ImageOnly,
        /// <summary>
        /// Display both text and picture, with one overlaying the other.
        /// </summary>
        Overlay,
        /// <summary>
        /// Display the picture and the cell's text separately.
        /// </summary>
        Stack,
        /// <summary>
        /// None is 4, after the four display modes, so it is not the default value; the zero value
        /// is TextOnly.
        /// </summary>
        None
    }

    /// <summary>
    /// The type of rectangle used to draw a focus rectangle around a cell.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_FocusRectEnum : byte
    {
        /// <summary>
        /// Focus rectangle is not drawn.
        /// </summary>
        None = 0,
        /// <summary>
        /// Light and Heavy sit between None and Solid, so Solid is 3.
        /// </summary>
        Light,
        Heavy,
        /// <summary>
        /// Solid focus rectangle.
        /// </summary>
        Solid,
        /// <summary>
        /// Solid rectangle with a raised display effect.
        /// </summary>
        Raised,
        /// <summary>
        /// Solid rectangle with an inset display effect.
        /// </summary>
        Inset
    }

    /// <summary>
    /// Indicates the possible directions to draw cell text.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TextDirectionEnum : byte
    {
        /// <summary>
        /// Normal horizontal direction.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Up vertical direction.
        /// </summary>
        Up,
        /// <summary>
        /// Down vertical direction.
        /// </summary>
        Down
    }

    /// <summary>
    /// Indicates the display effect a cell's text.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TextEffectEnum : byte
    {
        /// <summary>
        /// Draw text normally. The text does not appear to be raised or inset from the surface to
        /// which it is drawn.
        /// </summary>
        Flat = 0,
        /// <summary>
        /// Use raised, one pixel, solid shadow effect.
        /// </summary>
        Raised,
        /// <summary>
        /// Use inset, one pixel, solid shadow effect.
        /// </summary>
        Inset
    }

    /// <summary>
    /// Indicates the style of the tree, if any, and the symbols to use.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TreeStyleFlags : byte
    {
        /// <summary>
        /// Despite the Flags suffix, the values from 3 upward are consecutive numbers rather than
        /// separate bits: 3 is ButtonBar, which equals Lines | Symbols as a number.
        /// </summary>
        None = 0,
        /// <summary>
        /// Shows lines to left of the cells.
        /// </summary>
        Lines = 1,
        /// <summary>
        /// Shows outline symbols (plus/minus boxes).
        /// </summary>
        Symbols = 2,
        /// <summary>
        /// Each value from here on names one complete style.
        /// </summary>
        ButtonBar = 3,
        Leaf = 4,
        Complete = 5,
        Simple = 6,
        CompleteLeaf = 7,
        SimpleLeaf = 8,
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ForegroundPicturePosition
    {
        Near,
        Far,
        LeftOfText,
        RightOfText,
        TopOfText,
        BottomOfText,
        PictureOnly,
        TextOnly
    }

    #endregion

    #region C1Report Themes

    /// <summary>
    /// The byte base type stores each value in one byte.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Alignment : byte
    {
        /// <summary>
        /// NotSet is 0, so an Alignment that has never been assigned reads as NotSet.
        /// </summary>
        NotSet,
        Near,
        Far,
        Center,
        Spread
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundGradient
    {
        /// <summary>
        /// None is 0 and is the default value.
        /// </summary>
        None,
        Automatic,
        Silver,
        Blue,
        Gold,
        Olive,
        Vista
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundPictureDrawModeEnum
    {
        Center,
        Stretch,
        Tile,
        Fill
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BorderType
    {
        None,
        Flat,
        Raised,
        Inset,
        Groove,
        Fillet,
        RaisedBevel,
        InsetBevel
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1GaugeBorderStyle
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1MapDashStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }

    /// <summary>
    /// Lists the same members, in the same order, as Chart_GradientStyleEnum, so a value cast
    /// between the two enums keeps its meaning only while both orders stay the same.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1MapGradientStyle
    {
        None,
        Horizontal,
        HorizontalCenter,
        Vertical,
        VerticalCenter,
        Diagonal,
        DiagonalCenter,
        DiagonalBack,
        DiagonalBackCenter,
        Radial,
        FromCenter
    }

    /// <summary>
    /// Has the same members and order as BackgroundPictureDrawModeEnum, so the two share their
    /// numeric values.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum SurfacePictureAlignment
    {
        Center,
        Stretch,
        Tile,
        Fill
    }

    #endregion

    #region C1Gantt Enums

    /// <summary>
    /// Value that specifies the bar pattern.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_BarShape
    {
        /// <summary>
        /// No painting.
        /// </summary>
        None,
        /// <summary>
        /// Implicitly numbered from 1 after None; adding a member before HalfFrame shifts every
        /// later value.
        /// </summary>
        ThickBar,
        TopBar,
        MiddleBar,
        BottomBar,
        TopLine,
        MiddleLine,
        BottomLine,
        Frame,
        HalfFrame
    }

    /// <summary>
    /// Value that specifies the style of a hatch used to draw a Bar.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_HatchPattern
    {
        /// <summary>
        /// No Painting.
        /// </summary>
        Empty,
        /// <summary>
        /// Empty is 0 and SolidBrush is 1; the remaining values follow in declaration order.
        /// </summary>
        SolidBrush,
        Gradient,
        Percent25,
        Percent50,
        Percent70,
        ForwardDiagonal,
        BackwardDiagonal,
        DiagonalCross,
        Vertical,
        Horizontal,
        NarrowVertical,
        NarrowHorizontal,
        Confetti,
        ZigZag
    }

    #endregion
}
