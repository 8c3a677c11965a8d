using System;

using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using System.Collections;
using System.Collections.Generic;
using C1.Util.Licensing;
using System.Data;
using System.Data.Common;
using System.Drawing.Imaging;
using System.Linq;
using C1.Win.FlexGrid.Util;
using System.Reflection;
#if DEBUG
#endif
using C1.Util.Localization;
using SmartAssembly.Attributes;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.CoditionalFormatting;
using System.ComponentModel.Design;
using System.Xml.Serialization;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// C1FlexGrid is a data-bound grid that displays data in a flexible grid.
    /// </summary>
    /// <remarks>
    /// <para><b>C1FlexGrid</b> allows multiple levels of column and row headings 
    /// with complex spanning. The column or row headings for a given region do not need 
    /// to have the same height or width, as these properties are independent. Headings are 
    /// easy to access and can be calculated on the fly, based on the region to which 
    /// they correspond.</para>
    /// <para>Columns hold not only column headers, but grouping and aggregation information. This way you
    /// are able to create OLAP panels which can group and sum their contents based on information in the
    /// column headers.</para>
    /// </remarks>
    public abstract partial class C1FlexGridBase : 
        Util.BaseControls.ScrollableControl, 
        IFlexGridMultiRow,
        ICustomLocalizer, 
        IFormattableView, 
        IFlexDataGrid,
        ISupportInitialize
    {
        private class SortGroupColumnIndexList : IReadOnlyList<int>
        {
            C1FlexGridBase _grid;
            List<int> _sortIndexes = new List<int>();

            public SortGroupColumnIndexList(C1FlexGridBase grid)
            {
                _grid = grid;
            }

            public void Update(IEnumerable<int> indexes, SortFlags? order = null)
            {
                Clear();

                if (order != null && order == SortFlags.None)
                    return;

                AddRange(indexes);

                if (order != null && order == SortFlags.UseColSort)
                {
                    Remove(indexes.Where(col => _grid.Cols[col].Sort == SortFlags.None));
                }
            }

            public void Add(int col)
            {
                if (_sortIndexes.IndexOf(col) < 0)
                {
                    this._sortIndexes.Add(col);
                }
            }
            public void AddRange(IEnumerable<int> indexes)
            {
                if (indexes == null)
                    return;
                foreach (int i in indexes)
                    Add(i);
            }
            public void Remove(int col)
            {
                if (col < 0 || col >= _grid.Cols.Count) return;
                if (_sortIndexes.Count == 0) return;

                var gd = _grid.FindGroupDescription(col);
                if (gd != null)
                {
                    if (!(gd is MouseSortGroupDescription))
                        return;
                    if (!_grid._updatingGroups)
                        _grid.GroupDescriptions.Remove(gd);
                }

                if (this._sortIndexes.IndexOf(col) >= 0)
                    this._sortIndexes.Remove(col);
            }
            public void Remove(IEnumerable<int> indexes)
            {
                if (indexes == null) return;
                foreach (int i in indexes)
                    Remove(i);
            }
            public void Clear()
            {
                if (_grid._updatingGroups)
                    _sortIndexes.Clear();
                else
                    Remove(_sortIndexes.ToArray());
            }

            public int IndexOf(int col)
            {
                return _sortIndexes.IndexOf(col);
            }
            #region IReadOnlyList implementation
            public int this[int index] => ((IReadOnlyList<int>)_sortIndexes)[index];
            public int Count => ((IReadOnlyCollection<int>)_sortIndexes).Count;
            public IEnumerator<int> GetEnumerator()
            {
                return ((IEnumerable<int>)_sortIndexes).GetEnumerator();
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((IEnumerable)_sortIndexes).GetEnumerator();
            }
            #endregion
        }

        private static void AddControls(System.ComponentModel.IContainer container, ArrayList list, ArrayList check)
        {
            if (check.Contains(container))
                return;
            check.Add(container);

            foreach (object o in container.Components)
            {
                Control ctrl = o as Control;
                if (ctrl != null)
                {
                    if (ctrl.Name != null && ctrl.Name.Length > 0 && !(ctrl is Form)
                        && !list.Contains(ctrl))
                        list.Add(ctrl);

                    if (ctrl.Container != null)
                        AddControls(ctrl.Container, list, check);
                }
            }
        }
        private static bool IsGridEditor(object obj, IList list)
        {
            Control item = obj as Control;
            if (item == null)
                return false;

            if (item is Form || item is C1FlexGridBase)
                return false;

            if (item is Panel || item is TabControl || item is TabPage ||
                item is GroupBox)
                return false;

            if (list.Contains(item))
                return false;

            if (item.Name == null || item.Name.Length == 0)
                return false;

            foreach (object o in item.Controls)
            {
                if (IsGridEditor((Control)o, list))
                    return false;
            }
            return true;
        }

        internal object Theme { get; set; }
    	[Obfuscation(Exclude = true), DoNotObfuscate]
        internal void OnExpressionEditorCollectionChanged(object collection)
        {
            this._gridModel.GroupExpressionHelper.OnExpressionEditorCollectionChanged(collection);
            this._gridModel.FootersExpressionHelper.OnExpressionEditorCollectionChanged( collection );

            this._gridModel.ExpressionHelper.ReservedNames.Clear();
            if (collection != null)
            {
                this._gridModel.ExpressionHelper.ReservedNames.Add(this._gridModel.GroupExpressionHelper.Name);
                this._gridModel.ExpressionHelper.ReservedNames.Add(this._gridModel.FootersExpressionHelper.Name);
            }
            this._gridModel.ExpressionHelper.OnExpressionEditorCollectionChanged(collection);
        }

        internal bool IsCellFormatting
        {
            get
            {
                return _itemFormatting != null;
            }
        }

        internal void OnCellFormatting(OwnerDrawCellEventArgs ode)
        {
            if(IsCellFormatting && _gridModel.RulesHelper.IsAllowFormatting(ode.Row, ode.Col))
            {
                var ifea = new ItemFormattingEventArgs(ode.Row, Cols[ode.Col].Name);                
                _itemFormatting( this, ifea );
                if(!ifea.Cancel)
                {
                    _gridModel.RulesHelper.RenderStyle(ode, ifea);
                }
            }
            
        }

        internal int GetFormatIconWidth(int row, int col, System.Drawing.Rectangle contentRect)
        {
            if (IsCellFormatting && _gridModel.RulesHelper.IsAllowFormatting(row, col))
            {
                var ifea = new ItemFormattingEventArgs(row, Cols[col].Name);
                 _itemFormatting(this, ifea);
                
                return _gridModel.RulesHelper.GetFormatIconWidth(ifea, GetStyleDisplay(row, col), contentRect);
            }
            return 0;
        }

        
        event EventHandler<ItemFormattingEventArgs> IFormattableView.ItemFormatting
        {
            add { _itemFormatting += value; }
            remove { _itemFormatting -= value; }
        }

        event ListChangedEventHandler IFormattableView.DataChanged
        {
            add { _dataChanged += value; }
            remove { _dataChanged -= value; }
        }

        internal void OnDataChanged(ListChangedEventArgs e)
        {
            _dataChanged?.Invoke(this, e);
        }

        object IFormattableView.GetValue(int item, string field)
        {
            return _gridModel.RulesHelper.GetValue(item, field);
        }

        IEnumerable<string> IFormattableView.GetFieldNames()
        {
            return _gridModel.RulesHelper.GetFieldNames();
        }

        void IFormattableView.UpdateView()
        {
            Invalidate();
        }

        int IFormattableView.GetItemCount()
        {
            return Rows.Count;
        }

        #region IFlexGridMultiRow implementation
        internal IMultiRowHelper MultiRow => _gridModel.MultiRowHelper;

        /// <summary>
        /// Get the field name by grid's row and column.
        /// </summary>
        /// <param name="row">Row of the grid.</param>
        /// <param name="col">Column of the grid.</param>
        /// <returns>Name of the field.</returns>
        string IFlexDataGrid.GetFieldNameByPos(int row, int col)
        {
            return MultiRow.GetFieldNameByPos(row, col);
        }

        /// <summary>
        /// Get the field caption by field name.
        /// </summary>
        /// <param name="name">Name of the field.</param>
        /// <returns>The field caption.</returns>
        string IFlexDataGrid.GetFieldCaption(string name)
        {
            return MultiRow.GetFieldCaption(name);
        }

        /// <summary>
        /// Gets and sets collection of headers and unbound fields.
        /// </summary>
        IEnumerable<IMultiRowFieldInfo> IFlexGridMultiRow.Headers
        {
            get
            {
                return MultiRow.Headers;
            }
            set
            {
                MultiRow.Headers = value;
            }
        }

        /// <summary>
        /// Gets and sets collection of bound data fields.
        /// </summary>
        IEnumerable<IMultiRowFieldInfo> IFlexGridMultiRow.DataFields
        {
            get
            {
                return MultiRow.DataFields;
            }
            set
            {
                MultiRow.DataFields = value;
            }
        }

        #endregion
        private static Point[] _ptCursor = new Point[3];
    }

    public class GridChangedEventArgs : EventArgs
    {
        internal GridChangedEventArgs(GridChangedTypeEnum gridChangedType)
        {
            r2 = r1 = c2 = c1 = -1;
            GridChangedType = gridChangedType;
        }
        internal GridChangedEventArgs(GridChangedTypeEnum gridChangedType, int row1, int col1, int row2, int col2)
        {
            r1 = row1;
            c1 = col1;
            r2 = row2;
            c2 = col2;
            GridChangedType = gridChangedType;
        }
        internal GridChangedEventArgs(GridChangedTypeEnum gridChangedType, int row, int col)
        {
            r1 = row;
            c1 = col;
            r2 = c2 = -1;
            GridChangedType = gridChangedType;
        }

        public GridChangedTypeEnum GridChangedType { get; }

        public int r1 { get; }
        public int c1 { get; }
        public int r2 { get; }
        public int c2 { get; }
    }
}
