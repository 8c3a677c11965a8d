using C1.LiveLinq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace BELVIVAN.Data
{
    internal class C1FlexGridHandler : ControlHandler
    {
        internal const string ControlTypeName = "BELVIVAN.FlexGrid.C1FlexGrid";

        // cached type of ValueConverter class
        Type _valConvType;

        new public object Control
        {
            get { return base.Control; }
        }

        internal override bool ApplyToLookupColumn(dynamic columns, int index)
        {
            // make sure that the source is set before we start doing anything
            if (Source == null)
                return false;

            // get the column
            dynamic col = columns[index];
            // A converter that already has Values is left untouched, so the lookup mapping is only
            // applied where no mapping exists yet.
            if (col.ValueConverter != null && col.ValueConverter.Values != null)
            {
                //go with user's logic
                return false;
            }

            // bail out if this is not a binding
            var b = col.Binding as Binding;
            if (b == null || b.Path == null)
                return false;

            // bail out if the binding path doesn't match our pattern
            if (string.IsNullOrEmpty(b.Path.Path) || b.Path.Path.Contains("."))
                return false;

            // customize the column
            return GetLookupInfo(b.Path.Path, dataMap => SetColumnValueConverter(col, dataMap)) != null;
        }

        // Sets the column's value converter to another converter that loads display values from a provided data dictionary.
        void SetColumnValueConverter(dynamic column, IDictionary dict)
        {
            // clone original binding
            column.Binding = ((Binding)column.Binding).CloneBinding();

            // look up the converter type in the assembly of the column
            if (_valConvType == null || _valConvType.Assembly != column.GetType().Assembly)
            {
                // The converter is looked up by name in the column's own assembly, and the cached
                // type is replaced when a column comes from another assembly, so a converter from
                // a different load of the grid assembly is never assigned.
                _valConvType = column.GetType().Assembly.GetType("BELVIVAN.FlexGrid.ColumnValueConverter");
            }

            // pass the dictionary to the converter
            column.ValueConverter = Activator.CreateInstance(_valConvType, new object[] { dict });
        }

        /// <summary>
        /// Whether the control supports VirtualMode
        /// </summary>
        public override bool SupportsVirtualMode
        {
            get { return true; }
        }

        /// <summary>
        /// Return whether light load is being used and the visible row numbers
        /// </summary>
        internal override bool GetVisibleRows(ScrollBar verticalScrollBar, out int first, out int count)
        {
            dynamic c1FlexGridControl = Control;
            dynamic viewRange = c1FlexGridControl.ViewRange;
            if ((bool)viewRange.IsValid)
            {
                if ((int)viewRange.Row2 >= (int)viewRange.Row)
                {
                    first = (int)viewRange.Row;
                    // Row2 is inclusive, so a range of rows 10 through 14 reports count 5.
                    // A single-row range (Row equal to Row2) reports count 1.
                    count = (int)viewRange.Row2 - first + 1;
                    return true;
                }
            }

            // Both outputs are set to -1 whenever the view range is invalid or reversed, so
            // callers must check the return value before using them.
            first = count = -1;
            return false;
        }
    }
}
