/*
 * Stores a report's fields in a private list and keeps each field's ParentReport in step with
 * membership: it is set when a field is added and cleared when it is removed.
 */
#nullable disable

using System.Collections.Generic;

namespace BELVIVAN.Report
{
	#region structure: Fields

	internal class ReportFields : FieldCollection
	{
		#region fields

		private FlexReport _owner;
		private List<FieldBase> _items = new List<FieldBase>();

		#endregion fields

		#region ctor

		internal ReportFields(FlexReport owner)
		{
			_owner = owner;
		}

		#endregion ctor

		#region protected's methods overrides

		/// <summary>
		/// Used while deserializing. It links the field to the owner and then calls the field's
		/// post-add hook, which AddInt does not call.
		/// </summary>
		internal override void SerializeAdd(object obj)
		{
			FieldBase fb = (FieldBase)obj;
			fb.ParentReport = _owner;
			_items.Add(fb);
			fb.OnInternalSerialeAdded();
		}

		internal override void AddInt(FieldBase field)
		{
			field.ParentReport = this.Report;
			_items.Add(field);
		}

		internal override void RemoveAtInt(int index)
		{
			// The parent link is cleared before removal, while the item can still be reached by
			// index.
			_items[index].ParentReport = null;
			_items.RemoveAt(index);
		}

		internal override void ClearInt()
		{
			foreach (FieldBase fb in _items) fb.ParentReport = null;
			_items.Clear();
		}
		#endregion

		#region public members

		/// <summary>
		/// Gets the list of fields.
		/// </summary>
		internal List<FieldBase> Items
		{
			// Returns the live list, so changes made through it skip the ParentReport bookkeeping.
			get
			{
				return _items;
			}
		}

		#endregion

		#region public abstract members overrides

		public override FieldBase this[int index]
		{
			get { return _items[index]; }
		}

		public override int Count
		{
			get { return _items.Count; }
		}

		public override FlexReport Report
		{
			get { return _owner; }
		}

		#endregion
	}

	#endregion structure: Fields
}
