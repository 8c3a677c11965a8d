/*
 * Stores a report's fields in a plain list and keeps each field's ParentReport set to the owning
 * report while it is in the list, clearing it on removal or Clear. SerializeAdd, the adding path
 * for deserialization, also notifies the field after attaching it.
 */
using System.Collections.Generic;

namespace C1.Win.FlexReport
{
	internal class ReportFields : FieldCollection
	{
		private C1FlexReport _owner;
		private List<FieldBase> _items = new List<FieldBase>();

		internal ReportFields(C1FlexReport owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// The field is attached and stored before OnInternalSerialeAdded runs.
		/// </summary>
		internal override void SerializeAdd(object obj)
		{
			FieldBase field = (FieldBase)obj;
			field.ParentReport = _owner;
			_items.Add(field);
			field.OnInternalSerialeAdded();
		}

		internal override void AddInt(FieldBase field)
		{
			field.ParentReport = this.Report;
			_items.Add(field);
		}

		internal override void RemoveAtInt(int index)
		{
			_items[index].ParentReport = null;
			_items.RemoveAt(index);
		}

		internal override void ClearInt()
		{
			foreach (FieldBase field in _items)
			{
				field.ParentReport = null;
			}
			_items.Clear();
		}

		internal List<FieldBase> Items
		{
			get { return _items; }
		}

		public override FieldBase this[int index]
		{
			get
			{
				return _items[index];
			}
		}

		public override int Count
		{
			get
			{
				return _items.Count;
			}
		}

		public override C1FlexReport Report
		{
			get
			{
				return _owner;
			}
		}
	}
}
