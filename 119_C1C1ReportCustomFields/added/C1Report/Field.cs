// A report field: a positioned box in a section showing text (plain or a calculated expression), a picture or a
// line, with its font, colours and border. Coordinates are in twips (1440 per inch), relative to the section.
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace C1.C1Report
{
	/// <summary>
	/// Represents a field of a report: text, a calculated expression, a picture or a line in a section.
	/// Custom fields derive from this class and override <see cref="GetRenderContent"/>.
	/// </summary>
	public class Field
	{
		internal C1Report _report;
		string _name = string.Empty;
		SectionTypeEnum _section;
		double _left, _top, _width, _height;
		string _text = string.Empty;
		bool _calculated;
		string _format;
		FieldAlignEnum _align = FieldAlignEnum.LeftTop;
		Color _foreColor = Color.Black;
		Color _backColor = Color.Transparent;
		BorderStyleEnum _borderStyle = BorderStyleEnum.Transparent;
		Color _borderColor = Color.Black;
		double _lineWidth = 1;
		Font _font;
		bool _visible = true;
		bool _canGrow, _canShrink;
		bool _wordWrap = true;
		LineSlantEnum _lineSlant;
		object _picture;
		AnchorEnum _anchor;
		double _marginLeft, _marginTop, _marginRight, _marginBottom;
		bool _locked;
		int _zOrder;
		object _tag;

		/// <summary>Creates a field (add it to a report with <see cref="FieldCollection.Add(Field)"/>).</summary>
		public Field()
		{
		}

		/// <summary>Raised when a property of the field changes.</summary>
		public event EventHandler PropertyChanged;

		/// <summary>Gets or sets the name of the field.</summary>
		public string Name { get { return _name; } set { _name = value ?? string.Empty; OnPropertyChanged(); } }
		/// <summary>Gets or sets the section that holds the field.</summary>
		public SectionTypeEnum Section { get { return _section; } set { _section = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the left of the field in its section (twips).</summary>
		public double Left { get { return _left; } set { _left = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the top of the field in its section (twips).</summary>
		public double Top { get { return _top; } set { _top = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the width of the field (twips).</summary>
		public double Width { get { return _width; } set { _width = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the height of the field (twips).</summary>
		public double Height { get { return _height; } set { _height = value; OnPropertyChanged(); } }
		/// <summary>Gets the field's rectangle in its section (twips).</summary>
		public RectangleF Bounds { get { return new RectangleF((float)_left, (float)_top, (float)_width, (float)_height); } }
		/// <summary>Gets or sets the field's text, or its expression when <see cref="Calculated"/> is true.</summary>
		public string Text { get { return _text; } set { _text = value ?? string.Empty; OnPropertyChanged(); } }
		/// <summary>Gets or sets whether <see cref="Text"/> is an expression evaluated while rendering.</summary>
		public bool Calculated { get { return _calculated; } set { _calculated = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the .NET format string applied to calculated values.</summary>
		public string Format { get { return _format; } set { _format = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the alignment of the text.</summary>
		public FieldAlignEnum Align { get { return _align; } set { _align = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the text colour.</summary>
		public Color ForeColor { get { return _foreColor; } set { _foreColor = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the background colour (transparent by default).</summary>
		public Color BackColor { get { return _backColor; } set { _backColor = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the border style.</summary>
		public BorderStyleEnum BorderStyle { get { return _borderStyle; } set { _borderStyle = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the border colour.</summary>
		public Color BorderColor { get { return _borderColor; } set { _borderColor = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the width of the border and of lines (twips).</summary>
		public double LineWidth { get { return _lineWidth; } set { _lineWidth = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the font; the report's font when none is set.</summary>
		public Font Font
		{
			get { return _font ?? (_report != null ? _report.Font : s_defaultFont); }
			set { _font = value; OnPropertyChanged(); }
		}
		/// <summary>Gets or sets whether the field is rendered.</summary>
		public bool Visible { get { return _visible; } set { _visible = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets whether the field grows to fit its text.</summary>
		public bool CanGrow { get { return _canGrow; } set { _canGrow = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets whether the field shrinks to fit its text.</summary>
		public bool CanShrink { get { return _canShrink; } set { _canShrink = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets whether the text wraps at the field's width.</summary>
		public bool WordWrap { get { return _wordWrap; } set { _wordWrap = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the slant of the line the field draws (<see cref="LineSlantEnum.NoSlant"/> for none).</summary>
		public LineSlantEnum LineSlant { get { return _lineSlant; } set { _lineSlant = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the picture of the field (a <see cref="Util.PictureHolder"/>, an image or a file name).</summary>
		public object Picture
		{
			get { return _picture; }
			set { _picture = value is Image || value is string ? new Util.PictureHolder(value) : value; OnPropertyChanged(); }
		}
		/// <summary>Gets or sets the shape the field draws (none in the older format, which draws lines by <see cref="LineSlant"/>).</summary>
		public object Shape { get; set; }
		/// <summary>Gets or sets a report shown inside the field.</summary>
		public C1Report Subreport { get; set; }
		/// <summary>Gets or sets how the field moves when its section grows.</summary>
		public AnchorEnum Anchor { get { return _anchor; } set { _anchor = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the left margin of the text (twips).</summary>
		public double MarginLeft { get { return _marginLeft; } set { _marginLeft = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the top margin of the text (twips).</summary>
		public double MarginTop { get { return _marginTop; } set { _marginTop = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the right margin of the text (twips).</summary>
		public double MarginRight { get { return _marginRight; } set { _marginRight = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets the bottom margin of the text (twips).</summary>
		public double MarginBottom { get { return _marginBottom; } set { _marginBottom = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets whether the designer keeps the field from moving and resizing.</summary>
		public bool Locked { get { return _locked; } set { _locked = value; } }
		/// <summary>Gets or sets the drawing order of the field (higher is drawn later).</summary>
		public int ZOrder { get { return _zOrder; } set { _zOrder = value; OnPropertyChanged(); } }
		/// <summary>Gets or sets user data.</summary>
		public object Tag { get { return _tag; } set { _tag = value; } }

		/// <summary>Gets the value the field showed when last rendered.</summary>
		public object Value { get; internal set; }

		/// <summary>Gets the report that holds the field.</summary>
		public C1Report ParentReport { get { return _report; } }

		/// <summary>Gets the section that holds the field.</summary>
		public Section ParentSection
		{
			get { return _report != null && (int)_section >= 0 && (int)_section < _report.Sections.Count ? _report.Sections[_section] : null; }
		}

		/// <summary>Moves the field in front of (true) or behind (false) the other fields of its section.</summary>
		public void SetZOrder(bool bringToFront)
		{
			int z = 0;
			if (_report != null)
			{
				foreach (Field f in _report.Fields)
				{
					if (f != this && f._section == _section)
						z = bringToFront ? Math.Max(z, f._zOrder + 1) : Math.Min(z, f._zOrder - 1);
				}
			}
			ZOrder = z;
		}

		/// <summary>Called when a property changes; raises <see cref="PropertyChanged"/>.</summary>
		public virtual void OnPropertyChanged()
		{
			PropertyChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets the content the field renders: its text value and, for picture fields, the image. Custom fields
		/// override this to supply their own image.
		/// </summary>
		/// <param name="value">The field's current unformatted text value.</param>
		/// <param name="img">The field's image, if any.</param>
		/// <param name="designTime">True when called by a designer.</param>
		protected virtual void GetRenderContent(ref string value, ref Image img, bool designTime)
		{
			Util.PictureHolder ph = _picture as Util.PictureHolder;
			if (ph != null && !ph.IsEmpty)
				img = ph.Image;
		}

		internal void GetContent(ref string value, ref Image img, bool designTime)
		{
			GetRenderContent(ref value, ref img, designTime);
		}

		/// <summary>Copies the field's properties (and a custom field's own public properties) from <paramref name="source"/>.</summary>
		internal virtual void CopyFrom(Field source)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement e = doc.CreateElement("Field");
			doc.AppendChild(e);
			source.Save(e);
			Load(e);
		}

		internal Field Clone()
		{
			Field f = (Field)Activator.CreateInstance(GetType(), true);
			f.CopyFrom(this);
			return f;
		}

		#region older-format XML
		internal virtual void Load(XmlNode node)
		{
			_name = ReportXml.ReadString(node, "Name", string.Empty);
			_section = ReportXml.ReadEnum(node, "Section", SectionTypeEnum.Detail);
			_left = ReportXml.ReadDouble(node, "Left", 0);
			_top = ReportXml.ReadDouble(node, "Top", 0);
			_width = ReportXml.ReadDouble(node, "Width", 0);
			_height = ReportXml.ReadDouble(node, "Height", 0);
			_text = ReportXml.ReadString(node, "Text", string.Empty);
			_calculated = ReportXml.ReadBool(node, "Calculated", false);
			_format = ReportXml.ReadString(node, "Format", null);
			_align = ReportXml.ReadEnum(node, "Align", FieldAlignEnum.LeftTop);
			_foreColor = ReportXml.ReadColor(node, "ForeColor", Color.Black);
			_backColor = ReportXml.ReadColor(node, "BackColor", Color.Transparent);
			_borderStyle = ReportXml.ReadEnum(node, "BorderStyle", BorderStyleEnum.Transparent);
			_borderColor = ReportXml.ReadColor(node, "BorderColor", Color.Black);
			_lineWidth = ReportXml.ReadDouble(node, "LineWidth", 1);
			_font = ReportXml.ReadFont(node, "Font", null);
			_visible = ReportXml.ReadBool(node, "Visible", true);
			_canGrow = ReportXml.ReadBool(node, "CanGrow", false);
			_canShrink = ReportXml.ReadBool(node, "CanShrink", false);
			_wordWrap = ReportXml.ReadBool(node, "WordWrap", true);
			_lineSlant = ReportXml.ReadEnum(node, "LineSlant", LineSlantEnum.NoSlant);
			_anchor = ReportXml.ReadEnum(node, "Anchor", AnchorEnum.Top);
			_marginLeft = ReportXml.ReadDouble(node, "MarginLeft", 0);
			_marginTop = ReportXml.ReadDouble(node, "MarginTop", 0);
			_marginRight = ReportXml.ReadDouble(node, "MarginRight", 0);
			_marginBottom = ReportXml.ReadDouble(node, "MarginBottom", 0);
			_zOrder = ReportXml.ReadInt(node, "ZOrder", 0);
			_locked = ReportXml.ReadBool(node, "Locked", false);
			_tag = ReportXml.ReadString(node, "Tag", null);
			XmlNode pic = node.SelectSingleNode("Picture");
			_picture = pic != null ? Util.PictureHolder.FromXml(pic) : null;
			XmlNode custom = node.SelectSingleNode("CustomField");
			if (custom != null)
				LoadCustomProperties(custom);
		}

		internal virtual void Save(XmlNode node)
		{
			ReportXml.Write(node, "Name", _name);
			ReportXml.Write(node, "Section", _section);
			ReportXml.Write(node, "Left", _left);
			ReportXml.Write(node, "Top", _top);
			ReportXml.Write(node, "Width", _width);
			ReportXml.Write(node, "Height", _height);
			if (_text.Length > 0) ReportXml.Write(node, "Text", _text);
			if (_calculated) ReportXml.Write(node, "Calculated", true);
			if (!string.IsNullOrEmpty(_format)) ReportXml.Write(node, "Format", _format);
			ReportXml.Write(node, "Align", _align);
			ReportXml.Write(node, "ForeColor", _foreColor);
			ReportXml.Write(node, "BackColor", _backColor);
			if (_borderStyle != BorderStyleEnum.Transparent)
			{
				ReportXml.Write(node, "BorderStyle", _borderStyle);
				ReportXml.Write(node, "BorderColor", _borderColor);
			}
			ReportXml.Write(node, "LineWidth", _lineWidth);
			ReportXml.Write(node, "Font", _font);
			if (!_visible) ReportXml.Write(node, "Visible", false);
			if (_canGrow) ReportXml.Write(node, "CanGrow", true);
			if (_canShrink) ReportXml.Write(node, "CanShrink", true);
			if (!_wordWrap) ReportXml.Write(node, "WordWrap", false);
			if (_lineSlant != LineSlantEnum.NoSlant) ReportXml.Write(node, "LineSlant", _lineSlant);
			if (_anchor != AnchorEnum.Top) ReportXml.Write(node, "Anchor", _anchor);
			if (_marginLeft != 0) ReportXml.Write(node, "MarginLeft", _marginLeft);
			if (_marginTop != 0) ReportXml.Write(node, "MarginTop", _marginTop);
			if (_marginRight != 0) ReportXml.Write(node, "MarginRight", _marginRight);
			if (_marginBottom != 0) ReportXml.Write(node, "MarginBottom", _marginBottom);
			if (_zOrder != 0) ReportXml.Write(node, "ZOrder", _zOrder);
			if (_locked) ReportXml.Write(node, "Locked", true);
			if (_tag != null) ReportXml.Write(node, "Tag", _tag.ToString());
			Util.PictureHolder ph = _picture as Util.PictureHolder;
			if (ph != null && !ph.IsEmpty)
				ph.Save(node);
			if (GetType() != typeof(Field))
				SaveCustomProperties(node);
		}

		// A custom field is saved as <CustomField asm="assembly" class="type"> holding its own public read/write
		// properties of simple types (those declared by the derived classes), each as a child element.
		void SaveCustomProperties(XmlNode node)
		{
			XmlElement custom = ReportXml.Write(node, "CustomField", (string)null);
			custom.SetAttribute("asm", GetType().Assembly.GetName().Name);
			custom.SetAttribute("class", GetType().FullName);
			foreach (PropertyInfo pi in CustomProperties(GetType()))
			{
				string text = ReportXml.ToText(pi.GetValue(this, null));
				if (text != null)
					ReportXml.Write(custom, pi.Name, text);
			}
		}

		void LoadCustomProperties(XmlNode custom)
		{
			foreach (PropertyInfo pi in CustomProperties(GetType()))
			{
				XmlNode n = custom.SelectSingleNode(pi.Name);
				if (n == null) continue;
				try
				{
					object v = ReportXml.FromText(pi.PropertyType, n.InnerText);
					if (v != null || !pi.PropertyType.IsValueType)
						pi.SetValue(this, v, null);
				}
				catch (Exception)
				{
					// a value this build can't read keeps the property's default
				}
			}
		}

		static System.Collections.Generic.IEnumerable<PropertyInfo> CustomProperties(Type type)
		{
			foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (pi.DeclaringType == typeof(Field) || !pi.CanRead || !pi.CanWrite || pi.GetIndexParameters().Length > 0)
					continue;
				Type t = pi.PropertyType;
				if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(Color) || t == typeof(DateTime))
					yield return pi;
			}
		}
		#endregion

		/// <summary>Returns the name of the field.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", _name, _section);
		}

		// the font of a field outside any report
		static readonly Font s_defaultFont = new Font("Arial", 9f);
	}
}
