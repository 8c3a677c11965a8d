/*
 * Adapts a data source for the data filter: binding-list views and DataTables are wrapped as data
 * collections, other enumerables are used as they are, and setting a new source re-applies the
 * stored filter expressions. Filters are created through FilterInitilizer, which picks a filter
 * type per property and swaps in condition-based filters when the source is virtualizing. Filter
 * expressions round-trip as an XML list holding one expression per filter, in filter order.
 */
#nullable disable
using C1.Blazor.Core;
using C1.DataCollection;
using C1.DataCollection.BindingList;
using C1.Blazor.DataFilter.Resources;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Blazor.DataFilter
{
    internal partial class DataFilterModel : DataFilterModelBase
    {
        private object _itemsSource;

        /// <summary>
        /// A DataRow has no CLR property per column, so the value is read from the column whose
        /// name matches the property; other items use the base lookup.
        /// </summary>
        protected override object GetItemValue(PropertyInfo pi, object item)
        {
            if(item is DataRow dr)
            {
                return dr[pi.Name];
            }
            return base.GetItemValue(pi, item);
        }
        public object ItemSources
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                // Reference comparison: assigning the same source object again neither rebuilds
                // the collection nor re-applies expressions.
                if (value != _itemsSource)
                {
                    _itemsSource = value;
                    SetItemSource(_itemsSource);
                }
            }
        }

        internal void SetItemSource(object source)
        {
            // IBindingListView is tested before IEnumerable because a binding list view is also
            // enumerable and would otherwise skip the conversion.
            if (source is IBindingListView bind)
            {
                ItemsSource = (bind).AsDataCollection();
            }
            else if (source is DataTable dt)
            {
                ItemsSource = dt.AsDataCollection();
            }
            else if (source is IEnumerable ie)
            {
                ItemsSource = ie;
            }
            else
            {
                ItemsSource = null;
            }
            // Runs after every source change, including a change to null.
            SetExpressionsFromFilterExpression();
        }

        protected override FilterInitializerBase GetFilterInitializer(PropertyDescriptor property)
        {
            // The flag is true only when the source supports virtualization and is currently
            // virtualizing; it decides which filter types FilterInitilizer builds.
            return new FilterInitilizer(property, ItemsSource is ISupportVirtualization virs && virs.IsVirtualizing);
        }

        public void DeserializeFilterExpression(string xmlContent)
        {
            // The extra types let the serializer resolve the Expression entries and object arrays,
            // such as ThreeStateFilter's IsIn values; malformed XML makes Deserialize throw before
            // SetExpressions runs.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(System.Collections.Generic.List<C1.DataCollection.Expression>), new Type[] { typeof(object[]), typeof(OperationExpression), typeof(CombinationExpression), typeof(TextExpression) });
            var result = new System.Collections.Generic.List<C1.DataCollection.Expression>();
            using (TextReader reader = new StringReader(xmlContent))
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                result = (System.Collections.Generic.List<C1.DataCollection.Expression>)xmlSerializer.Deserialize(xmlReader);
            }
            SetExpressions(result);
        }

        public string SerializeFilterExpression()
        {
            // Each filter must have a distinct PropertyName: filters on Name, Name and Age give 3
            // filters against 2 groups, so this throws.
            if (Filters.Count != Filters.GroupBy(x => x.PropertyName).Count())
            {
                throw new InvalidOperationException(Resources.Resources.False);
            }
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(System.Collections.Generic.List<C1.DataCollection.Expression>), new Type[] { typeof(object[]), typeof(OperationExpression), typeof(CombinationExpression), typeof(TextExpression) });
            using (StringWriter writer = new StringWriter())
            {
                // One entry per filter in order; a filter whose Expression is null, such as a
                // FullTextFilter with empty text, adds a null entry.
                xmlSerializer.Serialize(writer, Filters.Select(x => x.Expression).ToList());
                return writer.ToString();
            }
        }
    }

    internal class FilterInitilizer : FilterInitializerBase
    {
        public FilterInitilizer(PropertyDescriptor property, bool isVirtualizing) : base(property, isVirtualizing)
        {
        }

        protected override Filter GetBoolFilter(PropertyDescriptor property)
        {
            // IsThreeState follows IsNullableType of the property type, which decides whether the
            // null checkbox is offered.
            return new ThreeStateFilter(property.Name, true) { IsThreeState = property.PropertyType.IsNullableType() };
        }

        protected override Filter GetChecklistFilter(PropertyDescriptor property)
        {
                // A virtualizing source gets a FullTextFilter instead of a checklist.
                return !IsVirtualizing ? new ChecklistFilter(property.Name, true) : new FullTextFilter() { PropertyName = property.Name };
        }

        protected override Filter GetDateRangeFilter(PropertyDescriptor property)
        {
            if (IsVirtualizing)
            {
                // This DateFilter gets the property name here.
                return new DateFilter() { PropertyName = property.Name };
            }
            // Without virtualization, a DataAnnotations RangeAttribute on the property sets the
            // bounds, converted with the invariant culture; without the attribute, the filter
            // keeps its own defaults.
            var filter = new DateRangeFilter(property.Name, true);
            foreach (Attribute attribute in property.Attributes)
            {
                if (attribute is System.ComponentModel.DataAnnotations.RangeAttribute)
                {
                    var rangeAttrib = attribute as System.ComponentModel.DataAnnotations.RangeAttribute;
                    filter.Maximum = Convert.ToDateTime(rangeAttrib.Maximum, System.Globalization.CultureInfo.InvariantCulture);
                    filter.Minimum = Convert.ToDateTime(rangeAttrib.Minimum, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return filter;
        }

        protected override Filter GetRangeFilter(PropertyDescriptor property)
        {
            if (IsVirtualizing)
            {
                // This NumericFilter gets the property name here.
                return new NumericFilter() { PropertyName = property.Name };
            }
            // For example, [Range(0, 100)] gives Maximum 100 and then Minimum 0; Maximum is
            // assigned first.
            var filter = new RangeFilter(property.Name, true);
            foreach (Attribute attribute in property.Attributes)
            {
                if (attribute is System.ComponentModel.DataAnnotations.RangeAttribute)
                {
                    var rangeAttrib = attribute as System.ComponentModel.DataAnnotations.RangeAttribute;
                    filter.Maximum = Convert.ToDouble(rangeAttrib.Maximum, System.Globalization.CultureInfo.InvariantCulture);
                    filter.Minimum = Convert.ToDouble(rangeAttrib.Minimum, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return filter;
        }
    }
}
