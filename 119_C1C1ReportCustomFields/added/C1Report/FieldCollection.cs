// The fields of a report (or of one section, as a filtered view whose Add puts the field into that section).
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.C1Report
{
	/// <summary>A collection of report fields.</summary>
	public class FieldCollection : IEnumerable
	{
		readonly C1Report _report;
		readonly Section _section;
		readonly List<Field> _list;

		internal FieldCollection(C1Report report)
		{
			_report = report;
			_list = new List<Field>();
		}

		// the fields of one section: a view over the report's list
		internal FieldCollection(C1Report report, Section section)
		{
			_report = report;
			_section = section;
		}

		List<Field> Items
		{
			get
			{
				if (_section == null) return _list;
				return _report.Fields._list.FindAll(f => f.Section == _section.Type);
			}
		}

		/// <summary>Gets the number of fields.</summary>
		public int Count { get { return Items.Count; } }

		/// <summary>Gets the field at <paramref name="index"/>.</summary>
		public Field this[int index] { get { return Items[index]; } }

		/// <summary>Gets the field named <paramref name="name"/> (null when none).</summary>
		public Field this[string name]
		{
			get
			{
				foreach (Field f in Items)
					if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
						return f;
				return null;
			}
		}

		/// <summary>Adds a copy of <paramref name="field"/> (into this collection's section, if it is a section's) and returns it.</summary>
		public Field Add(Field field)
		{
			if (field == null) throw new ArgumentNullException("field");
			Field copy = field.Clone();
			if (_section != null)
				copy.Section = _section.Type;
			Insert(copy);
			return copy;
		}

		/// <summary>Adds a new text field and returns it.</summary>
		public Field Add(string name, string text, double left, double top, double width, double height)
		{
			Field f = new Field();
			f.Name = name;
			f.Text = text;
			f.Left = left;
			f.Top = top;
			f.Width = width;
			f.Height = height;
			if (_section != null)
				f.Section = _section.Type;
			Insert(f);
			return f;
		}

		internal void Insert(Field field)
		{
			field._report = _report;
			_report.Fields._list.Add(field);
		}

		/// <summary>Removes <paramref name="field"/> from the report.</summary>
		public void Remove(Field field)
		{
			if (_report.Fields._list.Remove(field))
				field._report = null;
		}

		/// <summary>Removes the field at <paramref name="index"/>.</summary>
		public void RemoveAt(int index)
		{
			Remove(Items[index]);
		}

		/// <summary>Removes all the fields (of this collection's section, if it is a section's).</summary>
		public void Clear()
		{
			foreach (Field f in Items.ToArray())
				Remove(f);
		}

		/// <summary>Gets the index of <paramref name="field"/> (-1 when not here).</summary>
		public int IndexOf(Field field)
		{
			return Items.IndexOf(field);
		}

		/// <summary>Gets whether <paramref name="field"/> is in the collection.</summary>
		public bool Contains(Field field)
		{
			return Items.Contains(field);
		}

		/// <summary>Enumerates the fields.</summary>
		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}
	}
}
