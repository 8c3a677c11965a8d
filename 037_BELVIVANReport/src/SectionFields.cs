/*
 * Gives a field view over one section: adding a field stamps it with the owning section's type,
 * and a field belongs here when its section equals that type.
 */
using System;

namespace BELVIVAN.Report
{
	internal class SectionFields : VirtualFieldCollection
	{
		Section _owner;

		internal SectionFields(Section owner)
		{
			_owner = owner;
		}

		internal override void AddInt(FieldBase field)
		{
			base.AddInt(field);
			field._section = _owner.Type;
		}

		internal override bool IsFieldBelongsToCollection(FieldBase field)
		{
			return field.Section == _owner.Type;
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
