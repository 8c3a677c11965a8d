/*
 * Caches computed values of unbound expression columns in a DataTable created on first use, with
 * one object column per unbound column and one row per item reported by RowCount. Update() keeps
 * the row count in step with RowCount. List changes that add, delete or reset items clear the rows
 * and rebuild them blank, so every cached cell reverts to DBNull.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace C1.Win.ExpressionEditor
{
	abstract class UnboundData : IDisposable
	{
		private DataTable _data;

		public abstract int RowCount { get; }

		public bool IsEmpty { get { return _data == null; } }

		public void InsertAt(int pos)
		{
			_data?.Rows.InsertAt(_data.NewRow(), pos);
		}

		public bool Contains(string columnName)
		{
			return _data?.Columns.Contains(columnName) ?? false;
		}

		public object this[int row, string col]
		{
			get { return _data.Rows[row][col]; }

			set { _data.Rows[row][col] = value; }
		}

		public void Rename(string oldName, string newName)
		{
			if (_data != null && _data.Columns.Contains(oldName))
			{
				_data.Columns.Remove(oldName);
				Update(newName);
			}
		}

		public void Remove(string name)
		{
			if (_data != null && _data.Columns.Contains(name))
			{
				_data.Columns.Remove(name);
			}
		}

		public void Clear()
		{
			if (_data != null)
			{
				_data.Rows.Clear();
			}
			Update();
		}

		/// <summary>
		/// With no table yet, this only creates an empty one. With columns present, it appends rows
		/// or trims them from the end to match RowCount. For example, RowCount 5 over 3 rows adds 2
		/// rows; RowCount 5 over 7 rows removes rows 6 and 5.
		/// </summary>
		public void Update()
		{
			if (_data == null)
			{
				_data = new DataTable("UnboundCalcData");
			}
			else
			{
				if (_data.Columns.Count > 0)
				{
					int count = RowCount;
					if (count > _data.Rows.Count)
					{
						for (var i = _data.Rows.Count; i < count; i++)
						{
							_data.Rows.Add(_data.NewRow());
						}
					}
					else if (count < _data.Rows.Count)
					{
						for (var i = _data.Rows.Count - 1; i >= count; i--)
						{
							_data.Rows.RemoveAt(i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Item changes and moves leave cached values as they are.
		/// </summary>
		public void Update(ListChangedEventArgs e)
		{
			if (_data == null)
			{
				Update();
			}
			else
			{
				switch (e.ListChangedType)
				{
					case ListChangedType.Reset:
					case ListChangedType.ItemAdded:
					case ListChangedType.ItemDeleted:
						Clear();
						return;
				}
			}
		}

		/// <summary>
		/// A new column triggers a resize, so it has a cell in every row.
		/// </summary>
		public void Update(string columnName, bool clear = false)
		{
			if (_data == null)
			{
				_data = new DataTable("UnboundCalcData");
			}
			if (!_data.Columns.Contains(columnName))
			{
				_data.Columns.Add(columnName, typeof(object));
				Update();
				return;
			}
			if (clear)
			{
				foreach (DataRow row in _data.Rows)
				{
					row[columnName] = null;
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_data?.Dispose();
				_data = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
