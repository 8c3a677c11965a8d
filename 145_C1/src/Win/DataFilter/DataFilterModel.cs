/*
 * Turns a WinForms data source and data member into the base model's ItemsSource, reads DataRow
 * values by column name, and saves or loads the filters' expressions as XML. Setting DataSource
 * converts the source through SetItemSource and then re-applies the stored DataMember. That member
 * can replace the items with a property of the source or a DataSet table. Save and load both use
 * an XmlSerializer over a list of Expression, with object arrays, operation expressions and
 * combination expressions as extra known types; the loaded list is passed to SetExpressions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.DataAnnotations;
using C1.DataCollection.BindingList;
using C1.Win.DataFilter.Localization;
using C1.DataFilter;

namespace C1.Win.DataFilter
{
    internal class DataFilterModel : DataFilterModelBase
    {
        private bool _showHeader = true;

        private object _dataSource;

        private string _dataMember;

        /// <summary>
        /// A DataRow item is read by the column named after the property instead of through
        /// reflection; any other item falls back to the base lookup.
        /// </summary>
        protected override object GetItemValue(PropertyInfo pi, object item)
        {
            var dataRow = item as DataRow;

            if (dataRow != null)
            {
                return dataRow[pi.Name];
            }

            return base.GetItemValue(pi, item);
        }

        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                if (value != _dataSource)
                {
                    _dataSource = value;
                    SetItemSource(_dataSource);

                    // Re-apply the current member to the new source.
                    var member = _dataMember;
                    // Clearing the field first makes the DataMember setter see a change even when
                    // the member text is the same, so the member is resolved again against the new
                    // source.
                    _dataMember = null;
                    DataMember = member;
                }
            }
        }

        /// <summary>
        /// The first matching case wins: a binding list view or a DataTable is wrapped as a data
        /// collection, and any other enumerable is used as is. A null or non-enumerable source
        /// leaves ItemsSource unchanged.
        /// </summary>
        private void SetItemSource(object source)
        {
            if (source is IBindingListView list)
            {
                ItemsSource = list.AsDataCollection();
                return;
            }

            if (source is DataTable dataTable)
            {
                ItemsSource = dataTable.AsDataCollection();
                return;
            }

            if (source is IEnumerable enumerable)
            {
                ItemsSource = enumerable;
            }
        }

        public string DataMember
        {
            get
            { 
                return _dataMember; 
            }
            set
            {
                if (_dataMember != value)
                {
                    _dataMember = value;

                    // A public property of the source with the member's name supplies the items;
                    // for example, member "Orders" reads the source's Orders property through
                    // reflection.
                    if (!string.IsNullOrEmpty(_dataMember) && DataSource != null)
                    {
                        var prop = DataSource.GetType().GetProperty(_dataMember);

                        if (prop != null)
                        {
                            SetItemSource(prop.GetValue(DataSource, null));
                        }
                    }

                    // For a DataSet the member names a table. An unknown name gives a null table,
                    // which SetItemSource ignores, so the earlier items stay.
                    if (DataSource is DataSet set)
                    {
                        if (!string.IsNullOrEmpty(_dataMember))
                        {
                            SetItemSource(set.Tables[_dataMember]);
                        }
                    }
                }               
            }
        }

        /// <summary>
        /// Each property gets a FilterInitilizer, which creates the WinForms filter kinds for it.
        /// </summary>
        protected override FilterInitializerBase GetFilterInitializer(PropertyDescriptor property)
        {
            return new FilterInitilizer(property);
        }

        public bool ShowHeader 
        {
            get
            {
                return _showHeader;
            }
            set
            {
                SetField(ref _showHeader, value);
            }
        }

        /// <summary>
        /// The file holds only the expressions, in Filters order, so each property name may appear
        /// in just one filter. Duplicates throw before any file is created or truncated.
        /// </summary>
        public void SaveFilterExpression(string fileName)
        {
            var propertyNames = Filters.GroupBy(x => x.PropertyName);

            if (Filters.Count != propertyNames.Count())
            {
                throw new InvalidOperationException(RtStrings.ExceptionStrings.StrNonUniquePropertyNames);
            }

            var serializer = new XmlSerializer(typeof(List<C1.DataFilter.Expression>), new Type[] { typeof(object[]), typeof(OperationExpression), typeof(CombinationExpression) });

            // FileMode.Create overwrites an existing file.
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                serializer.Serialize(stream, Filters.Select(x => x.Expression).ToList());
            }
        }

        public void LoadFilterExpression(string fileName)
        {
            var serializer = new XmlSerializer(typeof(List<C1.DataFilter.Expression>), new Type[] { typeof(object[]), typeof(OperationExpression), typeof(CombinationExpression) });
            var expressions = new List<C1.DataFilter.Expression>();

            using (var stream = new FileStream(fileName, FileMode.OpenOrCreate))
            {
                expressions = (List<C1.DataFilter.Expression>)serializer.Deserialize(stream);
            }

            SetExpressions(expressions);
        }
    }
}
