// Written for the build: two enums no part holds, named after their callers; each hatch style
// has the value of the System.Drawing HatchStyle of the same name.
using System.Drawing.Drawing2D;

namespace C1.Win.Gauge
{
    /// <summary>
    /// Specifies the pattern of a hatch brush.
    /// </summary>
    public enum C1GaugeHatchStyle
    {
        Horizontal = HatchStyle.Horizontal,
        Vertical = HatchStyle.Vertical,
        ForwardDiagonal = HatchStyle.ForwardDiagonal,
        BackwardDiagonal = HatchStyle.BackwardDiagonal,
        Cross = HatchStyle.Cross,
        DiagonalCross = HatchStyle.DiagonalCross,
        Percent05 = HatchStyle.Percent05,
        Percent10 = HatchStyle.Percent10,
        Percent20 = HatchStyle.Percent20,
        Percent25 = HatchStyle.Percent25,
        Percent30 = HatchStyle.Percent30,
        Percent40 = HatchStyle.Percent40,
        Percent50 = HatchStyle.Percent50,
        Percent60 = HatchStyle.Percent60,
        Percent70 = HatchStyle.Percent70,
        Percent75 = HatchStyle.Percent75,
        Percent80 = HatchStyle.Percent80,
        Percent90 = HatchStyle.Percent90,
        LightDownwardDiagonal = HatchStyle.LightDownwardDiagonal,
        LightUpwardDiagonal = HatchStyle.LightUpwardDiagonal,
        DarkDownwardDiagonal = HatchStyle.DarkDownwardDiagonal,
        DarkUpwardDiagonal = HatchStyle.DarkUpwardDiagonal,
        WideDownwardDiagonal = HatchStyle.WideDownwardDiagonal,
        WideUpwardDiagonal = HatchStyle.WideUpwardDiagonal,
        LightVertical = HatchStyle.LightVertical,
        LightHorizontal = HatchStyle.LightHorizontal,
        NarrowVertical = HatchStyle.NarrowVertical,
        NarrowHorizontal = HatchStyle.NarrowHorizontal,
        DarkVertical = HatchStyle.DarkVertical,
        DarkHorizontal = HatchStyle.DarkHorizontal,
        DashedDownwardDiagonal = HatchStyle.DashedDownwardDiagonal,
        DashedUpwardDiagonal = HatchStyle.DashedUpwardDiagonal,
        DashedHorizontal = HatchStyle.DashedHorizontal,
        DashedVertical = HatchStyle.DashedVertical,
        SmallConfetti = HatchStyle.SmallConfetti,
        LargeConfetti = HatchStyle.LargeConfetti,
        ZigZag = HatchStyle.ZigZag,
        Wave = HatchStyle.Wave,
        DiagonalBrick = HatchStyle.DiagonalBrick,
        HorizontalBrick = HatchStyle.HorizontalBrick,
        Weave = HatchStyle.Weave,
        Plaid = HatchStyle.Plaid,
        Divot = HatchStyle.Divot,
        DottedGrid = HatchStyle.DottedGrid,
        DottedDiamond = HatchStyle.DottedDiamond,
        Shingle = HatchStyle.Shingle,
        Trellis = HatchStyle.Trellis,
        Sphere = HatchStyle.Sphere,
        SmallGrid = HatchStyle.SmallGrid,
        SmallCheckerBoard = HatchStyle.SmallCheckerBoard,
        LargeCheckerBoard = HatchStyle.LargeCheckerBoard,
        OutlinedDiamond = HatchStyle.OutlinedDiamond,
        SolidDiamond = HatchStyle.SolidDiamond,
    }

    /// <summary>
    /// Specifies how an image is rotated and flipped.
    /// </summary>
    public enum C1GaugeRotateFlipType
    {
        RotateNoneFlipNone,
        Rotate90FlipNone,
        Rotate180FlipNone,
        Rotate270FlipNone,
        RotateNoneFlipX,
        Rotate90FlipX,
        Rotate180FlipX,
        Rotate270FlipX,
        RotateNoneFlipY,
        Rotate90FlipY,
        Rotate180FlipY,
        Rotate270FlipY,
        RotateNoneFlipXY,
        Rotate90FlipXY,
        Rotate180FlipXY,
        Rotate270FlipXY,
    }
}
