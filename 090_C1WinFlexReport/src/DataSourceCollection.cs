using System;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents collection of DataSource items
	/// </summary>
	public class DataSourceCollection : ReportObjectNamedList<DataSource>
	{
		C1FlexReport _owner;

		internal DataSourceCollection(C1FlexReport owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Detaches every source before emptying the list, so a removed source keeps no link to
		/// this report.
		/// </summary>
		internal override void ClearInt()
		{
			foreach (DataSource dataSource in Items)
			{
				dataSource.ParentReport = null;
			}
			Items.Clear();
		}

		internal override void AddInt(DataSource item)
		{
			// Ownership is set here rather than in Add, so any path that reaches AddInt marks the
			// source as belonging to this report.
			item.ParentReport = _owner;
			Items.Add(item);
		}

		internal override void RemoveAtInt(int index)
		{
			if (Items[index].ParentReport != null)
			{
				Items[index].ParentReport = null;
			}
			Items.RemoveAt(index);
		}

		/// <summary>
		/// A source that already belongs to a report is rejected, so one source never sits in two
		/// collections at once.
		/// </summary>
		internal override void InternalAdd(DataSource item)
		{
			if (item.ParentReport != null)
			{
				throw new Exception(Document.Strings.ItemAlreadyHasOwner);
			}
			base.InternalAdd(item);
		}

		internal override void MoveInt(int index, int newIndex)
		{
			MoveItem(index, newIndex);
		}

		/// <summary>
		/// Adds new DataSource to collection
		/// </summary>
		/// <param name="dataSource">The new item to add</param> 
		public void Add(DataSource dataSource)
		{
			InternalAdd(dataSource);
		}

		/// <summary>
		/// Removes item at index
		/// </summary>
		/// <param name="index">An index of removed item</param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Gets the report the DataSource belongs to
		/// </summary>
		public override C1FlexReport Report
		{
			get { return _owner; }
		}
	}
}
