// The report component: a report definition (layout, data source, groups, sections and fields) loaded from and
// saved to the older XML format, and rendered into pages.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace C1.C1Report
{
	/// <summary>
	/// A report: its definition (<see cref="Layout"/>, <see cref="DataSource"/>, <see cref="Groups"/>,
	/// <see cref="Sections"/>, <see cref="Fields"/>) in the older XML format, and its rendering into <see cref="Pages"/>.
	/// </summary>
	public class C1Report : Component
	{
		string _reportName = string.Empty;
		readonly Layout _layout = new Layout();
		readonly DataSource _dataSource = new DataSource();
		readonly SectionCollection _sections;
		readonly GroupCollection _groups;
		readonly FieldCollection _fields;
		Font _font = new Font("Arial", 9f);
		Graphics _creationGraphics;
		List<ReportPage> _pages = new List<ReportPage>();

		/// <summary>Creates an empty report.</summary>
		public C1Report()
		{
			_sections = new SectionCollection(this);
			_groups = new GroupCollection(this);
			_fields = new FieldCollection(this);
			EmfType = EmfType.EmfPlusDual;
		}

		/// <summary>Gets or sets the name of the report.</summary>
		public string ReportName { get { return _reportName; } set { _reportName = value ?? string.Empty; } }
		/// <summary>Gets the page layout.</summary>
		public Layout Layout { get { return _layout; } }
		/// <summary>Gets the data source.</summary>
		public DataSource DataSource { get { return _dataSource; } }
		/// <summary>Gets the sections.</summary>
		public SectionCollection Sections { get { return _sections; } }
		/// <summary>Gets the groups.</summary>
		public GroupCollection Groups { get { return _groups; } }
		/// <summary>Gets the fields.</summary>
		public FieldCollection Fields { get { return _fields; } }
		/// <summary>Gets or sets the default font of the fields.</summary>
		public Font Font { get { return _font; } set { if (value != null) _font = value; } }
		/// <summary>Gets or sets the type of metafiles custom fields draw into.</summary>
		public EmfType EmfType { get; set; }

		/// <summary>Gets the graphics text is measured with (screen resolution).</summary>
		public Graphics CreationGraphics
		{
			get
			{
				if (_creationGraphics == null)
				{
					Bitmap bmp = new Bitmap(1, 1);
					bmp.SetResolution(96, 96);
					_creationGraphics = Graphics.FromImage(bmp);
				}
				return _creationGraphics;
			}
		}

		/// <summary>Gets the pages of the last <see cref="Render"/>.</summary>
		public ReadOnlyCollection<ReportPage> Pages { get { return _pages.AsReadOnly(); } }
		/// <summary>Gets the number of pages of the last <see cref="Render"/>.</summary>
		public int PageCount { get { return _pages.Count; } }

		/// <summary>Renders the report into <see cref="Pages"/>.</summary>
		public void Render()
		{
			List<ReportPage> pages = new ReportRenderer(this, 0).Render();
			// a second pass when an expression shows the page count
			if (UsesPages())
				pages = new ReportRenderer(this, pages.Count).Render();
			_pages = pages;
		}

		bool UsesPages()
		{
			foreach (Field f in _fields)
				if (f.Calculated && f.Text.IndexOf("Pages", StringComparison.OrdinalIgnoreCase) >= 0)
					return true;
			return false;
		}

		/// <summary>Evaluates <paramref name="expression"/> over the report's data (aggregates over all records, names from the first).</summary>
		public object Evaluate(string expression)
		{
			System.Data.DataTable table;
			List<System.Data.DataRow> rows = _dataSource.GetRows(out table);
			EvalContext ctx = new EvalContext { Table = table, Row = rows.Count > 0 ? rows[0] : null, Scope = rows, Report = this, Page = 1, Pages = _pages.Count };
			return ReportExpression.Parse(expression).Evaluate(ctx);
		}

		// the records of the section being rendered (set while a field gets its content)
		internal EvalContext RenderContext;

		/// <summary>
		/// The values of <paramref name="expressions"/> for each record of the section being rendered (the group a
		/// group section heads or foots, or all the records); empty outside rendering.
		/// </summary>
		internal List<object[]> EvaluateInScope(string[] expressions)
		{
			List<object[]> result = new List<object[]>();
			EvalContext ctx = RenderContext;
			if (ctx == null || ctx.Scope == null)
				return result;
			ReportExpression[] parsed = Array.ConvertAll(expressions, ReportExpression.Parse);
			EvalContext rowCtx = new EvalContext { Table = ctx.Table, Scope = ctx.Scope, Page = ctx.Page, Pages = ctx.Pages, Report = this };
			foreach (System.Data.DataRow row in ctx.Scope)
			{
				rowCtx.Row = row;
				object[] values = new object[parsed.Length];
				for (int i = 0; i < parsed.Length; i++)
					values[i] = parsed[i].Evaluate(rowCtx);
				result.Add(values);
			}
			return result;
		}

		/// <summary>Removes the definition: groups, fields, section settings and layout back to their defaults.</summary>
		public void Clear()
		{
			_fields.Clear();
			_groups.Clear();
			_reportName = string.Empty;
			_layout.CopyFrom(new Layout());
			_dataSource.CopyFrom(new DataSource());
			C1Report empty = new C1Report();
			for (int i = 0; i < _sections.Count; i++)
				_sections[i].CopyFrom(empty.Sections[i]);
			_pages.Clear();
		}

		/// <summary>Makes this report a copy of <paramref name="source"/>'s definition.</summary>
		public void CopyFrom(C1Report source)
		{
			Clear();
			_reportName = source._reportName;
			_font = source._font;
			_layout.CopyFrom(source._layout);
			_dataSource.CopyFrom(source._dataSource);
			foreach (Group g in source._groups)
			{
				Group copy = new Group(this);
				copy.CopyFrom(g);
				_groups.Append(copy);
			}
			for (int i = 0; i < _sections.Count; i++)
				_sections[i].CopyFrom(source._sections[i]);
			foreach (Field f in source._fields)
				_fields.Add(f);
		}

		#region older-format XML
		/// <summary>Gets or sets the report definition as XML text.</summary>
		public string ReportDefinition
		{
			get
			{
				XmlDocument doc = new XmlDocument();
				XmlElement e = doc.CreateElement("Report");
				doc.AppendChild(e);
				Save(e);
				return doc.OuterXml;
			}
			set
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(value);
				XmlNode node = doc.DocumentElement.Name == "Report" ? doc.DocumentElement : doc.DocumentElement.SelectSingleNode("Report");
				if (node == null)
					throw new ArgumentException("The text holds no report definition.");
				Load(node);
			}
		}

		/// <summary>Gets the names of the reports in a definition file.</summary>
		public static string[] GetReportInfo(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			List<string> names = new List<string>();
			foreach (XmlNode n in ReportNodes(doc))
				names.Add(ReportXml.ReadString(n, "Name", string.Empty));
			return names.ToArray();
		}

		static IEnumerable<XmlNode> ReportNodes(XmlDocument doc)
		{
			if (doc.DocumentElement.Name == "Report")
				yield return doc.DocumentElement;
			else
				foreach (XmlNode n in doc.DocumentElement.SelectNodes("Report"))
					yield return n;
		}

		/// <summary>Loads the report named <paramref name="reportName"/> (the first when null) from a definition file.</summary>
		public void Load(string fileName, string reportName)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			Load(doc, reportName);
		}

		/// <summary>Loads the report named <paramref name="reportName"/> (the first when null) from a definition document.</summary>
		public void Load(XmlDocument doc, string reportName)
		{
			foreach (XmlNode n in ReportNodes(doc))
			{
				if (string.IsNullOrEmpty(reportName) || string.Equals(ReportXml.ReadString(n, "Name", null), reportName, StringComparison.OrdinalIgnoreCase))
				{
					Load(n);
					return;
				}
			}
			throw new ArgumentException(string.Format("Report '{0}' is not in the definition.", reportName));
		}

		void Load(XmlNode node)
		{
			Clear();
			_reportName = ReportXml.ReadString(node, "Name", string.Empty);
			_font = ReportXml.ReadFont(node, "Font", _font);
			XmlNode n = node.SelectSingleNode("DataSource");
			if (n != null) _dataSource.Load(n);
			n = node.SelectSingleNode("Layout");
			if (n != null) _layout.Load(n);
			// groups first: they make the group sections the sections and fields refer to
			foreach (XmlNode gn in node.SelectNodes("Groups/Group"))
			{
				Group g = new Group(this);
				g.Load(gn);
				_groups.Append(g);
			}
			XmlNodeList list = node.SelectNodes("Sections/Section");
			for (int i = 0; i < list.Count; i++)
			{
				int type = ReportXml.ReadInt(list[i], "Type", i);
				if (type >= 0 && type < _sections.Count)
					_sections[type].Load(list[i]);
			}
			foreach (XmlNode fn in node.SelectNodes("Fields/Field"))
			{
				Field f = CreateField(fn);
				f.Load(fn);
				_fields.Insert(f);
			}
		}

		// a plain field, or the custom field class the definition names (<CustomField asm=".." class="..">)
		static Field CreateField(XmlNode fieldNode)
		{
			XmlElement custom = fieldNode.SelectSingleNode("CustomField") as XmlElement;
			if (custom == null || custom.GetAttribute("class").Length == 0)
				return new Field();
			string className = custom.GetAttribute("class"), asmName = custom.GetAttribute("asm");
			Type type = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((type = a.GetType(className, false)) != null)
					break;
			if (type == null && asmName.Length > 0)
				type = Assembly.Load(asmName).GetType(className, true);
			if (type == null || !typeof(Field).IsAssignableFrom(type))
				throw new TypeLoadException(string.Format("Custom field class '{0}' was not found.", className));
			return (Field)Activator.CreateInstance(type, true);
		}

		void Save(XmlNode node)
		{
			ReportXml.Write(node, "Name", _reportName);
			ReportXml.Write(node, "Font", _font);
			_dataSource.Save(ReportXml.Write(node, "DataSource", (string)null));
			_layout.Save(ReportXml.Write(node, "Layout", (string)null));
			XmlElement groups = ReportXml.Write(node, "Groups", (string)null);
			foreach (Group g in _groups)
				g.Save(ReportXml.Write(groups, "Group", (string)null));
			XmlElement sections = ReportXml.Write(node, "Sections", (string)null);
			foreach (Section s in _sections)
				s.Save(ReportXml.Write(sections, "Section", (string)null));
			XmlElement fields = ReportXml.Write(node, "Fields", (string)null);
			foreach (Field f in _fields)
				f.Save(ReportXml.Write(fields, "Field", (string)null));
		}

		/// <summary>
		/// Saves the definition into <paramref name="fileName"/>: replaces the report of the same name when the file
		/// already holds a list of reports, else writes a new list with this report.
		/// </summary>
		public void Save(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			if (File.Exists(fileName))
			{
				doc.Load(fileName);
				if (doc.DocumentElement.Name == "Report")
				{
					XmlElement list = doc.CreateElement("Reports");
					list.AppendChild(doc.ReplaceChild(list, doc.DocumentElement));
				}
			}
			else
				doc.AppendChild(doc.CreateElement("Reports"));
			XmlElement report = doc.CreateElement("Report");
			Save(report);
			XmlNode old = null;
			foreach (XmlNode n in doc.DocumentElement.SelectNodes("Report"))
				if (string.Equals(ReportXml.ReadString(n, "Name", null), _reportName, StringComparison.OrdinalIgnoreCase))
					old = n;
			if (old != null)
				doc.DocumentElement.ReplaceChild(report, old);
			else
				doc.DocumentElement.AppendChild(report);
			using (XmlTextWriter w = new XmlTextWriter(fileName, Encoding.UTF8))
			{
				w.Formatting = Formatting.Indented;
				doc.Save(w);
			}
		}
		#endregion

		/// <summary>Releases the measuring graphics.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _creationGraphics != null)
			{
				_creationGraphics.Dispose();
				_creationGraphics = null;
			}
			base.Dispose(disposing);
		}
	}
}
