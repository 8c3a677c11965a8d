/*
 * Builds a print-engine table from the RenvaLin view. MakeGridTable empties the style caches and
 * stores checkbox glyph images in the target document. It turns highlighting off when PrintInfo
 * asks for that, then walks the grid's visible rows and emits one render cell for each unmerged
 * cell or top-left merged cell, plus a single chart cell per row. MakeCellRO turns a cell into
 * plain text or into an area holding an error icon, an image and text, which AlignImage and
 * AlignText position with size expressions. CopyCellStyle converts styles, and two dictionaries
 * keyed by style content cache the results so equal cells share one engine style. Engine objects
 * are untyped and reached by property name through C1PrintingHelper.Instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.FlexGrid;
using C1.Win.GanttView.Tasks;

namespace C1.Win.GanttView.Printing
{
    /// <summary>
    /// Helper class for printing RenvaLin control.
    /// </summary>
	internal class RenvaLinPrinter : IDisposable
	{
        /// <summary>
        /// Supplies the row and column counts, the column print widths and whether a chart column
        /// is printed. It is also passed on to owner-draw printing of cells.
        /// </summary>
        private RenvaLinPrintable _printableGanttView;
        /// <summary>
        /// The view whose Grid and Chart parts supply cells, display styles, glyphs and highlight
        /// settings for every table built here.
        /// </summary>
        private RenvaLin _ganttView;
        /// <summary>
        /// Whole-cell engine styles keyed by BuildCellStyleKey plus a border flag. Reset replaces
        /// the dictionary at the start of every table, because the styles are children of one
        /// table's style collection.
        /// </summary>
        private Dictionary<string, object> _styles;
        /// <summary>
        /// Engine styles used as the Parent of cell content when a snapshot is printed. They are
        /// keyed only by the margins text, so cells with equal margins share one entry.
        /// </summary>
        private Dictionary<string, object> _cellRoStyles;
        /// <summary>
        /// Carries Scale, Dpi and the fit, border and highlight options, and collects scaled images
        /// that are disposed later.
        /// </summary>
        private PrintInfo _printInfo;
        /// <summary>
        /// Maps each glyph to the name under which its image was stored in the document dictionary.
        /// It stays null until InitGlyphImages runs with a non-null document, and MakeCellRO reads
        /// it for checkbox cells.
        /// </summary>
        private Dictionary<GlyphEnum, string> _glyphImageNames = null;

        /// <summary>
        /// Images returned by owner-draw printing are kept here and released only by Dispose, not
        /// when a table is finished.
        /// </summary>
        private List<Image> _metaToDispose = new List<Image>();


        /// <summary>
        /// Creates and initializes an instance of the <see cref="RenvaLinPrinter"/> class.
        /// </summary>
        /// <param name="printableGanttView">Printable GanttView to print.</param>
		public RenvaLinPrinter(RenvaLinPrintable printableGanttView)
		{
			// The view and its PrintInfo are read once here. If the view later gets a different
			// PrintInfo object, this printer keeps using the one it captured.
			_printableGanttView = printableGanttView;
            _ganttView = printableGanttView.View;
			_printInfo = _ganttView.PrintInfo;
		}

		/// <summary>
		/// Stores an image of every GlyphEnum value in the document dictionary and records its
		/// name. With a null document nothing is stored, and the name map from any earlier call is
		/// kept as it was.
		/// </summary>
		private void InitGlyphImages(PrintDocumentWrapper doc)
		{
			Array glyphEnumValues = Enum.GetValues(typeof(GlyphEnum));
			BaseView _chart = _ganttView.Chart;
			if (doc != null)
			{
                _glyphImageNames = new Dictionary<GlyphEnum, string>(glyphEnumValues.Length);
				foreach (GlyphEnum ge in glyphEnumValues)
				{
					// The glyph name with a {0} slot is passed to Utility.MakeUniqueDictName, and
					// the name it returns is what checkbox cells refer to later.
					string imageIdent = Utility.MakeUniqueDictName(doc, ge + "{0}");
					// The icon is drawn for the chart's Normal style and resized by the print
					// scale, so printed checkboxes follow the same scale as the text.
					var image = Utility.ResizeImage(_chart.Glyphs.GetIconImage(ge, _chart.Styles[CellStyleEnum.Normal]), _printInfo.Scale);
					// The resized copy is handed to PrintInfo for disposal instead of being
					// disposed here, since the dictionary image is created from it.
					_printInfo.AddToDispose(image);
					object imageObj = C1PrintingHelper.Instance.DictionaryImage_Create(imageIdent, image);
					C1PrintingHelper.Instance.Dictionary_Add(doc.Dictionary, imageObj);

                    // The last value written for a glyph wins, so calling this again with a new
                    // document points every glyph at that document's entries.
                    _glyphImageNames[ge] = imageIdent;
				}
			}
		}

        /// <summary>
        /// Creates new GridTable to print.
        /// </summary>
        /// <param name="doc"><see cref="PrintDocumentWrapper"/> on which to print.</param>
        /// <param name="bigMetaFile">Scaled snapshot of grid or null.</param>
		public object MakeGridTable(PrintDocumentWrapper doc, Graphics bigMetaFile)
		{
			// The caches must start empty because each cached style was added to an earlier
			// table's style collection.
			Reset();

			// init icon images, it needed here since we use different doc for grid and chart views
			InitGlyphImages(doc);

			// The current highlight modes are saved so that the finally block can restore them,
			// even if building the table throws.
			HighLightEnum _gridHighlight = _ganttView.Grid.HighLight;
			HighLightEnum _chartHighlight = _ganttView.Chart.HighLight;
			if (!_printInfo.PrintHighlight)
			{
				_ganttView.Grid.HighLight = HighLightEnum.Never;
				_ganttView.Chart.HighLight = HighLightEnum.Never;
			}
			try
			{
				// When PrintHighlight is off, both views report HighLightEnum.Never while their
				// cell styles are read, so the table is built without highlighting.
				return MakeGridTableInternal(doc, bigMetaFile);
			}
			finally
			{
				_ganttView.Grid.HighLight = _gridHighlight;
				_ganttView.Chart.HighLight = _chartHighlight;
			}
		}

		/// <summary>
		/// Fills a new render table row by row. bigMetaFile is passed to cell content creation, and
		/// when it is absent the fit-on-line layout is chosen.
		/// </summary>
		internal object MakeGridTableInternal(PrintDocumentWrapper doc, Graphics bigMetaFile)
		{
			// fitOnLine is true when no snapshot is supplied. It drops the horizontal gridlines,
			// makes chart cells transparent and moves borders onto the content objects.
			bool fitOnLine = (bigMetaFile == null);

			object renderTable = C1PrintingHelper.Instance.RenderTable_Create();
			// init different properties
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfRow(renderTable, 0, "SplitBehavior", SplitBehaviorEnum.SplitIfNeeded);

			// convert GridView and ChartView to RenderTable
			// GridView
			int gridRowFirst = 0, gridRowLast = _printableGanttView.RowCount - 1;
			int gridColFirst = 0, gridColLast = _printableGanttView.ColumnCount - 1;
			// When the chart is printed, the last column stands for the chart, so grid columns end
			// one earlier. Example: ColumnCount 5 with a chart gives grid columns 0 to 3, and
			// column 4 becomes the chart.
			int realGridCOlLast = _printableGanttView.ShouldPrintChartView ? gridColLast - 1 : gridColLast; ;

			// Every column, the chart column included, may be split across pages when it does not
			// fit.
			C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfColGroup(renderTable, 0, _printableGanttView.ColumnCount, "SplitBehavior", SplitBehaviorEnum.SplitIfNeeded);

			// make adjustment for table
			AdjustTable(renderTable, gridColFirst, gridColLast);

			// A placeholder named RenvaLin_RightOfGridView. The first row's last grid cell content
			// takes over this name when it exists, so the name marks the right edge of the grid
			// part.
			object rightBorder = C1PrintingHelper.Instance.RenderEmpty_Create();
			C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rightBorder, "Name", "RenvaLin_RightOfGridView");
			
			// Indexed by render column and passed as the top border. Its entries are not assigned
			// in this method, so StyleFromGridStyle receives null for the top border.
			var colspan = new object[gridColLast + 1];

			// Counts emitted rows only. Hidden rows are skipped, so this is the row index used in
			// the render table and can fall behind gridRow.
			int renderRowCount = 0;
			GridView _grid = _ganttView.Grid;
			ChartView _chart = _ganttView.Chart;

            RowCollection gridRowCol = _grid.Rows;            
            // Grid and chart share this row loop, so a hidden grid row also drops the matching
            // chart row.
            for (int gridRow = gridRowFirst; gridRow <= gridRowLast; gridRow++)
			{
                // скрытые строки не печатаем
                Row row = gridRowCol[gridRow] as Row;
                if(row.Visible == false)
                    continue;

				// render cells
				int renderColCount = 0;
				// Runs over the grid columns, then makes one extra pass for the chart cell, which
				// ends the row through the break below.
				for (int gridCol = gridColFirst; gridCol <= gridColLast; gridCol++)
				{
					// A column past realGridCOlLast is the chart. For this pass the chart view
					// supplies the merged range, style and content.
					bool isChartView = (gridCol > realGridCOlLast);
					BaseView _gridOrChart = _grid;
					if (isChartView)
					{
						_gridOrChart = _chart;
						// The chart view has its own column numbering, so column 0 is read from
						// it. This also makes gridCol == 0 true for printBorders below.
						gridCol = 0;
					}

					// The merged range is normalized so r1, c1 is its top-left cell. Only that
					// cell emits a render cell spanning the whole range; covered cells just
					// advance renderColCount.
					CellRange cr = _gridOrChart.GetMergedRange(gridRow, gridCol);
					cr.Normalize();
					if (cr.r1 == gridRow && cr.c1 == gridCol)
					{
						object renderCell = C1PrintingHelper.Instance.RenderTable_GetTableCell(renderTable, renderRowCount, renderColCount);
						// Spans come straight from the range size. Example: rows 2 to 3 and
						// columns 1 to 2 give SpanRows 2 and SpanCols 2.
						C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref renderCell, "SpanCols", cr.c2 - cr.c1 + 1);
						C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref renderCell, "SpanRows", cr.r2 - cr.r1 + 1);

						// set default CellStyle
						if (!isChartView)
							_grid.FillGridStyle(gridRow, gridCol);

                        // MakeCellRO requires cellStyle processed for display    
                        var cellStyle = _gridOrChart.GetCellStyleDisplay(gridRow, gridCol);

						// make cell content in sytem-independent object model of Print Engine
						string value;
						// MakeCellRO may replace cellStyle for owner-drawn cells, so the steps
						// below use the returned style. value receives the display text, which
						// decides numeric alignment.
						object renderCellContent = MakeCellRO(_gridOrChart, gridRow, gridCol, ref cellStyle, out value, bigMetaFile);


						// A null result means an empty cell, and such a cell gets no padding.
						if (renderCellContent != null)
						{
							// Margins become content padding, except for chart content in
							// fit-on-line mode, which fills its cell without padding.
							if (!fitOnLine || _gridOrChart == _grid)
							{
								// apply margins for cell content
								ApplyMarginForCellContent(renderCellContent, cellStyle);
							}
						}

						// New engine styles are created as children of this table's style, which
						// is why the caches are emptied for every new table.
						object renderTableStyle = (object)C1PrintingHelper.Instance.RenderTable_GetValueOfProperty(renderTable, "Style");
						object styles = C1PrintingHelper.Instance.Style_GetValueOfProperty(renderTableStyle, "Children");

						// The first grid row and the first column keep their borders even when
						// PrintBorders is off.
						var printBorders = gridRow == 0 || gridCol == 0 || _printInfo.PrintBorders;

						// The flags mark the sides of the merged range that lie on the table's
						// outer bounds. CopyCellStyle draws those sides with the EmptyArea border.
						EdgeEnum edges = CalcEdges(cr, gridRowFirst, gridColFirst, gridRowLast, gridColLast);

						// make cellStyle copy
						var cellStyleRO = StyleFromGridStyle(cellStyle, styles, value, edges, GetLeftBorder(_gridOrChart, gridRow, gridCol), colspan[renderColCount], printBorders);
						// Word wrap stays as styled only in the first render row of a table that
						// includes the chart. Every other row is forced to a single line.
						if (renderRowCount != 0 || !_printableGanttView.ShouldPrintChartView)
							C1PrintingHelper.Instance.Style_SetValueToProperty(ref cellStyleRO, "WordWrap", false);

						// do not consider empty space in painting process of PrintDocument
						object renderCellStyle = C1PrintingHelper.Instance.TableCell_GetValueOfProperty(renderCell, "Style");
						// In fit-on-line mode the style's top and bottom gridlines are emptied.
						// The content objects below carry the horizontal borders instead.
						if (fitOnLine)
						{
							object cellStyleROGridLines = C1PrintingHelper.Instance.Style_GetValueOfProperty(cellStyleRO, "GridLines");
							C1PrintingHelper.Instance.IGridLines_SetValueToProperty(ref cellStyleROGridLines, "Top", C1PrintingHelper.Instance.LineDef_Empty());
							C1PrintingHelper.Instance.IGridLines_SetValueToProperty(ref cellStyleROGridLines, "Bottom", C1PrintingHelper.Instance.LineDef_Empty());
						}
						// The shared engine style becomes the cell style's parent, so its settings
						// apply unless the cell overrides them.
						C1PrintingHelper.Instance.Style_SetValueToProperty(ref renderCellStyle, "Parents", cellStyleRO);

                        // If chart content is too long and there's no space enough, GoTo arrows are not fit into page
                        // It's done for this particular column and applied to it only
                        //                        
                        // if chart column
                        if (isChartView)
                        {
                            // get width of current column from earlier calculated column widths (to be more exact)
                            object cellWidth = C1PrintingHelper.Instance.RenderTable_GetValueOfPropertyOfColumn(renderTable, renderColCount, "Width");

                            // set to cell content width from calculated columns widths (to be more exact)
                            C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref renderCellContent, "Width", cellWidth);

                            // row height follows the height of the chart image
                            if (renderCellContent.GetType().Equals(C1PrintingHelper.Instance._renderImageType))
                            {
                                // For image content, the image height minus one pixel, plus the
                                // border width in fit-on-line mode, is scaled and converted to
                                // units at Dpi to give the row height. Example: a 201-pixel image
                                // with a 1-pixel border in fit-on-line mode gives 201 pixels
                                // before scaling.
                                Image chartImage = (Image)C1PrintingHelper.Instance.RenderImage_GetValueOfProperty(renderCellContent, "Image");
                                object rowHeight = C1PrintingHelper.Instance.PixelsToUnit(Utility.ScaleByPercentage(chartImage.Height - 1 + (fitOnLine ? cellStyle.Border.Width : 0), _printInfo.Scale), _printInfo.Dpi);
                                C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfRow(renderTable, renderRowCount, "Height", rowHeight);
                            }

                            // Chart pieces after the first row are placed at the bottom-left
                            // corner of the previous object.
                            if (renderRowCount != 0)
                                C1PrintingHelper.Instance.RenderObject_SetLocation(ref renderCellContent, "prev.bottom", "prev.left");

							// Chart content may be split both across and down when it is larger
							// than the page.
							C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref renderCellContent, "SplitHorzBehavior", SplitBehaviorEnum.SplitIfNeeded);
							C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref renderCellContent, "SplitVertBehavior", SplitBehaviorEnum.SplitIfNeeded);

							// Image content takes the height of its render row, so the image and
							// the row stay the same height.
							if (C1PrintingHelper.Instance._renderImageType.IsAssignableFrom(renderCellContent.GetType()))
							{
								C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref renderCellContent, "Height", 
									C1PrintingHelper.Instance.RenderTable_GetValueOfPropertyOfRow(renderTable, renderRowCount, "Height"));
							}                            

                            // Fit-on-line is the only case in which chart content is assigned to
                            // the cell in this method.
                            if (fitOnLine)
                            {
                                // A transparent background and Clip off let the chart content show
                                // through and draw past its cell bounds.
                                C1PrintingHelper.Instance.Style_SetValueToProperty(ref renderCellStyle, "BackColor", Color.Transparent);                                
                                C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref renderCellContent, "Clip", false);

                                // Only the first chart row copies the style's bottom border as its
                                // top line, since the style's own top gridline was emptied above.
                                if (gridRow == gridRowFirst)
                                {
                                    object renderCellContentStyle = C1PrintingHelper.Instance.RenderObject_GetValueOfProperty(renderCellContent, "Style");
                                    object renderCellContentStyleBorders = C1PrintingHelper.Instance.Style_GetValueOfProperty(renderCellContentStyle, "Borders");

                                    object cellStyleROBorders = C1PrintingHelper.Instance.Style_GetValueOfProperty(cellStyleRO, "Borders");
                                    object cellStyleROBorderBottom = C1PrintingHelper.Instance.IBorders_GetValueOfProperty(cellStyleROBorders, "Bottom");
                                    C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref renderCellContentStyleBorders, "Top", cellStyleROBorderBottom);
                                }

                                C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref renderCell, "RenderObject", renderCellContent);
                            }
                        }
                        else
                        {
							// Grid content in fit-on-line mode takes the bottom border as its top
							// line, and in the last grid row also as its bottom line. This
							// replaces the emptied gridlines.
							if (renderCellContent != null && fitOnLine)
							{
								object renderCellContentStyle = C1PrintingHelper.Instance.RenderObject_GetValueOfProperty(renderCellContent, "Style");
								object renderCellContentStyleBorders = C1PrintingHelper.Instance.Style_GetValueOfProperty(renderCellContentStyle, "Borders");

								object cellStyleROBorders = C1PrintingHelper.Instance.Style_GetValueOfProperty(cellStyleRO, "Borders");
								object cellStyleROBorderBottom = C1PrintingHelper.Instance.IBorders_GetValueOfProperty(cellStyleROBorders, "Bottom");
								C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref renderCellContentStyleBorders, "Top", cellStyleROBorderBottom);
								if (gridRow == gridRowLast)
								{
									C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref renderCellContentStyleBorders, "Bottom", cellStyleROBorderBottom);
								}
							}
                            // Grid cells always receive their content, which is null for empty
                            // cells.
                            C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref renderCell, "RenderObject", renderCellContent);

                            // renderColCount equals the grid column index here, so this matches
                            // the first emitted row's last grid column, the cell just left of the
                            // chart.
                            if (renderRowCount == 0 && renderColCount == realGridCOlLast)
                            {
                                if (renderCellContent != null)
                                {
                                    // Existing content carries the marker name itself. An empty
                                    // cell gets the placeholder object instead.
                                    rightBorder = renderCellContent;
                                    C1PrintingHelper.Instance.RenderEmpty_SetValueToProperty(ref rightBorder, "Name", "RenvaLin_RightOfGridView");
                                }
                                else
                                    C1PrintingHelper.Instance.TableCell_SetValueToProperty(ref renderCell, "RenderObject", rightBorder);
                            }
                        }

                        // With a snapshot, each content style inherits from the margins-keyed
                        // style shared by all cells with equal margins.
                        if (renderCellContent != null && !fitOnLine)
                        {
                            object renderCellContentStyle = C1PrintingHelper.Instance.RenderObject_GetValueOfProperty(renderCellContent, "Style");
                            C1PrintingHelper.Instance.Style_SetValueToProperty(ref renderCellContentStyle, "Parent", CellRoStyleFromGridStyle(cellStyle, styles));
                        }
                    }

					// Covered cells of merged ranges are counted too, which keeps render columns
					// aligned with grid columns.
					renderColCount++;

					// chart row, so we should jump
					if (isChartView)
						break;
				}

				renderRowCount++;
			}

			// copy border-bottom to the last row of renderTable
			if (gridRowFirst <= gridRowLast)
			{
				// With a snapshot, the last emitted row gets the bottom border of the last grid
				// row's first-column cell.
				if (!fitOnLine)
				{
					object renderTableRowStyle = C1PrintingHelper.Instance.RenderTable_GetValueOfPropertyOfRow(renderTable, renderRowCount - 1, "Style");
					object renderTableRowStyleBorders = C1PrintingHelper.Instance.Style_GetValueOfProperty(renderTableRowStyle, "Borders");
					C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref renderTableRowStyleBorders, "Bottom", BorderToLineDef(_ganttView.Grid.GetCellStyleDisplay(gridRowLast, gridColFirst), true));
				}
			}

			return renderTable;
		}

        /// <summary>
        /// Sets table-wide splitting and sizing, then a fixed width for every column. It runs
        /// before any cell is built, because chart content copies its width from these columns.
        /// </summary>
        private void AdjustTable(object renderTable, int gridColFirst, int gridColLast)
        {
            // Borders are cut square where the table is split across pages in either direction.
            C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable, "BordersSplitHorzMode", BordersSplitMode.Square);
            C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable, "BordersSplitVertMode", BordersSplitMode.Square);

            // The table as a whole is split horizontally only when it is larger than the page,
            // while single columns and rows use SplitIfNeeded.
            C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable, "SplitHorzBehavior", SplitBehaviorEnum.SplitIfLarge);

            // Fitting horizontally makes the table as wide as its parent; otherwise the width
            // follows the column widths.
            if (_printInfo.FitHorizontally)
            {
                C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable, "Width", C1PrintingHelper.Instance.Unit_Create("parent.Width"));
            }
            else
            {
                C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable, "Width", C1PrintingHelper.Instance.Unit_Auto());
            }

            // Only fitting vertically sets a height. Otherwise the table keeps the height of its
            // rows.
            if (_printInfo.FitVertically) 
            {
                C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable, "Height", C1PrintingHelper.Instance.Unit_Create("parent.Height"));
            }

            // Fixed sizing keeps the widths set below instead of adjusting them to content.
            C1PrintingHelper.Instance.RenderTable_SetValueToProperty(ref renderTable, "ColumnSizingMode", TableSizingModeEnum.Fixed);

            int curCellCol = 0;

            // When fitting in either direction, widths stay unscaled and the table follows the
            // parent size; otherwise they use the print scale. Example: a 120-pixel column with
            // fitting on is converted at 120 pixels.
            double scale = (_printInfo.FitHorizontally || _printInfo.FitVertically) ? 1 : _printInfo.Scale;
            for (int gridCol = gridColFirst; gridCol <= gridColLast; gridCol++)
            {
                // curCellCol and gridCol run in step because MakeGridTableInternal passes 0 as
                // gridColFirst.
                int renderWidth = Utility.ScaleByPercentage(_printableGanttView.GetColumnPrintWidth(gridCol), scale);

                C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfColumn(renderTable, curCellCol++, "Width", C1PrintingHelper.Instance.PixelsToUnit(renderWidth, _printInfo.Dpi));

                C1PrintingHelper.Instance.RenderTable_SetValueToPropertyOfColumn(renderTable, gridCol, "SplitBehavior", SplitBehaviorEnum.SplitIfNeeded);
            }
        }
        /// <summary>
        /// Turns the cell style's margins into padding on the content object, scaling each side and
        /// converting it from pixels at Dpi. The border variables hold padding values.
        /// </summary>
        private void ApplyMarginForCellContent(object cellContent, CellStyle cellStyle)
        {
            // apply margins for cell content 
            object objCellContentStyle = C1PrintingHelper.Instance.RenderObject_GetValueOfProperty(cellContent, "Style"); ;
            object objCellContentPadding = C1PrintingHelper.Instance.Style_GetValueOfProperty(objCellContentStyle, "Padding");

            double scale = _printInfo.Scale;
            Margins margins = cellStyle.Margins;
            int left = Utility.ScaleByPercentage(margins.Left, scale);
            int top = Utility.ScaleByPercentage(margins.Top, scale);
            int right = Utility.ScaleByPercentage(margins.Right, scale);
            int bottom = Utility.ScaleByPercentage(margins.Bottom, scale);

            object borderL = C1PrintingHelper.Instance.PixelsToUnit(left, _printInfo.Dpi);
            object borderT = C1PrintingHelper.Instance.PixelsToUnit(top, _printInfo.Dpi);
            object borderR = C1PrintingHelper.Instance.PixelsToUnit(right, _printInfo.Dpi);
            object borderB = C1PrintingHelper.Instance.PixelsToUnit(bottom, _printInfo.Dpi);

            C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref objCellContentPadding, "Left", borderL);
            C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref objCellContentPadding, "Top", borderT);
            C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref objCellContentPadding, "Right", borderR);
            C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref objCellContentPadding, "Bottom", borderB);
        }

        /// <summary>
        /// Returns one engine style for each distinct margin set and adds it to styles on first
        /// request. No properties are copied into it here, so it serves as a shared parent for
        /// content styles.
        /// </summary>
        private object CellRoStyleFromGridStyle(CellStyle cellStyle, object styles)
        {
            var key = BuildCellRoStyleKey(cellStyle);
            // Search style in internal cache
            if (_cellRoStyles.ContainsKey(key))
            {
                // retrieve cached style
                return _cellRoStyles[key];
            }
            var roStyle = C1PrintingHelper.Instance.StyleCollection_Add(ref styles);
            _cellRoStyles[key] = roStyle;

            return roStyle;
        }

        /// <summary>
        /// The margins text alone forms the key, so styles that differ only in other properties
        /// share one entry.
        /// </summary>
        private string BuildCellRoStyleKey(CellStyle cs)
        {
            return cs.Margins.ToString();
        }

        /// <summary>
        /// Joins in hexadecimal the hash codes of each CellStyle property that CopyCellStyle reads,
        /// plus the data type, edge flags and two passed borders. The background image counts only
        /// when present and not hidden, and a null type or border gives 0.
        /// </summary>
        private string BuildCellStyleKey(CellStyle cs, Type dataType, EdgeEnum edges
            , object borderLeft, object borderTop)
        {                        
            return string.Format(CultureInfo.InvariantCulture, "{0:X}{1:X}{2:X}{3:X}{4:X}{5:X}{6:X}{7:X}{8:X}{9:X}{10:X}{11:X}{12:X}{13:X}{14:X}{15:X}{16:X}",
                cs.Display.GetHashCode(), cs.Font.GetHashCode(), cs.BackColor.GetHashCode(), cs.ForeColor.GetHashCode(),
                cs.TextAlign.GetHashCode(), cs.TextDirection.GetHashCode(), cs.ImageAlign.GetHashCode(),
                cs.WordWrap.GetHashCode(), cs.Border.Color.GetHashCode(), cs.Border.Direction.GetHashCode(),
                cs.Border.Width.GetHashCode(), cs.BackgroundImage != null && cs.BackgroundImageLayout != ImageAlignEnum.Hide ? cs.BackgroundImage.GetHashCode() : 0, cs.BackgroundImageLayout.GetHashCode(),
                dataType != null ? dataType.GetHashCode() : 0, (int)edges,
                borderLeft != null ? borderLeft.GetHashCode() : 0, borderTop != null ? borderTop.GetHashCode() : 0);
        }

        private object StyleFromGridStyle(CellStyle cellStyle, object styles, string value, EdgeEnum edges, object borderLeft, object borderTop, bool printBorders)
        {
            // The B or N suffix separates styles with and without borders, because CopyCellStyle
            // sets borders only for B.
            var key = BuildCellStyleKey(cellStyle, cellStyle.DataType, edges, borderLeft, borderTop) + (printBorders ? "B" : "N");
            // Search style in internal cache
            if (_styles.ContainsKey(key))
            {
                return _styles[key]; // retrieve cached style
            }
            var roStyle = C1PrintingHelper.Instance.StyleCollection_Add(ref styles);
            // Parent is cleared so the new style takes nothing from an inherited style and relies
            // only on the values copied next.
            C1PrintingHelper.Instance.Style_SetValueToProperty(ref roStyle, "Parent", null);
            CopyCellStyle(roStyle, cellStyle, cellStyle.DataType, value, edges, borderLeft, borderTop, printBorders);
            _styles[key] = roStyle;
            return roStyle;
        }

        // Determine alignment for cell's content by type.
        private TextAlignEnum GetTextAlign(CellStyle cellStyle, Type dataType, string value)
        {
            // General alignments are resolved by content: a numeric data type, or text that
            // IsNumeric accepts, aligns right, anything else aligns left, and the vertical part is
            // kept. Example: GeneralCenter with text "42" gives RightCenter, and with "abc" of a
            // string type it gives LeftCenter.
            switch (cellStyle.TextAlign)
            {
                case TextAlignEnum.GeneralTop:
                    if (C1PrintingHelper.IsNumeric(dataType) ||
                        C1PrintingHelper.IsNumeric(value))
                        return TextAlignEnum.RightTop;
                    return TextAlignEnum.LeftTop;
                case TextAlignEnum.GeneralCenter:
                    if (C1PrintingHelper.IsNumeric(dataType) ||
                        C1PrintingHelper.IsNumeric(value))
                        return TextAlignEnum.RightCenter;
                    return TextAlignEnum.LeftCenter;
                case TextAlignEnum.GeneralBottom:
                    if (C1PrintingHelper.IsNumeric(dataType) ||
                        C1PrintingHelper.IsNumeric(value))
                        return TextAlignEnum.RightBottom;
                    return TextAlignEnum.LeftBottom;
                // Fixed alignments pass through unchanged.
                default:
                    return cellStyle.TextAlign;
            }
        }

        /// <summary>
        /// Writes one CellStyle into a newly created engine style. It is reached only from
        /// StyleFromGridStyle, so each distinct key is converted once per table.
        /// </summary>
        private void CopyCellStyle(object target, CellStyle source, Type dataType, string value, EdgeEnum edges
            , object borderLeft, object borderTop, bool printBorders)
        {
            BaseView grid = _ganttView.Grid;

            // Font
            Font srcFont = source.Font;
            // A new font at the scaled size is built so that the view's own font is left
            // unchanged.
            srcFont = new Font(srcFont.FontFamily, Utility.ScaleByPercentage(srcFont.Size, _printInfo.Scale), srcFont.Style);
            C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "Font", srcFont);
            
            // The family and style are read before Dispose, because the line spacing below needs
            // them.
            FontFamily fontFamily = srcFont.FontFamily;
            FontStyle fontStyle = srcFont.Style;
            srcFont.Dispose();

            // Line spacing is the family's line height as a percentage of its em height. Example:
            // 2400 design units on a 2000-unit em gives 120.
            float fSpacing = (float)fontFamily.GetLineSpacing(fontStyle) / (float)fontFamily.GetEmHeight(fontStyle) * 100;
            C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "LineSpacing", fSpacing);
            
            // Color
            C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "BackColor", source.BackColor);
            C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "TextColor", source.ForeColor);

            // Text angle and TextDirection
            if (source.TextDirection == TextDirectionEnum.Up)
            {
                // Up prints rotated by 90 and Down by 270; other directions leave the angle as it
                // was.
                C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "TextAngle", 90);
            }
            else if (source.TextDirection == TextDirectionEnum.Down)
            {
                C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "TextAngle", 270);
            }

            // WordWrap
            C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "WordWrap", source.WordWrap);

            // General values are resolved first, because the lookup table holds only the nine
            // fixed alignments.
            TextAlignInfo rtai = s_TextAlignToTA[GetTextAlign(source, dataType, value)];
            C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "TextAlignHorz", rtai.Horz);
            C1PrintingHelper.Instance.Style_SetValueToProperty(ref target, "TextAlignVert", rtai.Vert);

            // ImageAlign
            var ima = s_ImageAlignToIA[source.ImageAlign];
            // The ImageAlign object of the target style is edited in place through image.
            object image = C1PrintingHelper.Instance.Style_GetValueOfProperty(target, "ImageAlign");
            C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "AlignHorz", ima.Horz);
            C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "AlignVert", ima.Vert);
            // Scale fits while keeping the aspect ratio, and Stretch fills both directions without
            // it. Every other mode fits and stretches without keeping the ratio.
            if (source.ImageAlign == ImageAlignEnum.Scale)
            {
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "BestFit", true);
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "StretchVert", true);
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "StretchHorz", true);
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "KeepAspectRatio", true);
            }
            else if (source.ImageAlign == ImageAlignEnum.Stretch)
            {
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "StretchVert", true);
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "StretchHorz", true);
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "KeepAspectRatio", false);
            }
            else
            {
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "BestFit", true);
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "StretchVert", true);
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "StretchHorz", true);
                C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref image, "KeepAspectRatio", false);
            }

            // Border
            if (printBorders)
            {
                // Sides on the table's outer bounds take the EmptyArea border. Inner left and top
                // use the passed borders, while inner right and bottom use the cell's own border.
                object rtb = C1PrintingHelper.Instance.Style_GetValueOfProperty(target, "Borders");
                if ((edges & EdgeEnum.Left) != 0)
                {
                    // use border from grid.Styles.EmptyArea
                    C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref rtb, "Left", BorderToLineDef(grid.Styles.EmptyArea, false));
                }
                else
                {
                    // set cached left border
                    C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref rtb, "Left", borderLeft);
                }
                if ((edges & EdgeEnum.Top) != 0)
                {
                    // use border from grid.Styles.EmptyArea
                    C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref rtb, "Top", BorderToLineDef(grid.Styles.EmptyArea, true));
                }
                else
                {
                    // set cached top border
                    C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref rtb, "Top", borderTop);
                }
                if ((edges & EdgeEnum.Right) != 0)
                {
                    // use border from grid.Styles.EmptyArea
                    C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref rtb, "Right", BorderToLineDef(grid.Styles.EmptyArea, false));
                }
                else
                {
                    // use border from passed cellStyle
                    C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref rtb, "Right", BorderToLineDef(source, false));
                }
                if ((edges & EdgeEnum.Bottom) != 0)
                {
                    // use border from grid.Styles.EmptyArea
					C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref rtb, "Bottom", BorderToLineDef(grid.Styles.EmptyArea, true));
                }
                else
                {
                    // use border from passed cellStyle
                    C1PrintingHelper.Instance.IBorders_SetValueToProperty(ref rtb, "Bottom", BorderToLineDef(source, true));
                }
            }
        }
        
        /// <summary>
        /// Converts border info into LineDef
        /// </summary>
		private object BorderToLineDef(CellStyle cellStyle, bool horizontal)
		{
			// horizontal selects top and bottom lines. The result is an empty line when the border
			// style is None or its direction excludes that orientation. Example: Direction
			// Vertical with horizontal true gives an empty line.
			CellBorder cb = cellStyle.Border;

            // The width is scaled before it is converted to units at Dpi.
            int lineWidth = Utility.ScaleByPercentage(cb.Width, _printInfo.Scale);

			if ((horizontal && (cb.Style == BorderStyleEnum.None || cb.Direction == BorderDirEnum.Vertical)) ||
				(!horizontal && (cb.Style == BorderStyleEnum.None || cb.Direction == BorderDirEnum.Horizontal)))
			{
				return C1PrintingHelper.Instance.LineDef_Empty();
			}

			return C1PrintingHelper.Instance.LineDef_Create(C1PrintingHelper.Instance.PixelsToUnit(lineWidth, _printInfo.Dpi), cb.Color);
		}

        

        /// <summary>
        /// Called at the start of MakeGridTable so that no style from an earlier table is reused.
        /// </summary>
        private void Reset()
        {
            _styles = new Dictionary<string, object>();
            _cellRoStyles = new Dictionary<string, object>(); 
        }

        #region Edges

        /// <summary>
        /// Example: a range of rows 0 to 1 and columns 2 to 3, in a table of rows 0 to 5 and
        /// columns 0 to 3, yields Top and Right.
        /// </summary>
        private EdgeEnum CalcEdges(CellRange cr, int gridRowFirst, int gridColFirst, int gridRowLast, int gridColLast)
        {
            EdgeEnum edges = EdgeEnum.None;
            if (cr.r1 == gridRowFirst)
                edges |= EdgeEnum.Top;
            if (cr.r2 == gridRowLast)
                edges |= EdgeEnum.Bottom;
            if (cr.c1 == gridColFirst)
                edges |= EdgeEnum.Left;
            if (cr.c2 == gridColLast)
                edges |= EdgeEnum.Right;

            return edges;
        }
        #endregion

        #region Borders
        /// <summary>
        /// Returns null when borders are off, which puts 0 into the style key. Chart cells get an
        /// empty line. Grid cells use the left line from the style of their merged range's top-left
        /// cell, built by the helper's BorderToLineDef at Dpi.
        /// </summary>
        private object GetLeftBorder(BaseView grid, int row, int col)
        {
            if (!_printInfo.PrintBorders)
                return null;

            CellRange cr = grid.GetMergedRange(row, col);
            cr.Normalize();

            CellStyle cs = grid.GetCellStyleDisplay(cr.r1, cr.c1);

            if(grid is ChartView)
                return C1PrintingHelper.Instance.LineDef_Empty();
            return C1PrintingHelper.Instance.BorderToLineDef(cs, false, _printInfo.Dpi);
        } 
        #endregion


		/// <summary>
		/// Converts cell content into RenderObject.
		/// </summary>
        private object MakeCellRO(BaseView _grid, int row, int col, ref CellStyle cellStyle, out string text, Graphics bigMetaFile)
		{
			// call GetDataDisplay to get image
			Image img;
			CheckEnum ch;
			Image errInd = null;

			// GetDataDisplay supplies the display text, any image and the check state; a bool cell
			// showing a check drops its text.
			text = _grid.GetDataDisplay(row, col, out img, out ch);

			// Checkbox
			if (cellStyle.DataType == typeof(bool) && ch != CheckEnum.None)
			   text = null;

            // Owner-drawn cells first ask the view for a render object. It may change style, text
            // and image through ref, and when it returns null the normal path below continues with
            // those values.
            if (_grid.DrawMode == DrawModeEnum.OwnerDraw)
			{
                var obj = _grid.MakeOwnerPrintCellRO(row, col, _printableGanttView, ref cellStyle, ref text, ref img, bigMetaFile, out Image meta2);
                // An image produced for owner drawing is kept until Dispose.
                if (meta2 != null)
					_metaToDispose.Add(meta2);

				if (obj != null)
					return obj;
			}

			bool isOverlay = false;

			// Draw to metafile
			bool isMeta = false;

			// Any image or checkbox needs an image object. Some Display modes and a hidden image
			// alignment clear this flag below.
			if (img != null || ch != CheckEnum.None)
			{
                // draw in same way as it is done in C1FlexGridBase.OnPaint
				isMeta = true;
			}

			// is checkbox?
			string imageName = string.Empty;
			// Checkbox glyphs are referenced by the names InitGlyphImages stored, so it must have
			// run with a document before any checkbox cell is printed.
			if (img == null && ch != CheckEnum.None)
			{
				// get name of checkbox image in the doc dictionary
				switch (ch)
				{
					case CheckEnum.Checked:
						imageName = _glyphImageNames[GlyphEnum.Checked];
						break;
					case CheckEnum.Unchecked:
						imageName = _glyphImageNames[GlyphEnum.Unchecked];
						break;
					case CheckEnum.Grayed:
						imageName = _glyphImageNames[GlyphEnum.Grayed];
						break;
				}
			}

			// isText is also true for empty text when no snapshot is given, so fit-on-line cells
			// that reach the end always get a text object.
			bool isError = false;

            // try to draw text in same way as it is done in C1FlexGridBase.OnPaint
            bool isText = (!(string.IsNullOrEmpty(text)) || bigMetaFile == null);

            // Only the grid view provides error indicators, so chart cells never show them.
            GridView _gridOnly = _grid as GridView;

			// check error indicators
			if (_gridOnly != null)
			{
                var err = _gridOnly.GetErrorIndicators(row, col);
				errInd = err;
				isError = (err != null);
			}

            // ImageOnly drops the text, None drops everything, Overlay lets image and text share
            // space, and TextOnly drops the image.
            DisplayEnum cseDisplay = cellStyle.Display;
            if (cseDisplay == DisplayEnum.ImageOnly)
            {
				text = null;
            }
            if (cseDisplay == DisplayEnum.None)
            {
				text = null;
                isMeta = false;
				isError = false;
            }
            if (cseDisplay == DisplayEnum.Overlay)
            {
                isOverlay = true;
            }
            if (cseDisplay == DisplayEnum.TextOnly)
			{
				isMeta = false;
			}
			// A hidden image alignment drops the image as well.
			if (cellStyle.ImageAlign == ImageAlignEnum.Hide)
			{
				isMeta = false;
			}

            // Nothing to print gives null, and the caller then leaves the cell without content.
            if (!isText && !isMeta && !isError)
            {
                return null;
            }

			// Text alone becomes a bare text object without a name.
			if (!isMeta && !isError)
			{
                return MakeTextRO(text, null);
			}
			else
			{
				// The error icon, image and text are named error, img and txt, and the size
				// expressions below refer to those names.
				var rerro = isError ? MakeImageRO(errInd, "error") : null;
				// A real image is resized and handed to PrintInfo. A checkbox refers to its
				// dictionary glyph by name.
				var rimg = isMeta ? (img != null ? MakeImageRO(img, "img") : MakeImageRO(imageName, "img")) : null;
				var rtxt = isText ? MakeTextRO(text, "txt") : null;

				var roa = C1PrintingHelper.Instance.RenderArea_Create();
				ImageOn ion = ImageOn.None;

				// Children flow left to right in the order they are added: error icon, then image,
				// then text.
				C1PrintingHelper.Instance.RenderArea_SetValueOfProperty(ref roa, "Stacking", StackingRulesEnum.BlockLeftToRight);
				if (isMeta | isError)
				{
					// add image
					if (rerro != null)
					{
						ion = AlignImage(rerro, cellStyle, isOverlay);
						C1PrintingHelper.Instance.RenderArea_AddRenderObject(ref roa, rerro);
					}

					// When both exist, the image is aligned after the error icon, so the image's
					// side decides ion.
					if (rimg != null)
					{
						ion = AlignImage(rimg, cellStyle, isOverlay);
						C1PrintingHelper.Instance.RenderArea_AddRenderObject(ref roa, rimg);
					}
				}

				if (rtxt != null)
				{
					// add text
					C1PrintingHelper.Instance.RenderArea_AddRenderObject(ref roa, rtxt);
					// The text is added after the images, so prev in its position expressions
					// means the last image added.
					AlignText(rtxt, GetTextAlign(cellStyle, cellStyle.DataType, text), ion);
				}

				// Side images make the area as wide as the three named parts together, and top or
				// bottom images make it as tall. Centered or overlaid content sizes automatically.
				if (ion == ImageOn.Left || ion == ImageOn.Right)
				{
					C1PrintingHelper.Instance.RenderArea_SetValueOfProperty(ref roa, "Width", C1PrintingHelper.Instance.Unit_Create("error.width + img.width + txt.width"));
				}
				else if (ion == ImageOn.Top || ion == ImageOn.Bottom)
				{
					C1PrintingHelper.Instance.RenderArea_SetValueOfProperty(ref roa, "Height", C1PrintingHelper.Instance.Unit_Create("error.height + img.height + txt.height"));
				}
				else
				{
                    C1PrintingHelper.Instance.RenderArea_SetValueOfProperty(ref roa, "Width", C1PrintingHelper.Instance.Unit_Auto());
                    C1PrintingHelper.Instance.RenderArea_SetValueOfProperty(ref roa, "Height", C1PrintingHelper.Instance.Unit_Auto());
                }

				return roa;
			}
		}

		/// <summary>
		/// A null text becomes an empty string. The width is automatic so the text sizes to its
		/// content, and a name is set only when one is given.
		/// </summary>
		private object MakeTextRO(string text, string name)
		{
			object rt = C1PrintingHelper.Instance.RenderText_Create(text ?? "");
			if (!string.IsNullOrEmpty(name))
				C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rt, "Name", name);
			C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rt, "Width", C1PrintingHelper.Instance.Unit_Auto());
			return rt;
		}

        /// <summary>
        /// Refers to an image that is already in the document dictionary, by its name.
        /// </summary>
        private object MakeImageRO(string imageName, string name)
        {
            object ri = C1PrintingHelper.Instance.RenderImage_Create();
            C1PrintingHelper.Instance.RenderImage_SetValueToProperty(ref ri, "ImageName", imageName);
            if (!string.IsNullOrEmpty(name))
                C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref ri, "Name", name);
            return ri;
        }

        /// <summary>
        /// Prints a resized copy of the image. The copy is handed to PrintInfo for disposal, and
        /// the source image is left as it is.
        /// </summary>
        private object MakeImageRO(Image image, string name)
        {
			var scaledImage = Utility.ResizeImage(image, _printInfo.Scale);
			object ri = C1PrintingHelper.Instance.RenderImage_Create(scaledImage);

			_printInfo.AddToDispose(scaledImage);
            if (!string.IsNullOrEmpty(name))
                C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref ri, "Name", name);
            return ri;
        }

        /// <summary>
        /// Places the image in its area with X and Y expressions and reports which side of the text
        /// it sits on. That side also gets ImageSpacing as padding facing the text.
        /// </summary>
        private ImageOn AlignImage(object rimg, CellStyle cellStyle, bool overlay)
        {
            ImageOn ion;
            object rimgStyle = C1PrintingHelper.Instance.RenderObject_GetValueOfProperty(rimg, "Style");

            switch (cellStyle.ImageAlign)
            {
                case ImageAlignEnum.LeftTop:
                    ion = ImageOn.Left;
                    // nothing to do with X and Y
                    break;
                case ImageAlignEnum.LeftCenter:
                    // X follows the previous object's right edge in the area.
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Y", C1PrintingHelper.Instance.Unit_Create("(parent.height - height) / 2"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "X", C1PrintingHelper.Instance.Unit_Create("prev.right"));
                    ion = ImageOn.Left;
                    break;
                case ImageAlignEnum.LeftBottom:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Y", C1PrintingHelper.Instance.Unit_Create("parent.height - height"));
                    ion = ImageOn.Left;
                    break;
                case ImageAlignEnum.CenterTop:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "X", C1PrintingHelper.Instance.Unit_Create("(parent.width - width) / 2"));
                    ion = ImageOn.Top;
                    break;
                case ImageAlignEnum.CenterCenter:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "X", C1PrintingHelper.Instance.Unit_Create("(parent.width - width) / 2"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Y", C1PrintingHelper.Instance.Unit_Create("(parent.height - height) / 2"));
                    ion = ImageOn.None;
                    break;
                case ImageAlignEnum.CenterBottom:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "X", C1PrintingHelper.Instance.Unit_Create("(parent.width - width) / 2"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Y", C1PrintingHelper.Instance.Unit_Create("parent.height - height"));
                    ion = ImageOn.Bottom;
                    break;
                case ImageAlignEnum.RightTop:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "X", C1PrintingHelper.Instance.Unit_Create("parent.width - width"));
                    ion = ImageOn.Right;
                    break;
                case ImageAlignEnum.RightCenter:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "X", C1PrintingHelper.Instance.Unit_Create("parent.width - width"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Y", C1PrintingHelper.Instance.Unit_Create("(parent.height - height) / 2"));
                    ion = ImageOn.Right;
                    break;
                case ImageAlignEnum.RightBottom:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "X", C1PrintingHelper.Instance.Unit_Create("parent.width - width"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Y", C1PrintingHelper.Instance.Unit_Create("parent.height - height"));
                    ion = ImageOn.Right;
                    break;
                // Scale and Stretch fill the whole area; Stretch also clears the aspect ratio on
                // the image's own style.
                case ImageAlignEnum.Scale:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Width", C1PrintingHelper.Instance.Unit_Create("100%"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Height", C1PrintingHelper.Instance.Unit_Create("100%"));
                    ion = ImageOn.None;
                    break;
                case ImageAlignEnum.Stretch:
                    object rimgStyleImageAlign = C1PrintingHelper.Instance.Style_GetValueOfProperty(rimgStyle, "ImageAlign");
                    C1PrintingHelper.Instance.IImageAlign_SetValueToProperty(ref rimgStyleImageAlign, "KeepAspectRatio", false);
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Width", C1PrintingHelper.Instance.Unit_Create("100%"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rimg, "Height", C1PrintingHelper.Instance.Unit_Create("100%"));
                    ion = ImageOn.None;
                    break;
                // Other modes, such as Tile, leave the placement to the area and report no side.
                default:
                    ion = ImageOn.None;
                    break;
            }

            // is image and text overlapped?
            if (overlay)
            {
                // remove space
                ion = ImageOn.None;
            }

            // apply image spacing
            object rrsim = C1PrintingHelper.Instance.PixelsToUnit(cellStyle.ImageSpacing, _printInfo.Dpi);
            // The spacing goes only on the side facing the text, and ion None adds no padding.
            object rimgStylePadding = C1PrintingHelper.Instance.Style_GetValueOfProperty(rimgStyle, "Padding");
            switch (ion)
            {
                case ImageOn.Left:
                    C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref rimgStylePadding, "Right", rrsim);
                    break;
                case ImageOn.Top:
                    C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref rimgStylePadding, "Bottom", rrsim);
                    break;
                case ImageOn.Right:
                    C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref rimgStylePadding, "Left", rrsim);
                    break;
                case ImageOn.Bottom:
                    C1PrintingHelper.Instance.IOffsets_SetValueToProperty(ref rimgStylePadding, "Top", rrsim);
                    break;
            }

            return ion;
        }

        /// <summary>
        /// Sets X and Y expressions for the text in its area, with prev being the image. Using the
        /// side from ion, the text sits next to the image or is centered in the space it leaves.
        /// Example: LeftCenter with the image on top, an area 50 high, an image 20 high and text 10
        /// high gives y = 20 + (50 - 20 - 10) / 2 = 30.
        /// </summary>
        private void AlignText(object rtxt, TextAlignEnum ta, ImageOn ion)
        {
            switch (ta)
            {
                case TextAlignEnum.LeftTop:
                    // LeftTop starts right of a left image or below a top image; otherwise it
                    // starts at the corner.
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Left ? "prev.right" : "0"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Top ? "prev.bottom" : "0"));
                    break;
                case TextAlignEnum.LeftCenter:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Left ? "prev.right" : "0"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y",
                        C1PrintingHelper.Instance.Unit_Create(
                          ion == ImageOn.Bottom ? "(parent.height - prev.height - height) / 2" :
                          (ion == ImageOn.Top ? "prev.bottom + (parent.height - prev.height - height) / 2" :
                           "(parent.height - height) / 2")));
                    break;
                case TextAlignEnum.LeftBottom:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Left ? "prev.right" : "0"));
                    // Bottom alignment above a bottom image sits directly on it at prev.top -
                    // height.
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Bottom ? "prev.top - height" : "parent.height - height"));
                    break;
                case TextAlignEnum.CenterTop:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X",
                        C1PrintingHelper.Instance.Unit_Create(
                          ion == ImageOn.Right ? "(parent.width - prev.width - width) / 2" :
                          (ion == ImageOn.Left ? "prev.right + (parent.width - prev.width - width) / 2" :
                           "(parent.width - width) / 2")));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Top ? "prev.bottom" : "0"));
                    break;
                case TextAlignEnum.CenterCenter:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X",
                        C1PrintingHelper.Instance.Unit_Create(
                          ion == ImageOn.Right ? "(parent.width - prev.width - width) / 2" :
                          (ion == ImageOn.Left ? "prev.right + (parent.width - prev.width - width) / 2" :
                           "(parent.width - width) / 2")));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y",
                        C1PrintingHelper.Instance.Unit_Create(
                          ion == ImageOn.Bottom ? "(parent.height - prev.height - height) / 2" :
                          (ion == ImageOn.Top ? "prev.bottom + (parent.height - prev.height - height) / 2" :
                           "(parent.height - height) / 2")));
                    break;
                case TextAlignEnum.CenterBottom:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X",
                        C1PrintingHelper.Instance.Unit_Create(
                          ion == ImageOn.Right ? "(parent.width - prev.width - width) / 2" :
                          (ion == ImageOn.Left ? "prev.right + (parent.width - prev.width - width) / 2" :
                           "(parent.width - width) / 2")));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y",
                        C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Bottom ? "prev.top - height" : "parent.height - height"));
                    break;
                case TextAlignEnum.RightTop:
                    // Right alignment beside a right image ends at the image's left edge.
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Right ? "prev.left - width" : "parent.width - width"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Top ? "prev.bottom" : "0"));
                    break;
                case TextAlignEnum.RightCenter:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Right ? "prev.left - width" : "parent.width - width"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y",
                        C1PrintingHelper.Instance.Unit_Create(
                          ion == ImageOn.Bottom ? "(parent.height - prev.height - height) / 2" :
                          (ion == ImageOn.Top ? "prev.bottom + (parent.height - prev.height - height) / 2" :
                           "(parent.height - height) / 2")));
                    break;
                case TextAlignEnum.RightBottom:
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "X", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Right ? "prev.left - width" : "parent.width - width"));
                    C1PrintingHelper.Instance.RenderObject_SetValueToProperty(ref rtxt, "Y", C1PrintingHelper.Instance.Unit_Create(ion == ImageOn.Bottom ? "prev.top - height" : "parent.height - height"));
                    break;
            }
        }

		/// <summary>
		/// Releases only the owner-draw images; scaled copies and glyph images were handed to
		/// PrintInfo.
		/// </summary>
		public void Dispose()
		{
			foreach (var img in _metaToDispose)
				img.Dispose();
		}

        /// <summary>
        /// Maps each fixed text alignment to the engine's horizontal and vertical alignment. The
        /// General values are absent because GetTextAlign resolves them first.
        /// </summary>
        private static Dictionary<TextAlignEnum, TextAlignInfo> s_TextAlignToTA = new Dictionary<TextAlignEnum, TextAlignInfo>()
        {
            { TextAlignEnum.CenterBottom, new TextAlignInfo(AlignHorzEnum.Center, AlignVertEnum.Bottom) },
            { TextAlignEnum.CenterCenter, new TextAlignInfo(AlignHorzEnum.Center, AlignVertEnum.Center) },
            { TextAlignEnum.CenterTop, new TextAlignInfo(AlignHorzEnum.Center, AlignVertEnum.Top) },
            { TextAlignEnum.LeftBottom, new TextAlignInfo(AlignHorzEnum.Left, AlignVertEnum.Bottom) },
            { TextAlignEnum.LeftCenter, new TextAlignInfo(AlignHorzEnum.Left, AlignVertEnum.Center) },
            { TextAlignEnum.LeftTop, new TextAlignInfo(AlignHorzEnum.Left, AlignVertEnum.Top) },
            { TextAlignEnum.RightBottom, new TextAlignInfo(AlignHorzEnum.Right, AlignVertEnum.Bottom) },
            { TextAlignEnum.RightCenter, new TextAlignInfo(AlignHorzEnum.Right, AlignVertEnum.Center) },
            { TextAlignEnum.RightTop, new TextAlignInfo(AlignHorzEnum.Right, AlignVertEnum.Top) },
        };

        /// <summary>
        /// Maps each listed ImageAlign value to the engine's image alignment. Scale, Stretch, Tile,
        /// TileStretch and Hide all center, and CopyCellStyle adds the fitting flags.
        /// </summary>
        private static Dictionary<ImageAlignEnum, ImageAlignInfo> s_ImageAlignToIA = new Dictionary<ImageAlignEnum, ImageAlignInfo>()
        {
            { ImageAlignEnum.LeftTop, new ImageAlignInfo(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top) },
            { ImageAlignEnum.LeftCenter, new ImageAlignInfo(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Center) },
            { ImageAlignEnum.LeftBottom, new ImageAlignInfo(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Bottom) },
            { ImageAlignEnum.CenterTop, new ImageAlignInfo(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Top) },
            { ImageAlignEnum.CenterCenter, new ImageAlignInfo(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center) },
            { ImageAlignEnum.CenterBottom, new ImageAlignInfo(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Bottom) },
            { ImageAlignEnum.RightTop, new ImageAlignInfo(ImageAlignHorzEnum.Right, ImageAlignVertEnum.Top) },
            { ImageAlignEnum.RightCenter, new ImageAlignInfo(ImageAlignHorzEnum.Right, ImageAlignVertEnum.Center) },
            { ImageAlignEnum.RightBottom, new ImageAlignInfo(ImageAlignHorzEnum.Right, ImageAlignVertEnum.Bottom) },
            { ImageAlignEnum.Scale, new ImageAlignInfo(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center) },
            { ImageAlignEnum.Stretch, new ImageAlignInfo(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center) },
            { ImageAlignEnum.Tile, new ImageAlignInfo(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center) },
            { ImageAlignEnum.TileStretch, new ImageAlignInfo(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center) },
            { ImageAlignEnum.Hide, new ImageAlignInfo(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center) },
        };
    }
}
