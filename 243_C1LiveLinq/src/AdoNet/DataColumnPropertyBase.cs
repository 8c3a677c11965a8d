/*
 * Exposes DataRow columns as property descriptors whose component type is DataRow. The base class
 * reads, writes and resets a row's value through a column that each subclass finds per row, either
 * by name or by ordinal. Each subclass also builds a matching lambda expression over DataRow.
 */
using System;
using System.Data;
using System.Linq.Expressions;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.AdoNet
{
	internal abstract class DataColumnPropertyBase : PropertyDescriptorBase, IExpressionProvider
	{
		private readonly Type _dataType;

		#region ** ctor

		protected DataColumnPropertyBase(string columnName, Type dataType)
			: base(columnName, EmptyArray<Attribute>.Instance)
		{
			_dataType = dataType;
		}

		#endregion

		/// <summary>
		/// Finds the column in the given row's own table on every call, so one descriptor serves
		/// rows from any table that has the column.
		/// </summary>
		protected abstract DataColumn GetColumn(DataRow row);
		public abstract LambdaExpression AsExpression();

		#region ** object model

		public override Type PropertyType
		{
			get { return _dataType; }
		}

		public override Type ComponentType
		{
			get { return typeof(DataRow); }
		}

		protected override object GetValueCore(object component)
		{
			// A component that is not a DataRow reads as null instead of throwing.
			var row = component as DataRow;
			if (row == null)
				return null;
			return row[GetColumn(row)];
		}

		protected override void SetValueCore(object component, object value)
		{
			// Writes to components that are not DataRows are ignored.
			var row = component as DataRow;
			if (row != null)
				row[GetColumn(row)] = value;
		}

		public override bool CanResetValue(object component)
		{
			return component is DataRow;
		}

		public override void ResetValue(object component)
		{
			var row = (DataRow)component;
			if (row == null)
				return;
			var column = GetColumn(row);
			// Columns that allow DBNull reset to DBNull; other columns reset to the default that
			// GetDefaultValue gives for the column's data type.
			if (column.AllowDBNull)
				row[column] = DBNull.Value;
			else
				row[column] = column.DataType.GetDefaultValue();
		}

		#endregion
	}

	internal sealed class DataColumnPropertyByName : DataColumnPropertyBase
	{
		private readonly string _columnName;

		public DataColumnPropertyByName(string columnName, Type dataType)
			: base(columnName, dataType)
		{
			_columnName = columnName;
		}

		protected override DataColumn GetColumn(DataRow row)
		{
			var column = row.Table.Columns[_columnName];
			if (column == null)
				throw new ArgumentException(ExceptionMessages.ColumnNotFound.InvariantFormat(_columnName, row.Table.TableName));
			return column;
		}

		public override LambdaExpression AsExpression()
		{
			return (Expression<Func<DataRow, object>>)(r => r[_columnName]);
		}
	}

	internal sealed class DataColumnPropertyByOrdinal : DataColumnPropertyBase
	{
		private readonly int _columnOrdinal;

		/// <summary>
		/// The descriptor name comes from the ordinal, so ordinal 3 gives the name Column3.
		/// </summary>
		public DataColumnPropertyByOrdinal(int columnOrdinal, Type dataType)
			: base("Column" + columnOrdinal, dataType)
		{
			_columnOrdinal = columnOrdinal;
		}

		protected override DataColumn GetColumn(DataRow row)
		{
			return row.Table.Columns[_columnOrdinal];
		}

		public override LambdaExpression AsExpression()
		{
			return (Expression<Func<DataRow, object>>)(r => r[_columnOrdinal]);
		}
	}
}
