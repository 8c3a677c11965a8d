using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Localization;

namespace C1.Win.TrueDBGrid.Util
{
	/// <summary>
	/// Conversion class for GridLines which has a limited type converter
	/// </summary>
	public class GridLinesTypeConverter : ExpandableObjectConverter
	{
		// Source is from string
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			else
				return base.CanConvertFrom( context , sourceType); 
		}
		// Destination is to a string
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;
			else
				return base.CanConvertTo( context , destinationType); 
		}

		// Get a value from a string
		private object fromString (string s, Type type)
		{
			// Invariant culture keeps designer strings identical on every machine.
			TypeConverter c = TypeDescriptor.GetConverter(type);
			if (c != null && c.CanConvertFrom(null, typeof(string)))
			{
				return c.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			}
			return null;
		}
		// Convert a value to a string
		private string toString(object o)
		{
			TypeConverter c = TypeDescriptor.GetConverter(o);
			if (c != null && c.CanConvertTo(null, typeof(string)))
			{
				return c.ConvertToString(null, CultureInfo.InvariantCulture, o);
			}
			else
				return o.ToString();
		}
		// Convert to - convert to an instance descriptor to allow serialization
		public override object ConvertTo( ITypeDescriptorContext context , CultureInfo culture , object value , System.Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException(DesignStrings.DestinationType);
			}
			// The descriptor only calls the parameterless constructor, so generated code creates a
			// default GridLines with no arguments.
			if (destinationType == typeof(InstanceDescriptor)) 
				return new InstanceDescriptor(typeof(GridLines).GetConstructor(new Type[0]) , null , false);
			else if (destinationType == typeof(string))
			{
				// Serialize to a string
				string s = string.Empty;
				// Any failure reading Color or Style yields an empty string instead of throwing.
				try
				{
					PropertyDescriptorCollection p = TypeDescriptor.GetProperties(value);
					object o = p["Color"].GetValue(value);
					object o2 = p["Style"].GetValue(value);
					// Default values give "DarkGray,Single", which ConvertFrom reads back.
					s = toString(o)+","+toString(o2);
				}
				catch
				{
				}
				return s;
			}
			else return base.ConvertTo( context , culture , value , destinationType);
		}

		public void fromStr(string str)
		{
		}
		// Convert from - a string or instance descriptor
		public override object ConvertFrom( ITypeDescriptorContext context , CultureInfo culture , object value)
		{
			if (value is string)
			{
				// Create using the service
				object o = null;
				// With a context, the instance comes from its GridLines service; otherwise a
				// default one is built.
				if (context != null)
					o = context.GetService(typeof(GridLines)); 
				else
					o = new GridLines();
			
				string s = value as string;			
				// An empty string returns the instance unchanged.
				if (s.Length >0)
				{
					// Split at , and then convert each substring to its value
					int sep = s.LastIndexOf(",");
					// Split at the last comma because the color text may itself contain commas.
					// For example, "255, 0, 0,Double" gives color "255, 0, 0" and style "Double".
					string p2 = s.Substring(sep+1); 
					string p1 = s.Substring(0, sep); 
					o.GetType().GetProperty("Color").SetValue(o, fromString (p1, typeof(Color)), null);
					PropertyInfo pi = o.GetType().GetProperty("Style");
					object oo = pi.GetValue(o, null);
					// Enum.Parse is case-sensitive here and throws on an unknown style name.
					oo = Enum.Parse(oo.GetType(), p2);
					pi.SetValue(o, oo, null);
				}
				return o;
			}
			// Otherwise allow it to pass through to default - an instance will 
			// be converted directly.
			else
				return base.ConvertFrom( context , culture , value); 
		}
	}

	/// <summary>
	/// Class which defines grid lines
	/// </summary>
	[TypeConverter(typeof(GridLinesTypeConverter))]
	[Localizable(true)]
	public class GridLines
	{
		// Delegate to handle change
		internal delegate void LineStyleEventHandler (object sender, System.EventArgs e);
		// Event to tell that line has changed
		internal event LineStyleEventHandler LineChanged;

		// Send an update event
		private void OnChanged()
		{
			// Raised on every set, even when the new value equals the old one.
			if (LineChanged != null)
				LineChanged(this, new EventArgs());
		}

		// The style of the line
		private LineStyleEnum m_style = LineStyleEnum.Single;
		// The colour of the line
		private Color m_color = Color.DarkGray;
		// The width of the line - best effort - number of pixels to draw
		private int m_width = 1;
		
		/// <summary>
		/// Construct a default set of lines
		/// </summary>
		public GridLines()
		{
		}
				
		/// <summary>
		/// Construct a copy
		/// </summary>
		/// <param name="other"></param>
		internal GridLines(GridLines other)
		{
			m_color = other.m_color;
			m_style = other.m_style;
			m_width = other.m_width;
		}

		/// <summary>
		/// The width of the lines
		/// </summary>
		internal int Width
		{
			get
			{
				return m_width;
			}
		}

		/// <summary>
		/// Gets or sets the colour of the lines
		/// </summary>
		[Localizable(true)]
		[C1Description("GridLines.Color", "Sets or retrieves the color of the line.")]
		public Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
				OnChanged();
			}
		}	

		/// <summary>
		/// Gets or sets the style of the lines
		/// </summary>
		[Localizable(true)]
		[C1Description("GridLines.Style", "Sets or retrieves the style of the line.")]
		public LineStyleEnum Style
		{
			get
			{
				return m_style;
			}
			set
			{
				m_style = value;
				// Width follows style: None 0, Single 1, Raised and Inset 2, Double 3. Any other
				// value keeps the previous width.
				switch(m_style)
				{
					case LineStyleEnum.None:
						m_width = 0;
						break;
					case LineStyleEnum.Single:
						m_width = 1;
						break;
					case LineStyleEnum.Double:
						m_width = 3;
						break;
					case LineStyleEnum.Raised:
						m_width = 2;
						break;
					case LineStyleEnum.Inset:
						m_width = 2;
						break;
				}
				OnChanged();
			}
		}	

		// Construct pens to draw with - highlight and shadow
		private void GetPens(Color c, out System.Drawing.Pen penLight, out System.Drawing.Pen penDark)
		{
			// Each non-zero channel is raised by 128 and capped at 255, so (100,0,200) becomes
			// (228,0,255). Zero channels stay 0, so pure black is unchanged.
			int cr = c.R, cg = c.G ,cb = c.B;
			if(cr!=0)  if((cr += 128)>255) cr = 255;
			if(cg!=0)  if((cg += 128)>255) cg = 255;
			if(cb!=0)  if((cb += 128)>255) cb = 255;
			penLight = new Pen(c, 1.0f);
			penDark = new Pen(Color.FromArgb(cr,cg,cb), 1.0f);
		}

		/// <summary>
		/// Called from the view to paint a vertical line at the right/left, based on RTL
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		/// <param name="rightToLeft"></param>
		internal void DrawVerticalLine(System.Drawing.Graphics g, System.Drawing.Rectangle r, bool rightToLeft)
		{
			// Nothing is drawn for None or for an empty rectangle.
			if((this.Style != LineStyleEnum.None) && (r.Height > 0) && (r.Width > 0))
			{
				int pos = rightToLeft ? r.Left : r.Right;
				switch(this.Style)
				{

					case LineStyleEnum.Single:
						using(System.Drawing.Pen p = new System.Drawing.Pen(Color, 1))
							g.DrawLine(p, pos, r.Top, pos, r.Bottom);
						break;
					case LineStyleEnum.Double:
						using(System.Drawing.Pen p = new System.Drawing.Pen(Color, 1))
						{
							g.DrawLine(p, pos, r.Top, pos, r.Bottom);
							// The second stroke sits 2 pixels to the left, leaving a 1-pixel gap,
							// which matches the Double width of 3.
							pos -= 2;
							g.DrawLine(p, pos, r.Top, pos, r.Bottom);
						}
						break;
					case LineStyleEnum.Raised:
						System.Drawing.Pen pLight, pDark;
						// The out arguments are crossed: the nearest color goes to pDark and the
						// lightened one to pLight. Raised draws light outside and dark one pixel
						// in; Inset reverses the order.
						GetPens(g.GetNearestColor(Color), out pDark, out pLight);
						g.DrawLine(pLight, pos, r.Top, pos, r.Bottom);
						pos -= 1;
						g.DrawLine(pDark, pos, r.Top, pos, r.Bottom);
						pDark.Dispose();
						pLight.Dispose();
						break;
					case LineStyleEnum.Inset:
						GetPens(g.GetNearestColor(Color), out pDark, out pLight);
						g.DrawLine(pDark, pos, r.Top, pos, r.Bottom);
						pos -= 1;
						g.DrawLine(pLight, pos, r.Top, pos, r.Bottom);
						pDark.Dispose();
						pLight.Dispose();
						break;
				}
			}
		}

		/// <summary>
		/// Called from the view to draw a horizontal line at the bottom
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		internal void DrawHorizontalLine(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			if((this.Style != LineStyleEnum.None) && (r.Height > 0) && (r.Width > 0))	
			{
				switch(this.Style)
				{
					case LineStyleEnum.Single:
						System.Drawing.Pen s = new System.Drawing.Pen(Color, 1);
						g.DrawLine(s, r.Left, r.Bottom, r.Right, r.Bottom); 
						s.Dispose();
						break;
					case LineStyleEnum.Double:
						System.Drawing.Pen d = new System.Drawing.Pen(Color, 1);
						g.DrawLine(d, r.Left, r.Bottom, r.Right, r.Bottom); 
						// r is a struct copy, so shrinking Height moves Bottom up 2 pixels for the
						// second stroke without touching the caller's rectangle.
						r.Height -= 2;
						g.DrawLine(d, r.Left, r.Bottom, r.Right, r.Bottom); 
						d.Dispose();
						break;
					case LineStyleEnum.Raised:
						System.Drawing.Pen rLight, rDark;
						GetPens(g.GetNearestColor(Color), out rDark, out rLight);
						g.DrawLine(rLight, r.Left, r.Bottom, r.Right, r.Bottom);
						r.Height -= 1;
						g.DrawLine(rDark, r.Left, r.Bottom, r.Right, r.Bottom);
						rDark.Dispose();
						rLight.Dispose();
						break;
					case LineStyleEnum.Inset:
						GetPens(g.GetNearestColor(Color), out rDark, out rLight);
						g.DrawLine(rDark, r.Left, r.Bottom, r.Right, r.Bottom);
						r.Height -= 1;
						g.DrawLine(rLight, r.Left, r.Bottom, r.Right, r.Bottom);
						rDark.Dispose();
						rLight.Dispose();
						break;
				}
			}
		}
	}
}
