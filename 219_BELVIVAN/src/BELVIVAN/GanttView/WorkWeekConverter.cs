/*
 * Exposes a work week's properties as expandable sub-properties in a fixed order: the two dates,
 * the name, then the day schedules from Sunday to Saturday.
 */
using System;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Converter class that knows how to convert WorkWeek instances to displayable form.
	/// </summary>
	internal class WorkWeekConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// Returning true makes property grids ask GetProperties for child items.
		/// </summary>
		public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			System.ComponentModel.PropertyDescriptorCollection pdc = null;
			// A null value yields null rather than an empty collection.
			if (value != null)
				pdc = System.ComponentModel.TypeDescriptor.GetProperties(value, attributes);

			// Sort puts the listed names first in this order, and unlisted properties follow.
			if (pdc != null)
				// sort the properties
				pdc = pdc.Sort(new string[] { "StartDate", "FinishDate", "Name", "SundayTimes", "MondayTimes", "TuesdayTimes", "WednesdayTimes", "ThursdayTimes", "FridayTimes", "SaturdayTimes" });

			return pdc;
		}
	}
}
