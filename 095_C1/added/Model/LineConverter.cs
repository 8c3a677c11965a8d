// The type converter named by Line (Presentation.cs), written like BorderConverter: the line's properties,
// expandable in a fixed order.
using System.ComponentModel;

namespace C1.Win.Document
{
	public class LineConverter : ExpandableObjectConverter
	{
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // Line properties appear in a fixed order: style, width, color.
            PropertyDescriptorCollection all = base.GetProperties(context, value, attributes);
            return new NonSortingPropertyDescriptorCollection(new PropertyDescriptor[]{
                all.Find("Style", false),
                all.Find("Width", false),
                all.Find("Color", false)});
        }
	}
}
