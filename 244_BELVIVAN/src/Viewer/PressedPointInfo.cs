/*
 * Records where a pointer was pressed on a page. It keeps the page element, the hit-test result in
 * unzoomed page coordinates and the raw client position.
 */
using BELVIVAN.DxToolkit;

namespace BELVIVAN.Viewer
{
  internal class PressedPointInfo
  {
    internal BELVIVAN.Document.HitTestInfo Hti;
    internal PageElement PageElement;
    internal int ClientX;
    internal int ClientY;

    private PressedPointInfo(PageElement pageElement, DxPointerEventArgs e, float x, float y)
    {
      this.PageElement = pageElement;

      float zoom = pageElement.ActualZoom;
      // For example, a press at e.X = 300 on a child whose left edge is at 100, with zoom 2, is
      // hit-tested at x = 100.
      this.Hti = pageElement.PageHolder.HitTest(x / zoom, y / zoom);
      this.ClientX = e.ClientX;
      this.ClientY = e.ClientY;
    }

    internal static PressedPointInfo Prepare(PageGridPanel gridPanel, PageElement pageElement, DxPointerEventArgs e)
    {
      C1.Util.DX.RectF cb;
      if (pageElement != null && gridPanel.GetChildBounds(pageElement, false, out cb))
      {
        return new PressedPointInfo(pageElement, e, e.X - cb.X, e.Y - cb.Y);
      }
      // The method returns null when no page element is given or when the grid cannot report its
      // bounds.
      return null;
    }
  }
}
