/*
 * Holds the text style applied to one Gantt field and the list that keeps these styles, saving and
 * loading them as XML. Each FieldStyle wraps a CellStyle built by
 * FieldStyleCollection.CreateStyle, with white background, black foreground, 12-point Segoe UI,
 * normal style and weight, and an empty decoration list. The properties read and write that
 * CellStyle and raise PropertyChanged. FieldStyleCollection looks styles up by field kind, and by
 * name for custom fields. AddFieldStyle swaps out any style already stored under the same key.
 */
#pragma warning disable 1591

using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System;

namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Exposes one CellStyle as bindable properties; getters fall back to the same defaults as the
	/// DefaultValue attributes when a CellStyle value is null or empty.
	/// </summary>
	[TypeConverter(typeof(FieldStyleConverter))]
	public class FieldStyle : INotifyPropertyChanged, IDisposable, ICloneable
	{
		/// <summary>
		/// _backColor and _foreColor record that a colour setter actually changed the colour; they
		/// are not set on construction.
		/// </summary>
		private bool _underline, _strikethrough, _backColor, _foreColor;
		private StyleField _field;
		private string _fieldName;
		/// <summary>
		/// Created in the constructor and never replaced, so the property getters can read it
		/// without a null check on _style itself.
		/// </summary>
		private CellStyle _style;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(StyleField.All)]
		public StyleField Field
		{
			get { return _field; }
			set { _field = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FieldName
		{
			get { return _fieldName; }
			set { _fieldName = value; }
		}

		[DefaultValue(typeof(Color), "White")]
		public Color BackgroundColor
		{
			get { return _style.Background == null ? Colors.White : _style.Background.Color; }
			set
			{
				// Setting the colour it already has is ignored, so the flag stays false and no
				// event is raised.
				if (_style.Background.Color != value)
				{
					_style.Background = new SolidColorBrush(value);
					_backColor = true;
					RaisePropertyChanged("BackgroundColor");
				}
			}
		}

		[DefaultValue(typeof(Color), "Black")]
		public Color ForegroundColor
		{
			get { return _style.Foreground == null ? Colors.Black : _style.Foreground.Color; }
			set
			{
				if (_style.Foreground.Color != value)
				{
					_style.Foreground = new SolidColorBrush(value);
					_foreColor = true;
					RaisePropertyChanged("ForegroundColor");
				}
			}
		}

		[DefaultValue(12.0)]
		public double FontSize
		{
			get { return _style.FontSize.HasValue ? _style.FontSize.Value : 12d; }
			set
			{
				_style.FontSize = value;
				RaisePropertyChanged("FontSize");
			}
		}

		public FontFamily FontFamily
		{
			get { return _style.FontFamily; }
			set
			{
				_style.FontFamily = value;
				RaisePropertyChanged("FontFamily");
			}
		}

		[DefaultValue(typeof(FontStyle), "Normal")]
		public FontStyle FontStyle
		{
			get { return _style.FontStyle.HasValue ? _style.FontStyle.Value : FontStyles.Normal; }
			set
			{
				_style.FontStyle = value;
				RaisePropertyChanged("FontStyle");
			}
		}

		[DefaultValue(typeof(FontWeight), "Normal")]
		public FontWeight FontWeight
		{
			get { return _style.FontWeight.HasValue ? _style.FontWeight.Value : FontWeights.Normal; }
			set
			{
				_style.FontWeight = value;
				RaisePropertyChanged("FontWeight");
			}
		}

		public bool Underline
		{
			get { return _underline; }
			set
			{
				_underline = value;
				// Keeps the flag and the decoration list in step: the decoration held by this
				// instance is added at most once and removed only if present.
				if (_underline && !_style.TextDecorations.Contains(underline))
				{
					_style.TextDecorations.Add(underline);
				}
				else if (!_underline && _style.TextDecorations.Contains(underline))
				{
					_style.TextDecorations.Remove(underline);
				}
				RaisePropertyChanged("Underline");
			}
		}

		public bool Strikethrough
		{
			get { return _strikethrough; }
			set
			{
				_strikethrough = value;
				if (_strikethrough && !_style.TextDecorations.Contains(strikethrough))
				{
					_style.TextDecorations.Add(strikethrough);
				}
				else if (!_strikethrough && _style.TextDecorations.Contains(strikethrough))
				{
					_style.TextDecorations.Remove(strikethrough);
				}
				RaisePropertyChanged("Strikethrough");
			}
		}

		public TextDecorationCollection TextDecorations
		{
			get { return _style.TextDecorations; }
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event when a property changes
		/// </summary>
		/// <param name="e"></param>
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

		/// <summary>
		/// Each FieldStyle has its own decoration objects, and the Underline and Strikethrough
		/// setters look them up in the list by these fields.
		/// </summary>
		private TextDecoration underline = new TextDecoration(TextDecorationLocation.Underline, null, 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);
		private TextDecoration strikethrough = new TextDecoration(TextDecorationLocation.Strikethrough, null, 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);

		public FieldStyle()
		{
			_style = FieldStyleCollection.CreateStyle();
		}

		public FieldStyle(StyleField field, string fieldName)
			: this()
		{
			// Only the two-argument constructor sets the field kind and name; the parameterless
			// one leaves the field kind at its zero value.
			_backColor = _foreColor = false;
			_field = field;
			_fieldName = fieldName;
		}

		/// <summary>
		/// Reports whether the background was changed through its setter, not whether it differs
		/// from white.
		/// </summary>
		internal bool HasBackColor()
		{
			return _backColor;
		}

		internal bool HasForeColor()
		{
			return _foreColor;
		}

		/// <summary>
		/// A background of white counts as default, so Save writes a backColor attribute only for
		/// other colours; foreground works the same way against black.
		/// </summary>
		internal bool ShouldSerializeBackColor()
		{
			return (!BackgroundColor.Equals(Colors.White));
		}

		internal bool ShouldSerializeForeColor()
		{
			return (!ForegroundColor.Equals(Colors.Black));
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			XmlUtil.WriteEnum(writer, "field", Field, StyleField.All);
			writer.WriteAttributeString("fieldName", FieldName);
			if (ShouldSerializeBackColor())
			{
				writer.WriteAttributeString("backColor", Util.FormatColor(BackgroundColor));
			}
			if (ShouldSerializeForeColor())
			{
				writer.WriteAttributeString("foreColor", Util.FormatColor(ForegroundColor));
			}
			XmlUtil.Write(writer, "fontSize", FontSize, 12d);
			XmlUtil.Write(writer, "fontFamily", FontFamily.Source, "Segoe UI");
			// Font style and weight are stored as flags that are true when the value is normal,
			// not as the values themselves.
			XmlUtil.Write(writer, "fontStyle", FontStyle.Equals(FontStyles.Normal), true);
			XmlUtil.Write(writer, "fontWeight", FontWeight.Equals(FontWeights.Normal), true);
			XmlUtil.Write(writer, "underline", Underline, false);
			XmlUtil.Write(writer, "strikethrough", Strikethrough, false);
			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			Field = XmlUtil.ReadEnum<StyleField>(node, "field", StyleField.All);
			string value = String.Empty;
			value = XmlUtil.Read(node, "fieldName", String.Empty);
			if (value.Length > 0)
			{
				_fieldName = value;
			}
			// Colours are applied only when the attribute is present and not empty; otherwise the
			// current colour is kept.
			value = XmlUtil.Read(node, "backColor", String.Empty);
			if (value.Length > 0)
			{
				BackgroundColor = Util.ParseMColor(value);
			}
			value = XmlUtil.Read(node, "foreColor", String.Empty);
			if (value.Length > 0)
			{
				ForegroundColor = Util.ParseMColor(value);
			}
			FontSize = XmlUtil.Read(node, "fontSize", 12);
			FontFamily = new FontFamily(XmlUtil.Read(node, "fontFamily", "Segoe UI"));
			// A false flag loads as Italic (weight: Bold) and a true flag keeps the current value,
			// so any non-normal style saved earlier comes back as Italic.
			FontStyle = XmlUtil.Read(node, "fontStyle", true) ? FontStyle : FontStyles.Italic;
			FontWeight = XmlUtil.Read(node, "fontWeight", true) ? FontWeight : FontWeights.Bold;
			Underline = XmlUtil.Read(node, "underline", false);
			Strikethrough = XmlUtil.Read(node, "strikethrough", false);
			node = XmlUtil.GetSubNode(node, "textDecorationCollection");
		}

		public void Dispose()
		{

		}

		public object Clone()
		{
			// Builds a new FieldStyle with fresh default CellStyle and copies the values across
			// through the property setters, so the copy raises no events to existing listeners.
			return new FieldStyle()
			{
				BackgroundColor = BackgroundColor, 
				ForegroundColor = ForegroundColor, 
				FontWeight = FontWeight, 
				FontFamily = FontFamily, 
				FontSize = FontSize, 
				FontStyle = FontStyle, 
				Field = Field, 
				FieldName = FieldName, 
				Underline = Underline, 
				Strikethrough = Strikethrough, 
			};
		}
	}

	/// <summary>
	/// Keeps a list of FieldStyle objects, with lookup by field kind and XML save and load.
	/// </summary>
	public class FieldStyleCollection : BindingList<FieldStyle>
	{
		protected override void InsertItem(int index, FieldStyle item)
		{
			base.InsertItem(index, item);
		}
		protected override void OnListChanged(ListChangedEventArgs e)
		{
			base.OnListChanged(e);
		}
		/// <summary>
		/// Replaces and disposes any style found by the indexer for the same key, then adds the new
		/// one at the end. Calling it twice with (CustomField, "A") leaves one entry.
		/// </summary>
		public FieldStyle AddFieldStyle(StyleField field, string fieldName)
		{
			var fieldStyle = CreateFieldStyle(field, fieldName);
			var toBeRemovedFieldStyle = this[field, fieldName];
			if (toBeRemovedFieldStyle != null)
			{
				this.Remove(toBeRemovedFieldStyle);
				toBeRemovedFieldStyle.Dispose();
			}
			this.Add(fieldStyle);
			return fieldStyle;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static FieldStyle CreateFieldStyle(StyleField field, string fieldName)
		{
			return new FieldStyle(field, fieldName);
		}

		/// <summary>
		/// Defines the defaults every FieldStyle starts with; the DefaultValue attributes and the
		/// fallbacks in the FieldStyle getters use the same values.
		/// </summary>
		internal static CellStyle CreateStyle()
		{
			return new CellStyle()
			{
				FontStyle = FontStyles.Normal, 
				FontSize = 12, 
				FontFamily = new FontFamily("Segoe UI"), 
				FontWeight = FontWeights.Normal, 
				Background = new SolidColorBrush(Colors.White), 
				Foreground = new SolidColorBrush(Colors.Black), 
				TextDecorations = new TextDecorationCollection()
			};
		}

		/// <summary>
		/// Returns the first style whose field kind matches; the name is compared only for
		/// CustomField. With custom styles "A" and "B", asking for (CustomField, "B") skips "A".
		/// For other kinds the name is ignored.
		/// </summary>
		internal FieldStyle this[StyleField field, string fieldName]
		{
			get
			{
				foreach (var fs in this.Items)
				{
					if (fs.Field.Equals(field))
					{
						if (field != StyleField.CustomField || fs.FieldName.Equals(fieldName))
						{
							return fs;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Writes nothing, not even the wrapper element, when the list is empty; each item is
		/// written as a "fieldStyles" element.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
			if (this.Count > 0)
			{
				writer.WriteStartElement(elementName);
				foreach (FieldStyle item in Items)
				{
					item.Save(writer, "fieldStyles");
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Adds the loaded styles to whatever is already in the list, without clearing it first;
		/// non-element children and other element names are skipped.
		/// </summary>
		internal void Load(XmlNode node)
		{
			foreach (XmlNode item in node.ChildNodes)
			{
				if ((item.NodeType == XmlNodeType.Element) && (item.Name == "fieldStyles"))
				{
					var o = new FieldStyle();
					o.Load(item);
					this.Add(o);
				}
			}
		}
	}

	/// <summary>
	/// Holds raw style values in which null means unset; FieldStyle turns nulls into defaults when
	/// reading.
	/// </summary>
	internal class CellStyle 
	{
		public SolidColorBrush Background { get; internal set; }
		public SolidColorBrush Foreground { get; internal set; }
		public double? FontSize { get; internal set; }
		public FontFamily FontFamily { get; internal set; }
		public FontStyle? FontStyle { get; internal set; }
		public FontWeight? FontWeight { get; internal set; }
		public TextDecorationCollection TextDecorations { get; internal set; }
	}
}
