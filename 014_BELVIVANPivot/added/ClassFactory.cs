// Written from its caller (the page's raw data grid, FlexPivotPage.Designer.cs): the rows of a connected data engine
// table as a table the WPF grid binds to by column.
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace BELVIVAN.Pivot
{
    internal static class ClassFactory
    {
        /// <summary>
        /// Copies a list's items into a table with a column per property of the list's items (its descriptors where it
        /// describes them, else the first item's), and returns the table's view; null for no list.
        /// </summary>
        internal static DataView CreateFromDataList(IEnumerable list)
        {
            if (list == null)
            {
                return null;
            }
            PropertyDescriptorCollection properties = null;
            var typed = list as ITypedList;
            if (typed != null)
            {
                properties = typed.GetItemProperties(null);
            }
            var table = new DataTable();
            foreach (var item in list)
            {
                if (properties == null)
                {
                    properties = TypeDescriptor.GetProperties(item);
                }
                if (table.Columns.Count == 0)
                {
                    foreach (PropertyDescriptor pd in properties)
                    {
                        var type = System.Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
                        table.Columns.Add(pd.Name, type);
                    }
                }
                var row = table.NewRow();
                foreach (PropertyDescriptor pd in properties)
                {
                    row[pd.Name] = pd.GetValue(item) ?? System.DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table.DefaultView;
        }
    }
}
