// The text layout of the document model, written from its callers (the text, paragraph and barcode
// fragments, C1Graphics, the measurement contexts): the base class of the layout engines. It keeps the
// layout settings and the text runs added to it; measuring, drawing, hit testing, caret coordinates and
// selection belong to the engine (C1DXTextLayout over DirectWrite, and the GDI+ one that derives from it,
// in Util/, which stay out with the graphics back ends). Also the text format a fragment builds by hand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace C1.Win.Document.Util
{
    /// <summary>A run of text with its format, as added to a <see cref="C1TextLayout"/>.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1TextLayoutRange
    {
        public C1TextLayoutRange(string text, IC1TextFormat format)
        {
            Text = text;
            Format = format;
        }

        public string Text { get; private set; }

        public IC1TextFormat Format { get; private set; }
    }

    /// <summary>Lays out runs of formatted text in a box, and draws and hit-tests the result.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1TextLayout : IDisposable
    {
        /// <summary>What lies under a point of the laid out text.</summary>
        public struct HitTestInfo
        {
            /// <summary>Whether the point is over the text.</summary>
            public bool IsInside;
            /// <summary>Whether the point is on the trailing half of the character.</summary>
            public bool IsTrailingHit;
            /// <summary>The index of the character hit.</summary>
            public int TextPosition;
            /// <summary>The number of characters of the hit cluster.</summary>
            public int Length;
            /// <summary>The caret at the hit side of the character.</summary>
            public C1CaretCoords CaretCoords;
            /// <summary>The caret before the character.</summary>
            public C1CaretCoords CaretCoordsBefore;
            /// <summary>The caret after the character.</summary>
            public C1CaretCoords CaretCoordsAfter;
        }

        private readonly List<C1TextLayoutRange> _textRanges = new List<C1TextLayoutRange>();
        private readonly List<Line> _lines = new List<Line>();

        /// <summary>A line of the laid out text: its size and where it starts and ends in the text.</summary>
        public class Line
        {
            /// <summary>The length of the line along its text, and its height.</summary>
            public double Width;
            public double Height;
            /// <summary>The first position of the line and the position after it.</summary>
            public TextPos Start;
            public TextPos End;
            /// <summary>The position before the spaces that end the line, and before its hard break.</summary>
            public TextPos BeforeTralingSpaces;
            public TextPos BeforeHardBreak;
            /// <summary>Whether the line ends with a hard (paragraph or line) break.</summary>
            public bool HardBreak;

            /// <summary>The number of characters of the line.</summary>
            public int Length
            {
                get { return End.TextIndex - Start.TextIndex; }
            }
        }

        /// <summary>Where laid out text splits: the part before the split and the part after it.</summary>
        public struct SplitPositionInfo
        {
            /// <summary>A part of split text: its size along the lines' flow, its first character and its length.</summary>
            public struct Part
            {
                public double Size;
                public int FirstCharIndex;
                public int Length;
            }

            public Part Before;
            public Part After;
        }

        public double? MaxWidth { get; set; }
        public double? MaxHeight { get; set; }
        public bool GdiCompatible { get; set; }
        public IList<C1FragmentHighlight> Highlight { get; set; }
        public bool? VerticalLines { get; set; }
        public bool WordWrap { get; set; }
        public bool RightToLeft { get; set; }
        public bool NewParagraph { get; set; }
        public bool JustifyLastLine { get; set; }
        public AlignVertEnum LinesAlign { get; set; }
        public double LineSpacing { get; set; } = 1.0;
        public AlignHorzEnum TextAlign { get; set; }
        public double TextAngle { get; set; }
        public double TextIndent { get; set; }
        public WritingMode WritingMode { get; set; }
        public TextFitMode TextFitMode { get; set; }

        /// <summary>Whether the spaces that end a line count in its width.</summary>
        public bool MeasureTrailingSpaces { get; set; }

        /// <summary>Extra space added after each character.</summary>
        public double CharPitch { get; set; }

        /// <summary>Whether the font size is fitted to the box (<see cref="TextFitMode"/>).</summary>
        public bool IsAutoFontSize
        {
            get
            {
                return TextFitMode == TextFitMode.AutoFontSize || TextFitMode == TextFitMode.AutoFontShrinkOnly || TextFitMode == TextFitMode.AutoFontGrowOnly;
            }
        }

        /// <summary>Whether all the text fits in the box, set by measuring.</summary>
        public bool AllTextFit { get; protected set; }

        /// <summary>The direction the lines of the text follow each other in, set by measuring.</summary>
        public LinesFlowDirectionEnum LinesFlowDirection { get; protected set; }

        /// <summary>The lines the text is broken into, set by measuring.</summary>
        public List<Line> Lines
        {
            get { return _lines; }
        }

        /// <summary>
        /// Finds where to split the laid out text so that the part before takes at most pos (along the lines'
        /// flow), leaving at least minOrphanLines lines after; false when no line fits. This base does not split.
        /// </summary>
        public virtual bool GetSplitPosition(double pos, int minOrphanLines, out SplitPositionInfo spi)
        {
            spi = default(SplitPositionInfo);
            return false;
        }

        /// <summary>The width of the laid out text, set by measuring.</summary>
        public double Width { get; protected set; }

        /// <summary>The height of the laid out text, set by measuring.</summary>
        public double Height { get; protected set; }

        /// <summary>Whether justified lines widen their spaces rather than spread their characters.</summary>
        public virtual bool ForceSpacesForJustify
        {
            get { return false; }
        }

        /// <summary>The runs added since the last <see cref="Clear"/>.</summary>
        protected IList<C1TextLayoutRange> TextRanges
        {
            get { return _textRanges; }
        }

        protected virtual C1TextLayoutRange CreateTextRange(string text, IC1TextFormat format)
        {
            return new C1TextLayoutRange(text ?? string.Empty, format);
        }

        /// <summary>Adds a run of text in the given format after the runs already added.</summary>
        public void AddText(string text, IC1TextFormat format)
        {
            _textRanges.Add(CreateTextRange(text, format));
        }

        /// <summary>Drops the text and the measured size; the settings stay.</summary>
        public virtual void Clear()
        {
            _textRanges.Clear();
            Width = 0;
            Height = 0;
        }

        /// <summary>The text of all runs.</summary>
        public virtual string GetText()
        {
            var sb = new StringBuilder();
            foreach (var range in _textRanges)
                sb.Append(range.Text);
            return sb.ToString();
        }

        /// <summary>Measures the text within MaxWidth/MaxHeight and sets Width and Height.</summary>
        public abstract void MeasureAutoSize();

        /// <summary>Breaks the text into lines in the measured box.</summary>
        public abstract void MeasureLayout();

        /// <summary>Draws the laid out text with its top left corner at (x, y), in pixels.</summary>
        public abstract void Draw(C1Graphics graphics, double x, double y);

        /// <summary>Measures the text in MaxWidth/MaxHeight, lays it out and draws it at (x, y).</summary>
        public void MeasureAndDraw(C1Graphics graphics, double x, double y)
        {
            // Callers add their text and call this alone: the lines are made by measuring.
            MeasureAutoSize();
            MeasureLayout();
            Draw(graphics, x, y);
        }

        /// <summary>What lies at (x, y), in pixels from the top left corner of the text.</summary>
        public abstract HitTestInfo HitTest(double x, double y);

        /// <summary>The caret before (or, trailing, after) the character at the index, in pixels.</summary>
        public abstract C1CaretCoords GetCaretCoords(int textIndex, bool isTrailing);

        /// <summary>Passes the selected text and its highlights to the builder.</summary>
        public abstract void BuildSelection(IC1TextSelectionBuilder ctx);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                _textRanges.Clear();
        }
    }

    /// <summary>A position in laid out text: the character's index and the index of the glyph it starts.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct TextPos
    {
        public int TextIndex;
        public int GlyphIndex;

        public override string ToString()
        {
            return string.Format("TextIndex={0}, GlyphIndex={1}", TextIndex, GlyphIndex);
        }
    }

    /// <summary>
    /// The direction lines follow each other in. BottomToTop is the bit of lines stacked vertically,
    /// LeftToRight the bit of lines taken in their order (first line first); TopToBottom has both.
    /// </summary>
    [Flags]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum LinesFlowDirectionEnum
    {
        RightToLeft = 0,
        BottomToTop = 1,
        LeftToRight = 2,
        TopToBottom = BottomToTop | LeftToRight,
        // The report engine's (090) flag: lines stack along the vertical axis (horizontal lines).
        OnVerticalAxis = BottomToTop,
    }

    /// <summary>A text format set property by property (a fragment's own text, the barcode caption).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1TextFormat : IC1TextFormat
    {
        public IC1FontFaceProvider Font { get; set; }
        public string FontName { get; set; }
        public C1FontWeight FontWeight { get; set; }
        public C1FontStyle FontStyle { get; set; }
        public C1FontStretch FontStretch { get; set; }
        public float FontSize { get; set; }
        public CultureInfo Culture { get; set; }
        public bool? RightToLeft { get; set; }
        public C1TextDecoration TextDecoration { get; set; }
        public System.Drawing.Color BackColor { get; set; }
        public C1Brush Brush { get; set; }
        public System.Drawing.Color ForeColor { get; set; }
    }
}
