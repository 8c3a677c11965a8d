using SmartAssembly.Attributes;
using System;
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    /// <summary>
    /// These are the values that can be defined for the HorzAlignGeneral element
    /// of the alignment.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum AlignHorzEnum
    {
        /// <summary>
        /// General or nondefined horizontal alignment.
        /// </summary>
        General,

        /// <summary>
        /// Data is aligned at the left side of the cell.
        /// </summary>
        Near,

        /// <summary>
        /// Data is aligned in the center of the cell.
        /// </summary>
        Center,

        /// <summary>
        /// Data is aligned at the right side of the cell.
        /// </summary>
        Far,

        /// <summary>
        /// Data is aligned at the the left and right edges of the cell (does not work on all UI elements).
        /// </summary>
        Justify
    }

    /// <summary>
    /// These are the values that can be defined for the VertAlign element
    /// of the alignment.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum AlignVertEnum
    {
        /// <summary>
        /// Data is aligned at the top of the cell.
        /// </summary>
        Top,

        /// <summary>
        /// Data is aligned in the center of the cell.
        /// </summary>
        Center,

        /// <summary>
        /// Data is aligned at the bottom of the cell.
        /// </summary>
        Bottom
    }

    /// <summary>
    /// These are the values that can be used by the <see cref="Alignment"/> element.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Alignment : byte
    {
        /// <summary>
        /// Default.
        /// </summary>
        NotSet,
        /// <summary>
        /// Near alignment.
        /// </summary>
        Near,
        /// <summary>
        /// Far alignment.
        /// </summary>
        Far,
        /// <summary>
        /// Center alignment.
        /// </summary>
        Center,
        /// <summary>
        /// Spread alignment.
        /// </summary>
        Spread
    };

    /// <summary>
    /// These are the values that can be defined as the Predefined dynamic gradients.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum BackgroundGradient
    {
        /// <summary>
        /// No background gradient.
        /// </summary>
        None,

        /// <summary>
        /// Automatic gradient color based on theme.
        /// </summary>
        Automatic,

        /// <summary>
        /// A silver gradient background.
        /// </summary>
        Silver,

        /// <summary>
        /// A blue gradient background.
        /// </summary>
        Blue,

        /// <summary>
        /// A Gold gradient background.
        /// </summary>
        Gold,

        /// <summary>
        /// An Olive gradient background.
        /// </summary>
        Olive,

        /// <summary>
        /// A Vista gradient background.
        /// </summary>
        Vista
    }

    /// <summary>
    /// This property will determine how the cell picture is displayed.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum BackgroundPictureDrawModeEnum
    {
        /// <summary>
        /// Display the background image centered.
        /// </summary>
        Center,

        /// <summary>
        /// Display the background image in a stretched mode that preserves aspect ratio of the cell picture.
        /// </summary>
        Stretch,

        /// <summary>
        /// Display the background image as Tile.
        /// </summary>
        Tile,

        /// <summary>
        /// Display the background image, filling the entire cell, truncating excess where necessary to maintain aspect ratio.
        /// </summary>
        Fill
    }

    /// <summary>
    /// These are the values that can be defined in the style Border.BorderType element.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum BorderType
    {
        /// <summary>
        /// No border.
        /// </summary>
        None,

        /// <summary>
        /// A flat border.
        /// </summary>
        Flat,

        /// <summary>
        /// A raised border.
        /// </summary>
        Raised,

        /// <summary>
        /// A etched border.
        /// </summary>
        Inset,

        /// <summary>
        /// A groove border.
        /// </summary>
        Groove,

        /// <summary>
        /// A fillet border.
        /// </summary>
        Fillet,

        /// <summary>
        /// A raised beveled border.
        /// </summary>
        RaisedBevel,

        /// <summary>
        /// A etched beveled border.
        /// </summary>
        InsetBevel
    }

    /// <summary>
    /// Controls the border style of the gauge.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum C1GaugeBorderStyle
    {
        /// <summary>
        /// No border drawn.
        /// </summary>
        None,
        /// <summary>
        /// Draws a solid border.
        /// </summary>
        Solid,
        /// <summary>
        /// Draws a dashed border.
        /// </summary>
        Dash,
        /// <summary>
        /// Draws a dotted border.
        /// </summary>
        Dot,
        /// <summary>
        /// Draws a dash and dot border.
        /// </summary>
        DashDot,
        /// <summary>
        /// Draws a dash, dot, dot border.
        /// </summary>
        DashDotDot
    }

    /// <summary>
    /// Defines the styles with which lines can be drawn.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum C1MapDashStyle
    {
        /// <summary>
        /// Solid.
        /// </summary>
        Solid,

        /// <summary>
        /// Dashed.
        /// </summary>
        Dash,

        /// <summary>
        /// Dotted.
        /// </summary>
        Dot,

        /// <summary>
        /// Dash-Dot.
        /// </summary>
        DashDot,

        /// <summary>
        /// Dash-Dot-Dot.
        /// </summary>
        DashDotDot,
    }

    /// <summary>
    /// Defines the styles with which gradient can colorize surface.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum C1MapGradientStyle
    {
        /// <summary>
        /// No gradient.
        /// </summary>
        None,
        /// <summary>
        /// Bottom.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Right center.
        /// </summary>
        HorizontalCenter,
        /// <summary>
        /// Right Bottom.
        /// </summary>
        Vertical,
        /// <summary>
        /// Bottom Center.
        /// </summary>
        VerticalCenter,
        /// <summary>
        /// Diagonal.
        /// </summary>
        Diagonal,
        /// <summary>
        /// Diagonal Center.
        /// </summary>
        DiagonalCenter,
        /// <summary>
        /// Diagonal Back.
        /// </summary>
        DiagonalBack,
        /// <summary>
        /// Diagonal Back Center.
        /// </summary>
        DiagonalBackCenter,
        /// <summary>
        /// Radial.
        /// </summary>
        Radial,
        /// <summary>
        /// From Center.
        /// </summary>
        FromCenter
    }

    /// <summary>
    /// Specifies how images are aligned.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Chart_AlignImageEnum
    {
        /// <summary>
        /// Do not display the images.
        /// </summary>
        Hide,

        /// <summary>
        /// Render images aligned with the horizontal left of the container, but centered vertically.
        /// </summary>
        Left,

        /// <summary>
        /// Render images aligned with the horizontal right of the container, but centered vertically.
        /// </summary>
        Right,

        /// <summary>
        /// Render images aligned with the vertical top of the container, but centered horizontally.
        /// </summary>
        Top,

        /// <summary>
        /// Render images aligned with the vertical bottom of the container, but centered horizontally.
        /// </summary>
        Bottom,

        /// <summary>
        /// Centered both horizontally and vertically.
        /// </summary>
        Center,

        /// <summary>
        /// The image is scaled to fit the container but the original aspect ratio is preserved.
        /// </summary>
        Scale,

        /// <summary>
        /// The image drawn in the maximum size possible, not preserving the aspect ration.
        /// </summary>
        Stretch,

        /// <summary>
        /// The image is tiled.
        /// </summary>
        Tile,
    }

    /// <summary>
    /// Specifies how the chart's border will be drawn.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Chart_BorderStyleEnum
    {
        /// <summary>
        /// Not set.
        /// </summary>
        NotSet,

        /// <summary>
        /// No border drawn.
        /// </summary>
        None,

        /// <summary>
        /// Same as none, but we don't requested integral client area - leads to artefacts when rendering on bitmaps.
        /// </summary>
        Empty,

        /// <summary>
        /// Draws a single solid border.
        /// </summary>
        Solid,

        /// <summary>
        /// Raised border effect.
        /// </summary>
        Raised,

        /// <summary>
        /// Inset border effect.
        /// </summary>
        Inset,

        /// <summary>
        /// Raised beveled border effect.
        /// </summary>
        RaisedBevel,

        /// <summary>
        /// Inset beveled border effect.
        /// </summary>
        InsetBevel,

        /// <summary>
        /// Groove border effect.
        /// </summary>
        Groove,

        /// <summary>
        /// Fillet border effect.
        /// </summary>
        Fillet,

        /// <summary>
        /// Draws a double border.
        /// </summary>
        Double,

        /// <summary>
        /// Draws a dashed border.
        /// </summary>
        Dashed,

        /// <summary>
        /// Draws an opaque border.
        /// </summary>
        /// <remarks>Used when border.Color.A != 255</remarks>
        Opaque
    }

    /// <summary>
    /// Specifies the gradient style.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Chart_GradientStyleEnum
    {
        /// <summary>
        /// No gradient.
        /// </summary>
        None,

        /// <summary>
        /// Horizontal gradient.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Horizontal centered gradient.
        /// </summary>
        HorizontalCenter,

        /// <summary>
        /// Vertical gradient.
        /// </summary>
        Vertical,

        /// <summary>
        /// Vertical centered gradient.
        /// </summary>
        VerticalCenter,

        /// <summary>
        /// Diagonal gradient.
        /// </summary>
        Diagonal,

        /// <summary>
        /// Diagonal centered gradient.
        /// </summary>
        DiagonalCenter,

        /// <summary>
        /// Diagonal gradient reversed.
        /// </summary>
        DiagonalBack,

        /// <summary>
        /// Diagonal centered gradient reversed.
        /// </summary>
        DiagonalBackCenter,

        /// <summary>
        /// Radial gradient.
        /// </summary>
        Radial,

        /// <summary>
        /// Gradient from center.
        /// </summary>
        FromCenter
    }

    /// <summary>
    /// Specifies possible rotation values.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Chart_RotationEnum
    {
        /// <summary>
        /// No rotation.
        /// </summary>
        Rotate0,

        /// <summary>
        /// Rotate 90 degrees (clockwise).
        /// </summary>
        Rotate90,

        /// <summary>
        /// Rotate 180 degrees (clockwise).
        /// </summary>
        Rotate180,

        /// <summary>
        /// Rotate 270 degrees (clockwise).
        /// </summary>
        Rotate270
    }

    /// <summary>
    /// These are the values that can be defined in the CheckBoxStyle element.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum CheckBoxStyleEnum
    {
        /// <summary>
        /// System theme.
        /// </summary>
        System = 0,

        /// <summary>
        /// Office2007.
        /// </summary>
        Office2007Black = 1,

        /// <summary>
        /// Office2007.
        /// </summary>
        Office2007Blue = 2,

        /// <summary>
        /// Office2007.
        /// </summary>
        Office2007Silver = 3,

        /// <summary>
        /// Office2010.
        /// </summary>
        Office2010Black = 4,

        /// <summary>
        /// Office2010.
        /// </summary>
        Office2010Blue = 5,

        /// <summary>
        /// Office2010.
        /// </summary>
        Office2010Silver = 6,

        /// <summary>
        /// Office2013.
        /// </summary>
        Office2013 = 7,

        /// <summary>
        /// Windows10.
        /// </summary>
        Windows10 = 8
    };

    /// <summary>
    /// Used in the C1Panel to determine controls' size mode.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Dock_SizeMode
    {
        /// <summary>
        /// The control will size as it requests.
        /// </summary>
        Normal,

        /// <summary>
        /// The control will size to fit the available space.
        /// </summary>
        Fit,

        /// <summary>
        /// The control will size to fill to the end of dock strip, no space between that control and a border.
        /// </summary>
        FillToEnd
    }

    /// <summary>
    /// Specifies the direction(s) in which borders are drawn.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Flex_BorderDirEnum : byte
    {
        /// <summary>
        /// Borders are drawn on the edges of the control.
        /// </summary>
        Both,

        /// <summary>
        /// Borders are drawn on right and left edges of the control.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Borders are drawn on top and bottom edges of the control.
        /// </summary>
        Vertical,
    }

    /// <summary>
    /// Specifies how borders are drawn.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Flex_BorderStyleEnum : byte
    {
        /// <summary>
        /// Do not draw border.
        /// </summary>
        None,
        /// <summary>
        /// Draws a single solid border. 
        /// </summary>
        Flat,
        /// <summary>
        /// Draws a double border.
        /// </summary>
        Double,
        /// <summary>
        /// Draws a raised border. 
        /// </summary>
        Raised,
        /// <summary>
        /// Draws an etched border. 
        /// </summary>
        Inset,
        /// <summary>
        /// Draws a groove border. 
        /// </summary>
        Groove,
        /// <summary>
        /// Draws a fillet border. 
        /// </summary>
        Fillet,
        /// <summary>
        /// Draws a border with dots. 
        /// </summary>
        Dotted,
    }

    /// <summary>
    /// Specifies how cells are displayed.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Flex_DisplayEnum : byte
    {
        /// <summary>
        /// Display text only.
        /// </summary>
        TextOnly,

        /// <summary>
        /// Display image only.
        /// </summary>
        ImageOnly,

        /// <summary>
        /// Display image is overlaid beneath text.
        /// </summary>
        Overlay,

        /// <summary>
        /// Display image is on top of text.
        /// </summary>
        Stack,

        /// <summary>
        /// Display image and text centered in cell.
        /// </summary>
        None,
    }

    /// <summary>
    /// Specifies focus rectangle style.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum Flex_FocusRectEnum : byte
    {
        /// <summary>
        /// Don't draw focus rectangle.
        /// </summary>
        None,
        /// <summary>
        /// Light focus rectangle.
        /// </summary>
        Light,
        /// <summary>
        /// Heavy focus rectangle.
        /// </summary>
        Heavy,
        /// <summary>
        /// Solid focus rectangle.
        /// </summary>
        Solid,
        /// <summary>
        /// Raised high-visibility focus rectangle.
        /// </summary>
        Raised,
        /// <summary>
        /// Inset high-visibility focus rectangle.
        /// </summary>
        Inset,
    }
}
