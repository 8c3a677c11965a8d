namespace BELVIVAN.Olap
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Documents;

	/// <summary>
	/// Handles printing C1OlapPage.
	/// </summary>
	public class PrintManager
	{
		/// <summary>
		/// Fields hold the current print job's inputs so the page-building helpers can read them.
		/// </summary>
		ReportOptions _reportOptions;
		/// <summary>
		/// Rebuilt on every Print call from the current options and data.
		/// </summary>
		List<PrintPageTemplate> _pages;
		C1OlapPage _olapPage;
		C1OlapPanel _olapPanel;
		C1OlapGrid _olapGrid;
		C1OlapChart _olapChart;
        BELVIVAN.FlexGrid.C1FlexGrid _rawDataGrid;
		/// <summary>
		/// Page counter read by GetHeaderFooter while headers are stamped; it is reset whenever
		/// the pages are built.
		/// </summary>
		int _currentPage;
		Thickness _margin;

        /// <summary>
        /// Print C1OlapPage.
        /// </summary>
        /// <param name="olapPage">Specifies the C1OlapPage object to print.</param>
        /// <param name="reportOptions">Specifies the report options to use.</param>
		public void Print(C1OlapPage olapPage, ReportOptions reportOptions)
        {
            Print(olapPage.OlapPanel, reportOptions, olapPage.OlapGrid, olapPage.OlapChart, olapPage.RawDataGrid);
        }

        /// <summary>
        /// Print C1OlapPanel.
        /// </summary>
        /// <param name="olapPanel">Specifies the C1OlapPanel object to print.</param>
        /// <param name="reportOptions">Specifies the report options to use.</param>
        /// <param name="olapGrid">Specifies the C1OlapGrid object to print. If null, no data grid will be printed.</param>
        /// <param name="olapChart">Specifies the C1OlapChart object to print. If null, no chart will be printed.</param>
        /// <param name="olapRawDataGrid">Specifies the C1FlexGrid object to print raw data. If null, no raw data will be printed.</param>
        public void Print(C1OlapPanel olapPanel, ReportOptions reportOptions, C1OlapGrid olapGrid = null, C1OlapChart olapChart = null, BELVIVAN.FlexGrid.C1FlexGrid olapRawDataGrid= null)
		{
			// Extra 15 horizontal and 45 vertical around the user margin leave room for header and
			// footer text; e.g. a margin of 20 gives 35 left/right and 65 top/bottom.
			_margin = new Thickness(reportOptions.Margin.Left + 15, reportOptions.Margin.Top + 45, reportOptions.Margin.Right + 15, reportOptions.Margin.Bottom + 45);

            _olapPanel = olapPanel;
            _reportOptions = reportOptions;
            _olapGrid = olapGrid;
            _olapChart = olapChart;
            _rawDataGrid = olapRawDataGrid;

			// show print dialog
			var dlg = new PrintDialog();
			if (dlg.ShowDialog() == true)
			{
				// get size avail to print
				var pageSize = new Size(dlg.PrintableAreaWidth, dlg.PrintableAreaHeight);

				_pages = null;
				if(_pages == null)
				{
					// build the pages
					_currentPage = 0;
					_pages = new List<PrintPageTemplate>();
                    if (_reportOptions.IncludeGrid)
                    {
                        // Page order is summary grid, then chart, then raw data.
                        _pages.AddRange(GetGridPageImages(pageSize, false));
                    }
					
						if(_reportOptions.IncludeChart && _olapChart != null)
						{
							_pages.Add(GetChartPageImages(pageSize));
						}
                        if (_reportOptions.IncludeRawData)
                        {
                            _pages.AddRange(GetGridPageImages(pageSize, true));
                        }
				}
				// Headers are stamped after all pages exist so &[PageCount] sees the final total;
				// _currentPage drives &[Page].
				foreach(var pt in _pages)
				{
					SetHeader(pt);
					_currentPage++;
				}

				// print the report
				if(_pages.Count > 0)
				{
					// The paginator arranges each page to the full printable size; the templates
					// apply the margins.
					dlg.PrintDocument(new OlapPagePaginator(pageSize, _pages), "C1Olap");
				}
			}
		}

		//--------------------------------------------------------------------

		List<PrintPageTemplate> GetGridPageImages(Size pageSize, bool isRawDataGrid)
		{
            Size gridPageSize = pageSize;
            // Grid content gets the page minus both margin and padding, since the template applies
            // both around it.
            gridPageSize.Width -= (_margin.Left + _margin.Right + _reportOptions.Padding.Left + _reportOptions.Padding.Right);
            gridPageSize.Height -= (_margin.Top + _margin.Bottom + _reportOptions.Padding.Top + _reportOptions.Padding.Bottom);

			// get pages
			var pages = new List<PrintPageTemplate>();
            // Chooses the scale for the Stretch mapping; the same option is passed to
            // GetPageImages below.
            BELVIVAN.FlexGrid.ScaleMode gridScale = isRawDataGrid ? _reportOptions.RawDataScale : _reportOptions.GridScale;
			// A missing grid yields no pages instead of failing; 100 is passed to GetPageImages
			// unchanged.
			foreach(var child in isRawDataGrid ? _rawDataGrid == null ? new List<FrameworkElement>() : _rawDataGrid.GetPageImages(_reportOptions.RawDataScale, gridPageSize, 100) : _olapGrid == null ? new List<FrameworkElement>() : _olapGrid.GetPageImages(_reportOptions.GridScale, gridPageSize, 100))
			{
				var pt = new PrintPageTemplate();
				// The Border parents the template so it is inside a visual tree when laid out for
				// printing.
				var border = new Border { Child = pt };
				pt.Margin = _margin;
                pt.Padding = _reportOptions.Padding;
                pt.Content = child;

				// set Stretch property of PrintPageTemplate
                switch (gridScale)
				{
                    // Fit keeps aspect ratio, Stretch fills both axes, anything else prints at
                    // natural size.
                    case BELVIVAN.FlexGrid.ScaleMode.Fit: pt.Stretch = Stretch.Uniform; break;
                    case BELVIVAN.FlexGrid.ScaleMode.Stretch: pt.Stretch = Stretch.Fill; break;
					default: pt.Stretch = Stretch.None; break;
				}
				// collect result
				pages.Add(pt);
			}

			// done
			return pages;
		}

		PrintPageTemplate GetChartPageImages(Size pageSize)
		{
            Size chartPageSize = pageSize;
            chartPageSize.Width -= (_margin.Left + _margin.Right + _reportOptions.Padding.Left + _reportOptions.Padding.Right);
            chartPageSize.Height -= (_margin.Top + _margin.Bottom + _reportOptions.Padding.Top + _reportOptions.Padding.Bottom);

			var pt = new PrintPageTemplate();
			var border = new Border { Child = pt };
			pt.Margin = _margin;
            pt.Padding = _reportOptions.Padding;
            pt.Content = GetChartPageImage(_olapChart, chartPageSize);

            // Any chart scale other than Fit stretches, unlike grids where other modes keep
            // natural size.
            if (_reportOptions.ChartScale == BELVIVAN.FlexGrid.ScaleMode.Fit)
            {
                pt.Stretch = Stretch.Uniform;
            }
            else
            {
                pt.Stretch = Stretch.Fill;
            }

			// done
			return pt;
		}

        void SetHeader(PrintPageTemplate pageTemplate)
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
        /// Prints a fresh chart built from the original's settings, since the on-screen chart
        /// already has a visual parent.
        /// </summary>
        C1OlapChart GetChartPageImage(C1OlapChart chart, System.Windows.Size chartSize)
        {
            C1OlapChart newChart = new C1OlapChart();

            // Put the original chart in the visual tree to make the default template be applied.
            if (chart._elementChart == null)
            {
                chart.ApplyTemplate();
                chart._elementChart.Arrange(new Rect(0, 0, chartSize.Width, chartSize.Height));
            }

            // Create a fake "object copy" of the original chart, this is to avoid throwing an exception
            // "Specified Visual is already a child of another Visual or the root of a CompositionTarget."
            CopyPropertyValues(chart, newChart);
            // Hash suffix keeps the copy's name distinct from the original.
            newChart.Name = chart.Name + newChart.GetHashCode().ToString();
            newChart.Width = chartSize.Width;
            newChart.Height = chartSize.Height;
            newChart.ApplyTemplate();

            CopyPropertyValues(chart._elementChart, newChart._elementChart);
            // Re-applies grid placement to the copied parts after property copying.
            newChart._elementChart.SetValue(Grid.RowProperty, 1);

            CopyPropertyValues(chart._elementLegend, newChart._elementLegend);
            // The legend binds to the copy's chart, not the original's.
            newChart._elementLegend.DataContext = newChart._elementChart;
            newChart._elementLegend.SetValue(Grid.ColumnProperty, 1);
            newChart._elementLegend.SetValue(Grid.RowProperty, 1);

            CopyPropertyValues(chart._elementTitle, newChart._elementTitle);
            newChart._elementTitle.SetValue(Grid.ColumnSpanProperty, 2);
            newChart.UpdateChart();
            newChart._elementChart.Arrange(new Rect(0, 0, chartSize.Width, chartSize.Height));

            return newChart;
        }

        
        /// <summary>
        /// Shallow reflection copy of every writable, non-indexed property; names, resources, data
        /// sources and selection are skipped because they cannot be shared or would duplicate
        /// content.
        /// </summary>
        void CopyPropertyValues(object source, object target)
        {
            var properties = source.GetType().GetProperties();

            foreach (var sourceProperty in properties)
            {
                if (sourceProperty.CanWrite
                    && sourceProperty.GetIndexParameters().Length == 0 // Not Items[int]
                    && sourceProperty.Name != "Name"
                    && sourceProperty.Name != "Resources"
                    && sourceProperty.Name != "ItemsSource"
                    && sourceProperty.Name != "Selection"
                    && sourceProperty.Name != "Data"
                    && sourceProperty.Name != "View"
                    )
                {
                    // Properties that reject the value are ignored so one failure does not stop
                    // the rest.
                    try
                    {
                        sourceProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
                    }
                    catch
                    {
                        // do nothing.
                    }
                }
            }
        }

		/// <summary>
		/// Replaces the &amp;[...] tokens; null or empty text is returned unchanged.
		/// </summary>
		string GetHeaderFooter(string content)
		{
            string retStr = content;

			// handle content
			if (!string.IsNullOrEmpty(retStr))
			{
                // _currentPage is zero-based, so the first page prints as 1.
                retStr = retStr.Replace("&[Page]", (_currentPage + 1).ToString()); // current page number
                retStr = retStr.Replace("&[Date]", DateTime.Today.ToShortDateString()); // current date
                retStr = retStr.Replace("&[Time]", DateTime.Now.ToShortTimeString()); // current time
                if (_olapPanel != null) retStr = retStr.Replace("&[ViewTitle]", _olapPanel.OlapEngine.GetViewTitle()); // view title
                // Correct only because headers are set after _pages is complete.
                retStr = retStr.Replace("&[PageCount]", _pages.Count.ToString()); // page count
			}
            return retStr;
		}
	}

	//--------------------------------------------------------------------
	// OlapPagePaginator
	internal class OlapPagePaginator : DocumentPaginator
	{
		Size _pageSize;
		List<PrintPageTemplate> _pages;

		public OlapPagePaginator(Size pageSize, List<PrintPageTemplate> pages)
		{
			_pageSize = pageSize;
			_pages = pages;
		}

		public override DocumentPage GetPage(int pageNumber)
		{
			// pageNumber is zero-based and must be below PageCount.
			var pt = _pages[pageNumber];
			// Layout is forced before arranging so the page renders at the full printable size.
			pt.UpdateLayout();
			pt.Arrange(new Rect(0, 0, _pageSize.Width, _pageSize.Height));
			return new DocumentPage(pt);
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
			get { return _pageSize; }
			// Page size is fixed at construction.
			set { throw new NotSupportedException(); }
		}
		public override bool IsPageCountValid
		{
			// All pages are prebuilt, so the count is always final.
			get { return true; }
		}
	}
}
