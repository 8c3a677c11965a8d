/*
 * Collects the per-page results of one text search and lets callers look them up either by list
 * order or by page index. A fragment's match range is found through the page range stored for that
 * fragment's page. Whole-range text and positions are not available here.
 */
using System;
using C1.Win.Document.Internal;
using C1.Win.Document.Util;

namespace C1.Win.Document
{
	internal class C1FoundDocumentRange : C1DocumentRange
	{
		/// <summary>
		/// Returns true when no page ranges were added, and also when every added page range holds
		/// zero positions.
		/// </summary>
		public bool IsEmpty()
		{
			if (_pageRangeByIndex.Count == 0) return true;
			for (int i = 0; i < _pageRangeByIndex.Count; i++)
			{
				if (_pageRangeByIndex.GetByIndex(i).Positions.Count > 0) return false;
			}
			return true;
		}
		public void AddPageRange(C1FoundPageRange findPageRange)
		{
			_pageRangeByIndex.Add(findPageRange);
		}

		public C1FoundPageRange GetPageRangeByIndex(int index)
		{
			return _pageRangeByIndex.GetByIndex(index);
		}

		public C1FoundPageRange GetPageRangeByPageIndex(int pageIndex)
		{
			C1FoundPageRange r;
			_pageRangeByIndex.TryGetValue(pageIndex, out r);
			return r;
		}

		public override object GetFragmentRange(RenderFragment fragment)
		{
			C1FoundPageRange r;
			// Returns null when no page range is stored for the fragment's page.
			if (_pageRangeByIndex.TryGetValue(fragment.Page.PageIndex, out r))
			{
				return r.FindFragmentRange(fragment);
			}
			return null;
		}

		public override string GetText()
		{
			throw new NotSupportedException();
		}

		public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
		{
			throw new NotSupportedException();
		}

		public int PageCount
		{
			get { return _pageRangeByIndex.Count; }
		}

		private C1KeyedList<int, C1FoundPageRange> _pageRangeByIndex = new C1KeyedList<int, C1FoundPageRange>();
	}
}
