using System.Windows.Controls;
using BELVIVAN.Grid;
using System.Collections.Generic;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Editor for specifies the days and hours when work is scheduled for a selected resource.
	/// </summary>
	public partial class WorkingTimeEditor1 : UserControl
	{
		private WorkingTimes currentWorkingTimes;

		private bool[] isEmptyArray;

		private double[] valueFromHours;

		private double[] valueFromMinutes;

		private double[] valueToHours;

		private double[] valueToMinutes;
		private List<TimeInterval> _intervals;

		/// <summary>
		/// Gets or sets the working time.
		/// </summary>
		public WorkingTimes WorkingTimes
		{
			// Each assignment rebuilds the rows, and there is no getter.
			set
			{
				currentWorkingTimes = value;
				SetWorkingTimes();
			}
		}

		/// <summary>
		/// The grid always shows five rows, one per interval. Without working times, five empty
		/// intervals are shown instead.
		/// </summary>
		private void SetWorkingTimes()
		{
			_intervals = new List<TimeInterval>();
			if (currentWorkingTimes != null)
			{
				_intervals.Add(currentWorkingTimes.Interval_1);
				_intervals.Add(currentWorkingTimes.Interval_2);
				_intervals.Add(currentWorkingTimes.Interval_3);
				_intervals.Add(currentWorkingTimes.Interval_4);
				_intervals.Add(currentWorkingTimes.Interval_5);
			}
			else
			{
				for (int i = 0; i < 5; i++)
				{
					_intervals.Add(new TimeInterval { Empty = true });
				}
			}
			grid.ItemsSource = _intervals;
			grid.AutoSizeRows(0, 5, true);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:BELVIVAN.GanttView.WorkingTimeEditor1"/> class.
		/// </summary>
		public WorkingTimeEditor1()
		{
			this.InitializeComponent();
			
		}

	}
}
