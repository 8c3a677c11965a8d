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

        /// <summary>Lays the text out and draws it at (x, y).</summary>
        public void MeasureAndDraw(C1Graphics graphics, double x, double y)
        {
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
