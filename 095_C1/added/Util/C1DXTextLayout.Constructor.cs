// The parts of the text layout engine (C1DXTextLayout) in no part: its constructor, the text/glyph position
// and the sink's number substitution call-back; written from their callers in
// Util/C1DXTextLayout.cs. The engine analyzes and shapes text through DirectWrite (here
// stubs/C1.Util.DX's stand-in).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;

namespace C1.Win.Document.Util
{
    public partial class C1DXTextLayout
    {
        /// <summary>
        /// Creates a layout that takes its DirectWrite factory, default font and fallback fonts from the owner
        /// (a graphics back end or a measurement context).
        /// </summary>
        public C1DXTextLayout(IC1DXTextLayoutOwner owner)
        {
            Owner = owner;
            _systemFontCollection = new C1.Util.DX.DirectWrite.FontCollection();
            _textAnalyzer = TextAnalyzer1.Create(owner.Factory);
            _textAnalysisSource = new TextAnalysisSource1 { Owner = this };
            _textAnalysisSink = new TextAnalysisSink1 { Owner = this };
            _fontCache = new FontCache { Owner = this };
            _ranges = new List<Range>();

            _text = new MemBlock(sizeof(char), c_DefTextLength);
            _lineBreakpoints = new MemBlock(Marshal.SizeOf(typeof(LineBreakpoint)), c_DefTextLength);
            _clusterMap = new MemBlock(sizeof(short), c_DefTextLength);
            _textProps = new MemBlock(Marshal.SizeOf(typeof(ShapingTextProperties)), c_DefTextLength);
            _glyphIndices = new MemBlock(sizeof(short), c_DefTextLength);
            _glyphProps = new MemBlock(Marshal.SizeOf(typeof(ShapingGlyphProperties)), c_DefTextLength);
            _glyphAdvances = new MemBlock(sizeof(float), c_DefTextLength);
            _glyphOffsets = new MemBlock(Marshal.SizeOf(typeof(GlyphOffset)), c_DefTextLength);
            _lineJustificationOpportunities = new MemBlock(Marshal.SizeOf(typeof(JustificationOpportunity)), 0);

            lock (typeof(C1DXTextLayout))
            {
                if (s_FontNamesTable == null)
                    s_FontNamesTable = new FontNamesTable(_systemFontCollection);
            }
        }

        partial class TextAnalysisSink1
        {
            /// <summary>Number substitution is not used: the ranges keep their digits.</summary>
            public int SetNumberSubstitution(int textPosition, int textLength, IntPtr numberSubstitution)
            {
                return S_OK;
            }
        }
    }
}

namespace C1.Win.Document.Util
{
    using C1.Util.DX.DirectWrite;
    using DWFontWeight = C1.Util.DX.DirectWrite.FontWeight;
    using DWFontStyle = C1.Util.DX.DirectWrite.FontStyle;
    using DWFontStretch = C1.Util.DX.DirectWrite.FontStretch;

    public partial class C1DXTextLayout
    {
        /// <summary>The length of the text of all the runs, set when the text is measured.</summary>
        public int TextLength { get; private set; }

        /// <summary>Breaks the text into lines at its hard breaks only.</summary>
        void BuildLines(ref double maxLineHeight)
        {
            BuildLinesCore(null, ref maxLineHeight);
        }

        /// <summary>
        /// Breaks the text into lines no longer than width: after the last break opportunity that fits, or, where
        /// none does, after the last character that fits (at least one character per line); and at hard breaks.
        /// </summary>
        void BuildLinesWordWrap(double width, ref double maxLineHeight)
        {
            BuildLinesCore(width, ref maxLineHeight);
        }

