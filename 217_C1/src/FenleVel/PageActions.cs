/*
 * Defines page actions that take the document body and the current page area, change the body's
 * layout state, and return through pageArea the area where flow continues. PageActions is a list
 * of such actions and offers three shared one-action lists built once in the static constructor.
 */
using System.Collections.Generic;

namespace C1.FenleVel
{
    /// <summary>
    /// Restores the page layout stored under the given render object and leaves the page area
    /// unchanged.
    /// </summary>
    internal class PageActionRestorePageLayout : PageActionBase
    {
        RenderObject _pageLayoutKey;

        public PageActionRestorePageLayout (RenderObject pageLayoutKey)
        {
            _pageLayoutKey = pageLayoutKey;
        }

        public override void Execute (DocumentBody body, PageAreaBase curPageArea, out PageAreaBase pageArea)
        {
            pageArea = curPageArea;
            body.Document.RestoreRenderObjectPageLayout(_pageLayoutKey);
        }

        public RenderObject PageLayoutKey
        {
            get { return _pageLayoutKey; }
        }
    }

    internal class PageActionRestorePageLayoutAndNewPage : PageActionRestorePageLayout
    {
        PageDirectionEnum _direction;

        public PageActionRestorePageLayoutAndNewPage(RenderObject pageLayoutKey, PageDirectionEnum direction) : base(pageLayoutKey)
        {
            _direction = direction;
        }

        public override void Execute(DocumentBody body, PageAreaBase curPageArea, out PageAreaBase pageArea)
        {
            // The layout is restored before NewPage, so the new page is created under the restored
            // layout.
            body.Document.RestoreRenderObjectPageLayout(this.PageLayoutKey);
            C1Page newPage;
            body.NewPage(_direction, curPageArea == null ? null : curPageArea.Page, out newPage);
            // If generation has stopped, no area is returned. Otherwise flow continues in the
            // first body area of the new page.
            if (body.Document.GeneratingStopped)
            {
                pageArea = null;
            }
            else
            {
                pageArea = newPage.ResolvedPage.Body[0];
            }
        }
    }

    internal class PageActionNewColumn : PageActionBase
    {
       public PageActionNewColumn()
       {
       }

        public override void Execute(DocumentBody body, PageAreaBase curPageArea, out PageAreaBase pageArea)
        {
            // With no current area and the current point still at its column's top-left corner
            // (compared through FC.EQ), the column holds nothing yet, so it is reused instead of
            // starting another.
            if (curPageArea == null && body.Document.FC.EQ(body.CurDocPoint.Y, body.CurDocPoint.Column.Bounds.Top) &&
                body.Document.FC.EQ(body.CurDocPoint.X, body.CurDocPoint.Column.Bounds.Left))
            {
                pageArea = body.CurDocPoint.Column;
            }
            else
            {
                PageColumn newColumn;
                // curPageArea must be a PageColumn or null here, or the cast throws.
                body.NewColumn((PageColumn)curPageArea, out newColumn);
                pageArea = newColumn;
            }
        }
   }

   internal class PageActionNewLine : PageActionBase
   {
        public PageActionNewLine()
        {
        }

        public override void Execute(DocumentBody body, PageAreaBase curPageArea, out PageAreaBase pageArea)
        {
            pageArea = curPageArea == null ? (PageAreaBase)body.CurDocPoint.Column : (PageAreaBase)curPageArea;
            // A new inline line only has meaning in inline left-to-right stacking. Otherwise a
            // LayoutChange warning is added and layout is left unchanged.
            if (body.Document.Stacking != StackingRulesEnum.InlineLeftToRight)
            {
                body.Document.AddWarning(GenerateErrorEnum.LayoutChange, null, string.Format(C1.FenleVel.Localization.Strings.DocumentBody.Errors.NewInlineLineCanBeUsedOnlyInInlineFlow, body.Document.Stacking));
            }
            else
            {
                body.NewLine();
            }
        }
    }


    internal class PageActionChangePageLayout : PageActionBase
    {
        PageLayout _pageLayout;

        public PageActionChangePageLayout (PageLayout pageLayout)
        {
            _pageLayout = pageLayout;
        }

        public override void Execute (DocumentBody body, PageAreaBase curPageArea, out PageAreaBase pageArea)
        {
            pageArea = curPageArea == null ? (PageAreaBase)body.CurDocPoint.Column : (PageAreaBase)curPageArea;
            // Merges the given layout into the render object page layout currently in effect. The
            // page area does not change.
            body.Document.MixWithRenderObjectPageLayout(_pageLayout, null);
        }
    }

    internal class PageActions : List<PageActionBase>
    {
        /// <summary>
        /// These static lists are shared by all callers, so adding to them would affect every later
        /// use.
        /// </summary>
        static PageActions s_NewColumn;
        static PageActions s_NewVertPageAlways;
        static PageActions s_NewHorzPageAlways;

        static PageActions()
        {
            s_NewColumn = new PageActions();
            s_NewColumn.Add(new PageActionNewColumn());

            s_NewVertPageAlways = new PageActions();
            s_NewVertPageAlways.Add(new PageActionNewPageAlways(PageDirectionEnum.Vertical, null));

            s_NewHorzPageAlways = new PageActions();
            s_NewHorzPageAlways.Add(new PageActionNewPageAlways(PageDirectionEnum.Horizontal, null));
        }

        public static PageActions NewColumn
        {
            get { return s_NewColumn; }
        }

        public static PageActions NewVertPageAlways
        {
            get { return s_NewVertPageAlways; }
        }

        public static PageActions NewHorzPageAlways
        {
            get { return s_NewHorzPageAlways; }
        }
    }
}
