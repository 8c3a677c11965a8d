using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace C1.FenleVel
{
    // The pages a print or an export goes through, in no part: written from its callers, 217's own
    // C1PrintManager.cs (GetFirstPage, GetNextPage until 0, PageCount) and the preview pane's print (all pages, the
    // selected pages, a from-to range as the print dialog gives them), and the export's callers (src/FenleVel/Export's
    // Exporter and options form base, Forms/OutputRangeForm: the kind of range, its bounds or list, the list as text and
    // parsed from text, reversed order, the document's last page as a bound, a copy, the pages walked by foreach).

    /// <summary>The kinds of page range.</summary>
    public enum OutputRangeTypeEnum
    {
        /// <summary>Every page of the document.</summary>
        All,
        /// <summary>A list of pages.</summary>
        PageList,
        /// <summary>The pages from one number to another.</summary>
        PageRange,
    }

    /// <summary>A set of page numbers (from 1), walked in ascending order (descending when inverted).</summary>
    public class OutputRange : IEnumerable<int>, ICloneable
    {
        /// <summary>Every page of the document, however many it has.</summary>
        public static readonly OutputRange All = new OutputRange(1, int.MaxValue);

        private readonly int[] _pages;
        private readonly int _from;
        private readonly int _to;
        private readonly OutputRangeTypeEnum _type;
        private bool _inverted;
        private int _maxPageNumber = int.MaxValue;

        /// <summary>Every page of the document.</summary>
        public OutputRange()
        {
            _from = 1;
            _to = int.MaxValue;
            _type = OutputRangeTypeEnum.All;
        }

        /// <summary>The pages 1 to <paramref name="pageCount"/>.</summary>
        public OutputRange(int pageCount)
            : this(1, pageCount)
        {
        }

        /// <summary>The pages <paramref name="fromPage"/> to <paramref name="toPage"/> (in either order).</summary>
        public OutputRange(int fromPage, int toPage)
        {
            _from = Math.Max(1, Math.Min(fromPage, toPage));
            _to = Math.Max(fromPage, toPage);
            _type = fromPage == 1 && toPage == int.MaxValue ? OutputRangeTypeEnum.All : OutputRangeTypeEnum.PageRange;
        }

        /// <summary>The pages a text lists ("1, 3, 5-7"); an invalid text throws.</summary>
        public OutputRange(string pages)
            : this(ParseOrThrow(pages))
        {
        }

        /// <summary>The given pages (repeats and numbers below 1 are dropped).</summary>
        public OutputRange(int[] pageNumbers)
        {
            SortedSet<int> pages = new SortedSet<int>();
            if (pageNumbers != null)
                foreach (int p in pageNumbers)
                    if (p >= 1)
                        pages.Add(p);
            _pages = new int[pages.Count];
            pages.CopyTo(_pages);
            _type = OutputRangeTypeEnum.PageList;
        }

        private static int[] ParseOrThrow(string pages)
        {
            int[] result = ParseString(pages);
            if (result == null)
                throw new FormatException(string.Format("\"{0}\" is not a list of pages.", pages));
            return result;
        }

        /// <summary>
        /// The page numbers a text lists: numbers and from-to ranges ("5-7") separated by commas or semicolons; null when
        /// the text is empty or anything in it is not such a number or range.
        /// </summary>
        public static int[] ParseString(string pages)
        {
            if (string.IsNullOrEmpty(pages))
                return null;
            List<int> result = new List<int>();
            foreach (string part in pages.Split(',', ';'))
            {
                string item = part.Trim();
                if (item.Length == 0)
                    continue;
                int dash = item.IndexOf('-');
                int from, to;
                if (dash < 0)
                {
                    if (!int.TryParse(item, out from) || from < 1)
                        return null;
                    result.Add(from);
                }
                else
                {
                    if (!int.TryParse(item.Substring(0, dash).Trim(), out from) || !int.TryParse(item.Substring(dash + 1).Trim(), out to)
                        || from < 1 || to < 1)
                        return null;
                    for (int p = Math.Min(from, to); p <= Math.Max(from, to); p++)
                        result.Add(p);
                }
            }
            return result.Count > 0 ? result.ToArray() : null;
        }

        /// <summary>The kind of the range.</summary>
        public OutputRangeTypeEnum Type
        {
            get { return _type; }
        }

        /// <summary>Whether the pages are walked from the last to the first.</summary>
        public bool Inverted
        {
            get { return _inverted; }
            set { _inverted = value; }
        }

        /// <summary>The document's last page: the range is walked up to it (int.MaxValue when not known).</summary>
        public int MaxPageNumber
        {
            get { return _maxPageNumber; }
            set { _maxPageNumber = value; }
        }

        /// <summary>The first page of a from-to range.</summary>
        public int FromPage
        {
            get { return _pages != null ? GetFirstPage() : _from; }
        }

        /// <summary>The last page of a from-to range.</summary>
        public int ToPage
        {
            get { return _pages != null ? (_pages.Length > 0 ? _pages[_pages.Length - 1] : 0) : _to; }
        }

        /// <summary>The pages of a list (ascending; null for a from-to range).</summary>
        public int[] PageNumbers
        {
            get { return _pages; }
        }

        /// <summary>A copy of the range.</summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>The range as the text its page list is typed in ("2, 4-6"); empty for all pages.</summary>
        public override string ToString()
        {
            if (_type == OutputRangeTypeEnum.All)
                return string.Empty;
            int[] pages = _pages ?? new[] { _from, _to };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pages.Length; i++)
            {
                int j = i;
                if (_pages != null)
                    while (j + 1 < pages.Length && pages[j + 1] == pages[j] + 1)
                        j++;
                else
                    j = 1;
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(pages[i]);
                if (pages[j] != pages[i])
                    sb.Append('-').Append(pages[j]);
                i = j;
            }
            return sb.ToString();
        }

        /// <summary>The pages of the range up to MaxPageNumber, in order (last first when inverted).</summary>
        public IEnumerator<int> GetEnumerator()
        {
            List<int> pages = new List<int>();
            for (int p = GetFirstPage(); p != 0 && p <= _maxPageNumber; p = GetNextPage(p))
                pages.Add(p);
            if (_inverted)
                pages.Reverse();
            return pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>The number of pages in the range.</summary>
        public int PageCount
        {
            get { return _pages != null ? _pages.Length : Math.Max(0, _to - _from + 1); }
        }

        /// <summary>The first page of the range (0 when it has none).</summary>
        public int GetFirstPage()
        {
            if (_pages != null)
                return _pages.Length > 0 ? _pages[0] : 0;
            return _to >= _from ? _from : 0;
        }

        /// <summary>The page of the range after <paramref name="pageNo"/> (0 when there is none).</summary>
        public int GetNextPage(int pageNo)
        {
            if (_pages != null)
            {
                foreach (int p in _pages)
                    if (p > pageNo)
                        return p;
                return 0;
            }
            if (pageNo < _from)
                return _from;
            return pageNo < _to ? pageNo + 1 : 0;
        }
    }
}
