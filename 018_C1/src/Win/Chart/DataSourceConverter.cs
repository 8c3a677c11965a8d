/*
 * Builds the designer's drop-down list of data sources. The base converter supplies IListSource
 * components and a second converter supplies IList components. Both lists drop nulls, components
 * marked not list-bindable, and the BindingSource being edited. The first list also drops a
 * DataTable whose DataSet is offered. A trailing null lets the user clear the property.
 */
using System;
using System.Collections;
using C1.Win.Chart.Localization;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.Chart
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DataSourceConverter : ReferenceConverter
    {
        /// <summary>
        /// The base converter only finds IListSource components, so this one adds plain IList
        /// components.
        /// </summary>
        private readonly ReferenceConverter _listConverter = new ReferenceConverter(typeof(IList));

        public DataSourceConverter() : base(typeof(IListSource))
        {
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var refList = new ArrayList(base.GetStandardValues(context));
            var list = _listConverter.GetStandardValues(context);
            var finalCollection = new ArrayList();
            
            // Null unless the property being edited belongs to a BindingSource, which is kept out
            // of its own choices.
            var instance = context.Instance as BindingSource;

            foreach (var o in refList)
            {
                if (o == null) continue;

                var lba = (ListBindableAttribute)TypeDescriptor.GetAttributes(o)[typeof(ListBindableAttribute)];
                if (lba != null && !lba.ListBindable) continue;

                if (instance != null && instance == o)
                    continue;

                // A DataTable is skipped when its owning DataSet is already listed. This check
                // runs only for IListSource entries.
                if (o is DataTable && refList.Contains(((DataTable)o).DataSet))
                    continue;

                finalCollection.Add(o);
            }

            foreach (var o in list)
            {
                if (o == null) continue;
                var lba = (ListBindableAttribute)TypeDescriptor.GetAttributes(o)[typeof(ListBindableAttribute)];
                if (lba != null && !lba.ListBindable) continue;

                if (instance != null && instance == o)
                    continue;

                finalCollection.Add(o);
            }

            // Lets the user pick "none" and reset the data source.
            finalCollection.Add(null);
            return new StandardValuesCollection(finalCollection);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // A Type value is shown as its ToString text instead of going through the base
            // reference conversion.
            if (destinationType == typeof(string) && value is Type)
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
