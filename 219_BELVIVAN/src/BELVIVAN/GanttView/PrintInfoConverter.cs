using System;
using System.Windows.Controls;
using C1.GanttView;


namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Converter class that knows how to convert PrintInfo instances to displayable form.
	/// </summary>
	internal class PrintInfoConverter : GenericExpandableConverter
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
			System.ComponentModel.PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
			// Print scope and options come first, then the header, footer and legend groups, each
			// as left, center, right, color and font. Unlisted names follow after these.
			if (pdc != null)
				// sort the properties
				pdc = pdc.Sort(new string[] { "PrintType", "StyleSource", "PrintEntireProject", "StartDate", "EndDate", "ShowProgressForm", "ShowOptionsForm",
			"PrintBorders", "PrintHighlight", "PrintAllGridColumns", "NumberOfFirstColumns", "NumberOfRepeatColumns", "HeaderLeft", "HeaderCenter", "HeaderRight", "HeaderColor",
			"HeaderFont", "FooterLeft", "FooterCenter", "FooterRight", "FooterColor", "FooterFont", "LegendLeft", "LegendCenter", "LegendRight", "LegendColor", "LegendFont", "LegendTextAreaWidth",
			"LegendLabelColor", "LegendLabelFont" });

			return pdc;
		}
	}
}
