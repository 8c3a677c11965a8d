// The text model 217's own fragments of a table of contents item and of vertical text (src/FenleVel/
// C1PrintDocument.Fragments.cs) build their text in, which no part holds: a fragment's text as runs of
// text, each with its style and hyperlink, the tab positions the text is laid out by and whether it runs vertically;
// the fragment members those fragments override and call (the build of the text, the hyperlink areas of its runs),
// and the table of contents' page number options. This engine lays its text out as plain lines (204's
// added/TalreNex/Layout.cs): the text built here is the object's layout text and what its fragments add.
using System.Collections.Generic;

namespace C1.FenleVel
{
    /// <summary>The text of a fragment: runs of text with their style and hyperlink, tab positions, direction.</summary>
    internal class C1TextBase
    {
        private readonly List<TextRun> _runs = new List<TextRun>();
        private readonly List<TabPosition> _tabPositions = new List<TabPosition>();

        /// <summary>Whether the text runs top to bottom.</summary>
        public bool VerticalText { get; set; }

        /// <summary>The tab stops the text's tabs move to.</summary>
        public List<TabPosition> TabPositions
        {
            get { return _tabPositions; }
        }

        /// <summary>The whole text (all runs).</summary>
        public string Text
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (TextRun run in _runs)
                    sb.Append(run.Text);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Adds <paramref name="text"/> at the end, in <paramref name="style"/> with its hyperlink. The text is kept as
        /// given (this engine resolves its tags when a page is drawn), whether for <paramref name="drawing"/> or
        /// measuring; the fragments here add their own text (<paramref name="owner"/> null, <paramref name="position"/>
        /// int.MinValue: at the end).
        /// </summary>
        public void AddText(C1PrintDocument document, string text, Style style, RenderObject owner, int position, C1Hyperlink hyperlink, C1LinkTarget linkTarget, bool drawing)
        {
            if (string.IsNullOrEmpty(text))
                return;
            _runs.Add(new TextRun(_runs.Count == 0 ? 0 : _runs[_runs.Count - 1].End, text, style, hyperlink, linkTarget));
        }

        /// <summary>A run of text in one style.</summary>
        internal class TextRun
        {
            public TextRun(int start, string text, Style style, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
            {
                Start = start;
                Text = text;
                Style = style;
                Hyperlink = hyperlink;
                LinkTarget = linkTarget;
            }

            public int Start { get; private set; }
            public int End { get { return Start + Text.Length; } }
            public string Text { get; private set; }
            public Style Style { get; private set; }
            public C1Hyperlink Hyperlink { get; private set; }
            public C1LinkTarget LinkTarget { get; private set; }
        }

        /// <summary>A tab stop: its position (in the fragment's width), alignment and the character the gap is filled with.</summary>
        internal class TabPosition
        {
            public TabPosition(double position, TabAlignmentEnum alignment, char fillChar)
            {
                Position = position;
                Alignment = alignment;
                FillChar = fillChar;
            }

            public double Position { get; private set; }
            public TabAlignmentEnum Alignment { get; private set; }
            public char FillChar { get; private set; }
        }
    }
}
