using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using C1.Win.Document;
using C1.Win.Document.Util;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Finds text in the pages of a document source for the pane, one search at a time on a worker thread, and keeps
    /// the matches found so far (per page) for highlighting. Each find raises <see cref="FindActionCompleted"/> on the
    /// worker thread with the position found (null when there is none) or the error.
    /// The WPF viewer (244) compiles this file too, through its build step, with its own names.
    /// </summary>
    internal class C1TextSearchManager : IDisposable
    {
        private readonly C1DocumentSource _source;
        private readonly object _lock = new object();
        private readonly Dictionary<int, C1FoundPageRange> _pageRanges = new Dictionary<int, C1FoundPageRange>();
        private C1DXTextMeasurementContext _tmc;
        private C1FindTextParams _findParams;
        private SearchScope _scope;
        private int _startPageIndex;
        private int _generation;
        private bool _searching;

        public C1TextSearchManager(C1DocumentSource source)
        {
            _source = source;
        }

        /// <summary>Occurs on the worker thread when a find started by one of the Find methods ends.</summary>
        public event EventHandler<FindActionCompletedEventArgs> FindActionCompleted;

        /// <summary>The match shown as the current one; the next and previous finds step from it.</summary>
        public C1FoundPosition ActiveFoundPosition { get; set; }

        public bool IsSearching()
        {
            lock (_lock)
                return _searching;
        }

        public bool HasFoundPositions()
        {
            lock (_lock)
            {
                foreach (var range in _pageRanges.Values)
                    if (range.Positions.Count > 0)
                        return true;
                return false;
            }
        }

        /// <summary>Forgets the matches and the search text; a find still running completes as cancelled.</summary>
        public void Reset()
        {
            lock (_lock)
            {
                _generation++;
                _searching = false;
                _pageRanges.Clear();
                _findParams = null;
            }
            ActiveFoundPosition = null;
        }

        /// <summary>Starts a search for <paramref name="findParams"/> at the page <paramref name="pageIndex"/>.</summary>
        public void FindStartAsync(int pageIndex, SearchScope scope, C1FindTextParams findParams, bool wrapAround)
        {
            Reset();
            lock (_lock)
            {
                _findParams = findParams;
                _scope = scope;
                _startPageIndex = pageIndex;
            }
            Run(C1FindTextAction.Start, () => FirstOnPages(pageIndex, 1, wrapAround));
        }

        /// <summary>Finds the match after <paramref name="position"/>.</summary>
        public void FindNextAsync(C1FoundPosition position, bool wrapAround)
        {
            Run(C1FindTextAction.Next, () => Step(position, 1, wrapAround));
        }

        /// <summary>Finds the match before <paramref name="position"/>.</summary>
        public void FindPreviousAsync(C1FoundPosition position, bool wrapAround)
        {
            Run(C1FindTextAction.Previous, () => Step(position, -1, wrapAround));
        }

        /// <summary>
        /// Adds the highlights of <paramref name="fragment"/>: every match found on its page in
        /// <paramref name="foundAttrs"/>, then the active match in <paramref name="activeAttrs"/>.
        /// </summary>
        public void GetFragmentHighligh(IList<C1FragmentHighlight> highlights, RenderFragment fragment, C1HighlightAttrs foundAttrs, C1HighlightAttrs activeAttrs)
        {
            C1FoundPageRange range;
            lock (_lock)
                _pageRanges.TryGetValue(fragment.Page.PageIndex, out range);
            if (range == null)
                return;
            var found = range.FindFragmentRange(fragment);
            if (found != null)
                highlights.Add(new C1FragmentHighlight(found, foundAttrs));
            var active = ActiveFoundPosition;
            if (active != null && active.GetPage().PageIndex == fragment.Page.PageIndex)
            {
                var activeRange = active.GetFragmentRange(fragment);
                if (activeRange != null)
                    highlights.Add(new C1FragmentHighlight(activeRange, activeAttrs));
            }
        }

        public void Dispose()
        {
            Reset();
            lock (_lock)
            {
                if (_tmc != null)
                    _tmc.Dispose();
                _tmc = null;
            }
        }

        private void Run(C1FindTextAction action, Func<C1FoundPosition> find)
        {
            int generation;
            lock (_lock)
            {
                _searching = true;
                generation = _generation;
            }
            Task.Run(() =>
            {
                C1FoundPosition position = null;
                Exception error = null;
                try
                {
                    position = find();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                bool cancelled;
                lock (_lock)
                {
                    cancelled = generation != _generation;
                    if (!cancelled)
                        _searching = false;
                }
                FindActionCompleted?.Invoke(this, new FindActionCompletedEventArgs(action, cancelled ? null : position, error, cancelled));
            });
        }

        /// <summary>The first (direction 1) or last (direction -1) match on the pages from <paramref name="pageIndex"/> on.</summary>
        private C1FoundPosition FirstOnPages(int pageIndex, int direction, bool wrapAround)
        {
            int pageCount = _source.PageCount;
            bool onePage;
            lock (_lock)
                onePage = _scope == SearchScope.WholePageSegment;
            if (onePage)
            {
                var positions = PagePositions(_startPageIndex);
                return positions.Count == 0 ? null : positions[direction > 0 ? 0 : positions.Count - 1];
            }
            // Without wrapping, a whole-document search still covers the pages before its start page once.
            bool wrap = wrapAround || pageIndex == _startPageIndex && direction > 0;
            for (int n = 0, i = pageIndex; n < pageCount; n++, i += direction)
            {
                if (i >= pageCount || i < 0)
                {
                    if (!wrap)
                        return null;
                    i = i < 0 ? pageCount - 1 : 0;
                }
                if (!wrapAround && direction > 0 && n > 0 && i == _startPageIndex)
                    return null;
                var positions = PagePositions(i);
                if (positions.Count > 0)
                    return positions[direction > 0 ? 0 : positions.Count - 1];
            }
            return null;
        }

        private C1FoundPosition Step(C1FoundPosition position, int direction, bool wrapAround)
        {
            if (position == null)
                return null;
            int pageIndex = position.GetPage().PageIndex;
            var positions = PagePositions(pageIndex);
            int index = positions.IndexOf(position) + direction;
            if (index >= 0 && index < positions.Count)
                return positions[index];
            bool onePage;
            lock (_lock)
                onePage = _scope == SearchScope.WholePageSegment;
            if (onePage)
                return wrapAround && positions.Count > 0 ? positions[direction > 0 ? 0 : positions.Count - 1] : null;
            int pageCount = _source.PageCount;
            for (int i = pageIndex + direction; ; i += direction)
            {
                if (i >= pageCount || i < 0)
                {
                    if (!wrapAround)
                        return null;
                    i = i < 0 ? pageCount - 1 : 0;
                }
                var found = PagePositions(i);
                if (found.Count > 0)
                    return found[direction > 0 ? 0 : found.Count - 1];
                if (i == pageIndex)
                    return null;
            }
        }

        /// <summary>The matches on a page, searched the first time they are asked for.</summary>
        private List<C1FoundPosition> PagePositions(int pageIndex)
        {
            C1FindTextParams findParams;
            lock (_lock)
            {
                C1FoundPageRange known;
                if (_pageRanges.TryGetValue(pageIndex, out known))
                    return known.Positions;
                findParams = _findParams;
                if (_tmc == null)
                    _tmc = new C1DXTextMeasurementContext();
            }
            if (findParams == null)
                return new List<C1FoundPosition>();
            var range = C1FoundPageRange.FindText(_source.GetPage(pageIndex), findParams, _tmc);
            lock (_lock)
            {
                if (_findParams == findParams)
                    _pageRanges[pageIndex] = range;
            }
            return range.Positions;
        }
    }
}
