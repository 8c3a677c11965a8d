/*
 * Keeps the accordion's pages in an observable list and applies the expand rules to them: whether
 * every page may be collapsed, and whether more than one page may be open at once. Each method
 * works only by setting IsExpanded on pages. The Check methods repair the state after a change and
 * the All methods set it in bulk.
 */
using System;
using System.Linq;

namespace C1.Win.Accordion
{
	using System.Collections.ObjectModel;

	internal class AccordionModel
	{
		public ObservableCollection<C1AccordionPage> Pages { get; } = new ObservableCollection<C1AccordionPage>();

		public AccordionModel()
		{

		}

		#region Methods

		public void CollapseAll(bool allowCollapseAll, int stayExpanded = 0)
		{
			// An out-of-range index falls back to the first page. With no pages, no page is
			// expanded.
			if (stayExpanded < 0 || stayExpanded >= this.Pages.Count)
			{
				stayExpanded = 0;
			}
			// When collapsing all is not allowed, the kept page is expanded before the loop, so
			// there is always one open page. For example, with 3 pages and stayExpanded 5, page 0
			// stays open and pages 1 and 2 close.
			if (!allowCollapseAll && this.Pages.Count > 0) 
				Pages[stayExpanded].IsExpanded = true;
			for (int i = 0; i < this.Pages.Count; i++)
			{
				if (i != stayExpanded)
				{
					Pages[i].IsExpanded = false;
				}
				else if(allowCollapseAll)
				{
					Pages[i].IsExpanded = false;
				}
			}
		}

		public void CheckCollapsedPages(bool allowCollapseAll)
		{
			if (!allowCollapseAll && Pages.Count > 0)
			{
				if (this.Pages.Where(p => p.IsExpanded).Count() == 0)
				{
					this.ExpandAt(0);
				}
			}
		}

		public void ExpandAll(bool allowExpandMany)
		{
			if (!allowExpandMany)
			{
				// This first trims to a single open page and then opens page 0 if none was open,
				// so the result is exactly one expanded page.
				CheckExpandedPages(allowExpandMany);
				if (!this.Pages.Any(p => p.IsExpanded))
				{
					this.ExpandAt(0);
				}
			}
			else
			{
				foreach (var page in Pages)
				{
					page.IsExpanded = true;
				}
			}
		}

		public void CheckExpandedPages(bool allowExpandMany)
		{
			if (!allowExpandMany)
			{
				if (this.Pages.Where(p => p.IsExpanded).Count() > 1)
				{
					// The first expanded page in list order is kept and later ones collapse.
					// ToList runs the filter once, before any IsExpanded is changed.
					this.Pages.Where(p => p.IsExpanded).Skip(1).ToList().ForEach(p => p.IsExpanded = false);
				};
			}
		}

		/// <summary>
		/// Collapses the item with the specified index.
		/// </summary>
		public void CollapseAt(int index)
		{
			if (index < 0 || index >= this.Pages.Count)
				return;
			Pages[index].IsExpanded = false;
		}

		/// <summary>
		/// Expands the item with the specified index.
		/// </summary>
		public void ExpandAt(int index)
		{
			if (index < 0 || index >= this.Pages.Count)
				return;
			Pages[index].IsExpanded = true;
		}

		#endregion
	} 
}
