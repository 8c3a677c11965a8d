using System;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Identifies a filterable field. Custom fields are matched by name and type, all other fields
	/// by field and type.
	/// </summary>
	public class Triple
	{
		public FilterField Field { get; set; }

		public string Name { get; set; }

		public Type Type { get; set; }

		public override bool Equals(object obj)
		{
			// Triples are equal when Field and Type match, and for custom fields also Name.
			Triple other = obj as Triple;
			if (other == null || Field != other.Field || Type != other.Type)
				return false;
			return Field != FilterField.Custom || Name == other.Name;
		}

		public override int GetHashCode()
		{
			if (Field != FilterField.Custom)
				return Tuple.Create(Field, Type).GetHashCode();
			else
				return Tuple.Create(Name, Type).GetHashCode();
		}

		public override string ToString()
		{
			return Field.ToString();
		}
	}
}
