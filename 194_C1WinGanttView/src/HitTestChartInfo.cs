/*
 * Works out which part of a Gantt chart lies under a point and keeps the result. The constructor
 * finds the row and its task, converts x into a date, asks the link data for a predecessor link at
 * the point, then tests the deadline marker, the bar's handles and body, and finally its sub-bars,
 * with earlier tests taking precedence. The outcome is a HitTestChartType plus the matching
 * rectangle, progress width, sub-bar index and any reflected child tasks.
 */
using System;
using System.Drawing;
using C1.Win.FlexGrid;
using System.Collections.Generic;

namespace C1.Win.GanttView
{
	internal class HitTestChartInfo
	{
		private Row _row;
		private HitTestChartType _type;
		private BaseTask _task;
		private Point _pt;
		private int _progressWidth;
		private int _rowIndex;
		/// <summary>
		/// Stays -1 unless a sub-bar is hit as SubtaskMove or SubtaskFinish.
		/// </summary>
		private int _subTaskIndex = -1;
		private Rectangle _rc = Rectangle.Empty;
		private List<BaseTask> _currentReflectedTasks = new List<BaseTask>();

		internal HitTestChartInfo(ChartView chart, int x, int y)
		{
			_pt = new Point(x, y);
			_rowIndex = chart.HitTest(x, y).Row;
			if (_rowIndex >= 0)
				_row = chart.Rows[_rowIndex];
			if (_row != null)
			{
				_task = _row.DataSource as BaseTask;
			}

			if (chart.DayWidth != 0)
			{
				// x becomes days from BaseDate: with x 110, XOffset 10, scroll 0 and DayWidth 20,
				// ex is 120 and the date is six days after BaseDate. With DayWidth 0, CurrentDate
				// keeps its default value.
				double ex = x + chart.XOffset - chart.ScrollPosition.X;
				CurrentDate = chart.BaseDate.AddDays(ex / chart.DayWidth);
			}

			_progressWidth = 0;
			if (_task != null && !_task.HideBar)
			{
				Predecessor = chart.LinkData.GetPredecessorAtPoint(_rowIndex, x, y, chart.ScrollPosition);
				if (_task.Deadline.HasValue)
				{
					int d = chart.GetDateX((DateTime)_task.Deadline);
					d += chart.ScrollPosition.X;
					// The deadline marker wins within 5 pixels on either side, and then no bar
					// test runs.
					if (Math.Abs(x - d) < 6)
						_type = HitTestChartType.Deadline;
				}
				if (_type == HitTestChartType.None)
				{
					BarType bt = _task.IdentifyBarType();
					_rc = chart.GetTaskRect(_row, _task, bt, _task.GetStyle(bt));

					BarStyle[] styles;
					Rectangle[] rcs = chart.GetTaskRects(_row, _task, bt, _task.GetStyle(bt), out styles);
					int subtaskCount = rcs.Length;

					if ((_task.Start.HasValue && _task.Finish.HasValue) || _task.Duration >= 0)
					{
						Rectangle rc = _rc;
						// The bar can be hit 3 pixels beyond each edge, and narrow bars get 3 more
						// on each side: a 4-pixel bar grows to 10 and then to 16.
						rc.Inflate(3, 3);
						if (rc.Width < 15)
							rc.Inflate(3, 0);

						List<BaseTask> outlineTasks = new List<BaseTask>();
						if (styles != null)
						{
							var children = _task.OutlineChildren;
							foreach (BaseTask child in children)
							{
								if (child.ReflectOnSummary || child.ReflectOnGroup) outlineTasks.Add(child);
							}
						}

						if (rc.Contains(_pt))
						{
							bool allowOtherModes = (bt == BarType.AutoTask || bt == BarType.ManualTask || bt == BarType.DurationOnly || bt == BarType.InactiveDurationOnly || bt == BarType.InactiveTask);

							_progressWidth = chart.GetProgressWidth(_row, _task, bt);
							// Handles are tested in the order percent, finish, start. The percent
							// handle sits at the progress end and needs a bar wider than 4 and x
							// more than 2 pixels past its left side, so at zero progress the first
							// 2 pixels still count as the start handle.
							if (allowOtherModes && rc.Width > 4 && Math.Abs(x - rc.X - _progressWidth) < 6 && x > rc.X + 2)
							{
								_type = HitTestChartType.TaskPercent;
							}
							else if (allowOtherModes && Math.Abs(x - rc.Right) < 6)
							{
								_type = HitTestChartType.TaskFinish;
							}
							else if (allowOtherModes && Math.Abs(x - rc.Left) < 6)
							{
								_type = HitTestChartType.TaskStart;
							}
							else if (!Double.IsNaN(_task.Duration))
							{
								// If no handle is hit, a NaN duration leaves the type None.
								_type = HitTestChartType.TaskMove;
							}

							if (_type == HitTestChartType.TaskMove)
							{
								for (int i = 0; i < subtaskCount; i++)
								{
									Rectangle src = rcs[i];
									src.Inflate(3, 3);
									if (src.Contains(_pt))
									{
										if (outlineTasks.Count > 0)
										{
											// Sub-bar 0 has no child; sub-bar i maps to reflected
											// child i-1. There is no break, so every overlapping
											// sub-bar adds its child.
											if (i > 0 && i <= outlineTasks.Count)
											{
												_currentReflectedTasks.Add(outlineTasks[i - 1]);
											}
										}
										else
										{
											// Without reflected children, a right edge within 5
											// pixels of any sub-bar but the last is a finish
											// handle; sub-bar 0 otherwise keeps TaskMove and the
											// search goes on.
											if (allowOtherModes && Math.Abs(x - rcs[i].Right) < 6 && i < subtaskCount - 1)
											{
												_type = HitTestChartType.SubtaskFinish;
												_rc = rcs[i];
												_subTaskIndex = i;
												break;
											}
											if (i > 0)
											{
												_type = HitTestChartType.SubtaskMove;
												_rc = rcs[i];
												_subTaskIndex = i;
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		public Predecessor Predecessor { get; private set; }

		public DateTime CurrentDate { get; private set; }

		public int RowIndex { get { return _rowIndex; } }
		public int SubTaskIndex { get { return _subTaskIndex; } }

		public Row Row { get { return _row; } }
		public HitTestChartType Type { get { return _type; } set { _type = value; } }
		public BaseTask Task { get { return _task; } }
		public Rectangle TaskRectangle { get { return _rc; } }
		public int ProgressWidth { get { return _progressWidth; } }
		public Point Point { get { return _pt; } }

		public List<BaseTask> CurrentReflectedTasks { get { return _currentReflectedTasks; } }
	}

	#region HitTestInfo Enums
	internal enum HitTestChartType
	{
		None,
		Deadline,
		TaskPercent,
		TaskStart,
		TaskFinish,
		TaskMove,
		SubtaskMove,
		SubtaskFinish,
		// A drag that creates a task, and the empty chart area (no bar part hit, as None), which the chart view tests for.
		TaskCreate,
		/// <summary>
		/// Has the same value 0 as None, so a switch cannot use both as case labels.
		/// </summary>
		EmptyArea = None,
	}
	#endregion
}
