using BELVIVAN.Grid;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace BELVIVAN.Pivot
{
	public class PivotPrintManager
    {
        ReportOptions _reportOptions;
        List<PrintPageTemplate> _pages;
        FlexPivotPanel _flexPivotPanel;
        FlexPivotGrid _flexPivotGrid;
        FlexPivotChart _flexPivotChart;
        FlexGrid _rawDataGrid;
        int _currentPage;
        Thickness _margin;

        public void Print(FlexPivotPage flexPivotPage, ReportOptions reportOptions)
        {
            Print(flexPivotPage.FlexPivotPanel, reportOptions, flexPivotPage.FlexPivotGrid, flexPivotPage.FlexPivotChart, flexPivotPage.RawDataGrid);
        }

        public void Print(FlexPivotPanel flexPivotPanel, ReportOptions reportOptions, FlexPivotGrid flexPivotGrid = null, FlexPivotChart flexPivotChart = null, FlexGrid rawDataGrid = null)
        {
            // calculate margin to set on each page of PivotPrintDocument
            _margin = new Thickness(reportOptions.Margin.Left + 15d,
                                    reportOptions.Margin.Top + 45d,
                                    reportOptions.Margin.Right + 15d,
                                    reportOptions.Margin.Bottom + 45d);
            _flexPivotPanel = flexPivotPanel;
            _reportOptions = reportOptions;
            _flexPivotGrid = flexPivotGrid;
            _flexPivotChart = flexPivotChart;
            _rawDataGrid = rawDataGrid;

            PrintDialog pd = new PrintDialog();
            bool? result = pd.ShowDialog();
            if (result.HasValue && result.Value)
            {
                try
                {
                    Size pageSize = new Size(pd.PrintableAreaWidth, pd.PrintableAreaHeight);

                    // Page templates are built anew on every call. The header numbering
                    // below relies on _currentPage counting from the value set here.
                    _pages = null;
                    if (_pages == null)
                    {
                        _currentPage = 0;

                        // create list of PrintPageTemplate objects 
                        _pages = new List<PrintPageTemplate>();

                        // add pages for the Grid
                        if (_reportOptions.IncludeGrid)
                        {
                            _pages.AddRange(GetGridPageImages(pageSize, false));
                        }

                        // add page for the Chart
                        if (_reportOptions.IncludeChart && _flexPivotChart != null)
                        {
                            _pages.Add(GetChartPageImages(pageSize));
                        }

                        // add pages for the raw data Grid
                        if (_reportOptions.IncludeRawData)
                        {
                            _pages.AddRange(GetGridPageImages(pageSize, true));
                        }
                    }

                    // fill-in header footer content for all PrintPageTemplate objects
                    foreach (var pageTemplate in _pages)
                    {
                        SetHeader(pageTemplate);
                        // GetHeaderFooter reads _currentPage, so it must be advanced after each
                        // page's header is set. This gives the first page "&[Page]" = 1.
                        _currentPage++;
                    }

                    // With no sections selected, or with no grid or chart to draw, the list stays
                    // empty and nothing is sent to the printer.
                    if (_pages.Count > 0)
                    {
                        // print
                        pd.PrintDocument(new PivotPagePaginator(pageSize, _pages), "FlexPivot");
                    }
                }
                finally
                {
                    // Runs whether or not printing throws, so page images made by GetPageImages
                    // are released on both paths. A cancelled dialog never reaches this block.
                    _flexPivotGrid?.DisposePageImages();
                    _rawDataGrid?.DisposePageImages();
                }
            }
        }

        private List<PrintPageTemplate> GetGridPageImages(Size pageSize, bool isRawDataGrid)
        {
            Size gridSize = pageSize;
            // The content area is the printable area minus the margin and padding on both sides.
            // For example, a width of 816 with user margins of 0 and padding of 10 gives 816 - (15
            // + 15 + 10 + 10) = 766.
            gridSize.Width -= _margin.Left + _margin.Right + _reportOptions.Padding.Left + _reportOptions.Padding.Right;
            gridSize.Height -= _margin.Top + _margin.Bottom + _reportOptions.Padding.Top + _reportOptions.Padding.Bottom;

            List<PrintPageTemplate> prints = new List<PrintPageTemplate>();

            if (isRawDataGrid && _rawDataGrid != null)
            {
                // The raw data grid is laid out and arranged at page size before its page images
                // are taken.
                _rawDataGrid.UpdateLayout();
                _rawDataGrid.Arrange(new Rect(0, 0, pageSize.Width, pageSize.Height));
            }

            // A missing grid gives an empty list, so that section adds no pages instead of
            // failing.
            foreach (var frameworkElement in (isRawDataGrid ? (_rawDataGrid == null ? new List<FrameworkElement>() : _rawDataGrid.GetPageImages(_reportOptions.RawDataScale, gridSize, 100)) :
                                                              (_flexPivotGrid == null ? new List<FrameworkElement>() : _flexPivotGrid.GetPageImages(_reportOptions.GridScale, gridSize, 100))))
            {
                PrintPageTemplate pageTemplate = new PrintPageTemplate();
                (new Border()).Child = pageTemplate;
                pageTemplate.Margin = _margin;
                pageTemplate.Padding = _reportOptions.Padding;
                pageTemplate.Content = frameworkElement;
                prints.Add(pageTemplate);
            }
            return prints;
        }

        PrintPageTemplate GetChartPageImages(Size pageSize)
        {
            Size chartSize = pageSize;
            chartSize.Width -= _margin.Left + _margin.Right + _reportOptions.Padding.Left + _reportOptions.Padding.Right;
            chartSize.Height -= _margin.Top + _margin.Bottom + _reportOptions.Padding.Top + _reportOptions.Padding.Bottom;

            PrintPageTemplate pageTemplate = new PrintPageTemplate();
            (new Border()).Child = pageTemplate;

            pageTemplate.Margin = _margin;
            pageTemplate.Padding = _reportOptions.Padding;
            pageTemplate.Content = GetChartPageImage(_flexPivotChart, chartSize);
            return pageTemplate;
        }

        private void SetHeader(PrintPageTemplate pageTemplate)
        {
            if (pageTemplate != null)
            {
                pageTemplate.HeaderLeft = GetHeaderFooter(_reportOptions.HeaderLeft);
                pageTemplate.HeaderCenter = GetHeaderFooter(_reportOptions.HeaderCenter);
                pageTemplate.HeaderRight = GetHeaderFooter(_reportOptions.HeaderRight);

                pageTemplate.FooterLeft = GetHeaderFooter(_reportOptions.FooterLeft);
                pageTemplate.FooterCenter = GetHeaderFooter(_reportOptions.FooterCenter);
                pageTemplate.FooterRight = GetHeaderFooter(_reportOptions.FooterRight);

                pageTemplate.ShowFooterSeparator = _reportOptions.ShowFooterSeparator;
                pageTemplate.ShowHeaderSeparator = _reportOptions.ShowHeaderSeparator;
            }
        }

        /// <summary>
        /// Return maximized Chart FrameworkElement.
        /// </summary>
        /// <param name="chart">Source chart.</param>
        /// <param name="chartSize">Chart size to fit to.</param>
        /// <returns>Maximized Chart FrameworkElement.</returns>
        private Canvas GetChartPageImage(FlexPivotChart chart, Size chartSize)
        {
            // The chart argument is used directly. Print only calls this when a chart was passed
            // in.
            return chart.GetChartPageImage(chartSize);
        }

        private string GetHeaderFooter(string content)
        {
			string ret = content;
            if (!string.IsNullOrEmpty(ret))
            {
                // The page number is 1-based. Date and time are read separately for each header or
                // footer piece, so pieces can differ if the clock moves on while they are filled
                // in.
                ret = ret.Replace("&[Page]", (_currentPage + 1).ToString());
                ret = ret.Replace("&[Date]", DateTime.Today.ToShortDateString());
                ret = ret.Replace("&[Time]", DateTime.Now.ToShortTimeString());
                // "&[ViewTitle]" is left as literal text when no panel is set.
                if (_flexPivotPanel != null)
                {
                    ret = ret.Replace("&[ViewTitle]", _flexPivotPanel.C1PivotEngine.GetViewTitle());
                }
                // PageCount uses the full list. SetHeader therefore runs only after every grid,
                // chart and raw data page has been added.
                ret = ret.Replace("&[PageCount]", _pages.Count.ToString());
            }
            return ret;
        }
    }

    internal class PivotPagePaginator : DocumentPaginator
    {
        Size _pageSize;
        List<PrintPageTemplate> _pages;

        public PivotPagePaginator(Size pageSize, List<PrintPageTemplate> pages)
        {
            _pageSize = pageSize;
            _pages = pages;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // since this method can be called multiple times for each page
            // the following lines must be here or the layout event will be fired and all
            // child items will be invalidated
            var pageTemplate = _pages[pageNumber];
            pageTemplate.UpdateLayout();
            pageTemplate.Arrange(new Rect(0, 0, _pageSize.Width, _pageSize.Height));

            return new DocumentPage(_pages[pageNumber]);
        }

        public override int PageCount
        {
            get { return _pages.Count; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return null; }
        }

        public override Size PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
            }
        }

        public override bool IsPageCountValid
        {
            get
            {
                // The page count is known up front because all templates exist before the
                // paginator is created.
                return true;
            }
        }
    }

    internal class ChartPrintHelper
    {
        /// <summary>
        /// Children are copied by a XAML save and parse round trip, which gives new elements that
        /// can sit in a second tree. The new canvas takes the source's rendered size, not its
        /// declared size.
        /// </summary>
        internal static Canvas Clone(Canvas source)
        {
            // replicate our View.Chart.Canvas
            var ret = new Canvas()
            {
                Width = source.ActualWidth,
                Height = source.ActualHeight,
                FlowDirection = source.FlowDirection
            };
            foreach (var child in source.Children)
            {
                var str = XamlWriter.Save((child as UIElement));
                var val = XamlReader.Parse(str);
                ret.Children.Add(val as UIElement);
            }
            return ret;
        }
        /// <summary>
        /// A depth-first search. Each child is tested first, then its subtree is searched before
        /// the next sibling, so the first match in document order wins. It returns null when
        /// nothing matches.
        /// </summary>
        internal static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    return child as T;
                }

                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }
    }

    /// <summary>
    /// Print options to be used in Print to PDF or printing.
    /// </summary>
    public class ReportOptions
    {
        /// <summary>
        /// Gets or sets margin of each page.
        /// </summary>
        public Thickness Margin { get; set; }

        /// <summary>
        /// Gets or sets padding of each page.
        /// </summary>
        public Thickness Padding { get; set; }

        /// <summary>
        /// Gets or sets footer left text.
        /// </summary>
        public string FooterLeft { get; set; }

        /// <summary>
        /// Gets or sets footer center text.
        /// </summary>
        public string FooterCenter { get; set; }

        /// <summary>
        /// Gets or sets footer right text.
        /// </summary>
        public string FooterRight { get; set; }

        /// <summary>
        /// Gets or sets header left text.
        /// </summary>
        public string HeaderLeft { get; set; }

        /// <summary>
        /// Gets or sets header center text.
        /// </summary>
        public string HeaderCenter { get; set; }

        /// <summary>
        /// Gets or sets header right text.
        /// </summary>
        public string HeaderRight { get; set; }

        /// <summary>
        /// Gets or sets flag to show the header separator line.
        /// </summary>
        public bool ShowHeaderSeparator { get; set; }

        /// <summary>
        /// Gets or sets flag to show the footer separator line.
        /// </summary>
        public bool ShowFooterSeparator { get; set; }

        /// <summary>
        /// Gets or sets flag to indicate if grid should be included in the report option.
        /// </summary>
        public bool IncludeGrid { get; set; }

        /// <summary>
        /// Gets or sets flag to indicate if chart should be included in the report options.
        /// </summary>
        public bool IncludeChart { get; set; }

        /// <summary>
        /// Gets or sets flag to indicate if raw data should be included in the report options.
        /// </summary>
        public bool IncludeRawData { get; set; }

        /// <summary>
        /// Gets or sets option for grid scaling.
        /// </summary>
        public GridScaleMode GridScale { get; set; }

        /// <summary>
        /// Gets or sets option for chart scaling.
        /// </summary>
        public GridScaleMode ChartScale { get; set; }

        /// <summary>
        /// Gets or sets option for raw data scaling.
        /// </summary>
        public GridScaleMode RawDataScale { get; set; }

        #region Xml Persistence

        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("PivotPrintDocument");

            SaveHeaderFooter(xw, "Header", HeaderLeft, HeaderCenter, HeaderRight, ShowHeaderSeparator);
            SaveHeaderFooter(xw, "Footer", FooterLeft, FooterCenter, FooterRight, ShowFooterSeparator);

            // save Grid
            xw.WriteStartElement("Grid");
            xw.WriteAttributeString("ShowGrid", IncludeGrid.ToString());
            xw.WriteAttributeString("GridOptions", ((int)GridScale).ToString());
            xw.WriteEndElement();

            // save Chart
            xw.WriteStartElement("Chart");
            xw.WriteAttributeString("ShowChart", IncludeChart.ToString());
            // Only the zero scale mode is saved as "False". ReadXml maps False to ActualSize and
            // True to SinglePage, so any other chart scale reads back as SinglePage.
            xw.WriteAttributeString("ChartFillsPage", ((int)ChartScale != 0).ToString());
            xw.WriteEndElement();

            // save Raw Data
            xw.WriteStartElement("RawData");
            xw.WriteAttributeString("ShowRawData", IncludeRawData.ToString());
            xw.WriteAttributeString("RawDataOptions", ((int)RawDataScale).ToString());
            xw.WriteEndElement();

            // page settings
            var th = Margin;
            var ic = CultureInfo.InvariantCulture;
            xw.WriteStartElement("PageSettings");
            // Margins are stored as whole hundredths of an inch. A WPF unit is 1/96 inch, so one
            // hundredth is 0.96 units. For example, Left = 48 gives 48 / 0.96 = 50, and ReadXml
            // turns 50 back into 48. The cast truncates, so a value between two hundredths drops
            // the fraction. The order written is Left, Right, Top, Bottom, not the Thickness
            // constructor order.
            xw.WriteAttributeString("Margins", string.Format(ic, "{0},{1},{2},{3}",
                (int)(th.Left / 0.96), (int)(th.Right / 0.96), (int)(th.Top / 0.96), (int)(th.Bottom / 0.96)));
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

        // save header/footer based on separator 
        private void SaveHeaderFooter(XmlWriter xw, string element, string left, string center, string right, bool separator)
        {
            // The three texts are joined with tabs. If all three are empty, the trimmed result is
            // empty and no Text attribute is written.
            var s = string.Format("{0}\t{1}\t{2}", left, center, right).TrimEnd();
            xw.WriteStartElement(element);
            if (!string.IsNullOrEmpty(s))
            {
                xw.WriteAttributeString("Text", s);
            }
            xw.WriteAttributeString("Separator", separator.ToString());
            xw.WriteEndElement();
        }

        public void ReadXml(XmlReader xr)
        {
            // read to PivotPrintDocument node
            for (var done = false; !done; done = !xr.Read())
            {
                // look for element nodes only
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.Name)
                    {
                        // Header element
                        case "Header":
                            // With no Text attribute the split gives one empty string, so all
                            // three parts become empty.
                            string[] str = XmlHelper.GetStringAttribute(xr, "Text", string.Empty).Split('\t');
                            HeaderLeft = str[0];
                            HeaderCenter = (str.Length > 1) ? str[1] : string.Empty;
                            HeaderRight = (str.Length > 2) ? str[2] : string.Empty;
                            ShowHeaderSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);
                            break;

                        // Footer element
                        case "Footer":
                            string[] str2 = XmlHelper.GetStringAttribute(xr, "Text", string.Empty).Split('\t');
                            FooterLeft = str2[0];
                            FooterCenter = (str2.Length > 1) ? str2[1] : string.Empty;
                            FooterRight = (str2.Length > 2) ? str2[2] : string.Empty;
                            ShowFooterSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);
                            break;
                        
                        // Grid element
                        case "Grid":
                            // Defaults when the attribute is missing: the grid and chart are shown
                            // and the raw data is not.
                            IncludeGrid = XmlHelper.GetBoolAttribute(xr, "ShowGrid", true);
                            // A mode number that cannot be read keeps the current GridScale.
                            try { GridScale = (GridScaleMode)XmlHelper.GetIntAttribute(xr, "GridOptions", (int)GridScaleMode.PageWidth); }
                            catch { }
                            break;
                        
                        // Chart element
                        case "Chart":
                            IncludeChart = XmlHelper.GetBoolAttribute(xr, "ShowChart", true);
                            var chartFillsPage = XmlHelper.GetBoolAttribute(xr, "ChartFillsPage", true);
                            // The chart keeps one flag, not a mode number. A missing attribute
                            // defaults to filling the page.
                            ChartScale = chartFillsPage ? GridScaleMode.SinglePage : GridScaleMode.ActualSize;
                            break;

                        // RawData element
                        case "RawData":
                            IncludeRawData = XmlHelper.GetBoolAttribute(xr, "ShowRawData", false);
                            try { RawDataScale = (GridScaleMode)XmlHelper.GetIntAttribute(xr, "RawDataOptions", (int)GridScaleMode.PageWidth); }
                            catch { }
                            break;
                        
                        // Page settings
                        case "PageSettings":
                            try
                            {
                                var mgn = XmlHelper.GetStringAttribute(xr, "Margins", null).Split(',');
                                // The fields come back in the order WriteXml saves them: Left,
                                // Right, Top, Bottom. That is why mgn[1] goes to Right and mgn[2]
                                // to Top. If the attribute is missing, has fewer than four parts
                                // or holds a non-integer, the empty catch keeps the previous
                                // Margin.
                                Margin = new Thickness(int.Parse(mgn[0]) * 0.96, int.Parse(mgn[2]) * 0.96, int.Parse(mgn[1]) * 0.96, int.Parse(mgn[3]) * 0.96);
                            }
                            catch {  }
                            break;
                    }
                }

                // check for end of valid nodes
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "PivotPrintDocument")
                {
                    break;
                }
            }
        }
        #endregion
    }
}
