/*
 * Describes grouping and sorting of grid rows by a named column, and provides a comparer that
 * orders rows by each description with a sort direction in turn. Rows that tie on every
 * description keep their original relative order.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.FlexGrid
{
#pragma warning disable 1591
	public class GroupDescription
	{ 

		/// <summary>
		/// Defaults to ascending order with grouping turned on.
		/// </summary>
		public GroupDescription(string propertyName)
			: this(propertyName, ListSortDirection.Ascending)
		{}

		public GroupDescription(string propertyName,  ListSortDirection? sortDirection)
			:this(propertyName, sortDirection, true)
		{}

		public GroupDescription(string propertyName, ListSortDirection? sortDirection, bool group)
		{
			this.PropertyName = propertyName;
			this.SortDirection = sortDirection;
			this.Group = group;
		}

		public string PropertyName
		{
			get; set;
		}

		public ListSortDirection? SortDirection
		{
			get; set;
		}

		public bool Group
		{
			get; set;
		}

	}

	/// <summary>
	/// Sort-only description: the base gets group = false.
	/// </summary>
	internal class MouseSortGroupDescription: GroupDescription
	{
		public MouseSortGroupDescription(string property, ListSortDirection sortDirection) 
			: base(property, sortDirection, false)
		{ }
	}

	internal class GroupDescriptionsComparer : IComparer
	{
		private C1FlexGridBase _grid;

		/// <summary>
		/// Records each row's current position with SetIndex; Compare uses it as the final
		/// tie-breaker, which makes the ordering stable.
		/// </summary>
		internal GroupDescriptionsComparer(C1FlexGridBase grid)
		{
			_grid = grid;

			//filling initial index by current position value
			RowCollection rows = _grid.Rows;
			for (int i = 0; i < rows.Count; i++)
			{
				rows[i].SetIndex(i);
			}
		}

		public int Compare(object x, object y)
		{
			Row r1 = x as Row;
			Row r2 = y as Row;

			foreach (GroupDescription gd in _grid.GroupDescriptions)
			{
				// Descriptions with a null direction add no ordering; for a descending one, the
				// sign of the column result is flipped.
				if (gd.SortDirection != null)
				{
					int result = this.Compare(r1, r2, gd);
					if (result != 0)
					{
						return (gd.SortDirection == ListSortDirection.Descending) ? -result : result;
					}
				}      
			}

			//comparing by current position
			return r1.GetIndex() - r2.GetIndex();

		}

		/// <summary>
		/// The column is found by PropertyName. Null and DBNull sort before any value and equal
		/// each other. IComparable values use CompareTo, other values compare equal by Equals and
		/// otherwise by their ToString text.
		/// </summary>
		private int Compare(Row r1, Row r2, GroupDescription group)
		{
			Column col = _grid.Cols[group.PropertyName];
			object leftData = _grid.GetData(r1.Index, col.Index);
			object rightData = _grid.GetData(r2.Index, col.Index);

			if (leftData == null || leftData == DBNull.Value)
			{
				if (rightData != null && rightData != DBNull.Value)
				{
					return -1;
				}
				else
				{ 
					return 0;
				}
			}

			if (rightData == null || rightData== DBNull.Value)
			{
				return 1;
			}

			if (leftData is IComparable)
				return ((IComparable)leftData).CompareTo(rightData);
			if (leftData.Equals(rightData))
				return 0;
			return leftData.ToString().CompareTo(rightData.ToString());
		}
	}
#pragma warning restore 1591
}
