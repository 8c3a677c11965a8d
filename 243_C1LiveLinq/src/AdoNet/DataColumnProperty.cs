using System;
using System.Data;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.AdoNet
{
    /// <summary>
    /// Provides a property descriptor for a <see cref="DataColumn"/> from a data row.
    /// </summary>
    internal sealed class DataColumnProperty : DataColumnPropertyBase
    {
        private readonly DataColumn _column;

        /// <summary>
        /// Creates a live property from column.
        /// </summary>
        /// <param name="column">The column.</param>
        public DataColumnProperty(DataColumn column)
            : base(column.ColumnName, column.DataType)
        {
            _column = column;
        }

        /// <summary>
        /// Gets the column.
        /// </summary>
        /// <param name="row">The row (not used).</param>
        /// <returns>The DataColumn value.</returns>
        protected override DataColumn GetColumn(DataRow row)
        {
            return _column;
        }

        /// <summary>
        /// Builds an expression for the column getter.
        /// </summary>
        /// <returns>The expression.</returns>
        public override LambdaExpression AsExpression()
        {
            // The expression captures the column instance, so it reads by column identity, not by
            // name.
            return (Expression<Func<DataRow, object>>)(r => r[_column]);
        }
        /// <summary>
        /// Determines whether the specified <see cref="DataColumnProperty"/> is equal to this instance.
        /// </summary>
        public bool Equals(DataColumnProperty obj)
        {
            if (obj == null)
                return false;
            if (object.ReferenceEquals(this, obj))
                return true;
            // Two descriptors are equal exactly when they wrap the same column, which keeps this
            // consistent with GetHashCode.
            return object.Equals(obj._column, _column);
        }
        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="Object" />.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with the current <see cref="Object" />.</param>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (object.ReferenceEquals(this, obj))
                return true;
            return Equals(obj as DataColumnProperty);
        }
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            return _column.GetHashCode();
        }
    }
}
