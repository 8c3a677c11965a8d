/*
 * Works out how much of a Gantt view to print: the date range, the column count and the row count.
 * The constructor starts from the PrintInfo dates, widens a short range, decides whether the chart
 * is printed, then counts grid columns and the rows up to the last task. GetColumnPrintWidth uses
 * that state to give each printed column's width, with the chart as the final column.
 */
using System;
using System.Windows.Forms; 
using C1.Win.FlexGrid;

namespace C1.Win.GanttView.Printing
{
	internal class RenvaLinPrintable
	{
	    private PrintInfo _printInfo;
		private RenvaLin _ganttView; 

		private int _rowCount;
		private int _columnCount;
		private DateTime _startDate;
		private DateTime _endDate;

		private bool _shouldPrintChartView;


		#region public criteria

		internal RenvaLin View
		{
			get { return _ganttView; }
		}

		public int RowCount
		{
			get { return _rowCount; }
			set { _rowCount = value; }
		}
		
		public int ColumnCount
		{
			get { return _columnCount; }
			set { _columnCount = value; }
		}
	
		public DateTime StartDate
		{
			get { return _startDate; }
			set { _startDate = value; }
		}		

		public DateTime EndDate
		{
			get { return _endDate; }
			set { _endDate = value; }
		}

	    public int VisibleRowCount{get; set; }

	    public bool ShouldPrintChartView
	    {
	        get { return _shouldPrintChartView; }
	    }

		#endregion


        public RenvaLinPrintable(RenvaLin ganttView, PrintInfo printInfo)
		{
            _startDate = printInfo.StartDate;
            _endDate = printInfo.EndDate;
			_ganttView = ganttView; 
            _printInfo = printInfo;
		    ChartView chart = ganttView.Chart;

            ScaleTier level = ganttView.Timescale.GetLowestVisibleTier();
		    if(level != null)
		    {
		        TimeSpan visibleSpan = Util.TsToTimeSpan(level.Units, level.Count);
		        TimeSpan allSpan = _endDate.Subtract(_startDate);
		        // Twice the length of one lowest visible tier unit, in days; with a one-week tier,
		        // a three-day range is widened to 14 days from the start.
		        double allCount = visibleSpan.TotalDays*2;
		        if (allSpan.TotalDays < allCount)
		        {
		            _endDate = _startDate.AddDays(allCount);
					 _endDate = Util.AdjustDateTime(_endDate);

		            // If the adjusted end is DateTime.MaxValue, the start moves back so the range
		            // still covers allCount days.
		            if (_endDate == DateTime.MaxValue)
		            {
		                _startDate = _endDate.AddDays(-allCount);
		            }

		        }
		    }

            // The chart prints only when it is visible and the range has positive length.
            _shouldPrintChartView = ganttView.ChartVisible && _endDate.Subtract(_startDate).Ticks > 0;
		    _columnCount = ((C1FlexGridBase) ganttView.Grid).Cols.Count;
		    if (!printInfo.PrintAllGridColumns)
		    {
		        _columnCount = Math.Min(_columnCount, printInfo.NumberOfFirstColumns);
		    }
		    if(_shouldPrintChartView)
		    {
		        // The chart takes one extra column after the grid columns.
		        _columnCount++;
		    }

            int printRows = 0;
			var rows = ((C1FlexGridBase)ganttView.Grid).Rows;
			// Scans upward for the last visible row bound to an initialized BaseTask, so rows
			// after it are not printed; printRows stays 0 if no such row exists.
			for (int i = rows.Count - 1; i >= 0; i--)
			{
				if (rows[i].Visible)
				{
					var bt = rows[i].DataSource as BaseTask;
					if (bt != null && bt.Initialized)
					{
						printRows = i + 1;
						break;
					}
				}
			}
			int hidden = 0;

			// Hidden rows before that point count toward RowCount but not VisibleRowCount.
			for (int i = 0; i < printRows; i++)
			{
				if (!rows[i].Visible)
				{
					hidden++;
				}
			}
			VisibleRowCount = printRows - hidden;

			RowCount = printRows;


        }

        internal int GetColumnPrintWidth(int index)
        {
            // When the chart is printed, any index at or past the last column gets the chart's
            // width.
            if (index >= ColumnCount - 1 && _shouldPrintChartView)
            {
                return _ganttView.Chart.GetColumnPrintWidth(_startDate, _endDate);
            }
	        var cols = ((C1FlexGridBase) _ganttView.Grid).Cols;
			var col = cols[index];
			// The last grid column uses the displayed width of its row-0 cell instead of
			// WidthDisplay.
			if (index == cols.Count - 1)
			{
				return _ganttView.Grid.GetCellRectDisplay(0, index).Width;
			}
            return col.WidthDisplay;
        }
    }
}
