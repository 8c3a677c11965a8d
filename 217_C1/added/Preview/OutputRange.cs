using System;
using System.Collections.Generic;

namespace C1.FenleVel
{
    // The pages a print or an export goes through (issue 22), in no part: written from its callers, 217's own
    // C1PrintManager.cs (GetFirstPage, GetNextPage until 0, PageCount) and the preview pane's print (all pages, the
    // selected pages, a from-to range as the print dialog gives them).

    /// <summary>A set of page numbers (from 1), walked in ascending order.</summary>
    public class OutputRange
    {
        /// <summary>Every page of the document, however many it has.</summary>
        public static readonly OutputRange All = new OutputRange(1, int.MaxValue);

        private readonly int[] _pages;
        private readonly int _from;
        private readonly int _to;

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
