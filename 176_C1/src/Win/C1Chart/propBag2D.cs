/*
 * Converts a chart's settings to and from a serializable property bag. NamedStyle flattens a
 * style's attributes into a "Key=value;" string, using invariant-culture type converters, and
 * rebuilds a style from that string. NamedStyleCollection turns a style context into NamedStyle
 * entries with SetStyles and rebuilds a context from them with GetStyles. Chart2DPropBag exposes
 * each chart section as a property: built with an owner, its getters read the live chart; built
 * without one, it holds containers that deserialization fills. initChart then copies those
 * containers into the owner inside a batch update.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Serialized form of one style: either wraps a live style, whose values the getters read, or
	/// holds the name, parent name and data strings set during deserialization.
	/// </summary>
	internal class NamedStyle
	{
        /// <summary>
        /// When set, Name, ParentName and StyleData are computed from this style, and the stored
        /// strings are ignored by the getters.
        /// </summary>
        private Util.Styles.Style m_style;
		private string m_name = string.Empty;
		private string m_parentName = string.Empty;
		private string m_styleData = string.Empty;
		private string m_borderData = string.Empty;

		public NamedStyle()
		{
		}

		/// <summary>
		/// The name argument is stored, but the Name getter reports the wrapped style's own name
		/// while a style is present.
		/// </summary>
		public NamedStyle(string name, Util.Styles.Style style)
		{
			m_name = name;
			m_style = style;
		}

		[XmlAttribute()]
		public string Name
		{
			get
			{
				if( m_style != null )
				{
					return m_style.GetName();
				}
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		[XmlAttribute()]
		public string ParentName
		{
			get
			{
				// Falls back to the stored string when there is no wrapped style or the style has
				// no parent.
				if ((m_style != null) && (m_style.GetParent() != null))
				{
					return m_style.GetParent().GetName();
				}
				return m_parentName;
			}
			set
			{
				m_parentName = value;
			}
		}

		[XmlAttribute()]
		[DefaultValue("")]
		public string StyleData
		{
			get
			{
                // Reading produces the flattened text on each call, so it always reflects the
                // style's current attributes.
                if (m_style != null)
                {
                    return buildString(m_style);
                }
				return m_styleData;
			}
			set
			{
				m_styleData = value;
			}
		}

        /// <summary>
        /// Appends "Border=style,color,thickness;" only when val is a Border; any other value
        /// appends nothing, so that attribute is dropped from the output.
        /// </summary>
        internal void buildBorder(System.Text.StringBuilder sb, object val)
        {
            Util.Styles.Borders.Border b = null;

            if( val is Util.Styles.Borders.Border)
                b = (Util.Styles.Borders.Border)val;

            if (b != null)
            {
                sb.Append("Border=");
                sb.Append(toString(b.BorderStyle));
                sb.Append(',');
                sb.Append(toString(b.Color));
                sb.Append(',');
                sb.Append(b.Thickness);
                sb.Append(';');
            }
        }

		/// <summary>
		/// Builds "Key=value;" pairs from the style's attributes. Copying them into a SortedList
		/// makes the output order follow the key order, not the source dictionary's order.
		/// </summary>
		internal string buildString(Util.Styles.Style style)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			IDictionaryEnumerator en = new SortedList(style.m_Atts).GetEnumerator();
			string roundingString = string.Empty;
            // Styles whose names start with "Axis" leave out their Border, Opaque and
            // default-valued attributes.
            bool stripBorder = style.GetName().StartsWith("Axis");

			while (en.MoveNext())
			{
				string kvstr = toString(en.Key);
				object val = en.Value;
                // Each key's text must be a StyleAttributesEnum member name, because it is parsed
                // back into that enum here.
                Util.Styles.StyleAttributesEnum styleEnum = (Util.Styles.StyleAttributesEnum)Enum.Parse(typeof(Util.Styles.StyleAttributesEnum), kvstr);
                if (stripBorder
 && (styleEnum == Util.Styles.StyleAttributesEnum.Border || styleEnum == Util.Styles.StyleAttributesEnum.Opaque || styleEnum == default(Util.Styles.StyleAttributesEnum)))
                    continue;

                if (styleEnum == Util.Styles.StyleAttributesEnum.Border)
                {
                    if (val is Util.Styles.Borders.Border)
                    {
                        Util.Styles.Borders.Border b = (Util.Styles.Borders.Border)val;
                        // Radii are held back and written once after all other pairs. For example,
                        // radii 4, 4, 0, 0 give "Rounding=4 4 0 0;".
                        if (b.IsRounded)
                            roundingString = String.Format("{0} {1} {2} {3};", b.Rad0, b.Rad1, b.Rad2, b.Rad3);
                    }
                    buildBorder(sb, val);
                }
                else
                {
                    // Brushes are written as their color; populateStyle wraps BackColor and
                    // ForeColor back into a SolidBrush when reading.
                    if( val.GetType().Equals(typeof(System.Drawing.SolidBrush)))
                        val = ((System.Drawing.SolidBrush)val).Color;
                    string valstr = toString(val);
                    sb.Append(kvstr);
                    sb.Append('=');
                    sb.Append(valstr);
                    sb.Append(';');
                }
			}
			if( roundingString.Length > 0)
			{
				sb.Append("Rounding=");
				sb.Append(roundingString);
			}

				
			return sb.ToString();
		}

		/// <summary>
		/// Parses "style,color,thickness". The first field is the style and the last is the
		/// thickness. Everything in between is rejoined with commas as the color, because a color's
		/// text can itself contain commas.
		/// </summary>
		internal object createBorder(string str)
		{
			object rtn = null;
			string[] args = str.Split(',');
            BorderStyleEnum borderStyle = (BorderStyleEnum)fromString(args[0], typeof(BorderStyleEnum));
			string sc = args[1];
			// Example: "Solid,255, 0, 0,2" splits into five fields, so fields 1 to 3 rejoin as
			// "255, 0, 0" and the thickness is 2.
			if (args.Length > 3)
			{
				for (int i = 2; i < (args.Length - 1); i++)
				{
					sc = sc + "," + args[i];
				}
			}
			Color color = (Color)fromString(sc, typeof(System.Drawing.Color));
			int thickness = (int)fromString(args[args.Length - 1], typeof(System.Int32));
            // The style is parsed as the chart base enum and then cast by its numeric value to the
            // util border enum.
            rtn = Util.Styles.Borders.AnyBorder.Create((Util.Styles.Borders.BorderStyleEnum)borderStyle, color, thickness);
            
			return rtn;
		}

        internal void createRounding(Util.Styles.Borders.Border b, string s)
        {
            // Split() with no arguments splits on whitespace. Only exactly four numbers set the
            // radii; any other count leaves the border unchanged.
            string[] args = s.Split();
            if (args.Length == 4)
            {
                b.Rad0 = int.Parse(args[0]);
                b.Rad1 = int.Parse(args[1]);
                b.Rad2 = int.Parse(args[2]);
                b.Rad3 = int.Parse(args[3]);
            }
        }

		/// <summary>
		/// Consumes the body one pair at a time: the key ends at the first '=', the value at the
		/// first ';', and the remainder is parsed next. Every pair, including the last, must end
		/// with ';'.
		/// </summary>
		internal void populateStyle(string body, Util.Styles.Style style)
		{
            Util.Styles.Borders.Border bdr = null;
			string rndStr = string.Empty;

			while(body.Length > 0)
			{
				int assignpos = body.IndexOf('=');
				string key = body.Substring(0, assignpos);
				int semipos = body.IndexOf(';');
				// Example: "Opaque=True;Wrap=False;" yields key "Opaque" and value "True", leaving
				// "Wrap=False;" in the body.
				string val = body.Substring(assignpos + 1, semipos-assignpos-1);
				body = body.Substring(semipos + 1);
				// Rounding is only remembered here and applied after the loop, so it reaches the
				// border whichever order the two pairs appear in.
				if (key == "Rounding")
				{
					rndStr = val;
				}
				else
				{
                    Util.Styles.StyleAttributesEnum styleEnum = (Util.Styles.StyleAttributesEnum)fromString(key, typeof(Util.Styles.StyleAttributesEnum));
					object valObj = null;
					switch (styleEnum)
					{
                        case Util.Styles.StyleAttributesEnum.BackColor:
						case Util.Styles.StyleAttributesEnum.ForeColor:
                            // BackColor and ForeColor are stored as brushes, while BackColor2
                            // below is stored as a plain Color.
                            valObj = new SolidBrush( (Color)fromString(val, typeof(System.Drawing.Color)));
							break;
                        case Util.Styles.StyleAttributesEnum.Opaque:
							valObj = fromString(val, typeof(System.Boolean));
							break;
                        case Util.Styles.StyleAttributesEnum.Font:
							valObj = fromString(val, typeof(System.Drawing.Font));
							break;
                        case Util.Styles.StyleAttributesEnum.Trimming:
							valObj = fromString(val, typeof(StringTrimming));
							break;
                        case Util.Styles.StyleAttributesEnum.Wrap:
							valObj = fromString(val, typeof(System.Boolean));
							break;
                        case Util.Styles.StyleAttributesEnum.VerticalText:
							valObj = fromString(val, typeof(System.Boolean));
							break;
                        case Util.Styles.StyleAttributesEnum.Margins:
							// Margins and Padding both use the Margins type converter.
							valObj = fromString(val, typeof(Margins));
							break;
                        case Util.Styles.StyleAttributesEnum.Padding:
							valObj = fromString(val, typeof(Margins));
							break;
                        case Util.Styles.StyleAttributesEnum.Border:
                            bdr = (Util.Styles.Borders.Border)createBorder(val);
                            valObj = bdr;
							break;
                        case Util.Styles.StyleAttributesEnum.AlignHorz:
                            valObj = fromString(val, typeof(Util.Styles.AlignHorzEnum));
							break;
                        case Util.Styles.StyleAttributesEnum.AlignVert:
                            valObj = fromString(val, typeof(Util.Styles.AlignVertEnum));
							break;
                        case Util.Styles.StyleAttributesEnum.AlignImage:
                            valObj = fromString(val, typeof(Util.Styles.AlignImageEnum));
							break;
                        case Util.Styles.StyleAttributesEnum.Spacing:
							valObj = fromString(val, typeof(System.Int32));
							break;
                        case Util.Styles.StyleAttributesEnum.Rotation:
                            valObj = fromString(val, typeof(Util.Styles.RotationEnum));
							break;
                        case Util.Styles.StyleAttributesEnum.BackColor2:
                            valObj = fromString(val, typeof(System.Drawing.Color));
							break;
                        case Util.Styles.StyleAttributesEnum.GradientStyle:
                            valObj = fromString(val, typeof(Util.Styles.GradientStyleEnum));
							break;
                        case Util.Styles.StyleAttributesEnum.HatchStyle:
                            valObj = fromString(val, typeof(Util.Styles.HatchStyleEnum));
							break;
					}
					// Attributes without a case here, or without a string converter, leave valObj
					// null and are not set on the style.
					if( valObj != null)
						style.SetAttribute( styleEnum, valObj );
				}
			}
			// Radii are applied only when a Border pair was parsed, to the same border object
			// passed to SetAttribute.
			if((bdr != null) && (rndStr.Length > 0))
			{
				createRounding(bdr, rndStr);
			}
		}

		/// <summary>
		/// Uses the value's TypeConverter with the invariant culture, so numbers, colors and fonts
		/// are written the same way on any machine. Falls back to ToString when no string
		/// conversion exists.
		/// </summary>
		internal string toString(object o)
		{
			TypeConverter conv = System.ComponentModel.TypeDescriptor.GetConverter(o);
			
			if (conv != null && conv.CanConvertTo(null, typeof(System.String)))
			{
				return (string)conv.ConvertTo(null, System.Globalization.CultureInfo.InvariantCulture, o, typeof(System.String));
			}
			else
			{
				return o.ToString();
			}
		}

		/// <summary>
		/// Mirror of toString. Returns null when the type has no converter from string, and
		/// populateStyle treats that as "skip".
		/// </summary>
		internal object fromString(string s, Type type)
		{
			TypeConverter conv = System.ComponentModel.TypeDescriptor.GetConverter(type);

			if (conv != null && conv.CanConvertFrom(null, typeof(System.String)))
			{
				return conv.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, s);
			}
			else
			{
				return null;
			}
		}

	}


	/// <summary>
	/// Serialized list of named styles. With an owner, it reads and writes the chart's own style
	/// context; without one, it uses a private context.
	/// </summary>
	internal class NamedStyleCollection : CollectionBase
	{
		private C1Chart m_owner;

		/// <summary>
		/// Drops the owner and switches to a fresh private context. The centered alignment defaults
		/// set by the parameterless constructor are not applied to it.
		/// </summary>
		internal void detachFromChart()
		{
			m_owner = null;
			m_styleContext = new baseStyleContext();
		}

		private baseStyleContext m_styleContext;
		/// <summary>
		/// With an owner, the chart's context is used. Otherwise the private one is used, which
		/// stays null for a collection built with an owner until detachFromChart runs.
		/// </summary>
		public baseStyleContext StyleContext
		{
			get
			{
				if( m_owner == null)
					return m_styleContext;
				return m_owner.StyleContext;
			}

		}

        private string baseStyleName = string.Empty;

		/// <summary>
		/// Creates the private context and centers vertical, horizontal and image alignment on its
		/// base style.
		/// </summary>
		public NamedStyleCollection()
		{
			m_styleContext = new baseStyleContext();
			Util.Styles.Style style = m_styleContext.GetBaseStyle();
            style.SetAttribute(Util.Styles.StyleAttributesEnum.AlignVert, Util.Styles.AlignVertEnum.Center);
            style.SetAttribute(Util.Styles.StyleAttributesEnum.AlignHorz, Util.Styles.AlignHorzEnum.Center);
            style.SetAttribute(Util.Styles.StyleAttributesEnum.AlignImage, Util.Styles.AlignImageEnum.Center);
		}

		public NamedStyleCollection( C1Chart owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Rebuilds the list from the current context. Styles named "Style..." that have no
		/// attributes are left out; every other style is wrapped as a live NamedStyle.
		/// </summary>
		public void SetStyles()
		{
			this.Clear();
			foreach( Util.Styles.Style ts in this.StyleContext.GetStyles() )
			{
                if (ts.HasAttributes() > 0 || !ts.GetName().StartsWith("Style"))
				{
					NamedStyle ns = new NamedStyle(ts.GetName(), ts );
					List.Add(ns);
				}
			}
		}

		/// <summary>
		/// Linear search by Name that returns the first match, or null when none matches.
		/// </summary>
		public NamedStyle this[ string name ]
		{
			get
			{
				int count = Count;
				for(int i=0; i<count; i++)
				{
					NamedStyle ns = (NamedStyle)List[i];
					if ( ns.Name == name)
						return ns;
				}
				return null;
			}
		}

		/// <summary>
		/// Rebuilds styles from the list in two passes. The first creates every named style and
		/// fills its attributes, so that every parent exists by name when the second pass links
		/// children to parents. A child listed before its parent would not find it in a single
		/// pass.
		/// </summary>
		public baseStyleContext GetStyles()
		{
			int count = Count;
			for(int i=0; i<count; i++)
			{
				NamedStyle ns = (NamedStyle)List[i];
				if (ns != null && ns.Name != null && ns.Name.Length > 0)
				{
					Util.Styles.Style ts = StyleContext.AddStyle(ns.Name);
					// On deserialized entries no style is wrapped, so StyleData returns the stored
					// text.
					ns.populateStyle(ns.StyleData, ts);
				}
			}

			for(int i=0; i<count; i++)
			{
				NamedStyle ns = (NamedStyle)List[i];
				if (ns != null && ns.ParentName != null && ns.ParentName.Length > 0)
				{
					Util.Styles.Style ts = StyleContext.GetStyle(ns.Name);
					Util.Styles.Style pts = StyleContext.GetStyle(ns.ParentName);
					ts.SetParent(pts, false);
				}
			}
			// initChart calls this on a bag built without an owner, where StyleContext and this
			// field are the same context.
			return m_styleContext;
		}
		
	}

	/// <summary>
	/// The class is used for serialization of chart properties.
	/// It should only be used by serialization and not by code accessing the chart.
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	internal class Chart2DPropBag : baseChartPropBag
	{
#pragma warning disable 414
        /// <summary>
        /// Reported only while there is no owner. With an owner, the getter returns the running
        /// assembly's file version instead.
        /// </summary>
        private string m_version = string.Empty;
		//
		// The owner is used while designing. During designer initialization, the serialization process fills
		// the _propBag, replacing the original contents. For this reason, the getter must return the contents
		// of the original chart, and hence the owner reference.
		//
		private C1Chart m_owner;

		/// <summary>
		/// Only the style collection is created; every other getter delegates to the owner, and
		/// values assigned to the setters are stored but not read back by those getters.
		/// </summary>
		public Chart2DPropBag(C1Chart owner)
		{
			m_owner = owner;
			m_namedStyles = new NamedStyleCollection(owner);
		}

		/// <summary>
		/// Creates empty containers for the deserializer to fill; initChart later reads these
		/// fields directly.
		/// </summary>
		public Chart2DPropBag() 
		{
			m_header = new Title();
			m_footer = new Title();
			m_legend = new Legend();
			m_chartArea = new AreaSerializer();
			m_alarmZones = new AlarmZonesCollection();
			m_axes = new AxesCollectionForSerialization();
			m_groups = new ChartGroupsCollectionForSerialization();
			m_labels = new LabelsCollection();
			m_namedStyles = new NamedStyleCollection();
			m_arrangement = new AutoLabelArrangement();
		}

		public override void  adjustSerializer(Serializer sz)
		{
			sz.NonPublic = true;
			sz.TargetTypes = "C1.Win.C1Chart";
		}

		#region Version
		[XmlAttribute()]
		[DefaultValue("")]
		public string Version 
		{
			get
			{
				if (m_owner != null)
				{
					return m_owner.getAssemblyFileVersionString();
				}
				return m_version;
			}
			set
			{
				m_version = value;
			}
		}

		#endregion Version

		//
		// Style within chart
		//
		NamedStyleCollection m_namedStyles;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1ChartBase.CollectionElementType(typeof(NamedStyle))]
		public NamedStyleCollection StyleCollection
		{
			get
			{
				// Every read clears and rebuilds the list from the current style context,
				// discarding earlier entries. There is no setter, so content serialization works
				// on this instance.
				m_namedStyles.SetStyles();    
				return m_namedStyles;
			}
		}

		//
		// Groups
		//
		private ChartGroupsCollectionForSerialization m_groups;

		/// <summary>
		/// Returns a serializable collection of ChartGroup objects.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1ChartBase.CollectionElementType(typeof(C1.Win.C1Chart.ChartGroup))]
		public ChartGroupsCollectionForSerialization ChartGroupsCollection
		{
			get 
			{
				if (m_owner != null)
				{
					// The owner's groups are converted into their serializable form on each read.
					return m_owner.ChartGroups.ChartGroupsCollection.serialGroups();
				}
				return m_groups;
			}
			set 
			{
				m_groups = value;
			}
		}

		//
		// Header/footer
		//
		private Title m_header;
		private Title m_footer;

		/// <summary>
		/// Gets header settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Title Header
		{
			get 
			{
				if (m_owner != null)
				{
					return m_owner.Header;
				}
				return m_header;
			}
			
			set 
			{
				m_header = value;
			}
		}
		
		/// <summary>
		/// Gets footer settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Title Footer
		{
			get 
			{
				if (m_owner != null)
				{
					return m_owner.Footer;
				}
				return m_footer;
			}
			set 
			{
				m_footer = value;
			}
		}	

		//
		// Legend
		//
		private Legend m_legend;

		/// <summary>
		/// Gets legend settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Legend Legend
		{
			get 
			{
				if (m_owner != null)
				{
					return m_owner.Legend;
				}
				return m_legend;
			}
			set 
			{
				m_legend = value;
			}
		}

		//
		// area serializing
		//
		private AreaSerializer m_chartArea;

		/// <summary>
		/// Gets chart area settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public AreaSerializer ChartArea
		{
			get 
			{
				if (m_owner != null)
				{
					// With an owner, returns the area's serialization object, which initChart
					// replaces wholesale on load instead of copying into.
					return m_owner.ChartArea._area.areaSerialization;
				}
				return m_chartArea;
			}
			set 
			{
				m_chartArea = value;
			}
		}


		//
		// Axes serializing
		//
		AxesCollectionForSerialization m_axes;

		/// <summary>
		/// Returns a collection of Axis objects.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1ChartBase.CollectionElementType(typeof(C1.Win.C1Chart.Axis))]
		public AxesCollectionForSerialization Axes
		{
			get 
			{
				if (m_owner != null)
				{
					return m_owner.ChartArea.Axes.serialAxes();
				}
				return m_axes;
			}
			set 
			{
				_ = m_axes[0];
				_ = m_axes[1];
				_ = m_axes[2];
				m_axes =value;
			}
		}


		//
		// Alarm Zones serializing
		//
		private AlarmZonesCollection m_alarmZones;

		/// <summary>
		/// Returns the AlarmZones property value if the object has
		/// been initialized or
		/// a newly constructed AlarmZones object otherwise.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1ChartBase.CollectionElementType(typeof(C1.Win.C1Chart.AlarmZone))]
		public AlarmZonesCollection AlarmZones
		{
			get 
			{
				if (m_owner != null)
				{
					return m_owner.ChartArea._area.PlotArea.AlarmZones;
				}
				return m_alarmZones;
			}
			set 
			{
				m_alarmZones = value;
			}
		}	

		//
		// Label serialization
		//
		LabelsCollection m_labels;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1ChartBase.CollectionElementType(typeof(C1.Win.C1Chart.Label))]
		public LabelsCollection LabelsCollection
		{
			get 
			{
				if (m_owner != null)
				{
					return m_owner.ChartLabels.LabelsCollection;
				}
				return m_labels;
			}

			set 
			{
				m_labels = value;
			}

		}

		AutoLabelArrangement m_arrangement;

		/// <summary>
		/// Gets chart labels settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AutoLabelArrangement AutoLabelArrangement
		{
			get 
			{
				if (m_owner != null)
				{
					return m_owner.ChartLabels.AutoArrangement;
				}
				return m_arrangement;
			}

			set 
			{
				m_arrangement = value; 
			} 
		}

		/// <summary>
		/// Called by component-model serialization: the arrangement is written only when it exists
		/// and differs from its defaults.
		/// </summary>
		public bool ShouldSerializeAutoLabelArrangement()
		{
			AutoLabelArrangement al = AutoLabelArrangement;
			if (al != null && !al.IsDefault())
			{
				return true;
			}
			return false;
		}

        //
        //visual effects
        //
        private bool m_useAntiAliasedText;
        /// <summary>
        /// Gets or sets whether chart text must be drawn using anti-aliasing.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseAntiAliasedText
        {
            get
            {
                // Like the other visual-effect properties, reports the owner's live value when
                // present; otherwise it reports the value stored during deserialization.
                if (m_owner != null)
                {
                    return m_owner.UseAntiAliasedText;
                }
                return m_useAntiAliasedText;
            }

            set
            {
                m_useAntiAliasedText = value;
            }
        }

        private bool m_useAntiAliasedGraphics;
        /// <summary>
        /// Gets or sets whether the chart must be drawn using anti-aliasing.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseAntiAliasedGraphics
        {
            get
            {
                if (m_owner != null)
                {
                    return m_owner.UseAntiAliasedGraphics;
                }
                return m_useAntiAliasedGraphics;
            }
            set
            {
                m_useAntiAliasedGraphics = value;
            }
        }

        private bool m_useGrayscale;
        /// <summary>
        /// Gets or sets whether chart must be drawn in grayscale.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool UseGrayscale
        {
            get
            {
                if (m_owner != null)
                {
                    return m_owner.UseGrayscale;
                }
                return m_useGrayscale;
            }
            set
            {
                m_useGrayscale = value;
            }
        }

        private bool m_groupReversedDraw;
        /// <summary>
        /// Gets or sets whether to draw series with groups in the reversed order.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool GroupReversedDraw
        {
            get
            {
                if (m_owner != null)
                {
                    return m_owner.ChartGroups.ReversedDraw;
                }
                return m_groupReversedDraw;
            }
            set
            {
                m_groupReversedDraw = value;
            }
        }

        private ColorGeneration m_colorGeneration = ColorGeneration.Custom;
        /// <summary>
        /// Gets or sets the color generation method used for series.
        /// </summary>
        [DefaultValue(ColorGeneration.Custom)]
        [XmlAttribute()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ColorGeneration ColorGeneration
        {
            get
            {
                if (m_owner != null)
                {
                    return m_owner.ColorGeneration;
                }
                return m_colorGeneration;
            }
            set
            {
                m_colorGeneration = value;
            }
        }

        private string m_visualEffectsData = string.Empty;
        /// <summary>
        /// Gets or sets the setting of all visual effects.
        /// </summary>
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string VisualEffectsData
        {
            get
            {
                if (m_owner != null)
                {
                    return m_owner.VisualEffectsData;
                }
                return m_visualEffectsData;
            }
            set
            {
                m_visualEffectsData = value;
            }
        }

        /// <summary>
        /// Initializes chart's properties from the specified property bag.
        /// </summary>
        /// <param name="b">Specifies the property bag.</param>
		protected override void initChart(baseChartPropBag b)
		{
			// Runs on the owner's bag with the deserialized bag as its argument; any other bag
			// type leaves the chart unchanged. Most values are read from that bag's fields
			// directly, but a few go through its getters, which return the stored fields because
			// that bag has no owner.
			Chart2DPropBag cb = null;
			if (b is Chart2DPropBag)
				cb = (Chart2DPropBag) b;
			else return;
            
			// Batch update brackets all the assignments below and is closed by EndBatchUpdate at
			// the end.
			m_owner.StartBatchUpdate();
            m_owner.UseAntiAliasedText = cb.m_useAntiAliasedText;
            m_owner.UseAntiAliasedGraphics = cb.m_useAntiAliasedGraphics;
            m_owner.UseGrayscale = cb.m_useGrayscale;
            m_owner.VisualEffectsData = cb.VisualEffectsData;
            m_owner.ChartGroups.ReversedDraw = cb.GroupReversedDraw;
            m_owner.ColorGeneration = cb.ColorGeneration;

			m_owner.Header.m_title.fromOther(cb.m_header.m_title);
			m_owner.Footer.m_title.fromOther(cb.m_footer.m_title);
			m_owner.Legend.m_legend.fromOther(cb.m_legend.m_legend);

			// The chart area object is replaced outright, while the other sections are copied with
			// fromOther.
			m_owner.ChartArea._area.areaSerialization = cb.ChartArea;
			m_owner.ChartArea._area.PlotArea.AlarmZones.fromOther(cb.m_alarmZones);
			
			// Axes map by position: 0 to X, 1 to Y, 2 to Y2. Missing entries leave the existing
			// axis unchanged, and extra ones are ignored.
			int axisCount = cb.m_axes.Count;
			if (axisCount >= 1) 
			{
				m_owner.ChartArea._area.AxisX.fromOther(cb.m_axes[0]._axis);				
			}
			if (axisCount >= 2) 
			{
				m_owner.ChartArea._area.AxisY.fromOther(cb.m_axes[1]._axis);				
			}
			if (axisCount >= 3) 
			{
				m_owner.ChartArea._area.AxisY2.fromOther(cb.m_axes[2]._axis);				
			}
			
			// The style context is replaced only when saved styles exist; otherwise the chart
			// keeps its current context.
			if(cb.m_namedStyles.Count > 0)
			{
				m_owner.StyleContext = cb.m_namedStyles.GetStyles();
			}
			// Runs after the style context has been replaced, so the axis chart styles end up
			// without a border whatever the loaded data held.
			m_owner.ChartArea._area.AxisX.m_ChartStyle.Border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.None;
			m_owner.ChartArea._area.AxisY.m_ChartStyle.Border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.None;
			m_owner.ChartArea._area.AxisY2.m_ChartStyle.Border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.None;

			// Only the first two groups are copied, by position.
			if (cb.m_groups.Count >= 1) 
			{
				m_owner.ChartGroups.m_groups[0].fromOther(cb.m_groups[0]);
			}
			if (cb.m_groups.Count >= 2) 
			{
				m_owner.ChartGroups.m_groups[1].fromOther(cb.m_groups[1]);
			}

			m_owner.ChartLabels.LabelsCollection.fromOther(cb.m_labels);
			m_owner.ChartLabels.AutoArrangement.fromOther(cb.m_arrangement);

            // Must follow the label copy, because label images are attached by label index.
            LoadImages();

            // To prevent invalidation we should check whether new value is different from the old one
            if(m_owner.BackColor != m_owner.Style.BackColor)
                m_owner.BackColor = m_owner.Style.BackColor;
            if (m_owner.ForeColor != m_owner.Style.ForeColor)
                m_owner.ForeColor = m_owner.Style.ForeColor;
            if (m_owner.Font != m_owner.Style.Font)
                m_owner.Font = m_owner.Style.Font;

			// Closes the batch update opened at the start of initChart.
			m_owner.EndBatchUpdate();
		}

        /// <summary>
        /// Pairs the owner's pending images with their names by index. The arrays are cleared
        /// afterwards in every case, so they are applied once at most; a length mismatch applies
        /// none.
        /// </summary>
        private void LoadImages()
        {
            Image[] images = m_owner._images;
            string[] imageNames = m_owner._imageNames;
            if (images != null && imageNames != null && images.Length == imageNames.Length)
            {
                for(int i = 0; i < images.Length; i++)
                {
                    switch (imageNames[i])
                    {
                        case "Header":
                            m_owner.Header.Image = images[i];
                            break;
                        case "Footer":
                            m_owner.Footer.Image = images[i];
                            break;
                        default:
                            // A name such as "Label3" loses its first five characters, giving
                            // index 3. A bad number or index is caught, and that image is dropped.
                            if (imageNames[i].StartsWith("Label"))
                            {
                                try
                                {
                                    int labelIndex = int.Parse(imageNames[i].Remove(0, 5));
                                    m_owner.ChartLabels[labelIndex].Image = images[i];
                                }
                                catch
                                {
                                }
                            }
                            break;
                    }
                }
            }
            m_owner._images = null;
            m_owner._imageNames = null;
        }

        /// <summary>
        /// Sets the owner's batch-update counter straight to zero instead of decrementing it,
        /// discarding any nesting still open when loading ends.
        /// </summary>
        protected override void endLoad()
		{
			if( m_owner != null)
			{
				m_owner.m_batchUpdateCount = 0;
			}
		}
	}
}
#pragma warning restore 414
