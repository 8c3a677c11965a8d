// Graphics-side interfaces of the document model that this edition's files name but no file of 095 holds:
// the clip region of C1Graphics (set/removed by each back end), the text selection builder the text
// fragments fill (the same interface as the WPF edition's in 075's Util/LayoutTypes.cs, which also repeats
// CapStyle/ArcSegment/FillMode that 095 keeps in its own files), and the segment marker of PathEx.
using System;
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.Win.Document.Util
{
    /// <summary>A clip region made by a graphics back end; disposing releases it.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IClipRegion : IDisposable
    {
    }

    /// <summary>Collects the text blocks and highlights of a fragment that a selection covers.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1TextSelectionBuilder
    {
        IC1TextMeasurementContext TextMeasurementContext { get; }
        Size FragmentSizePx { get; }

        bool ContainsChar(Rect rectPx);
        bool Contains(ref C1TextBlockCoords tbcPx);
        bool IntersectsWith(ref C1TextBlockCoords tbcPx);

        void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx);
        void AddHighlight(object highlightInfo);
    }
}

namespace GrapeCity.Documents.Drawing
{
    /// <summary>A segment PathEx keeps until its figure ends.</summary>
    internal interface IPathSegment
    {
    }

    /// <summary>In this edition PathEx's arcs are already the document's arcs (as PointFExt's points are).</summary>
    internal static class C1ArcSegmentExt
    {
        public static C1.Win.Document.Util.ArcSegment ToC1ArcSegment(this C1.Win.Document.Util.ArcSegment arc)
        {
            return arc;
        }
    }
}
