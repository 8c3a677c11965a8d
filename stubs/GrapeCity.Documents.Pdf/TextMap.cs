// Plain stand-in of the maker's PDF library (GcPdf): the text map of a page (its text lines, hit testing, words,
// fragments and search) as 095's page fragment (RenderPdfFragment) calls it. Building a page's map reads the page's
// content and needs the whole engine (Page.GetTextMap throws NotSupportedException); the empty map a page gives when
// there is none (Page.CreateEmptyTextMap) answers as a map without lines.
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.TextMap;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>What to look for in a page's text, and the resolution its bounds are given in.</summary>
    public class FindTextParams
    {
        public FindTextParams(string text, bool wholeWord, bool matchCase, float dpiX = 72f, float dpiY = 72f, bool mergeLines = true, bool regex = false)
        {
            Text = text;
            WholeWord = wholeWord;
            MatchCase = matchCase;
            DpiX = dpiX;
            DpiY = dpiY;
            MergeLines = mergeLines;
            Regex = regex;
        }

        public string Text { get; }
        public bool WholeWord { get; }
        public bool MatchCase { get; }
        public float DpiX { get; }
        public float DpiY { get; }
        /// <summary>A match may run on over a line end.</summary>
        public bool MergeLines { get; }
        /// <summary>Text is a regular expression.</summary>
        public bool Regex { get; }
    }

    /// <summary>One match of a search: its text lines, their bounds and the text around it.</summary>
    public class FoundPosition
    {
        public FoundPosition(TextMapFragment textMapFragment, Quadrilateral[] bounds, string nearText, int positionInNearText)
        {
            TextMapFragment = textMapFragment;
            Bounds = bounds;
            NearText = nearText;
            PositionInNearText = positionInNearText;
        }

        public TextMapFragment TextMapFragment { get; }
        public Quadrilateral[] Bounds { get; }
        public string NearText { get; }
        public int PositionInNearText { get; }
    }

    public partial class Page
    {
        /// <summary>The map of the page's text at the given resolution: reading the page's content needs the whole engine.</summary>
        public ITextMap GetTextMap(float dpiX, float dpiY, bool allowCaching = true)
        {
            throw new NotSupportedException("Reading a page's text needs the GcPdf engine; this is a plain stand-in.");
        }

        /// <summary>A map of the page with no text.</summary>
        public ITextMap CreateEmptyTextMap()
        {
            return new EmptyTextMap(this);
        }
    }
}

namespace GrapeCity.Documents.Pdf.TextMap
{
    /// <summary>A position in a text map: a line, a character in it and the edge of the character.</summary>
    public struct MapPos
    {
        public MapPos(int lineIndex, int charIndex, bool isTrailing)
        {
            LineIndex = lineIndex;
            CharIndex = charIndex;
            IsTrailing = isTrailing;
        }

        /// <summary>The line; negative when no line is hit.</summary>
        public int LineIndex { get; set; }
        public int CharIndex { get; set; }
        /// <summary>True for the far edge of the character.</summary>
        public bool IsTrailing { get; set; }

        /// <summary>The caret's index in the line: after the character on its trailing edge, before it on its leading one.</summary>
        public int PosInLine
        {
            get { return IsTrailing ? CharIndex + 1 : CharIndex; }
        }
    }

    public partial struct HitTestInfo
    {
        /// <summary>True when the point is on a character, not only nearest to one.</summary>
        public bool IsInside { get; set; }
    }

    /// <summary>A run of characters of one text line.</summary>
    public struct TextLineFragment
    {
        public int LineIndex { get; set; }
        public int StartIndex { get; set; }
        public int Length { get; set; }
    }

    /// <summary>A range of a text map: runs of its lines.</summary>
    public class TextMapFragment : List<TextLineFragment>
    {
        public TextMapFragment()
        {
        }

        public TextMapFragment(params TextLineFragment[] lines) : base(lines)
        {
        }
    }

    /// <summary>The text of a page by lines, at the resolution it was made at, from the page's top left corner.</summary>
    public interface ITextMap
    {
        Page Page { get; }

        /// <summary>The number of text lines.</summary>
        int Count { get; }

        /// <summary>The position nearest to the point; its line index is negative when there is no line.</summary>
        HitTestInfo HitTest(float x, float y);

        Quadrilateral GetCoords(TextLineFragment lineFragment);

        void GetWord(MapPos pos, out int start, out int length, out Quadrilateral bounds);

        string GetText(TextLineFragment lineFragment);

        void FindText(FindTextParams findTextParams, Action<FoundPosition> callback);

        /// <summary>The whole text.</summary>
        void GetFragment(out TextMapFragment range, out string text);

        void GetFragment(MapPos startPos, MapPos endPos, out TextMapFragment range, out string text);

        /// <summary>From the position to the end.</summary>
        void GetFragmentFromPos(MapPos pos, out TextMapFragment range, out string text);

        /// <summary>From the beginning to the position.</summary>
        void GetFragmentToPos(MapPos pos, out TextMapFragment range, out string text);
    }

    /// <summary>The map of a page without text: nothing is hit or found, and the whole text is empty.</summary>
    internal class EmptyTextMap : ITextMap
    {
        public EmptyTextMap(Page page)
        {
            Page = page;
        }

        public Page Page { get; }

        public int Count { get { return 0; } }

        public HitTestInfo HitTest(float x, float y)
        {
            return new HitTestInfo { Pos = new MapPos(-1, -1, false) };
        }

        public Quadrilateral GetCoords(TextLineFragment lineFragment)
        {
            throw NoLine(lineFragment.LineIndex);
        }

        public void GetWord(MapPos pos, out int start, out int length, out Quadrilateral bounds)
        {
            throw NoLine(pos.LineIndex);
        }

        public string GetText(TextLineFragment lineFragment)
        {
            throw NoLine(lineFragment.LineIndex);
        }

        public void FindText(FindTextParams findTextParams, Action<FoundPosition> callback)
        {
            if (findTextParams == null)
                throw new ArgumentNullException(nameof(findTextParams));
        }

        public void GetFragment(out TextMapFragment range, out string text)
        {
            range = new TextMapFragment();
            text = string.Empty;
        }

        public void GetFragment(MapPos startPos, MapPos endPos, out TextMapFragment range, out string text)
        {
            throw NoLine(startPos.LineIndex);
        }

        public void GetFragmentFromPos(MapPos pos, out TextMapFragment range, out string text)
        {
            throw NoLine(pos.LineIndex);
        }

        public void GetFragmentToPos(MapPos pos, out TextMapFragment range, out string text)
        {
            throw NoLine(pos.LineIndex);
        }

        private static Exception NoLine(int lineIndex)
        {
            return new ArgumentOutOfRangeException("lineIndex", lineIndex, "The page has no text lines.");
        }
    }
}
