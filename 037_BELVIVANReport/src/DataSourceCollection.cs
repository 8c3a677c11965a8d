/*
 * Keeps a report's data sources as a named list and ties each one to the owning report. Adding a
 * source sets its ParentReport to the owner, and removing or clearing sets it back to null.
 */
using BELVIVAN.Document;
using System;

namespace BELVIVAN.Report
{ 
	public class DataSourceCollection : ReportObjectNamedList<DataSource>
	{
		FlexReport _owner;

		internal DataSourceCollection(FlexReport owner)
		{
			_owner = owner;
		}

		internal override void ClearInt()
		{
			foreach (var ds in Items)
				ds.ParentReport = null;

			Items.Clear();
		}

        internal override void AddInt(DataSource item)
        {
            item.ParentReport = _owner;
            Items.Add(item);
        }

        internal override void RemoveAtInt(int index)
		{
			if (Items[index].ParentReport != null)
				Items[index].ParentReport = null;

			Items.RemoveAt(index);
		}

		internal override void InternalAdd(DataSource item)
		{
			// A source that already has a ParentReport is refused, so one DataSource never belongs
			// to two reports at once.
			if (item.ParentReport != null)
				throw new Exception(Strings.ItemAlreadyHasOwner);

			base.InternalAdd(item);
		}

		internal override void MoveInt(int index, int newIndex)
		{
			MoveItem(index, newIndex);
		}

        public void Add(DataSource dataSource)
        {
            InternalAdd(dataSource);
        }

		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		public override FlexReport Report { get { return _owner; } }
	}
}
