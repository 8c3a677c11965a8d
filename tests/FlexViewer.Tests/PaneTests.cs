using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.Document;
using C1.Win.Document.Export;
using C1.Win.FlexViewer;
using Xunit;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The pane shows the pages of a document source: the test checks the pane's page model, the page count it takes
    /// from the source and the current page.
    /// </summary>
    public class PaneTests
    {
        [Fact]
        public void PaneTakesPagesOfItsSourceAndMovesToSecondPage()
        {
            // The pane makes an input panel for its parameters, whose licence check runs (the pane's own check runs
            // only for callers signed with another key): the first check of a process throws, later ones give the
            // no-licence data and the control is made.
            try
            {
                new SelbeVexPane().Dispose();
            }
            catch (LicenseException)
            {
            }
            using (var form = new Form())
            using (var pane = new SelbeVexPane())
            using (var source = new PagesSource(2))
            {
                // Shown, the pane starts its presentation thread (the source's events reach it through Invoke).
                form.ClientSize = new System.Drawing.Size(400, 300);
                pane.Dock = DockStyle.Fill;
                form.Controls.Add(pane);
                form.Show();
                // The pane generates a source it is given.
                pane.DocumentSource = source;
                Pump(() => pane.PageCount == 2);

                Assert.Equal(2, pane.PageCount);
                Assert.Equal(0, pane.PageIndex);

                pane.PageIndex = 1;
                Pump(() => { LayOut(pane); return pane.PageIndex == 1; });

                Assert.Equal(1, pane.PageIndex);
            }
        }

        [Fact]
        public void FlowModeSetBeforeTheSourceAttachesGivesThePageFillBackColor()
        {
            try
            {
                new SelbeVexPane().Dispose();
            }
            catch (LicenseException)
            {
            }
            using (var form = new Form())
            using (var pane = new SelbeVexPane())
            using (var source = new PagesSource(1, true))
            {
                form.Controls.Add(pane);
                form.Show();
                pane.Paginated = false;
                pane.DocumentSource = source;
                Pump(() => pane.PageCount == 1);

                Assert.False(source.Paginated);
                var viewer = typeof(SelbeVexPane).GetField("_pageViewer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pane);
                Assert.Equal(new C1.Util.DX.ColorF(pane.PageFillColor), ((C1.Win.DxToolkit.DxScrollViewer)viewer).BackColor);
            }
        }

        [Fact]
        public void MultiValueFloatLineTakesDottedDecimalUnderCommaCulture()
        {
            var ui = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            try
            {
                var parse = typeof(MultiValueParamSection).GetMethod("TryStringToDouble", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (var line in new[] { "1,5", "1.5" })
                {
                    var args = new object[] { line, null };
                    Assert.True((bool)parse.Invoke(new MultiValueParamSection(), args));
                    Assert.Equal(1.5, args[1]);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = ui;
            }
        }

        /// <summary>
        /// Lays the pane's elements out and tells the pane, as a frame does; the pane applies
        /// a pending navigation once the page positions are known.
        /// </summary>
        static void LayOut(SelbeVexPane pane)
        {
            var root = pane.RootElement;
            for (int iteration = 0; iteration < 3; iteration++)
            {
                float w = pane.Width, h = pane.Height;
                if (root.PixelWidth == w && root.PixelHeight == h)
                    root.Layout(1f);
                else
                {
                    root.Layout(ref w, ref h, 1f);
                    root.Bounds = new C1.Util.DX.RectF(w, h);
                }
                if (root.LayoutCompleted())
                    pane.NotifyLayoutCompleted(iteration);
            }
        }

        static void Pump(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < until)
                Application.DoEvents();
        }

        /// <summary>A document source whose pages are blank letter pages (8.5 x 11 inches at 96 dpi).</summary>
        sealed class PagesSource : C1DocumentSource
        {
            readonly int _count;
            readonly List<C1Page> _pages = new List<C1Page>();
            C1Document _document = new C1Document();

            public PagesSource(int count, bool flow = false)
            {
                _count = count;
                Features = new PageFeatures(flow);
            }

            internal override void InternalGenerate(IExecutionContext context)
            {
                InternalClearContent();
                for (int i = 0; i < _count; i++)
                    _pages.Add(new C1Page(_document) { PageIndex = i, PageNo = i + 1, FullWidth = 816, FullHeight = 1056 });
                PageCount = _pages.Count;
                OnPageCountChanged();
            }

            internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context)
            {
                return pageIndex >= 0 && pageIndex < _pages.Count ? _pages[pageIndex] : null;
            }

            public override C1Page GetLoadedPage(int pageIndex)
            {
                return InternalGetPage(pageIndex, null);
            }

            internal override void InternalClearContent()
            {
                _pages.Clear();
            }

            public override void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile)
            {
                metafile = null;
                disposeMetafile = false;
            }

            internal override C1BookmarkPosition InternalExecuteAction(C1DocumentAction action, IExecutionContext context) { return null; }

            internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context) { }

            internal override void InternalExport(ExportFilter exporter, IExecutionContext context) { throw new NotSupportedException(); }

            internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context) { return null; }

            internal override void InternalPrint(C1PrintOptions options, IExecutionContext context) { throw new NotSupportedException(); }

            public override C1DocumentSourceContext GetContext() { return null; }

            public override void SetContext(C1DocumentSourceContext context) { }

            public override C1DocumentSourceFeatures Features { get; }

            public override string DocumentName => "Pages";

            public override C1Document Document => _document;

            public override C1PageSettings PageSettings { get; set; }

            public override NetworkCredential Credential { get; set; }

            sealed class PageFeatures : C1DocumentSourceFeatures
            {
                readonly bool _flow;
                public PageFeatures(bool flow) { _flow = flow; }
                public override bool SupportsPaginated => true;
                public override bool SupportsNonPaginated => _flow;
                public override bool SupportsTextSearchInPaginatedMode => false;
                public override bool SupportsTextSelectionInPaginatedMode => false;
                public override bool SupportsPageSettings => false;
            }
        }
    }
}
