using System.ComponentModel;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.GanttView.Localization;
using System.Drawing;
using System;
using System.Xml;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Specifies the style settings for the task fields.
	/// </summary>
	[TypeConverter(typeof(FieldStyleConverter))]
	public class FieldStyle : INotifyPropertyChanged, IDisposable, ICloneable
	{
		#region Data Members

		private StyleField _field;
		private string _fieldName;
		private Style _style;
		private FieldStyle _parent;
		private FieldStyleCollection _owner;
		/// <summary>
		/// Each flag is true while that value is inherited from the parent. Any setter clears it,
		/// and nothing in this class sets it back to true.
		/// </summary>
		private bool _useParentBackColor = true;
		private bool _useParentForeColor = true;
		private bool _useParentFont = true;

		#endregion

		#region Public Constructor

		/// <summary>
		/// Initializes a new instance of the <b>FieldStyle</b> class.
		/// </summary>
		public FieldStyle()
		{
			// The style comes from the static context shared by every FieldStyleCollection.
			_style = FieldStyleCollection.CreateStyle();
		}

		/// <summary>
		/// Initializes a new instance of the <b>FieldStyle</b> class.
		/// </summary>
		/// <param name="field">A value specifying which item the style corresponds to.</param>
		/// <param name="fieldName">The field name.</param>
		public FieldStyle(StyleField field, string fieldName)
            : this()
		{
			_field = field;
			_fieldName = fieldName;
		}

		#endregion

		#region Internal Constructor

		/// <summary>
		/// Takes the given Style as its own; Dispose later removes it from its context and clears
		/// it.
		/// </summary>
		internal FieldStyle(Style style, StyleField field, string fieldName)
		{
			_style = style;
			_field = field;
			_fieldName = fieldName;
		}

		#endregion

		#region Serialization

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// All is the default here, matching the fallback used by Load.
			XmlUtil.WriteEnum<StyleField>(writer, "field", Field, StyleField.All);
			if (Field == StyleField.CustomField)
			{
				writer.WriteAttributeString("fieldName", FieldName);
			}
			// Only values set on this style itself are written; inherited values come back through
			// the parent.
			if (ShouldSerializeBackColor())
			{
				writer.WriteAttributeString("backColor", Util.FormatColor(BackColor));
			}
			if (ShouldSerializeForeColor())
			{
				writer.WriteAttributeString("foreColor", Util.FormatColor(ForeColor));
			}
			if (ShouldSerializeFont())
			{
				writer.WriteAttributeString("font", Util.FormatFont(Font));
			}

			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			Field = XmlUtil.ReadEnum<StyleField>(node, "field", StyleField.All);

			string s = string.Empty;

			if (Field == StyleField.CustomField)
			{
				// A missing or empty fieldName leaves the current name unchanged, which is null
				// for a new instance.
				s = XmlUtil.Read(node, "fieldName", string.Empty);
				if (s.Length > 0)
				{
					_fieldName = s;
				}
			}
			// Assigning through the properties marks each loaded value as the style's own, so it
			// is saved again.
			s = XmlUtil.Read(node, "backColor", string.Empty);
			if (s.Length > 0)
			{
				BackColor = Util.ParseColor(s);
			}
			s = XmlUtil.Read(node, "foreColor", string.Empty);
			if (s.Length > 0)
			{
				ForeColor = Util.ParseColor(s);
			}
			s = XmlUtil.Read(node, "font", string.Empty);
			if (s.Length > 0)
			{
				Font = Util.ParseFont(s);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Specifies the field that is applied.
		/// </summary>
		[C1Description("FieldStyle.Field", "Specifies the field that is applied.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(typeof(StyleField), "All")]
		public StyleField Field
		{
			get { return _field; }
			set { _field = value; }
		}

		/// <summary>
		/// Specifies the name of field when Field is StyleField.Custom.
		/// </summary>
		[C1Description("FieldStyle.FieldName", "Specifies the name of field when Field is StyleField.Custom.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FieldName
		{
			get { return _fieldName; }
			set { _fieldName = value; }
		}

		/// <summary>
		/// Specifies the background color of the cell that represents the field.
		/// </summary>
		[C1Description("FieldStyle.BackColor", "Specifies the background color of the cell that represents the field.")]
		public Color BackColor
		{
			get
			{
				// While inherited, the parent's value wins, even though MergeFrom may have copied
				// it locally.
				if (_useParentBackColor && _parent != null)
				{
					return _parent.BackColor;
				}
				return GetColor("BackColor");
			}
			set
			{
				// Compared with the locally stored brush, not the inherited value. While inherited,
				// any assignment marks the colour as own.
				if (_useParentBackColor || GetColor("BackColor") != value)
				{
					SetColor("BackColor", value);
					_useParentBackColor = false;
					RaisePropertyChanged("BackColor");
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeBackColor()
		{
			return HasBackColor();
		}

		/// <summary>
		/// Specifies the foreground color of the cell that represents the field.
		/// </summary>
		[C1Description("FieldStyle.ForeColor", "Specifies the foreground color of the cell that represents the field.")]
		public Color ForeColor
		{
			get
			{
				if (_useParentForeColor && _parent != null)
				{
					return _parent.ForeColor;
				}
				return GetColor("ForeColor");
			}
			set
			{
				if (_useParentForeColor || GetColor("ForeColor") != value)
				{
					SetColor("ForeColor", value);
					_useParentForeColor = false;
					RaisePropertyChanged("ForeColor");
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeForeColor()
		{
			return HasForeColor();
		}

		/// <summary>
		/// Specifies the font of the cell that represents the field.
		/// </summary>
		[C1Description("FieldStyle.Font", "Specifies the font of the cell that represents the field.")]
		public Font Font
		{
			get
			{
				if (_useParentFont && _parent != null)
				{
					return _parent.Font;
				}
				return (Font)_style.GetAttribute("Font");
			}
			set
			{
				// No equality check: every assignment marks the font as own and raises
				// PropertyChanged.
				_style.SetAttribute("Font", value, true);
				_useParentFont = false;
				RaisePropertyChanged("Font");
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeFont()
		{
			return HasFont();
		}

		internal FieldStyleCollection Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		internal FieldStyle Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		internal Style Style
		{
			get { return _style; }
		}

		internal string StyleName
		{
			get { return _style.GetName(); }
		}

		#endregion

		#region Events

		/// <summary>
		/// Notifies property changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Called when property has changed
		/// </summary>
		/// <param name="e">PropertyChangedEventArgs that contains the event data.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// Releases all unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// HasFont is false while the font is inherited, so a parent's font is never disposed
			// here; system fonts are left alone too.
			Font font = Font;
			if (HasFont() && !font.IsSystemFont)
			{
				font.Dispose();
			}

			_style.GetContext().RemoveStyle(_style);

			_style.Clear();
		}

		/// <summary>
		/// Creates a new FieldStyle that is a copy of the current instance.
		/// </summary>
		/// <returns>A clone of this instance.</returns>
		public object Clone()
		{
			// The clone gets a fresh style and copies only own values. The font is cloned so each
			// instance disposes its own.
			FieldStyle result = new FieldStyle(FieldStyleCollection.CreateStyle(), _field, _fieldName);
			if (HasBackColor())
			{
				result.BackColor = this.BackColor;
			}
			if (HasForeColor())
			{
				result.ForeColor = this.ForeColor;
			}
			if (HasFont())
			{
				result.Font = (Font)this.Font.Clone();
			}
			return result;
		}

		#endregion

		#region Internal methods

		internal bool HasBackColor()
		{
			// "Has" means an own value: the attribute is present and not inherited.
			return HasAttribute("BackColor") && !_useParentBackColor;
		}

		internal bool HasForeColor()
		{
			return HasAttribute("ForeColor") && !_useParentForeColor;
		}

		internal bool HasFont()
		{
			return HasAttribute("Font") && !_useParentFont;
		}

		internal void MergeFrom(FieldStyle src)
		{
			// Fills only values still inherited, and only from values the source set itself. The
			// flags stay true, so the getters keep deferring to the parent.
			if (_useParentBackColor && src.HasBackColor())
			{
				SetColor("BackColor", src.BackColor);
			}
			if (_useParentForeColor && src.HasForeColor())
			{
				SetColor("ForeColor", src.ForeColor);
			}
			if (_useParentFont && src.HasFont())
			{
				_style.SetAttribute("Font", src.Font.Clone(), true);
			}
		}

		#endregion

		#region Helper

		private bool HasAttribute(string sAtt)
		{
			return _style.HasAttribute(sAtt);
		}

		private Color GetColor(string sAtt)
		{
			// Assumes the stored attribute is a SolidBrush.
			Color c = ((System.Drawing.SolidBrush)_style.GetAttribute(sAtt)).Color;
			if (c == GetNearestColor(SystemColors.Control))
			{
				c = SystemColors.Control;
			}
			return c;
		}
		private Color GetNearestColor(Color color)
		{
			// Opaque colours are returned unchanged; only translucent ones are matched against the
			// display.
			if (color.A == 0xff)
			{
				return color;
			}
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				return g.GetNearestColor(color);
			}
		}

		private void SetColor(string sAtt, Color newColor)
		{
			if (newColor.Equals(SystemColors.Control))
			{
				newColor = GetNearestColor(newColor);
			}
			// System colours use the shared system brush so they track the system setting; other
			// colours get a new SolidBrush.
			Brush brush = newColor.IsSystemColor ? SystemBrushes.FromSystemColor(newColor) : new SolidBrush(newColor);
			_style.SetAttribute(sAtt, brush, true);
		}

		#endregion
	}
}
