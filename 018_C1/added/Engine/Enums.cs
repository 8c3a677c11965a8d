// The chart enums the engine and the chart editions (WinForms 018, Blazor 083) name and no file holds;
// members from their callers.
using System;

namespace C1.Chart
{
    public enum AxisType
    {
        X,
        Y
    }

    public enum ChartType
    {
        Column,
        Bar,
        Line,
        LineSymbols,
        Area,
        Scatter,
        Bubble,
        Candlestick,
        HighLowOpenClose,
        Spline,
        SplineSymbols,
        SplineArea,
        Step,
        StepSymbols,
        StepArea,
        Histogram,
        RangedHistogram,
        Funnel
    }

    public enum ChartSelectionMode
    {
        None,
        Series,
        Point
    }

    public enum DataType
    {
        Number,
        Date,
        // The document engine's chart (095) names numeric data so.
        Numeric = Number
    }

    public enum EllipsisFormat
    {
        None,
        End,
        Middle,
        Start
    }

    public enum ErrorAmount
    {
        FixedValue,
        Percentage,
        StandardDeviation,
        StandardError,
        Custom,
        Value
    }

    public enum ErrorBarDirection
    {
        Both,
        Minus,
        Plus
    }

    public enum ErrorBarEndStyle
    {
        Cap,
        NoCap
    }

    public enum ErrorValueType
    {
        Plus,
        Minus
    }

    public enum FitType
    {
        Linear,
        Exponent,
        Logarithmic,
        Power,
        Fourier,
        Polynom,
        MinX,
        MinY,
        MaxX,
        MaxY,
        AverageX,
        AverageY
    }

    public enum FunnelChartType
    {
        Default,
        Rectangle
    }

    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star
    }

    [Flags]
    public enum HistogramAppearance
    {
        None = 0,
        Histogram = 1,
        FrequencyPolygon = 2,
        // The document engine's chart (095) names its default appearance so; the engine draws it as
        // the histogram bars (no hatch pattern of its own).
        HatchedLines = Histogram,
        // The report's FlexChart field (090) names its default so: the frequency polygon alone.
        CurveOnly = FrequencyPolygon,
        // The WPF report's FlexChart field (037) names its default so: the histogram bars.
        Column = Histogram
    }

    public enum HistogramBinning
    {
        Auto,
        NumberOfBins,
        BinWidth
    }

    public enum ImageFormat
    {
        Png,
        Jpg,
        Bmp,
        Svg
    }

    public enum LabelOverlapping
    {
        Default,
        Hide
    }

    [Flags]
    public enum LabelOverlappingOptions
    {
        None = 0,
        OutsidePlotArea = 1,
        OverlapDataPoints = 2,
        DoNotHideLabelCenter = 4,
        ClipLabelCenter = 8,
        // The document engine's chart (095) default; the engine has no resizing of its own, so labels
        // are laid out as with None.
        Resize = 16
    }

    public enum LabelPosition
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Center,
        Auto
    }

    public enum MeasureOption
    {
        X,
        Y,
        XY
    }

    public enum OverlappingLabels
    {
        Auto,
        Show,
        WordWrap,
        Trim
    }

    public enum Palette
    {
        Standard,
        Cocoa,
        Coral,
        Dark,
        Highcontrast,
        Light,
        Midnight,
        Modern,
        Organic,
        Slate,
        Zen,
        Cyborg,
        Superhero,
        Flatly,
        Darkly,
        Cerulean,
        Custom
    }

    public enum PieLabelPosition
    {
        None,
        Inside,
        Center,
        Outside,
        Radial,
        Circular,
        Auto
    }

    public enum PieLabelOverlapping
    {
        Visible,
        Hide,
        Trim
    }

    public enum Position
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Auto
    }

    public enum QuartileCalculation
    {
        InclusiveMedian,
        ExclusiveMedian
    }

    public enum RadarChartType
    {
        Line,
        LineSymbols,
        Area,
        Scatter
    }

    public enum Stacking
    {
        None,
        Stacked,
        Stacked100pc
    }

    public enum SymbolMarker
    {
        Dot,
        Box,
        Circle,
        Square,
        Diamond,
        OpenDiamond,
        Cross,
        DiagCross,
        Star,
        Tri,
        OpenTri,
        InvertedTri,
        OpenInvertedTri,
        HorizontalLine,
        VerticalLine
    }

    public enum TextWrapping
    {
        None,
        Wrap,
        Truncate
    }

    public enum TickMark
    {
        None,
        Outside,
        Inside,
        Cross
    }

    public enum TimeUnits
    {
        None,
        Day,
        Week,
        Month,
        Quarter,
        Year
    }

    public enum TreeMapType
    {
        Squarified,
        Horizontal,
        Vertical
    }

    public enum AxisGroupSeparator
    {
        None,
        Grid,
        Horizontal,
        Vertical
    }

    public enum AxisLabelAlignment
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }

    public enum ContentOptions
    {
        None,
        WordWrap,
        Trim
    }

    public enum ChartElement
    {
        None,
        ChartArea,
        PlotArea,
        Legend,
        Header,
        Footer,
        AxisX,
        AxisY,
        SeriesSymbol
    }

    public enum LegendScrollBars
    {
        None,
        Vertical,
        Horizontal
    }

    public enum SeriesVisibility
    {
        Visible,
        Plot,
        Legend,
        Hidden
    }

    public enum Orientation
    {
        Horizontal,
        Vertical,
        // Left to the layout (the document engine's legend default).
        Auto
    }

    public enum MovingAverageType
    {
        Simple,
        Weighted,
        Exponential,
        Triangular
    }
}

namespace C1.Chart.Annotation
{
    public enum AnnotationPosition
    {
        Center,
        Top,
        Bottom,
        Left,
        Right
    }

    public enum AnnotationAttachment
    {
        Absolute,
        Relative,
        DataCoordinate,
        DataIndex
    }
}

namespace C1.Chart
{
    [Flags]
    public enum AnimationSettings
    {
        None = 0,
        Load = 1,
        Update = 2,
        Axes = 4,
        All = Load | Update | Axes
    }
}
