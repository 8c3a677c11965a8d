/*
 * Edits up to five daily working-time intervals, each row holding From and To hour and minute
 * boxes plus a checkbox that marks the interval in use. Values live in five-slot arrays in
 * reversed form and are turned into displayed hours and minutes, or into minutes after midnight,
 * whenever a box or an interval is updated. Assigning WorkingTimes loads every interval into the
 * arrays and boxes. From then on, each box or checkbox handler updates its slot and writes the
 * change straight back into the same WorkingTimes object. CheckWorkingTimes and
 * CheckIsAllEmptyWorkingTimes validate the slots for a caller and show a warning box on failure.
 */
using C1;
using C1.GanttView;
using BELVIVAN;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.Localization;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace BELVIVAN.GanttView
{	
	public partial class WorkingTimeEditor : UserControl
	{
		/// <summary>
		/// One slot per interval, index 0 to 4; true means the interval is not in use.
		/// </summary>
		bool[] isEmptyArray;
		/// <summary>
		/// Hours and minutes are stored reversed, as 24 minus the hour and 60 minus the minute, so
		/// 09:30 is kept as 15 and 30; an unused interval is kept as 24 and 60, which is 00:00.
		/// </summary>
		double[] valueFromHours;
		double[] valueFromMinutes;
		double[] valueToHours;
		double[] valueToMinutes;
		WorkingTimes currentWorkingTimes;
		/// <summary>
		/// Write-only; assigning loads all five intervals into the boxes, and later edits are
		/// written back into this same object.
		/// </summary>
		public WorkingTimes WorkingTimes
		{
			set
			{ 
				currentWorkingTimes = value;
				SetWorkingTimes();
			}
		}
		
		public WorkingTimeEditor()
		{
			InitializeComponent();
			isEmptyArray = new bool[5];
			valueFromHours = new double[5];
			valueFromMinutes = new double[5];
			valueToHours = new double[5];
			valueToMinutes = new double[5];
		}
		private void SetMinuteNumericBox(int index, bool isTo, double value)
		{
			var name = isTo ? "ToMinute" : "FromMinute";
			name += index.ToString();
			((C1NumericBox)FindName(name)).Value = value;
		}
		private void SetHourNumericBox(int index, bool isTo, double value)
		{
			var name = isTo ? "ToHour" : "FromHour";
			name += index.ToString();
			((C1NumericBox)FindName(name)).Value = value;
		}
		/// <summary>
		/// Checkbox names are numbered 1 to 5, while numeric box names take the 0-based slot index;
		/// a checked box means the interval is in use, hence the negation.
		/// </summary>
		private void SetCheckBox(int index, bool value)
		{
			var name = "T" + index.ToString() + "Check";
			((CheckBox)FindName(name)).IsChecked = !value;
		}

		private void RefreshToNumericBox(int index, double value)
		{
			var name = "ToHour" + index.ToString() ;
			((C1NumericBox)FindName(name)).Value = value;
		}
		private void FocusNumericBox(int index)
		{
			var name = "FromHour" + index.ToString();
			var currentNumberBox = (C1NumericBox)FindName(name);
			if (currentNumberBox != null)
			{
				currentNumberBox.Focus();
			}
		}
		internal bool CheckWorkingTimes()
		{
			// Each in-use interval becomes minutes after midnight as (25 - h) * 60 - m; stored 15
			// and 30 give (25 - 15) * 60 - 30 = 570, which is 09:30.
			var fromArray = new double[5];
			var ToArray = new double[5];
			for(int i = 0; i < 5; i ++)
			{
				if(!isEmptyArray[i])
				{
					fromArray[i] = (25 - valueFromHours[i]) * 60 - valueFromMinutes[i];
					ToArray[i] = (25 - valueToHours[i]) * 60 - valueToMinutes[i];
					// A start equal to the end passes; only a start after the end is rejected.
					if(fromArray[i] > ToArray[i])
					{
						FocusNumericBox(i);
						MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView","WorkingTimeDialog","Error_IncorrectIntervalError",
							 "Beginning of the time interval must be less than or equal to the interval ending time."), 
							 C1Localizer.GetString("BELVIVAN.GanttView","ProjectInfoDialog","GroupHeader_DefaultWorkingTimes",
							 "Default Working Times"), MessageBoxButton.OK, MessageBoxImage.Warning);
						return false;
					}
					for(int j = 0; j < i; j ++)
					{
						// Unused earlier slots keep 0 for both ends, so they never meet this test.
						// The test is strict, so 08:00-12:00 and 12:00-17:00 pass, while
						// 08:00-12:00 and 11:00-13:00 fail because 660 < 720 and 780 > 480.
						if(fromArray[i] < ToArray[j] && ToArray[i] > fromArray[j])
						{
							FocusNumericBox(i);
							MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView","WorkingTimeDialog","Error_OverlappedIntervalsError",
								"Time intervals must not overlap."), C1Localizer.GetString("BELVIVAN.GanttView","ProjectInfoDialog","GroupHeader_DefaultWorkingTimes", 
								"Default Working Times"), MessageBoxButton.OK, MessageBoxImage.Warning);
							return false;
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Returns true, after the warning, only when all five slots are unused; any in-use slot
		/// returns false with no message.
		/// </summary>
		internal bool CheckIsAllEmptyWorkingTimes()
		{
			foreach(var empty in isEmptyArray)
			{
				if(!empty)
				{
					return false;
				}
			}
			MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView","WorkingTimeDialog","Error_AllNonWorkingTimes",
								"You can't set entrie project as nonworking times."), C1Localizer.GetString("BELVIVAN.GanttView","ProjectInfoDialog","GroupHeader_DefaultWorkingTimes", 
								"Default Working Times"), MessageBoxButton.OK, MessageBoxImage.Warning);
			return true;
		}
		
		private void SetWorkingTimes()
		{
			if(currentWorkingTimes != null)
			{
				SetTimeInterval(currentWorkingTimes.Interval_1, 0);
				SetTimeInterval(currentWorkingTimes.Interval_2, 1);
				SetTimeInterval(currentWorkingTimes.Interval_3, 2);
				SetTimeInterval(currentWorkingTimes.Interval_4, 3);
				SetTimeInterval(currentWorkingTimes.Interval_5, 4);
			}
			else
			{
				SetEmptyWorkingTimes();
			}
		}

		private void SetTimeInterval(TimeInterval interval, int index)
		{
			isEmptyArray[index] = interval != null && interval.Empty == false ? false : true;
			SetCheckBox(index + 1, isEmptyArray[index]);
			if(isEmptyArray[index])
			{
				valueFromHours[index] = 24;
				valueFromMinutes[index] = 60;
				valueToHours[index] = 24;
				valueToMinutes[index] = 60;
			}
			else
			{
				valueFromHours[index] = 24 - interval.From.Hour;
				valueFromMinutes[index] = 60 - interval.From.Minute;
				valueToHours[index] = 24 - interval.To.Hour;
				valueToMinutes[index] = 60 - interval.To.Minute;
			}
			// All four arrays are filled before any box is updated, because the To hour and To
			// minute updates each read the other's stored value. Each update also writes the
			// normalized interval back, so loading can rewrite the source intervals.
			UpdateHour(valueFromHours[index], index, false);
			UpdateMinute(valueFromMinutes[index], index, false);
			UpdateHour(valueToHours[index], index, true);
			UpdateMinute(valueToMinutes[index], index, true);
		}
		
		/// <summary>
		/// Used when no WorkingTimes is set; with currentWorkingTimes null, the updates change only
		/// the boxes.
		/// </summary>
		private void SetEmptyWorkingTimes()
		{
			for(int i = 0; i < 5; i ++)
			{
				isEmptyArray[i] = true;
				SetCheckBox(i + 1, isEmptyArray[i]);
				valueFromHours[i] = 24;
				valueFromMinutes[i] = 60;
				valueToHours[i] = 24;
				valueToMinutes[i] = 60;
				UpdateHour(valueFromHours[i], i, false);
				UpdateMinute(valueFromMinutes[i], i, false);
				UpdateHour(valueToHours[i], i, true);
				UpdateMinute(valueToMinutes[i], i, true);
			}
		}
		/// <summary>
		/// value is the stored reversed hour: stored 0 (hour 24) wraps to 24 (hour 0), and stored
		/// 25 (hour -1) wraps to 1 (hour 23), and the wrapped value is saved back.
		/// </summary>
		private void UpdateHour(double value, int index, bool isTo)
		{
			if(value == 0 || value == 25)
			{
				value = value == 0 ? 24 : 1;
				if(isTo)
				{
					valueToHours[index] = value;
				}
				else
				{
					valueFromHours[index] = value;
				}
			}
			value = 24 - value == 25 ? 1 : 24 - value;
			
			// A To time of 00:00 is shown as hour 24 so the interval reads as ending at midnight;
			// the stored hour is left as it is.
			if(isTo && value == 0 && valueToMinutes[index] == 60)
			{
				value = 24;
			}
			SetHourNumericBox(index, isTo, value);
			if(currentWorkingTimes != null)
			{
				switch (index)
				{
					default:
		            break;
					case 0:
						UpdateTimeInterval(currentWorkingTimes.Interval_1, 0);
						break;
					case 1:
						UpdateTimeInterval(currentWorkingTimes.Interval_2, 1);
						break;
					case 2:
						UpdateTimeInterval(currentWorkingTimes.Interval_3, 2);
						break;
					case 3:
						UpdateTimeInterval(currentWorkingTimes.Interval_4, 3);
						break;
					case 4:
						UpdateTimeInterval(currentWorkingTimes.Interval_5, 4);
						break;
				}
			}
		}
		/// <summary>
		/// Same scheme for minutes: stored 0 (minute 60) becomes 60 (minute 0), and stored 61
		/// (minute -1) becomes 1 (minute 59).
		/// </summary>
		private void UpdateMinute(double value, int index, bool isTo)
		{
			if( value == 0 || value == 61)
			{
				value = value == 0 ? 60 : 1;
				
				if(isTo)
				{
					valueToMinutes[index] = value;
				}
				else
				{
					valueFromMinutes[index] = value;
				}
			}
			value = 60 - value == 61 ? 1 : 60 - value;
			// When the To hour is 0, the To hour box shows 24 if the minute is 0 and 0 otherwise,
			// matching the rule in UpdateHour.
			if(isTo && valueToHours[index] == 24)
			{
				RefreshToNumericBox(index, (value == 0 ? 24 : 0 ));
			}
			
			SetMinuteNumericBox(index, isTo, value);
			if(currentWorkingTimes != null)
			{
				switch (index)
				{
					default:
		            break;
					case 0:
						UpdateTimeInterval(currentWorkingTimes.Interval_1, 0);
						break;
					case 1:
						UpdateTimeInterval(currentWorkingTimes.Interval_2, 1);
						break;
					case 2:
						UpdateTimeInterval(currentWorkingTimes.Interval_3, 2);
						break;
					case 3:
						UpdateTimeInterval(currentWorkingTimes.Interval_4, 3);
						break;
					case 4:
						UpdateTimeInterval(currentWorkingTimes.Interval_5, 4);
						break;
				}
			}
		}
		/// <summary>
		/// index is 1-based, like the checkbox grid rows. Only the Empty flag changes here; From
		/// and To are rewritten on the slot's next hour or minute update.
		/// </summary>
		private void UpdateEmpty(int index, bool isChecked)
		{
			isEmptyArray[index - 1] = !isChecked;
			if(currentWorkingTimes == null)
			{
				return;
			}
			switch (index)
			{
				case 1:
					currentWorkingTimes.Interval_1.Empty = !isChecked;
					break;
				case 2:
					currentWorkingTimes.Interval_2.Empty = !isChecked;
					break;
				case 3:
					currentWorkingTimes.Interval_3.Empty = !isChecked;
					break;
				case 4:
					currentWorkingTimes.Interval_4.Empty = !isChecked;
					break;
				case 5:
					currentWorkingTimes.Interval_5.Empty = !isChecked;
					break;
			}
		}
		private void UpdateTimeInterval(TimeInterval interval, int index)
		{
			if(interval == null)
			{
				return;
			}
			if(isEmptyArray[index])
			{
				interval.From = Util.EmptyDate;
				interval.To = Util.EmptyDate;
			}
			else
			{
				// Same formula as CheckWorkingTimes, turning the reversed fields back into minutes
				// after midnight.
				interval.FromInMinutes = Int32.Parse(((25 - valueFromHours[index]) * 60 - valueFromMinutes[index]).ToString());
				interval.ToInMinutes = Int32.Parse(((25 - valueToHours[index]) * 60 - valueToMinutes[index]).ToString());
			}
		}
		private void OnFromHourChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			// Grid rows 1 to 5 hold the intervals, so row - 1 is the slot index; start hours above
			// 23 are capped.
			var row = System.Windows.Controls.Grid.GetRow(sender as C1NumericBox);
			if(e.NewValue > 23)
			{
				e.NewValue = 23;
			}
			// Nothing happens when the stored value already matches, so reporting the same value
			// again does not rerun the update and write-back.
			if(valueFromHours[row - 1] != 24 - e.NewValue)
			{
				valueFromHours[row - 1] = 24 - e.NewValue;
				UpdateHour(valueFromHours[row - 1],row - 1 , false);
			}
			
		}
		private void OnFromMinuteChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			var row = System.Windows.Controls.Grid.GetRow(sender as C1NumericBox);
			if(e.NewValue > 59)
			{
				e.NewValue = 59;
			}
			if(valueFromMinutes[row - 1] != 60 - e.NewValue)
			{
				valueFromMinutes[row - 1] = 60 - e.NewValue;
				UpdateMinute(valueFromMinutes[row - 1], row - 1, false);
			}
		}
		private void OnToHourChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			var row = System.Windows.Controls.Grid.GetRow(sender as C1NumericBox);
			// An end hour of 24 is allowed: it is stored as 0, which UpdateHour wraps to 24 like
			// hour 0 and then shows as 24 when the minute is 0.
			if(e.NewValue > 24)
			{
				e.NewValue = 24;
			}
			if(valueToHours[row - 1] != 24 - e.NewValue)
			{
				valueToHours[row - 1] = 24 - e.NewValue;
				UpdateHour(valueToHours[row - 1], row - 1, true);
			}
		}
		private void OnToMinuteChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			var row = System.Windows.Controls.Grid.GetRow(sender as C1NumericBox);
			if(e.NewValue > 59)
			{
				e.NewValue = 59;
			}
			if(valueToMinutes[row - 1] != 60 - e.NewValue)
			{
				valueToMinutes[row - 1] = 60 - e.NewValue;
				UpdateMinute(valueToMinutes[row - 1], row - 1, true);
			}
		}
		private void OnEmptyClicking(object sender, RoutedEventArgs e)
		{
			var currentCheckBox = e.OriginalSource as CheckBox;
			// The checkbox's grid row is the 1-based interval number that UpdateEmpty expects.
			var row = System.Windows.Controls.Grid.GetRow(currentCheckBox);
			UpdateEmpty(row, currentCheckBox.IsChecked.Value);
		}
	}
}
