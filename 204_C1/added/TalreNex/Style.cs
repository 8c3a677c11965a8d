// The style of the print document engine's objects (src/TalreNex), which no part holds, written from its callers: the
// document, render objects and paragraph runs own an inline style (Style.CreateInlineStyle) that holds the values set on
// it; a value not set is taken from the ambient parent's style for the ambient properties (font, text colour, text
// alignment, word wrap: a text inherits them from its container) and is the default otherwise (back colour, borders,
// padding, image alignment, shape line and fill). The nested *PropSerializer classes are the value holders the XML
// serializer names (C1PrintDocument registers their aliases).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Scripting;

namespace C1.TalreNex
{
	/// <summary>An object that owns a style and supplies the values it does not set itself.</summary>
	internal interface IStyleOwner
	{
		object GetProp(int propKey, IScriptContext context);
		object GetAmbientPropValue(int propKey, IScriptContext context);
		object GetNonAmbientPropValue(int propKey, IScriptContext context);
		IStyleOwner AmbientParent { get; }
		bool HasStyle { get; }
		Style Style { get; }
		Dictionary Dictionary { get; }
	}

	/// <summary>How an image is placed in its area.</summary>
	internal class ImageAlign
	{
		public ImageAlignHorzEnum AlignHorz = ImageAlignHorzEnum.Center;
		public ImageAlignVertEnum AlignVert = ImageAlignVertEnum.Center;
		public bool StretchHorz;
		public bool StretchVert;
		public bool TileHorz;
		public bool TileVert;
		public bool BestFit;
		public bool KeepAspectRatio = true;

		public ImageAlign Clone()
		{
			return (ImageAlign)MemberwiseClone();
		}
	}

	internal class Style : IC1NativeSerializable
	{
		#region property keys
		internal const int c_pidFont = 1;
		internal const int c_pidTextColor = 2;
		internal const int c_pidTextAlignHorz = 3;
		internal const int c_pidTextAlignVert = 4;
		internal const int c_pidTextPosition = 5;
		internal const int c_pidWordWrap = 6;
		internal const int c_pidTextAngle = 7;
		internal const int c_pidBackColor = 20;
		internal const int c_pidBorders = 21;
		internal const int c_pidPadding = 22;
		internal const int c_pidImageAlign = 23;
		internal const int c_pidShapeLine = 24;
		internal const int c_pidShapeFillColor = 25;
		internal const int c_pidShapeFillBrush = 26;
		internal const int c_pidGridLines = 27;

		/// <summary>The properties a child takes from its ambient parent when it does not set them.</summary>
		private static bool IsAmbient(int propKey)
		{
			return propKey < c_pidBackColor;
		}

		private static readonly Font s_DefaultFont = new Font(FontFamily.GenericSansSerif, 10f);
		#endregion

		private IStyleOwner _owner;
		private readonly Dictionary<int, object> _props = new Dictionary<int, object>();
		private StyleCollection _children;

		public Style()
		{
		}

		public Style(IStyleOwner owner)
		{
			_owner = owner;
		}

		/// <summary>The style an object owns for itself.</summary>
		public static Style CreateInlineStyle(IStyleOwner owner)
		{
			return new Style(owner);
		}

		public IStyleOwner Owner
		{
			get { return _owner; }
		}

		/// <summary>The named child styles of this style.</summary>
		public StyleCollection Children
		{
			get
			{
				if (_children == null)
					_children = new StyleCollection(this);
				return _children;
			}
		}

		public bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		#region values
		/// <summary>The value set on this style, or null.</summary>
		public object GetPropValueNoDef(int propKey, IScriptContext context)
		{
			object value;
			return _props.TryGetValue(propKey, out value) ? value : null;
		}

		/// <summary>The value the property has when nothing sets it.</summary>
		public object GetDefaultPropValue(int propKey)
		{
			switch (propKey)
			{
				case c_pidFont: return s_DefaultFont;
				case c_pidTextColor: return Color.Black;
				case c_pidTextAlignHorz: return AlignHorzEnum.Left;
				case c_pidTextAlignVert: return AlignVertEnum.Top;
				case c_pidTextPosition: return TextPositionEnum.Normal;
				case c_pidWordWrap: return true;
				case c_pidTextAngle: return 0f;
				case c_pidBackColor: return Color.Transparent;
				case c_pidShapeFillColor: return Color.Transparent;
				case c_pidPadding: return Unit.Empty;
				default: return null;
			}
		}

		/// <summary>The effective value: set here, else (ambient properties) the ambient parent's, else the default.</summary>
		public object GetPropValue(int propKey, IScriptContext context)
		{
			object value = GetPropValueNoDef(propKey, context);
			if (value != null)
				return value;
			if (_owner != null)
			{
				value = IsAmbient(propKey) ? _owner.GetAmbientPropValue(propKey, context) : _owner.GetNonAmbientPropValue(propKey, context);
				if (value != null)
					return value;
				if (IsAmbient(propKey))
				{
					for (IStyleOwner parent = _owner.AmbientParent; parent != null; parent = parent.AmbientParent)
					{
						if (parent.HasStyle)
						{
							value = parent.Style.GetPropValueNoDef(propKey, context);
							if (value != null)
								return value;
						}
					}
				}
			}
			return GetDefaultPropValue(propKey);
		}

