/*
 * Lays out, measures, draws and hit-tests styled text using the DirectWrite text analyzer.
 * MeasureAutoSize copies all text ranges into one native character buffer and builds internal
 * Range runs. It runs line-break, bidi, script, number-substitution and optional
 * vertical-orientation analysis, and the sink splits Ranges at every reported boundary. It then
 * resolves a font and glyphs for each Range (with fallback), computes advances, builds lines and
 * fits the block to MaxWidth/MaxHeight, optionally rescaling the font. MeasureLayout must run next
 * to place line centers; Draw, HitTest, GetCaretCoords, GetSplitPosition and BuildSelection then
 * read the shared glyph buffers, Lines and rotation state. Positions are walked cluster by cluster
 * with NextPos/PrevPos over the cluster map, and all geometry is kept in 96-DPI units and scaled
 * to the device DPI only when drawn.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using C1.Win.Document;
using C1.Win.Interop;
using C1.Util.DX.DirectWrite;
using System.ComponentModel;
using C1.Util.DX;

#pragma warning disable 1591 // XML Doc

namespace C1.Win.Document.Util
{
    using Rect = C1.Win.Interop.Rect;
    using Point = C1.Win.Interop.Point;
    using Matrix = C1.Win.Interop.Matrix;
    using Color = System.Drawing.Color;
    using FontStyle = System.Drawing.FontStyle;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class C1DXTextLayout : C1TextLayout
    {
        const int c_DefTextLength = 500;

        /// <summary>
        /// Static table shared by every instance; GetRealFont falls back to it to turn a name that
        /// is not a DirectWrite family into a DirectWrite family plus weight, style and stretch.
        /// </summary>
        static FontNamesTable s_FontNamesTable;

        /// <summary>
        /// Supplies FallbackFonts for ResolveGlyphsCommon and DefaultFont for
        /// FontCache.GetDefaultFontItem.
        /// </summary>
        public readonly IC1DXTextLayoutOwner Owner;

        /// <summary>
        /// Collection searched by FontCache for family names and passed to MapCharacters when
        /// system fallback is used.
        /// </summary>
        C1.Util.DX.DirectWrite.FontCollection _systemFontCollection;
        /// <summary>
        /// When null, BuildGlyphIndices resolves missing glyphs by scoring the owner's fallback
        /// font list; otherwise it asks this object to map characters to system fonts.
        /// </summary>
        FontFallback _fontFallback;
        /// <summary>
        /// Performs all analysis, shaping, placement and justification calls; the source and sink
        /// below are handed to it as native pointers.
        /// </summary>
        TextAnalyzer1 _textAnalyzer;
        /// <summary>
        /// Callback that serves text and locale to the analyzer; it caches a range index, so Reset
        /// must be called before each analysis pass.
        /// </summary>
        TextAnalysisSource1 _textAnalysisSource;
        /// <summary>
        /// Callback that receives analysis results and splits _ranges at each boundary it is told
        /// about; also reset before each pass.
        /// </summary>
        TextAnalysisSink1 _textAnalysisSink;
        /// <summary>
        /// Caches font faces per name/weight/style/stretch so ranges with the same format share one
        /// face.
        /// </summary>
        FontCache _fontCache;

        /// <summary>
        /// Concatenated UTF-16 text of all text ranges; every text index in this class is an offset
        /// into this buffer.
        /// </summary>
        MemBlock _text;
        /// <summary>
        /// One LineBreakpoint per character, filled by the sink's SetLineBreakpoints and read by
        /// Justify to find whitespace.
        /// </summary>
        MemBlock _lineBreakpoints;
        /// <summary>
        /// Per character, the glyph index of its cluster relative to the owning Range's GlyphStart,
        /// because GetGlyphs is handed pointers already offset by the range start.
        /// </summary>
        MemBlock _clusterMap;
        /// <summary>
        /// Per-character shaping properties written by GetGlyphs and read again by the placement
        /// calls.
        /// </summary>
        MemBlock _textProps;
        /// <summary>
        /// Per-glyph arrays indexed by absolute glyph index; each Range owns the slice from
        /// GlyphStart for GlyphCount glyphs.
        /// </summary>
        MemBlock _glyphIndices;
        MemBlock _glyphProps;
        /// <summary>
        /// Advances are edited after placement: tab expansion, character pitch, justification and
        /// auto-size scaling all write here.
        /// </summary>
        MemBlock _glyphAdvances;
        MemBlock _glyphOffsets;
        /// <summary>
        /// Scratch array for Justify holding one JustificationOpportunity per glyph of the line
        /// being justified.
        /// </summary>
        MemBlock _lineJustificationOpportunities;
        /// <summary>
        /// TextAngle plus 270 for vertical writing modes, reduced to the range 0 up to but not
        /// including 360; e.g. -90 becomes 270.
        /// </summary>
        double _normalizedAngle;

        /// <summary>
        /// Cosine and sine of _normalizedAngle, used for rotated heights, point rotation and the
        /// draw/hit-test matrices.
        /// </summary>
        double _cos;
        double _sin;
        /// <summary>
        /// Total glyph count over all ranges; NextPos returns it as the glyph index once the walk
        /// passes the last range.
        /// </summary>
        int _glyphCount;
        /// <summary>
        /// Ordered, contiguous runs covering the text, each with uniform format, highlight colors,
        /// bidi level, script and resolved font.
        /// </summary>
        List<Range> _ranges;
        /// <summary>
        /// Available extent in the direction in which lines stack; null means no limit in that
        /// direction.
        /// </summary>
        double? _linesSize;
        /// <summary>
        /// Available extent along a line; null means lines are not limited in length.
        /// </summary>
        double? _textSize;
        /// <summary>
        /// Line length against which lines are aligned and justified, in unrotated line
        /// coordinates.
        /// </summary>
        double _textAlignSize;

        /// <summary>
        /// Extra extent that the first and last rotated lines add at the ends of the line stack,
        /// from GetLineRotateOffset.
        /// </summary>
        double _firstLineRotateOffset;
        double _lastLineRotateOffset;
        /// <summary>
        /// Sum of the lines' rotated heights, with LineSpacing applied to all but the last line.
        /// </summary>
        double _linesRotatedHeightSum;
        /// <summary>
        /// Longest line width plus its indent, found by CalcLineMetrics.
        /// </summary>
        double _maxTextRightBound;

        protected override C1TextLayoutRange CreateTextRange(string text, IC1TextFormat format)
        {
            // A null text is replaced by an empty string so that later code can read Text.Length
            // without a null check.
            return new C1TextLayoutRange2(text == null ? string.Empty : text, format);
        }

        /// <summary>
        /// Converts the rectangle from 96-DPI layout units to device units before filling; at 144
        /// DPI, X = 10 becomes 15.
        /// </summary>
        protected virtual void FillRectangle(C1Graphics graphics, Color color, Rect bounds)
        {
            bounds.X = bounds.X * graphics.DpiX / 96;
            bounds.Y = bounds.Y * graphics.DpiY / 96;
            bounds.Width = bounds.Width * graphics.DpiX / 96;
            bounds.Height = bounds.Height * graphics.DpiY / 96;
            graphics.FillRectangle(color, bounds);
        }

        protected virtual void FillRectangle(C1Graphics graphics, C1Brush brush, Rect bounds)
        {
            bounds.X = bounds.X * graphics.DpiX / 96;
            bounds.Y = bounds.Y * graphics.DpiY / 96;
            bounds.Width = bounds.Width * graphics.DpiX / 96;
            bounds.Height = bounds.Height * graphics.DpiY / 96;
            graphics.FillRectangle(brush, bounds);
        }

        /// <summary>
        /// Scales both end points by the matching axis DPI, while the line width is scaled by the
        /// vertical DPI only.
        /// </summary>
        protected virtual void DrawLine(C1Graphics graphics,
          double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, C1.Win.Document.DashStyle lineStyle)
        {
            x1 = x1 * graphics.DpiX / 96;
            y1 = y1 * graphics.DpiY / 96;
            x2 = x2 * graphics.DpiX / 96;
            y2 = y2 * graphics.DpiY / 96;
            lineWidth = lineWidth * graphics.DpiY / 96;
            graphics.DrawLine(x1, y1, x2, y2, lineColor, lineWidth, lineStyle);
        }

        /// <summary>
        /// Computes advances and offsets for every range's glyphs, then expands tabs and applies
        /// CharPitch. Tab stops lie at multiples of TabWidth * 2 measured from the start of the
        /// current line: with TabWidth 20 the stops are 40, 80 and so on, and a tab reached at line
        /// advance 50 gets 80 - 50 = 30 added. lineAdvWidth and nextTabAdvWidth are carried from
        /// range to range so that stops stay aligned across format changes.
        /// </summary>
        unsafe void BuildGlyphPlacements()
        {
            var pAdvances = (float*)_glyphAdvances.Ptr;
            var pText = (char*)_text.Ptr;
            var pGlyphIndices = (short*)_glyphIndices.Ptr;

            float lineAdvWidth = 0;
            float nextTabAdvWidth = 0;
            Cluster cluster;
            float charPitch;
            for (int i = 0; i < _ranges.Count; i++)
            {
                var r = _ranges[i];
                if (r.TextLength <= 0)
                    continue;

                // The first non-empty range sets the first tab stop from its own TabWidth.
                if (nextTabAdvWidth == 0)
                    nextTabAdvWidth = r.TabWidth * 2;

                var textStart = r.TextStart;
                var glyphStart = r.GlyphStart;

                var ff = r.FontFace.NativePointer;

                // The GDI-compatible variant is called with 1 pixel per DIP, no transform and
                // natural mode on, so advances match GDI rounding at the em size.
                if (GdiCompatible)
                {
                    _textAnalyzer.GetGdiCompatibleGlyphPlacements(
                      _text + textStart,
                      _clusterMap + textStart,
                      _textProps + textStart,
                      r.TextLength,
                      _glyphIndices + glyphStart,
                      _glyphProps + glyphStart,
                      r.GlyphCount,
                      ff,
                      r.FontEmSize,
                      1f,
                      null,
                      true,
                      r.IsSideways,
                      r.IsReversed,
                      r.Script,
                      r.TextRange.LocaleName,
                      IntPtr.Zero,
                      IntPtr.Zero,
                      0,
                      _glyphAdvances + glyphStart,
                      _glyphOffsets + glyphStart);
                }
                else
                {
                    _textAnalyzer.GetGlyphPlacements(
                             _text + textStart,
                             _clusterMap + textStart,
                             _textProps + textStart,
                             r.TextLength,
                             _glyphIndices + glyphStart,
                             _glyphProps + glyphStart,
                             r.GlyphCount,
                             ff,
                             r.FontEmSize,
                             r.IsSideways,
                             r.IsReversed,
                             r.Script,
                             r.TextRange.LocaleName,
                             IntPtr.Zero,
                             IntPtr.Zero,
                             0,
                             _glyphAdvances + glyphStart,
                             _glyphOffsets + glyphStart);
                }

                // No-visual runs hold control characters such as tabs and line feeds; their glyphs
                // get zero advance unless turned into tabs below.
                if ((r.Script.Shapes & ScriptShapes.NoVisual) != 0)
                {
                    for (int j = 0; j < r.GlyphCount; j++)
                        pAdvances[glyphStart + j] = 0;

                    // Walks this range's clusters one by one until NextPos steps into another
                    // range.
                    cluster = new Cluster { Pos = { TextIndex = r.TextStart, GlyphIndex = r.GlyphStart }, RangeIndex = i };
                    Cluster nextCluster;
                    for (; ; )
                    {
                        var thisCluster = cluster;
                        NextPos(ref cluster);
                        nextCluster = cluster;
                        // Only single-character clusters are tested for a tab or line feed.
                        if (nextCluster.Pos.TextIndex - thisCluster.Pos.TextIndex == 1)
                        {
                            if (pText[thisCluster.Pos.TextIndex] == '\t')
                            {
                                // Clearing NoVisual on the range lets DrawTextLine and the
                                // justification code treat it as visible, so the tab's space glyph
                                // is drawn with its widened advance.
                                r.Script.Shapes &= ~ScriptShapes.NoVisual;
                                pAdvances[thisCluster.Pos.GlyphIndex] += nextTabAdvWidth - lineAdvWidth;
                                pGlyphIndices[thisCluster.Pos.GlyphIndex] = r.SpaceGlyphIndex;
                            }
                            else if (pText[thisCluster.Pos.TextIndex] == '\n')
                            {
                                // A line feed restarts the tab measurement at the first stop of a
                                // new line.
                                lineAdvWidth = 0;
                                nextTabAdvWidth = r.TabWidth * 2;
                            }
                        }

                        lineAdvWidth += pAdvances[thisCluster.Pos.GlyphIndex];
                        // Moves the next stop past the position reached so far, so the next tab
                        // always lands on a later stop.
                        while (nextTabAdvWidth <= lineAdvWidth)
                            nextTabAdvWidth += r.TabWidth * 2;

                        if (nextCluster.RangeIndex != i)
                            break;
                    }
                }
                else
                {
                    // Visible ranges only move the running line advance forward; their glyphs are
                    // not changed.
                    float glyphAdvanceSum = 0;
                    for (int j = 0; j < r.GlyphCount; j++)
                        glyphAdvanceSum += pAdvances[glyphStart + j];

                    lineAdvWidth += glyphAdvanceSum;
                    while (lineAdvWidth > nextTabAdvWidth)
                        nextTabAdvWidth += r.TabWidth * 2;
                }
            }

            // Without a character pitch the placement is finished.
            if (FC.EQ(CharPitch, 0))
                return;

            // Adds the pitch to the last glyph of every cluster in the whole text: a cluster
            // covering glyphs 3 and 4 ends where NextPos reports glyph 5, so glyph 4 receives the
            // pitch.
            cluster = new Cluster { Pos = { TextIndex = 0, GlyphIndex = 0 }, RangeIndex = 0 };
            charPitch = (float)CharPitch;
            do
            {
                NextPos(ref cluster);
                pAdvances[cluster.Pos.GlyphIndex - 1] += charPitch;
            }
            while (cluster.Pos.TextIndex < TextLength);
        }

        /// <summary>
        /// Scales all font sizes by the ratio of available space to used space and rebuilds the
        /// metrics. Returns false, with nothing changed, when there is no limit, when the mode
        /// forbids that direction or when the ratio is within 0.0001 of 1. With _linesSize 100 and
        /// linesSize 125 the factor is 0.8. Line breaks are kept; only glyph placement, line
        /// metrics and the totals are recomputed.
        /// </summary>
        bool DoAutoFontSize(ref double maxLineHeight, ref double linesSize)
        {
            float factor;
            if (_linesSize.HasValue && _textSize.HasValue)
            {
                if (WordWrap)
                    factor = (float)(_linesSize.Value / linesSize);
                else
                    factor = (float)Math.Min(_textSize.Value / _maxTextRightBound, _linesSize.Value / linesSize);
            }
            else if (_linesSize.HasValue)
                factor = (float)(_linesSize.Value / linesSize);
            else if (_textSize.HasValue)
                factor = (float)(_textSize.Value / _maxTextRightBound);
            else
                return false;

            if (factor > 1 && TextFitMode == TextFitMode.AutoFontShrinkOnly)
                return false;
            if (factor < 1 && TextFitMode == TextFitMode.AutoFontGrowOnly)
                return false;

            if (Math.Abs(factor - 1) < 0.0001)
                /* Если улучшения нет, то и пересчитывать не нужно */
                return false;

            // The factor is applied to each range's current em size, so repeated calls compound.
            foreach (Range r in _ranges)
                r.FontEmSize *= factor;
            BuildGlyphPlacements();

            _maxTextRightBound = 0;
            maxLineHeight = 0;
            foreach (Line2 line in Lines)
                CalcLineMetrics(line, ref _maxTextRightBound, ref maxLineHeight);
            // Updates the shared totals so that MeasureLayout and GetSplitPosition see the new
            // sizes.
            CalcLinesRotatedHeightSumAndRotateOffsets(0, Lines.Count,
              out _linesRotatedHeightSum, out _firstLineRotateOffset, out _lastLineRotateOffset);
            linesSize = _linesRotatedHeightSum + _firstLineRotateOffset + _lastLineRotateOffset;

            // The alignment width never drops below the available text size, so alignment still
            // uses the full box.
            _textAlignSize = _textSize.HasValue ? Math.Max(_textSize.Value, _maxTextRightBound) : _maxTextRightBound;

            return true;
        }

        /// <summary>
        /// Rotates the local point (x, y) by the layout angle and offsets it by the center; at 90
        /// degrees (cos 0, sin 1) the local point (10, 0) maps to (centerX, centerY - 10).
        /// </summary>
        void RotatePoint(double centerX, double centerY, double x, double y, ref Point rp)
        {
            rp.X = x * _cos + y * _sin + centerX;
            rp.Y = y * _cos - x * _sin + centerY;
        }

        /// <summary>
        /// Maps the four corners of an unrotated line-local rectangle into layout coordinates.
        /// </summary>
        void RotateRect(double centerX, double centerY, ref Rect r, ref C1TextBlockCoords tbc)
        {
            RotatePoint(centerX, centerY, r.Left, r.Top, ref tbc.TL);
            RotatePoint(centerX, centerY, r.Right, r.Top, ref tbc.TR);
            RotatePoint(centerX, centerY, r.Right, r.Bottom, ref tbc.BR);
            RotatePoint(centerX, centerY, r.Left, r.Bottom, ref tbc.BL);
        }

        /// <summary>
        /// Moves to the start of the previous cluster, stepping into the previous range when
        /// already at a range start. Before the first range both indexes become -1. The glyph index
        /// comes from cluster map differences: with the previous range at GlyphStart 10, GlyphCount
        /// 4 and a last cluster map value of 3, a step back from that range's end gives 14 - (4 -
        /// 3) = 13.
        /// </summary>
        unsafe void PrevPos(ref Cluster cluster)
        {
            var pClusterMap = (short*)_clusterMap.Ptr;
            int currTextLen;
            if (cluster.Pos.TextIndex == _ranges[cluster.RangeIndex].TextStart)
            {
                --cluster.RangeIndex;
                if (cluster.RangeIndex < 0)
                {
                    // There is no prev pos
                    cluster.Pos.TextIndex = -1;
                    cluster.Pos.GlyphIndex = -1;
                    return;
                }
                // When crossing into the previous range, the current glyph index equals that
                // range's end, so its GlyphCount stands in for the cluster map value at the end.
                currTextLen = _ranges[cluster.RangeIndex].GlyphCount;
            }
            else
                currTextLen = pClusterMap[cluster.Pos.TextIndex];

            var nextTextStart = _ranges[cluster.RangeIndex].TextStart;
            --cluster.Pos.TextIndex;
            var cluster0 = pClusterMap[cluster.Pos.TextIndex];
            // Scans back while characters share the same cluster value; if the range start is
            // reached, the cluster begins at the range's GlyphStart.
            while (cluster.Pos.TextIndex > nextTextStart)
            {
                if (pClusterMap[cluster.Pos.TextIndex - 1] != cluster0)
                {
                    cluster.Pos.GlyphIndex -= (currTextLen - cluster0);
                    return;
                }
                --cluster.Pos.TextIndex;
            }
            cluster.Pos.GlyphIndex = _ranges[cluster.RangeIndex].GlyphStart;
        }

        /// <summary>
        /// Moves to the start of the next cluster: the first later character whose cluster map
        /// value differs, with the glyph index advanced by the difference. With map values 0,0,1,3
        /// from text 0 at glyph g, one step gives text 2 and glyph g+1, and the next gives text 3
        /// and glyph g+3. At a range end it moves to the next range's GlyphStart; past the last
        /// range, RangeIndex equals _ranges.Count and the glyph index is _glyphCount.
        /// </summary>
        unsafe void NextPos(ref Cluster cluster)
        {
            var pClusterMap = (short*)_clusterMap.Ptr;
            var cluster0 = pClusterMap[cluster.Pos.TextIndex];

            int nextTextEnd = _ranges[cluster.RangeIndex].TextEnd;
            ++cluster.Pos.TextIndex;
            while (cluster.Pos.TextIndex < nextTextEnd)
            {
                if (pClusterMap[cluster.Pos.TextIndex] != cluster0)
                {
                    cluster.Pos.GlyphIndex += (pClusterMap[cluster.Pos.TextIndex] - cluster0);
                    return;
                }
                ++cluster.Pos.TextIndex;
            }
            ++cluster.RangeIndex;
            if (cluster.RangeIndex >= _ranges.Count)
            {
                cluster.Pos.GlyphIndex = _glyphCount;
                return;
            }
            cluster.Pos.GlyphIndex = _ranges[cluster.RangeIndex].GlyphStart;
        }

        /// <summary>
        /// Line height is the largest ascent-plus-gap plus the largest descent over all of the
        /// line's ranges, even when they come from different fonts, and the baseline sits at that
        /// ascent. Width sums advances up to the hard break or, by default, up to the trailing
        /// spaces. RotatedHeight is the distance a line takes along the stacking axis: a line of
        /// height 20 at 60 degrees with the BottomToTop flag takes 20 / 0.5 = 40.
        /// </summary>
        unsafe void CalcLineMetrics(Line2 line, ref double maxTextRightBound, ref double maxLineHeight)
        {
            double fma = 0;
            double fmd = 0;
            for (int i = line.StartRangeIndex; i <= line.EndRangeIndex; i++)
            {
                var r = _ranges[i];
                fma = Math.Max(fma, r.GetFontAscentPlusLineGap());
                fmd = Math.Max(fmd, r.GetFontDescent());
            }
            line.Height = fma + fmd;
            line.BaseLine = fma;

            var pAdvances = (float*)_glyphAdvances.Ptr;
            int end = MeasureTrailingSpaces ?
              line.BeforeHardBreak.GlyphIndex :
              line.BeforeTralingSpaces.GlyphIndex;
            line.Width = 0;
            for (int i = line.Start.GlyphIndex; i < end; ++i)
                line.Width += pAdvances[i];

            maxLineHeight = Math.Max(maxLineHeight, line.Height);

            if ((LinesFlowDirection & LinesFlowDirectionEnum.BottomToTop) != 0)
                line.RotatedHeight = Math.Abs(line.Height / _cos);
            else
                line.RotatedHeight = Math.Abs(line.Height / _sin);

            maxTextRightBound = Math.Max(maxTextRightBound, (line.Width + line.TextIndent));
        }

        /// <summary>
        /// Disposes each range first, so font faces owned by fallback ranges are released before
        /// the list is emptied.
        /// </summary>
        public void ClearRanges()
        {
            foreach (Range r in _ranges)
                r.Dispose();
            _ranges.Clear();
        }

        /// <summary>
        /// Shapes textLength characters into the glyph slots starting at glyphStart. The first
        /// call's glyph limit is the smaller of the remaining capacity and 1.5 * length + 16 (31
        /// for 10 characters). On InsufficientBuffer the call reports the needed count: all four
        /// glyph buffers are grown to it, the caller's capacity is updated through totalGlyphCount,
        /// and shaping is repeated. On InvalidArg with more than 32000 characters only the first
        /// 32000 are shaped. Any other failure is raised by CheckError.
        /// </summary>
        void GetGlyphs(Range r, int textStart, int textLength, int glyphStart, IntPtr fontFacePtr, ref int totalGlyphCount, out int actualGlyphCount)
        {
            actualGlyphCount = 0;
            var maxGlyphCount = Math.Min(totalGlyphCount - glyphStart, textLength * 3 / 2 + 16);
            var hr = _textAnalyzer.GetGlyphs(
              _text + textStart,
              textLength,
              fontFacePtr,
              r.IsSideways,
              r.IsReversed,
              r.Script,
              r.TextRange.LocaleName,
              IntPtr.Zero,
              IntPtr.Zero,
              IntPtr.Zero,
              maxGlyphCount,
              _clusterMap + textStart,
              _textProps + textStart,
              _glyphIndices + glyphStart,
              _glyphProps + glyphStart,
              ref actualGlyphCount,
              true);

            if (hr == HResult.InsufficientBuffer)
            {
                totalGlyphCount = glyphStart + actualGlyphCount;
                _glyphIndices.CheckLength(totalGlyphCount);
                _glyphProps.CheckLength(totalGlyphCount);
                _glyphAdvances.CheckLength(totalGlyphCount);
                _glyphOffsets.CheckLength(totalGlyphCount);
                hr = _textAnalyzer.GetGlyphs(
                  _text + textStart,
                  textLength,
                  fontFacePtr,
                  r.IsSideways,
                  r.IsReversed,
                  r.Script,
                  r.TextRange.LocaleName,
                  IntPtr.Zero,
                  IntPtr.Zero,
                  IntPtr.Zero,
                  totalGlyphCount - glyphStart,
                  _clusterMap + textStart,
                  _textProps + textStart,
                  _glyphIndices + glyphStart,
                  _glyphProps + glyphStart,
                  ref actualGlyphCount,
                  true);

                hr.CheckError();
            }
            else if (hr == HResult.InvalidArg && textLength > 32000)
            {
                hr = _textAnalyzer.GetGlyphs(
                  _text + textStart,
                  32000,
                  fontFacePtr,
                  r.IsSideways,
                  r.IsReversed,
                  r.Script,
                  r.TextRange.LocaleName,
                  IntPtr.Zero,
                  IntPtr.Zero,
                  IntPtr.Zero,
                  maxGlyphCount,
                  _clusterMap + textStart,
                  _textProps + textStart,
                  _glyphIndices + glyphStart,
                  _glyphProps + glyphStart,
                  ref actualGlyphCount,
                  true);

                hr.CheckError();
            }
            else
                hr.CheckError();
        }

        /// <summary>
        /// Resolves missing glyphs by trying every owner fallback font with the same weight, style
        /// and stretch, shaping the whole range into the same slots each time. A font is a
        /// candidate unless its number of zero glyph indexes equals the range's character count.
        /// Candidates sort by fewer missing glyphs, then by Panose distance: the family-kind
        /// difference shifted left 16 bits plus the sum of the absolute value differences, so the
        /// family kind outweighs all other values. A font missing 0 glyphs with distance 70000
        /// beats one missing 2 with distance 5.
        /// </summary>
        unsafe void ResolveGlyphsCommon(FontItem fi, Range r, ref int totalGlyphCount, ref int glyphStart)
        {
            int actualGlyphCount;
            FontFaceInfo bestFFI;
            var w = fi.FontFaceInfo.DWFontWeight;
            var s = fi.FontFaceInfo.DWFontStyle;
            var t = fi.FontFaceInfo.DWFontStretch;
            var gi = (short*)_glyphIndices.Ptr;
            var fontInfoList = new List<FallbackFontInfo>();
            var fallbackFonts = Owner.FallbackFonts;
            for (int fontIndex = 0; fontIndex < fallbackFonts.Length; fontIndex++)
            {
                var ffn = fallbackFonts[fontIndex];
                var ffi = _fontCache.GetFontFaceInfo(ffn, w, s, t);
                if (ffi == null)
                    continue;
                // Each try overwrites the same glyph slots, which is why the chosen font is shaped
                // once more after the search.
                GetGlyphs(r, r.TextStart, r.TextLength, glyphStart, ffi.FontFace.NativePointer, ref totalGlyphCount, out actualGlyphCount);
                var missedCharCount = 0;
                for (int i = 0; i < actualGlyphCount; i++)
                {
                    if (gi[glyphStart + i] == 0)
                        ++missedCharCount;
                }
                if (missedCharCount != r.TextLength)
                {
                    var basePanose = fi.FontFaceInfo.Panose;
                    var panoseCompare = Math.Abs(ffi.Panose.FamilyKind - basePanose.FamilyKind) << 16;
                    for (int i = 0; i < ffi.Panose.Values.Length; i++)
                        panoseCompare += Math.Abs(ffi.Panose.Values[i] - basePanose.Values[i]);
                    fontInfoList.Add(new FallbackFontInfo
                    {
                        FontFaceInfo = ffi,
                        MissedCharCount = missedCharCount,
                        PanoseCompare = panoseCompare,
                    });
                }
            }

            if (fontInfoList.Count > 0)
            {
                fontInfoList.Sort(FallbackFontInfoCompare.Instance);
                bestFFI = fontInfoList[0].FontFaceInfo;
                GetGdiFontAttributes(
                  bestFFI.DWFontFamilyName,
                  bestFFI.DWFontWeight,
                  bestFFI.DWFontStyle,
                  bestFFI.DWFontStretch,
                  out r.GdiFontName,
                  out r.GdiFontStyle);
            }
            else
            {
                // With no usable fallback the range keeps its original font and its missing
                // glyphs.
                bestFFI = fi.FontFaceInfo;
                r.GdiFontName = fi.GdiFontName;
                r.GdiFontStyle = fi.GdiFontStyle;
            }
            GetGlyphs(r, r.TextStart, r.TextLength, glyphStart, bestFFI.FontFace.NativePointer, ref totalGlyphCount, out actualGlyphCount);

            r.FontFace = bestFFI.FontFace;
            // The face belongs to FontCache, so the range must not dispose it.
            r.DisposeFontFace = false;
            r.DWFontFamilyName = bestFFI.DWFontFamilyName;
            r.DWFontWeight = bestFFI.DWFontWeight;
            r.DWFontStyle = bestFFI.DWFontStyle;
            r.DWFontStretch = bestFFI.DWFontStretch;
            r.TabWidth = bestFFI.TabWidth;
            r.SpaceGlyphIndex = bestFFI.SpaceGlyphIndex;
            // The em size is reset from the format, dropping any earlier auto-size scaling.
            r.FontEmSize = r.TextRange.FontEmSize;
            r.GlyphStart = glyphStart;
            r.GlyphCount = actualGlyphCount;
            if (GdiCompatible)
            {
                r.FontMetrics = r.FontFace.GetGdiCompatibleMetrics(r.FontEmSize, 1.0f, null);
            }
            else
            {
                r.FontMetrics = bestFFI.Metrics;
            }

            // Moves the caller's write position past this range's glyphs so that the next range
            // starts directly after them.
            glyphStart += actualGlyphCount;
        }

        /// <summary>
        /// Resolves fonts with system font fallback. MapCharacters returns a font and the length of
        /// the leading run it maps; the range is shortened to that run, and if text remains a new
        /// Range with the same analysis attributes is inserted after it and the loop continues with
        /// it. Example: a 10-character range whose first 6 characters map keeps 6, and a new range
        /// for the other 4 is resolved next. ri is advanced by ref so that the caller's loop does
        /// not visit the inserted ranges again.
        /// </summary>
        void ResolveGlyphsDirectWrite(FontItem fi, Range r, ref int ri, ref int totalGlyphCount, ref int glyphStart)
        {
            int actualGlyphCount;
            int fallbackTextLength = 0;
            float scale = 0;
            var textStart = r.TextStart;
            var textLength = r.TextLength;
            var fontEmSize = r.TextRange.FontEmSize;
            do
            {
                var mappedFont = _fontFallback.MapCharacters(
                  _textAnalysisSource.Ptr, textStart, textLength,
                  _systemFontCollection,
                  fi.FontFaceInfo.DWFontFamilyName,
                  fi.FontFaceInfo.DWFontWeight,
                  fi.FontFaceInfo.DWFontStyle,
                  fi.FontFaceInfo.DWFontStretch,
                  ref fallbackTextLength, ref scale);
                r.TextLength = fallbackTextLength;
                // When no font is returned, the run keeps the format's font at its unscaled size.
                if (mappedFont == null)
                {
                    r.FontFace = fi.FontFaceInfo.FontFace;
                    r.DisposeFontFace = false;
                    r.FontEmSize = fontEmSize;
                    r.DWFontFamilyName = fi.FontFaceInfo.DWFontFamilyName;
                    r.DWFontWeight = fi.FontFaceInfo.DWFontWeight;
                    r.DWFontStyle = fi.FontFaceInfo.DWFontStyle;
                    r.DWFontStretch = fi.FontFaceInfo.DWFontStretch;
                    r.GdiFontName = fi.GdiFontName;
                    r.GdiFontStyle = fi.GdiFontStyle;
                }
                else
                {
                    // The face created from the mapped font is owned by this range, hence
                    // DisposeFontFace is true, while the temporary wrapper is disposed once the
                    // FontFace1 interface has been obtained.
                    using (var ff11 = mappedFont.CreateFontFace())
                    {
                        r.FontFace = ff11.QueryInterface<FontFace1>();
                    }

                    using (var ff = mappedFont.GetFontFamily())
                    {
                        using (var fns = ff.GetFamilyNames())
                        {
                            r.DWFontFamilyName = fns.GetString(0);
                        }
                    }

                    r.DWFontWeight = mappedFont.GetWeight();
                    r.DWFontStyle = mappedFont.GetStyle();
                    r.DWFontStretch = mappedFont.GetStretch();
                    r.DisposeFontFace = true;
                    // The scale from MapCharacters adjusts the em size so that the substitute font
                    // matches the requested one.
                    r.FontEmSize = fontEmSize * scale;
                    mappedFont.Dispose();
                    GetGdiFontAttributes(r.DWFontFamilyName, r.DWFontWeight, r.DWFontStyle, r.DWFontStretch, out r.GdiFontName, out r.GdiFontStyle);
                }

                if (GdiCompatible)
                {
                    r.FontMetrics = r.FontFace.GetGdiCompatibleMetrics(r.FontEmSize, 1.0f, null);
                }
                else
                {
                    r.FontFace.GetMetrics(ref r.FontMetrics);
                }

                // Tab width and space glyph are read from the substitute font, because tab
                // expansion in BuildGlyphPlacements writes that space glyph.
                GetTabWidthAndSpaceGlyphIndex(r.FontFace, r.FontMetrics.DesignUnitsPerEm, out r.TabWidth, out r.SpaceGlyphIndex);
                GetGlyphs(r, textStart, fallbackTextLength, glyphStart, r.FontFace.NativePointer, ref totalGlyphCount, out actualGlyphCount);
                glyphStart += actualGlyphCount;
                r.GlyphCount = actualGlyphCount;

                textLength -= fallbackTextLength;
                textStart += fallbackTextLength;
                if (textLength > 0)
                {
                    /* Мы не смогли зарезолвить всю строку целиком, нужно добавить новый Range и продолжить резолвить шрифт дальше */
                    var r2 = new Range
                    {
                        BackColorStack = r.BackColorStack,
                        ForeColorStack = r.ForeColorStack,
                        TextRange = r.TextRange,
                        TextStart = textStart,
                        TextLength = textLength,
                        BidiLevel = r.BidiLevel,
                        Script = r.Script,
                        GlyphOrientation = r.GlyphOrientation,
                        IsReversed = r.IsReversed,
                        IsSideways = r.IsSideways,
                        IsNumberSubstituted = r.IsNumberSubstituted,
                        GlyphStart = glyphStart,
                    };
                    ++ri;
                    _ranges.Insert(ri, r2);
                    r = r2;
                }
            }
            while (textLength > 0);
        }

        /// <summary>
        /// Shapes each range with its format's font and records its glyph slice; ranges are laid
        /// out back to back, so _glyphCount ends up as the total. The starting capacity is 1.5 *
        /// TextLength + 16, e.g. 166 for 100 characters, and GetGlyphs grows it when needed.
        /// </summary>
        unsafe void BuildGlyphIndices()
        {
            var count = TextLength * 3 / 2 + 16;
            _glyphIndices.CheckLength(count);
            _glyphProps.CheckLength(count);

            var glyphStart = 0;
            for (int ri = 0; ri < _ranges.Count; ri++)
            {
                var r = _ranges[ri];
                if (r.TextLength <= 0)
                    continue;

                var ts = r.TextStart;

                var fi = r.TextRange.GetFont(this);
                var ff = fi.FontFaceInfo.FontFace.NativePointer;

                r.GlyphStart = glyphStart;
                int actualGlyphCount;
                GetGlyphs(r, ts, r.TextLength, glyphStart, ff, ref count, out actualGlyphCount);
                // The pointer is re-read after GetGlyphs because that call may have grown and
                // moved the glyph buffer.
                var pGlyphIndices = (short*)_glyphIndices.Ptr;

                // No-visual runs never need fallback; other runs need it only if some glyph index
                // is 0.
                var needResolveGlyphs = (r.Script.Shapes & ScriptShapes.NoVisual) == 0;
                if (needResolveGlyphs)
                {
                    /* Глиф не найден ни в одном из резолвленных шрифтов, нужно поискать в других шрифтах */
                    var i = 0;
                    while (i < actualGlyphCount && pGlyphIndices[i + glyphStart] != 0)
                        ++i;
                    needResolveGlyphs = i < actualGlyphCount;
                }

                if (needResolveGlyphs)
                {
                    if (_fontFallback == null)
                        ResolveGlyphsCommon(fi, r, ref count, ref glyphStart);
                    else
                        ResolveGlyphsDirectWrite(fi, r, ref ri, ref count, ref glyphStart);
                }
                else
                {
                    // All glyphs were found, so the range takes the format's cached font as it is.
                    r.GlyphCount = actualGlyphCount;
                    r.FontEmSize = r.TextRange.FontEmSize;
                    r.FontFace = fi.FontFaceInfo.FontFace;
                    r.DisposeFontFace = false;
                    r.DWFontFamilyName = fi.FontFaceInfo.DWFontFamilyName;
                    r.DWFontWeight = fi.FontFaceInfo.DWFontWeight;
                    r.DWFontStyle = fi.FontFaceInfo.DWFontStyle;
                    r.DWFontStretch = fi.FontFaceInfo.DWFontStretch;
                    r.TabWidth = fi.FontFaceInfo.TabWidth;
                    r.GdiFontName = fi.GdiFontName;
                    r.GdiFontStyle = fi.GdiFontStyle;
                    r.SpaceGlyphIndex = fi.FontFaceInfo.SpaceGlyphIndex;
                    glyphStart += actualGlyphCount;
                    if (GdiCompatible)
                    {
                        r.FontMetrics = r.FontFace.GetGdiCompatibleMetrics(r.FontEmSize, 1.0f, null);
                    }
                    else
                    {
                        r.FontMetrics = fi.FontFaceInfo.Metrics;
                    }
                }
            }

            _glyphCount = glyphStart;
        }

        /// <summary>
        /// The two setters let SetLinesCenters write the stacking coordinate into Y for vertical
        /// stacking or into X for horizontal stacking.
        /// </summary>
        void SetLineCenterVert(Line2 line, double alignCoord, double otherCoord)
        {
            line.CenterY = alignCoord;
            line.CenterX = otherCoord;
        }

        void SetLineCenterHorz(Line2 line, double alignCoord, double otherCoord)
        {
            line.CenterX = alignCoord;
            line.CenterY = otherCoord;
        }

        delegate void SetLineCenterDelegate(Line2 line, double alignCoord, double otherCoord);

        /// <summary>
        /// Places line centers along the stacking axis. direction 1 stacks forward from the start
        /// of alignSize and -1 backward from its end. For Center with alignSize 100, no rotate
        /// offsets and lines summing 60, the free space is 40, so the first line starts at 20 and a
        /// line of rotated height 30 gets its center at 35. For Justify, the first line is placed
        /// as for Top, and the leftover space is spread evenly over the gaps between lines.
        /// </summary>
        void SetLinesCenters(AlignVertEnum align, double otherCoord, double alignSize, int direction, SetLineCenterDelegate setLineCenter)
        {
            double firstLineCoord;

            if (align == AlignVertEnum.Center)
            {
                var offset = (alignSize - (_firstLineRotateOffset + _lastLineRotateOffset) - _linesRotatedHeightSum) / 2;
                if (direction == 1)
                    firstLineCoord = offset + _firstLineRotateOffset;
                else
                    firstLineCoord = offset + _linesRotatedHeightSum + _firstLineRotateOffset;
            }
            else if (align == AlignVertEnum.Bottom)
            {
                if (direction == 1)
                    firstLineCoord = alignSize - _linesRotatedHeightSum - _lastLineRotateOffset;
                else
                    firstLineCoord = alignSize - _firstLineRotateOffset;
            }
            else
            {
                if (direction == 1)
                    firstLineCoord = _firstLineRotateOffset;
                else
                    firstLineCoord = _linesRotatedHeightSum + _lastLineRotateOffset;
            }

            if (align != AlignVertEnum.Justify)
            {
                foreach (Line2 ln in Lines)
                {
                    // Each line's center is half its rotated height past the running coordinate,
                    // which then moves by the rotated height times LineSpacing.
                    setLineCenter(ln, firstLineCoord + direction * ln.RotatedHeight / 2, otherCoord);
                    firstLineCoord += direction * ln.RotatedHeight * LineSpacing;
                }
            }
            else
            {
                var lineSpacing = (alignSize - (_firstLineRotateOffset + _lastLineRotateOffset) - _linesRotatedHeightSum) / (Lines.Count - 1);
                foreach (Line2 ln in Lines)
                {
                    setLineCenter(ln, firstLineCoord + direction * ln.RotatedHeight / 2, otherCoord);
                    firstLineCoord += direction * (ln.RotatedHeight * LineSpacing + lineSpacing);
                }
            }
        }

        /// <summary>
        /// Widens a line to _textAlignSize. In GDI-compatible mode, or when ForceSpacesForJustify
        /// is set, it adds an equal share to the first glyph of each visible whitespace cluster:
        /// with target 200, width 170, indent 0 and 3 spaces, each space grows by 10. Otherwise it
        /// collects DirectWrite justification opportunities for the line's glyphs and lets
        /// JustifyGlyphAdvances rewrite the advances and offsets in place, then recomputes the
        /// width from the advances.
        /// </summary>
        unsafe void Justify(Line2 line)
        {
            TextPos textEnd;
            if (MeasureTrailingSpaces)
                textEnd = line.BeforeHardBreak;
            else
                textEnd = line.BeforeTralingSpaces;

            // An empty line has nothing to stretch.
            if (line.Start.GlyphIndex == textEnd.GlyphIndex ||
              line.Start.TextIndex == textEnd.TextIndex)
                return;

            var cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
            var nextCluster = cluster;

            if (GdiCompatible || ForceSpacesForJustify)
            {
                var breakpoints = (LineBreakpoint*)_lineBreakpoints.Ptr;
                var spaceCount = 0;
                // Counts whitespace clusters by the line-break analysis, skipping no-visual runs
                // such as tabs that were left invisible.
                for (; cluster.Pos.TextIndex < textEnd.TextIndex; cluster = nextCluster)
                {
                    NextPos(ref nextCluster);
                    var lb1 = breakpoints[cluster.Pos.TextIndex];
                    if ((_ranges[cluster.RangeIndex].Script.Shapes & ScriptShapes.NoVisual) == 0 && lb1.IsWhitespace)
                        ++spaceCount;
                }

                /* Если пробелов нет, то растягивать нечего */
                if (spaceCount <= 0)
                    return;

                var advances = (float*)_glyphAdvances.Ptr;
                var delta = (float)((_textAlignSize - line.Width - line.TextIndent) / spaceCount);

                cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
                nextCluster = cluster;
                for (; cluster.Pos.TextIndex < textEnd.TextIndex; cluster = nextCluster)
                {
                    NextPos(ref nextCluster);
                    var lb1 = breakpoints[cluster.Pos.TextIndex];
                    if ((_ranges[cluster.RangeIndex].Script.Shapes & ScriptShapes.NoVisual) == 0 && lb1.IsWhitespace)
                        advances[cluster.Pos.GlyphIndex] += delta;
                }
                line.Width = _textAlignSize - line.TextIndent;
            }
            else
            {
                // The scratch array needs one entry per glyph from the line start to the measured
                // end.
                _lineJustificationOpportunities.CheckLength(textEnd.GlyphIndex - line.Start.GlyphIndex);
                var pjo = (JustificationOpportunity*)_lineJustificationOpportunities.Ptr;
                int ji = 0;
                for (; cluster.Pos.TextIndex < textEnd.TextIndex; cluster = nextCluster)
                {
                    var r = _ranges[cluster.RangeIndex];
                    // Advances nextCluster to the end of this range's part of the line, so that
                    // each opportunity call covers one font and script.
                    do
                    {
                        NextPos(ref nextCluster);
                    }
                    while (cluster.RangeIndex == nextCluster.RangeIndex && nextCluster.Pos.TextIndex < textEnd.TextIndex);

                    var glyphCount = nextCluster.Pos.GlyphIndex - cluster.Pos.GlyphIndex;
                    if ((r.Script.Shapes & ScriptShapes.NoVisual) != 0)
                    {
                        // Glyphs of no-visual runs get the all-zero opportunity, so justification
                        // neither stretches nor shrinks them.
                        for (int k = 0; k < glyphCount; k++)
                            pjo[ji++] = NoJustificationOpportunity;
                        continue;
                    }

                    _textAnalyzer.GetJustificationOpportunities(
                      r.FontFace.NativePointer,
                      r.FontEmSize,
                      r.Script,
                      nextCluster.Pos.TextIndex - cluster.Pos.TextIndex, glyphCount,
                      _text + cluster.Pos.TextIndex,
                      _clusterMap + cluster.Pos.TextIndex,
                      _glyphProps + cluster.Pos.GlyphIndex,
                      (IntPtr)(pjo + ji));

                    ji += glyphCount;
                }

                // The glyph count is taken from where the walk stopped, which matches the number
                // of opportunities written.
                _textAnalyzer.JustifyGlyphAdvances((float)(_textAlignSize - line.TextIndent),
                  cluster.Pos.GlyphIndex - line.Start.GlyphIndex,
                  (IntPtr)_lineJustificationOpportunities,
                  _glyphAdvances + line.Start.GlyphIndex,
                  _glyphOffsets + line.Start.GlyphIndex,
                  _glyphAdvances + line.Start.GlyphIndex,
                  _glyphOffsets + line.Start.GlyphIndex);

                double w = 0;
                var advances = (float*)_glyphAdvances.Ptr;
                for (int i = line.Start.GlyphIndex; i < textEnd.GlyphIndex; ++i)
                    w += advances[i];
                line.Width = w;
            }
        }

        /// <summary>
        /// Stretches or squeezes a line to size by spreading the difference over every glyph of its
        /// visible clusters except the last cluster: the counting loop stops before the cluster
        /// that reaches the end, and textEnd is then moved to that cluster's start so it is not
        /// widened. With size 200, width 180 and 10 counted glyphs, each glyph grows by 2; if the
        /// line is longer than size, delta is negative and glyphs shrink.
        /// </summary>
        unsafe void JustifyChars(Line2 line, double size)
        {
            /* Подбирает указанный размер */
            var breakpoints = (LineBreakpoint*)_lineBreakpoints.Ptr;
            var textEnd = MeasureTrailingSpaces ? line.BeforeHardBreak.TextIndex : line.BeforeTralingSpaces.TextIndex;

            var cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
            Cluster nextCluster = cluster;

            var spaceCount = 0;
            for (; ; cluster = nextCluster)
            {
                NextPos(ref nextCluster);
                if (nextCluster.Pos.TextIndex >= textEnd)
                    break;

                if ((_ranges[cluster.RangeIndex].Script.Shapes & ScriptShapes.NoVisual) == 0)
                    spaceCount += (nextCluster.Pos.GlyphIndex - cluster.Pos.GlyphIndex);
            }

            if (spaceCount <= 0)
                return;

            var advances = (float*)_glyphAdvances.Ptr;
            var delta = (float)((size - line.Width - line.TextIndent) / spaceCount);
            textEnd = cluster.Pos.TextIndex;

            cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
            nextCluster = cluster;

            for (; cluster.Pos.TextIndex < textEnd; cluster = nextCluster)
            {
                NextPos(ref nextCluster);
                if ((_ranges[cluster.RangeIndex].Script.Shapes & ScriptShapes.NoVisual) == 0)
                {
                    for (int gi = cluster.Pos.GlyphIndex; gi < nextCluster.Pos.GlyphIndex; gi++)
                        advances[gi] += delta;
                }
            }
            line.Width = _textAlignSize - line.TextIndent;
        }

        /// <summary>
        /// Sets StartOffset for a line, applying justification first; LayoutCalculated makes this
        /// run once per line, since justification edits the shared advances and must not be applied
        /// twice.
        /// </summary>
        void CalcLineLayout(Line2 line, int lineIndex)
        {
            if (line.LayoutCalculated)
                return;

            var textAlign = TextAlign;
            // In AutoCharSpacing mode with a known text size, every line is fitted exactly to that
            // size and then treated as near-aligned.
            if (this.TextFitMode == TextFitMode.AutoCharSpacing && _textSize.HasValue)
            {
                JustifyChars(line, _textSize.Value);
                textAlign = AlignHorzEnum.Near;
            }
            else if (textAlign == AlignHorzEnum.Justify || textAlign == AlignHorzEnum.JustifyChars)
            {
                // Only lines shorter than the align width and not ending in a hard break are
                // justified, and the last line only when JustifyLastLine is set.
                if (line.Width + line.TextIndent < _textAlignSize && !line.HardBreak)
                {
                    if (lineIndex < Lines.Count - 1 || JustifyLastLine)
                        switch (TextAlign)
                        {
                            case AlignHorzEnum.Justify:
                                Justify(line);
                                break;
                            case AlignHorzEnum.JustifyChars:
                                JustifyChars(line, _textAlignSize);
                                break;
                        }
                }
                textAlign = AlignHorzEnum.Near;
            }

            // In a right-to-left paragraph, Near and Far swap because drawing starts from the
            // right edge.
            if (RightToLeft)
            {
                if (textAlign == AlignHorzEnum.Near)
                    textAlign = AlignHorzEnum.Far;
                else if (textAlign == AlignHorzEnum.Far)
                    textAlign = AlignHorzEnum.Near;
            }

            switch (textAlign)
            {
                case AlignHorzEnum.Center:
                    // Example: align width 200, indent 10 and width 100 give 10 + (200 - 10 - 100)
                    // / 2 = 55.
                    line.StartOffset = line.TextIndent + (_textAlignSize - line.TextIndent - line.Width) / 2;
                    break;
                case AlignHorzEnum.Far:
                    // Far alignment puts the line's end at the align width and ignores the indent.
                    line.StartOffset = _textAlignSize - line.Width;
                    break;
                default:
                    line.StartOffset = line.TextIndent;
                    break;
            }
            line.LayoutCalculated = true;
        }

        /// <summary>
        /// Draws the base color unless the highlight stack starts with an opaque color, which would
        /// cover it, and then draws each highlight color over it. ColorStack.MixWith clears the
        /// stack when it adds an opaque color, so an opaque color can only be first.
        /// </summary>
        void DrawStrikeoutOrUnderline(C1Graphics graphics, double x, double y, double width, double lineWidth, Color color, ColorStack colorStack)
        {
            if (color.IsVisible())
            {
                if (colorStack != null && colorStack.Count > 0)
                {
                    if (!colorStack[0].IsOpaque())
                        DrawLine(graphics, x, y, x + width, y, color, lineWidth, C1.Win.Document.DashStyle.Solid);
                }
                else
                    DrawLine(graphics, x, y, x + width, y, color, lineWidth, C1.Win.Document.DashStyle.Solid);
            }
            if (colorStack != null)
                foreach (var c in colorStack)
                    DrawLine(graphics, x, y, x + width, y, c, lineWidth, C1.Win.Document.DashStyle.Solid);
        }

        /// <summary>
        /// Draws one line range by range. With useTransform, the graphics transform is rotated
        /// about the line center (in device units) and drawing uses line-local coordinates, where x
        /// starts at -_textAlignSize / 2 and y at -Height / 2; otherwise absolute coordinates are
        /// used. Runs whose direction differs from the paragraph are drawn as a group: locX first
        /// jumps to the group's far edge, the group's ranges are drawn walking back toward its near
        /// edge, and locX then moves past the whole group in paragraph direction.
        /// </summary>
        unsafe void DrawTextLine(C1Graphics graphics, Line2 line, int lineIndex, double x, double y, bool useTransform, ref Matrix graphicsTransform)
        {
            CalcLineLayout(line, lineIndex);
            // A line of zero width has nothing visible to draw.
            if (FC.LEQ(line.Width, 0))
                return;

            var pText = (char*)_text.Ptr;
            var advances = (float*)_glyphAdvances.Ptr;
            var gi = (short*)_glyphIndices.Ptr;
            var cmap = (short*)_clusterMap.Ptr;
            var goffs = (GlyphOffset*)_glyphOffsets.Ptr;

            var locX = line.StartOffset;
            double locY;
            if (useTransform)
            {
                var m = C1Graphics.GetRotatedMatrix(_cos, -_sin, 0, 0);
                m.OffsetX = (x + line.CenterX) * graphics.DpiX / 96;
                m.OffsetY = (y + line.CenterY) * graphics.DpiY / 96;
                graphics.Transform = m.Multiply(graphicsTransform);

                locX -= _textAlignSize / 2;
                locY = -line.Height / 2;
            }
            else
            {
                locX += x;
                locY = y + line.CenterY - line.Height / 2;
            }

            // In a right-to-left paragraph, drawing starts at the line's right end and moves left
            // (loct = -1).
            int loct;
            if (RightToLeft)
            {
                locX += line.Width;
                loct = -1;
            }
            else
                loct = 1;

            var cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };

            int nextTextPos;
            if (MeasureTrailingSpaces)
                nextTextPos = line.BeforeHardBreak.TextIndex;
            else
                nextTextPos = line.BeforeTralingSpaces.TextIndex;

            var rect = new Rect { Y = locY, Height = line.Height };

            for (; cluster.Pos.TextIndex < nextTextPos; )
            {
                var prevRange = _ranges[cluster.RangeIndex];
                var rtl = prevRange.RightToLeft;
                var localt = rtl ? -1 : 1;

                var cluster0 = cluster;
                int i0;
                double clusterAdvWidth = 0;
                if (rtl != RightToLeft)
                {
                    do
                    {
                        i0 = cluster0.RangeIndex;
                        NextPos(ref cluster0);
                    }
                    while (cluster0.Pos.TextIndex < nextTextPos && _ranges[cluster0.RangeIndex].RightToLeft == rtl);

                    for (int gli = cluster.Pos.GlyphIndex; gli < cluster0.Pos.GlyphIndex; gli++)
                        clusterAdvWidth += advances[gli];
                    cluster0 = cluster;

                    locX -= clusterAdvWidth * localt;
                }
                else
                    i0 = cluster.RangeIndex;

                while (cluster.Pos.TextIndex < nextTextPos && cluster.RangeIndex <= i0)
                {
                    // Moves cluster0 to the end of the current range or to the line's measured
                    // end, whichever comes first.
                    do
                    {
                        NextPos(ref cluster0);
                        if (cluster0.Pos.TextIndex >= nextTextPos || cluster0.RangeIndex != cluster.RangeIndex)
                            break;
                    }
                    while (true);

                    prevRange = _ranges[cluster.RangeIndex];

                    // Ranges whose shapes flag is exactly NoVisual are skipped and do not move
                    // locX.
                    if (prevRange.Script.Shapes != ScriptShapes.NoVisual)
                    {
                        var cx0 = 0.0;
                        double x0 = 0;
                        for (int i = cluster.Pos.GlyphIndex; i < cluster0.Pos.GlyphIndex; i++)
                        {
                            x0 += advances[i];
                            // cx0 keeps the last cumulative advance that stays left of Width minus
                            // 4/3 of the font size (84 for Width 100 and size 12), and
                            // DrawEllipsis starts there.
                            if (x0 < Width - 4f * prevRange.TextRange.Format.FontSize / 3)
                                cx0 = x0;
                        }

                        rect.X = locX;
                        // For a right-to-left range, locX is the range's right edge, so the
                        // rectangle extends to the left of it.
                        if (rtl)
                            rect.X -= x0;
                        rect.Width = x0;

                        if (prevRange.TextRange.Format.BackColor.IsVisible() || prevRange.TextRange.Format.Brush != null)
                        {
                            // The format's background is painted unless an opaque highlight color
                            // covers it; highlight colors are painted afterwards.
                            if (prevRange.BackColorStack == null ||
                              prevRange.BackColorStack.Count <= 0 ||
                              !prevRange.BackColorStack[0].IsOpaque())
                            {
                                if (prevRange.TextRange.Format.BackColor.IsVisible())
                                {
                                    FillRectangle(graphics, prevRange.TextRange.Format.BackColor, rect);
                                }
                                else
                                {
                                    FillRectangle(graphics, prevRange.TextRange.Format.Brush, rect);
                                }
                            }
                        }
                        if (prevRange.BackColorStack != null)
                            foreach (var backColor in prevRange.BackColorStack)
                                FillRectangle(graphics, backColor, rect);

                        var fCol = prevRange.TextRange.Format.ForeColor;
                        if (fCol.IsVisible() || (prevRange.ForeColorStack != null && prevRange.ForeColorStack.Count > 0))
                        {
                            /* Нужно ли повернуть трансформ на 90 градусов? */
                            var transformSideways = WritingMode != WritingMode.Horizontal &&
                              prevRange.IsSideways &&
                              !UseTransformForSidewaysText;
                            C1.Win.Interop.Matrix textTransform;
                            double glOffsetY, glOffsetX;
                            // Sideways glyphs in vertical modes are drawn here under a transform
                            // turned by (_normalizedAngle - 270) degrees, pivoting at the range
                            // start and centered vertically on the font height within the line;
                            // the previous transform is saved so it can be restored after the run.
                            if (transformSideways)
                            {
                                textTransform = graphics.Transform;
                                var fh = prevRange.GetFontHeight();
                                var p = textTransform.Transform((locX + 0) * graphics.DpiX / 96, ((locY + fh) + (line.Height - fh) / 2) * graphics.DpiY / 96);
                                var angleDelta = (_normalizedAngle - 270) * Math.PI / 180;
                                var m = C1Graphics.GetRotatedMatrix(Math.Cos(angleDelta), -Math.Sin(angleDelta), 0, 0);
                                m.OffsetX = p.X;
                                m.OffsetY = p.Y;
                                graphics.Transform = m.Multiply(graphicsTransform);
                                glOffsetY = 0;
                                glOffsetX = 0;
                            }
                            else
                            {
                                textTransform = C1.Win.Interop.Matrix.Identity;
                                // Without that transform, sideways glyphs are centered vertically
                                // in the line and upright glyphs sit on the baseline.
                                if (prevRange.IsSideways)
                                    glOffsetY = locY + line.Height / 2;
                                else
                                    glOffsetY = locY + line.BaseLine;
                                glOffsetX = locX;
                            }

                            // The run's characters are passed to DrawGlyphRun along with its
                            // glyphs and cluster map.
                            var s1 = new string(pText, cluster.Pos.TextIndex, cluster0.Pos.TextIndex - cluster.Pos.TextIndex);

                            if (fCol.IsVisible())
                            {
                                if (prevRange.ForeColorStack == null ||
                                  prevRange.ForeColorStack.Count <= 0 ||
                                  !prevRange.ForeColorStack[0].IsOpaque())
                                {
                                    graphics.DrawGlyphRun(glOffsetX, glOffsetY,
                                      cluster0.Pos.GlyphIndex - cluster.Pos.GlyphIndex,
                                      (IntPtr)(gi + cluster.Pos.GlyphIndex),
                                      (IntPtr)(advances + cluster.Pos.GlyphIndex),
                                      (IntPtr)(goffs + cluster.Pos.GlyphIndex),
                                      (IntPtr)(cmap + cluster.Pos.TextIndex),
                                      fCol, prevRange, this, s1);
                                }
                            }

                            if (prevRange.ForeColorStack != null)
                                foreach (var foreColor in prevRange.ForeColorStack)
                                {
                                    graphics.DrawGlyphRun(glOffsetX, glOffsetY,
                                      cluster0.Pos.GlyphIndex - cluster.Pos.GlyphIndex,
                                      (IntPtr)(gi + cluster.Pos.GlyphIndex),
                                      (IntPtr)(advances + cluster.Pos.GlyphIndex),
                                      (IntPtr)(goffs + cluster.Pos.GlyphIndex),
                                      (IntPtr)(cmap + cluster.Pos.TextIndex),
                                      foreColor, prevRange, this, s1);
                                }

                            // The ellipsis is drawn for each visible range when the text does not
                            // fit, AutoEllipsis is set and the writing mode is horizontal.
                            if (!AllTextFit && TextFitMode == TextFitMode.AutoEllipsis && WritingMode == WritingMode.Horizontal)
                            {
                                DrawEllipsis(graphics, glOffsetX, glOffsetY, cx0 + locX, prevRange.TextRange.Format);
                            }

                            if (transformSideways)
                            {
                                graphics.Transform = textTransform;
                            }

                            if ((prevRange.TextRange.Format.TextDecoration & C1TextDecoration.Underline) != 0)
                            {
                                // Decoration metrics are scaled from design units to the em size:
                                // position -150 with em 16 and 2048 units per em gives about
                                // -1.17, which puts the underline about 1.17 below the baseline.
                                var u1 = prevRange.FontMetrics.UnderlinePosition * prevRange.FontEmSize / prevRange.FontMetrics.DesignUnitsPerEm;
                                var u2 = prevRange.FontMetrics.UnderlineThickness * prevRange.FontEmSize / prevRange.FontMetrics.DesignUnitsPerEm;
                                var oy = locY + line.BaseLine - u1;
                                DrawStrikeoutOrUnderline(graphics, rect.X, oy, x0, u2, fCol, prevRange.ForeColorStack);
                            }
                            if ((prevRange.TextRange.Format.TextDecoration & C1TextDecoration.Strikeout) != 0)
                            {
                                var st1 = prevRange.FontMetrics.StrikethroughPosition * prevRange.FontEmSize / prevRange.FontMetrics.DesignUnitsPerEm;
                                var s2 = prevRange.FontMetrics.StrikethroughThickness * prevRange.FontEmSize / prevRange.FontMetrics.DesignUnitsPerEm;
                                var oy = locY + line.BaseLine - st1;
                                DrawStrikeoutOrUnderline(graphics, rect.X, oy, x0, s2, fCol, prevRange.ForeColorStack);
                            }
                        }

                        // Moves locX past the range in the range's own direction.
                        locX += x0 * localt;
                    }

                    cluster = cluster0;
                }

                // Moves past an opposite-direction group in paragraph direction; for
                // same-direction ranges clusterAdvWidth is 0 and this has no effect.
                locX += clusterAdvWidth * loct;
            }
        }

        /// <summary>
        /// Paints a background box from xLast to x + Width, in white when the format's back color
        /// is transparent, and three filled squares on it. At font size 12 and 96 DPI, offset is 1:
        /// the box top is y - 20 and its height 24, and the squares are 2 wide at x offsets 3, 7
        /// and 11, spanning y - 2 to y, just above the baseline y.
        /// </summary>
        void DrawEllipsis(C1Graphics graphics, double x, double y, double xLast, IC1TextFormat format)
        {
            double size = format.FontSize * graphics.DpiX / 96;
            double width = x + Width - xLast;

            double height = 2 * size;
            double offset = size / 12;
            double start = height - 6 * offset;

            Color clr = format.ForeColor;
            Color bgClr = format.BackColor;
            if (bgClr.IsTransparent())
            {
                bgClr = Color.White;
            }

            Rect bounds = new Rect(xLast, y - height + 4 * offset, width, height);
            using (IPath path = graphics.CreatePath())
            {
                C1SolidBrush bgBrush = new C1SolidBrush(bgClr);
                graphics.FillRectangle(bgBrush, bounds);

                C1SolidBrush brush = new C1SolidBrush(clr);
                using (IPathSink sink = path.Open())
                {
                    for (int i = 0; i < 3; i++)
                    {
                        double x1 = (4 * i + 3) * offset;
                        sink.BeginFigure(new Point(bounds.X + x1, bounds.Y + start), FigureBegin.Filled);
                        sink.AddLine(new Point(bounds.X + x1 + 2 * offset, bounds.Y + start));
                        sink.AddLine(new Point(bounds.X + x1 + 2 * offset, bounds.Y + start + 2 * offset));
                        sink.AddLine(new Point(bounds.X + x1, bounds.Y + start + 2 * offset));
                        sink.EndFigure(FigureEnd.Closed);
                    }
                    sink.Close();
                    graphics.FillPath(brush, path);
                }
            }
        }

        /// <summary>
        /// htp is in line-local coordinates; results give the hit cluster's text position and
        /// length and its two visual edges in xBefore and xAfter.
        /// </summary>
        unsafe HitTestInfo HitTestLine(Line2 line, Point htp, out double xBefore, out double xAfter)
        {
            /* В этой подпрограмме нужно
             * 1) Определить, попадает ли htp.X в координаты строки - полностью влево или полностью вправо
             * 2) Найти кластер, в котором находится htp.X
             * 3) Приближенно определить, куда ближе htp.X - к началу кластера или к его концу - поставить флаг IsTrailingHit
             */

            var advances = (float*)_glyphAdvances.Ptr;
            HitTestInfo result = new HitTestInfo();
            int textEnd;
            if (MeasureTrailingSpaces)
                textEnd = line.BeforeHardBreak.TextIndex;
            else
                textEnd = line.BeforeTralingSpaces.TextIndex;

            // Line start in line-local coordinates, matching DrawTextLine's transformed origin;
            // for right-to-left paragraphs the walk begins at the right end.
            var locX = line.StartOffset - _textAlignSize / 2;
            int loct;
            if (RightToLeft)
            {
                locX += line.Width;
                loct = -1;
            }
            else
                loct = 1;

            var relativePos = FC.Compare(htp.X, locX);
            if (relativePos == -loct || relativePos == 0)
            {
                /* Точка левее блока текста (при этом важен трансформ текста!) */
                result.IsInside = false;
                result.IsTrailingHit = false;
                var cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
                Cluster nextCluster;
                // When the line starts with an opposite-direction group, the visually first
                // cluster is that group's logical last one, so the walk runs to the end of the
                // group and keeps the cluster before it in nextCluster.
                if (_ranges[line.StartRangeIndex].RightToLeft != RightToLeft)
                    do
                    {
                        nextCluster = cluster;
                        NextPos(ref cluster);
                    } while (cluster.Pos.TextIndex < line.End.TextIndex && _ranges[cluster.RangeIndex].RightToLeft != RightToLeft);
                else
                {
                    nextCluster = cluster;
                    NextPos(ref cluster);
                }
                result.TextPosition = nextCluster.Pos.TextIndex;
                result.Length = cluster.Pos.TextIndex - result.TextPosition;

                xBefore = locX;
                xAfter = locX;
                // The hit cluster's width is added only if it lies before the measured end, so
                // trailing spaces that are not measured add nothing.
                if (nextCluster.Pos.TextIndex < textEnd)
                {
                    for (int gi = nextCluster.Pos.GlyphIndex; gi < cluster.Pos.GlyphIndex; gi++)
                    {
                        xAfter += advances[gi] * loct;
                    }
                }
                return result;
            }
            else if ((relativePos = FC.Compare(htp.X, locX + line.Width * loct)) == loct || relativePos == 0)
            {
                /* Точка правее блока текста */
                result.IsInside = false;
                result.IsTrailingHit = true;
                var cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
                Cluster nextCluster;
                do
                {
                    nextCluster = cluster;
                    NextPos(ref cluster);
                } while (cluster.Pos.TextIndex < line.End.TextIndex);

                // If the last range runs opposite to the paragraph and the line has no hard break,
                // its logical first cluster is the visually last one, so the walk goes back to it
                // and then re-advances to get its extent.
                if (!line.HardBreak && _ranges[nextCluster.RangeIndex].RightToLeft != RightToLeft)
                {
                    do
                    {
                        cluster = nextCluster;
                        PrevPos(ref nextCluster);
                    } while (nextCluster.Pos.TextIndex >= line.Start.TextIndex && _ranges[nextCluster.RangeIndex].RightToLeft != RightToLeft);
                    nextCluster = cluster;
                    NextPos(ref cluster);
                }

                result.TextPosition = nextCluster.Pos.TextIndex;
                result.Length = cluster.Pos.TextIndex - result.TextPosition;

                xAfter = locX + line.Width * loct;
                xBefore = xAfter;
                if (nextCluster.Pos.TextIndex < textEnd)
                {
                    for (int gi = nextCluster.Pos.GlyphIndex; gi < cluster.Pos.GlyphIndex; gi++)
                    {
                        xBefore -= advances[gi] * loct;
                    }
                }
                return result;
            }
            else
            {
                var cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
                while (cluster.Pos.TextIndex < textEnd)
                {
                    var i0 = cluster.RangeIndex;
                    var rtl = _ranges[i0].RightToLeft;

                    var nextCluster = cluster;
                    // In the same direction, each cluster is measured in turn; a hit is trailing
                    // when the point lies in the second half, and this is inverted for
                    // right-to-left ranges.
                    if (rtl == RightToLeft)
                    {
                        /* Т.к. текстовое и правое направление совпадают, мы их перебираем сначала*/
                        while (nextCluster.Pos.TextIndex < textEnd && nextCluster.RangeIndex == i0)
                        {
                            NextPos(ref nextCluster);
                            var clusterAdvWidth = 0.0;
                            for (int i = cluster.Pos.GlyphIndex; i < nextCluster.Pos.GlyphIndex; i++)
                                clusterAdvWidth += advances[i];
                            locX += clusterAdvWidth * loct;
                            if (FC.Compare(htp.X, locX) == -loct)
                            {
                                result.IsInside = true;
                                result.IsTrailingHit = FC.Compare((locX - htp.X) * loct, clusterAdvWidth / 2) == -loct;
                                if (rtl)
                                    result.IsTrailingHit = !result.IsTrailingHit;
                                result.TextPosition = cluster.Pos.TextIndex;
                                result.Length = nextCluster.Pos.TextIndex - result.TextPosition;
                                xAfter = locX;
                                xBefore = locX - clusterAdvWidth * loct;
                                return result;
                            }
                            cluster = nextCluster;
                        }
                    }
                    else
                    {
                        /* Группируем элементы с обратным направлением*/
                        do
                            NextPos(ref nextCluster);
                        while (nextCluster.Pos.TextIndex < textEnd && _ranges[nextCluster.RangeIndex].RightToLeft == rtl);

                        var clusterAdvWidth = 0.0;
                        for (int i = cluster.Pos.GlyphIndex; i < nextCluster.Pos.GlyphIndex; i++)
                            clusterAdvWidth += advances[i];

                        locX += clusterAdvWidth * loct;
                        // The point lies inside the opposite-direction group, so its clusters are
                        // walked from the group's far edge back toward its near edge, measuring
                        // each one.
                        if (FC.Compare(htp.X, locX) == -loct)
                        {
                            /* Да, эта группа, и нужно пройти в обратном направлении */
                            nextCluster = cluster;
                            while (nextCluster.Pos.TextIndex < textEnd && _ranges[nextCluster.RangeIndex].RightToLeft == rtl)
                            {
                                NextPos(ref nextCluster);
                                var clusterAdvWidth2 = 0.0;
                                for (int i = cluster.Pos.GlyphIndex; i < nextCluster.Pos.GlyphIndex; i++)
                                    clusterAdvWidth2 += advances[i];
                                locX -= clusterAdvWidth2 * loct;
                                int cp = FC.Compare(htp.X, locX);
                                if (cp == 0 || cp == loct)
                                {
                                    result.IsInside = true;
                                    result.IsTrailingHit = FC.Compare((htp.X - locX) * loct, clusterAdvWidth2 / 2) == -loct;
                                    if (!rtl)
                                        result.IsTrailingHit = !result.IsTrailingHit;
                                    result.TextPosition = cluster.Pos.TextIndex;
                                    result.Length = nextCluster.Pos.TextIndex - result.TextPosition;
                                    xBefore = locX;
                                    xAfter = locX + clusterAdvWidth2 * loct;
                                    return result;
                                }
                                cluster = nextCluster;
                            }

                            // Moves locX back to the group's far edge, so the outer loop continues
                            // from there.
                            locX += clusterAdvWidth;
                        }
                        else
                        {
                            cluster = nextCluster;
                        }
                    }
                }
            }

            // Reached only if no branch above returned a result for the point.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// The caret is a vertical segment at local x from line top to line bottom, rotated into
        /// layout coordinates about the line center.
        /// </summary>
        C1CaretCoords CalcCaretCoords(double x, double lineTop, double lineBottom, double lineCenterX, double lineCenterY)
        {
            C1CaretCoords result = new C1CaretCoords();
            RotatePoint(lineCenterX, lineCenterY, x, lineTop, ref result.Min);
            RotatePoint(lineCenterX, lineCenterY, x, lineBottom, ref result.Max);
            return result;
        }

        /// <summary>
        /// Extra extent a rotated line adds at the end of the stack beyond its rotated height; zero
        /// when the angle is a multiple of 90. Example with the BottomToTop flag at 45 degrees,
        /// half-width 50 and half-height 10: 50*0.707 + 10*0.707 - 10/0.707 = about 28.3.
        /// </summary>
        double GetLineRotateOffset(C1TextLayout.Line line)
        {
            var n = _normalizedAngle % 90;
            if (FC.EQ(n, 0))
                return 0;
            var ww2 = _textAlignSize / 2;
            if ((LinesFlowDirection & LinesFlowDirectionEnum.BottomToTop) != 0)
            {
                var hh2 = line.Height / 2;
                return ww2 * Math.Abs(_sin) + hh2 * Math.Abs(_cos) - hh2 / Math.Abs(_cos);
            }
            else
            {
                var hh2 = line.Height / 2;
                return ww2 * Math.Abs(_cos) + hh2 * Math.Abs(_sin) - hh2 / Math.Abs(_sin);
            }
        }

        /// <summary>
        /// Sums rotated heights, with LineSpacing applied to all lines but the last: 3 lines of 20
        /// with spacing 1.5 give 20*1.5*2 + 20 = 80. An empty span returns zeros.
        /// </summary>
        void CalcLinesRotatedHeightSumAndRotateOffsets(
          int firstLineIndex, int lineCount,
          out double linesRotatedHeightSum,
          out double firstLineRotateOffset, out double lastLineRotateOffset)
        {
            if (lineCount <= 0)
            {
                linesRotatedHeightSum = 0;
                firstLineRotateOffset = 0;
                lastLineRotateOffset = 0;
                return;
            }

            linesRotatedHeightSum = 0;
            var last = firstLineIndex + lineCount - 1;
            for (int i = firstLineIndex; i < last; ++i)
            {
                linesRotatedHeightSum += ((Line2)Lines[i]).RotatedHeight * LineSpacing;
            }
            linesRotatedHeightSum += ((Line2)Lines[last]).RotatedHeight;
            firstLineRotateOffset = GetLineRotateOffset(Lines[firstLineIndex]);
            lastLineRotateOffset = GetLineRotateOffset(Lines[last]);
        }

        /// <summary>
        /// The DirectWrite family name is passed through unchanged as the GDI name; only the style
        /// is derived.
        /// </summary>
        static void GetGdiFontAttributes(string dwFontFamilyName, C1FontWeight dwFontWeight, C1FontStyle dwFontStyle,
          C1FontStretch dwFontStretch, out string gdiFontName, out FontStyle gdiFontStyle)
        {
            gdiFontName = dwFontFamilyName;
            gdiFontStyle = GetGdiFontStyle(dwFontWeight, dwFontStyle);
        }

        /// <summary>
        /// Medium and heavier weights in the list count as bold, and Oblique counts as italic; e.g.
        /// Medium with Oblique gives Bold | Italic.
        /// </summary>
        static FontStyle GetGdiFontStyle(C1FontWeight weight, C1FontStyle style)
        {
            var fs = FontStyle.Regular;
            if (weight == C1FontWeight.Bold ||
              weight == C1FontWeight.Medium ||
              weight == C1FontWeight.DemiBold ||
              weight == C1FontWeight.ExtraBold ||
              weight == C1FontWeight.Black ||
              weight == C1FontWeight.ExtraBlack)
            {
                fs |= FontStyle.Bold;
            }
            if (style == C1FontStyle.Italic || style == C1FontStyle.Oblique)
                fs |= FontStyle.Italic;
            return fs;
        }

        /// <summary>
        /// All-zero opportunity given to glyphs of no-visual runs, so JustifyGlyphAdvances leaves
        /// them unchanged.
        /// </summary>
        static readonly C1.Util.DX.DirectWrite.JustificationOpportunity NoJustificationOpportunity = new C1.Util.DX.DirectWrite.JustificationOpportunity
        {
            ExpansionMinimum = 0,
            ExpansionMaximum = 0,
            CompressionMaximum = 0,
            ExpansionPriority = 0,
            CompressionPriority = 0,
            AllowResidualCompression = false,
            AllowResidualExpansion = false,
            ApplyToLeadingEdge = false,
            ApplyToTrailingEdge = false,
        };

        static readonly int[] s_Space = new int[] { ' ' };

        /// <summary>
        /// Looks up the space glyph and derives the tab width from its design advance: 2048 units
        /// per em with a space advance of 512 gives 2048 / 512 * 8 = 32. If the lookup fails, glyph
        /// 1 and width 10 are used.
        /// </summary>
        static void GetTabWidthAndSpaceGlyphIndex(FontFace ff, short designUnitsPerEm, out float tabWidth, out short spaceGlyphIndex)
        {
            var gi = ff.GetGlyphIndices(s_Space);
            if (gi == null || gi.Length != 1)
            {
                spaceGlyphIndex = 1;
                tabWidth = 10;
                return;
            }
            spaceGlyphIndex = gi[0];

            var gm = ff.GetDesignGlyphMetrics(gi, false);
            tabWidth = (float)designUnitsPerEm / gm[0].AdvanceWidth * 8;
        }

        /// <summary>
        /// Any weight not listed, including Normal, maps to Normal.
        /// </summary>
        public static C1.Util.DX.DirectWrite.FontWeight FontWeightToDWFontWeight(C1FontWeight fontWeight)
        {
            switch (fontWeight)
            {
                case C1FontWeight.Black:
                    return C1.Util.DX.DirectWrite.FontWeight.Black;
                case C1FontWeight.Bold:
                    return C1.Util.DX.DirectWrite.FontWeight.Bold;
                case C1FontWeight.ExtraBlack:
                    return C1.Util.DX.DirectWrite.FontWeight.ExtraBlack;
                case C1FontWeight.ExtraBold:
                    return C1.Util.DX.DirectWrite.FontWeight.ExtraBold;
                case C1FontWeight.ExtraLight:
                    return C1.Util.DX.DirectWrite.FontWeight.ExtraLight;
                case C1FontWeight.Light:
                    return C1.Util.DX.DirectWrite.FontWeight.Light;
                case C1FontWeight.Medium:
                    return C1.Util.DX.DirectWrite.FontWeight.Medium;
                case C1FontWeight.DemiBold:
                    return C1.Util.DX.DirectWrite.FontWeight.DemiBold;
                case C1FontWeight.SemiLight:
                    return C1.Util.DX.DirectWrite.FontWeight.SemiLight;
                case C1FontWeight.Thin:
                    return C1.Util.DX.DirectWrite.FontWeight.Thin;
                default:
                    return C1.Util.DX.DirectWrite.FontWeight.Normal;
            }
        }

        /// <summary>
        /// Only Italic maps to italic; Oblique and every other value become Normal.
        /// </summary>
        public static C1.Util.DX.DirectWrite.FontStyle FontStyleToDWFontStyle(C1FontStyle fontStyle)
        {
            if (fontStyle == C1FontStyle.Italic)
                return C1.Util.DX.DirectWrite.FontStyle.Italic;
            return C1.Util.DX.DirectWrite.FontStyle.Normal;
        }

        public static C1FontWeight DWFontWeightToFontWeight(C1.Util.DX.DirectWrite.FontWeight fontWeight)
        {
            switch (fontWeight)
            {
                case C1.Util.DX.DirectWrite.FontWeight.Black:
                    return C1FontWeight.Black;
                case C1.Util.DX.DirectWrite.FontWeight.Bold:
                    return C1FontWeight.Bold;
                case C1.Util.DX.DirectWrite.FontWeight.ExtraBlack:
                    return C1FontWeight.ExtraBlack;
                case C1.Util.DX.DirectWrite.FontWeight.ExtraBold:
                    return C1FontWeight.ExtraBold;
                case C1.Util.DX.DirectWrite.FontWeight.ExtraLight:
                    return C1FontWeight.ExtraLight;
                case C1.Util.DX.DirectWrite.FontWeight.Light:
                    return C1FontWeight.Light;
                case C1.Util.DX.DirectWrite.FontWeight.Medium:
                    return C1FontWeight.Medium;
                case C1.Util.DX.DirectWrite.FontWeight.DemiBold:
                    return C1FontWeight.DemiBold;
                case C1.Util.DX.DirectWrite.FontWeight.SemiLight:
                    return C1FontWeight.SemiLight;
                case C1.Util.DX.DirectWrite.FontWeight.Thin:
                    return C1FontWeight.Thin;
                default:
                    return C1FontWeight.Normal;
            }
        }

        /// <summary>
        /// Both Oblique and Italic map to Italic, so a round trip from Oblique through
        /// FontStyleToDWFontStyle and back does not return Oblique.
        /// </summary>
        public static C1FontStyle DWFontStyleToFontStyle(C1.Util.DX.DirectWrite.FontStyle fontStyle)
        {
            if (fontStyle == C1.Util.DX.DirectWrite.FontStyle.Oblique || fontStyle == C1.Util.DX.DirectWrite.FontStyle.Italic)
                return C1FontStyle.Italic;
            return C1FontStyle.Normal;
        }

        /// <summary>
        /// Highlight is cleared whether or not disposing; native buffers, analyzer objects and the
        /// font cache are released only when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Highlight = null;
            if (disposing)
            {
                if (_fontCache != null)
                {
                    _fontCache.Dispose();
                    _fontCache = null;
                }
                if (_textAnalyzer != null)
                {
                    _textAnalyzer.Dispose();
                    _textAnalyzer = null;
                }
                if (_textAnalysisSource != null)
                {
                    _textAnalysisSource.Dispose();
                    _textAnalysisSource = null;
                }
                if (_textAnalysisSink != null)
                {
                    _textAnalysisSink.Dispose();
                    _textAnalysisSink = null;
                }
                if (_text != null)
                {
                    _text.Dispose();
                    _text = null;
                }
                if (_lineBreakpoints != null)
                {
                    _lineBreakpoints.Dispose();
                    _lineBreakpoints = null;
                }
                if (_clusterMap != null)
                {
                    _clusterMap.Dispose();
                    _clusterMap = null;
                }
                if (_textProps != null)
                {
                    _textProps.Dispose();
                    _textProps = null;
                }
                if (_glyphIndices != null)
                {
                    _glyphIndices.Dispose();
                    _glyphIndices = null;
                }
                if (_glyphProps != null)
                {
                    _glyphProps.Dispose();
                    _glyphProps = null;
                }
                if (_glyphAdvances != null)
                {
                    _glyphAdvances.Dispose();
                    _glyphAdvances = null;
                }
                if (_glyphOffsets != null)
                {
                    _glyphOffsets.Dispose();
                    _glyphOffsets = null;
                }
                if (_lineJustificationOpportunities != null)
                {
                    _lineJustificationOpportunities.Dispose();
                    _lineJustificationOpportunities = null;
                }
                if (_systemFontCollection != null)
                {
                    _systemFontCollection.Dispose();
                    _systemFontCollection = null;
                }
                if (_fontFallback != null)
                {
                    _fontFallback.Dispose();
                    _fontFallback = null;
                }
            }
        }

        /// <summary>
        /// Also disposes the Range list, releasing any fallback font faces it owns.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            ClearRanges();
        }

        /// <summary>
        /// Full measurement pass, run before MeasureLayout and any drawing or hit testing: it sets
        /// the angle and flow direction, builds and analyzes ranges, shapes glyphs, breaks lines,
        /// optionally scales the font and finally sets Width, Height and AllTextFit.
        /// </summary>
        public override unsafe void MeasureAutoSize()
        {
            // Ranges from an earlier measurement are disposed before being rebuilt.
            ClearRanges();

            _normalizedAngle = TextAngle;
            if (WritingMode != WritingMode.Horizontal)
                _normalizedAngle += 270;
            _normalizedAngle %= 360;
            if (_normalizedAngle < 0)
                _normalizedAngle += 360;
            var angle = _normalizedAngle * Math.PI / 180;
            _cos = Math.Cos(angle);
            _sin = Math.Sin(angle);

            bool isRotated = false;
            // At 0 and 180 degrees lines run horizontally, so MaxWidth limits line length; at 90
            // and 270 degrees the two limits swap.
            if (FC.EQ(_normalizedAngle, 0))
            {
                LinesFlowDirection = LinesFlowDirectionEnum.TopToBottom;
                _linesSize = MaxHeight;
                _textSize = MaxWidth;
            }
            else if (FC.EQ(_normalizedAngle, 180))
            {
                LinesFlowDirection = LinesFlowDirectionEnum.BottomToTop;
                _linesSize = MaxHeight;
                _textSize = MaxWidth;
            }
            else if (FC.EQ(_normalizedAngle, 90))
            {
                LinesFlowDirection = LinesFlowDirectionEnum.LeftToRight;
                _linesSize = MaxWidth;
                _textSize = MaxHeight;
            }
            else if (FC.EQ(_normalizedAngle, 270))
            {
                LinesFlowDirection = LinesFlowDirectionEnum.RightToLeft;
                _linesSize = MaxWidth;
                _textSize = MaxHeight;
            }
            else
            {
                // For other angles, VerticalLines decides the flow when set. Otherwise the
                // BottomToTop flag is chosen when a line measured across the height is at least as
                // long as one measured across the width: at 30 degrees with both limits 100, 100 /
                // 0.5 = 200 is at least 100 / 0.866 = 115.5, so the flag is set.
                isRotated = true;
                LinesFlowDirection = LinesFlowDirectionEnum.RightToLeft;
                if (VerticalLines.HasValue)
                {
                    if (!VerticalLines.Value)
                        LinesFlowDirection |= LinesFlowDirectionEnum.BottomToTop;
                }
                else
                {
                    if (MaxWidth.HasValue && MaxHeight.HasValue)
                    {
                        if (FC.GEQ(Math.Abs(MaxHeight.Value / _sin), Math.Abs(MaxWidth.Value / _cos)))
                            LinesFlowDirection |= LinesFlowDirectionEnum.BottomToTop;
                    }
                    else if (MaxWidth.HasValue)
                        LinesFlowDirection |= LinesFlowDirectionEnum.BottomToTop;
                    else if (!MaxHeight.HasValue && FC.GEQ(Math.Abs(_cos), Math.Abs(_sin)))
                        LinesFlowDirection |= LinesFlowDirectionEnum.BottomToTop;

                    // The flag also selects which limit applies along the lines, and the sign of
                    // cos or sin adds LeftToRight.
                    if ((LinesFlowDirection & LinesFlowDirectionEnum.BottomToTop) != 0)
                    {
                        if (Math.Sign(_cos) > 0)
                            LinesFlowDirection |= LinesFlowDirectionEnum.LeftToRight;
                        _linesSize = MaxHeight;
                        _textSize = MaxWidth;
                    }
                    else
                    {
                        if (Math.Sign(_sin) > 0)
                            LinesFlowDirection |= LinesFlowDirectionEnum.LeftToRight;
                        _linesSize = MaxWidth;
                        _textSize = MaxHeight;
                    }
                }
            }

            // Vertical left-to-right writing mirrors the stacking direction by toggling
            // LeftToRight.
            if (WritingMode == WritingMode.VerticalLeftToRight)
                LinesFlowDirection ^= LinesFlowDirectionEnum.LeftToRight;

            // Builds one Range per non-empty text range and records every text range's start; the
            // bidi level comes from the format's RightToLeft override when set, otherwise from the
            // paragraph.
            TextLength = 0;
            byte bidiLevel = (byte)(RightToLeft ? 1 : 0);
            foreach (C1TextLayoutRange2 tr in TextRanges)
            {
                tr.TextStart = TextLength;
                if (string.IsNullOrEmpty(tr.Text))
                    continue;

                _ranges.Add(new Range
                {
                    TextRange = tr,
                    TextStart = TextLength,
                    TextLength = tr.Text.Length,
                    BidiLevel = tr.Format.RightToLeft.HasValue ? (byte)(tr.Format.RightToLeft.Value ? 1 : 0) : bidiLevel,
                });
                TextLength += tr.Text.Length;
            }

            // Sizes the per-character buffers to the total text length before anything writes to
            // them.
            _text.CheckLength(TextLength);
            _lineBreakpoints.CheckLength(TextLength);
            _textProps.CheckLength(TextLength);
            _clusterMap.CheckLength(TextLength);

            var pText = (char*)_text.Ptr;
            // Copies the texts back to back, so buffer offsets match the TextStart values set
            // above.
            foreach (var tr in TextRanges)
            {
                Marshal.Copy(tr.Text.ToCharArray(), 0, (IntPtr)pText, tr.Text.Length);
                pText += tr.Text.Length;
            }

            // Splits ranges at highlight boundaries and mixes the highlight colors into the
            // covered part; EndPosition is inclusive. Example: range [0,10) with highlight 3 to 5
            // becomes [0,3), [3,6) mixed, and [6,10). Split-off parts get their own copies of the
            // color stacks, because Clone shares them.
            if (Highlight != null && Highlight.Count > 0)
            {
                foreach (var fh in Highlight)
                {
                    var tbr = (C1TextBlockRange)fh.Range;
                    int ri = 0;
                    int tri;
                    tbr.FindTextRange(_ranges[0].TextStart, out tri);
                    int textEnd = _ranges[_ranges.Count - 1].TextEnd;
                    // Stops when the highlight's next text range starts past the last character of
                    // the text.
                    while (ri < _ranges.Count && tri < tbr.Count && tbr[tri].StartPosition < textEnd)
                    {
                        var textRange = tbr[tri];
                        while (ri < _ranges.Count && _ranges[ri].TextEnd <= textRange.StartPosition)
                            ++ri;

                        if (_ranges[ri].TextStart < textRange.StartPosition)
                        {
                            var head = _ranges[ri].Clone();
                            head.CloneColorStacks();
                            head.TextLength = textRange.StartPosition - _ranges[ri].TextStart;
                            _ranges[ri].TextStart = textRange.StartPosition;
                            _ranges[ri].TextLength -= head.TextLength;
                            _ranges.Insert(ri, head);
                            ++ri;
                        }

                        // Ranges that end inside or at the highlight end are mixed whole.
                        while (ri < _ranges.Count && _ranges[ri].TextEnd - 1 <= textRange.EndPosition)
                        {
                            _ranges[ri].MixWith(fh.Attrs);
                            ++ri;
                        }

                        // A range that starts inside the highlight and continues past its end is
                        // cut there; only the front part is mixed.
                        if (ri < _ranges.Count &&
                          _ranges[ri].TextStart <= textRange.EndPosition &&
                          _ranges[ri].TextEnd - 1 > textRange.EndPosition)
                        {
                            var tail = _ranges[ri].Clone();
                            tail.CloneColorStacks();
                            tail.TextStart = textRange.EndPosition + 1;
                            tail.TextLength = _ranges[ri].TextEnd - 1 - textRange.EndPosition;
                            _ranges[ri].TextLength = textRange.EndPosition - _ranges[ri].TextStart + 1;
                            _ranges[ri].MixWith(fh.Attrs);
                            ++ri;
                            _ranges.Insert(ri, tail);
                        }

                        ++tri;
                    }
                }
            }

            _glyphCount = 0;
            // Analysis passes run only when there is text. Each pass resets the source and sink
            // because both walk forward from a cached index. The sink splits ranges at each
            // boundary, so after these passes every Range has one bidi level, script and
            // orientation.
            if (TextLength > 0)
            {
                _textAnalysisSource.Reset();
                _textAnalysisSink.Reset();
                _textAnalyzer.AnalyzeLineBreakpoints(_textAnalysisSource.Ptr, 0, TextLength, _textAnalysisSink.Ptr);
                _textAnalysisSource.Reset();
                _textAnalysisSink.Reset();
                _textAnalyzer.AnalyzeBidi(_textAnalysisSource.Ptr, 0, TextLength, _textAnalysisSink.Ptr);
                _textAnalysisSource.Reset();
                _textAnalysisSink.Reset();
                _textAnalyzer.AnalyzeScript(_textAnalysisSource.Ptr, 0, TextLength, _textAnalysisSink.Ptr);
                _textAnalysisSource.Reset();
                _textAnalysisSink.Reset();
                _textAnalyzer.AnalyzeNumberSubstitution(_textAnalysisSource.Ptr, 0, TextLength, _textAnalysisSink.Ptr);
                if (WritingMode == WritingMode.VerticalLeftToRight || WritingMode == WritingMode.VerticalRightToLeft)
                {
                    _textAnalysisSource.Reset();
                    _textAnalysisSink.Reset();
                    _textAnalyzer.AnalyzeVerticalGlyphOrientation(_textAnalysisSource.Ptr, 0, TextLength, _textAnalysisSink.Ptr);
                }
                // Glyph indexes must exist before the advance and offset buffers can be sized to
                // _glyphCount, and placement needs both.
                BuildGlyphIndices();
                _glyphAdvances.CheckLength(_glyphCount);
                _glyphOffsets.CheckLength(_glyphCount);
                BuildGlyphPlacements();
            }

            _maxTextRightBound = 0;
            bool singleLine = false;
            double maxLineHeight = 0;
            double linesSize;
            double textBlockSize;
            Lines.Clear();

            // Fixed wrapping: for rotated text, the line length is shortened so that a rotated
            // line of the tallest font still fits. At 30 degrees with the BottomToTop flag, text
            // size 100 and font height 20, it is (100 - 20*0.5) / 0.866 = about 103.9.
            if (WordWrap && _textSize.HasValue && !IsAutoFontSize && TextFitMode != TextFitMode.AutoCharSpacing)
            {
                if (isRotated)
                {
                    double maxFontHeight = 0;
                    foreach (var r in _ranges)
                    {
                        if (r.TextLength > 0)
                            maxFontHeight = Math.Max(maxFontHeight, r.GetFontHeight());
                    }
                    if ((LinesFlowDirection & LinesFlowDirectionEnum.BottomToTop) != 0)
                        _textAlignSize = Math.Abs((_textSize.Value - Math.Abs(maxFontHeight * _sin)) / _cos);
                    else
                        _textAlignSize = Math.Abs((_textSize.Value - Math.Abs(maxFontHeight * _cos)) / _sin);
                }
                else
                    _textAlignSize = _textSize.Value;
                BuildLinesWordWrap(_textAlignSize, ref maxLineHeight);
            }
            else if (WordWrap && IsAutoFontSize && _textSize.HasValue && _linesSize.HasValue)
            {
                double wrapWidth = _textSize.Value * 0.99;
                double targetLinesSize = _linesSize.Value * 0.99;
                double bestDelta = double.MaxValue;
                double bestMaxLineHeight = maxLineHeight;
                while (true)
                {
                    BuildLinesWordWrap(wrapWidth, ref maxLineHeight);
                    double fitLines = targetLinesSize / maxLineHeight;
                    int fitLineCount = (int)Math.Round(fitLines + 0.1);
                    int lineCount = Lines.Count;
                    // A single line after at least one accepted pass is handled by the final
                    // auto-size step with wrapping switched off.
                    if (lineCount <= 1 && bestDelta < double.MaxValue)
                    {
                        singleLine = true;
                        break;
                    }
                    if (fitLineCount >= lineCount)
                    {
                        double delta = Math.Abs(fitLines - lineCount);
                        if (delta < bestDelta)
                        {
                            if (delta <= 0.1)
                                break;
                            bestDelta = delta;
                            bestMaxLineHeight = maxLineHeight;
                        }
                        else
                        {
                            Lines.Clear();
                            maxLineHeight = bestMaxLineHeight;
                            BuildLinesWordWrap(wrapWidth * (1 - 0.1 * (delta + bestDelta)), ref maxLineHeight);
                            break;
                        }
                    }

                    CalcLinesRotatedHeightSumAndRotateOffsets(0, Lines.Count,
                      out _linesRotatedHeightSum, out _firstLineRotateOffset, out _lastLineRotateOffset);
                    linesSize = _linesRotatedHeightSum + _firstLineRotateOffset + _lastLineRotateOffset;
                    // Aiming at the midpoint between used and target size makes DoAutoFontSize
                    // apply half the needed change, so that the line count can settle between
                    // passes.
                    linesSize = (linesSize + targetLinesSize) / 2;
                    if (!DoAutoFontSize(ref maxLineHeight, ref linesSize))
                        break;
                    Lines.Clear();
                }
            }
            else
            {
                // Without wrapping, or with a width limit but no wrap, lines are broken only at
                // hard breaks, and alignment uses the text size or else the widest line.
                BuildLines(ref maxLineHeight);
                if (_textSize.HasValue)
                    _textAlignSize = _textSize.Value;
                else
                    _textAlignSize = _maxTextRightBound;
            }

            CalcLinesRotatedHeightSumAndRotateOffsets(0, Lines.Count,
              out _linesRotatedHeightSum, out _firstLineRotateOffset, out _lastLineRotateOffset);
            linesSize = _linesRotatedHeightSum + _firstLineRotateOffset + _lastLineRotateOffset;
            // Final font fit against the measured block; with a single line, wrapping is switched
            // off so that the width limit is also applied, and then restored.
            if (IsAutoFontSize)
            {
                if (singleLine)
                    WordWrap = false;
                DoAutoFontSize(ref maxLineHeight, ref linesSize);
                if (singleLine)
                    WordWrap = true;
            }

            // Extent of the rotated block across its lines: at 30 degrees with the BottomToTop
            // flag, a widest line of 100 and line height 20 give 100*0.866 + 20*0.5 = 96.6.
            if (isRotated)
            {
                if ((LinesFlowDirection & LinesFlowDirectionEnum.BottomToTop) != 0)
                    textBlockSize = Math.Abs(_maxTextRightBound * _cos) + Math.Abs(maxLineHeight * _sin);
                else
                    textBlockSize = Math.Abs(_maxTextRightBound * _sin) + Math.Abs(maxLineHeight * _cos);
            }
            else
                textBlockSize = _maxTextRightBound;

            // Given limits become the size; otherwise the measured extents are used, and
            // AllTextFit reports whether the measured extents stay within the result.
            if ((LinesFlowDirection & LinesFlowDirectionEnum.BottomToTop) != 0)
            {
                Width = _textSize.HasValue ? _textSize.Value : textBlockSize;
                Height = _linesSize.HasValue ? _linesSize.Value : linesSize;
                AllTextFit = FC.LEQ(textBlockSize, Width) && FC.LEQ(linesSize, Height);
            }
            else
            {
                Width = _linesSize.HasValue ? _linesSize.Value : linesSize;
                Height = _textSize.HasValue ? _textSize.Value : textBlockSize;
                AllTextFit = FC.LEQ(textBlockSize, Height) && FC.LEQ(linesSize, Width);
            }
        }

        /// <summary>
        /// Must follow MeasureAutoSize. Overflowing lines, or no lines limit at all, are aligned to
        /// the top. Only the four plain flow values are matched; combined flags from rotated
        /// layouts take the default.
        /// </summary>
        public override void MeasureLayout()
        {
            var align = LinesAlign;
            if (!_linesSize.HasValue || _linesSize.Value - _firstLineRotateOffset + _lastLineRotateOffset <= _linesRotatedHeightSum)
                align = AlignVertEnum.Top;

            switch (LinesFlowDirection)
            {
                case LinesFlowDirectionEnum.LeftToRight:
                    SetLinesCenters(align, Height / 2, Width, 1, SetLineCenterHorz);
                    break;
                case LinesFlowDirectionEnum.RightToLeft:
                    SetLinesCenters(align, Height / 2, Width, -1, SetLineCenterHorz);
                    break;
                case LinesFlowDirectionEnum.BottomToTop:
                    SetLinesCenters(align, Width / 2, Height, -1, SetLineCenterVert);
                    break;
                default:
                    SetLinesCenters(align, Width / 2, Height, 1, SetLineCenterVert);
                    break;
            }
        }

        /// <summary>
        /// When the text overflows, output is clipped to the maximum (or measured) box at x, y in
        /// device units. The current transform is saved because DrawTextLine replaces it for each
        /// line, and it is restored afterwards.
        /// </summary>
        public override void Draw(C1Graphics graphics, double x, double y)
        {
            C1Graphics.Clip clip = null;
            if (!AllTextFit)
            {
                double width = MaxWidth.HasValue ? MaxWidth.Value : Width;
                double height = MaxHeight.HasValue ? MaxHeight.Value : Height;
                var clipRect = new Rect
                {
                    X = x * graphics.DpiX / 96,
                    Y = y * graphics.DpiY / 96,
                    Width = width * graphics.DpiX / 96,
                    Height = height * graphics.DpiY / 96,
                };
                clip = graphics.SetClip(clipRect);
            }

            bool useTransform = !FC.EQ(_normalizedAngle, 0) || WritingMode != WritingMode.Horizontal;
            Matrix transform = useTransform ? graphics.Transform : Matrix.Identity;
            for (int i = 0; i < Lines.Count; i++)
                DrawTextLine(graphics, (Line2)Lines[i], i, x, y, useTransform, ref transform);

            if (useTransform)
                graphics.Transform = transform;
            if (clip != null)
                clip.Dispose();
        }

        public override HitTestInfo HitTest(double x, double y)
        {
            if (Lines.Count <= 0)
            {
                return new HitTestInfo
                {
                    TextPosition = 0,
                    IsInside = false,
                    IsTrailingHit = false,
                    Length = 0,
                    CaretCoordsBefore = C1CaretCoords.Zero,
                    CaretCoordsAfter = C1CaretCoords.Zero,
                };
            }

            // The rotation uses +sin where drawing uses -sin, so it maps layout points back into
            // line-local coordinates.
            var m = C1Graphics.GetRotatedMatrix(_cos, _sin, 0, 0);
            double lineTop = 0;
            double lineBottom = 0;
            double xBefore = 0;
            double xAfter = 0;
            var result = new HitTestInfo();
            Line2 line = null;
            for (int i = 0; i < Lines.Count; i++)
            {
                line = (Line2)Lines[i];
                CalcLineLayout(line, i);
                var p = m.Transform(x - line.CenterX, y - line.CenterY);
                lineTop = -line.Height / 2;
                // Line bottom includes the line spacing except on the last line.
                lineBottom = lineTop + (i == Lines.Count - 1 ? line.Height : line.Height * LineSpacing);
                if (FC.L(p.Y, lineTop))
                {
                    // A point above a line is matched only against the first line (the last line
                    // in vertical left-to-right mode, where order is reversed) and then reported
                    // as outside; otherwise the search moves on.
                    if ((i == 0 && WritingMode != WritingMode.VerticalLeftToRight) ||
                      (i == Lines.Count - 1 && WritingMode == WritingMode.VerticalLeftToRight))
                    {
                        result = HitTestLine(line, p, out xBefore, out xAfter);
                        result.IsInside = false;
                        break;
                    }
                    continue;
                }
                if (FC.GEQ(p.Y, lineBottom))
                {
                    if ((i == Lines.Count - 1 && WritingMode != WritingMode.VerticalLeftToRight) ||
                      (i == 0 && WritingMode == WritingMode.VerticalLeftToRight))
                    {
                        result = HitTestLine(line, p, out xBefore, out xAfter);
                        result.IsInside = false;
                        break;
                    }
                    continue;
                }
                result = HitTestLine(line, p, out xBefore, out xAfter);
                break;
            }

            // Caret edges are rotated back into layout coordinates using the line where the search
            // stopped.
            result.CaretCoordsBefore = CalcCaretCoords(xBefore, lineTop, lineBottom, line.CenterX, line.CenterY);
            result.CaretCoordsAfter = CalcCaretCoords(xAfter, lineTop, lineBottom, line.CenterX, line.CenterY);
            return result;
        }

        /// <summary>
        /// Finds the local x positions of both visual edges of the cluster at textIndex. At the
        /// line start with a leading opposite-direction group, the logical first character sits at
        /// that group's far edge, so xBefore moves across the whole group. Same-direction clusters
        /// are summed one by one; an opposite group is added whole, and if textIndex lies inside
        /// it, clusters are subtracted walking forward from the group start until textIndex is
        /// reached.
        /// </summary>
        unsafe void GetCaretCoords(Line2 line, int lineIndex, int lineMax, int textIndex, out double xBefore, out double xAfter)
        {
            xBefore = line.StartOffset - _textAlignSize / 2;
            int loct;
            if (RightToLeft)
            {
                xBefore += line.Width;
                loct = -1;
            }
            else
                loct = 1;

            var advances = (float*)_glyphAdvances.Ptr;
            var cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
            Cluster prevCluster;
            if (textIndex <= line.Start.TextIndex)
            {
                var rtl = _ranges[line.StartRangeIndex].RightToLeft;
                if (RightToLeft != rtl)
                {
                    do
                        NextPos(ref cluster);
                    while (cluster.Pos.TextIndex < lineMax && _ranges[cluster.RangeIndex].RightToLeft != RightToLeft);

                    double groupWidth = 0;
                    for (int gi = line.Start.GlyphIndex; gi < cluster.Pos.GlyphIndex; gi++)
                        groupWidth += advances[gi];
                    xBefore += groupWidth * loct;
                    cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
                }
            }
            else
            {
                while (cluster.Pos.TextIndex < textIndex)
                {
                    var ri = cluster.RangeIndex;
                    var rtl = _ranges[ri].RightToLeft;
                    if (rtl == RightToLeft)
                    {
                        do
                        {
                            prevCluster = cluster;
                            NextPos(ref cluster);
                            double clusterAdvWidth = 0;
                            for (int gi = prevCluster.Pos.GlyphIndex; gi < cluster.Pos.GlyphIndex; gi++)
                                clusterAdvWidth += advances[gi];
                            xBefore += clusterAdvWidth * loct;
                        }
                        while (cluster.Pos.TextIndex < textIndex && cluster.RangeIndex == ri);
                        continue;
                    }

                    prevCluster = cluster;
                    do
                        NextPos(ref cluster);
                    while (cluster.Pos.TextIndex < lineMax && _ranges[cluster.RangeIndex].RightToLeft == rtl);

                    double groupWidth = 0;
                    for (int gi = prevCluster.Pos.GlyphIndex; gi < cluster.Pos.GlyphIndex; gi++)
                        groupWidth += advances[gi];
                    xBefore += groupWidth * loct;

                    if (cluster.Pos.TextIndex == textIndex)
                        break;

                    if (cluster.Pos.TextIndex > textIndex)
                    {
                        /* Позиция внутри группы с обратным направлением, возвращаемся назад */
                        cluster = prevCluster;
                        do
                        {
                            prevCluster = cluster;
                            NextPos(ref cluster);
                            double clusterAdvWidth = 0;
                            for (int gi = prevCluster.Pos.GlyphIndex; gi < cluster.Pos.GlyphIndex; gi++)
                                clusterAdvWidth += advances[gi];
                            xBefore -= clusterAdvWidth * loct;
                        }
                        while (cluster.Pos.TextIndex < textIndex);
                        break;
                    }
                }
            }

            xAfter = xBefore;
            if (cluster.Pos.TextIndex < lineMax)
            {
                // xAfter is measured in the cluster's own bidi direction, so for a right-to-left
                // cluster it lies to the left of xBefore.
                int direction = _ranges[cluster.RangeIndex].BidiLevel % 2 == 0 ? 1 : -1;
                prevCluster = cluster;
                NextPos(ref cluster);
                for (int gi = prevCluster.Pos.GlyphIndex; gi < cluster.Pos.GlyphIndex; gi++)
                    xAfter += advances[gi] * direction;
            }
        }

        /// <summary>
        /// Picks the first line whose end is past textIndex. Beyond the last line, the caret moves
        /// to the end of the text and becomes trailing; positions past the measured end, such as
        /// unmeasured trailing spaces, are clamped to it. Example: with lines ending at 10 and 20,
        /// textIndex 10 selects the second line.
        /// </summary>
        public override C1CaretCoords GetCaretCoords(int textIndex, bool isTrailing)
        {
            if (Lines.Count <= 0)
                return new C1CaretCoords(Utils.ZeroPoint, Utils.ZeroPoint);

            int lineIndex = 0;
            while (lineIndex < Lines.Count && Lines[lineIndex].End.TextIndex <= textIndex)
                lineIndex++;

            Line2 line;
            if (lineIndex >= Lines.Count)
            {
                lineIndex = Lines.Count - 1;
                line = (Line2)Lines[lineIndex];
                textIndex = line.End.TextIndex;
                isTrailing = true;
            }
            else
            {
                line = (Line2)Lines[lineIndex];
                if (textIndex < line.Start.TextIndex)
                {
                    textIndex = line.Start.TextIndex;
                    isTrailing = false;
                }
            }

            int lineMax = MeasureTrailingSpaces ? line.BeforeHardBreak.TextIndex : line.BeforeTralingSpaces.TextIndex;
            if (textIndex >= lineMax)
            {
                textIndex = lineMax;
                isTrailing = false;
            }

            CalcLineLayout(line, lineIndex);
            double xBefore, xAfter;
            GetCaretCoords(line, lineIndex, lineMax, textIndex, out xBefore, out xAfter);
            var lineTop = -line.Height / 2;
            var lineBottom = lineTop + (lineIndex == Lines.Count - 1 ? line.Height : line.Height * LineSpacing);
            return CalcCaretCoords(isTrailing ? xAfter : xBefore, lineTop, lineBottom, line.CenterX, line.CenterY);
        }

        /// <summary>
        /// Finds how many lines fit within pos along the stacking axis while keeping at least
        /// minOrphanLines lines on each side. Each counted line adds its rotated height times
        /// LineSpacing; for the last line kept, the spacing is replaced by its full height plus its
        /// rotate offset. Example: pos 70, no offsets and lines of 20 with spacing 1 fit three
        /// lines, since a fourth would reach 80.
        /// </summary>
        public override bool GetSplitPosition(double pos, int minOrphanLines, out SplitPositionInfo spi)
        {
            spi = default(SplitPositionInfo);
            Line2 line;
            if ((LinesFlowDirection & LinesFlowDirectionEnum.LeftToRight) != 0)
            {
                // With the LeftToRight flag, lines are taken from the first line forward.
                if (FC.LEQ(pos, _firstLineRotateOffset))
                    return false;

                spi.Before.Size = _firstLineRotateOffset;
                int i = 0;
                for (; i < Lines.Count - minOrphanLines; i++)
                {
                    line = (Line2)Lines[i];
                    double rotateOffset = GetLineRotateOffset(line);
                    if (FC.G(spi.Before.Size + line.RotatedHeight + rotateOffset, pos))
                        break;
                    spi.Before.Size += line.RotatedHeight * LineSpacing;
                    spi.Before.Length += line.Length;
                }
                if (i <= 0 || i < minOrphanLines)
                    return false;

                line = (Line2)Lines[i - 1];
                spi.Before.Size += line.RotatedHeight + GetLineRotateOffset(line) - line.RotatedHeight * LineSpacing;
                spi.After.FirstCharIndex = spi.Before.Length;
                // All lines fit before pos: Before.Length is set to -1 and the After part is
                // empty.
                if (i >= Lines.Count)
                {
                    spi.Before.Length = -1;
                    spi.After.Length = 0;
                    spi.After.Size = 0;
                }
                else
                {
                    spi.After.Length = -1;
                    double heightSum, firstOffset, lastOffset;
                    CalcLinesRotatedHeightSumAndRotateOffsets(i, Lines.Count - i, out heightSum, out firstOffset, out lastOffset);
                    spi.After.Size = heightSum + firstOffset + lastOffset;
                }
            }
            else
            {
                // Otherwise lines are taken from the last line backward, so the character counts
                // are converted from the end of the text.
                if (FC.LEQ(pos, _lastLineRotateOffset))
                    return false;

                spi.Before.Size = _lastLineRotateOffset;
                int i = Lines.Count - 1;
                for (; i >= minOrphanLines; i--)
                {
                    line = (Line2)Lines[i];
                    double rotateOffset = GetLineRotateOffset(line);
                    if (FC.G(spi.Before.Size + line.RotatedHeight + rotateOffset, pos))
                        break;
                    spi.Before.Size += line.RotatedHeight * LineSpacing;
                    spi.Before.Length += line.Length;
                }
                if (i >= Lines.Count - minOrphanLines)
                    return false;

                line = (Line2)Lines[i + 1];
                spi.Before.Size += line.RotatedHeight + GetLineRotateOffset(line) - line.RotatedHeight * LineSpacing;
                if (i < 0)
                {
                    spi.After.FirstCharIndex = TextLength;
                    spi.After.Length = 0;
                }
                else
                {
                    spi.Before.FirstCharIndex = TextLength - spi.Before.Length;
                    spi.After.Length = TextLength - spi.Before.Length;
                    double heightSum, firstOffset, lastOffset;
                    CalcLinesRotatedHeightSumAndRotateOffsets(0, i + 1, out heightSum, out firstOffset, out lastOffset);
                    spi.After.Size = heightSum + firstOffset + lastOffset;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds highlight ranges and text blocks for the lines under the selection shape. A line
        /// fully inside is taken whole. A partly covered line is scanned cluster by cluster, and
        /// each run of consecutive selected clusters becomes one block; when the angle is not a
        /// multiple of 90, a cluster counts as selected when it intersects the shape, otherwise
        /// when its bounds are contained.
        /// </summary>
        public override void BuildSelection(IC1TextSelectionBuilder ctx)
        {
            bool isRotated = !FC.EQ(_normalizedAngle % 90, 0);
            double halfAlignSize = _textAlignSize / 2;
            var selectedRanges = new List<C1TextRange>();
            for (int li = 0; li < Lines.Count; li++)
            {
                var line = (Line2)Lines[li];
                CalcLineLayout(line, li);

                var lineRect = new Rect
                {
                    X = line.StartOffset - halfAlignSize,
                    Y = -line.Height / 2,
                    Width = line.Width,
                    Height = li == Lines.Count - 1 ? line.Height : line.Height * LineSpacing,
                };
                var lineCoords = new C1TextBlockCoords();
                RotateRect(line.CenterX, line.CenterY, ref lineRect, ref lineCoords);

                if (ctx.Contains(ref lineCoords))
                {
                    var tr = new C1TextRange(line.Start.TextIndex, line.Length);
                    selectedRanges.Add(tr);
                    ctx.AddTextBlock(GetString(tr.StartPosition, tr.Length), lineCoords.GetBounds());
                }
                else if (ctx.IntersectsWith(ref lineCoords))
                {
                    var cluster = new Cluster { Pos = line.Start, RangeIndex = line.StartRangeIndex };
                    int lineMax = MeasureTrailingSpaces ? line.BeforeHardBreak.TextIndex : line.BeforeTralingSpaces.TextIndex;
                    var startCoords = new C1TextBlockCoords();
                    var endCoords = new C1TextBlockCoords();
                    var charRect = new Rect();
                    while (true)
                    {
                        double xBefore, xAfter;
                        GetCaretCoords(line, li, lineMax, cluster.Pos.TextIndex, out xBefore, out xAfter);
                        charRect.X = Math.Min(xBefore, xAfter);
                        charRect.Y = lineRect.Y;
                        charRect.Width = Math.Max(xBefore, xAfter) - charRect.X;
                        charRect.Height = lineRect.Height;
                        RotateRect(line.CenterX, line.CenterY, ref charRect, ref startCoords);
                        bool selected = isRotated ? ctx.IntersectsWith(ref startCoords) : ctx.ContainsChar(startCoords.GetBounds());
                        // An unselected cluster is skipped; the scan continues until the measured
                        // end.
                        if (!selected)
                        {
                            NextPos(ref cluster);
                            if (cluster.Pos.TextIndex < lineMax)
                                continue;
                        }
                        if (cluster.Pos.TextIndex >= lineMax)
                            break;

                        endCoords = startCoords;
                        var first = cluster;
                        NextPos(ref cluster);
                        while (cluster.Pos.TextIndex < lineMax)
                        {
                            GetCaretCoords(line, li, lineMax, cluster.Pos.TextIndex, out xBefore, out xAfter);
                            charRect.X = Math.Min(xBefore, xAfter);
                            charRect.Y = lineRect.Y;
                            charRect.Width = Math.Max(xBefore, xAfter) - charRect.X;
                            charRect.Height = lineRect.Height;
                            RotateRect(line.CenterX, line.CenterY, ref charRect, ref endCoords);
                            bool nextSelected = isRotated ? ctx.IntersectsWith(ref endCoords) : ctx.ContainsChar(endCoords.GetBounds());
                            if (!nextSelected)
                                break;
                            NextPos(ref cluster);
                        }

                        var tr = new C1TextRange(first.Pos.TextIndex, cluster.Pos.TextIndex - first.Pos.TextIndex);
                        selectedRanges.Add(tr);
                        ctx.AddTextBlock(GetString(tr.StartPosition, tr.Length), C1TextBlockCoords.GetBounds(ref startCoords, ref endCoords));

                        // Steps over the cluster that ended the run, since it was tested and found
                        // unselected.
                        if (cluster.Pos.TextIndex < lineMax)
                            NextPos(ref cluster);
                        if (cluster.Pos.TextIndex >= lineMax)
                            break;
                    }
                }
            }

            if (selectedRanges.Count > 0)
            {
                // Ranges are sorted by start before forming the highlight.
                selectedRanges.Sort(C1TextRangeComparer.Instance);
                ctx.AddHighlight(new C1TextBlockRange(selectedRanges));
            }
        }

        public override string GetText()
        {
            return GetString(0, TextLength);
        }

        /// <summary>
        /// Reads straight from the native buffer with no bounds check, so charIndex must be below
        /// TextLength.
        /// </summary>
        public unsafe char GetChar(int charIndex)
        {
            return ((char*)_text.Ptr)[charIndex];
        }

        /// <summary>
        /// A zero or negative length returns an empty string without touching the buffer.
        /// </summary>
        public unsafe string GetString(int textPosition, int length)
        {
            if (length <= 0)
                return string.Empty;
            return new string((char*)_text.Ptr, textPosition, length);
        }

        public C1.Util.DX.DirectWrite.FontCollection SystemFontCollection
        {
            get { return _systemFontCollection; }
        }

        /// <summary>
        /// With the default true, DrawTextLine does not set up its own transform for sideways
        /// glyphs.
        /// </summary>
        public virtual bool UseTransformForSidewaysText
        {
            get { return true; }
        }

        public virtual bool BuildCharMapWhenDrawGlyphRun
        {
            get { return false; }
        }

        class C1TextRangeComparer : IComparer<C1TextRange>
        {
            public static readonly C1TextRangeComparer Instance = new C1TextRangeComparer();
            public int Compare(C1TextRange x, C1TextRange y)
            {
                // Orders by start position using subtraction.
                return x.StartPosition - y.StartPosition;
            }
        }

        class FallbackFontInfo
        {
            public FontFaceInfo FontFaceInfo;
            public int MissedCharCount;
            public int PanoseCompare;
        }

        /// <summary>
        /// Fewer missing glyphs first, then smaller Panose distance.
        /// </summary>
        class FallbackFontInfoCompare : IComparer<FallbackFontInfo>
        {
            public static readonly FallbackFontInfoCompare Instance = new FallbackFontInfoCompare();

            public int Compare(FallbackFontInfo x, FallbackFontInfo y)
            {
                int result = x.MissedCharCount - y.MissedCharCount;
                if (result != 0)
                    return result;

                return x.PanoseCompare - y.PanoseCompare;
            }
        }

        /// <summary>
        /// A position at a cluster boundary; Pos.TextIndex indexes _text and Pos.GlyphIndex the
        /// glyph buffers, while RangeIndex is the Range holding it and equals _ranges.Count once
        /// past the end.
        /// </summary>
        struct Cluster
        {
            public TextPos Pos; // positions are local for this cluster (not from the beginning of a paragraph or line)
            public int RangeIndex;

            public override string ToString()
            {
                return string.Format("{0}, RangeIndex={1}", Pos, RangeIndex);
            }
        }

        /// <summary>
        /// Cached per FontKey by FontCache, which disposes it; Ranges that use it leave
        /// DisposeFontFace false.
        /// </summary>
        internal class FontFaceInfo : IDisposable
        {
            public FontFace1 FontFace;
            public FontMetrics Metrics;
            public Panose Panose;
            public short SpaceGlyphIndex;
            public float TabWidth;
            public string DWFontFamilyName;
            public C1FontWeight DWFontWeight;
            public C1FontStyle DWFontStyle;
            public C1FontStretch DWFontStretch;

            public void Dispose()
            {
                if (FontFace != null)
                {
                    FontFace.Dispose();
                    FontFace = null;
                }
            }
        }

        internal class FontItem
        {
            public FontFaceInfo FontFaceInfo;
            public string GdiFontName;
            public FontStyle GdiFontStyle;
        }

        /// <summary>
        /// Name comparison is ordinal and case-sensitive, and GetHashCode needs a non-null Name,
        /// which is why GetFont substitutes an empty string for null.
        /// </summary>
        struct FontKey : IEquatable<FontKey>
        {
            public readonly string Name;
            public readonly C1FontWeight Weight;
            public readonly C1FontStyle Style;
            public readonly C1FontStretch Stretch;

            public FontKey(string name, C1FontWeight weight, C1FontStyle style, C1FontStretch stretch)
            {
                Name = name;
                Weight = weight;
                Style = style;
                Stretch = stretch;
            }

            public bool Equals(FontKey other)
            {
                return
                  Name == other.Name &&
                  Weight == other.Weight &&
                  Style == other.Style &&
                  Stretch == other.Stretch;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is FontKey))
                    return false;

                return Equals((FontKey)obj);
            }

            public override int GetHashCode()
            {
                return
                  Name.GetHashCode() ^
                  (int)Weight ^
                  (int)Style ^
                  (int)Stretch;
            }
        }

        /// <summary>
        /// Value pair of name and style with equality over both fields.
        /// </summary>
        struct GdiFontInfo : IEquatable<GdiFontInfo>
        {
            public readonly string Name;
            public readonly FontStyle Style;

            public GdiFontInfo(string name, FontStyle style)
            {
                Name = name;
                Style = style;
            }

            public bool Equals(GdiFontInfo other)
            {
                return
                  Name == other.Name &&
                  Style == other.Style;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is GdiFontInfo))
                    return false;

                return Equals((GdiFontInfo)obj);
            }

            public override int GetHashCode()
            {
                return
                  Name.GetHashCode() ^
                  (int)Style;
            }
        }

        /// <summary>
        /// Maps the en-US Win32 family name of every font in the collection to its DirectWrite
        /// family name and to the weight, style and stretch shared by all fonts under that name.
        /// When two fonts under one name differ in an attribute, that attribute becomes null, so
        /// lookups keep the caller's value for it.
        /// </summary>
        class FontNamesTable
        {
            class DWFontInfo
            {
                public string DWFontFamilyName;
                public string GdiFontName;
                public C1FontWeight? Weight;
                public C1FontStretch? Stretch;
                public C1FontStyle? Style;
            }

            readonly Dictionary<string, DWFontInfo> _DWFontInfoByGdiFontName;

            public FontNamesTable(FontCollection fc)
            {
                _DWFontInfoByGdiFontName = new Dictionary<string, DWFontInfo>();

                int count = fc.GetFontFamilyCount();
                for (int i = 0; i < count; ++i)
                {
                    using (var ff = fc.GetFontFamily(i))
                    {
                        var fontCount = ff.GetFontCount();
                        for (int j = 0; j < fontCount; ++j)
                        {
                            using (var f = ff.GetFont(j))
                            {
                                LocalizedStrings n = null;
                                // Fonts without Win32 family names, or without an en-US entry, are
                                // left out of the table.
                                if (!f.GetInformationalStrings(InformationalStringId.Win32FamilyNames, ref n))
                                    continue;

                                int localeIndex = 0;
                                if (n.FindLocaleName("en-US", ref localeIndex))
                                {
                                    var weight = f.GetWeight();
                                    var style = f.GetStyle();
                                    var stretch = f.GetStretch();
                                    var gdiFontName = n.GetString(localeIndex);
                                    DWFontInfo dwFontInfo;
                                    if (!_DWFontInfoByGdiFontName.TryGetValue(gdiFontName, out dwFontInfo))
                                    {
                                        dwFontInfo = new DWFontInfo();
                                        using (var fns = ff.GetFamilyNames())
                                        {
                                            // The first entry of the family's names is stored as
                                            // the DirectWrite family name.
                                            dwFontInfo.DWFontFamilyName = fns.GetString(0);
                                        }

                                        dwFontInfo.GdiFontName = gdiFontName;
                                        dwFontInfo.Stretch = stretch;
                                        dwFontInfo.Style = style;
                                        dwFontInfo.Weight = weight;
                                        _DWFontInfoByGdiFontName.Add(gdiFontName, dwFontInfo);
                                    }
                                    else
                                    {
                                        // Check unique
                                        if (dwFontInfo.Stretch != null && dwFontInfo.Stretch != stretch)
                                            dwFontInfo.Stretch = null;

                                        if (dwFontInfo.Style != null && dwFontInfo.Style != style)
                                            dwFontInfo.Style = null;

                                        if (dwFontInfo.Weight != null && dwFontInfo.Weight != weight)
                                            dwFontInfo.Weight = null;
                                    }
                                }
                                n.Dispose();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// On a hit, the name is always replaced, but an attribute is replaced only when it was
            /// the same for every font under that name.
            /// </summary>
            public bool TryGetDWFontAttrsByGdiFontName(ref string fontFamilyName, ref C1FontWeight weight, ref C1FontStyle style, ref C1FontStretch stretch)
            {
                DWFontInfo dwFontInfo;
                if (!_DWFontInfoByGdiFontName.TryGetValue(fontFamilyName, out dwFontInfo))
                    return false;
                fontFamilyName = dwFontInfo.DWFontFamilyName;
                if (dwFontInfo.Stretch.HasValue)
                    stretch = dwFontInfo.Stretch.Value;
                if (dwFontInfo.Style.HasValue)
                    style = dwFontInfo.Style.Value;
                if (dwFontInfo.Weight.HasValue)
                    weight = dwFontInfo.Weight.Value;
                return true;
            }

            public string GetGdiFontName(FontKey fk)
            {
                return null;
            }
        }

        /// <summary>
        /// Two caches: _fontFaces owns the faces per exact key, and _items holds FontItems per
        /// requested key, so an unresolved name maps straight to its substitute next time. Owner
        /// must be set before use, because lookups read Owner._systemFontCollection.
        /// </summary>
        class FontCache : IDisposable
        {
            public C1DXTextLayout Owner;

            Dictionary<FontKey, FontFaceInfo> _fontFaces = new Dictionary<FontKey, FontFaceInfo>();
            Dictionary<FontKey, FontItem> _items = new Dictionary<FontKey, FontItem>();
            FontFamily _defaultFontFamily;
            string _defaultFontFamilyName;

            /// <summary>
            /// Builds a face entry from a matched font: the FontFace1 interface, metrics, tab width
            /// and space glyph, and Panose values for fallback scoring.
            /// </summary>
            FontFaceInfo CreateFontFaceInfo(C1.Util.DX.DirectWrite.Font font, string dwFontFamilyName,
              C1FontWeight dwFontWeight, C1FontStyle dwFontStyle, C1FontStretch dwFontStretch)
            {
                var result = new FontFaceInfo();
                using (var face = font.CreateFontFace())
                {
                    result.FontFace = face.QueryInterface<FontFace1>();
                    result.DWFontFamilyName = dwFontFamilyName;
                    result.DWFontWeight = dwFontWeight;
                    result.DWFontStyle = dwFontStyle;
                    result.DWFontStretch = dwFontStretch;

                    result.FontFace.GetMetrics(ref result.Metrics);
                    GetTabWidthAndSpaceGlyphIndex(result.FontFace, result.Metrics.DesignUnitsPerEm, out result.TabWidth, out result.SpaceGlyphIndex);
                    using (var ff1 = font.QueryInterface<Font1>())
                    {
                        ff1.GetPanose(ref result.Panose);
                    }
                }

                return result;
            }

            /// <summary>
            /// The default family is resolved once: Owner.Owner.DefaultFont if the collection has
            /// it, otherwise the collection's first family. Faces are keyed by that family name, so
            /// they share entries with GetFontFaceInfo.
            /// </summary>
            FontItem GetDefaultFontItem(C1FontWeight weight, C1FontStyle style, C1FontStretch stretch)
            {
                if (_defaultFontFamily == null)
                {
                    int index = 0;
                    if (Owner._systemFontCollection.FindFamilyName(Owner.Owner.DefaultFont, ref index))
                    {
                        _defaultFontFamily = Owner._systemFontCollection.GetFontFamily(index);
                        _defaultFontFamilyName = Owner.Owner.DefaultFont;
                    }
                    else
                    {
                        _defaultFontFamily = Owner._systemFontCollection.GetFontFamily(0);
                        using (var fns = _defaultFontFamily.GetFamilyNames())
                        {
                            _defaultFontFamilyName = fns.GetString(0);
                        }
                    }
                }

                FontKey fk = new FontKey(_defaultFontFamilyName, weight, style, stretch);
                FontItem result;
                if (_items.TryGetValue(fk, out result))
                    return result;

                FontFaceInfo ffi;
                _fontFaces.TryGetValue(fk, out ffi);
                if (ffi == null)
                {
                    using (var font = _defaultFontFamily.GetFirstMatchingFont(weight, stretch, style))
                    {
                        ffi = CreateFontFaceInfo(font, _defaultFontFamilyName, weight, style, stretch);
                    }

                    _fontFaces.Add(fk, ffi);
                }

                result = new FontItem();
                result.FontFaceInfo = ffi;
                GetGdiFontAttributes(ffi.DWFontFamilyName, ffi.DWFontWeight, ffi.DWFontStyle, ffi.DWFontStretch, out result.GdiFontName, out result.GdiFontStyle);
                _items.Add(fk, result);

                return result;
            }

            /// <summary>
            /// First treats the name as a DirectWrite family; failing that, it looks the name up as
            /// a GDI name and keeps the requested name and style as the GDI attributes. Returns
            /// null when neither lookup succeeds.
            /// </summary>
            FontItem GetRealFont(string name, C1FontWeight weight, C1FontStyle style, C1FontStretch stretch)
            {
                var ffi = GetFontFaceInfo(name, weight, style, stretch);
                if (ffi != null)
                {
                    var result = new FontItem();
                    result.FontFaceInfo = ffi;
                    GetGdiFontAttributes(name, weight, style, stretch, out result.GdiFontName, out result.GdiFontStyle);
                    return result;
                }

                string fontFamilyName = name;
                var weightValue = weight;
                var styleValue = style;
                var stretchValue = stretch;
                if (!s_FontNamesTable.TryGetDWFontAttrsByGdiFontName(ref fontFamilyName, ref weightValue, ref styleValue, ref stretchValue))
                    return null;

                ffi = GetFontFaceInfo(fontFamilyName, weightValue, styleValue, stretchValue);
                if (ffi == null)
                    return null;
                var result2 = new FontItem();
                result2.FontFaceInfo = ffi;
                result2.GdiFontName = name;
                result2.GdiFontStyle = GetGdiFontStyle(weight, style);
                return result2;
            }

            public void Dispose()
            {
                if (_defaultFontFamily != null)
                {
                    _defaultFontFamily.Dispose();
                    _defaultFontFamily = null;
                }
                foreach (var p in _fontFaces)
                {
                    if (p.Value != null)
                        p.Value.Dispose();
                }
                _fontFaces.Clear();
                _items.Clear();
            }

            /// <summary>
            /// Null or empty names, and names that cannot be resolved, fall back to the default
            /// font; the result is cached under the requested key.
            /// </summary>
            public FontItem GetFont(string name, C1FontWeight weight, C1FontStyle style, C1FontStretch stretch)
            {
                FontKey fk = new FontKey(name ?? string.Empty, weight, style, stretch);

                FontItem font;
                if (_items.TryGetValue(fk, out font))
                {
                    return font;
                }

                if (string.IsNullOrEmpty(name))
                {
                    font = GetDefaultFontItem(weight, style, stretch);
                }
                else
                {
                    font = GetRealFont(name, weight, style, stretch);
                    if (font == null)
                    {
                        /* Полагаемся, что default шрифт обязательно должен найтись */
                        font = GetDefaultFontItem(weight, style, stretch);
                    }
                }

                _items.Add(fk, font);
                return font;
            }

            /// <summary>
            /// Returns null when the family is not in the collection; misses are not cached, so
            /// each one repeats the search.
            /// </summary>
            public FontFaceInfo GetFontFaceInfo(string name, C1FontWeight weight, C1FontStyle style, C1FontStretch stretch)
            {
                int index = 0;
                FontKey fk = new FontKey(name, weight, style, stretch);

                FontFaceInfo ffi;
                if (_fontFaces.TryGetValue(fk, out ffi))
                    return ffi;

                if (Owner._systemFontCollection.FindFamilyName(name, ref index))
                {
                    using (var family = Owner._systemFontCollection.GetFontFamily(index))
                    {
                        using (var font = family.GetFirstMatchingFont(weight, stretch, style))
                        {
                            ffi = CreateFontFaceInfo(font, name, weight, style, stretch);
                            _fontFaces.Add(fk, ffi);
                            return ffi;
                        }
                    }
                }

                return ffi;
            }
        }

        /// <summary>
        /// Base of the analyzer callbacks: Ptr is the native interface pointer passed to the
        /// analyzer, and Owner is the layout whose buffers and ranges they read.
        /// </summary>
        abstract class DWCallback : C1.Util.DX.CallbackBase
        {
            public const int S_OK = 0;
            public const int E_FAIL = unchecked((int)0x80004005);
            public C1DXTextLayout Owner;
            public IntPtr Ptr;
            public virtual void Reset()
            {
            }
        }

        /// <summary>
        /// Serves text and locale to the analyzer; _textRangeIndex and _rangeIndex cache the last
        /// range found, so queries that move forward stay cheap.
        /// </summary>
        class TextAnalysisSource1 : DWCallback, TextAnalysisQuickSource1
        {
            int _textRangeIndex;
            int _rangeIndex;

            public TextAnalysisSource1()
            {
                Ptr = TextAnalysisQuickSource1Shadow.ToIntPtr(this);
            }

            public override void Reset()
            {
                base.Reset();
                _textRangeIndex = 0;
                _rangeIndex = 0;
            }

            /// <summary>
            /// Reports no number substitution for the whole remaining text.
            /// </summary>
            public int GetNumberSubstitution(int textPosition, out int textLength, out IntPtr numberSubstitution)
            {
                numberSubstitution = IntPtr.Zero;
                textLength = Owner.TextLength - textPosition;
                return S_OK;
            }

            public ReadingDirection GetParagraphReadingDirection()
            {
                if (Owner.RightToLeft)
                    return ReadingDirection.RightToLeft;
                else
                    return ReadingDirection.LeftToRight;
            }

            /// <summary>
            /// Returns everything from the position to the end of the text; at or past the end it
            /// returns an empty span.
            /// </summary>
            public unsafe int GetTextAtPosition(int textPosition, out IntPtr textString, out int textLength)
            {
                if (textPosition >= Owner.TextLength)
                {
                    textString = IntPtr.Zero;
                    textLength = 0;
                }
                else
                {
                    textString = (IntPtr)((char*)Owner._text.Ptr + textPosition);
                    textLength = Owner.TextLength - textPosition;
                }

                return S_OK;
            }

            /// <summary>
            /// Returns the text from the start up to the position; position 0 or past the end
            /// returns an empty span.
            /// </summary>
            public int GetTextBeforePosition(int textPosition, out IntPtr textString, out int textLength)
            {
                if (textPosition == 0 || textPosition > Owner.TextLength)
                {
                    textString = IntPtr.Zero;
                    textLength = 0;
                }
                else
                {
                    textString = Owner._text.Ptr;
                    textLength = textPosition;
                }

                return S_OK;
            }

            /// <summary>
            /// Finds the text range holding the position, searching outward from the cached index,
            /// and returns E_FAIL if none does. The reported length extends across following ranges
            /// whose Culture is the same object: with ranges of 5 and 7 characters sharing one
            /// culture, position 2 reports 3 + 7 = 10.
            /// </summary>
            public int GetLocaleName(int textPosition, out int textLength, out IntPtr localeName)
            {
                var tr = (C1TextLayoutRange2)Owner.TextRanges[_textRangeIndex];
                if (textPosition < tr.TextStart)
                {
                    int i;
                    for (i = _textRangeIndex - 1; i >= 0 && !((C1TextLayoutRange2)Owner.TextRanges[i]).ContainsTextPosition(textPosition); i--)
                        ;
                    if (i < 0)
                    {
                        textLength = 0;
                        localeName = IntPtr.Zero;
                        return E_FAIL;
                    }
                    _textRangeIndex = i;
                }
                else if (textPosition >= tr.TextStart + tr.Text.Length)
                {
                    int i;
                    for (i = _textRangeIndex + 1; i < Owner.TextRanges.Count && !((C1TextLayoutRange2)Owner.TextRanges[i]).ContainsTextPosition(textPosition); i++)
                        ;
                    if (i >= Owner.TextRanges.Count)
                    {
                        textLength = 0;
                        localeName = IntPtr.Zero;
                        return E_FAIL;
                    }
                    _textRangeIndex = i;
                }

                tr = (C1TextLayoutRange2)Owner.TextRanges[_textRangeIndex];
                textLength = tr.TextStart + tr.Text.Length - textPosition;
                var culture = tr.Format.Culture;
                for (int i = _textRangeIndex + 1; i < Owner.TextRanges.Count && Owner.TextRanges[i].Format.Culture == culture; i++)
                    textLength += Owner.TextRanges[i].Text.Length;

                localeName = tr.LocaleName;
                return S_OK;
            }

            /// <summary>
            /// Same search over the internal Ranges; orientation is always reported as 0, and the
            /// length extends while the bidi level stays the same.
            /// </summary>
            public int GetVerticalGlyphOrientation(int textPosition, out int textLength, out VerticalGlyphOrientation glyphOrientation, out byte bidiLevel)
            {
                var r = Owner._ranges[_rangeIndex];
                if (textPosition < r.TextStart)
                {
                    int i;
                    for (i = _rangeIndex - 1; i >= 0 && !Owner._ranges[i].ContainsTextPosition(textPosition); i--)
                        ;
                    if (i < 0)
                    {
                        textLength = 0;
                        glyphOrientation = 0;
                        bidiLevel = 0;
                        return E_FAIL;
                    }
                    _rangeIndex = i;
                }
                else
                {
                    if (textPosition >= r.TextStart + r.TextLength)
                    {
                        int i;
                        for (i = _rangeIndex + 1; i < Owner._ranges.Count && !Owner._ranges[i].ContainsTextPosition(textPosition); i++)
                            ;
                        if (i >= Owner._ranges.Count)
                        {
                            textLength = 0;
                            glyphOrientation = 0;
                            bidiLevel = 0;
                            return E_FAIL;
                        }
                        _rangeIndex = i;
                    }
                }

                r = Owner._ranges[_rangeIndex];
                textLength = r.TextStart + r.TextLength - textPosition;
                glyphOrientation = 0;
                bidiLevel = r.BidiLevel;
                for (int i = _rangeIndex + 1; i < Owner._ranges.Count && Owner._ranges[i].BidiLevel == bidiLevel; i++)
                {
                    textLength += Owner._ranges[i].TextLength;
                }

                return S_OK;
            }
        }

        partial class TextAnalysisSink1 : DWCallback, TextAnalysisQuickSink1
        {
            /// <summary>
            /// Index of the Range that the next result applies to; Reset returns it to 0 before
            /// each pass.
            /// </summary>
            int _rangeIndex;

            public TextAnalysisSink1()
            {
                Ptr = TextAnalysisQuickSink1Shadow.ToIntPtr(this);
            }

            /// <summary>
            /// Moves the cached index to the Range containing the position, searching backward or
            /// forward from where it is.
            /// </summary>
            void SetCurrentRange(int textPosition)
            {
                var range = Owner._ranges[_rangeIndex];
                if (textPosition < range.TextStart)
                {
                    for (--_rangeIndex; _rangeIndex >= 0 && !Owner._ranges[_rangeIndex].ContainsTextPosition(textPosition); _rangeIndex--)
                        ;
                }
                else if (textPosition >= range.TextStart + range.TextLength)
                {
                    for (_rangeIndex++; _rangeIndex < Owner._ranges.Count && !Owner._ranges[_rangeIndex].ContainsTextPosition(textPosition); _rangeIndex++)
                        ;
                }
            }

            /// <summary>
            /// Splits the current Range at the position: it keeps the part before, and a clone
            /// holding the rest is inserted after it and becomes current. Example: [4,10) split at
            /// 7 gives [4,7) and [7,10). A split at or before the range start changes nothing.
            /// </summary>
            void SplitCurrentRange(int splitPosition)
            {
                var rangeTextStart = Owner._ranges[_rangeIndex].TextStart;
                if (splitPosition <= rangeTextStart)
                    return;

                var range1 = Owner._ranges[_rangeIndex];
                var range0 = range1.Clone();
                var offset = splitPosition - rangeTextStart;
                range0.TextStart += offset;
                range0.TextLength -= offset;
                range1.TextLength = offset;
                ++_rangeIndex;
                Owner._ranges.Insert(_rangeIndex, range0);
            }

            /// <summary>
            /// Returns the current Range for the next part of a result. If the range is longer than
            /// what remains, it is split so that the returned part ends exactly there, and the
            /// index moves to the remainder. Example: 3 remaining over [7,13) returns [7,10) and
            /// leaves 0.
            /// </summary>
            Range FetchNextRange(ref int textLength)
            {
                var result = Owner._ranges[_rangeIndex];
                var length = Owner._ranges[_rangeIndex].TextLength;
                if (textLength < length)
                {
                    // We need split range
                    length = textLength;
                    var rangeStart = Owner._ranges[_rangeIndex].TextStart;
                    SplitCurrentRange(rangeStart + length);
                }
                else
                    ++_rangeIndex;
                textLength -= length;

                return result;
            }

            public override void Reset()
            {
                base.Reset();
                _rangeIndex = 0;
            }

            /// <summary>
            /// Records orientation, sideways and reversed flags and the adjusted bidi level on
            /// every Range in the span, splitting at both ends.
            /// </summary>
            public int SetGlyphOrientation(int textPosition, int textLength, GlyphOrientationAngle glyphOrientationAngle, byte adjustedBidiLevel, Bool isSideways, Bool isRightToLeft)
            {
                SetCurrentRange(textPosition);
                SplitCurrentRange(textPosition);
                while (textLength > 0)
                {
                    var range = FetchNextRange(ref textLength);
                    range.GlyphOrientation = glyphOrientationAngle;
                    range.IsSideways = isSideways;
                    range.IsReversed = isRightToLeft;
                    range.BidiLevel = adjustedBidiLevel;
                }
                return S_OK;
            }

            /// <summary>
            /// Copies the script analysis struct into each Range in the span.
            /// </summary>
            public unsafe int SetScriptAnalysis(int textPosition, int textLength, IntPtr scriptAnalysis)
            {
                SetCurrentRange(textPosition);
                SplitCurrentRange(textPosition);
                while (textLength > 0)
                {
                    var range = FetchNextRange(ref textLength);
                    range.Script = *((ScriptAnalysis*)scriptAnalysis);
                }
                return S_OK;
            }

            /// <summary>
            /// An odd resolved level marks the range as reversed, which is what Range.RightToLeft
            /// reports.
            /// </summary>
            public int SetBidiLevel(int textPosition, int textLength, byte explicitLevel, byte resolvedLevel)
            {
                SetCurrentRange(textPosition);
                SplitCurrentRange(textPosition);
                while (textLength > 0)
                {
                    var range = FetchNextRange(ref textLength);
                    range.BidiLevel = resolvedLevel;
                    range.IsReversed = (resolvedLevel & 1) != 0;
                }
                return S_OK;
            }

            /// <summary>
            /// Copies textLength breakpoint entries into _lineBreakpoints starting at its first
            /// entry; MeasureAutoSize analyzes the whole text from position 0.
            /// </summary>
            public int SetLineBreakpoints(int textPosition, int textLength, IntPtr lineBreakpoints)
            {
                if (textLength > 0)
                {
                    DXUtil.CopyMemory(Owner._lineBreakpoints.Ptr, lineBreakpoints,
                      (int)Owner._lineBreakpoints.ItemSize * textLength);
                }
                return S_OK;
            }
        }

        /// <summary>
        /// Layers highlight colors: invisible colors are ignored, and an opaque color replaces all
        /// earlier ones, so an opaque color can only be the first entry.
        /// </summary>
        internal class ColorStack : List<Color>
        {
            public void MixWith(Color color)
            {
                if (!color.IsVisible())
                    return;
                if (color.IsOpaque())
                {
                    Clear();
                }
                Add(color);
            }
        }

        /// <summary>
        /// One run of text with uniform attributes, holding offsets into the shared text and glyph
        /// buffers plus the resolved font used to shape and draw it.
        /// </summary>
        internal class Range : IDisposable, IC1TextRange
        {
            public C1TextLayoutRange2 TextRange;
            public int TextStart;
            public int TextLength;

            // Resolving
            public byte BidiLevel;
            public ScriptAnalysis Script;
            public GlyphOrientationAngle GlyphOrientation;
            public bool IsReversed;
            public bool IsSideways;
            public bool IsNumberSubstituted;

            public int GlyphStart;
            public int GlyphCount;

            public ColorStack BackColorStack;
            public ColorStack ForeColorStack;
            // Font resolving support
            public float FontEmSize;
            public bool DisposeFontFace;
            public FontFace1 FontFace;
            public FontMetrics FontMetrics;
            public string DWFontFamilyName;
            public C1FontStyle DWFontStyle;
            public C1FontWeight DWFontWeight;
            public C1FontStretch DWFontStretch;
            public float TabWidth;
            public short SpaceGlyphIndex;
            public string GdiFontName;
            public FontStyle GdiFontStyle;

            /// <summary>
            /// The face is disposed only when this range created it through fallback; shared cached
            /// faces are just dropped.
            /// </summary>
            public void Dispose()
            {
                if (FontFace != null)
                {
                    if (DisposeFontFace)
                        FontFace.Dispose();
                    FontFace = null;
                }
            }

            public bool ContainsTextPosition(int textPosition)
            {
                return
                  textPosition >= TextStart &&
                  textPosition < TextStart + TextLength;
            }

            /// <summary>
            /// Shallow copy: TextRange, FontFace and the color stacks stay shared, so callers that
            /// will mix colors differently call CloneColorStacks.
            /// </summary>
            public Range Clone()
            {
                return (Range)MemberwiseClone();
            }

            public void CloneColorStacks()
            {
                if (BackColorStack != null)
                {
                    var newBackColorStack = new ColorStack();
                    newBackColorStack.AddRange(BackColorStack);
                    BackColorStack = newBackColorStack;
                }
                if (ForeColorStack != null)
                {
                    var newForeColorStack = new ColorStack();
                    newForeColorStack.AddRange(ForeColorStack);
                    ForeColorStack = newForeColorStack;
                }
            }

            /// <summary>
            /// Color stacks are created on first use and then layered by ColorStack.MixWith.
            /// </summary>
            public void MixWith(C1HighlightAttrs attrs)
            {
                if (BackColorStack == null)
                {
                    BackColorStack = new ColorStack();
                }
                BackColorStack.MixWith(attrs.BackColor);

                if (ForeColorStack == null)
                {
                    ForeColorStack = new ColorStack();
                }
                ForeColorStack.MixWith(attrs.ForeColor);
            }

            /// <summary>
            /// Scales design-unit metrics to the em size: ascent 1900, line gap 0, em 16 and 2048
            /// units per em give about 14.84.
            /// </summary>
            public  double GetFontAscentPlusLineGap()
            {
                return (FontMetrics.Ascent + FontMetrics.LineGap) * FontEmSize / FontMetrics.DesignUnitsPerEm;
            }

            public double GetFontDescent()
            {
                return FontMetrics.Descent * FontEmSize / FontMetrics.DesignUnitsPerEm;
            }
          
            public double GetFontHeight()
            {
                return (FontMetrics.Ascent + FontMetrics.Descent + FontMetrics.LineGap) * FontEmSize / FontMetrics.DesignUnitsPerEm;
            }

            public int TextEnd
            {
                get
                {
                    return TextStart + TextLength;
                }
            }

            /// <summary>
            /// Odd bidi levels are right-to-left.
            /// </summary>
            public bool RightToLeft
            {
                get
                {
                    return (BidiLevel & 1) != 0;
                }
            }

            /// <summary>
            /// Exposes the resolved font to code that holds the Range as IC1TextRange;
            /// GetBaseLineOffset reports the ascent plus line gap.
            /// </summary>
            IntPtr IC1TextRange.GetFontFacePtr()
            {
                return FontFace.NativePointer;
            }

            FontFace IC1TextRange.GetFontFace()
            {
                return FontFace;
            }

            float IC1TextRange.FontEmSize
            {
                get
                {
                    return FontEmSize;
                }
            }

            bool IC1TextRange.IsSideways
            {
                get
                {
                    return IsSideways;
                }
            }

            byte IC1TextRange.BidiLevel { get { return BidiLevel; } }
            C1FontStyle IC1TextRange.DWFontStyle { get { return DWFontStyle; } }
            C1FontWeight IC1TextRange.DWFontWeight { get { return DWFontWeight; } }
            C1FontStretch IC1TextRange.DWFontStretch { get { return DWFontStretch; } }
            string IC1TextRange.DWFontFamilyName { get { return DWFontFamilyName; } }
            double IC1TextRange.GetBaseLineOffset() { return GetFontAscentPlusLineGap(); }
            string IC1TextRange.GdiFontName { get { return GdiFontName; } }
            FontStyle IC1TextRange.GdiFontStyle { get { return GdiFontStyle; } }
        }

        /// <summary>
        /// Per-line geometry: RotatedHeight and BaseLine come from CalcLineMetrics, CenterX and
        /// CenterY from MeasureLayout, and StartOffset and LayoutCalculated from CalcLineLayout.
        /// </summary>
        class Line2 : C1TextLayout.Line
        {
            public int StartRangeIndex;
            public int EndRangeIndex;
            public double RotatedHeight;
            public double TextIndent;
            public double CenterX;
            public double CenterY;
            public double StartOffset; // X-offset of the first glyph in the line
            public double BaseLine; // Offset from the top of the line to the font baseline
            public bool LayoutCalculated;
        }

        internal class C1TextLayoutRange2 : C1TextLayoutRange
        {
            IntPtr? _localeName;
            /// <summary>
            /// Start of this text in the shared buffer, set by MeasureAutoSize even for empty
            /// texts.
            /// </summary>
            internal int TextStart;

            public C1TextLayoutRange2(string text, C1.Win.Document.Util.IC1TextFormat format)
              : base(text, format)
            {
            }

            FontItem _font;

            public bool ContainsTextPosition(int textPosition)
            {
                return
                  textPosition >= TextStart &&
                  textPosition < TextStart + Text.Length;
            }

            /// <summary>
            /// The font is looked up once and cached; later changes to the format's font are not
            /// picked up by this range.
            /// </summary>
            public FontItem GetFont(C1DXTextLayout tl)
            {
                if (_font == null)
                {
                    _font = tl._fontCache.GetFont(Format.FontName,
                      Format.FontWeight,
                      Format.FontStyle,
                      Format.FontStretch);
                }
                return _font;
            }

            /// <summary>
            /// The culture name is copied once into unmanaged memory for the analyzer; a null
            /// culture gives a zero pointer.
            /// </summary>
            public IntPtr LocaleName
            {
                get
                {
                    if (_localeName == null)
                    {
                        if (Format.Culture == null)
                            _localeName = IntPtr.Zero;
                        else
                            _localeName = Marshal.StringToHGlobalUni(Format.Culture.Name);
                    }
                    return _localeName.Value;
                }
            }

            /// <summary>
            /// Converts points to 96-DPI units: 12 pt gives 16.
            /// </summary>
            public float FontEmSize
            {
                get
                {
                    return (Format.FontSize / 72.0f) * 96.0f;
                }
            }
        }
    }
}
