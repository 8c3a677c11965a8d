/*
 * Holds a two-dimensional array of Z-values for a 3D surface chart. The first index is the column
 * and the second is the row, so ColumnCount and RowCount are simply the array's two lengths.
 * Resizing keeps the overlapping values and fills new cells with Hole, which comes from the
 * grandparent chart object. Assigned arrays are copied element by element. For serialization, only
 * GridData is written, as a text string, and both counts are rebuilt from its shape when it is
 * read back.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;
using Enum = System.Enum;
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Defines a 2D array of data for the grid in 3D chart (surface).
    /// </summary>
    public class Chart3DDataSetGrid : ChartObject
    {
        private const string c_RowCount = "RowCount";
        private const string c_ColumnCount = "ColumnCount";
        private const string c_GridData = "GridData";
        private const int c_DefRowCount = 0;
        private const int c_DefColumnCount = 0;

        /// <summary>
        /// Indexed as [column, row], so GetLength(0) gives the columns and GetLength(1) gives the
        /// rows; null means no data.
        /// </summary>
        private double[,] _data;

        #region Construction

        /// <summary>
        /// Initialize a new instance of the <see cref="Chart3DDataSetGrid"/> class.
        /// </summary>
        public Chart3DDataSetGrid(Chart3DUnboundData parent)
        {
            Parent = parent;
        }

        internal Chart3DUnboundData Parent { get; set; }

        /// <summary>
        /// The filler value for cells that have no data. It falls back to double.MaxValue until
        /// this grid is attached below a chart object whose Parent chain reaches two levels up.
        /// </summary>
        internal double Hole
        {
            get
            {
                if (Parent == null || Parent.Parent == null)
                    return double.MaxValue;
                return Parent.Parent.Hole;
            }
        }

        #endregion
        
        #region Public Properties

        /// <summary>
        /// Gets or sets a two-dimensional array of data to display in the grid.
        /// </summary>
        [C1Description("Chart3DDataSetGrid.GridData", "Two dimensional array of Z-values.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(TypeConverter))]
        public double[,] GridData
        {
            get
            {
                // Returns the stored array itself, so edits made through it raise no
                // property-changed notification.
                return _data;
            }
            set
            {
                // Compares references only, so assigning the same array instance again does
                // nothing.
                if (_data == value)
                    return;
                SetGridData(value);
                OnPropertyChanged(c_GridData);
            }
        }

        /// <summary>
        /// A value indicating whether the <see cref="GridData"/> property should be serialized.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeGridData()
        {
            // A grid with zero rows or zero columns counts as empty and is not written.
            return _data != null && _data.GetLength(0) > 0 && _data.GetLength(1) > 0;
        }

        /// <summary>
        /// Gets or sets the count of rows.
        /// </summary>
        [DefaultValue(c_DefRowCount)]
        [C1Description("Chart3DDataSetGrid.RowCount", "The number of rows in grid dataset.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int RowCount
        {
            get
            {
                return _data != null ? _data.GetLength(1) : 0;
            }
            set
            {
                // Negative values skip the equality shortcut, but ResizeGridData then ignores
                // them, so the array stays as it is.
                if (value >= 0 && RowCount == value)
                    return;
                // ResizeGridData takes the row count first and the column count second.
                ResizeGridData(value, ColumnCount);
                OnPropertyChanged(c_RowCount);
            }
        }

        /// <summary>
        /// Gets or sets the count of columns.
        /// </summary>
        [DefaultValue(c_DefColumnCount)]
        [C1Description("Chart3DDataSetGrid.ColumnCount", "The number of columns in grid dataset.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int ColumnCount
        {
            get
            {
                return _data != null ? _data.GetLength(0) : 0;
            }
            set
            {
                if (value >= 0 && ColumnCount == value)
                    return;
                ResizeGridData(RowCount, value);
                OnPropertyChanged(c_ColumnCount);
            }
        }

        #endregion
        
        #region Serialization Support

        internal override bool IsDefault
        {
            get
            { 
                // The object is default only when the base object is default and there is no
                // non-empty grid.
                return base.IsDefault && !ShouldSerializeGridData();
            }
        }
        #endregion


        #region Public functions

        /// <summary>
        /// Gets Z-value by column and row index.
        /// </summary>
        public double this[int column, int row]
        {
            get
            {
                return _data[column, row];
            }
            set
            {
                // Throws if no data has been set or an index is out of range; unlike SetValue,
                // this raises a GridData change notification.
                _data[column, row] = value;
                OnPropertyChanged(c_GridData);
            }
        }

        /// <summary>
        /// Gets the parent <see cref="Chart3DGroup"/> of the <see cref="Chart3DDataSetGrid"/>.
        /// </summary>
        public Chart3DGroup GetChartGroup()
        {
            if (Parent == null || Parent.Parent == null)
                return null;
            // Walks three levels up: unbound data, then its parent chart object, then that
            // object's parent, which must be a Chart3DGroup.
            return Parent.Parent.Parent as Chart3DGroup;
        }

        /// <summary>
        /// Sets value to grid dataset by column and row index.
        /// </summary>
        /// <param name="column">Column index.</param>
        /// <param name="row">Row index.</param>
        /// <param name="value">Double value.</param>
        public void SetValue(int column, int row, double value)
        {
            _data[column, row] = value;
        }

        #endregion

        /// <summary>Assigns one instance of the <see cref="Chart3DDataSetGrid" /> class to another. </summary>
        /// <param name="source">The object to be copied.</param>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="source" /> is <see langword="null" />.</exception>
        /// <exception cref="T:System.InvalidCastException">
        ///   <paramref name="source" /> and the target object are two objects that cannot be assigned to each other.</exception>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var vectorSource = source as Chart3DDataSetGrid;
            if (vectorSource == null)
                return;
            // If the source has no array, this grid keeps its current data instead of being
            // cleared.
            if (vectorSource._data != null)
                SetGridData(vectorSource._data);
        }

        internal bool HasUnboundData()
        {
            return _data != null && RowCount > 0 && ColumnCount > 0;
        }

        #region Implementation

        /// <summary>
        /// Here countX is the new row count and countY is the new column count; the new array is
        /// laid out as [countY, countX] to keep the [column, row] order. For example, a 2-column,
        /// 3-row grid resized to 5 rows keeps rows 0–2 and fills rows 3–4 with Hole in both
        /// columns.
        /// </summary>
        private void ResizeGridData(int countX, int countY)
        {
            if (countX >= 0 && countY >= 0)
            {
                var columnCount = ColumnCount;
                var rowCount = RowCount;
                // An unchanged shape returns early, so the existing array and its values stay in
                // place.
                if (rowCount == countX && columnCount == countY)
                    return;
                var newData = new double[countY, countX];
                for (var j = 0; j < countY; j++)
                {
                    for (var i = 0; i < countX; i++)
                    {
                        if (j < columnCount && i < rowCount && _data != null)
                            newData[j, i] = _data[j, i];
                        else
                            newData[j, i] = Hole;
                    }
                }
                _data = newData;
            }
        }

        /// <summary>
        /// Copies the input into a new array, so later changes to the caller's array do not affect
        /// this grid.
        /// </summary>
        private void SetGridData(double[,] data)
        {
            if (data == null)
            {
                _data = null;
                return;
            }

            var countX = data.GetLength(0);
            var countY = data.GetLength(1);
            var newData = new double[countX, countY];
            for (var j = 0; j < countX; j++)
            {
                for (var i = 0; i < countY; i++)
                {
                    newData[j, i] = data[j, i];
                }
            }

            _data = newData;
        }

        /// <summary>
        /// Writes each column as one segment of its row values, converted by ChartUtils with a
        /// space separator and the "r" round-trip format. Segments are joined with "; ", so two
        /// columns become two segments.
        /// </summary>
        private string StringFromData()
        {
            if (_data == null)
                return string.Empty;
            var vBuilder = new StringBuilder();
            var rowCount = RowCount;
            var colCount = ColumnCount;
            for (var i = 0; i < colCount; i++)
            {
                if (i > 0)
                    vBuilder.Append("; ");
                var arr = new double[rowCount];
                for (var j = 0; j < rowCount; j++)
                {
                    arr[j] = _data[i, j];
                }
                vBuilder.Append(ChartUtils.DoubleArrayToString(arr, ' ', "r"));
            }

            return vBuilder.ToString();
        }

        /// <summary>
        /// Reverses StringFromData. Each ';'-separated segment becomes one first-dimension entry (a
        /// column), and the longest segment sets the second dimension. Shorter segments are padded
        /// with Hole. For example, "1 2; 3" gives a 2×2 array whose last cell is Hole.
        /// </summary>
        private void SetData(string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                _data = null;
                return;
            }

            // RemoveEmptyEntries drops empty pieces, such as a trailing ';', so they do not create
            // extra columns.
            var rows = str.Split(new [] { ';'}, StringSplitOptions.RemoveEmptyEntries);
            var cols = rows.Select(s => ChartUtils.StringToDoubleArray(s, ' ')).ToList();
            var rowCount = cols.Count;
            var colCount = cols.Max(v => v.Length);
            _data = new double[rowCount, colCount];
            for (var i = 0; i < rowCount; i++)
            {
                var arr = cols[i];
                for (var j = 0; j < colCount; j++)
                {
                    if (j < arr.Length)
                        _data[i, j] = arr[j];
                    else
                        _data[i, j] = Hole;
                }
            }
        }
        #endregion

        #region Serialization support

        /// <summary>
        /// One table is shared by all instances; it holds only the per-type read and write
        /// delegates.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1PropsTable<Chart3DDataSetGrid>
        {
            public PropsTable()
            {
                // Only GridData is registered. RowCount and ColumnCount are not stored separately
                // because SetData rebuilds them from the parsed array.
                RegisterProp(c_GridData,
                    (w, o) =>
                        {
                            if (o.ShouldSerializeGridData())
                                w.WriteString(c_GridData, o.StringFromData());
                        },
                    (r, o) => o.SetData(r.ReadString())
                );
            }
        }

        #endregion
    }
}
