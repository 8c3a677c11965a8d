/*
 * Flattens a ChartDataSeries into a plain object whose public properties can be written out, and
 * writes such an object back into a series. The constructor reads a series: point arrays become
 * delimited strings through the internal _x to _y3 properties, the five data types and the five
 * data field names each become one ';'-joined string, and data-label settings are copied into the
 * DL fields. SetChartDataSeries runs the reverse path, parsing those strings back and re-linking
 * the styles, fill style and histogram to the target series. DefaultValue attributes and the
 * ShouldSerialize methods keep unchanged settings out of the output.
 */
namespace C1.Win.C1Chart
{
	using System;
	using System.Xml.Serialization;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Win.C1ChartBase;

	/// <summary>
	/// Summary description for DataSeriesSerializer.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal class DataSeriesSerializer
	{
		/// <summary>
		/// Constructor for DataSeriesSerializer.
		/// </summary>
		public DataSeriesSerializer()
		{
		}

		/// <summary>
		/// Constructor for DataSeriesSerializer.
		/// </summary>
		/// <param name="cds">ChartDataSeries</param>
		public DataSeriesSerializer(ChartDataSeries cds)
		{
			// A null series leaves every field at its initializer default.
			if(cds == null)
				return;
			m_seriesName = cds.m_label; 
			m_fitType = cds.m_fitType;
			m_lineStyle = cds.m_lstyle;
			m_symStyle = cds.m_sstyle;
			m_offset = cds.m_offset;
			m_legendEntry = cds.m_legendEntry;
			m_seriesDisplay = cds.m_seriesDisplay;

			m_enumerated = cds.m_enumerated;

			ChartPointData cpd = cds.m_cpdata;
			// Point arrays and their types are captured only when the series has point data and
			// does not exclude it from persistence; otherwise X to Y3 and DataTypes stay empty.
			if(cpd != null && !cds._excludeDataPersistence)
			{
				this._x = cpd.m_xData;
				this._y = cpd.m_yData;
				this._y1 = cpd.m_y1Data;			
				this._y2 = cpd.m_y2Data;
				this._y3 = cpd.m_y3Data;
				getTypes(cpd);
			}
			getDataFields(cds);

			// Only a string tag can be kept; any other tag object is dropped and Tag stays empty.
			if(cds.m_tag is String)
				m_tag = (String)cds.m_tag;

			m_tt = cds.m_tt;
			m_ttl = cds.m_ttl;
			m_fstyle = cds.m_fstyle;
			m_plotFilter = cds.m_plotFilter;
			m_filterMethod = cds.m_filterMethod;
			m_histogram = cds.m_histogram;
			if(cds.m_dlabel != null)
			{
				m_dl_visible = cds.m_dlabel.Visible;
				m_dl_text = cds.m_dlabel.Text;
				m_dl_offset = cds.m_dlabel.Offset;
				m_dl_compass = cds.m_dlabel.Compass;
				m_dl_filter = cds.m_dlabel.Filter;
				m_dl_connected = cds.m_dlabel.Connected;
				// A style name is recorded only for a specialized style, so a default style is
				// written as the empty string, matching the DLStyle default.
				if(cds.m_dlabel._style.isSpecialized())
					m_dl_style = cds.m_dlabel.StyleName;
				else
					m_dl_style = "";
			}
		}

		/// <summary>
		/// Writes the stored settings into an existing series, the reverse of the constructor; a
		/// null target is ignored.
		/// </summary>
		public void SetChartDataSeries(ChartDataSeries cds)
		{
			if(cds == null)
				return;

			cds.m_label = m_seriesName;
			cds.m_fitType = m_fitType;
			cds.m_lstyle = m_lineStyle;
			// Deserialized styles arrive without an owner, so each one's notify link is pointed at
			// the series that now holds it.
			if(cds.m_lstyle != null)
				cds.m_lstyle.m_notify = cds;
			cds.m_sstyle = m_symStyle;
			if(cds.m_sstyle != null)
				cds.m_sstyle.m_notify = cds;
			cds.m_offset = m_offset;
			cds.m_seriesDisplay = m_seriesDisplay;
			cds.m_legendEntry = m_legendEntry;

			cds.m_enumerated = m_enumerated;

			ChartPointData cpd = cds.m_cpdata;
			// The target series' own point data and exclusion flag decide whether arrays and types
			// are restored, mirroring the check made when reading.
			if(cpd != null && !cds._excludeDataPersistence)
			{
				cpd.m_xData = this._x;
				cpd.m_yData = this._y;
				cpd.m_y1Data = this._y1;
				cpd.m_y2Data = this._y2;
				cpd.m_y3Data = this._y3;
				setTypes(cpd);
			}

			setDataFields(cds);

			// An empty tag leaves the series' existing tag untouched rather than clearing it.
			if(m_tag.Length != 0)
				cds.m_tag = m_tag;

			cds.m_tt = m_tt;
			cds.m_ttl = m_ttl;
			// A missing fill style keeps the series' current one; a supplied one gets its parent
			// set to this series.
			if(m_fstyle != null)
			{
				cds.m_fstyle = m_fstyle;
				cds.m_fstyle._parent = cds;
			}
			cds.m_plotFilter = m_plotFilter;
			cds.m_filterMethod = m_filterMethod;
			// Label fields are set directly on the inner label, and InitDataLabel runs only after
			// all of them are in place.
			if(cds.m_dlabel != null)
			{
				cds.m_dlabel._label.m_visible = m_dl_visible;
				cds.m_dlabel.m_text2 = m_dl_text;
				cds.m_dlabel._label.m_offset = m_dl_offset;
				cds.m_dlabel._label.m_lcompass = m_dl_compass;
				cds.m_dlabel.StyleName = m_dl_style;
				cds.m_dlabel.Filter = m_dl_filter;
				cds.m_dlabel.Connected = m_dl_connected;

				cds.InitDataLabel();
			}
			// A histogram absent from the input is replaced by a new one, and either way it is
			// linked back to this series.
			cds.m_histogram = m_histogram == null ? new ChartHistogram() : m_histogram; 
			cds.m_histogram.m_series = cds;			
		}

		/// <summary>
		/// Drops a leading System. from the type name, so System.Double is stored as Double.
		/// </summary>
		private string typeToString(Type t)
		{
			string s = t.ToString();
			if(s.StartsWith(sysPrefix))
				s = s.Substring(sysPrefix.Length);
			return s;
		}
		private void setDataFields(ChartDataSeries cds)
		{
			// Applied only when the string splits into exactly five parts, one each for X, Y, Y1,
			// Y2 and Y3 in that order; ";;;;" gives five empty names, while a four-part string is
			// ignored.
			if(m_dataFields != null && !m_dataFields.Equals(string.Empty))
			{
				string[] list = m_dataFields.Split(';');
				if(list.Length == 5)
				{
					cds.X.m_dataField = list[0];
					cds.Y.m_dataField = list[1];
					cds.Y1.m_dataField = list[2];
					cds.Y2.m_dataField = list[3];
					cds.Y3.m_dataField = list[4];
				}
			}
		}
		private void getDataFields(ChartDataSeries cds)
		{
			// Joins the five field names in X, Y, Y1, Y2, Y3 order; null names concatenate as
			// empty, giving ";;;;" when none are bound.
			m_dataFields = cds.X.m_dataField + ";" +
				cds.Y.m_dataField + ";" + cds.Y1.m_dataField + ";" +
				cds.Y2.m_dataField + ";" + cds.Y3.m_dataField;
		}

		/// <summary>
		/// Reverses typeToString: a name without a dot such as Double becomes System.Double, while
		/// a dotted name goes to Type.GetType unchanged, which yields null when the type is not
		/// found.
		/// </summary>
		private Type stringToType(string ts)
		{
			// make life easier for user: leave off "System.Double", etc
			string t = ts;
			if(t.IndexOf('.') < 0)
				t = sysPrefix + ts;
			return Type.GetType(t);
		}
		private void setTypes(ChartPointData cpd)
		{
			if(m_types != null && !m_types.Equals(string.Empty))
			{
				string[] la = m_types.Split(';');
				// Entries beyond the length of the type array are skipped, and slots with no entry
				// keep their current type.
				for(int i = 0; i < la.Length; i++)
				{
					if(i < cpd.m_dataTypes.Length)
						cpd.m_dataTypes[i] = stringToType(la[i]);
				}
			}
		}
		private void getTypes(ChartPointData cpd)
		{
			// Reads indexes 0 to 4, so the point data must carry at least five types.
			Type[] ta = cpd.m_dataTypes;
			m_types = typeToString(ta[0]) + ";" +
				typeToString(ta[1]) + ";" + typeToString(ta[2]) + ";" +
				typeToString(ta[3]) + ";" + typeToString(ta[4]);
		}

		/// <summary>
		/// Written as an XML attribute and omitted when it equals Line.
		/// </summary>
		[XmlAttribute, DefaultValue(FitTypeEnum.Line)]
		public FitTypeEnum FitType 
		{
			get {return m_fitType;}
			set {m_fitType = value;}
		}

		public ChartLineStyle LineStyle
		{
			get { return m_lineStyle; }
			set { m_lineStyle = value; }
		}
		public ChartSymbolStyle SymbolStyle
		{
			get { return m_symStyle; }
			set { m_symStyle = value; }
		}

		public string SeriesLabel
		{
			get { return m_seriesName; }
			set { m_seriesName = value; }
		}

		[XmlAttribute, DefaultValue(0)]
		public int Offset
		{
			get { return m_offset; }
			set { m_offset = value; }
		}

		[DefaultValue(SeriesDisplayEnum.Show)]
		public SeriesDisplayEnum Display
		{
			get { return m_seriesDisplay; }
			set { m_seriesDisplay = value; }
		}

		[DefaultValue(true)]
		public bool LegendEntry
		{
			get { return m_legendEntry; }
			set { m_legendEntry = value; }
		}
		[DefaultValue("")]
		public string X
		{
			get { return m_x; }
			set { m_x = value; }
		}
		[DefaultValue("")]
		public string Y
		{
			get { return m_y; }
			set { m_y = value; }
		}
		[DefaultValue("")]
		public string Y1
		{
			get { return m_y1; }
			set { m_y1 = value; }
		}
		[DefaultValue("")]
		public string Y2
		{
			get { return m_y2; }
			set { m_y2 = value; }
		}
		[DefaultValue("")]
		public string Y3
		{
			get { return m_y3; }
			set { m_y3 = value; }
		}

		public string DataTypes
		{
			get { return m_types; }
			set { m_types = value; }
		}

		[DefaultValue(";;;;")]
		public string DataFields
		{
			get { return m_dataFields; }
			set { m_dataFields = value; }
		}

		[DefaultValue("")]
		public string Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		[DefaultValue("")]
		public string TooltipText
		{
			get { return m_tt; }
			set { m_tt = value; }
		}		
		
		[DefaultValue("")]
		public string TooltipTextLegend
		{
			get { return m_ttl; }
			set { m_ttl = value; }
		}		

		

		public FillStyle FillStyle
		{
			get { return m_fstyle; }
			set{ m_fstyle = value; }
		}

		/// <summary>
		/// Lets serializers that honour the ShouldSerialize naming pattern skip a missing or
		/// default fill style.
		/// </summary>
		public bool ShouldSerializeFillStyle()
		{
			return m_fstyle != null && !m_fstyle.IsDefault;
		}


		public ChartHistogram Histogram
		{
			get { return m_histogram; }
			set { m_histogram = value; }
		}
		/// <summary>
		/// Same rule for the histogram: written only when present and not default.
		/// </summary>
		public bool ShouldSerializeHistogram()
		{
			return m_histogram != null && !m_histogram.IsDefault; 
		}


		[DefaultValue(1)]
		public int PlotFilter
		{
			get { return m_plotFilter; }
			set { m_plotFilter = value; }
		}
		[DefaultValue(PlotFilterMethodEnum.None)]
		public PlotFilterMethodEnum PlotFilterMethod
		{
			get { return m_filterMethod; }
			set { m_filterMethod = value; }
		}

		[ DefaultValue(false)]
		public bool AutoEnumerate
		{
			get { return m_enumerated; }
			set { m_enumerated = value; }
		}



		/// <summary>
		/// Point arrays travel as text, with ';' passed to the shared helper as the separator.
		/// </summary>
		private string daToString(double[] da)
		{
			return baseChartUtils.DoubleArrayToString(da, ';');
		}

		private double[] stringToDA(string ds)
		{
			return baseChartUtils.StringToDoubleArray(ds, ';');
		}

		/// <summary>
		/// Each get parses the stored string again and each set replaces it, so the arrays live
		/// only in text form; being internal, these accessors stay out of the public properties,
		/// while X to Y3 carry the text.
		/// </summary>
		internal double[] _x
		{
			get { return stringToDA(m_x); }
			set { m_x = daToString(value); }
		}
		internal double[] _y
		{
			get { return stringToDA(m_y); }
			set { m_y = daToString(value); }
		}
		internal double[] _y1
		{
			get { return stringToDA(m_y1); }
			set { m_y1 = daToString(value); }
		}
		internal double[] _y2
		{
			get { return stringToDA(m_y2); }
			set { m_y2 = daToString(value); }
		}
		internal double[] _y3
		{
			get { return stringToDA(m_y3); }
			set { m_y3 = daToString(value); }
		}

		FitTypeEnum m_fitType;

		ChartLineStyle m_lineStyle;

		ChartSymbolStyle m_symStyle;

		/// <summary>
		/// This initial value matches the DefaultValue on LegendEntry, so an unchanged flag is left
		/// out of the output.
		/// </summary>
		bool m_legendEntry = true;
		string m_seriesName;
		int m_offset;
		string m_x = String.Empty;
		string m_y = String.Empty;
		string m_y1 = String.Empty;
		string m_y2 = String.Empty;
		string m_y3 = String.Empty;
		string m_types = String.Empty;
		/// <summary>
		/// Any series read through the constructor replaces this with a string of at least four
		/// separators.
		/// </summary>
		string m_dataFields = String.Empty;
		string m_tag = String.Empty;
		string m_tt = String.Empty, m_ttl = String.Empty;

		SeriesDisplayEnum m_seriesDisplay;

		/// <summary>
		/// Prefix stripped by typeToString and restored by stringToType.
		/// </summary>
		const string sysPrefix = "System.";

		private FillStyle m_fstyle;

		int m_plotFilter = 1;
		PlotFilterMethodEnum m_filterMethod;
		
		ChartHistogram m_histogram;

		bool m_enumerated;

		/// <summary>
		/// Data-label settings are copied out only when the source series has a data label; each
		/// initial value here matches the DefaultValue attribute on its DL property.
		/// </summary>
		bool m_dl_visible = false;
		string m_dl_text = "";
		int m_dl_offset = 0;
		LabelCompassEnum m_dl_compass = LabelCompassEnum.East;
		string m_dl_style = "";
		int m_dl_filter = 1;
		bool m_dl_connected = false;
		[DefaultValue(false)]
		public bool DLVisible
		{
			get{return m_dl_visible;}
			set{m_dl_visible = value;}
		}
		[DefaultValue("")]
		public string DLText
		{
			get{return m_dl_text;}
			set{m_dl_text = value;}
		}
		[DefaultValue(0)]
		public int DLOffset
		{
			get{return m_dl_offset;}
			set{m_dl_offset = value;}
		}
		[DefaultValue(LabelCompassEnum.East)]
		public LabelCompassEnum DLCompass
		{
			get{return m_dl_compass;}
			set{m_dl_compass = value;}
		}
		[DefaultValue("")]
		public string DLStyle
		{
			get{return m_dl_style;}
			set{m_dl_style = value;}
		}
		[DefaultValue(1)]
		public int DLFilter
		{
			get{return m_dl_filter;}
			set{m_dl_filter = value;}
		}
		[DefaultValue(false)]
		public bool DLConnected
		{
			get{return m_dl_connected;}
			set{m_dl_connected = value;}
		}
	}
}
