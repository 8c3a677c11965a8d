/*
 * Value types for path drawing and text selection: cap styles, arc and figure options, fill rules,
 * a font style flag set, a background provider, a selection builder contract and per-glyph flags.
 * ArcSegment feeds IPathSink.AddArc, while FigureBegin, FigureEnd and FillMode feed the sink's
 * other calls.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum CapStyle : int
    {
        Flat = 0,
        Square = 1,
        Round = 2,
        Triangle = 3,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ArcSize
    {
        /// <summary>
        /// Picks which of the two arcs joining the same endpoints is drawn: the smaller sweep or
        /// the larger one.
        /// </summary>
        Small,
        Large
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct ArcSegment
    {
        public ArcSize ArcSize;
        public Point Point;
        public float RotationAngle;
        public Size Size;
        public SweepDirection SweepDirection;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum FigureBegin
    {
        Filled,
        Hollow
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum FigureEnd
    {
        Open,
        Closed
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum FillMode
    {
        /// <summary>
        /// Alternate fills by the even-odd rule and Winding by the nonzero winding rule.
        /// </summary>
        Alternate,
        Winding
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Flags]
    public enum FontStyle : int
    {
        /// <summary>
        /// Flag values combine, so Bold | Italic = 3. Regular is 0, so testing it with HasFlag is
        /// always true.
        /// </summary>
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8,
        // The name the WPF report engine's (037) legacy reader writes for this value.
        Strikethrough = Strikeout,
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1Background
    {
        Color GetColor();
        C1Brush GetBrush();
        C1Image GetImage();
        IImageAlign GetImageAlign();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1TextSelectionBuilder
    {
        IC1TextMeasurementContext TextMeasurementContext { get; }
        Size FragmentSizePx { get; }

        /// <summary>
        /// The Px suffix marks pixel values. ContainsChar tests a plain rectangle, while Contains
        /// and IntersectsWith test text-block coordinates.
        /// </summary>
        bool ContainsChar(Rect rectPx);
        bool Contains(ref C1TextBlockCoords tbcPx);
        bool IntersectsWith(ref C1TextBlockCoords tbcPx);

        /// <summary>
        /// The bounds are relative to the fragment's content area, not to the page.
        /// </summary>
        void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx);
        void AddHighlight(object highlightInfo);
    }

    [Flags]
    public enum GlyphFlags
    {
        None = 0,
        ClusterStart = 1,
        RunStart = 2,
        GSubRunStart = 4,
        GPosRunStart = 8,
        BreakGPosContext = 16,
        Vertical = 32,
        Sideways = 64,
        NoKerning = 128,
        /// <summary>
        /// XN, XR, XL and XM share bits 256 and 512. Mask with ArabicJoiningMask before comparing.
        /// XN is 0, so it matches only when neither bit is set.
        /// </summary>
        XN = 0,
        XR = 256,
        XL = 512,
        XM = XR | XL,
        ArabicJoiningMask = XR | XL,
        IsInlineObject = 1024,
        IsTab = 2048,
        /// <summary>
        /// The baseline is a two-bit field in 4096 and 8192. HangingBaseline sets both bits
        /// (12288). Read it with flags &amp; BaselineMask, since RomanBaseline is 0.
        /// </summary>
        RomanBaseline = 0,
        IdeographicBaseline = 4096,
        MathBaseline = 8192,
        HangingBaseline = 12288,
        BaselineMask = IdeographicBaseline | MathBaseline,
        /// <summary>
        /// The glyph class uses bits 16384 and 32768. MarkClass sets both bits (49152), and
        /// ClassMask has the same value. Compare after masking, because OtherClass is 0.
        /// </summary>
        OtherClass = 0,
        BaseClass = 16384,
        LigatureClass = 32768,
        MarkClass = LigatureClass | BaseClass,
        ClassMask = LigatureClass | MarkClass,
        NoAdvance = 65536,
        TabWithAlignment = 131072
    }
}
