/*
 * Converts chart styles to and from flat strings so they can be stored as XML attributes.
 * NamedStyle either wraps a live style, in which case Name, ParentName and StyleData are read from
 * that style, or holds plain strings set during deserialization, which populateStyle parses back
 * into a style. StyleData is a run of 'Key=Value;' entries converted with the invariant culture. A
 * border is written as 'style,color,thickness', and an optional trailing Rounding entry holds four
 * space-separated radii. NamedStyleCollection fills itself from a style context with SetStyles and
 * rebuilds a context with GetStyles, creating every style first and only then linking parents.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.Xml.Serialization;

using C1.Win.C1ChartBase;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.C1Chart3D
{
	internal class NamedStyle
	{
		private C1.Util.Styles.Style m_style;
		private string m_name = string.Empty;
		private string m_styleData = string.Empty;
		private string m_parentName = string.Empty;
		
		public NamedStyle()
		{
		}
		public NamedStyle(string name, C1.Util.Styles.Style style)
		{
			m_name = name;
			m_style = style;
		}
		[XmlAttribute]
		public String Name
		{
			get
			{
				// A wrapped style takes precedence over the stored name, so the setter only has an
				// effect while m_style is null.
				if(m_style != null)
					return m_style.GetName();
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}
		[XmlAttribute]
		public String ParentName
		{
			get
			{
				if(m_style != null)
				{
					// Falls back to the stored parent name when there is no wrapped style or it
					// has no parent.
					C1.Util.Styles.Style p = m_style.GetParent();
					if(p != null)
						return p.GetName();
				}
				return m_parentName;
			}
			set
			{
				m_parentName = value;
			}
		}
		[XmlAttribute, DefaultValue("")]
		public String StyleData
		{
			get
			{
				if(m_style != null)
					return buildString(m_style);
				return m_styleData;
			}
			set
			{
				m_styleData = value;
			}
		}
		/// <summary>
		/// Produces 'BorderStyle,Color,Thickness' text; a null border gives an empty string, which
		/// buildString then drops.
		/// </summary>
		internal string buildBorder(object val)
		{
			C1.Util.Styles.Borders.Border bdr = (C1.Util.Styles.Borders.Border)val;
			StringBuilder sb = new StringBuilder();
			if( bdr != null )
			{
				sb.Append(this.toString(bdr.BorderStyle));
				sb.Append(',');
				sb.Append(this.toString(bdr.Color));
				sb.Append(',');
				sb.Append(bdr.Thickness);
			}
			return sb.ToString();
		}
		internal string buildString(C1.Util.Styles.Style style)
		{
			string str = "";
			string rounding = string.Empty;
			// For proper serialization, need to order the attribute  properties with SortedList.
			IDictionaryEnumerator enumerator = new SortedList(style.m_Atts).GetEnumerator();
			while(enumerator.MoveNext())
			{
				// Keys become attribute names as text; Enum.Parse maps the name back so it can be
				// compared with Border.
				string key = toString(enumerator.Key);
				object val = enumerator.Value;
				if((StyleAttributesEnum)Enum.Parse(typeof(StyleAttributesEnum),key) == StyleAttributesEnum.Border)
				{
					if(val is C1.Util.Styles.Borders.Border)
					{
						C1.Util.Styles.Borders.Border bdr = (C1.Util.Styles.Borders.Border)val;
						// Radii are not part of the border text, so they are kept aside and
						// written once as the Rounding entry after all attributes.
						if(bdr.IsRounded)
						{
							rounding = string.Format("{0} {1} {2} {3}",bdr.Rad0,bdr.Rad1,bdr.Rad2,bdr.Rad3);
						}
					}
					val = buildBorder(val);
					if(((string)val).Length == 0)
					{
						continue;
					}
				}
				else if(val.GetType().Equals(typeof(SolidBrush)))
				{
				  // Brush values are stored as their color; populateStyle wraps BackColor and
				  // ForeColor back into a SolidBrush.
				  SolidBrush sb = (SolidBrush)val;
				  val = sb.Color;
				}
				string valStr = toString(val);
				str += key + "=" + valStr + ";";
			}
			// Written after every attribute entry, with spaces between the radii because commas
			// and semicolons already have meaning in this format.
			if(rounding.Length > 0)
				str += "Rounding=" + rounding + ";";
			return str;
		}
		internal object createBorder(string str)
		{
			// Color text may itself contain commas, so only the first token is read as the style
			// and the last as the thickness, and everything between is rejoined as the color. For
			// example, five tokens s,10, 20, 30,2 give the color '10, 20, 30' and thickness 2.
			string[] arr = str.Split(',');
			// First comes the border style
			C1.Util.Styles.Borders.BorderStyleEnum bs = (C1.Util.Styles.Borders.BorderStyleEnum)fromString(arr[0],typeof(C1.Util.Styles.Borders.BorderStyleEnum));
			// Followed by the border color
			string colStr = arr[1];
			if(arr.Length > 3)
			{
				for(int i = 2; i < arr.Length - 1; i++)
				{
					colStr += "," + arr[i];
				}
			}
			Color col = (Color)fromString(colStr,typeof(Color));
			// and the last comes the border thickness
			int thickness = (int)fromString(arr[arr.Length - 1],typeof(int));
			// Now create the border
			return AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)bs,col,thickness);
		}
		internal void createRounding(C1.Util.Styles.Borders.Border b, string s)
		{
			// Exactly four radii are needed; any other count leaves the border's radii unchanged.
			string[] arr = s.Split(null);   // split based on whitespace
			if(arr.Length == 4)
			{
				b.Rad0 = Int32.Parse(arr[0]);
				b.Rad1 = Int32.Parse(arr[1]);
				b.Rad2 = Int32.Parse(arr[2]);
				b.Rad3 = Int32.Parse(arr[3]);
			}
		}
		internal void populateStyle(C1.Util.Styles.Style style)
		{
			// Reads through StyleData, so a wrapped style is parsed from its own freshly built
			// string, while a deserialized one uses the stored text.
			string str = StyleData;
			C1.Util.Styles.Borders.Border b = null;
			string rounding = string.Empty;
			while(str.Length > 0)
			{
				// Each pass removes one 'key=value;' entry from the front; the value runs from the
				// first '=' to the first ';'.
				int i = str.IndexOf('=');
				string key = str.Substring(0,i);
				int j = str.IndexOf(';');
				string valStr = str.Substring(i + 1, j - i - 1);
				str = str.Substring(j + 1); // To the remaining string
				// Rounding is held until the loop ends because it applies to the border entry,
				// which may not have been parsed yet.
				if(key == "Rounding")
				  rounding = valStr;
				else
				{
					StyleAttributesEnum sat = (StyleAttributesEnum)fromString(key,typeof(StyleAttributesEnum));
					Object val = null;

					// BackColor and ForeColor become brushes, and the other listed kinds use the
					// type converter for their type; an attribute kind not listed leaves val null,
					// so it is not set.
					switch(sat)
					{
						case StyleAttributesEnum.BackColor:
							val = new SolidBrush((Color)fromString(valStr,typeof(Color)));
							break;
						case StyleAttributesEnum.ForeColor:
							val = new SolidBrush((Color)fromString(valStr,typeof(Color)));
							break;
						case StyleAttributesEnum.Opaque:
							val = fromString(valStr,typeof(Boolean));
							break;
						case StyleAttributesEnum.Font:
							val = fromString(valStr,typeof(Font));
							break;
						case StyleAttributesEnum.Trimming:
							val = fromString(valStr,typeof(StringTrimming));
							break;
						case StyleAttributesEnum.Wrap:
							val = fromString(valStr,typeof(Boolean));
							break;
						case StyleAttributesEnum.VerticalText:
							val = fromString(valStr,typeof(Boolean));
							break;
						case StyleAttributesEnum.Margins:
							val = fromString(valStr,typeof(Margins));
							break;
						case StyleAttributesEnum.Padding:
							val = fromString(valStr,typeof(Margins));
							break;
						case StyleAttributesEnum.Border:
							val = createBorder(valStr);
							b = (C1.Util.Styles.Borders.Border)val;
							break;
						case StyleAttributesEnum.AlignHorz:
							val = fromString(valStr,typeof(AlignHorzEnum));
							break;
						case StyleAttributesEnum.AlignVert:
							val = fromString(valStr,typeof(AlignVertEnum));
							break;
						case StyleAttributesEnum.AlignImage:
							val = fromString(valStr,typeof(AlignImageEnum));
							break;
						case StyleAttributesEnum.Spacing:
							val = fromString(valStr,typeof(int));
							break;
						case StyleAttributesEnum.BackColor2:
							val = fromString(valStr,typeof(Color));
							break;
						case StyleAttributesEnum.GradientStyle:
							val = fromString(valStr,typeof(GradientStyleEnum));
							break;
						case StyleAttributesEnum.HatchStyle:
							val = fromString(valStr,typeof(HatchStyleEnum));
							break;
						case StyleAttributesEnum.Rotation:
							val = fromString(valStr,typeof(RotationEnum));
							break;
					}
					if(val != null)
						style.SetAttribute(sat,val);
				}
			}
			// Radii are applied only when a Border entry was parsed; a Rounding entry without a
			// border is ignored.
			if(b != null)
			{
				if(rounding.Length > 0)
					createRounding(b,rounding);
			}
		}
		internal string toString(object o)
		{
			// Uses the type converter with the invariant culture so that saved text does not
			// depend on the user's locale; falls back to ToString when no string conversion
			// exists.
			TypeConverter c = TypeDescriptor.GetConverter(o);
			if (c!=null && c.CanConvertTo(null, typeof(string)))
			{
				return c.ConvertToString(null, CultureInfo.InvariantCulture, o);
			}
			return o.ToString();
		}
		
		internal object fromString(string s, Type type)
		{
			// Returns null when the type has no converter that reads strings.
			TypeConverter c = TypeDescriptor.GetConverter(type);
			if(c != null && c.CanConvertFrom(null, typeof(string)))
			{
				return c.ConvertFromString(null,CultureInfo.InvariantCulture,s);
			}
			return null;
		}
	}
	internal class NamedStyleCollection : System.Collections.CollectionBase
	{
		private C1Chart3D m_owner;
		private baseStyleContext m_styleContext;
		/// <summary>
		/// Uses the owner's context when an owner is set, otherwise the private context created by
		/// the parameterless constructor.
		/// </summary>
		private baseStyleContext StyleContext
		{
			get
			{
				if(m_owner == null)
					return m_styleContext;
				return m_owner.StyleContext;
			}
		}
		/// <summary>
		/// The private context's base style is centered on all three alignments, so styles built in
		/// it inherit centering unless they set their own.
		/// </summary>
		public NamedStyleCollection()
		{
			m_styleContext = new baseStyleContext();
			C1.Util.Styles.Style baseStyle = m_styleContext.GetBaseStyle();
			baseStyle.SetAttribute(StyleAttributesEnum.AlignVert,AlignVertEnum.Center);
			baseStyle.SetAttribute(StyleAttributesEnum.AlignHorz,AlignHorzEnum.Center);
			baseStyle.SetAttribute(StyleAttributesEnum.AlignImage,AlignImageEnum.Center);
		}
		public NamedStyleCollection(C1Chart3D owner)
		{
			m_owner = owner;
		}
		/// <summary>
		/// Replaces the contents with one wrapping NamedStyle for each style in the current
		/// context.
		/// </summary>
		public void SetStyles()
		{
			Clear();
			System.Collections.IEnumerator enumerator = StyleContext.GetStyles().GetEnumerator();
			while(enumerator.MoveNext())
			{
				C1.Util.Styles.Style baseStyle = (C1.Util.Styles.Style)enumerator.Current;
				List.Add(new NamedStyle(baseStyle.GetName(),baseStyle));
			}
		}
	
		/// <summary>
		/// Linear search that returns the first entry with a matching name, or null if none
		/// matches.
		/// </summary>
		public NamedStyle this[string name]
		{
			get
			{
				System.Collections.IEnumerator enumerator = List.GetEnumerator();
				while(enumerator.MoveNext())
				{
					NamedStyle ns = (NamedStyle)enumerator.Current;
					if(ns.Name == name)
					{
						return ns;
					}
				}
				return null;
			}
		}
		/// <summary>
		/// This will serve to style our three areas.
		/// In the style context supplied, everything should be defined relative to BASE STYLE.
		/// </summary>
        public baseStyleContext GetStyles()
		{
			System.Collections.IEnumerator enumerator = this.GetEnumerator();
			// We need to add all the styles and parent-child relationships
			// first.
			while(enumerator.MoveNext())
			{
				NamedStyle ns = (NamedStyle)enumerator.Current;
				if(ns != null	&& ns.Name != null && ns.Name.Length > 0)
				{
					// Every named style is added before any parent lookup happens, so a parent
					// listed after its child still resolves in the loop below.
					C1.Util.Styles.Style s = StyleContext.AddStyle(ns.Name);
					ns.populateStyle(s);
				}
			}
			// And specify the parent-child relationships
			enumerator = this.GetEnumerator();
			while(enumerator.MoveNext())
			{
				NamedStyle ns = (NamedStyle)enumerator.Current;
				if(ns != null && ns.ParentName != null && ns.ParentName.Length > 0)
				{
					// Both lookups go by name in the same context, so a ParentName must match a
					// Name that was added in the first loop.
					C1.Util.Styles.Style s = StyleContext.GetStyle(ns.Name);
					C1.Util.Styles.Style p = StyleContext.GetStyle(ns.ParentName);
					s.SetParent(p, false);
				}
			}
			// Returns the context the styles were added to: the owner's when there is one,
			// otherwise the private context.
			return StyleContext;
		}
	}
}
