// A report section: a band of a given height (twips) printed once (report header/footer), on every page (page
// header/footer), per group value (group header/footer) or per record (detail).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace C1.C1Report
{
	/// <summary>A section of a report.</summary>
	public class Section
	{
		readonly C1Report _report;
		readonly SectionTypeEnum _type;
		string _name;
		double _height;
		bool _visible = true;
		Color _backColor = Color.Transparent;
		bool _canGrow, _canShrink, _keepTogether = true, _repeat;
		ForcePageBreakEnum _forcePageBreak;
		FieldCollection _fields;

		internal Section(C1Report report, SectionTypeEnum type)
		{
			_report = report;
			_type = type;
			_name = DefaultName(type);
		}

		/// <summary>Gets the type of the section.</summary>
		public SectionTypeEnum Type { get { return _type; } }
		/// <summary>Gets or sets the name of the section.</summary>
		public string Name { get { return _name; } set { _name = value; } }
		/// <summary>Gets or sets the height of the section (twips).</summary>
		public double Height { get { return _height; } set { _height = Math.Max(0, value); } }
		/// <summary>Gets or sets whether the section is rendered.</summary>
		public bool Visible { get { return _visible; } set { _visible = value; } }
		/// <summary>Gets or sets the background colour (transparent by default).</summary>
		public Color BackColor { get { return _backColor; } set { _backColor = value; } }
		/// <summary>Gets or sets whether the section grows with fields that grow.</summary>
		public bool CanGrow { get { return _canGrow; } set { _canGrow = value; } }
		/// <summary>Gets or sets whether the section shrinks with fields that shrink.</summary>
		public bool CanShrink { get { return _canShrink; } set { _canShrink = value; } }
		/// <summary>Gets or sets whether the section is kept on one page.</summary>
		public bool KeepTogether { get { return _keepTogether; } set { _keepTogether = value; } }
		/// <summary>Gets or sets whether a group header is repeated at the top of the pages its group continues on.</summary>
		public bool Repeat { get { return _repeat; } set { _repeat = value; } }
		/// <summary>Gets or sets the page breaks forced around the section.</summary>
		public ForcePageBreakEnum ForcePageBreak { get { return _forcePageBreak; } set { _forcePageBreak = value; } }
		/// <summary>Gets the report that holds the section.</summary>
		public C1Report ParentReport { get { return _report; } }

		/// <summary>Gets the fields in this section.</summary>
		public FieldCollection Fields
		{
			get { return _fields ?? (_fields = new FieldCollection(_report, this)); }
		}

		/// <summary>Gets the group this section heads or foots (null for the other sections).</summary>
		public Group Group
		{
			get
			{
				int i = GroupIndex;
				return i >= 0 && i < _report.Groups.Count ? _report.Groups[i] : null;
			}
		}

		internal int GroupIndex
		{
			get { return _type >= SectionTypeEnum.GroupHeader1 ? ((int)_type - (int)SectionTypeEnum.GroupHeader1) / 2 : -1; }
		}

		internal bool IsGroupHeader { get { return _type >= SectionTypeEnum.GroupHeader1 && ((int)_type - (int)SectionTypeEnum.GroupHeader1) % 2 == 0; } }

		internal static string DefaultName(SectionTypeEnum type)
		{
			switch (type)
			{
				case SectionTypeEnum.Detail: return "Detail";
				case SectionTypeEnum.Header: return "Header";
				case SectionTypeEnum.Footer: return "Footer";
				case SectionTypeEnum.PageHeader: return "PageHeader";
				case SectionTypeEnum.PageFooter: return "PageFooter";
			}
			int n = ((int)type - (int)SectionTypeEnum.GroupHeader1) / 2 + 1;
			bool header = ((int)type - (int)SectionTypeEnum.GroupHeader1) % 2 == 0;
			return (header ? "GroupHeader" : "GroupFooter") + n;
		}

		internal void CopyFrom(Section s)
		{
			_name = s._name; _height = s._height; _visible = s._visible; _backColor = s._backColor;
			_canGrow = s._canGrow; _canShrink = s._canShrink; _keepTogether = s._keepTogether; _repeat = s._repeat;
			_forcePageBreak = s._forcePageBreak;
		}

		internal void Load(XmlNode node)
		{
			_name = ReportXml.ReadString(node, "Name", _name);
			_height = ReportXml.ReadDouble(node, "Height", 0);
			_visible = ReportXml.ReadBool(node, "Visible", true);
			_backColor = ReportXml.ReadColor(node, "BackColor", Color.Transparent);
			_canGrow = ReportXml.ReadBool(node, "CanGrow", false);
			_canShrink = ReportXml.ReadBool(node, "CanShrink", false);
			_keepTogether = ReportXml.ReadBool(node, "KeepTogether", true);
			_repeat = ReportXml.ReadBool(node, "Repeat", false);
			_forcePageBreak = ReportXml.ReadEnum(node, "ForcePageBreak", ForcePageBreakEnum.None);
		}

		internal void Save(XmlNode node)
		{
			ReportXml.Write(node, "Name", _name);
			ReportXml.Write(node, "Type", _type);
			ReportXml.Write(node, "Height", _height);
			ReportXml.Write(node, "Visible", _visible);
			ReportXml.Write(node, "BackColor", _backColor);
			if (_canGrow) ReportXml.Write(node, "CanGrow", true);
			if (_canShrink) ReportXml.Write(node, "CanShrink", true);
			if (!_keepTogether) ReportXml.Write(node, "KeepTogether", false);
			if (_repeat) ReportXml.Write(node, "Repeat", true);
			if (_forcePageBreak != ForcePageBreakEnum.None) ReportXml.Write(node, "ForcePageBreak", _forcePageBreak);
		}

		/// <summary>Returns the name of the section.</summary>
		public override string ToString()
		{
			return _name;
		}
	}

	/// <summary>The sections of a report: the five fixed ones, then a header and a footer per group.</summary>
	public class SectionCollection : IEnumerable
	{
		readonly C1Report _report;
		readonly List<Section> _list = new List<Section>();

		internal SectionCollection(C1Report report)
		{
			_report = report;
			for (int i = 0; i <= (int)SectionTypeEnum.PageFooter; i++)
				_list.Add(new Section(report, (SectionTypeEnum)i));
		}

		/// <summary>Gets the number of sections.</summary>
		public int Count { get { return _list.Count; } }

		/// <summary>Gets the section at <paramref name="index"/> (its type's number).</summary>
		public Section this[int index] { get { return _list[index]; } }

		/// <summary>Gets the section of type <paramref name="type"/>.</summary>
		public Section this[SectionTypeEnum type] { get { return _list[(int)type]; } }

		/// <summary>Gets the section named <paramref name="name"/> (null when none).</summary>
		public Section this[string name]
		{
			get { return _list.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
		}

		/// <summary>Gets the report header section.</summary>
		public Section Header { get { return this[SectionTypeEnum.Header]; } }
		/// <summary>Gets the report footer section.</summary>
		public Section Footer { get { return this[SectionTypeEnum.Footer]; } }
		/// <summary>Gets the page header section.</summary>
		public Section PageHeader { get { return this[SectionTypeEnum.PageHeader]; } }
		/// <summary>Gets the page footer section.</summary>
		public Section PageFooter { get { return this[SectionTypeEnum.PageFooter]; } }
		/// <summary>Gets the detail section.</summary>
		public Section Detail { get { return this[SectionTypeEnum.Detail]; } }

		// keeps two sections per group
		internal void Normalize(int groupCount)
		{
			int count = (int)SectionTypeEnum.GroupHeader1 + 2 * groupCount;
			while (_list.Count < count)
				_list.Add(new Section(_report, (SectionTypeEnum)_list.Count));
			if (_list.Count > count)
				_list.RemoveRange(count, _list.Count - count);
		}

		/// <summary>Enumerates the sections.</summary>
		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}
}
