/*
 * Swaps a WPF DataGrid's bound text columns for combo-box columns when the bound property has
 * lookup information, and reports which rows are visible for virtual mode. ApplyToLookupColumn
 * checks the column and its binding, gets lookup data from the handler's Source, and builds the
 * replacement with ConvertToComboColumn. GetVisibleRows works only when Source is a
 * ClientViewSource and hands the work to VirtualModeDataGridHandler.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using C1.Data;
using C1.Data.DataSource;
using C1.Data.Util;

namespace BELVIVAN.Data
{
    internal class DataGridHandler : ControlHandler
    {
        internal const string ControlTypeName = "System.Windows.Controls.DataGrid";

        public DataGrid Control { get { return (DataGrid)base.Control; } }

        internal override bool ApplyToLookupColumn(dynamic columns, int index)
        {
            if (Source == null)
                return false;
            var bindingCol = columns[index] as DataGridBoundColumn;
            if (bindingCol == null)
                return false;
            var binding = bindingCol.Binding as Binding;
            // Only a plain one-property path qualifies: "CustomerID" passes, while "Customer.Name"
            // or a path with indexer parameters is left as it is.
            if (binding == null || binding.Path == null || binding.Path.Path.Contains(".") || binding.Path.PathParameters.Any())
                return false;
            var lookupInfo = GetLookupInfo(binding.Path.Path);
            if (lookupInfo == null)
                return false;
            var comboCol = ConvertToComboColumn(binding.Path.Path, bindingCol, lookupInfo);
            // The new column replaces the old one at the same index, so the grid's column order
            // stays the same.
            columns[index] = comboCol;
            return true;
        }

        private static DataGridComboBoxColumn ConvertToComboColumn(string propertyName, DataGridColumn col, LookupInfo lookupInfo)
        {
            var comboCol = new DataGridComboBoxColumn();
            // DataGridColumn is the excluded type, so the base properties below are set one by
            // one.
            Misc.CopyProperties(col, comboCol, exclude: typeof(DataGridColumn));
            comboCol.Header = col.Header;
            comboCol.Width = col.Width;
            comboCol.Visibility = col.Visibility;
            comboCol.IsReadOnly = col.IsReadOnly;
            comboCol.DisplayMemberPath = lookupInfo.DisplayPath;
            NotifyCollectionChangedEventHandler onItemsChanged = (s, e) =>
            {
                // A new list is built from ItemsSourceView each time the lookup collection
                // changes, so the combo items follow its contents.
                comboCol.ItemsSource = lookupInfo.ItemsSourceView.Cast<object>().ToList();
            };
            ((INotifyCollectionChanged)lookupInfo.ItemsSource).CollectionChanged += onItemsChanged;
            // Calling the handler once fills ItemsSource before any change event arrives.
            onItemsChanged(null, null);
            comboCol.SelectedItemBinding = new Binding(propertyName)
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            comboCol.SortMemberPath = lookupInfo.SortPath;
            comboCol.CanUserSort = true;
            return comboCol;
        }

        public override bool SupportsVirtualMode
        {
            get { return true; }
        }

        internal override bool GetVisibleRows(ScrollBar verticalScrollBar, out int first, out int count)
        {
            // Both out values start at zero, so every false return reports first 0 and count 0.
            first = count = 0;
            var cvs = Source as ClientViewSource;
            if (cvs == null) return false;

            VirtualModeDataGridHandler h = new VirtualModeDataGridHandler();
            return h.GetVisibleRows(cvs, Control, verticalScrollBar, out first, out count);
        }

    }
}
