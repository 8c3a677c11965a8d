/*
 * Filters the properties a designer shows for a chart plot area: when the area's chart reports
 * IsWeb in its license, or is any type other than C1Chart itself, the property named "Interaction"
 * is left out; otherwise every property passes through unchanged.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Chart
{
    class PlotAreaTypeConverter : C1.Win.C1ChartBase.c1ChartTypeConverter
    {
        private Boolean isWebProperty(String name)
        {
			if (name != null && name.Equals("Interaction"))
				return false;
				
            return true;
        }


		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs)
		{
            if (context != null)
            {
                Area a = null;
                if (context.Instance is Area)
                    a = (Area)context.Instance;

                if (a != null)
                {
                    // A subclass of C1Chart also meets this condition, since the check compares
                    // exact types rather than using is.
                    Boolean condition = (a._area._chart.m_license.IsWeb || !(((Object)(a._area._chart)).GetType().Equals(typeof(C1Chart))));

                    if (condition)
                    {
                        PropertyDescriptorCollection res = new PropertyDescriptorCollection(null);
                        foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value, attrs))
                        {
                            // isWebProperty returns false only for "Interaction", so just that one
                            // descriptor is dropped.
                            if (isWebProperty(pd.Name))
                                res.Add(pd);
                        }
                        return res;
                    }
                }
            }

			return TypeDescriptor.GetProperties(value,attrs);
		}

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

	}
}
