using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    // The preview pane's text selection and text search, in no part: written from the pane's callers
    // (FenleVelPane.EventsAndCommands.cs/.ScrollingAndSelection.cs: mouse selection, SelectWord/Page/All, FindText/FindAll, SelectFragment,
    // SelectedRects, copying). The text is the document handler's lines of each page (GetPageTextLines); a position
    // is a page, a line of it and a character of the line.

    /// <summary>The text selected in the pane's pages, from an anchor to a caret (either may come first).</summary>
    internal class PreviewSelection
    {
        private readonly FenleVelPane _pane;
        private readonly Dictionary<int, PreviewTextLine[]> _lines = new Dictionary<int, PreviewTextLine[]>();
        private TextPos _anchor = TextPos.None;
        private TextPos _caret = TextPos.None;

        public PreviewSelection(FenleVelPane pane)
        {
            _pane = pane;
            _pane.Pages.PagesChanged += delegate { _lines.Clear(); Clear(); };
        }

        /// <summary>Whether the mouse is selecting (between Start and Stop).</summary>
        public bool Selecting { get; private set; }

        /// <summary>Whether no text is selected.</summary>
        public bool IsEmpty
        {
            get { return _anchor.IsNone || _caret.IsNone || _anchor.CompareTo(_caret) == 0; }
        }

        private TextPos First
        {
            get { return _anchor.CompareTo(_caret) <= 0 ? _anchor : _caret; }
        }

        private TextPos Last
        {
            get { return _anchor.CompareTo(_caret) <= 0 ? _caret : _anchor; }
        }

        /// <summary>The index of the first page with selected text (-1 when none is selected).</summary>
        public int FirstPageIdx
        {
            get { return IsEmpty ? -1 : First.PageIdx; }
        }

        /// <summary>The number of pages the selection spans.</summary>
        public int PageCount
        {
            get { return IsEmpty ? 0 : Last.PageIdx - First.PageIdx + 1; }
        }

        internal PreviewTextLine[] GetLines(int pageIdx)
        {
            PreviewTextLine[] lines;
            if (!_lines.TryGetValue(pageIdx, out lines))
            {
                lines = pageIdx >= 0 && pageIdx < _pane.Pages.Count ? _pane.DocHandler.GetPageTextLines(pageIdx) : new PreviewTextLine[0];
                _lines[pageIdx] = lines;
            }
            return lines;
        }

        #region mouse

        /// <summary>Starts a selection at a point of the pane (nothing is selected until the mouse moves).</summary>
        public void Start(Point ptClient)
        {
            TextPos pos = HitTest(ptClient);
            _anchor = _caret = pos;
            Selecting = !pos.IsNone;
        }

        /// <summary>Extends the selection being made to a point of the pane.</summary>
        public void Add(Point ptClient)
        {
            if (!Selecting)
                return;
            TextPos pos = HitTest(ptClient);
            if (!pos.IsNone)
                _caret = pos;
        }

        /// <summary>Ends the selection by the mouse.</summary>
        public void Stop()
        {
            Selecting = false;
        }

        /// <summary>Selects the word at a point of the pane.</summary>
        public void SelectWord(Point ptClient)
        {
            TextPos pos = HitTest(ptClient);
            Selecting = false;
            if (pos.IsNone)
            {
                Clear();
                return;
            }
            string text = GetLines(pos.PageIdx)[pos.LineIdx].Text;
            int start = Math.Min(pos.CharIdx, text.Length);
            int end = start;
            while (start > 0 && char.IsLetterOrDigit(text[start - 1]))
                start--;
            while (end < text.Length && char.IsLetterOrDigit(text[end]))
                end++;
            _anchor = new TextPos(pos.PageIdx, pos.LineIdx, start);
            _caret = new TextPos(pos.PageIdx, pos.LineIdx, end);
        }

        /// <summary>The text position nearest to a point of the pane: the line under it (or the first below), the character at it.</summary>
        private TextPos HitTest(Point ptClient)
        {
            int pageIdx;
            PointF pt;
            if (!_pane.ClientToDocument(ptClient, out pageIdx, out pt))
                return TextPos.None;
            PreviewTextLine[] lines = GetLines(pageIdx);
            int best = -1;
            for (int i = 0; i < lines.Length; i++)
            {
                RectangleF b = lines[i].Bounds;
                if (pt.Y >= b.Top && pt.Y < b.Bottom && pt.X >= b.Left && pt.X < b.Right)
                {
                    best = i;
                    break;
                }
                if (best < 0 && b.Top > pt.Y)
                    best = i;
            }
            if (best < 0)
                return lines.Length == 0 ? TextPos.None : new TextPos(pageIdx, lines.Length - 1, lines[lines.Length - 1].Text.Length);
            PreviewTextLine line = lines[best];
            int charIdx = 0;
            while (charIdx < line.Text.Length && CharX(line, charIdx + 1) <= pt.X)
                charIdx++;
            return new TextPos(pageIdx, best, charIdx);
        }

        #endregion

        /// <summary>Selects all the text of a page.</summary>
        public void SelectPage(int pageIdx)
        {
            Selecting = false;
            PreviewTextLine[] lines = GetLines(pageIdx);
            if (lines.Length == 0)
            {
                Clear();
                return;
            }
            _anchor = new TextPos(pageIdx, 0, 0);
            _caret = new TextPos(pageIdx, lines.Length - 1, lines[lines.Length - 1].Text.Length);
        }

        /// <summary>Selects all the text of the document.</summary>
        public void SelectAll()
        {
            Selecting = false;
            TextPos first = TextPos.None, last = TextPos.None;
            for (int p = 0; p < _pane.Pages.Count; p++)
            {
                PreviewTextLine[] lines = GetLines(p);
                if (lines.Length == 0)
                    continue;
                if (first.IsNone)
                    first = new TextPos(p, 0, 0);
                last = new TextPos(p, lines.Length - 1, lines[lines.Length - 1].Text.Length);
            }
            _anchor = first;
            _caret = last;
        }

        /// <summary>Selects nothing.</summary>
        public void Clear()
        {
            Selecting = false;
            _anchor = _caret = TextPos.None;
        }

        /// <summary>Selects a match of a text search.</summary>
        public void SelectFragment(C1TextFragment frag)
        {
            Selecting = false;
            if (frag == null || frag.LineIdx < 0)
            {
                Clear();
                return;
            }
            _anchor = new TextPos(frag.PageIdx, frag.LineIdx, frag.CharIdx);
            _caret = new TextPos(frag.PageIdx, frag.LineIdx, frag.CharIdx + frag.Text.Length);
        }

        /// <summary>The rectangles of the selected text on a page (page co-ordinates: pixels at the pane's resolution).</summary>
        public Rectangle[] SelectedRects(int pageIdx)
        {
            List<Rectangle> rects = new List<Rectangle>();
            if (IsEmpty || pageIdx < First.PageIdx || pageIdx > Last.PageIdx)
                return rects.ToArray();
            PreviewTextLine[] lines = GetLines(pageIdx);
            for (int i = 0; i < lines.Length; i++)
            {
                int from, to;
                if (!SelectedPart(pageIdx, i, out from, out to))
                    continue;
                RectangleF b = lines[i].Bounds;
                float left = CharX(lines[i], from);
                float right = CharX(lines[i], to);
                rects.Add(Rectangle.Round(RectangleF.FromLTRB(left, b.Top, right, b.Bottom)));
            }
            return rects.ToArray();
        }

        /// <summary>The selected characters [from, to) of a line; false when none of it is selected.</summary>
        internal bool SelectedPart(int pageIdx, int lineIdx, out int from, out int to)
        {
            from = to = 0;
            if (IsEmpty)
                return false;
            TextPos first = First, last = Last;
            TextPos lineStart = new TextPos(pageIdx, lineIdx, 0);
            string text = GetLines(pageIdx)[lineIdx].Text;
            TextPos lineEnd = new TextPos(pageIdx, lineIdx, text.Length);
            if (last.CompareTo(lineStart) <= 0 || first.CompareTo(lineEnd) >= 0)
                return false;
            from = first.CompareTo(lineStart) > 0 ? first.CharIdx : 0;
            to = last.CompareTo(lineEnd) < 0 ? last.CharIdx : text.Length;
            return to > from;
        }

        /// <summary>The x of the left edge of a character of a line (the line's width shared out by measured widths).</summary>
        private static float CharX(PreviewTextLine line, int charIdx)
        {
            RectangleF b = line.Bounds;
            if (charIdx <= 0 || line.Text.Length == 0)
                return b.Left;
            if (charIdx >= line.Text.Length)
                return b.Right;
            float whole = MeasureWidth(line.Text, line.Font);
            if (whole <= 0)
                return b.Left + b.Width * charIdx / line.Text.Length;
            return b.Left + b.Width * MeasureWidth(line.Text.Substring(0, charIdx), line.Font) / whole;
        }

        private static float MeasureWidth(string text, Font font)
        {
            if (font == null)
                return text.Length;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
                return g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic).Width;
        }

        #region search

        /// <summary>
        /// Finds the next (or previous) match of a text after (before) the selection, or from the top (bottom) of the
        /// document, and selects it.
        /// </summary>
        public bool FindText(string text, bool fromSelection, bool forward, bool matchCase, bool wholeWord)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            List<C1TextFragment> matches = FindMatches(text, matchCase, wholeWord);
            C1TextFragment found = null;
            if (forward)
            {
                TextPos after = fromSelection && !IsEmpty ? Last : fromSelection && !_caret.IsNone ? _caret : TextPos.None;
                foreach (C1TextFragment m in matches)
                    if (after.IsNone || new TextPos(m.PageIdx, m.LineIdx, m.CharIdx).CompareTo(after) >= 0)
                    {
                        found = m;
                        break;
                    }
            }
            else
            {
                TextPos before = fromSelection && !IsEmpty ? First : fromSelection && !_caret.IsNone ? _caret : TextPos.None;
                for (int i = matches.Count - 1; i >= 0; i--)
                {
                    C1TextFragment m = matches[i];
                    if (before.IsNone || new TextPos(m.PageIdx, m.LineIdx, m.CharIdx + m.Text.Length).CompareTo(before) <= 0)
                    {
                        found = m;
                        break;
                    }
                }
            }
            if (found == null)
                return false;
            SelectFragment(found);
            return true;
        }

        /// <summary>All matches of a text in the document, in document order (or the reverse).</summary>
        public C1TextFragment[] FindAll(string text, bool matchCase, bool wholeWord, bool backward)
        {
            if (string.IsNullOrEmpty(text))
                return new C1TextFragment[0];
            List<C1TextFragment> matches = FindMatches(text, matchCase, wholeWord);
            if (backward)
                matches.Reverse();
            return matches.ToArray();
        }

        private List<C1TextFragment> FindMatches(string text, bool matchCase, bool wholeWord)
        {
            List<C1TextFragment> matches = new List<C1TextFragment>();
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int p = 0; p < _pane.Pages.Count; p++)
            {
                PreviewTextLine[] lines = GetLines(p);
                for (int l = 0; l < lines.Length; l++)
                {
                    string line = lines[l].Text;
                    int at = line.IndexOf(text, 0, comparison);
                    while (at >= 0)
                    {
                        int end = at + text.Length;
                        bool whole = (at == 0 || !char.IsLetterOrDigit(line[at - 1])) && (end == line.Length || !char.IsLetterOrDigit(line[end]));
                        if (!wholeWord || whole)
                            matches.Add(new C1TextFragment(p, line.Substring(0, at), line.Substring(at, text.Length), line.Substring(end), l, at));
                        at = end < line.Length ? line.IndexOf(text, end, comparison) : -1;
                    }
                }
            }
            return matches;
        }

        #endregion

        /// <summary>The selected text, a line a line.</summary>
        public string GetText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string line in GetSelectedLines())
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(line);
            }
            return sb.ToString();
        }

        /// <summary>The selected parts of the lines, page by page.</summary>
        internal List<string> GetSelectedLines()
        {
            List<string> result = new List<string>();
            if (IsEmpty)
                return result;
            for (int p = First.PageIdx; p <= Last.PageIdx; p++)
            {
                PreviewTextLine[] lines = GetLines(p);
                for (int l = 0; l < lines.Length; l++)
                {
                    int from, to;
                    if (SelectedPart(p, l, out from, out to))
                        result.Add(lines[l].Text.Substring(from, to - from));
                }
            }
            return result;
        }

        /// <summary>A place in the text: page, line, character (ordered in that order).</summary>
        private struct TextPos : IComparable<TextPos>
        {
            public static readonly TextPos None = new TextPos(-1, -1, -1);

            public readonly int PageIdx;
            public readonly int LineIdx;
            public readonly int CharIdx;

            public TextPos(int pageIdx, int lineIdx, int charIdx)
            {
                PageIdx = pageIdx;
                LineIdx = lineIdx;
                CharIdx = charIdx;
            }

            public bool IsNone
            {
                get { return PageIdx < 0; }
            }

            public int CompareTo(TextPos other)
            {
                if (PageIdx != other.PageIdx)
                    return PageIdx.CompareTo(other.PageIdx);
                if (LineIdx != other.LineIdx)
                    return LineIdx.CompareTo(other.LineIdx);
                return CharIdx.CompareTo(other.CharIdx);
            }
        }
    }

    /// <summary>The selected text as copied to the clipboard: plain text, and the selected lines of each page (for HTML).</summary>
    internal class SelectionToCopy
    {
        private readonly PreviewSelection _selection;

        public SelectionToCopy(PreviewSelection selection)
        {
            _selection = selection;
        }

        public string GetText()
        {
            return _selection.GetText();
        }

        /// <summary>The selected lines of each selected page.</summary>
        public List<string[]> GetPages()
        {
            List<string[]> pages = new List<string[]>();
            if (_selection.IsEmpty)
                return pages;
            for (int p = _selection.FirstPageIdx; p < _selection.FirstPageIdx + _selection.PageCount; p++)
            {
                List<string> lines = new List<string>();
                PreviewTextLine[] all = _selection.GetLines(p);
                for (int l = 0; l < all.Length; l++)
                {
                    int from, to;
                    if (_selection.SelectedPart(p, l, out from, out to))
                        lines.Add(all[l].Text.Substring(from, to - from));
                }
                pages.Add(lines.ToArray());
            }
            return pages;
        }
    }
}
