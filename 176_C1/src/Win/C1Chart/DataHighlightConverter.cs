/*
 * Supplies the property-grid list for DataHighlight values, taking DataHighlight's own properties
 * and sorting them so the eight named ones come first, in the given order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Util.Localization;
using C1.Win.C1ChartBase;
using System.Xml.Serialization;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// TypeConverter for the data highlight/callout.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]

    public class DataHighlightConverter : c1ChartTypeConverter
    {
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Properties come from the DataHighlight type, filtered by the given attributes, not
			// from value, so the list is the same for every instance.
			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(DataHighlight),
				attributes);

			string[] propsToShow = new string[] {"Activation", "PlotElement", "SeriesIndex", "PointIndex", "Appearance", "FillStyle", "LineStyle", "SymbolStyle"};
			return pdc.Sort(propsToShow);
		}
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{

			// Returning true lets the designer ask GetProperties for the list and show the value
			// as expandable.
			return true;
		}
	}
}
