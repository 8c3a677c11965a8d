/*
 * Renders barcode and chart fragments on a document page and makes the barcode's human-readable
 * text available to hit testing, searching, selection and word ranges. For each text operation the
 * barcode fragment lays out its text blocks again. It does this from the content bounds converted
 * to pixels, disposes the blocks when done, and converts caret coordinates back into document
 * units on the page. Each text position records its block index and the array of all block
 * strings, so a range can later be cut from those strings without a new layout. The chart fragment
 * draws its chart through a translated transform and, on a hit, reports the hyperlink of the hit
 * series. BorderSide and BorderParams are value types that hold the pixel width, line and corner
 * rounding of a box border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Win.Interop;
using FC = C1.Win.Document.FC;
using LineStyleEnum = C1.Win.Document.DashStyle;
using D = System.Drawing;
using C1.Win.Barcode;
using C1.Win.Document.FlexChart;
using C1.Win.Document.Util;
using GrapeCity.Documents.Svg;
using System.ComponentModel;
using DrawingGraphics = C1.Win.Document.Util.C1Graphics;

namespace C1.Win.Document
{
    #region Components

    #region RenderBarCode
    /// <summary>
    /// This type is not supposed to be used directly.
    /// Please use <see cref="BarCodeField"/> to insert a barcode into FlexDocument.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderBarCodeFragment : RenderFragment, IC1TextFragment
    {
        /// <summary>
        /// Wraps the barcode render object; the typed RenderObject property further down casts
        /// base.RenderObject back to RenderBarCode.
        /// </summary>
        public RenderBarCodeFragment(RenderBarCode renderObject)
            : base(renderObject)
        { }

        /// <summary>
        /// Maps vertical image alignment onto the barcode renderer's near/center/far scale: Center
        /// stays Center, Bottom becomes Far, and Top or any other value falls through to Near.
        /// </summary>
        static BarcodeAlign ImageAlignVertToBarcodeAlign(ImageAlignVertEnum ia)
        {
            switch (ia)
            {
                case ImageAlignVertEnum.Center:
                    return BarcodeAlign.Center;
                case ImageAlignVertEnum.Bottom:
                    return BarcodeAlign.Far;
                default:
                    return BarcodeAlign.Near;
            }
        }

        /// <summary>
        /// Maps horizontal image alignment the same way: Center stays Center, Right becomes Far,
        /// and Left or any other value becomes Near.
        /// </summary>
        static BarcodeAlign ImageAlignHorzToBarcodeAlign(ImageAlignHorzEnum ia)
        {
            switch (ia)
            {
                case ImageAlignHorzEnum.Center:
                    return BarcodeAlign.Center;
                case ImageAlignHorzEnum.Right:
                    return BarcodeAlign.Far;
                default:
                    return BarcodeAlign.Near;
            }
        }

        /// <summary>
        /// Fills the hit-test info with a caret position in the barcode text, but only when the
        /// point lies inside both the clip rectangle and the content bounds and the layout yields
        /// at least one text block. In every other case, including empty text, it hands the hit to
        /// the base fragment.
        /// </summary>
        protected internal override void CalcHitTest(C1.Win.Document.Util.IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            if (string.IsNullOrEmpty(RenderObject.Text))
            {
                base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
                return;
            }

            // Content bounds are not yet in page coordinates, so the caller's offsets are added
            // before they are compared with ptPage.
            Rect 
                cb = GetContentBounds();
            cb.X += xOffs;
            cb.Y += yOffs;
            // Intersecting with the clip means a point in a clipped-away part of the barcode
            // misses. For example, a barcode cut by the page edge only answers hits on its visible
            // part.
            var clipInCb = clipRectPage;
            clipInCb.Intersect(cb);
            if (!clipInCb.Contains(ptPage))
            { 
                base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
                return; 
            }

            var units = Document.MeasurementUnits;

            // Text layout works in pixels, so the bounds and the point are converted with the same
            // units. The point is then made relative to the content's top-left corner.
            var cbPx = tmc.ToPixels(cb, units);
            var ptPagePx = tmc.ToPixels(ptPage, units);

            using (var tbs = GetTextBlocks(tmc, cbPx.Width, cbPx.Height))
            {
                if (tbs.Count > 0)
                {
                    var hitTest = tbs.HitTest(ptPagePx.X - cbPx.X, ptPagePx.Y - cbPx.Y);

                    hti.IsInsideText = hitTest.Hti.IsInside;
                    // A trailing hit puts the caret after the character and a leading hit puts it
                    // before. The chosen pixel coordinates go back to document units and are
                    // shifted by the content origin into page coordinates.
                    var cc = tmc.FromPixels(hitTest.Hti.IsTrailingHit ? hitTest.Hti.CaretCoordsAfter : hitTest.Hti.CaretCoordsBefore, units);
                    cc.Offset(cb.X, cb.Y);
                    // The block index and the array of all block strings stored here are what
                    // TextRange.Create and GetWordDocumentRange later index into.
                    hti.TextPosition = new TextPosition(this, hitTest.Hti.TextPosition, hitTest.Hti.Length, cc, hitTest.Hti.IsTrailingHit, hitTest.TextBlockIndex, tbs.GetTextBlocks());
                    return;
                }
            }

            base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
        }

        /// <summary>
        /// Returns at once when the content area is empty. Otherwise it clips to the content area
        /// while the renderer draws the bars and text. The highlight for this fragment is passed
        /// only when a highlighting manager exists, so selected or found text can be marked.
        /// </summary>
        protected override void DrawContent(DrawingGraphics graphics, ref FragmentDrawParams fdp)
        {
            if (fdp.ContentBoundsPx.IsEmpty) return;

            using (graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx))
            {
                var imageAlign = RenderObject.Style.ImageAlign;
                // The renderer gets the same options, style, units, GDI-compatible layout flag and
                // direction as in GetTextBlocks, here with the drawing graphics instead of a
                // measurement context.
                var renderer = new BarcodeExRenderer(graphics, RenderObject.Options, RenderObject.Style, 
                    Document.MeasurementUnits, Document.CompatibilityOptions.UseGdiCompatibleTextLayout,
                    RenderObject.Style.RightToLeft);
                
                renderer.Draw(fdp.ContentBoundsPx, RenderObject.Text, Utils.BarCodeEnumToCodeType(RenderObject.BarCodeType),
                    ImageAlignHorzToBarcodeAlign(imageAlign.AlignHorz),  ImageAlignVertToBarcodeAlign(imageAlign.AlignVert),
                    fdp.HighlightingManager == null ? null : fdp.HighlightingManager.GetFragmentHighlight(this));
            }
        }

        /// <summary>
        /// Makes a new fragment over the same render object reference.
        /// </summary>
        public override RenderFragment CreateSame()
        {
            return new RenderBarCodeFragment(RenderObject);
        }

        /// <summary>
        /// Lays out the barcode text blocks for a content area of the given pixel size and returns
        /// them to the caller, who disposes them with a using block. The layout depends on the
        /// size, so each caller passes the current content size in pixels.
        /// </summary>
        BarcodeExRenderer.TextBlocks GetTextBlocks(C1.Win.Document.Util.IC1TextMeasurementContext tmc, double widthPx, double heightPx)
        {
            var style = RenderObject.Style;
            var imageAlign = RenderObject.Style.ImageAlign;
            var renderer = new BarcodeExRenderer(tmc, RenderObject.Options, style, 
                Document.MeasurementUnits, Document.CompatibilityOptions.UseGdiCompatibleTextLayout,
                style.RightToLeft);
            return renderer.GetTextBlocks(widthPx, heightPx, RenderObject.Text, Utils.BarCodeEnumToCodeType(RenderObject.BarCodeType),
                ImageAlignHorzToBarcodeAlign(imageAlign.AlignHorz), ImageAlignVertToBarcodeAlign(imageAlign.AlignVert));
        }

        /// <summary>
        /// Searches every text block for the requested text and passes each match to the callback
        /// as soon as it is found. It returns the per-block match ranges. It returns null when the
        /// text is empty, the content area has no width or height, no blocks exist, or nothing
        /// matched.
        /// </summary>
        public object FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback)
        {
            if (string.IsNullOrEmpty(RenderObject.Text))
            {
                return null;
            }
            Rect cb = GetContentBounds();

            if (cb.Width <= 0 || cb.Height <= 0)
            {
                return null;
            }

            var units = Document.MeasurementUnits;
            var cbPx = tmc.ToPixels(cb, units);

            // The search results are in page coordinates, so this offset is added after each caret
            // is converted out of pixels.
            var tlOffsetPx = GetTopLeftChildrenOffsetRelativeToPage();

            // The block strings are fetched only on the first match, and the same array is shared
            // by every position created in this search.
            string[] textBlocksCache = null;
            using (var tbs = GetTextBlocks(tmc, cbPx.Width, cbPx.Height))
            {
                if (tbs.Count <= 0) return null;

                var tr = new BarcodeExRenderer.TextRanges();
                
                for (int i = 0; i < tbs.Count; i++)
                {
                    var tb = tbs[i];

                    var text = tb.TextLayout.GetText();
                    // Scans the whole block text, from 0 to its length, with no practical cap on
                    // the number of matches, applying the match-case and whole-word options.
                    var instances = Utils.FindTextInstances(findTextParams.Text, text, 0, text.Length, int.MaxValue, true, findTextParams.MatchCase, findTextParams.WholeWord);
                    var ranges = new List<C1TextRange>();
                    if (instances != null && instances.Count > 0)
                    {
                        // Layout is measured only for blocks that have matches, and it must be
                        // measured before caret coordinates are read.
                        tb.TextLayout.MeasureLayout();
                        
                        if (textBlocksCache == null)
                        {
                            textBlocksCache = tbs.GetTextBlocks();
                        }

                        for (int j = 0; j < instances.Count; j++)
                        {
                            var instance = instances[j];

                            ranges.Add(new C1TextRange(instance, findTextParams.Text.Length));

                            // The start caret is the leading edge of the first matched character.
                            // For example, a 3-character match at index 5 starts at the leading
                            // edge of 5 and ends at the trailing edge of 7.
                            var ccsf = tb.TextLayout.GetCaretCoords(instance,false);
                            ccsf.Offset(tb.X, tb.Y);
                            ccsf = tmc.FromPixels(ccsf, units);
                            ccsf.Offset(tlOffsetPx.X, tlOffsetPx.Y);

                            // End caret: trailing edge of the last matched character, index
                            // instance + length - 1, shifted by the block offset and converted
                            // like the start.
                            var ccef = tb.TextLayout.GetCaretCoords(instance + findTextParams.Text.Length - 1, true);
                            ccef.Offset(tb.X, tb.Y);
                            ccef = tmc.FromPixels(ccef, units);
                            ccef.Offset(tlOffsetPx.X, tlOffsetPx.Y);

                            string nearText;
                            int si;

                            // Extracts a snippet of the block text around the match, and the
                            // match's index within that snippet, for display in search results.
                            Utils.GetNearText(text, instance, findTextParams.Text.Length, out nearText, out si);

                            var tpStart = new TextPosition(this, instance, 1, ccsf, false, i, textBlocksCache);
                            var tpEnd = new TextPosition(this, instance + findTextParams.Text.Length - 1, 1, ccef, true, i, textBlocksCache);
                            var fp = new FoundPosition(tpStart, tpEnd, nearText, si);

                            callback(fp);
                        }

                        // Only blocks with at least one match get an entry, keyed by block index.
                        tr.Add(i, new C1TextBlockRange(ranges));
                    }
                }

                return tr.Count > 0 ? tr : null;
            }
        }

        /// <summary>
        /// Unlike CalcHitTest, this does not check whether the point is inside the content or clip
        /// area. Any point is given straight to the text blocks' hit test, and its caret is
        /// returned in page coordinates.
        /// </summary>
        public C1DocumentTextPosition GetNearestTextPosition(C1.Win.Document.Util.IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs)
        {
            if (string.IsNullOrEmpty(RenderObject.Text))
            {
                return null;
            }

            Rect cb = GetContentBounds();

            if (cb.Width <= 0 || cb.Height <= 0)
            {
                return null;
            }

            cb.X += xOffs;
            cb.Y += yOffs;

            var units = Document.MeasurementUnits;
            var cbPx = tmc.ToPixels(cb, units);
            var ptPagePx = tmc.ToPixels(ptPage, units);

            using (var tbs = GetTextBlocks(tmc, cbPx.Width, cbPx.Height))
            {
                if (tbs.Count <= 0) return null;

                var hitTest = tbs.HitTest(ptPagePx.X - cbPx.X, ptPagePx.Y - cbPx.Y);

                var cc = tmc.FromPixels(hitTest.Hti.IsTrailingHit ? hitTest.Hti.CaretCoordsAfter : hitTest.Hti.CaretCoordsBefore, units);
                cc.Offset(cb.X, cb.Y);
                return new TextPosition(this, hitTest.Hti.TextPosition, hitTest.Hti.Length, cc, hitTest.Hti.IsTrailingHit, hitTest.TextBlockIndex, tbs.GetTextBlocks());
            }
        }

        C1DocumentTextPosition IC1TextFragment.GetNearestTextPosition(IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs)
        {
            return GetNearestTextPosition(tmc, ptPage, xOffs, yOffs);
        }

        object IC1TextFragment.FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback)
        {
            return FindText(tmc, findTextParams, callback);
        }

        /// <summary>
        /// Adapter handed to each block's layout during selection. It shifts every pixel rectangle
        /// from block-local to fragment content coordinates by the current block's offset, then
        /// delegates to the outer builder. Highlight ranges are collected under the current block
        /// index. Its per-block state lives in _textBlockIndex and _textBlock, so callbacks only
        /// make sense while SelectText is iterating.
        /// </summary>
        class SelectionBuilder : IC1TextSelectionBuilder
        {
            public IC1TextSelectionBuilder Builder;
            public BarcodeExRenderer.TextBlocks TextBlocks;

            /// <summary>
            /// Accumulates highlight ranges from all blocks; it is passed to the outer builder
            /// once, after the last block.
            /// </summary>
            BarcodeExRenderer.TextRanges _highlight = new BarcodeExRenderer.TextRanges();
            int _textBlockIndex;
            BarcodeExRenderer.TextBlock _textBlock;

            /// <summary>
            /// Visits the blocks in order and measures each layout before letting it build its
            /// selection through this adapter. The combined highlights are then reported in a
            /// single AddHighlight call.
            /// </summary>
            public void SelectText()
            {
                for (_textBlockIndex = 0; _textBlockIndex < TextBlocks.Count; _textBlockIndex++)
                {
                    _textBlock = TextBlocks[_textBlockIndex];
                    _textBlock.TextLayout.MeasureLayout();
                    _textBlock.TextLayout.BuildSelection(this);
                }
                Builder.AddHighlight(_highlight);
            }

            public IC1TextMeasurementContext TextMeasurementContext => Builder.TextMeasurementContext;

            public Size FragmentSizePx => Builder.FragmentSizePx;

            /// <summary>
            /// Moves a block-local character rectangle into content coordinates before asking the
            /// outer builder whether it is selected.
            /// </summary>
            public bool ContainsChar(Rect rectPx)
            {
                rectPx.X += _textBlock.X;
                rectPx.Y += _textBlock.Y;
                return Builder.ContainsChar(rectPx);
            }

            public bool Contains(ref C1TextBlockCoords tbcPx)
            {
                // The offset is applied to a copy, so the caller's block-local coordinates passed
                // by ref stay unchanged.
                var tOfs = tbcPx;
                tOfs.Offset(_textBlock.X, _textBlock.Y);
                return Builder.Contains(ref tOfs);
            }

            public bool IntersectsWith(ref C1TextBlockCoords tbcPx)
            {
                var tOfs = tbcPx;
                tOfs.Offset(_textBlock.X, _textBlock.Y);
                return Builder.IntersectsWith(ref tOfs);
            }

            public void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx)
            {
                boundsInFragmentContentAreaPx.X += _textBlock.X;
                boundsInFragmentContentAreaPx.Y += _textBlock.Y;
                Builder.AddTextBlock(text, boundsInFragmentContentAreaPx);
            }

            /// <summary>
            /// Called by the current block's layout; the cast expects it to report a
            /// C1TextBlockRange.
            /// </summary>
            public void AddHighlight(object highlightInfo)
            {
                _highlight.Add(_textBlockIndex, (C1TextBlockRange)highlightInfo);
            }
        }

        /// <summary>
        /// Registers each block's text and pixel bounds with the builder and marks every block
        /// fully highlighted. The layout size is taken from the builder's fragment size, not from
        /// the content bounds.
        /// </summary>
        void IC1TextFragment.SelectAllText(C1.Win.Document.Util.IC1TextSelectionBuilder selectionBuilder)
        {
            if (string.IsNullOrEmpty(RenderObject.Text))
            {
                return;
            }

            using (var tbs = GetTextBlocks(selectionBuilder.TextMeasurementContext, selectionBuilder.FragmentSizePx.Width, selectionBuilder.FragmentSizePx.Height))
            {
                if (tbs.Count <= 0) return;

                var tr = new BarcodeExRenderer.TextRanges();
                
                for (int i = 0; i < tbs.Count; i++)
                {
                    var tb = tbs[i];
                    selectionBuilder.AddTextBlock(tb.TextLayout.GetText(), new Rect(tb.X, tb.Y, tb.TextLayout.Width, tb.TextLayout.Height));
                    tr.Add(i, C1TextBlockRange.Full);
                }

                selectionBuilder.AddHighlight(tr);
            }
        }

        /// <summary>
        /// Lets each block's layout decide, through the SelectionBuilder adapter, which of its
        /// characters fall inside the selection.
        /// </summary>
        void IC1TextFragment.SelectText(C1.Win.Document.Util.IC1TextSelectionBuilder selectionBuilder)
        {
            if (string.IsNullOrEmpty(RenderObject.Text))
            {
                return;
            }

            using (var tbs = GetTextBlocks(selectionBuilder.TextMeasurementContext, selectionBuilder.FragmentSizePx.Width, selectionBuilder.FragmentSizePx.Height))
            {
                if (tbs.Count <= 0)
                {
                    return;
                }

                var sb = new SelectionBuilder { Builder = selectionBuilder, TextBlocks = tbs };
                sb.SelectText();
            }  
        }

        /// <summary>
        /// Reports text only when the text is non-empty, the content area has positive width and
        /// height, and the layout yields at least one block. The blocks are built only to be
        /// counted and are then disposed.
        /// </summary>
        bool IC1TextFragment.HasText(IC1TextMeasurementContext tmc)
        {
            if (string.IsNullOrEmpty(RenderObject.Text))
            {
                return false;
            }
            Rect cb = GetContentBounds();
            if (cb.Width <= 0 || cb.Height <= 0)
            {
                return false;
            }

            var units = Document.MeasurementUnits;
            var cbPx = tmc.ToPixels(cb, units);
            using (var tbs = GetTextBlocks(tmc, cbPx.Width, cbPx.Height))
            {
                return tbs.Count > 0;
            }
        }

        RenderFragment IC1TextFragment.Fragment => this;

        /// <summary>
        /// Both positions must be this class's TextPosition and belong to the same fragment;
        /// otherwise the result is null.
        /// </summary>
        C1DocumentRange IC1TextFragment.GetDocumentRange(C1DocumentTextPosition start, C1DocumentTextPosition end, IC1TextMeasurementContext tmc)
        {
            var s = start as TextPosition;
            var e = end as TextPosition;
            if (s == null || e == null || s.RenderFragment != e.RenderFragment)
            {
                return null;
            }

            return TextRange.Create(s, e);
        }

        /// <summary>
        /// Finds the word around the position in the stored string of its block. It then computes
        /// caret coordinates for the word's first and last characters from a fresh layout, in page
        /// coordinates as in FindText.
        /// </summary>
        C1DocumentRange IC1TextFragment.GetWordDocumentRange(C1DocumentTextPosition position, IC1TextMeasurementContext tmc)
        {
            var p = position as TextPosition;
            if (p == null || p.RenderFragment != this)
            {
                return null;
            }

            Rect cb = GetContentBounds();
            if (cb.Width <= 0 || cb.Height <= 0)
            {
                return null;
            }

            var units = Document.MeasurementUnits;
            var cbPx = tmc.ToPixels(cb, units);
            var tlOffsetPx = GetTopLeftChildrenOffsetRelativeToPage();
       
            using (var tbs = GetTextBlocks(tmc, cbPx.Width, cbPx.Height))
            {
                if (tbs.Count <= 0) return null;

                // The block index from the position is used directly, so it has to be in range for
                // the new layout.
                var tb = tbs[p.TextBlockIndex];
                int s, length;
                Utils.GetWord(p.TextBlocks[p.TextBlockIndex], p.TextIndex, out s, out length);

                // A word length of zero means there is no word at the position, so no range is
                // returned.
                if (length <= 0) return null;

                tb.TextLayout.MeasureLayout();

                var ccs = tb.TextLayout.GetCaretCoords(s, false);
                ccs.Offset(tb.X, tb.Y);
                ccs = tmc.FromPixels(ccs, units);
                ccs.Offset(tlOffsetPx.X, tlOffsetPx.Y);

                var cce = tb.TextLayout.GetCaretCoords(s + length - 1, true);
                cce.Offset(tb.X, tb.Y);
                cce = tmc.FromPixels(cce, units);
                cce.Offset(tlOffsetPx.X, tlOffsetPx.Y);

                return TextRange.Create(
                    new TextPosition(this, s, 1, ccs, false, p.TextBlockIndex, p.TextBlocks),
                    new TextPosition(this, s + length - 1, 1, cce, true, p.TextBlockIndex, p.TextBlocks)
                              ); 
            }
        }

        public new RenderBarCode RenderObject
        {
            get { return (RenderBarCode)base.RenderObject; }
        }

        /// <summary>
        /// Caret position in one text block of a barcode fragment. Besides the base data it records
        /// the block index and the array of all block strings taken when it was created.
        /// </summary>
        class TextPosition : C1TextFragmentTextPosition
        {
            public TextPosition(RenderBarCodeFragment fragment, int textPosition, int length, C1CaretCoords pageCoords, bool isTraling, int textFragmentIndex, string[] textBlocks) :
                base(fragment, textPosition, length, pageCoords, isTraling)
            {
                TextBlockIndex = textFragmentIndex;
                TextBlocks = textBlocks;
            }

            public RenderBarCodeFragment RenderFragment => (RenderBarCodeFragment)base.RenderFragment;

            public int TextBlockIndex;
            public string[] TextBlocks;

            /// <summary>
            /// Positions are equal when the base comparison holds and both lie in the same block.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as TextPosition;
                if (obj == null)
                {
                    return false;
                }

                return base.Equals(obj) && TextBlockIndex == other.TextBlockIndex;
            }

            /// <summary>
            /// Combines the base hash with the block index, which is the field Equals adds to the
            /// base comparison.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode() ^ TextBlockIndex;
            }
        }

        /// <summary>
        /// Range between two positions of one barcode fragment. It holds the per-block ranges used
        /// for highlighting and the extracted text. Instances come only from Create, because the
        /// constructor is private.
        /// </summary>
        class TextRange : C1DocumentRange
        {
            private TextRange()
            {
            }

            public RenderBarCodeFragment Fragment;
            public BarcodeExRenderer.TextRanges Range;
            public string Text;
            public TextPosition StartPosition, EndPosition;

            /// <summary>
            /// The stored ranges are returned only for their own fragment; any other fragment gets
            /// null.
            /// </summary>
            public override object GetFragmentRange(RenderFragment fragment)
            {
                if (fragment != Fragment) return null;
                return Range;
            }

            public override string GetText()
            {
                return Text;
            }

            public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
            {
                start = StartPosition;
                end = EndPosition;
            }

            /// <summary>
            /// Orders the two positions so start comes before end, then builds the text and the
            /// per-block ranges. Within one block the text is [s, e). For example, indices 7 and 3
            /// swap to s=3 and e=7, which gives the 4 characters from index 3. Equal indices give
            /// null.
            /// </summary>
            public static TextRange Create(TextPosition sp, TextPosition ep)
            {
                int s, e;
                BarcodeExRenderer.TextRanges range;

                if (sp.TextBlockIndex == ep.TextBlockIndex)
                {
                    s = sp.TextIndex;
                    e = ep.TextIndex;
                    if (s == e)
                    {
                        return null;
                    }

                    if (s > e)
                    {
                        Utils.Swap(ref s, ref e);
                        Utils.Swap(ref sp, ref ep);
                    }

                    range = new BarcodeExRenderer.TextRanges();
                    range.Add(sp.TextBlockIndex, new C1TextBlockRange(new C1TextRange(s, e - s)));

                    return new TextRange
                    {
                        Fragment = sp.RenderFragment,
                        Range = range,
                        Text = sp.TextBlocks[sp.TextBlockIndex].Substring(s, e - s),
                        StartPosition = sp,
                        EndPosition = ep
                    };
                }

                // Across blocks, the start block gives its text from s to the end and every block
                // strictly between is taken whole. The end block gives its first e characters. The
                // pieces are joined without a separator.
                if (sp.TextBlockIndex > ep.TextBlockIndex)
                {
                    Utils.Swap(ref sp, ref ep);
                }


                s = sp.TextIndex;
                e = ep.TextIndex;

                // Example: start at 2 in block 0 "ABCDE", block 1 "XY", end at 1 in block 2 "PQ"
                // gives "CDE" + "XY" + "P" = "CDEXYP", with ranges (2,3), Full and (0,1).
                var text = string.Empty;
                range = new BarcodeExRenderer.TextRanges();

                // A start at the very end of its block adds nothing from that block, and an end at
                // index 0 adds nothing from the end block.
                if (sp.TextIndex < sp.TextBlocks[sp.TextBlockIndex].Length)
                {
                    text += sp.TextBlocks[sp.TextBlockIndex].Substring(s);
                    range.Add(sp.TextBlockIndex, new C1TextBlockRange(new C1TextRange(s, sp.TextBlocks[sp.TextBlockIndex].Length - s)));
                }

                for (int i = sp.TextBlockIndex + 1; i < ep.TextBlockIndex; i++)
                {
                    text += sp.TextBlocks[i];
                    range.Add(i, C1TextBlockRange.Full);
                }

                if (e > 0)
                {
                    text += sp.TextBlocks[ep.TextBlockIndex].Substring(0, e);
                    range.Add(ep.TextBlockIndex, new C1TextBlockRange(new C1TextRange(0, e)));
                }

                return new TextRange
                {
                    Fragment = sp.RenderFragment,
                    Range = range,
                    Text = text,
                    StartPosition = sp,
                    EndPosition = ep
                };
            }
        }

        /// <summary>
        /// Search result given to the FindText callback. It holds the start and end positions, the
        /// nearby text snippet, the match's offset within that snippet, and a highlight range in
        /// the start block.
        /// </summary>
        class FoundPosition : C1FoundPosition
        {
            private TextPosition _start, _end;
            private string _nearText;
            private int _positionInNearText;
            private BarcodeExRenderer.TextRanges _range;

            public FoundPosition(TextPosition start, TextPosition end, string nearText, int positionInNearText)
            {
                _start = start;
                _end = end;
                _nearText = nearText;
                _positionInNearText = positionInNearText;
                _range = new BarcodeExRenderer.TextRanges();
                // The highlight starts at start.TextIndex with length end.TextIndex -
                // start.TextIndex, and is keyed by the start position's block.
                _range.Add(start.TextBlockIndex, new C1TextBlockRange(new C1TextRange(start.TextIndex, end.TextIndex - start.TextIndex)));
            }

            public override C1Page GetPage()
            {
                return _start.RenderFragment.Page;
            }

            public override C1DocumentTextPosition GetStart()
            {
                return _start;
            }

            public override C1DocumentTextPosition GetEnd()
            {
                return _end;
            }

            /// <summary>
            /// Gives the highlight only to the fragment the match was found in, null to every other
            /// fragment.
            /// </summary>
            public override object GetFragmentRange(RenderFragment fragment)
            { 
                if (_start.RenderFragment != fragment)
                {
                    return null; 
                }
                return _range;
            }

            public override string NearText
            {
                get
                {
                    return _nearText;
                }
            }

            public override int PositionInNearText
            {
                get
                {
                    return _positionInNearText;
                }
            }
        }
    }
    #endregion

    #region RenderFlexChart
    /// <summary>
    /// This type is not supposed to be used directly.
    /// Please use <see cref="FlexChartField"/> to insert a chart into FlexDocument.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderFlexChartFragment : RenderFragment
    {
        public RenderFlexChartFragment(RenderFlexChart renderObject)
            : base(renderObject)
        { }

        /// <summary>
        /// Claims the hit for this fragment whenever the point lies inside the clipped content
        /// area, whether or not a chart element was hit. A hyperlink is set only when the hit
        /// series is a document FlexChart Series. A null chart or a point outside the area goes to
        /// the base hit test.
        /// </summary>
        protected internal override void CalcHitTest(C1.Win.Document.Util.IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            var chart = RenderObject.Chart;
            if (chart == null)
            {
                base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
                return;
            }

            Rect cb = GetContentBounds();
            cb.X += xOffs;
            cb.Y += yOffs;
            var clipInCb = clipRectPage;
            clipInCb.Intersect(cb);

            if (!clipInCb.Contains(ptPage))
            {
                base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
                return;
            }

            var units = Document.MeasurementUnits;
            var cbPx = tmc.ToPixels(cb, units);
            var ptPagePx = tmc.ToPixels(ptPage, units);

            // The chart's hit test takes pixel coordinates relative to the content's top-left
            // corner.
            var hit = chart.HitTest(ptPagePx.X - cbPx.X, ptPagePx.Y - cbPx.Y);

            hti.Fragment = this;
            if (hit != null && hit.Series != null)
            {
                var s = hit.Series as C1.Win.Document.FlexChart.Series;
                if(s != null)
                {
                    hti.Hyperlink = s.Hyperlink;
                }
            }
        }

        /// <summary>
        /// Puts a translation to the drawing bounds' origin in front of the current transform, so
        /// the chart draws from its own (0,0). For example, with drawing bounds at (100, 50) px,
        /// chart point (0,0) lands at (100, 50) before the existing transform applies. The earlier
        /// transform is restored afterwards.
        /// </summary>
        protected override void DrawContent(DrawingGraphics graphics, ref FragmentDrawParams fdp)
        {
            if (fdp.ContentBoundsPx.IsEmpty) return;

            using (graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx))
            {
                var lastTransform = graphics.Transform;
                var transform = Interop.Matrix.Identity;
                transform.OffsetX += fdp.DrawingBoundsPx.X;
                transform.OffsetY += fdp.DrawingBoundsPx.Y;
                transform = transform.Multiply(lastTransform);
                graphics.Transform = transform;
                // The chart is sized to the drawing bounds, while the clip set above limits what
                // is shown to the content bounds.
                RenderObject.Chart.Draw(graphics, fdp.DrawingBoundsPx.Width, fdp.DrawingBoundsPx.Height);
                graphics.Transform = lastTransform;
            }
        }

        public override RenderFragment CreateSame()
        {
            return new RenderFlexChartFragment(RenderObject);
        }

        public new RenderFlexChart RenderObject
        {
            get { return (RenderFlexChart)base.RenderObject; }
        }
    }
    #endregion

    #region BorderSide

    /// <summary>
    /// This type is not supposed to be used directly.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct BorderSide
    {
        /// <summary>
        /// Line whose style, color and width describe this side; it is null in Empty.
        /// </summary>
        public Line Line;
        /// <summary>
        /// Line width already converted to pixels by Create.
        /// </summary>
        public double WidthPx;

        /// <summary>
        /// A side is empty when its width is not positive, its style is None, or C1Colors reports
        /// its color as not visible. Empty has a null Line but zero width, so the width test
        /// returns before Line is read.
        /// </summary>
        public bool IsEmpty()
        {
            if (WidthPx <= 0 || Line.Style == LineStyleEnum.None)
            {
                return true;
            }

            return !C1Colors.IsVisible(Line.Color);
        }

        /// <summary>
        /// Sides match when FC.EQ holds for the pixel widths and VisualPrimitive.Compare holds for
        /// the lines.
        /// </summary>
        public bool IsSame(BorderSide other)
        {
            return
                FC.EQ(WidthPx, other.WidthPx) &&
                    VisualPrimitive.Compare(Line, other.Line);
        }

        /// <summary>
        /// Turns a line into a border side by converting its width from the document units to
        /// pixels at the given dpi. A null line or a None style gives Empty instead.
        /// </summary>
        public static BorderSide Create(Line line, double dpi, UnitTypeEnum units)
        {
            if (line == null || line.Style == LineStyleEnum.None) return Empty;

            return new BorderSide
            {
                Line = line,
                WidthPx = Unit.Convert(line.Width, units, dpi),
            };
        }

        /// <summary>
        /// Shared value that represents no border: null line and zero width.
        /// </summary>
        public static readonly BorderSide Empty = new BorderSide { Line = null, WidthPx = 0 };
    }
    #endregion

    #region BorderParams

    /// <summary>
    /// Indicates how to draw box border.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct BorderParams
{
    #region fields

    /// <summary>
    /// One bit per corner in _flags, so all four rounding settings fit in one int. For example,
    /// rounding the top-left and bottom-right corners gives 0x05.
    /// </summary>
    const int c_flgRoundTopLeft = 0x01;
    const int c_flgRoundTopRight = 0x02;
    const int c_flgRoundBottomRight = 0x04;
    const int c_flgRoundBottomLeft = 0x08;

    /// <summary>
    /// Holds the corner bits; the default struct value, 0, means no corner is rounded.
    /// </summary>
    int _flags;

    #endregion

    #region public

    /// <summary>
    /// Each of the four corner properties reads or sets only its own bit in _flags and leaves the
    /// other corners unchanged.
    /// </summary>
    public bool RoundTopLeft
    {
       get { return Utils.GetFlag(_flags, c_flgRoundTopLeft); }
       set { Utils.SetFlag(ref _flags, c_flgRoundTopLeft, value); }
    }

    public bool RoundTopRight
    {
       get { return Utils.GetFlag(_flags, c_flgRoundTopRight); }
       set { Utils.SetFlag(ref _flags, c_flgRoundTopRight, value); }
    }

    public bool RoundBottomRight
    {
       get { return Utils.GetFlag(_flags, c_flgRoundBottomRight); }
       set { Utils.SetFlag(ref _flags, c_flgRoundBottomRight, value); }
    }

    public bool RoundBottomLeft
    {
       get { return Utils.GetFlag(_flags, c_flgRoundBottomLeft); }
       set { Utils.SetFlag(ref _flags, c_flgRoundBottomLeft, value); }
    }

    #endregion

        #region Properties
        /// <summary>
        /// Rectangle occupied by border
        /// </summary>
        public Rect BoundsPx;

    /// <summary>
    /// Left border side.
    /// </summary>
    public BorderSide Left;

    /// <summary>
    /// See <see cref="Left"/>
    /// </summary>
    public BorderSide Top;

    /// <summary>
    /// See <see cref="Left"/>
    /// </summary>
    public BorderSide Right;

    /// <summary>
    /// See <see cref="Left"/>
    /// </summary>
    public BorderSide Bottom;
        #endregion

        /// <summary>
        /// Radius of rounded corners.
        /// </summary>
        public CornerRadius CornerRadiusPx;

    /// <summary>
    /// Actual path of border.
    /// </summary>
    public C1.Win.Document.Util.IPath RoundBordersPath;

    /// <summary>
    /// Side borders colors and widths are equal.
    /// </summary>
    public bool IsAllSame()
    {
        // Compares each of the other three sides with Left using BorderSide.IsSame.
        return Left.IsSame(Top) && Left.IsSame(Right) && Left.IsSame(Bottom);
    }
}
    #endregion
    #endregion
}
