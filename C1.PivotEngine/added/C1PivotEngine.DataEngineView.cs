using System.Collections.Generic;
using System.ComponentModel;
using C1.DataEngine;

namespace C1.PivotEngine
{
    public partial class C1PivotEngine
    {
        /// <summary>
        /// Gets the rows of the connected data engine table or query (at most <see cref="DataEngineViewLimit"/>), to
        /// show as raw data; null while no data engine table is connected.
        /// </summary>
        public IList<object> DataEngineView
        {
            get
            {
                if (_dataEngineTable == null)
                {
                    return null;
                }
                var ws = Workspace;
                IDataList data = ws.TableExists(_dataEngineTable)
                    ? ws.GetTableData(_dataEngineTable, _dataEngineViewLimit)
                    : ws.GetQueryData(_dataEngineTable, _dataEngineViewLimit);
                return new DataListView(data);
            }
        }

        /// <summary>
        /// The items of a data engine list, with the list's column descriptors (so a grid bound to it finds the columns).
        /// </summary>
        private sealed class DataListView : List<object>, ITypedList
        {
            private readonly IDataList _list;

            public DataListView(IDataList list)
            {
                _list = list;
                for (int i = 0; i < list.Count; i++)
                {
                    Add(list.GetItem(i));
                }
            }

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return _list.GetItemProperties(listAccessors);
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return _list.GetListName(listAccessors);
            }
        }
    }
}
