using System;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Converter class that knows how to convert Timescale instances to displayable form.
	/// </summary>
	internal class TimescaleConverter : GenericExpandableConverter
	{
		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="value">Value.</param>
		/// <param name="attributes">Attributes.</param>
		/// <returns></returns>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// The base converter may return null. Otherwise the date limits come first, then the
			// tiers from top to bottom, then any other properties.
			System.ComponentModel.PropertyDescriptorCollection pdc = base.GetProperties(context , value, attributes);
			if (pdc != null)
				// sort the properties
				pdc = pdc.Sort(new string[] { "MinDateTime", "MaxDateTime", "TopTier", "MiddleTier", "BottomTier" });

			return pdc;
		}
	}
}
