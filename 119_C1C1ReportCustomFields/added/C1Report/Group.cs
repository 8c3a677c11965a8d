// A report group: records with the same value of its GroupBy expression are printed together, between the group's
// header and footer sections, in the group's sort order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace C1.C1Report
{
	/// <summary>A group of a report.</summary>
	public class Group
	{
		readonly C1Report _report;
		string _name = string.Empty;
		string _groupBy = string.Empty;
		SortEnum _sort = SortEnum.Ascending;
		KeepTogetherEnum _keepTogether;

		internal Group(C1Report report)
		{
			_report = report;
		}

		/// <summary>Gets or sets the name of the group.</summary>
		public string Name { get { return _name; } set { _name = value ?? string.Empty; } }
		/// <summary>Gets or sets the expression whose value groups the records.</summary>
		public string GroupBy { get { return _groupBy; } set { _groupBy = value ?? string.Empty; } }
		/// <summary>Gets or sets the order of the groups.</summary>
		public SortEnum Sort { get { return _sort; } set { _sort = value; } }
		/// <summary>Gets or sets how the group is kept on one page.</summary>
		public KeepTogetherEnum KeepTogether { get { return _keepTogether; } set { _keepTogether = value; } }
		/// <summary>Gets the report that holds the group.</summary>
		public C1Report ParentReport { get { return _report; } }

		/// <summary>Gets the group's index in the report's groups.</summary>
		public int Index { get { return _report.Groups.IndexOf(this); } }
		/// <summary>Gets the group's header section.</summary>
		public Section SectionHeader { get { return _report.Sections[(int)SectionTypeEnum.GroupHeader1 + 2 * Index]; } }
		/// <summary>Gets the group's footer section.</summary>
		public Section SectionFooter { get { return _report.Sections[(int)SectionTypeEnum.GroupFooter1 + 2 * Index]; } }

		internal void CopyFrom(Group g)
		{
			_name = g._name; _groupBy = g._groupBy; _sort = g._sort; _keepTogether = g._keepTogether;
		}

		internal void Load(XmlNode node)
		{
			_name = ReportXml.ReadString(node, "Name", string.Empty);
			_groupBy = ReportXml.ReadString(node, "GroupBy", string.Empty);
			_sort = ReportXml.ReadEnum(node, "Sort", SortEnum.Ascending);
			_keepTogether = ReportXml.ReadEnum(node, "KeepTogether", KeepTogetherEnum.KeepNothing);
		}

		internal void Save(XmlNode node)
		{
			ReportXml.Write(node, "Name", _name);
			ReportXml.Write(node, "GroupBy", _groupBy);
			ReportXml.Write(node, "Sort", _sort);
			ReportXml.Write(node, "KeepTogether", _keepTogether);
		}

		/// <summary>Returns the name of the group.</summary>
		public override string ToString()
		{
			return _name;
		}
	}

	/// <summary>The groups of a report; adding or removing a group adds or removes its two sections.</summary>
	public class GroupCollection : IEnumerable
	{
		readonly C1Report _report;
		readonly List<Group> _list = new List<Group>();

		internal GroupCollection(C1Report report)
		{
			_report = report;
		}

		/// <summary>Gets the number of groups.</summary>
		public int Count { get { return _list.Count; } }
		/// <summary>Gets the group at <paramref name="index"/>.</summary>
		public Group this[int index] { get { return _list[index]; } }
		/// <summary>Gets the group named <paramref name="name"/> (null when none).</summary>
		public Group this[string name] { get { return _list.Find(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)); } }

		/// <summary>Adds a group (and its header and footer sections).</summary>
		public Group Add(string name, string groupBy, SortEnum sort)
		{
			Group g = new Group(_report);
			g.Name = name;
			g.GroupBy = groupBy;
			g.Sort = sort;
			Append(g);
			return g;
		}

		internal void Append(Group g)
		{
			_list.Add(g);
			_report.Sections.Normalize(_list.Count);
		}

		/// <summary>Removes all the groups and their sections' fields.</summary>
		public void Clear()
		{
			_list.Clear();
			foreach (Field f in ToList(_report.Fields))
				if (f.Section >= SectionTypeEnum.GroupHeader1)
					_report.Fields.Remove(f);
			_report.Sections.Normalize(0);
		}

		static ICollection ToList(FieldCollection fields)
		{
			ArrayList list = new ArrayList();
			foreach (Field f in fields) list.Add(f);
			return list;
		}

		/// <summary>Gets the index of <paramref name="group"/> (-1 when not here).</summary>
		public int IndexOf(Group group)
		{
			return _list.IndexOf(group);
		}

		/// <summary>Enumerates the groups.</summary>
		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}
}
