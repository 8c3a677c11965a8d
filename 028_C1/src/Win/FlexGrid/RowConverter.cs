/*
 * Lets a grid row be read through the TypeConverter property model, with one property per column.
 * UpdateColumns must run first, because the shared collection starts empty and is rebuilt on each
 * call. On every read, a descriptor looks up its column's and the row's current positions and
 * fetches that cell from the view. Writes throw.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace C1.Win.FlexGrid
{
	internal class RowConverter: TypeConverter
	{
		private C1FlexGridBase _view;
		private PropertyDescriptorCollection _pdc;

		public RowConverter(C1FlexGridBase view)
		{
			_view = view;			
			_pdc = new PropertyDescriptorCollection(null);
		}

		public void UpdateColumns(ColumnCollection cols)
		{
			_pdc.Clear();
			int cnt = 0;
			foreach (Column c in cols)
			{
				RowPropertyDescriptor pd = new RowPropertyDescriptor(_view,
					string.IsNullOrEmpty(c.Name) ? "col" + cnt++.ToString() : c.Name, c.DataType, null);
				pd._col = c;
				_pdc.Add(pd);
			}
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return _pdc;
		}

		class RowPropertyDescriptor: SimplePropertyDescriptor
		{
			private C1FlexGridBase _view;
			internal Column _col;

			public RowPropertyDescriptor(C1FlexGridBase view, string name, Type dataType, Attribute[] attributes)
				:
				base(typeof(Row), name, dataType, attributes)
			{
				_view = view;
			}

			public override object GetValue(object instance)
			{
				if (instance is Row)
				{
					Row r = (Row)instance;
					// Positions are looked up again on each read, so columns moved after
					// UpdateColumns still map to their own cells.
					int c = _view.Cols.List.IndexOf(_col);
					int i = _view.Rows.List.IndexOf(r);
					return _view.GetData(i, c);
				}
				return null;
			}

			public override void SetValue(object instance, object value)
			{
				throw new NotSupportedException();
			}
		}
	}
}
