using System;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Legacy;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Contains a list of <see cref="Group"/> objects.
	/// </summary>
	public class GroupCollection : ReportObjectList<Group>
	{
		C1FlexReport _owner;

		internal GroupCollection(C1FlexReport owner)
		{
			_owner = owner;
		}

		internal override void AddInt(Group item)
		{
			// Adding and removing only set the owner link; section bookkeeping is done by the
			// Internal methods.
			item.ParentReport = _owner;
			Items.Add(item);
		}

		internal override void RemoveAtInt(int index)
		{
			Items[index].ParentReport = null;
			Items.RemoveAt(index);
		}

		internal override void ClearInt()
		{
			foreach (Group i in Items)
				i.ParentReport = null;
			Items.Clear();
			// Re-syncs the section list with the new group count of zero.
			_owner.Sections.Normalize(Count);
		}

		internal override void MoveInt(int index, int newIndex)
		{
			// move fields first
			int srcHeaderIndex = 5 + 2 * index;
			// Same layout as Group.SectionHeader: group n has header 5 + 2n and footer 6 + 2n.
			int srcFooterIndex = srcHeaderIndex + 1;
			int destHeaderIndex = 5 + 2 * newIndex;
			int destFooterIndex = destHeaderIndex + 1;

			C1FlexReport report = Report;

			int fcnt = report.FieldList.Count;
			for (int i = 0; i < fcnt; i++)
			{
				FieldBase field = report.FieldList[i];
				int fsec = (int)field.Section;
				// Fields in the fixed sections are never affected by reordering groups.
				if (fsec >= 5)
				{
					// The moved group's fields follow it; fields of groups in between shift by one
					// group (two slots). Moving group 0 to 2 sends 5/6 to 9/10 and shifts 7..10
					// down to 5..8; moving backward shifts up by two.
					if (fsec == srcHeaderIndex)
						field._section = (SectionTypeEnum)destHeaderIndex;
					else if (fsec == srcFooterIndex)
						field._section = (SectionTypeEnum)destFooterIndex;
					else if (fsec > srcFooterIndex && fsec <= destFooterIndex)
						field._section = (SectionTypeEnum)((int)field._section - 2);
					else if (fsec < srcHeaderIndex && fsec >= destHeaderIndex)
						field._section = (SectionTypeEnum)((int)field._section + 2);
				}
			}

			// move the sections around, as the fields above (not swapped): the header first when
			// moving earlier and the footer first when moving later, so the other index stays valid
			if (newIndex < index)
			{
				report.Sections.MoveItem(srcHeaderIndex, destHeaderIndex);
				report.Sections.MoveItem(srcFooterIndex, destFooterIndex);
			}
			else
			{
				report.Sections.MoveItem(srcFooterIndex, destFooterIndex);
				report.Sections.MoveItem(srcHeaderIndex, destHeaderIndex);
			}

			// After the shuffle each group section's Type is rewritten to match its position,
			// keeping Type equal to index.
			for (int i = 5; i < report.Sections.Count; i++)
				report.Sections[i].Type = (SectionTypeEnum)i;

			// move the group items around
			MoveItem(index, newIndex);
		}


		/// <summary>
		/// Maintains consistency of the section collection when used through the UI.
		/// </summary>
		/// <param name="item">The item to add.</param>
		internal override void InternalAdd(Group item)
		{
			// A group can belong to only one report; adding it twice would leave two reports
			// pointing at it.
			if (item.ParentReport != null)
				throw new Exception(Document.Strings.ItemAlreadyHasOwner);

			AddInt(item);
			// Creates the header and footer sections for the new group count.
			_owner.Sections.Normalize(Count);
		}

		/// <summary>
		/// Maintains consistency of the section collection when used through the UI.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		internal override void InternalRemoveAt(int index)
		{
			int srcHeaderIndex = 5 + 2 * index;
			int srcFooterIndex = srcHeaderIndex + 1;

			// get rid of sections and their fields.
			for (int i = (_owner.FieldList.Count - 1); i >= 0; i--)
			{
				FieldBase field = _owner.FieldList[i];
				// Fields of later groups move down one group; fields in the removed group's header
				// or footer are detached and dropped. Iterating backward keeps indexes valid while
				// removing.
				if ((int)field.Section > srcFooterIndex)
					field.Section = (SectionTypeEnum)((int)field.Section - 2);
				else if ((int)field.Section == srcFooterIndex || (int)field.Section == srcHeaderIndex)
				{
					_owner.FieldList[i].ParentReport = null;
					_owner.FieldList.RemoveAt(i);
				}
			}

			// Sections after the removed pair are renumbered before removal so their Type matches
			// their index once the pair is gone.
			for (int i = srcFooterIndex + 1; i < _owner.Sections.Count; i++)
				_owner.Sections[i].Type = (SectionTypeEnum)((int)_owner.Sections[i].Type - 2);
			// Footer is removed first because it has the higher index; removing the header first
			// would shift the footer down.
			_owner.Sections.RemoveAtInt(srcFooterIndex);
			_owner.Sections.RemoveAtInt(srcHeaderIndex);

			RemoveAtInt(index);
			_owner.Sections.Normalize(Count);
		}

		/// <summary>
		/// Maintains consistency of the section collection when used through the UI.
		/// </summary>
		internal override void InternalClear()
		{
			// get rid of sections and their fields.
			for (int i = (_owner.FieldList.Count - 1); i >= 0; i--)
			{
				// Every section past FixedBottom belongs to a group, so all their fields go with
				// the groups.
				if ((int)_owner.FieldList[i].Section > (int)SectionTypeEnum.FixedBottom)
				{
					_owner.FieldList[i].ParentReport = null;
					_owner.FieldList.RemoveAt(i);
				}
			}

			// Removes from the end so lower indexes stay valid, leaving only the fixed sections.
			for (int i = _owner.Sections.Items.Count - 1; i > (int)SectionTypeEnum.FixedBottom; i--)
				_owner.Sections.RemoveAtInt(i);


			ClearInt();
			_owner.Sections.Normalize(Count);
		}

		internal GroupDefList GetGroupDefList()
		{
			GroupDefList l = new GroupDefList();
			for (int i = 0; i < Count; i++)
			{
				Group g = this[i];
				// Sorting uses SortExpression when set, otherwise GroupBy.
				l.Add(new GroupDef() { Source = g, GroupName = g.Name, Expression = g.GroupBy, Sorting = g.Sort, SortExpression= g.SortExpression });
			}
			return l;
		}

		/// <summary>
		/// Creates a group with the given name, group expression, and sort order, and adds it to the collection.
		/// </summary>
		/// <param name="name">The name of the new group.</param>
		/// <param name="groupBy">The expression for the new group.</param>
		/// <param name="sort">The sort order of the new group.</param>
		/// <returns>The newly created group.</returns>
		public Group Add(string name, string groupBy, SortEnum sort)
		{
			
			Group g = new Group();
			g.Name = name;
			g.GroupBy = groupBy;
			g.Sort = sort;
			this.InternalAdd(g);
			return g;
		}

		/// <summary>
		/// Removes the item at the given index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			this.InternalRemoveAt(index);
		}

		/// <summary>
		/// Clears the collection of groups.
		/// </summary>
		public void Clear()
		{
			InternalClear();
		}

		/// <summary>
		/// The report that owns the collection.
		/// </summary>
		public override C1FlexReport Report
		{
			get { return _owner; }
		}
	}
}
