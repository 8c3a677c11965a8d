/*
 * Lets a border expand in a property grid with its sub-properties in a fixed order: style, width,
 * color and corner radius, then the left, top, right and bottom sides. The order holds because the
 * returned collection ignores sort requests.
 */
using System;
using System.ComponentModel;

namespace C1.Win.Document
{
    /// <exclude/>
	public class BorderConverter : ExpandableObjectConverter
	{
        /// <exclude/>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <exclude/>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // Each Find call asks the base converter again. A name the object lacks leaves null in
            // that slot rather than being skipped.
            NonSortingPropertyDescriptorCollection c = new NonSortingPropertyDescriptorCollection(new PropertyDescriptor[]{
            base.GetProperties(context, value, attributes).Find("Style", false),
            base.GetProperties(context, value, attributes).Find("Width", false),
            base.GetProperties(context, value, attributes).Find("Color", false),
            base.GetProperties(context, value, attributes).Find("CornerRadius", false),
            base.GetProperties(context, value, attributes).Find("Left", false),
            base.GetProperties(context, value, attributes).Find("Top", false),
            base.GetProperties(context, value, attributes).Find("Right", false),
            base.GetProperties(context, value, attributes).Find("Bottom", false)});
            return c;
        }
	}
}
