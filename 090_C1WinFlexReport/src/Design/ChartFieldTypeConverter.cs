/*
 * Expandable converter that hides, in the property grid, the chart properties that belong to the
 * other visualization mode. GetProperties copies the base descriptors, reads VisualizationType
 * from the instance and removes either the 3D or the 2D group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.Design
{
	/// <summary>
	/// TypeConverter for the field arrays of the chart.
	/// </summary>
	[
	System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true),
	SmartAssembly.Attributes.DoNotObfuscateType
	]
	class ChartFieldTypeConverter : ExpandableObjectConverter
	{
		static readonly string[] Chart2DProperties = new string[] { "ChartArea2D", "ChartGroups2D", "VisualEffects" };
		static readonly string[] Chart3DProperties = new string[] { "ChartArea3D", "ChartGroups3D" };

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection propDesc = base.GetProperties(context, value, attributes);
			// The descriptors are copied into a new collection created with readOnly set to false,
			// so entries can be removed from it.
			PropertyDescriptorCollection filteredCollection = new PropertyDescriptorCollection(propDesc.Cast<PropertyDescriptor>().ToArray(), false);
			PropertyDescriptor propDescVisType = propDesc["VisualizationType"];
			if (propDescVisType != null)
			{
				// When VisualizationType is Disabled, the 3D area and groups are removed; any
				// other value removes the 2D area, the 2D groups and VisualEffects. An object
				// without VisualizationType is returned unfiltered.
				string[]
					propsToRemove = ((int)(ChartVisualizationType)propDescVisType.GetValue(value)) == (int)ChartVisualizationType.Disabled
						? C1.Win.FlexReport.Design.ChartFieldTypeConverter.Chart3DProperties
						: C1.Win.FlexReport.Design.ChartFieldTypeConverter.Chart2DProperties;
				// Names not present in the collection are skipped.
				for (int i = 0; i < propsToRemove.Length; i++)
				{
					PropertyDescriptor pd = filteredCollection[propsToRemove[i]];
					if (pd != null)
						filteredCollection.Remove(pd);
				}
			}
			return filteredCollection;
		}
	}
}
