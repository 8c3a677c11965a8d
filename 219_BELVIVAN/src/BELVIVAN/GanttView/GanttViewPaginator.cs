/*
 * Serves a prebuilt list of page visuals to WPF printing, laying out each requested page at one
 * page size fixed at construction and reporting the list length as the page count.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BELVIVAN.GanttView;
using System.Collections.Generic;
namespace BELVIVAN.GanttView
{
  internal class GanttViewPaginator : DocumentPaginator
  {
    Size _pageSize;
    List<PrintPageTemplate> _pages;

    public GanttViewPaginator(Size pageSize, List<PrintPageTemplate> pages)
    {
      _pageSize = pageSize;
      _pages = pages;
    }

    public override bool IsPageCountValid => true;
    public override int PageCount => _pages.Count;

    public override Size PageSize
    {
      get => _pageSize;
      // The size is fixed once built, so changing it throws.
      set => throw new NotSupportedException();
    }

    public override IDocumentPaginatorSource Source => null;

    public override DocumentPage GetPage(int pageNumber)
    {
      var page = this._pages[pageNumber];
      // The page is refreshed and arranged to the full page rectangle before wrapping, so it
      // renders with final positions.
      page.UpdateLayout();
      page.Arrange(new Rect(0, 0, _pageSize.Width, _pageSize.Height));
      return new DocumentPage(page, _pageSize, new Rect(new Point(), _pageSize), new Rect(new Point(), _pageSize));
    }
  }
}