		private T Get<T>(int propKey)
		{
			object value = GetPropValue(propKey, null);
			return value == null ? default(T) : (T)value;
		}

		private void Set(int propKey, object value)
		{
			if (value == null)
				_props.Remove(propKey);
			else
				_props[propKey] = value;
		}

		public Font Font
		{
			get { return Get<Font>(c_pidFont); }
			set { Set(c_pidFont, value); }
		}

		public Color TextColor
		{
			get { return Get<Color>(c_pidTextColor); }
			set { Set(c_pidTextColor, value); }
		}

		public AlignHorzEnum TextAlignHorz
		{
			get { return Get<AlignHorzEnum>(c_pidTextAlignHorz); }
			set { Set(c_pidTextAlignHorz, value); }
		}

		public AlignVertEnum TextAlignVert
		{
			get { return Get<AlignVertEnum>(c_pidTextAlignVert); }
			set { Set(c_pidTextAlignVert, value); }
		}

		public TextPositionEnum TextPosition
		{
			get { return Get<TextPositionEnum>(c_pidTextPosition); }
			set { Set(c_pidTextPosition, value); }
		}

		public bool WordWrap
		{
			get { return Get<bool>(c_pidWordWrap); }
			set { Set(c_pidWordWrap, value); }
		}

		/// <summary>The angle (degrees, counterclockwise) the text is turned by about the middle of its box.</summary>
		public float TextAngle
		{
			get { return Get<float>(c_pidTextAngle); }
			set { Set(c_pidTextAngle, value); }
		}

		public Color BackColor
		{
			get { return Get<Color>(c_pidBackColor); }
			set { Set(c_pidBackColor, value); }
		}

		/// <summary>The line drawn around the object (none when empty).</summary>
		public LineDef Borders
		{
			get { return Get<LineDef>(c_pidBorders) ?? LineDef.Empty; }
			set { Set(c_pidBorders, value); }
		}

		/// <summary>The lines between and around the cells of a table (none when empty).</summary>
		public LineDef GridLines
		{
			get { return Get<LineDef>(c_pidGridLines) ?? LineDef.Empty; }
			set { Set(c_pidGridLines, value); }
		}

		/// <summary>The space between the object's edge and its content, on every side.</summary>
		public Unit Padding
		{
			get { return Get<Unit>(c_pidPadding); }
			set { Set(c_pidPadding, value.IsEmpty ? null : (object)value); }
		}

		/// <summary>How an image is placed (created on first use; a copy is kept per style).</summary>
		public ImageAlign ImageAlign
		{
			get
			{
				ImageAlign align = GetPropValueNoDef(c_pidImageAlign, null) as ImageAlign;
				if (align == null)
				{
					align = new ImageAlign();
					_props[c_pidImageAlign] = align;
				}
				return align;
			}
			set { Set(c_pidImageAlign, value); }
		}

		public LineDef ShapeLine
		{
			get { return Get<LineDef>(c_pidShapeLine) ?? LineDef.Default; }
			set { Set(c_pidShapeLine, value); }
		}

		public Color ShapeFillColor
		{
			get { return Get<Color>(c_pidShapeFillColor); }
			set { Set(c_pidShapeFillColor, value); }
		}

		public Brush ShapeFillBrush
		{
			get { return Get<Brush>(c_pidShapeFillBrush); }
			set { Set(c_pidShapeFillBrush, value); }
		}
		#endregion

		/// <summary>The values set on the style, as the XML form stores them (one holder per value).</summary>
		[XmlElement("Props")]
		private List<PropSerializer> SerializeProps
		{
			get
			{
				List<PropSerializer> holders = new List<PropSerializer>();
				foreach (KeyValuePair<int, object> pair in _props)
				{
					PropSerializer holder = PropSerializer.Create(pair.Value);
					if (holder == null)
						continue;
					holder.PropKey = pair.Key;
					holders.Add(holder);
				}
				return holders;
			}
		}

		/// <summary>Copies the values set on <paramref name="source"/> (not the inherited ones) onto this style.</summary>
		public void AssignNonInheritedFrom(Style source)
		{
			if (source == null || source == this)
				return;
			foreach (KeyValuePair<int, object> pair in source._props)
			{
				ImageAlign align = pair.Value as ImageAlign;
				_props[pair.Key] = align != null ? align.Clone() : pair.Value;
			}
		}

		/// <summary>Removes every value set on this style and its child styles.</summary>
		public void Clear()
		{
			_props.Clear();
			if (_children != null)
				_children.Clear();
		}

		/// <summary>Whether the style sets anything (else it is not stored).</summary>
		internal bool ShouldSerialize()
		{
			return _props.Count > 0 || HasChildren;
		}

