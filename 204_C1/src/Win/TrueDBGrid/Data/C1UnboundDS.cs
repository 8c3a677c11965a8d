/*
 * A DataTable used as a simple cell store, indexed by row and column number. Columns are named
 * from the current column count, so they become Column0, Column1 and so on, and rows are appended
 * blank.
 */
using System;

using System.Data;

namespace C1.Win.TrueDBGrid.Data
{
	internal class C1UnboundDS : System.Data.DataTable
	{
		public C1UnboundDS()
		{
		}

		public DataColumn AddColumn(System.Type type) 
		{
			DataColumn dc = new DataColumn("Column" + Columns.Count.ToString(), type);
			Columns.Add(dc);
			return dc;
		}

		public int AppendRows() 
		{
			return AppendRows(1);
		}

		/// <summary>
		/// Returns the index of the first appended row. For example, with 5 existing rows and count
		/// 3, rows 5 to 7 are added and 5 is returned. A count of zero or less adds nothing and
		/// returns Rows.Count.
		/// </summary>
		public int AppendRows(int count) 
		{
			int startrow = Rows.Count;

			while(count > 0) 
			{
				DataRow dr = NewRow();
				Rows.Add(dr);
				count--;
			}
			return startrow;
		}

		public void Set(int row, int column, object obj) 
		{
			Rows[row][column] = obj;
		}

		public object this[int row, int col]
		{
			get{ return Rows[row][col]; }
			set{Rows[row][col] = value; }
		}
	}
}
