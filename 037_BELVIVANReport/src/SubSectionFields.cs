/*
 * Gives a field view over one subsection: adding a field stamps it with the parent section's type
 * and the subsection's current position, and membership compares both values. It needs the
 * subsection to be attached to a section.
 */
namespace BELVIVAN.Report
{
	internal class SubSectionFields : VirtualFieldCollection
	{
		SubSection _owner;

		internal SubSectionFields(SubSection owner)
		{
			_owner = owner;
		}

		internal override void AddInt(FieldBase field)
		{
			base.AddInt(field);
			field._section = _owner.ParentSection.Type;
			// Index is positional, so the stamped value stays correct only while
			// SubSectionCollection rewrites field indexes on moves and removals.
			field._subSectionIndex = _owner.Index;
		}

		internal override bool IsFieldBelongsToCollection(FieldBase field)
		{
			return field.Section == _owner.ParentSection.Type
				&& field.SubSectionIndex == _owner.Index;
		}

		public override FlexReport Report
		{
			get
			{
				if (_owner != null)
					return _owner.ParentReport;

				return null;
			}
		}
	}
}
