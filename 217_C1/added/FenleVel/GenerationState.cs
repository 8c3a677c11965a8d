// The generation state 217's own page actions (src/FenleVel/PageActions.cs: a new page or column, a new line of inline
// flow, the page layout of a render object restored or mixed in) read and call, which no part holds.
// The state is 204's layout engine's (added/TalreNex/Layout.cs) while the document generates (C1PrintDocument.
// Generating): its current page and the current place in the body's column; a new page or column is the page break
// that engine makes (one column per page, no pages side by side, so a horizontal page is a new page too). The engine
// starts every object of the body on its own line, at the column's left, so a new line moves nothing. The page layouts
// of render objects are kept on the document's stack (its fields in DocumentState.cs); the engine lays all pages out with the
// document's default page layout.
using System;
using System.Collections;
using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>The direction a new page is added in: below the current one or beside it.</summary>
    internal enum PageDirectionEnum
    {
        Vertical,
        Horizontal,
    }

    /// <summary>A step of the body's generation that moves its output (to a new page, column or line) or changes the page layout.</summary>
    internal abstract class PageActionBase
    {
        /// <summary>Runs the step on <paramref name="body"/>; <paramref name="pageArea"/> is the area output continues in.</summary>
        public abstract void Execute(DocumentBody body, PageAreaBase curPageArea, out PageAreaBase pageArea);
    }

    /// <summary>Starts a new page in <c>direction</c>, with <c>pageLayout</c> (when not null) mixed into the layout first.</summary>
    internal class PageActionNewPageAlways : PageActionBase
    {
        PageDirectionEnum _direction;
        PageLayout _pageLayout;

        public PageActionNewPageAlways(PageDirectionEnum direction, PageLayout pageLayout)
        {
            _direction = direction;
            _pageLayout = pageLayout;
        }

        public override void Execute(DocumentBody body, PageAreaBase curPageArea, out PageAreaBase pageArea)
        {
            if (_pageLayout != null)
                body.Document.MixWithRenderObjectPageLayout(_pageLayout, null);
            C1Page newPage;
            body.NewPage(_direction, curPageArea == null ? null : curPageArea.Page, out newPage);
            pageArea = body.Document.GeneratingStopped ? null : newPage.ResolvedPage.Body[0];
        }
    }

    /// <summary>A place in the body while it generates: the page column and the point (in points on the page).</summary>
    internal class DocumentPoint
    {
        public DocumentPoint(PageColumn column, double x, double y)
        {
            Column = column;
            X = x;
            Y = y;
        }

        public PageColumn Column { get; private set; }

        public double X { get; private set; }

        public double Y { get; private set; }
    }

    public partial class DocumentBody
    {
        private LayoutEngine GetGenerating()
        {
            LayoutEngine engine = Document.Generating;
            if (engine == null || engine.CurrentPage == null)
                throw new InvalidOperationException(Localization.Strings.DocumentBody.Errors.NotGenerating);
            return engine;
        }

        /// <summary>Where the body's next object goes: the current page's column and the point in it.</summary>
        internal DocumentPoint CurDocPoint
        {
            get
            {
                LayoutEngine engine = GetGenerating();
                PointF point = engine.CurrentPoint;
                return new DocumentPoint(engine.CurrentPage.ResolvedPage.Body[0], point.X, point.Y);
            }
        }

        /// <summary>Ends the current page: the body goes on at the top of <paramref name="newPage"/>.</summary>
        internal void NewPage(PageDirectionEnum direction, C1Page curPage, out C1Page newPage)
        {
            newPage = GetGenerating().NewPage();
        }

        /// <summary>Ends the current column: a page has one column here, so the body goes on in the next page's.</summary>
        internal void NewColumn(PageColumn curColumn, out PageColumn newColumn)
        {
            newColumn = GetGenerating().NewPage().ResolvedPage.Body[0];
        }

        /// <summary>Starts a new line of inline flow: every object already starts a line at the column's left here.</summary>
        internal void NewLine()
        {
            GetGenerating();
        }
    }

    /// <summary>The kinds of the problems the document notes while it generates.</summary>
    internal enum GenerateErrorEnum
    {
        /// <summary>A change of the layout (a new page, column or line) that cannot be made where it is asked for.</summary>
        LayoutChange,
    }

    /// <summary>A problem noted while the document generated: its kind, the object it is about and its message.</summary>
    internal class GenerateWarning
    {
        public GenerateWarning(GenerateErrorEnum kind, RenderObject renderObject, string message)
        {
            Kind = kind;
            RenderObject = renderObject;
            Message = message;
        }

        public GenerateErrorEnum Kind { get; private set; }

        public RenderObject RenderObject { get; private set; }

        public string Message { get; private set; }
    }

    public partial class C1PrintDocument
    {
        /// <summary>Compares the document's resolved sizes (at its precision).</summary>
        internal Utils.FC FC
        {
            get { return _fc; }
        }

        /// <summary>Whether the document's generation has stopped (no layout runs).</summary>
        internal bool GeneratingStopped
        {
            get { return _generating == null; }
        }

        /// <summary>Notes a problem of the generation in the document's warnings.</summary>
        internal void AddWarning(GenerateErrorEnum kind, RenderObject renderObject, string message)
        {
            ((IList)_warnings).Add(new GenerateWarning(kind, renderObject, message));
        }

        /// <summary>
        /// Mixes <paramref name="pageLayout"/> into the render objects' page layout (its page settings, header, footer
        /// and columns where it sets them), first keeping the layout in force under <paramref name="key"/> (when not null)
        /// to be restored.
        /// </summary>
        internal void MixWithRenderObjectPageLayout(PageLayout pageLayout, RenderObject key)
        {
            if (key != null)
                _renderObjectPageLayoutsStack[key] = CopyPageLayout(_renderObjectPageLayout);
            if (pageLayout == null)
                return;
            if (pageLayout.PageSettings != null)
                _renderObjectPageLayout.PageSettings = pageLayout.PageSettings;
            if (pageLayout.PageHeader != null)
                _renderObjectPageLayout.PageHeader = pageLayout.PageHeader;
            if (pageLayout.PageFooter != null)
                _renderObjectPageLayout.PageFooter = pageLayout.PageFooter;
        }

        /// <summary>Restores the render objects' page layout kept under <paramref name="key"/> (nothing when none is kept).</summary>
        internal void RestoreRenderObjectPageLayout(RenderObject key)
        {
            PageLayout saved = key == null ? null : _renderObjectPageLayoutsStack[key] as PageLayout;
            if (saved == null)
                return;
            _renderObjectPageLayoutsStack.Remove(key);
            _renderObjectPageLayout = saved;
        }

        private PageLayout CopyPageLayout(PageLayout source)
        {
            PageLayout copy = new PageLayout();
            copy.SetDocument(this);
            copy.PageSettings = source.PageSettings;
            copy.PageHeader = source.PageHeader;
            copy.PageFooter = source.PageFooter;
            return copy;
        }
    }

    internal static class FCComparisons
    {
        /// <summary>Whether <paramref name="a"/> and <paramref name="b"/> are nearer than the comparer's precision.</summary>
        internal static bool EQ(this Utils.FC fc, double a, double b)
        {
            return Math.Abs(a - b) < fc.ComparePrecision;
        }
    }
}

namespace C1.FenleVel.Localization
{
    public partial class Strings
    {
        public class DocumentBody
        {
            public class Errors
            {
                public const string NewInlineLineCanBeUsedOnlyInInlineFlow = @"A new line can be started only in inline flow (the document's stacking is {0}).";
                public const string NotGenerating = @"The document body's page, column and line can be changed only while the document generates.";
            }
        }
    }
}