		#region native serialization
		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			foreach (KeyValuePair<int, object> pair in _props)
			{
				if (pair.Value is ImageAlign)
					continue;
				writer.WriteInt(pair.Key);
				writer.WriteObject(pair.Value, false, false);
			}
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				int propId = reader.PropId;
				object v = reader.ReadObject();
				// FontSerializer reads a font back as its invariant string, which the style turns into the font.
				if (propId == c_pidFont && v is string)
					v = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, (string)v);
				_props[propId] = v;
			}
		}
		#endregion

		#region the value holders of the XML form
		/// <summary>A stored style value (the XML serializer writes one per property set).</summary>
		internal abstract class PropSerializer
		{
			[XmlAttribute("Key")]
			public int PropKey;

			/// <summary>The holder of <paramref name="value"/> (null for a value the XML form does not store: a brush, image alignment).</summary>
			internal static PropSerializer Create(object value)
			{
				if (value is bool) return new BoolPropSerializer { Value = (bool)value };
				if (value is int) return new IntPropSerializer { Value = (int)value };
				if (value is float) return new FloatPropSerializer { Value = (float)value };
				if (value is LengthBase) return new LengthBasePropSerializer { Value = (LengthBase)value };
				if (value is Unit) return ((Unit)value).IsEmpty ? null : new LengthBasePropSerializer { Value = ((Unit)value).AsUnit };
				if (value is LineDef) return new LineDefPropSerializer { Value = (LineDef)value };
				if (value is ImageAlignHorzEnum) return new ImageAlignHorzEnumPropSerializer { Value = (ImageAlignHorzEnum)value };
				if (value is ImageAlignVertEnum) return new ImageAlignVertEnumPropSerializer { Value = (ImageAlignVertEnum)value };
				if (value is string) return new StringPropSerializer { Value = (string)value };
				if (value is DictionaryImageLink) return new DictionaryImageLinkPropSerializer { Value = (DictionaryImageLink)value };
				if (value is Font) return new FontPropSerializer { Value = (Font)value };
				if (value is AlignHorzEnum) return new AlignHorzEnumPropSerializer { Value = (AlignHorzEnum)value };
				if (value is AlignVertEnum) return new AlignVertEnumPropSerializer { Value = (AlignVertEnum)value };
				if (value is TextPositionEnum) return new TextPositionEnumPropSerializer { Value = (TextPositionEnum)value };
				if (value is C1HyperlinkTextAttrs) return new C1HyperlinkTextAttrsPropSerializer { Value = (C1HyperlinkTextAttrs)value };
				if (value is FlowAlignEnum) return new FlowAlignEnumPropSerializer { Value = (FlowAlignEnum)value };
				if (value is WordWrapMode) return new WordWrapModePropSerializer { Value = (WordWrapMode)value };
				if (value is Color) return new ColorPropSerializer { Value = (Color)value };
				return null;
			}
		}

		internal class BoolPropSerializer : PropSerializer { [XmlAttribute("Value")] public bool Value; }
		internal class IntPropSerializer : PropSerializer { [XmlAttribute("Value")] public int Value; }
		internal class FloatPropSerializer : PropSerializer { [XmlAttribute("Value")] public float Value; }
		internal class LengthBasePropSerializer : PropSerializer { [XmlAttribute("Value")] public LengthBase Value; }
		internal class LineDefPropSerializer : PropSerializer { [XmlAttribute("Value")] public LineDef Value; }
		internal class ImageAlignHorzEnumPropSerializer : PropSerializer { [XmlAttribute("Value")] public ImageAlignHorzEnum Value; }
		internal class ImageAlignVertEnumPropSerializer : PropSerializer { [XmlAttribute("Value")] public ImageAlignVertEnum Value; }
		internal class StringPropSerializer : PropSerializer { [XmlAttribute("Value")] public string Value; }
		internal class DictionaryImageLinkPropSerializer : PropSerializer { [XmlElement("Value")] public DictionaryImageLink Value; }
		internal class FontPropSerializer : PropSerializer { [XmlAttribute("Value")] public Font Value; }
		internal class AlignHorzEnumPropSerializer : PropSerializer { [XmlAttribute("Value")] public AlignHorzEnum Value; }
		internal class AlignVertEnumPropSerializer : PropSerializer { [XmlAttribute("Value")] public AlignVertEnum Value; }
		internal class TextPositionEnumPropSerializer : PropSerializer { [XmlAttribute("Value")] public TextPositionEnum Value; }
		internal class C1HyperlinkTextAttrsPropSerializer : PropSerializer { [XmlElement("Value")] public C1HyperlinkTextAttrs Value; }
		internal class FlowAlignEnumPropSerializer : PropSerializer { [XmlAttribute("Value")] public FlowAlignEnum Value; }
		internal class WordWrapModePropSerializer : PropSerializer { [XmlAttribute("Value")] public WordWrapMode Value; }
		internal class BrushPropSerializer : PropSerializer { [XmlElement("Value")] public Brush Value; }
		internal class ColorPropSerializer : PropSerializer { [XmlAttribute("Value")] public Color Value; }
		#endregion
	}
}

namespace C1.TalreNex.Scripting
{
	/// <summary>The context scripts and calculated style values are evaluated in (the engine passes null: no scripts run here).</summary>
	internal interface IScriptContext
	{
	}
}
