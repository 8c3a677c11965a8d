/*
 * Builds a document text range from text positions on free-layout pages, recording the plain text
 * it covers and highlight data per render fragment. The static Create overloads choose the pages
 * and the page-coordinate area to cover. They then feed each page's text fragments, through
 * EnumerateFragments, to the ProcessFragment method of a selection context. A context either asks
 * a fragment for all of its text or turns its area into the fragment's own pixel space and passes
 * itself to the fragment's SelectText as an IC1TextSelectionBuilder, offering the
 * Contains/IntersectsWith predicates, AddTextBlock and AddHighlight. Text blocks stay in the
 * context until GetText joins them, while highlights go straight into the owning range's
 * dictionary, which GetFragmentRange reads.
 */
using C1.Win.Document.Util;
using System;
using System.Collections.Generic;
using System.Text;

using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.Win.Document
{
    /// <summary>
    /// Instances come only from the static Create overloads, because the constructor is private;
    /// the fields are filled there and not changed afterwards.
    /// </summary>
    internal class C1FreeLayoutDocumentRange : C1DocumentRange
    {
        /// <summary>
        /// Whole text of the range, set once by Create; for multi-page ranges each non-empty page's
        /// text ends with Environment.NewLine.
        /// </summary>
        private string _text;
        /// <summary>
        /// Start and end positions as given or found by Create; the multi-page overload keeps the
        /// caller's order even when the end lies on an earlier page.
        /// </summary>
        private C1DocumentTextPosition _startPosition;
        private C1DocumentTextPosition _endPosition;
        /// <summary>
        /// Highlight info per render fragment, filled by SelectionContext.AddHighlight from every
        /// context that shares this range as owner.
        /// </summary>
        private Dictionary<RenderFragment, object> _fragments = new Dictionary<RenderFragment, object>();

        /// <summary>
        /// Private so that ranges are only made by Create, which sets the positions and text before
        /// returning.
        /// </summary>
        private C1FreeLayoutDocumentRange()
        {
        }

        /// <summary>
        /// Returns the highlight info recorded for the fragment, or null when the fragment had
        /// none, because TryGetValue leaves the out value at its default on a miss.
        /// </summary>
        public override object GetFragmentRange(RenderFragment fragment)
        {
            object res;
            _fragments.TryGetValue(fragment, out res);
            return res;
        }

        public override string GetText()
        {
            return _text;
        }

        public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
        {
            start = _startPosition;
            end = _endPosition;
        }

        /// <summary>
        /// Appends a page's text followed by a line break; null or empty text adds nothing, so
        /// pages without text add no blank lines.
        /// </summary>
        private static void Append(string s,
            StringBuilder sb)
        {
            if (string.IsNullOrEmpty(s)) {
                return;
            }
            sb.Append(s);
            sb.Append(Environment.NewLine);
        }

        /// <summary>
        /// Covers one whole page by hit-testing its top-left corner and its bottom-right corner
        /// (FullWidth, FullHeight); returns null if either point gives no text position.
        /// </summary>
        public static C1FreeLayoutDocumentRange Create(IC1TextMeasurementContext tmc, C1Page page)
        {
            // A null TextPosition here means the hit test at the origin found no text, and no
            // range is made.
            C1DocumentTextPosition a = page.HitTest(tmc, Utils.ZeroPoint).TextPosition;
            if (a == null) {
                return null;
            }
            C1DocumentTextPosition b = page.HitTest(tmc, new Point(page.FullWidth, page.FullHeight)).TextPosition;
            if (b == null) {
                return null;
            }

            C1FreeLayoutDocumentRange range = new C1FreeLayoutDocumentRange();
            range._startPosition = a;
            range._endPosition = b;
            // Measurement units come from the start position's document; the whole-page context
            // takes every fragment's full text.
            using (var c = new WholePageSelectionContext(range, tmc, a.RenderFragment.Document.MeasurementUnits)) {
                page.EnumerateFragments<IC1TextFragment>(c.ProcessFragment);
                range._text = c.GetText();
            }

            return range;
        }

        /// <summary>
        /// Covers the whole document. It finds the first page whose origin hit test yields a text
        /// position and the last page whose bottom-right hit test yields one, then joins the text
        /// of every page between them. It returns null when PageCount is zero or when no page
        /// yields a position.
        /// </summary>
        public static C1FreeLayoutDocumentRange Create(IC1TextMeasurementContext tmc, C1DocumentSource documentSource)
        {
            int n = documentSource.PageCount;

            C1DocumentTextPosition startPosition = null;
            // Scans forward and stops at the first page that gives a start position; later pages
            // are not hit-tested.
            for (int i = 0; i < n && startPosition == null; i++) {
                startPosition = documentSource.GetPage(i).HitTest(tmc, Utils.ZeroPoint).TextPosition;
            }
            if (startPosition == null) {
                return null;
            }
            C1DocumentTextPosition endPosition = null;
            // Scans backward from the last page for the same reason, so a trailing page with no
            // text is skipped.
            for (int i = n - 1; i >= 0 && endPosition == null; i--) {
                var page = documentSource.GetPage(i);
                endPosition = page.HitTest(tmc, new Point(page.FullWidth, page.FullHeight)).TextPosition;
            }
            if (endPosition == null) {
                return null;
            }

            C1FreeLayoutDocumentRange range = new C1FreeLayoutDocumentRange();
            range._startPosition = startPosition;
            range._endPosition = endPosition;
            var sb  = new StringBuilder();
            // Pages run from the start position's page index to the end position's page index,
            // both inclusive; if the end index were lower, the loop would not run and the text
            // would be empty. For example, start on page 1 and end on page 3 visits pages 1, 2 and
            // 3.
            for (int i = startPosition.RenderFragment.Page.PageIndex; i <= endPosition.RenderFragment.Page.PageIndex; i++) {
                // A new context per page keeps each page's text blocks apart, so each page's text
                // is joined on its own and then followed by a line break.
                using (var c = new WholePageSelectionContext(range, tmc, startPosition.RenderFragment.Document.MeasurementUnits)) {
                    var page = documentSource.GetPage(i);
                    page.EnumerateFragments<IC1TextFragment>(c.ProcessFragment);
                    Append(c.GetText(), sb);
                }
            }
            range._text = sb.ToString();
            return range;
        }

        /// <summary>
        /// Builds a range between two arbitrary positions. When the positions are on the same page
        /// it delegates to the three-argument overload. Otherwise it makes three passes: the start
        /// page from the start position down to the page bottom, every page strictly between with
        /// whole text, and the end page from the top down to the end position.
        /// </summary>
        public static C1FreeLayoutDocumentRange Create(C1DocumentTextPosition startPosition, C1DocumentTextPosition endPosition, IC1TextMeasurementContext tmc, C1DocumentSource documentSource)
        {
            C1FreeLayoutDocumentRange range;
            if (startPosition.RenderFragment.Page != endPosition.RenderFragment.Page)
            {
                // The fields are set before the Utils.Swap call, which takes only the local copies
                // by ref, so the stored positions keep the caller's order.
                range = new C1FreeLayoutDocumentRange();
                range._startPosition = startPosition;
                range._endPosition = endPosition;
                var u = startPosition.RenderFragment.Document.MeasurementUnits;
                if (startPosition.RenderFragment.Page.PageIndex > endPosition.RenderFragment.Page.PageIndex) {
                    Utils.Swap(ref startPosition, ref endPosition);
                }
                // Bounds are in page coordinates of each position's own page: r1 on the first
                // page, r2 on the last.
                Rect r1 = startPosition.PageCoords.GetBounds();
                Rect r2 = endPosition.PageCoords.GetBounds();
                // The first-page area is P1 (top-left of the start position) and Y2 (its bottom);
                // everything after it on the page belongs to the selection.
                FirstPageSelectionContext.SelectionArea selArea1;
                selArea1.P1 = new Point(r1.Left, r1.Top);
                selArea1.Y2 = r1.Bottom;
                var sb = new StringBuilder();
                using (var c = new FirstPageSelectionContext(range, tmc, u, selArea1)) {
                    var page = startPosition.RenderFragment.Page;
                    // Limits enumeration to a full-width band from the start position's top to the
                    // page bottom; for example r1.Y = 300 on a page 1100 high gives a band from
                    // 300 to 1100.
                    Rect rr = new Rect(
                        0, r1.Y,
                        page.FullWidth, page.FullHeight - r1.Y
                    );
                    page.EnumerateFragments<IC1TextFragment>(rr, c.ProcessFragment);
                    Append(c.GetText(), sb);
                }
                // Only pages strictly between the two ends are covered whole; for adjacent pages
                // such as 2 and 3 this loop does not run.
                for (int iPage = startPosition.RenderFragment.Page.PageIndex + 1;
                    iPage <= endPosition.RenderFragment.Page.PageIndex - 1; iPage++)
                {
                    using (var c = new WholePageSelectionContext(range, tmc, u)) {
                        documentSource.GetPage(iPage).EnumerateFragments<IC1TextFragment>(c.ProcessFragment);
                        Append(c.GetText(), sb);
                    }
                }
                // The last-page area is P3 (top-left of the end position) and Y4 (its bottom);
                // everything before it on the page is selected.
                LastPageSelectionContext.SelectionArea selArea2;
                selArea2.P3 = new Point(r2.Left, r2.Top);
                selArea2.Y4 = r2.Bottom;
                using (var c = new LastPageSelectionContext(range, tmc, u, selArea2))
                {
                    var page = endPosition.RenderFragment.Page;
                    // Limits enumeration to a full-width band from the page top down to the end
                    // position's bottom.
                    Rect rr = new Rect(
                        0, 0,
                        page.FullWidth, r2.Bottom
                    );
                    page.EnumerateFragments<IC1TextFragment>(rr, c.ProcessFragment);
                    Append(c.GetText(), sb);
                }
                range._text = sb.ToString();
            }
            else {
                range = Create(startPosition, endPosition, tmc);
            }
            return range;
        }

        /// <summary>
        /// Builds a range between two positions on the start position's page. If the vertical spans
        /// of the two positions' bounds overlap, a single rectangle is selected. Otherwise a flow
        /// selection runs from the upper position to the lower one.
        /// </summary>
        public static C1FreeLayoutDocumentRange Create(C1DocumentTextPosition startPosition, C1DocumentTextPosition endPosition, IC1TextMeasurementContext tmc) {
            C1FreeLayoutDocumentRange range = new C1FreeLayoutDocumentRange();
            range._startPosition = startPosition;
            range._endPosition = endPosition;

            var u = startPosition.RenderFragment.Document.MeasurementUnits;
            var page = startPosition.RenderFragment.Page;

            Rect r1 = startPosition.PageCoords.GetBounds();
            Rect r2 = endPosition.PageCoords.GetBounds();
            // Example: r1 = (10, 20, 5, 12) and r2 = (40, 24, 5, 12) span 20..32 and 24..36; when
            // FC.AreIntersecting reports these spans overlapping, the rectangle below is x 10, y
            // 20, width 45 − 10 = 35, height 36 − 20 = 16.
            if (FC.AreIntersecting(r1.Top, r1.Bottom, r2.Top, r2.Bottom)) {
                Rect r = new Rect(
                    Math.Min(r1.Left, r2.Left), Math.Min(r1.Top, r2.Top),
                    Math.Max(r1.Right, r2.Right) - Math.Min(r1.Left, r2.Left), Math.Max(r1.Bottom, r2.Bottom) - Math.Min(r1.Top, r2.Top)
                );
                // The same rectangle both limits which fragments are enumerated and serves as the
                // selection area.
                using (var c = new RectSelectionContext(range, tmc, u, r)) {
                    page.EnumerateFragments<IC1TextFragment>(r, c.ProcessFragment);
                    range._text = c.GetText();
                }
            }
            else {
                // Only the two rectangles are swapped, not the positions, so r1 is the upper one
                // and the stored start/end keep their order.
                if (r1.Top > r2.Top) {
                    Utils.Swap(ref r1, ref r2);
                }
                // P1/Y2 describe the upper position's top-left and bottom, P3/Y4 the lower
                // position's top-left and bottom; these four values define the first line, the
                // middle lines and the last line of the selection.
                ComplexSelectionContext.SelectionArea selArea;
                selArea.P1 = new Point(r1.Left, r1.Top);
                selArea.Y2 = r1.Bottom;
                selArea.P3 = new Point(r2.Left, r2.Top);
                selArea.Y4 = r2.Bottom;

                using (var c = new ComplexSelectionContext(range, tmc, u, selArea)) {
                    // Enumerates across the page's full width (page.Bounds) from the upper
                    // position's top to the lower position's bottom, so fragments on the middle
                    // lines are offered whatever their horizontal position.
                    Rect rr = new Rect(
                        page.Bounds.Left, r1.Top,
                        page.Bounds.Width, r2.Bottom - r1.Top
                    );
                    page.EnumerateFragments<IC1TextFragment>(rr, c.ProcessFragment);
                    range._text = c.GetText();
                }
            }

             return range;
        }


        /// <summary>
        /// Base for the selection strategies. ProcessFragment sets the current fragment, its page
        /// offset and its pixel size, then either asks for all text or for a partial selection.
        /// Text blocks gather in m_Ranges until GetText joins them. Subclasses supply the fragment
        /// test and the pixel-space predicates the fragment uses.
        /// </summary>
        private abstract class SelectionContext : IDisposable, IC1TextSelectionBuilder
        {
            /// <summary>
            /// Range that receives highlights through AddHighlight; several contexts may share one
            /// owner across pages.
            /// </summary>
            public C1FreeLayoutDocumentRange Owner;
            public IC1TextMeasurementContext TextMeasurementContext;
            public UnitTypeEnum DocumentUnits;
            /// <summary>
            /// Fragment being processed; AddHighlight and the partial selection read it, so it is
            /// valid only during a ProcessFragment call.
            /// </summary>
            public IC1TextFragment Fragment;
            /// <summary>
            /// Content size of the current fragment, converted to pixels with ToPixelsX/ToPixelsY.
            /// </summary>
            protected Size FragmentSizePx;
            /// <summary>
            /// Top-left of the current fragment's content area in page coordinates (document
            /// units); it maps between page space and the fragment's own space.
            /// </summary>
            public Point FragmentOffs;

            protected class TextBlock: Block
            {
                public string Text;
            }

            /// <summary>
            /// Text blocks collected for this context, each with bounds in page coordinates, so
            /// blocks from different fragments can be ordered together.
            /// </summary>
            protected BlockMap<TextBlock> m_Ranges = new BlockMap<TextBlock>();

            public SelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits)
            {
                Owner = owner;
                TextMeasurementContext = tmc;
                DocumentUnits = documentUnits;
            }

            public void Dispose()
            {
            }

            protected abstract void BuildPartialFragmentSelection();

            protected abstract bool ContainsFragment(Rect fragmentBounds);
            public abstract bool ContainsChar(Rect rectPx);

            public abstract bool Contains(ref C1TextBlockCoords tbcPx);
            public abstract bool IntersectsWith(ref C1TextBlockCoords tbcPx);
            public abstract bool ContainsTextBlock(Rect rectPx);
            public abstract bool IntersectsWithTextBlock(Rect rectPx);

            /// <summary>
            /// Receives a text block whose bounds are in pixels relative to the fragment content
            /// area.
            /// </summary>
            public void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx)
            {
                // Converts the bounds to document units and then shifts them by FragmentOffs, the
                // reverse of the mapping BuildPartialFragmentSelection applies, so every block
                // ends up in page coordinates.
                Rect bounds = TextMeasurementContext.FromPixels(boundsInFragmentContentAreaPx, DocumentUnits);
                bounds.X += FragmentOffs.X;
                bounds.Y += FragmentOffs.Y;
                m_Ranges.Add(new TextBlock() {
                    Text = text,
                    Bounds = bounds
                });
            }

            /// <summary>
            /// Dictionary.Add throws if the same render fragment is added twice, so each fragment
            /// may be highlighted only once across all contexts sharing this owner.
            /// </summary>
            public void AddHighlight(object highlightInfo)
            {
                Owner._fragments.Add(Fragment.Fragment, highlightInfo);
            }

            Size IC1TextSelectionBuilder.FragmentSizePx => FragmentSizePx;

            IC1TextMeasurementContext IC1TextSelectionBuilder.TextMeasurementContext => TextMeasurementContext;

            /// <summary>
            /// Callback for EnumerateFragments. offsX/offsY place the fragment's content bounds on
            /// the page. The method returns true on both paths.
            /// </summary>
            public bool ProcessFragment(IC1TextFragment fragment, double offsX, double offsY)
            {
                Fragment = fragment;

                // check if the range contains the fragment entirely
                Rect fragmentBoundsInContentArea = fragment.Fragment.GetContentBounds();
                fragmentBoundsInContentArea.X += offsX;
                fragmentBoundsInContentArea.Y += offsY;
                // The pixel size is taken from the content bounds before the containment test, so
                // it is already set when SelectAllText or SelectText reads FragmentSizePx.
                FragmentSizePx = new Size(
                    TextMeasurementContext.ToPixelsX(fragmentBoundsInContentArea.Width, DocumentUnits),
                    TextMeasurementContext.ToPixelsY(fragmentBoundsInContentArea.Height, DocumentUnits)
                );
                // FragmentOffs must be set before BuildPartialFragmentSelection, which subtracts
                // it from the page-space area.
                FragmentOffs = new Point(fragmentBoundsInContentArea.X, fragmentBoundsInContentArea.Y);
                if (ContainsFragment(fragmentBoundsInContentArea)) {
                    fragment.SelectAllText(this);
                    return true;
                }

                // A fragment only partly covered gets its area rebuilt in fragment pixel space,
                // and the text is then selected from it.
                BuildPartialFragmentSelection();

                // continue
                return true;
            }

            /// <summary>
            /// Joins the collected blocks after m_Ranges.Build(). A block whose predecessor has
            /// EndOfLine set starts on a new line; otherwise the blocks are separated by a space.
            /// Example: "Hello" (EndOfLine false), "world" (true), "Next" gives "Hello world", a
            /// line break, then "Next". Returns an empty string when no block was added.
            /// </summary>
            public string GetText()
            {
                if (m_Ranges.Count == 0) {
                    return string.Empty;
                }
                m_Ranges.Build();
                var sb = new StringBuilder(m_Ranges[0].Text);
                for (int i = 1; i < m_Ranges.Count; i++) {
                    if (m_Ranges[i - 1].EndOfLine) {
                        sb.Append(Environment.NewLine);
                    }
                    else {
                        sb.Append(" ");
                    }
                    sb.Append(m_Ranges[i].Text);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Selection bounded by a single page-space rectangle; used when the two ends lie on
        /// overlapping vertical spans.
        /// </summary>
        private class RectSelectionContext : SelectionContext
        {
            /// <summary>
            /// Selection rectangle in page coordinates and document units, fixed for the context's
            /// lifetime.
            /// </summary>
            public Rect PageSelectionArea;
            /// <summary>
            /// The same rectangle moved by −FragmentOffs and converted to pixels; it is recomputed
            /// for each partially covered fragment.
            /// </summary>
            public Rect FragmentSelectionAreaPx;

            public RectSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, Rect pageSelectionArea)
                : base(owner, tmc, documentUnits)
            {
                PageSelectionArea = pageSelectionArea;
            }

            /// <summary>
            /// Shifts the page rectangle into the fragment's content space before converting each
            /// part to pixels, because FragmentOffs is in document units.
            /// </summary>
            protected override void BuildPartialFragmentSelection()
            {
                FragmentSelectionAreaPx = new Rect(
                    TextMeasurementContext.ToPixelsX(PageSelectionArea.X - FragmentOffs.X, DocumentUnits),
                    TextMeasurementContext.ToPixelsY(PageSelectionArea.Y - FragmentOffs.Y, DocumentUnits),
                    TextMeasurementContext.ToPixelsX(PageSelectionArea.Width, DocumentUnits),
                    TextMeasurementContext.ToPixelsY(PageSelectionArea.Height, DocumentUnits)
                );
                Fragment.SelectText(this);
            }

            protected override bool ContainsFragment(Rect fragmentBounds)
            {
                return FC.Contains(PageSelectionArea, fragmentBounds);
            }

            /// <summary>
            /// A character is tested horizontally with FC.Contains against the selection's left and
            /// right edges, but vertically only with FC.AreIntersecting against its top and bottom.
            /// </summary>
            public override bool ContainsChar(Rect rectPx)
            {
                return FC.Contains(FragmentSelectionAreaPx.Left, FragmentSelectionAreaPx.Right, rectPx.Left, rectPx.Right)
                    && FC.AreIntersecting(FragmentSelectionAreaPx.Top, FragmentSelectionAreaPx.Bottom, rectPx.Top, rectPx.Bottom);
            }

            /// <summary>
            /// A text block counts as contained only when all four corners (TL, TR, BR, BL) pass
            /// the FC.Contains test.
            /// </summary>
            public override bool Contains(ref C1TextBlockCoords tbcPx)
            {
                return FC.Contains(FragmentSelectionAreaPx, tbcPx.TL)
                    && FC.Contains(FragmentSelectionAreaPx, tbcPx.TR)
                    && FC.Contains(FragmentSelectionAreaPx, tbcPx.BR)
                    && FC.Contains(FragmentSelectionAreaPx, tbcPx.BL);
            }

            public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
            {
                return FC.IntersectsWith(FragmentSelectionAreaPx, ref tbcPx);
            }

            public override bool ContainsTextBlock(Rect rectPx)
            {
                return FC.Contains(FragmentSelectionAreaPx, rectPx);
            }

            public override bool IntersectsWithTextBlock(Rect rectPx)
            {
                return FC.AreIntersecting(FragmentSelectionAreaPx, rectPx);
            }
        }

        /// <summary>
        /// Flow selection on one page between two lines. It covers the upper line from P1, the
        /// lines between, and the lower line up to P3.
        /// </summary>
        private class ComplexSelectionContext : SelectionContext
        {
            public SelectionArea PageSelectionArea;
            public SelectionArea ParagraphSelectionAreaPx;

            /// <summary>
            /// P1 and Y2 are the top-left and bottom of the upper position, P3 and Y4 those of the
            /// lower; values are in page document units until ToPixels converts a copy.
            /// </summary>
            public struct SelectionArea
            {
                public Point P1;
                public double Y2;
                public Point P3;
                public double Y4;

                /// <summary>
                /// Gives a point a region code: 0 from tests against P1.Y, or against Y2 with X
                /// against P1.X; 1 from tests against P3.Y, or against Y4 with X against P3.X; 2
                /// otherwise. The code-0 checks use FC.L and the code-1 checks FC.LEQ, so the first
                /// matching branch decides.
                /// </summary>
                private int GetPointPositionCode(Point p)
                {
                    if (FC.L(p.Y, P1.Y)) {
                        return 0;
                    }
                    else if (FC.L(p.Y, Y2) && FC.L(p.X, P1.X)) {
                        return 0;
                    }
                    else if (FC.LEQ(p.Y, P3.Y)) {
                        return 1;
                    }
                    else if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X)) {
                        return 1;
                    }
                    else {
                        return 2;
                    }
                }

                /// <summary>
                /// Accepts a character by one of three tests: overlap with the P1.Y..Y2 band plus
                /// its left edge against P1.X; overlap with the P3.Y..Y4 band plus its right edge
                /// against P3.X; or its top against Y2 and bottom against P3.Y.
                /// </summary>
                public bool ContainsChar(Rect rect)
                {
                    if (FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom) && FC.GEQ(rect.Left, P1.X)) {
                        return true;
                    }
                    if (FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom) && FC.LEQ(rect.Right, P3.X)) {
                        return true;
                    }
                    if (FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, P3.Y)) {
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Point test with the same three regions: the P1.Y..P3.Y span with X against P1.X,
                /// the Y2..Y4 span with X against P3.X, and the Y2..P3.Y span with no X test.
                /// </summary>
                public bool Contains(Point p)
                {
                    if (FC.GEQ(p.Y, P1.Y) && FC.LEQ(p.Y, P3.Y) && FC.GEQ(p.X, P1.X)) {
                        return true;
                    }
                    if (FC.GEQ(p.Y, Y2) && FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X)) {
                        return true;
                    }
                    if (FC.GEQ(p.Y, Y2) && FC.LEQ(p.Y, P3.Y)) {
                        return true;
                    }
                    return false;
                }

                public bool Contains(ref C1TextBlockCoords tbc)
                {
                    return Contains(tbc.TL)
                        && Contains(tbc.TR)
                        && Contains(tbc.BR)
                        && Contains(tbc.BL);
                }

                /// <summary>
                /// Example: codes 0 and 2 give true because the segment crosses the selection; 1
                /// and 1 give true; 0 and 0 or 2 and 2 give false.
                /// </summary>
                public bool IntersectsWith(Point p1, Point p2)
                {
                    var p1Code = GetPointPositionCode(p1);
                    var p2Code = GetPointPositionCode(p2);
                    return (p1Code == p2Code && p1Code == 1) || p1Code != p2Code;
                }

                /// <summary>
                /// Same rule over four corners: true if all four codes are 1 or if any corner's
                /// code differs from TL's; four equal codes of 0 or 2 give false.
                /// </summary>
                public bool IntersectsWith(ref C1TextBlockCoords tbc)
                {
                    var p1Code = GetPointPositionCode(tbc.TL);
                    var p2Code = GetPointPositionCode(tbc.TR);
                    var p3Code = GetPointPositionCode(tbc.BR);
                    var p4Code = GetPointPositionCode(tbc.BL);
                    return (p1Code == p2Code && p1Code == p3Code && p1Code == p4Code && p1Code == 1) || p1Code != p2Code || p1Code != p3Code || p1Code != p4Code;
                }

                /// <summary>
                /// Rect version of Contains(Point), applied to the rect's top (Y) and bottom and,
                /// in the first two cases, to its left or right edge.
                /// </summary>
                public bool Contains(Rect rect)
                {
                    if (FC.GEQ(rect.Y, P1.Y) && FC.LEQ(rect.Bottom, P3.Y) && FC.GEQ(rect.Left, P1.X)) {
                        return true;
                    }
                    if (FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, Y4) && FC.LEQ(rect.Right, P3.X)) {
                        return true;
                    }
                    if (FC.GEQ(rect.Y, Y2) && FC.LEQ(rect.Bottom, P3.Y)) {
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Three overlap tests: the P1.Y..Y2 band with the right edge against P1.X by FC.G;
                /// the P3.Y..Y2 span with no X test; and the P3.Y..Y4 band with the left edge
                /// against P3.X by FC.L.
                /// </summary>
                public bool IntersectsWith(Rect rect)
                {
                    if (FC.LEQ(rect.Top, Y2) && FC.GEQ(rect.Bottom, P1.Y) && FC.G(rect.Right, P1.X)) {
                        return true;
                    }
                    if (FC.LEQ(rect.Top, P3.Y) && FC.GEQ(rect.Bottom, Y2)) {
                        return true;
                    }
                    if (FC.LEQ(rect.Top, Y4) && FC.GEQ(rect.Bottom, P3.Y) && FC.L(rect.Left, P3.X)) {
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Converts in place: X values through ToPixelsX and Y values through ToPixelsY;
                /// call it after Offset, because Offset works in document units.
                /// </summary>
                public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
                {
                    P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
                    P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
                    Y2 = ctx.ToPixelsY(Y2, measurementUnits);
                    P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
                    P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
                    Y4 = ctx.ToPixelsY(Y4, measurementUnits);
                }

                /// <summary>
                /// Moves every coordinate by the same delta; Y2 and Y4 take only y, since they are
                /// heights.
                /// </summary>
                public void Offset(double x, double y)
                {
                    P1.X += x;
                    P3.X += x;
                    P1.Y += y;
                    Y2 += y;
                    P3.Y += y;
                    Y4 += y;
                }


            }

            public ComplexSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, SelectionArea pageSelectionArea)
                : base(owner, tmc, documentUnits)
            {
                PageSelectionArea = pageSelectionArea;
            }

            /// <summary>
            /// The whole-fragment test uses the page-space area directly, since fragmentBounds is
            /// in page coordinates.
            /// </summary>
            protected override bool ContainsFragment(Rect fragmentBounds)
            {
                return PageSelectionArea.Contains(fragmentBounds);
            }

            /// <summary>
            /// Since SelectionArea is a struct, the assignment copies it, and Offset/ToPixels
            /// change only the copy, leaving PageSelectionArea intact for the next fragment.
            /// Example: P1 = (100, 200) with FragmentOffs (40, 150) becomes (60, 50) before pixel
            /// conversion.
            /// </summary>
            protected override void BuildPartialFragmentSelection()
            {
                ParagraphSelectionAreaPx = PageSelectionArea;
                ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
                ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, DocumentUnits);
                Fragment.SelectText(this);
            }

            public override bool ContainsChar(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.ContainsChar(rectPx);
            }

            public override bool Contains(ref C1TextBlockCoords tbcPx)
            {
                return ParagraphSelectionAreaPx.Contains(ref tbcPx);
            }

            public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
            {
                return ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
            }

            public override bool ContainsTextBlock(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.Contains(rectPx);
            }

            public override bool IntersectsWithTextBlock(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
            }
        }

        /// <summary>
        /// Selects everything: every predicate returns true and every fragment counts as fully
        /// contained, so ProcessFragment always calls SelectAllText.
        /// </summary>
        private class WholePageSelectionContext : SelectionContext
        {
            public WholePageSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits)
                : base(owner, tmc, documentUnits)
            {
            }

            protected override bool ContainsFragment(Rect fragmentBounds)
            {
                return true;
            }

            /// <summary>
            /// Never reached, since ContainsFragment always returns true.
            /// </summary>
            protected override void BuildPartialFragmentSelection()
            {
            }

            public override bool ContainsChar(Rect rectPx)
            {
                return true;
            }

            public override bool Contains(ref C1TextBlockCoords tbcPx)
            {
                return true;
            }

            public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
            {
                return true;
            }

            public override bool ContainsTextBlock(Rect rectPx)
            {
                return true;
            }

            public override bool IntersectsWithTextBlock(Rect rectPx)
            {
                return true;
            }
        }

        /// <summary>
        /// Start page of a multi-page selection: from P1 on the start line to the end of the page,
        /// with the region after the start treated as selected.
        /// </summary>
        private class FirstPageSelectionContext : SelectionContext
        {
            public SelectionArea PageSelectionArea;
            public SelectionArea ParagraphSelectionAreaPx;

            /// <summary>
            /// Holds only the start line: P1 is its top-left and Y2 its bottom.
            /// </summary>
            public struct SelectionArea
            {
                public Point P1;
                public double Y2;

                /// <summary>
                /// Two codes: 0 from tests against P1.Y, or against Y2 with X against P1.X, and 1
                /// otherwise; the IntersectsWith methods are true only when all codes are 1 or when
                /// they differ.
                /// </summary>
                private int GetPointPositionCode(Point p)
                {
                    if (FC.L(p.Y, P1.Y)) {
                        return 0;
                    }
                    else if (FC.L(p.Y, Y2) && FC.L(p.X, P1.X)) {
                        return 0;
                    }
                    else {
                        return 1;
                    }
                }

                /// <summary>
                /// A character passes if it overlaps the start band with its left edge tested
                /// against P1.X, or if its top is tested against Y2 alone.
                /// </summary>
                public bool ContainsChar(Rect rect)
                {
                    if (FC.AreIntersecting(P1.Y, Y2, rect.Top, rect.Bottom) && FC.GEQ(rect.Left, P1.X)) {
                        return true;
                    }
                    if (FC.GEQ(rect.Y, Y2)) {
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// A point passes by its Y against P1.Y together with its X against P1.X, or by its
                /// Y against Y2 alone.
                /// </summary>
                public bool Contains(Point p)
                {
                    if (FC.GEQ(p.Y, P1.Y) && FC.GEQ(p.X, P1.X)) {
                        return true;
                    }
                    if (FC.GEQ(p.Y, Y2)) {
                        return true;
                    }
                    return false;
                }

                public bool Contains(ref C1TextBlockCoords tbc)
                {
                    return Contains(tbc.TL)
                        && Contains(tbc.TR)
                        && Contains(tbc.BR)
                        && Contains(tbc.BL);
                }

                public bool IntersectsWith(Point p1, Point p2)
                {
                    var p1Code = GetPointPositionCode(p1);
                    var p2Code = GetPointPositionCode(p2);
                    return (p1Code == p2Code && p1Code == 1) || p1Code != p2Code;
                }

                public bool IntersectsWith(ref C1TextBlockCoords tbc)
                {
                    var p1Code = GetPointPositionCode(tbc.TL);
                    var p2Code = GetPointPositionCode(tbc.TR);
                    var p3Code = GetPointPositionCode(tbc.BR);
                    var p4Code = GetPointPositionCode(tbc.BL);
                    return (p1Code == p2Code && p1Code == p3Code && p1Code == p4Code && p1Code == 1) || p1Code != p2Code || p1Code != p3Code || p1Code != p4Code;
                }

                /// <summary>
                /// Same two cases as the point test, applied to the rect's top (Y) and left edge.
                /// </summary>
                public bool Contains(Rect rect)
                {
                    if (FC.GEQ(rect.Y, P1.Y) && FC.GEQ(rect.Left, P1.X)) {
                        return true;
                    }
                    if (FC.GEQ(rect.Y, Y2)) {
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Passes on overlap with the start band and the right edge tested against P1.X by
                /// FC.G, or on the rect's bottom tested against Y2 alone.
                /// </summary>
                public bool IntersectsWith(Rect rect)
                {
                    if (FC.LEQ(rect.Top, Y2) && FC.GEQ(rect.Bottom, P1.Y) && FC.G(rect.Right, P1.X)) {
                        return true;
                    }
                    if (FC.GEQ(rect.Bottom, Y2)) {
                        return true;
                    }
                    return false;
                }

                public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
                {
                    P1.X = ctx.ToPixelsX(P1.X, measurementUnits);
                    P1.Y = ctx.ToPixelsY(P1.Y, measurementUnits);
                    Y2 = ctx.ToPixelsY(Y2, measurementUnits);
                }

                public void Offset(double x, double y)
                {
                    P1.X += x;
                    P1.Y += y;
                    Y2 += y;
                }


            }
            public FirstPageSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, SelectionArea pageSelectionArea)
                : base(owner, tmc, documentUnits)
            {
                PageSelectionArea = pageSelectionArea;
            }


            protected override bool ContainsFragment(Rect fragmentBounds)
            {
                return PageSelectionArea.Contains(fragmentBounds);
            }

            /// <summary>
            /// Same copy, offset, convert order as the flow context: the page-space area stays in
            /// document units and only the struct copy is moved into fragment pixel space.
            /// </summary>
            protected override void BuildPartialFragmentSelection()
            {
                ParagraphSelectionAreaPx = PageSelectionArea;
                ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
                ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, DocumentUnits);
                Fragment.SelectText(this);
            }

            public override bool ContainsChar(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.ContainsChar(rectPx);
            }

            public override bool Contains(ref C1TextBlockCoords tbcPx)
            {
                return ParagraphSelectionAreaPx.Contains(ref tbcPx);
            }

            public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
            {
                return ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
            }

            public override bool ContainsTextBlock(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.Contains(rectPx);
            }

            public override bool IntersectsWithTextBlock(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
            }
        }

        /// <summary>
        /// End page of a multi-page selection: from the page top down to P3 on the end line.
        /// </summary>
        private class LastPageSelectionContext : SelectionContext
        {
            public SelectionArea PageSelectionArea;
            public SelectionArea ParagraphSelectionAreaPx;

            /// <summary>
            /// Holds only the end line: P3 is its top-left and Y4 its bottom.
            /// </summary>
            public struct SelectionArea
            {
                public Point P3;
                public double Y4;

                /// <summary>
                /// Two codes: 1 from tests against P3.Y, or against Y4 with X against P3.X, and 2
                /// otherwise; IntersectsWith treats all-1 or mixed codes as overlapping.
                /// </summary>
                private int GetPointPositionCode(Point p)
                {
                    if (FC.LEQ(p.Y, P3.Y)) {
                        return 1;
                    }
                    else if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X)) {
                        return 1;
                    }
                    else {
                        return 2;
                    }
                }

                /// <summary>
                /// A character passes if it overlaps the end band with its right edge tested
                /// against P3.X, or if its bottom is tested against P3.Y alone.
                /// </summary>
                public bool ContainsChar(Rect rect)
                {
                    if (FC.AreIntersecting(P3.Y, Y4, rect.Top, rect.Bottom) && FC.LEQ(rect.Right, P3.X)) {
                        return true;
                    }
                    if (FC.LEQ(rect.Bottom, P3.Y)) {
                        return true;
                    }
                    return false;
                }

                public bool Contains(Point p)
                {
                    if (FC.LEQ(p.Y, Y4) && FC.LEQ(p.X, P3.X)) {
                        return true;
                    }
                    if (FC.LEQ(p.Y, P3.Y)) {
                        return true;
                    }
                    return false;
                }

                public bool Contains(ref C1TextBlockCoords tbc)
                {
                    return Contains(tbc.TL)
                        && Contains(tbc.TR)
                        && Contains(tbc.BR)
                        && Contains(tbc.BL);
                }

                public bool IntersectsWith(Point p1, Point p2)
                {
                    var p1Code = GetPointPositionCode(p1);
                    var p2Code = GetPointPositionCode(p2);
                    return (p1Code == p2Code && p1Code == 1) || p1Code != p2Code;
                }

                public bool IntersectsWith(ref C1TextBlockCoords tbc)
                {
                    var p1Code = GetPointPositionCode(tbc.TL);
                    var p2Code = GetPointPositionCode(tbc.TR);
                    var p3Code = GetPointPositionCode(tbc.BR);
                    var p4Code = GetPointPositionCode(tbc.BL);
                    return (p1Code == p2Code && p1Code == p3Code && p1Code == p4Code && p1Code == 1) || p1Code != p2Code || p1Code != p3Code || p1Code != p4Code;
                }

                /// <summary>
                /// A rect passes by its bottom against Y4 together with its right edge against
                /// P3.X, or by its bottom against P3.Y alone.
                /// </summary>
                public bool Contains(Rect rect)
                {
                    if (FC.LEQ(rect.Bottom, Y4) && FC.LEQ(rect.Right, P3.X)) {
                        return true;
                    }
                    if (FC.LEQ(rect.Bottom, P3.Y)) {
                        return true;
                    }
                    return false;
                }

                /// <summary>
                /// Passes on its top tested against P3.Y alone, or on overlap with the end band
                /// with its left edge tested against P3.X by FC.L.
                /// </summary>
                public bool IntersectsWith(Rect rect)
                {
                    if (FC.LEQ(rect.Top, P3.Y)) {
                        return true;
                    }
                    if (FC.LEQ(rect.Top, Y4) && FC.GEQ(rect.Bottom, P3.Y) && FC.L(rect.Left, P3.X)) {
                        return true;
                    }
                    return false;
                }

                public void ToPixels(IC1TextMeasurementContext ctx, UnitTypeEnum measurementUnits)
                {
                    P3.X = ctx.ToPixelsX(P3.X, measurementUnits);
                    P3.Y = ctx.ToPixelsY(P3.Y, measurementUnits);
                    Y4 = ctx.ToPixelsY(Y4, measurementUnits);
                }

                public void Offset(double x, double y)
                {
                    P3.X += x;
                    P3.Y += y;
                    Y4 += y;
                }


            }
            public LastPageSelectionContext(C1FreeLayoutDocumentRange owner, IC1TextMeasurementContext tmc, UnitTypeEnum documentUnits, SelectionArea pageSelectionArea)
                : base(owner, tmc, documentUnits)
            {
                PageSelectionArea = pageSelectionArea;
            }

            protected override bool ContainsFragment(Rect fragmentBounds)
            {
                return PageSelectionArea.Contains(fragmentBounds);
            }

            /// <summary>
            /// Copies the area, offsets the copy by −FragmentOffs in document units, then converts
            /// it to pixels before SelectText.
            /// </summary>
            protected override void BuildPartialFragmentSelection()
            {
                ParagraphSelectionAreaPx = PageSelectionArea;
                ParagraphSelectionAreaPx.Offset(-FragmentOffs.X, -FragmentOffs.Y);
                ParagraphSelectionAreaPx.ToPixels(TextMeasurementContext, DocumentUnits);
                Fragment.SelectText(this);
            }

            public override bool ContainsChar(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.ContainsChar(rectPx);
            }

            public override bool Contains(ref C1TextBlockCoords tbcPx)
            {
                return ParagraphSelectionAreaPx.Contains(ref tbcPx);
            }

            public override bool IntersectsWith(ref C1TextBlockCoords tbcPx)
            {
                return ParagraphSelectionAreaPx.IntersectsWith(ref tbcPx);
            }

            public override bool ContainsTextBlock(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.Contains(rectPx);
            }

            public override bool IntersectsWithTextBlock(Rect rectPx)
            {
                return ParagraphSelectionAreaPx.IntersectsWith(rectPx);
            }
        }
    }
}
