/*
 * Turns a Gantt view's grid and chart into a list of printable pages, then either sends them to
 * the system print dialog or hands them to the view's preview dialog. Each public entry stores the
 * options on the view. PreparePrint then checks the date range and fills the shared fields,
 * CreateContentPageSize subtracts margins, padding and a legend band, and PrintPages picks a
 * layout. That layout cuts cloned grid and chart visuals into page-sized tiles using negative
 * margins and clips. Each layout must set _pageCount before its first SetPrintPage call, because
 * every page's header, footer and legend text is expanded there together with the running
 * _currentPage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using BELVIVAN.Grid;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    
    
    /// <summary>
    /// Keeps the state of one run in fields, so an instance builds one page list at a time. Each
    /// Print or Preview call resets that state through PreparePrint, and PrintPages replaces _pages
    /// with a new list.
    /// </summary>
    public class PrintManager
    {
        /// <summary>
        /// One-based number of the page whose text is being expanded. PreparePrint resets it to 0
        /// and SetPrintPageText raises it before each page, the legend page included, so the first
        /// page reads 1.
        /// </summary>
        private int _currentPage;

        
        /// <summary>
        /// Total pages of the run, substituted for &amp;[PageCount]. Each layout method sets it
        /// before building any page and adds one when PrintType is LegendLastPage.
        /// </summary>
        private int _pageCount;

        /// <summary>
        /// Options of the current run. SetPrintPage clones them for every page, so replacing the
        /// text symbols never alters these templates.
        /// </summary>
        private ReportOptions _reportOptions;

        /// <summary>
        /// Pages in print order. The print path passes them to GanttViewPaginator and the preview
        /// path to the view's preview dialog.
        /// </summary>
        private List<PrintPageTemplate> _pages;

        /// <summary>
        /// View whose Grid and Chart are cloned into tiles; set by PreparePrint.
        /// </summary>
        private RenvaLin _view;

        /// <summary>
        /// StartDate moved one day earlier by PreparePrint; GetChartViewPrintRange turns it into
        /// the left x of the printed chart span.
        /// </summary>
        private DateTime _start;

        
        /// <summary>
        /// EndDate moved one day later by PreparePrint; GetChartViewPrintRange turns it into the
        /// right x of the printed chart span.
        /// </summary>
        private DateTime _end;

        
        /// <summary>
        /// Print the GanttView.
        /// </summary>
        /// <param name="view"><see cref="T:BELVIVAN.GanttView.RenvaLin" /> object.</param>
        /// <param name="reportOptions">the ReportOptions.</param>
        public void Print(RenvaLin view, ReportOptions reportOptions)
        {
            // The options are kept on the view; the overload that takes only a PrintType later
            // reuses them from there.
            view._report = reportOptions;
            InternalPrint(view, reportOptions);
        }

        
        /// <summary>
        /// Print the GanttView .
        /// </summary>
        /// <param name="view"><see cref="T:BELVIVAN.GanttView.RenvaLin" /> object.</param>
        /// <param name="type"><see cref="T:BELVIVAN.GanttView.PrintType" /> object.</param>
        public void Print(RenvaLin view, PrintType type)
        {
            // Relies on view._report already holding options, for example from an earlier call of
            // another overload. Only PrintType is replaced before printing with them.
            view._report.PrintType = type;
            InternalPrint(view, view._report);
        }

        
        /// <summary>
        /// Print the GanttView.
        /// </summary>
        /// <param name="view"><see cref="T:BELVIVAN.GanttView.RenvaLin" /> object.</param>
        /// <param name="reportOptions">the ReportOptions.</param>
        /// <param name="fileName">the file name storing the style of report content.</param>
        public void Print(RenvaLin view, ReportOptions reportOptions, string fileName)
        {
            // A style file that fails to load, or that yields no template, ends the call here:
            // nothing is printed and view._report keeps its previous options, since
            // LoadCustomerStyle has already shown the error.
            if (LoadCustomerStyle(reportOptions, fileName))
            {
                view._report = reportOptions;
                InternalPrint(view, view._report);
            }
        }

        
        /// <summary>
        ///       Show the print preview for GanttView.
        /// </summary>
        /// <param name="view"><see cref="T:BELVIVAN.GanttView.RenvaLin" /> object.</param>
        /// <param name="reportOptions">the ReportOptions.</param>
        public void Preview(RenvaLin view, ReportOptions reportOptions)
        {
            // Same storage as in Print, so later calls on the view see the options used for this
            // preview.
            view._report = reportOptions;
            InternalPreview(view, reportOptions);
        }

        
        /// <summary>
        ///       Show the print preview for GanttView.
        /// </summary>
        /// <param name="view"><see cref="T:BELVIVAN.GanttView.RenvaLin" /> object.</param>
        /// <param name="reportOptions">the ReportOptions.</param>
        /// <param name="fileName">the file name storing the style of report content.</param>
        public void Preview(RenvaLin view, ReportOptions reportOptions, string fileName)
        {
            // As in the printing overload, a style that does not load stops the preview before the
            // view's options are replaced.
            if (LoadCustomerStyle(reportOptions, fileName))
            {
                view._report = reportOptions;
                InternalPreview(view, view._report);
            }
        }

        /// <summary>
        /// Reads a ControlTemplate from the file and stores it as CustomerStyle, which
        /// CreatePrintElement and CreateMixedPrintElement apply when PrintType is Customer. Returns
        /// true only when a template was obtained; each failure shows a message box first.
        /// </summary>
        private bool LoadCustomerStyle(ReportOptions reportOptions, string fileName)
        {
            ControlTemplate? ct = null;

            // Any exception from opening or parsing, such as a missing file under FileMode.Open,
            // is shown with its own message and reported as failure. The using declaration closes
            // the stream on both paths.
            try
            {
                using Stream stream = new FileStream(fileName, FileMode.Open);
                ct = XamlUtil.GetCustomerPrintStyle(stream);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // A parse that returns null leaves CustomerStyle untouched and asks the user to load a
            // style instead.
            if (ct != null)
            {
                reportOptions.CustomerStyle = ct;
            }
            else
            {
                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Error_LoadCustomStyleAlert", "Please load the custom style."), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return ct != null;
        }

        /// <summary>
        /// Runs the real printer path: validate the range, ask for a printer, size the content
        /// area, build the pages and print them as one document.
        /// </summary>
        private void InternalPrint(RenvaLin view, ReportOptions reportOptions)
        {
            if (!PreparePrint(view, reportOptions))
            {
                return;
            }
            PrintDialog printDialog = new PrintDialog();
            // ShowDialog returns a nullable bool, and a cancelled dialog gives false, so the call
            // then ends without printing.
            if (printDialog.ShowDialog().Value)
            {
                // Pages are built for the area left inside the margins, padding and legend band,
                // while the paginator gets the whole printable area as its page size.
                var size = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
                Size contentPageSize = CreateContentPageSize(size);
                // When the settings leave no usable area, the view's own print dialog is reopened
                // with the same options so they can be changed.
                if (ValidatePrintSettings(contentPageSize))
                {
                    // Any exception from building the tiles or from PrintDocument is caught and
                    // replaced by one generic error message.
                    try
                    {
                        PrintPages(contentPageSize);
                        printDialog.PrintDocument(new GanttViewPaginator(size, _pages), "");
                    }
                    catch
                    {
                        MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Error_CannotPrint", "Can not print"), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    view.ShowPrintDialog(reportOptions);
                }
            }
        }

        /// <summary>
        /// Builds the same pages as InternalPrint for a fixed 816 by 1056 page, without a printer
        /// dialog, and shows them in the view's preview dialog.
        /// </summary>
        private void InternalPreview(RenvaLin view, ReportOptions reportOptions)
        {
            if (!PreparePrint(view, reportOptions))
            {
                return;
            }
            var size = new Size(816, 1056);
            Size contentPageSize = CreateContentPageSize(size);
            if (ValidatePrintSettings(contentPageSize))
            {
                PrintPages(contentPageSize);
                // Content is laid out for the reduced size, but every page element is then given
                // the full preview page size, matching the size the print path gives its
                // paginator.
                foreach (FrameworkElement page in _pages)
                {
                    page.Width = size.Width;
                    page.Height = size.Height;
                }

                _view.ShowPrintPreviewDialog(_pages);
            }
        }

        /// <summary>
        /// Checks that the requested dates overlap the chart and, if so, stores the view and
        /// options for the run. Returns false, after a message, without touching any field when
        /// they do not.
        /// </summary>
        private bool PreparePrint(RenvaLin view, ReportOptions reportOptions)
        {
            if (!reportOptions.PrintEntrieProject)
            {
                // A start at or after MaxDate, or an end at or before MinDate, leaves nothing to
                // print. The check is skipped when the whole project is printed.
                if (reportOptions.StartDate >= view.Chart.MaxDate || reportOptions.EndDate <= view.Chart.MinDate)
                {
                    MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Error_OutDateRange", "Can not print start date greate than ganttview end date or end date less than ganttview start date."), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            _view = view;
            // Resetting here keeps page numbers from running on across repeated calls on the same
            // instance.
            _currentPage = 0;
            _reportOptions = reportOptions;
            // Widening by one day on each side makes the printed chart span start a day before
            // StartDate and end a day after EndDate.
            _start = _reportOptions.StartDate.AddDays(-1.0);
            _end = _reportOptions.EndDate.AddDays(1.0);
            return true;
        }

        /// <summary>
        /// Fills _pages. Without IsAdjust, FitType picks a one-page, row-split or column-split
        /// layout that stretches or squeezes the content. With IsAdjust, the content is scaled
        /// uniformly by Scaling and cut into tiles in both directions, with or without repeated
        /// grid columns.
        /// </summary>
        private void PrintPages(Size printSize)
        {
            _pages = new List<PrintPageTemplate>();

            // Horizontal span of the chart to print, in chart x units; only the Left and Right of
            // the Thickness are used, as the two x positions.
            Thickness chartViewPrintRange = GetChartViewPrintRange();

            if (!_reportOptions.IsAdjust)
            {
                switch (_reportOptions.FitType)
                {
                    case FitType.FitFill:
                        PrintFitFill(chartViewPrintRange, printSize);
                        break;
                    case FitType.FitHorizontal:
                        PrintFitHorizontal(chartViewPrintRange, printSize);
                        break;
                    case FitType.FitVertial:
                        PrintFitVertial(chartViewPrintRange, printSize);
                        break;
                }
            }
            else
            {
                // Repeated columns need a positive count; with zero the plain tiling below is
                // used.
                if (_reportOptions.IsPrintRepeatly && _reportOptions.NumberOfRepeatColumns > 0)
                {
                    PrintRepeat(chartViewPrintRange, printSize);
                }
                else
                {
                    FrameworkElement[,] gridViewContents = CreateGridViewContents(printSize);
                    // Printed width of the last column slice of the grid, after Scaling. The page
                    // width left beside it receives the start of the chart. Example: page 696
                    // wide, grid 900 wide, Scaling 1: grid breaks are 0, 696, 900, so the last
                    // slice is 204 wide and 492 remain.
                    double num = ((gridViewContents.Length > 0) ? (_reportOptions.IsAdjust ? (gridViewContents[gridViewContents.GetLength(0) - 1, gridViewContents.GetLength(1) - 1].Width * _reportOptions.Scaling) : gridViewContents[gridViewContents.GetLength(0) - 1, gridViewContents.GetLength(1) - 1].Width) : 0.0);
                    double num2 = ((gridViewContents.Length > 0) ? (printSize.Width - num) : 0.0);
                    // A leftover narrower than 24 is dropped, so the chart then begins on a page
                    // of its own instead of beside the grid's last slice.
                    if (num2 < 24.0)
                    {
                        num2 = 0.0;
                    }
                    FrameworkElement[,] chartViewContents = CreateChartViewContents(printSize, chartViewPrintRange, num2);
                    SetPrintPages(gridViewContents, chartViewContents, printSize, num2);
                }
            }

            // The legend page has no content and is built last. It still goes through
            // SetPrintPageText, so it gets the next page number, which is why every layout counts
            // it in _pageCount.
            if (!_reportOptions.PrintType.Equals(PrintType.LegendLastPage))
            {
                return;
            }
            ReportOptions reportOptions = _reportOptions.Clone();
            SetPrintPageText(reportOptions);
            PrintPageTemplate item = new PrintPageTemplate(reportOptions, isLastPage: true);
            item.UpdateLegendInfo(_view);
            _pages.Add(item);
        }

        /// <summary>
        /// Puts everything on one page: the printable grid columns beside the chart span, each axis
        /// scaled on its own to the page. Example: grid 400 wide, span 200 to 1800, grid 3000 tall,
        /// page 696 by 842: content is 2000 by 3000, scaleX 0.348, scaleY about 0.28.
        /// </summary>
        private void PrintFitFill(Thickness range, Size printSize)
        {
            GridCellRange gridViewPrintCellRange = GetGridViewPrintCellRange();
            FrameworkElement frameworkElement = _view.Grid.GetClone(gridViewPrintCellRange);
            // The chart is cloned with all its rows and columns; the clip below narrows it to the
            // date span.
            GridCellRange cellRange = new GridCellRange(0, 0, _view.Chart.Rows.Count - 1, _view.Chart.Columns.Count - 1);
            FrameworkElement frameworkElement2 = _view.Chart.GetClone(cellRange);
            Size size = new Size(((gridViewPrintCellRange == EmptyCellRange) ? 0.0 : frameworkElement.Width) + (range.Right - range.Left), _view.Grid.TotalHeight);
            double scaleX = printSize.Width / size.Width;
            double scaleY = printSize.Height / size.Height;
            // The scale factors come from the real content size first. Only then is the layout
            // size raised to at least the page size, so a view smaller than the page is enlarged
            // to fill it.
            size.Height = Math.Max(printSize.Height, size.Height);
            size.Width = Math.Max(printSize.Width, size.Width);
            _pageCount = (_reportOptions.PrintType.Equals(PrintType.LegendLastPage) ? 2 : 1);
            // Shifting the chart clone left by range.Left and clipping it to the span makes the
            // first printed date start at the left edge of the chart area.
            frameworkElement2.Margin = new Thickness(0.0 - range.Left, 0.0, 0.0, 0.0);
            frameworkElement2.Clip = CreateClip(range.Left, 0.0, range.Right - range.Left, _view.Grid.TotalHeight);
            // With no grid columns selected, the page holds the chart alone; otherwise grid and
            // chart share it.
            PrintPageContent printPageContent = ((!(gridViewPrintCellRange == EmptyCellRange)) ? CreateMixedPrintElement(frameworkElement, frameworkElement2, size) : CreatePrintElement(frameworkElement2, size));
            printPageContent.RenderTransform = new ScaleTransform(scaleX, scaleY);
            PrintPageTemplate item = SetPrintPage(printPageContent);
            _pages.Add(item);
        }

        /// <summary>
        /// Splits grid and chart together into horizontal bands one page tall and squeezes each
        /// band's width so grid columns plus chart span fit the page. Heights stay unscaled.
        /// </summary>
        private void PrintFitHorizontal(Thickness range, Size printSize)
        {
            GridCellRange gridViewPrintCellRange = GetGridViewPrintCellRange();
            GridCellRange cellRange = new GridCellRange(0, 0, _view.Chart.Rows.Count - 1, _view.Chart.Columns.Count - 1);
            // Break positions down the grid, for example 0, 842, 1684, 2000 for a grid 2000 tall
            // on pages 842 tall, giving three bands.
            List<double> list = BreakRows(_view.Grid.TotalHeight, printSize.Height);
            // One page per band, which is one less than the break count, plus the legend page when
            // asked for.
            _pageCount = (_reportOptions.PrintType.Equals(PrintType.LegendLastPage) ? list.Count : (list.Count - 1));
            for (int i = 0; i < list.Count - 1; i++)
            {
                // The negative top margin lifts the band to the page top, and the clip, set in the
                // clone's own coordinates, hides everything outside it. Grid and chart use the
                // same band, so each row stays beside its bars.
                Thickness marginOffset = new Thickness(0.0, 0.0 - list[i], 0.0, 0.0);
                FrameworkElement frameworkElement = _view.Grid.GetClone(gridViewPrintCellRange);
                frameworkElement.Margin = marginOffset;
                frameworkElement.Clip = CreateClip(0.0, list[i], frameworkElement.Width, list[i + 1] - list[i]);
                FrameworkElement frameworkElement2 = _view.Chart.GetClone(cellRange);
                frameworkElement2.Margin = new Thickness(0.0 - range.Left, 0.0 - list[i], 0.0, 0.0);
                frameworkElement2.Clip = CreateClip(range.Left, list[i], range.Right - range.Left, list[i + 1] - list[i]);
                Size size = new Size(((gridViewPrintCellRange == EmptyCellRange) ? 0.0 : frameworkElement.Width) + (range.Right - range.Left), _view.Grid.TotalHeight);
                // scaleX is taken from the full content width before the size is raised to the
                // page size, so narrow content is widened to fill the page.
                double scaleX = printSize.Width / size.Width;
                size.Height = Math.Max(printSize.Height, size.Height);
                size.Width = Math.Max(printSize.Width, size.Width);
                PrintPageContent printPageContent = ((!(gridViewPrintCellRange == EmptyCellRange)) ? CreateMixedPrintElement(frameworkElement, frameworkElement2, size) : CreatePrintElement(frameworkElement2, size));
                printPageContent.RenderTransform = new ScaleTransform(scaleX, 1.0);
                PrintPageTemplate item = SetPrintPage(printPageContent);
                _pages.Add(item);
            }
        }

        /// <summary>
        /// Squeezes the full chart height onto one page and splits the content by width into pages.
        /// In the repeat case, the first chart slice follows one grid column range and every later
        /// slice follows the repeated range.
        /// </summary>
        private void PrintFitVertial(Thickness range, Size printSize)
        {
            Size size = new Size(printSize.Width, _view.Chart.TotalHeight);
            // Single vertical factor for every page. Example: chart 2000 tall on a page 842 tall
            // gives 0.421.
            double num = printSize.Height / size.Height;
            size.Height = Math.Max(printSize.Height, size.Height);
            size.Width = Math.Max(printSize.Width, size.Width);
            List<FrameworkElement> list = new List<FrameworkElement>();
            // Repeat mode: every chart slice after the first is preceded again by the repeated
            // grid columns.
            if (_reportOptions.IsPrintRepeatly && _reportOptions.NumberOfRepeatColumns > 0)
            {
                // Index 0 is the grid range printed with the first chart slice, index 1 the range
                // printed with every later slice.
                GridCellRange[] gridViewRepeatPrintCellRanges = GetGridViewRepeatPrintCellRanges();
                double[] array = new double[gridViewRepeatPrintCellRanges.Length];
                List<double>[] array2 = new List<double>[gridViewRepeatPrintCellRanges.Length];
                // For each range, computes the grid column breaks and the page width left beside
                // its last slice. An empty range keeps an empty break list and a leftover of 0.
                for (int num3 = 0; num3 < gridViewRepeatPrintCellRanges.Length; num3++)
                {
                    double num4 = printSize.Width;
                    List<double> list2 = new List<double>();
                    if (gridViewRepeatPrintCellRanges[num3] != EmptyCellRange)
                    {
                        list2 = BreakColumns(printSize.Width, new Thickness
                        {
                            Left = 0.0,
                            Right = _view.Grid.GetWidthByCellRange(gridViewRepeatPrintCellRanges[num3])
                        });
                        num4 = (_reportOptions.IsAdjust ? (list2[list2.Count - 1] * _reportOptions.Scaling) : list2[list2.Count - 1]);
                    }

                    double num5 = printSize.Width - num4;
                    if (num5 < 24.0)
                    {
                        num5 = 0.0;
                    }

                    array2[num3] = list2;
                    array[num3] = num5;
                }

                double num2 = range.Left;
                double num6 = range.Right;
                GridCellRange cellRange = new GridCellRange(0, 0, _view.Chart.Rows.Count - 1, _view.Chart.Columns.Count - 1);
                List<double> list3 = new List<double>();
                list3.Add(range.Left);
                // The first chart slice fills the leftover of range 0, or a full page when there
                // is none; later slices use the leftover of range 1 once, then full-page steps.
                // Example: span 0 to 3000, page 700, leftovers 300 and 0: breaks 0, 300, 1000,
                // 1700, 2400, 3000.
                double num7 = ((array[0] != 0.0) ? array[0] : printSize.Width);
                double num8 = Math.Min(num2 + num7, num6);
                list3.Add(num8);
                num2 = num8;
                // If the first slice already reaches the end of the span, the chart needs no
                // further breaks.
                if (num2 < num6)
                {
                    num7 = ((array[1] != 0.0) ? array[1] : printSize.Width);
                    double num9 = Math.Min(num2 + num7, num6);
                    if (num9 != 0.0)
                    {
                        list3.Add(num9);
                    }

                    for (int num10 = 0; num10 < (int)((range.Right - num9) / num7); num10++)
                    {
                        list3.Add((double)(num10 + 1) * num7 + num9);
                    }

                    if (range.Right - num9 > 0.0)
                    {
                        list3.Add(range.Right);
                    }
                }

                for (int num11 = 0; num11 < list3.Count - 1; num11++)
                {
                    // Each chart slice is a full clone shifted and clipped to its x range and
                    // squeezed vertically by the common factor.
                    FrameworkElement frameworkElement = _view.Chart.GetClone(cellRange);
                    frameworkElement.Margin = new Thickness(0.0 - list3[num11], 0.0, 0.0, 0.0);
                    frameworkElement.Clip = CreateClip(list3[num11], 0.0, list3[num11 + 1] - list3[num11], frameworkElement.Height);
                    frameworkElement.HorizontalAlignment = HorizontalAlignment.Left;
                    frameworkElement.VerticalAlignment = VerticalAlignment.Top;
                    frameworkElement.RenderTransform = new ScaleTransform(1.0, num);
                    list.Add(frameworkElement);
                }

                // A break list is one longer than its slice count. So this equals the grid pages
                // of range 0 plus one chart page when the chart has its own page, and just the
                // grid pages when it shares the last one. Every later chart slice repeats this
                // with range 1.
                int num12 = (int)((array[0] == 0.0) ? array2[0].Count : (array2[0].Count - 1));
                int num13 = (int)((array[1] == 0.0) ? ((list.Count - 1) * array2[1].Count) : ((list.Count - 1) * (array2[1].Count - 1)));
                // The maximum keeps at least one page per chart slice, which is all there is when
                // no grid columns are printed.
                _pageCount = Math.Max(num12 + num13, list.Count);
                PrintType printType = _reportOptions.PrintType;
                if (printType.Equals(PrintType.LegendLastPage))
                {
                    _pageCount++;
                }
                for (int num14 = 0; num14 < list.Count; num14++)
                {
                    // The first chart slice pairs with range 0, every later one with range 1.
                    int num15 = ((num14 != 0) ? 1 : 0);
                    GridCellRange gridCellRange = gridViewRepeatPrintCellRanges[num15];
                    List<double> list4 = array2[num15];
                    double num16 = array[num15];
                    List<FrameworkElement> list5 = new List<FrameworkElement>();
                    if (!(gridCellRange == EmptyCellRange))
                    {
                        for (int num17 = 0; num17 < list4.Count - 1; num17++)
                        {
                            FrameworkElement frameworkElement2 = _view.Grid.GetClone(gridCellRange);
                            frameworkElement2.Margin = new Thickness(0.0 - list4[num17], 0.0, 0.0, 0.0);
                            frameworkElement2.Clip = CreateClip(list4[num17], 0.0, list4[num17 + 1] - list4[num17], frameworkElement2.Height);
                            frameworkElement2.HorizontalAlignment = HorizontalAlignment.Left;
                            frameworkElement2.VerticalAlignment = VerticalAlignment.Top;
                            frameworkElement2.RenderTransform = new ScaleTransform(1.0, num);
                            list5.Add(frameworkElement2);
                        }
                    }

                    for (int num18 = 0; num18 < list5.Count; num18++)
                    {
                        // Each grid slice gets its own page, except the last, which also carries
                        // the chart slice when there is leftover room.
                        PrintPageContent printPageContent = ((num18 != list5.Count - 1) ? CreatePrintElement(list5[num18], printSize) : ((!(num16 == 0.0)) ? CreateMixedPrintElement(list5[num18], list[num14], printSize) : CreatePrintElement(list5[num18], printSize)));
                        PrintPageTemplate item = SetPrintPage(printPageContent);
                        _pages.Add(item);
                    }

                    // Without leftover room, the chart slice follows on a page of its own.
                    if (num16 == 0.0)
                    {
                        PrintPageContent printPageContent2 = CreatePrintElement(list[num14], printSize);
                        PrintPageTemplate item2 = SetPrintPage(printPageContent2);
                        _pages.Add(item2);
                    }
                }
            }
            else
            {
                // Non-repeat mode: all grid slices come first, then all chart slices, and the
                // first chart slice may share the last grid page.
                List<FrameworkElement> list6 = new List<FrameworkElement>();
                GridCellRange gridViewPrintCellRange = GetGridViewPrintCellRange();
                GridCellRange cellRange2 = new GridCellRange(0, 0, _view.Chart.Rows.Count - 1, _view.Chart.Columns.Count - 1);
                List<double> list7 = BreakColumns(printSize.Width, new Thickness
                {
                    Left = 0.0,
                    Right = _view.Grid.GetWidthByCellRange(gridViewPrintCellRange)
                });
                // Page width left beside the last grid slice; 0 when no grid columns are printed.
                double num21 = ((gridViewPrintCellRange == EmptyCellRange) ? 0.0 : (printSize.Width - list7[list7.Count - 1]));
                if (num21 < 24.0)
                {
                    num21 = 0.0;
                }

                if (!(gridViewPrintCellRange == EmptyCellRange))
                {
                    for (int num22 = 0; num22 < list7.Count - 1; num22++)
                    {
                        FrameworkElement frameworkElement3 = _view.Grid.GetClone(gridViewPrintCellRange);
                        frameworkElement3.Margin = new Thickness(0.0 - list7[num22], 0.0, 0.0, 0.0);
                        frameworkElement3.Clip = CreateClip(list7[num22], 0.0, list7[num22 + 1] - list7[num22], frameworkElement3.Height);
                        frameworkElement3.HorizontalAlignment = HorizontalAlignment.Left;
                        frameworkElement3.VerticalAlignment = VerticalAlignment.Top;
                        list6.Add(frameworkElement3);
                    }
                }

                // Chart breaks begin with a short slice ending at Left plus the leftover, so it
                // fits beside the last grid slice; later slices are a full page wide. Example:
                // span 200 to 2000, leftover 300, page 800: breaks 200, 500, 1300, 2000.
                double chartViewFixedDeltaWidth = GetChartViewFixedDeltaWidth(range, num21);
                List<double> list8 = BreakColumns(printSize.Width, range, chartViewFixedDeltaWidth);
                for (int num23 = 0; num23 < list8.Count - 1; num23++)
                {
                    FrameworkElement frameworkElement4 = _view.Chart.GetClone(cellRange2);
                    frameworkElement4.Margin = new Thickness(0.0 - list8[num23], 0.0, 0.0, 0.0);
                    frameworkElement4.Clip = CreateClip(list8[num23], 0.0, list8[num23 + 1] - list8[num23], frameworkElement4.Height);
                    frameworkElement4.HorizontalAlignment = HorizontalAlignment.Left;
                    frameworkElement4.VerticalAlignment = VerticalAlignment.Top;
                    list.Add(frameworkElement4);
                }

                // Grid pages plus chart pages, one fewer when the first chart slice rides on the
                // last grid page.
                _pageCount = (num21.Equals(0.0) ? (list6.Count + list.Count) : (list6.Count + list.Count - 1));
                PrintType printType = _reportOptions.PrintType;
                if (printType.Equals(PrintType.LegendLastPage))
                {
                    _pageCount++;
                }
                for (int num24 = 0; num24 < list6.Count; num24++)
                {
                    PrintPageContent printPageContent2 = ((!num24.Equals(list6.Count - 1)) ? CreatePrintElement(list6[num24], size) : ((!num21.Equals(0.0)) ? CreateMixedPrintElement(list6[num24], list[0], size) : CreatePrintElement(list6[num24], size)));
                    // The vertical factor is set on the page content, so grid and chart on a
                    // shared page shrink together.
                    printPageContent2.RenderTransform = new ScaleTransform(1.0, num);
                    PrintPageTemplate item3 = SetPrintPage(printPageContent2);
                    _pages.Add(item3);
                }

                // Starts at 1 when list[0] was already placed beside the last grid slice.
                for (int num25 = num21.Equals(0.0) ? 0 : 1; num25 < list.Count; num25++)
                {
                    PrintPageContent printPageContent3 = CreatePrintElement(list[num25], size);
                    printPageContent3.RenderTransform = new ScaleTransform(1.0, num);
                    PrintPageTemplate item4 = SetPrintPage(printPageContent3);
                    _pages.Add(item4);
                }
            }
        }

        /// <summary>
        /// Tiles grid and chart in both directions at the uniform Scaling, printing repeated grid
        /// columns before every chart column slice after the first. Each row band yields the same
        /// run of pages, so the count is pages per band times the number of bands.
        /// </summary>
        private void PrintRepeat(Thickness range, Size printSize)
        {
            GridCellRange[] gridViewRepeatPrintCellRanges = GetGridViewRepeatPrintCellRanges();
            double[] array = new double[gridViewRepeatPrintCellRanges.Length];
            // Grid row bands, shared by every grid tile array built below.
            List<double> gridRowList = BreakRows(_view.Grid.TotalHeight, printSize.Height);
            List<double>[] array2 = new List<double>[gridViewRepeatPrintCellRanges.Length];
            for (int i = 0; i < gridViewRepeatPrintCellRanges.Length; i++)
            {
                double num = printSize.Width;
                List<double> list = new List<double>();
                if (gridViewRepeatPrintCellRanges[i] != EmptyCellRange)
                {
                    list = BreakColumns(printSize.Width, new Thickness
                    {
                        Left = 0.0,
                        Right = _view.Grid.GetWidthByCellRange(gridViewRepeatPrintCellRanges[i])
                    });
                    // Printed width of the last grid slice of this range, so the leftover is in
                    // page units.
                    num = (_reportOptions.IsAdjust ? (list[list.Count - 1] * _reportOptions.Scaling) : list[list.Count - 1]);
                }
                double num2 = printSize.Width - num;
                if (num2 < 24.0)
                {
                    num2 = 0.0;
                }
                array2[i] = list;
                array[i] = num2;
            }
            // Chart tiles indexed by row band and column slice.
            FrameworkElement[,] chartViewContents = CreateRepeatlyCharViewContents(printSize, range, array);
            List<FrameworkElement[,]> list2 = new List<FrameworkElement[,]>();
            // Builds one grid tile array per chart column slice. Both ranges are empty or both are
            // non-empty (see GetGridViewRepeatPrintCellRanges), so the list is either empty or
            // indexed by slice.
            for (int j = 0; j < chartViewContents.GetLength(1); j++)
            {
                int num3 = ((j != 0) ? 1 : 0);
                if (gridViewRepeatPrintCellRanges[num3] != EmptyCellRange)
                {
                    FrameworkElement[,] item = CreateRepeatlyGridViewContents(gridRowList, array2[num3], gridViewRepeatPrintCellRanges[num3]);
                    list2.Add(item);
                }
            }

            // Pages per row band, counted as in PrintFitVertial's repeat mode; the maximum keeps
            // one page per chart slice, and the product covers all bands.
            int num4 = (int)((array[0] == 0.0) ? array2[0].Count : (array2[0].Count - 1));
            int num5 = (int)((array[1] == 0.0) ? ((chartViewContents.GetLength(1) - 1) * array2[1].Count) : ((chartViewContents.GetLength(1) - 1) * (array2[1].Count - 1)));
            _pageCount = Math.Max(num4 + num5, chartViewContents.GetLength(1)) * chartViewContents.GetLength(0);
            if (_reportOptions.PrintType.Equals(PrintType.LegendLastPage))
            {
                _pageCount++;
            }
            SetPrintRepeatlyPages(list2, chartViewContents, printSize, array);
        }

        /// <summary>
        /// Final check before building pages; shows a message and returns false when the date order
        /// or the content size cannot be used.
        /// </summary>
        private bool ValidatePrintSettings(Size contentPageSize)
        {
            // Compares the bounds widened by PreparePrint and is ignored when the whole project is
            // printed.
            if (!_reportOptions.PrintEntrieProject && _start > _end)
            {
                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "PrintDailog", "Error_DateRangeInvalid", "The end date you entered occurs before the start date."), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // Size.Empty comes from CreateContentPageSize when margins, padding and legend band
            // leave no room on the page.
            if (contentPageSize.IsEmpty)
            {
                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Error_OverlapOrCutOffMargin", "The margins overlap or they are off the paper.Enter a different margin size."), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        private Rect CreateShowArea(double left, double top, double width, double height)
        {
            return new Rect(left, top, width, height);
        }

        private RectangleGeometry CreateClip(Rect showArea)
        {
            return new RectangleGeometry(showArea);
        }

        /// <summary>
        /// The clip rectangle is in the element's own coordinates, so pairing it with a negative
        /// margin of the same left and top shows exactly that region at the page origin.
        /// </summary>
        private RectangleGeometry CreateClip(double left, double top, double width, double height)
        {
            return new RectangleGeometry(CreateShowArea(left, top, width, height));
        }

        /// <summary>
        /// All grid rows, and as columns: all of them with IsPrintAll, otherwise the first
        /// NumberOfFirstColumns, clamped to the column count. Zero selects EmptyCellRange. Example:
        /// 10 columns and 3 give columns 0 to 2; 15 gives 0 to 9.
        /// </summary>
        private GridCellRange GetGridViewPrintCellRange()
        {
            int num = _view.Grid.Rows.Count - 1;
            int num2 = _view.Grid.Columns.Count - 1;
            if (_reportOptions.IsPrintAll)
            {
                return new GridCellRange(0, 0, num, num2);
            }

            if (!_reportOptions.NumberOfFirstColumns.Equals(0))
            {
                return new GridCellRange(0, 0, num, Math.Min(num2, _reportOptions.NumberOfFirstColumns - 1));
            }
            return EmptyCellRange;
        }

        /// <summary>
        /// Element 0 is the range printed with the first chart slice, element 1 the range repeated
        /// with every later slice. Example: 10 columns, not print all, first 5, repeat 2: 0 to 4
        /// and 0 to 1. With IsPrintAll and repeat 3: 0 to 9 and 0 to 2.
        /// </summary>
        private GridCellRange[] GetGridViewRepeatPrintCellRanges()
        {
            GridCellRange[] array = new GridCellRange[2];
            int num = _view.Grid.Rows.Count - 1;
            int num2 = _view.Grid.Columns.Count - 1;
            array[0] = ((!_reportOptions.IsPrintAll) ? (_reportOptions.NumberOfFirstColumns.Equals(0) ? EmptyCellRange : new GridCellRange(0, 0, num, Math.Min(num2, _reportOptions.NumberOfFirstColumns - 1))) : new GridCellRange(0, 0, num, num2));
            // The repeated range never exceeds the first range when not printing all, and is empty
            // exactly when element 0 is.
            array[1] = ((!_reportOptions.IsPrintAll) ? (_reportOptions.NumberOfFirstColumns.Equals(0) ? EmptyCellRange : new GridCellRange(0, 0, num, Math.Min(num2, Math.Min(_reportOptions.NumberOfFirstColumns - 1, _reportOptions.NumberOfRepeatColumns - 1)))) : new GridCellRange(0, 0, num, Math.Min(num2, _reportOptions.NumberOfRepeatColumns - 1)));
            return array;
        }

        /// <summary>
        /// Returns row break positions from 0 to viewHeight in page-height steps; consecutive pairs
        /// bound one band. Example: 2500 tall, pages 1000: 0, 1000, 2000, 2500. When the height is
        /// an exact multiple, the last two positions are equal.
        /// </summary>
        private List<double> BreakRows(double viewHeight, double pageheight)
        {
            List<double> list = new List<double>();
            list.Add(0.0);
            // With IsAdjust the content is shrunk by Scaling when printed, so one page holds
            // pageheight / Scaling units; Scaling 0.5 and a page 842 tall give bands of 1684.
            pageheight = (_reportOptions.IsAdjust ? (pageheight / _reportOptions.Scaling) : pageheight);
            int num = (int)(viewHeight / pageheight);
            for (int i = 0; i < num; i++)
            {
                list.Add((double)(i + 1) * pageheight);
            }
            list.Add(viewHeight);
            return list;
        }

        /// <summary>
        /// Returns column break positions from range.Left to range.Right. When deltaWidth is given,
        /// the first slice ends at deltaWidth, and the following ones are a full page wide from
        /// there. deltaWidth arrives in printed units and is converted back like pageWidth. Example
        /// without a delta: 0 to 1500, page 600: 0, 600, 1200, 1500.
        /// </summary>
        private List<double> BreakColumns(double pageWidth, Thickness range, double deltaWidth = 0.0)
        {
            List<double> list = new List<double>();
            list.Add(range.Left);
            // A delta equal to the scaled left edge adds no break, so a zero leftover passed
            // through GetChartViewFixedDeltaWidth gives plain full-page steps starting at Left.
            bool addDelta = deltaWidth != 0.0 && deltaWidth != (_reportOptions.IsAdjust ? (range.Left * _reportOptions.Scaling) : range.Left);
            pageWidth = (_reportOptions.IsAdjust ? (pageWidth / _reportOptions.Scaling) : pageWidth);
            deltaWidth = (_reportOptions.IsAdjust ? (deltaWidth / _reportOptions.Scaling) : deltaWidth);
            if (addDelta)
            {
                list.Add(deltaWidth);
            }
            // Full pages after the delta; a partial remainder is closed by the final break at
            // range.Right.
            int num = (int)((range.Right - deltaWidth) / pageWidth);
            for (int i = 0; i < num; i++)
            {
                list.Add((double)(i + 1) * pageWidth + deltaWidth);
            }
            if (range.Right - deltaWidth > 0.0)
            {
                list.Add(range.Right);
            }
            return list;
        }

        /// <summary>
        /// Converts the widened dates to chart x positions, clamped to 0 and the chart width, or
        /// takes the whole chart width when the entire project is printed.
        /// </summary>
        private Thickness GetChartViewPrintRange()
        {
            Thickness result = default(Thickness);
            double dateX = _view.Chart.GetDateX(_start);
            double dateX2 = _view.Chart.GetDateX(_end);
            if (dateX < 0.0)
            {
                dateX = 0.0;
            }
            if (dateX2 > _view.Chart.TotalWidth)
            {
                dateX2 = _view.Chart.TotalWidth;
            }
            dateX = (_reportOptions.PrintEntrieProject ? 0.0 : dateX);
            dateX2 = (_reportOptions.PrintEntrieProject ? _view.Chart.TotalWidth : dateX2);
            result.Left = dateX;
            result.Right = dateX2;
            return result;
        }

        /// <summary>
        /// Cuts the selected grid columns into tiles indexed by row band and column slice. With no
        /// columns selected, it returns a 0 by 0 array, whose Length of 0 the callers test.
        /// </summary>
        private FrameworkElement[,] CreateGridViewContents(Size printSize)
        {
            GridCellRange gridViewPrintCellRange = GetGridViewPrintCellRange();
            if (gridViewPrintCellRange == EmptyCellRange)
            {
                return new FrameworkElement[0, 0];
            }
            List<double> list = BreakRows(_view.Grid.TotalHeight, printSize.Height);
            List<double> list2 = BreakColumns(printSize.Width, new Thickness
            {
                Left = 0.0,
                Right = _view.Grid.GetWidthByCellRange(gridViewPrintCellRange)
            });
            FrameworkElement[,] array = new FrameworkElement[list.Count - 1, list2.Count - 1];
            for (int i = 0; i < list.Count - 1; i++)
            {
                for (int j = 0; j < list2.Count - 1; j++)
                {
                    FrameworkElement frameworkElement = _view.Grid.GetClone(gridViewPrintCellRange);
                    frameworkElement.Margin = new Thickness(0.0 - list2[j], 0.0 - list[i], 0.0, 0.0);
                    Rect showArea = CreateShowArea(list2[j], list[i], list2[j + 1] - list2[j], list[i + 1] - list[i]);
                    frameworkElement.Clip = CreateClip(showArea);

                    // The wrapper is sized to the visible tile, so its Width and Height give the
                    // tile's real size, which PrintPages and SetPrintPages read when sizing pages;
                    // the clone inside stays full size.
                    var wrapper = new System.Windows.Controls.Grid();
                    wrapper.Width = showArea.Width;
                    wrapper.Height = showArea.Height;
                    wrapper.HorizontalAlignment = HorizontalAlignment.Left;
                    wrapper.VerticalAlignment = VerticalAlignment.Top;
                    wrapper.Children.Add(frameworkElement);
                    array[i, j] = wrapper;
                }
            }
            return array;
        }

        /// <summary>
        /// Chart tiles for the non-repeat layout; the first column slice is narrowed to fixedWidth
        /// so it fits beside the last grid slice.
        /// </summary>
        private FrameworkElement[,] CreateChartViewContents(Size printSize, Thickness range, double fixedWidth)
        {
            List<double> rowList = BreakRows(_view.Chart.TotalHeight, printSize.Height);
            List<double> columnList = BreakColumns(printSize.Width, range, GetChartViewFixedDeltaWidth(range, fixedWidth));
            return GetChartViewContents(columnList, rowList, printSize.Height);
        }

        /// <summary>
        /// Same tiling as CreateGridViewContents, but with row and column breaks already computed
        /// by PrintRepeat for one range.
        /// </summary>
        private FrameworkElement[,] CreateRepeatlyGridViewContents(List<double> gridRowList, List<double> gridColumnList, GridCellRange gridRange)
        {
            FrameworkElement[,] array = new FrameworkElement[gridRowList.Count - 1, gridColumnList.Count - 1];
            for (int i = 0; i < gridRowList.Count - 1; i++)
            {
                for (int j = 0; j < gridColumnList.Count - 1; j++)
                {
                    FrameworkElement frameworkElement = _view.Grid.GetClone(gridRange);
                    frameworkElement.Margin = new Thickness(0.0 - gridColumnList[j], 0.0 - gridRowList[i], 0.0, 0.0);
                    Rect showArea = CreateShowArea(gridColumnList[j], gridRowList[i], gridColumnList[j + 1] - gridColumnList[j], gridRowList[i + 1] - gridRowList[i]);
                    frameworkElement.Clip = CreateClip(showArea);

                    var wrapper = new System.Windows.Controls.Grid();
                    wrapper.Width = showArea.Width;
                    wrapper.Height = showArea.Height;
                    wrapper.HorizontalAlignment = HorizontalAlignment.Left;
                    wrapper.VerticalAlignment = VerticalAlignment.Top;
                    wrapper.Children.Add(frameworkElement);
                    array[i, j] = wrapper;
                }
            }
            return array;
        }

        /// <summary>
        /// Builds chart column breaks for repeat mode: the first slice fills leftover 0, the next
        /// leftover 1, then full pages, each defaulting to a full page width when its leftover is
        /// 0.
        /// </summary>
        private FrameworkElement[,] CreateRepeatlyCharViewContents(Size printSize, Thickness range, double[] fixedWidthArray)
        {
            List<double> rowList = BreakRows(_view.Chart.TotalHeight, printSize.Height);
            // Positions are computed in printed units, because leftovers are printed widths, and
            // each break is divided by Scaling before it is stored in chart units. Example with
            // Scaling 0.5, Left 100, leftover 300: 50 + 300 = 350 printed, stored as 700.
            double num = (_reportOptions.IsAdjust ? (range.Left * _reportOptions.Scaling) : range.Left);
            double num2 = (_reportOptions.IsAdjust ? (range.Right * _reportOptions.Scaling) : range.Right);
            List<double> list = new List<double>();
            double num3 = ((fixedWidthArray[0] != 0.0) ? fixedWidthArray[0] : printSize.Width);
            list.Add(range.Left);
            double num4 = Math.Min(num + num3, num2);
            num = num4;
            num4 = (_reportOptions.IsAdjust ? (num4 / _reportOptions.Scaling) : num4);
            list.Add(num4);
            if (num < num2)
            {
                num3 = ((fixedWidthArray[1] != 0.0) ? fixedWidthArray[1] : printSize.Width);
                double num5 = Math.Min(num + num3, num2);
                double num6 = (_reportOptions.IsAdjust ? (num3 / _reportOptions.Scaling) : num3);
                num5 = (_reportOptions.IsAdjust ? (num5 / _reportOptions.Scaling) : num5);
                if (num5 != 0.0)
                {
                    list.Add(num5);
                }
                // num6 is the page step converted to chart units, matching num5, so the steps and
                // the remaining span are compared in the same units.
                for (int i = 0; i < (int)((range.Right - num5) / num6); i++)
                {
                    list.Add((double)(i + 1) * num6 + num5);
                }

                if (range.Right - num5 > 0.0)
                {
                    list.Add(range.Right);
                }
            }
            return GetChartViewContents(list, rowList, printSize.Height);
        }

        /// <summary>
        /// Clones the whole chart once per tile, shifting and clipping each clone to its row band
        /// and column slice, and wraps it at tile size as the grid tiles are.
        /// </summary>
        private FrameworkElement[,] GetChartViewContents(List<double> columnList, List<double> rowList, double pageHeight)
        {
            GridCellRange cellRange = new GridCellRange(0, 0, _view.Chart.Rows.Count - 1, _view.Chart.Columns.Count - 1);
            FrameworkElement[,] array = new FrameworkElement[rowList.Count - 1, columnList.Count - 1];
            for (int i = 0; i < rowList.Count - 1; i++)
            {
                for (int j = 0; j < columnList.Count - 1; j++)
                {
                    FrameworkElement frameworkElement = _view.Chart.GetClone(cellRange);
                    frameworkElement.HorizontalAlignment = HorizontalAlignment.Left;
                    frameworkElement.VerticalAlignment = VerticalAlignment.Top;
                    frameworkElement.Margin = new Thickness(0.0 - columnList[j], 0.0 - rowList[i], 0.0, 0.0);
                    Rect showArea = CreateShowArea(columnList[j], rowList[i], columnList[j + 1] - columnList[j], rowList[i + 1] - rowList[i]);
                    frameworkElement.Clip = CreateClip(showArea);

                    var wrapper = new System.Windows.Controls.Grid();
                    wrapper.Width = showArea.Width;
                    wrapper.Height = showArea.Height;
                    wrapper.HorizontalAlignment = HorizontalAlignment.Left;
                    wrapper.VerticalAlignment = VerticalAlignment.Top;
                    wrapper.Children.Add(frameworkElement);
                    array[i, j] = wrapper;
                }
            }
            return array;
        }

        /// <summary>
        /// Emits repeat-mode pages: for every row band and every chart column slice, the grid tiles
        /// of the matching range come first, then the chart tile either on the last grid page or on
        /// its own page. Row index i addresses grid and chart tiles alike.
        /// </summary>
        private void SetPrintRepeatlyPages(List<FrameworkElement[,]> grid, FrameworkElement[,] chart, Size printSize, double[] fixedWidthArray)
        {
            Size size = Size.Empty;
            int length = chart.GetLength(0);
            int length2 = chart.GetLength(1);
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < length2; j++)
                {
                    // Slice 0 uses leftover 0 and every later slice leftover 1, matching the
                    // ranges picked in PrintRepeat.
                    int num = Math.Min(j, 1);
                    double fixedWidth = fixedWidthArray[num];
                    if (grid.Count > 0)
                    {
                        // PrintRepeat adds one grid array per chart slice when columns are
                        // printed, so grid[j] belongs to slice j.
                        FrameworkElement[,] obj = grid[j];
                        int length3 = obj.GetLength(1);
                        for (int k = 0; k < length3; k++)
                        {
                            PrintPageTemplate printPageTemplate = null;
                            // The last grid tile of the band shares its page with the chart tile
                            // when room was left beside it.
                            if (k == length3 - 1 && fixedWidth != 0.0)
                            {
                                size = new Size
                                {
                                    Width = obj[i, k].Width + chart[i, j].Width,
                                    Height = obj[i, k].Height
                                };
                                size.Height = Math.Max(printSize.Height, size.Height);
                                size.Width = Math.Max(printSize.Width, size.Width);
                                printPageTemplate = SetPrintPage(CreateMixedPrintElement(obj[i, k], chart[i, j], size));
                            }
                            else
                            {
                                size = new Size
                                {
                                    Width = obj[i, k].Width,
                                    Height = obj[i, k].Height
                                };
                                size.Height = Math.Max(printSize.Height, size.Height);
                                size.Width = Math.Max(printSize.Width, size.Width);
                                printPageTemplate = SetPrintPage(CreatePrintElement(obj[i, k], size));
                            }
                            _pages.Add(printPageTemplate);
                        }
                    }
                    // With no room beside the grid, or no grid at all, the chart tile gets its own
                    // page.
                    if (fixedWidth == 0.0)
                    {
                        size = new Size
                        {
                            Width = chart[i, j].Width,
                            Height = chart[i, j].Height
                        };
                        size.Height = Math.Max(printSize.Height, size.Height);
                        size.Width = Math.Max(printSize.Width, size.Width);
                        PrintPageTemplate item = SetPrintPage(CreatePrintElement(chart[i, j], size));
                        _pages.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Emits tiled pages for the plain IsAdjust layout. With tiles of one kind only, every tile
        /// is a page. With both, each row band prints its grid tiles, then its chart tiles.
        /// </summary>
        private void SetPrintPages(FrameworkElement[,] grid, FrameworkElement[,] chart, Size printSize, double fixedWidth)
        {
            // Nothing to print: only a message is shown, and the page list keeps whatever
            // PrintPages adds afterwards.
            if (grid.Length == 0 && chart.Length == 0)
            {
                MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Error_CannotPrint", "Can not print"), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (chart.Length == 0)
            {
                int length = grid.GetLength(0);
                int length2 = grid.GetLength(1);
                _pageCount = length * length2;
                PrintType printType = _reportOptions.PrintType;
                if (printType.Equals(PrintType.LegendLastPage))
                {
                    _pageCount++;
                }
                for (int i = 0; i < length; i++)
                {
                    for (int j = 0; j < length2; j++)
                    {
                        Size size = new Size
                        {
                            Width = grid[i, j].Width,
                            Height = grid[i, j].Height
                        };
                        size.Height = Math.Max(printSize.Height, size.Height);
                        size.Width = Math.Max(printSize.Width, size.Width);
                        PrintPageTemplate item = SetPrintPage(CreatePrintElement(grid[i, j], size));
                        _pages.Add(item);
                    }
                }
            }
            else if (grid.Length == 0)
            {
                int length3 = chart.GetLength(0);
                int length4 = chart.GetLength(1);
                _pageCount = length3 * length4;
                PrintType printType = _reportOptions.PrintType;
                if (printType.Equals(PrintType.LegendLastPage))
                {
                    _pageCount++;
                }
                for (int k = 0; k < length3; k++)
                {
                    for (int l = 0; l < length4; l++)
                    {
                        Size size = new Size
                        {
                            Width = chart[k, l].Width,
                            Height = chart[k, l].Height
                        };
                        size.Height = Math.Max(printSize.Height, size.Height);
                        size.Width = Math.Max(printSize.Width, size.Width);
                        PrintPageTemplate item2 = SetPrintPage(CreatePrintElement(chart[k, l], size));
                        _pages.Add(item2);
                    }
                }
            }
            else
            {
                int length5 = grid.GetLength(0);
                int length6 = grid.GetLength(1);
                int length7 = chart.GetLength(1);
                // Per row band, grid slices plus chart slices, one fewer when the first chart tile
                // shares the last grid page. Example: 2 bands, 2 grid slices, 3 chart slices, with
                // leftover: 2 × (2 + 3 − 1) = 8, plus 1 for a legend page.
                _pageCount = (fixedWidth.Equals(0.0) ? (length5 * (length7 + length6)) : (length5 * (length6 + length7 - 1)));
                PrintType printType = _reportOptions.PrintType;
                if (printType.Equals(PrintType.LegendLastPage))
                {
                    _pageCount++;
                }
                for (int m = 0; m < length5; m++)
                {
                    for (int n = 0; n < length6; n++)
                    {
                        PrintPageTemplate printPageTemplate = null;
                        // Only the last grid slice of a band can carry the chart; earlier slices
                        // each fill a page of their own.
                        if (n == length6 - 1)
                        {
                            if (fixedWidth.Equals(0.0))
                            {
                                Size size = new Size
                                {
                                    Width = grid[m, n].Width,
                                    Height = grid[m, n].Height
                                };
                                size.Height = Math.Max(printSize.Height, size.Height);
                                size.Width = Math.Max(printSize.Width, size.Width);
                                printPageTemplate = SetPrintPage(CreatePrintElement(grid[m, n], size));
                            }
                            else
                            {
                                Size size = new Size
                                {
                                    Width = grid[m, n].Width + chart[m, 0].Width,
                                    Height = grid[m, n].Height
                                };
                                size.Height = Math.Max(printSize.Height, size.Height);
                                size.Width = Math.Max(printSize.Width, size.Width);
                                printPageTemplate = SetPrintPage(CreateMixedPrintElement(grid[m, n], chart[m, 0], size));
                            }
                        }
                        else
                        {
                            Size size = new Size
                            {
                                Width = grid[m, n].Width,
                                Height = grid[m, n].Height
                            };
                            size.Height = Math.Max(printSize.Height, size.Height);
                            size.Width = Math.Max(printSize.Width, size.Width);
                            printPageTemplate = SetPrintPage(CreatePrintElement(grid[m, n], size));
                        }
                        _pages.Add(printPageTemplate);
                    }
                    // Skips chart tile 0 of the band when it was already placed beside the grid.
                    for (int num = (fixedWidth.Equals(0.0) ? 0 : 1); num < length7; num++)
                    {
                        Size size = new Size
                        {
                            Width = chart[m, num].Width,
                            Height = chart[m, num].Height
                        };
                        size.Height = Math.Max(printSize.Height, size.Height);
                        size.Width = Math.Max(printSize.Width, size.Width);
                        PrintPageTemplate item3 = SetPrintPage(CreatePrintElement(chart[m, num], size));
                        _pages.Add(item3);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the page size minus the margins, padding, 4 units per direction and, for
        /// LegendEveryPage or Customer, a legend band, or Size.Empty when nothing remains. Example:
        /// margins 48, padding 10, page 816 by 1056, legend band 94: 696 by 842.
        /// </summary>
        private Size CreateContentPageSize(Size pageSize)
        {
            double num = _reportOptions.Margin.Left + _reportOptions.Margin.Right;
            double num2 = _reportOptions.Margin.Top + _reportOptions.Margin.Bottom;
            double num3 = _reportOptions.Padding.Left + _reportOptions.Padding.Right;
            double num4 = _reportOptions.Padding.Top + _reportOptions.Padding.Bottom;
            double num5 = num + num3 + 4.0;
            double num6 = num2 + num4 + 4.0;
            // Legend band height is the larger of 7 × LegendLabelFontSize + 10 and LegendFontSize
            // + 10, capped at 120; label size 12 and legend size 14 give 94.
            double num7 = Math.Max(7.0 * _reportOptions.LegendLabelFontSize + 10.0, _reportOptions.LegendFontSize + 10.0);
            double num8 = ((!(_reportOptions.PrintType.Equals(PrintType.LegendEveryPage) || _reportOptions.PrintType.Equals(PrintType.Customer))) ? 0.0 : Math.Min(num7, 120.0));
            if (num5 >= pageSize.Width || num6 + num8 >= pageSize.Height)
            {
                return Size.Empty;
            }
            return new Size(pageSize.Width - num5, pageSize.Height - num6 - num8);
        }

        /// <summary>
        /// Wraps one tile in a PrintPageContent laid out at fitSize. With IsAdjust it scales the
        /// whole page content by Scaling, and with PrintType Customer it applies the loaded
        /// template. Callers that set RenderTransform afterwards replace this scale.
        /// </summary>
        private PrintPageContent CreatePrintElement(FrameworkElement printElement, Size fitSize)
        {
            PrintPageContent printPageContent = new PrintPageContent();
            printPageContent.SetSingleElementPage(printElement, fitSize);
            if (_reportOptions.IsAdjust)
            {
                printPageContent.RenderTransform = new ScaleTransform(_reportOptions.Scaling, _reportOptions.Scaling);
            }
            if (_reportOptions.PrintType.Equals(PrintType.Customer))
            {
                printPageContent.Template = _reportOptions.CustomerStyle;
            }
            return printPageContent;
        }
        
        /// <summary>
        /// Same as CreatePrintElement, but places a grid tile and a chart tile side by side on one
        /// page.
        /// </summary>
        private PrintPageContent CreateMixedPrintElement(FrameworkElement gridView, FrameworkElement chartView, Size fitSize)
        {
            PrintPageContent printPageContent = new PrintPageContent();
            printPageContent.SetMultiElementPage(gridView, chartView, fitSize);
            if (_reportOptions.IsAdjust)
            {
                printPageContent.RenderTransform = new ScaleTransform(_reportOptions.Scaling, _reportOptions.Scaling);
            }
            if (_reportOptions.PrintType.Equals(PrintType.Customer))
            {
                printPageContent.Template = _reportOptions.CustomerStyle;
            }
            return printPageContent;
        }

        /// <summary>
        /// Makes one page: clones the options, expands their text symbols for the next page number,
        /// attaches the content and fills in the legend from the view. Each call advances
        /// _currentPage, so pages must be built in print order.
        /// </summary>
        private PrintPageTemplate SetPrintPage(FrameworkElement element)
        {
            ReportOptions reportOptions = _reportOptions.Clone();
            SetPrintPageText(reportOptions);
            reportOptions.Content = element;
            PrintPageTemplate printPageTemplate = new PrintPageTemplate(reportOptions, isLastPage: false);
            printPageTemplate.UpdateLegendInfo(_view);
            return printPageTemplate;
        }

        /// <summary>
        /// Advances the page number before expanding, so the symbols of this page see its own
        /// number; used both for content pages and for the legend page.
        /// </summary>
        private void SetPrintPageText(ReportOptions reportOptions)
        {
            _currentPage++;
            reportOptions.HeaderLeft = GetTextBySymbol(reportOptions.HeaderLeft);
            reportOptions.HeaderCenter = GetTextBySymbol(reportOptions.HeaderCenter);
            reportOptions.HeaderRight = GetTextBySymbol(reportOptions.HeaderRight);
            reportOptions.FooterLeft = GetTextBySymbol(reportOptions.FooterLeft);
            reportOptions.FooterCenter = GetTextBySymbol(reportOptions.FooterCenter);
            reportOptions.FooterRight = GetTextBySymbol(reportOptions.FooterRight);
            reportOptions.LegendLeft = GetTextBySymbol(reportOptions.LegendLeft);
            reportOptions.LegendCenter = GetTextBySymbol(reportOptions.LegendCenter);
            reportOptions.LegendRight = GetTextBySymbol(reportOptions.LegendRight);
        }

        /// <summary>
        /// Replaces the &amp;[Page], &amp;[Date], &amp;[Time] and &amp;[PageCount] symbols in one
        /// text field; null or empty text is returned unchanged. Example: "Page &amp;[Page] of
        /// &amp;[PageCount]" on the third of 8 pages becomes "Page 3 of 8".
        /// </summary>
        private string GetTextBySymbol(string content)
        {
            string result = content;
            if (!string.IsNullOrEmpty(result))
            {
                result = result.Replace("&[Page]", _currentPage.ToString());
                result = result.Replace("&[Date]", DateTime.Today.ToShortDateString());
                result = result.Replace("&[Time]", DateTime.Now.ToShortTimeString());
                result = result.Replace("&[PageCount]", _pageCount.ToString());
            }
            return result;
        }
        
        /// <summary>
        /// Right end, in printed units, of the first chart slice: the scaled left edge plus the
        /// leftover, capped at the scaled right edge. Example without IsAdjust: span 200 to 2000,
        /// leftover 300: 500. A zero leftover returns the left edge itself.
        /// </summary>
        private double GetChartViewFixedDeltaWidth(Thickness range, double fixedWidth)
        {
            double val = (_reportOptions.IsAdjust ? (range.Left * _reportOptions.Scaling) : range.Left);
            double val2 = (_reportOptions.IsAdjust ? (range.Right * _reportOptions.Scaling) : range.Right);
            return Math.Min(val + fixedWidth, val2);
        }

        /// <summary>
        /// Sentinel meaning no grid columns are printed; the methods compare ranges against it with
        /// == and != to choose between grid-only, chart-only and mixed pages.
        /// </summary>
        private GridCellRange EmptyCellRange = new GridCellRange(-1, -1);
    }
}