        unsafe void BuildLinesCore(double? wrapWidth, ref double maxLineHeight)
        {
            Lines.Clear();
            if (TextLength <= 0 || _ranges.Count == 0)
                return;
            var breakpoints = (LineBreakpoint*)_lineBreakpoints.Ptr;
            var advances = (float*)_glyphAdvances.Ptr;
            var cluster = new Cluster { Pos = { TextIndex = _ranges[0].TextStart, GlyphIndex = _ranges[0].GlyphStart }, RangeIndex = 0 };
            bool paragraphStart = NewParagraph;
            var clusters = new List<Cluster>();
            while (cluster.Pos.TextIndex < TextLength)
            {
                var line = new Line2
                {
                    Start = cluster.Pos,
                    StartRangeIndex = cluster.RangeIndex,
                    TextIndent = paragraphStart ? TextIndent : 0,
                };
                clusters.Clear();
                double lineWidth = line.TextIndent;
                Cluster c = cluster;
                Cluster end = cluster;
                int lastBreak = -1;
                bool hardBreak = false;
                bool ended = false;
                while (c.Pos.TextIndex < TextLength)
                {
                    var next = c;
                    NextPos(ref next);
                    double w = 0;
                    for (int g = c.Pos.GlyphIndex; g < next.Pos.GlyphIndex; g++)
                        w += advances[g];
                    var lb = breakpoints[next.Pos.TextIndex - 1];
                    bool whitespace = breakpoints[c.Pos.TextIndex].IsWhitespace;
                    // White space may hang past the edge; anything else that does not fit starts a new line.
                    if (wrapWidth.HasValue && !whitespace && clusters.Count > 0 && lineWidth + w > wrapWidth.Value)
                    {
                        // lastBreak is the index of the cluster after the break (the count of the line's clusters then).
                        end = lastBreak >= 0 && lastBreak < clusters.Count ? clusters[lastBreak] : c;
                        if (lastBreak >= 0 && lastBreak < clusters.Count)
                            clusters.RemoveRange(lastBreak, clusters.Count - lastBreak);
                        ended = true;
                        break;
                    }
                    clusters.Add(c);
                    lineWidth += w;
                    c = next;
                    if (lb.BreakConditionAfter == BreakCondition.MustBreak)
                    {
                        end = c;
                        hardBreak = true;
                        ended = true;
                        break;
                    }
                    if (lb.BreakConditionAfter == BreakCondition.CanBreak)
                        lastBreak = clusters.Count;
                }
                if (!ended)
                    end = c;

                // The positions before the hard break's characters and before the trailing white space.
                int k = clusters.Count;
                if (hardBreak)
                {
                    while (k > 0 && char.IsControl(GetChar(clusters[k - 1].Pos.TextIndex)))
                        k--;
                }
                line.BeforeHardBreak = k < clusters.Count ? clusters[k].Pos : end.Pos;
                while (k > 0 && breakpoints[clusters[k - 1].Pos.TextIndex].IsWhitespace)
                    k--;
                line.BeforeTralingSpaces = k < clusters.Count ? clusters[k].Pos : (hardBreak ? line.BeforeHardBreak : end.Pos);
                line.End = end.Pos;
                line.HardBreak = hardBreak;
                line.EndRangeIndex = clusters.Count > 0 ? clusters[clusters.Count - 1].RangeIndex : line.StartRangeIndex;
                CalcLineMetrics(line, ref _maxTextRightBound, ref maxLineHeight);
                Lines.Add(line);

                cluster = end;
                paragraphStart = hardBreak;
            }
        }
    }

    /// <summary>
    /// The text layout's calls on DirectWrite fonts with the document's font weights, styles and stretches
    /// (the same scales as DirectWrite's).
    /// </summary>
    internal static class DirectWriteFontExtensions
    {
        public static C1FontWeight GetWeight(this Font font)
        {
            return (C1FontWeight)(int)font.Weight;
        }

        public static C1FontStyle GetStyle(this Font font)
        {
            return C1DXTextLayout.DWFontStyleToFontStyle(font.Style);
        }

        public static C1FontStretch GetStretch(this Font font)
        {
            return (C1FontStretch)(int)font.Stretch;
        }

        public static Font GetFirstMatchingFont(this FontFamily family, C1FontWeight weight, C1FontStretch stretch, C1FontStyle style)
        {
            return family.GetFirstMatchingFont((DWFontWeight)(int)weight, (DWFontStretch)(int)stretch, ToDWFontStyle(style));
        }

        public static Font MapCharacters(this FontFallback fallback, IntPtr analysisSource, int textPosition, int textLength,
            FontCollection baseFontCollection, string baseFamilyName, C1FontWeight baseWeight, C1FontStyle baseStyle, C1FontStretch baseStretch,
            ref int mappedLength, ref float scale)
        {
            return fallback.MapCharacters(analysisSource, textPosition, textLength, baseFontCollection, baseFamilyName,
                (DWFontWeight)(int)baseWeight, ToDWFontStyle(baseStyle), (DWFontStretch)(int)baseStretch, ref mappedLength, ref scale);
        }

        private static DWFontStyle ToDWFontStyle(C1FontStyle style)
        {
            switch (style)
            {
                case C1FontStyle.Italic:
                    return DWFontStyle.Italic;
                case C1FontStyle.Oblique:
                    return DWFontStyle.Oblique;
                default:
                    return DWFontStyle.Normal;
            }
        }
    }
}
