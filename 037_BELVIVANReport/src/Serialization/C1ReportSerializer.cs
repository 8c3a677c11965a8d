namespace BELVIVAN.Report.Serialization
{
	using BELVIVAN.Document.Serialization;
	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// Serializer for report layouts. Every instance shares one static alias table, so all of them
	/// map element types to the same tag names and numbers.
	/// </summary>
	internal class C1ReportSerializer : C1Serializer
	{
		#region fields

		private const string c_CustomFieldsAssembly_4 = "c1.win.flexreport.customfields.4";
		private const string c_CustomFieldsAssembly_45 = "c1.win.flexreport.customfields.4.5";
		private const string c_CustomFieldsAssembly_5 = "c1.win.flexreport.customfields.5";
		private const string c_CustomFieldsAssembly_6 = "c1.win.flexreport.customfields.6";

		/// <summary>
		/// Filled once, in the static constructor.
		/// </summary>
		private static readonly List<string> s_AllCustomFieldsAssemblies = new List<string>();
		private static TypeAliases s_Aliases = new TypeAliases();

		/// <summary>
		/// Both flags default to true, so images and subreports are written into the XML unless
		/// turned off.
		/// </summary>
		private bool _embedImages = true;
		private bool _embedSubReports = true;
		private IList<XmlNodeWrapperBase> _reportNodes;
		private int _pictureCounter;

		#endregion fields

		#region ctor

		static C1ReportSerializer()
		{
			s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_4);
			s_AllCustomFieldsAssemblies.Add(c_CustomFieldsAssembly_45);

			// Each type is registered with a tag name and a number. These identify element types
			// in saved layouts, so existing entries should keep their values. The numbers are not
			// in ascending order, and 23, 29–31 and 38 are not registered here.
			s_Aliases.RegisterTypeAlias(typeof(FlexReport), "Report", 1);
			s_Aliases.RegisterTypeAlias(typeof(DataSource), "DataSource", 2);
			s_Aliases.RegisterTypeAlias(typeof(ReportParameter), "ReportParameter", 3);
			s_Aliases.RegisterTypeAlias(typeof(Section), "Section", 4);
			s_Aliases.RegisterTypeAlias(typeof(SubSection), "SubSection", 5);
			s_Aliases.RegisterTypeAlias(typeof(Field), "Field", 6);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.C1SolidBrush), "Solid", 7);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.LineShape), "LineShape", 8);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.IsoscelesTriangleShape), "IsoscelesTriangle", 9);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.RightTriangleShape), "RightTriangle", 10);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.RectangleShape), "Rectangle", 11);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.EllipseShape), "Ellipse", 12);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.ArcShape), "Arc", 13);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.PieShape), "Pie", 14);
			s_Aliases.RegisterTypeAlias(typeof(Group), "Group", 15);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.C1LinearBrush), "Linear", 16);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.C1RadialBrush), "Radial", 17);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.GradientStop), "GradientStop", 18);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.Line), "Line", 19);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.Border), "Border", 20);
			s_Aliases.RegisterTypeAlias(typeof(BarCodeField), "BarCodeField", 21);
			s_Aliases.RegisterTypeAlias(typeof(ImageField), "ImageField", 22);
			s_Aliases.RegisterTypeAlias(typeof(CalculatedField), "CalculatedField", 24);
			// This name string holds two comma-separated names for the one type.
			s_Aliases.RegisterTypeAlias(typeof(SortDefinition), "SortDefinition,SortExpression", 25);
			s_Aliases.RegisterTypeAlias(typeof(ReportLabeledValue), "ReportLabeledValue", 26);
			s_Aliases.RegisterTypeAlias(typeof(TextField), "TextField", 27);
			s_Aliases.RegisterTypeAlias(typeof(ParagraphField), "ParagraphField", 32);
			s_Aliases.RegisterTypeAlias(typeof(ShapeField), "ShapeField", 33);
			s_Aliases.RegisterTypeAlias(typeof(SubreportField), "SubreportField", 34);
			s_Aliases.RegisterTypeAlias(typeof(CheckBoxField), "CheckBoxField", 35);
			s_Aliases.RegisterTypeAlias(typeof(CheckMark), "CheckMark", 36);
			s_Aliases.RegisterTypeAlias(typeof(Watermark), "Watermark", 39);
			// The tag name here differs from the type name.
			s_Aliases.RegisterTypeAlias(typeof(ReportParameterValue), "SubreportParameterValue", 40);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.BarcodeOptions), "BarcodeOptions", 28);
			s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetBookmark), "ReportLinkTargetBookmark", 41);
			s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetUrl), "ReportLinkTargetUrl", 42);
			s_Aliases.RegisterTypeAlias(typeof(ParagraphText), "ParagraphText", 43);
			s_Aliases.RegisterTypeAlias(typeof(RtfField), "RtfField", 37);
#if REPORT_CHART // the chart fields' types: with -p:ReportChartTrial037=true
			s_Aliases.RegisterTypeAlias(typeof(FlexChartField), "FlexChartField", 44);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Report.Chart.Series), "FlexChartSeries", 45);
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Report.Chart.DataGroup), "FlexChartDataGroup", 46);
#endif
			s_Aliases.RegisterTypeAlias(typeof(ReportLinkTargetScript), "ReportLinkTargetScript", 47);
			s_Aliases.RegisterTypeAlias(typeof(SortDirection), "SortDirection", 48);
#if REPORT_CHART
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Report.Chart.TrendLine), "FlexChartTrendLine", 49);
#endif
			s_Aliases.RegisterTypeAlias(typeof(BELVIVAN.Document.PolygonShape), "Polygon", 50);
		}

		public C1ReportSerializer()
		{
			// The static constructor has finished before the first instance is created, so the
			// shared table is always fully registered here.
			this.Aliases = s_Aliases;
		}

		#endregion ctor

		#region object model

		/// <summary>
		/// Gets of sets a value indicating whether the report serializer should embed images in the XML.
		/// </summary>
		public bool EmbedImages
		{
			get { return _embedImages; }
			set { _embedImages = value; }
		}

		/// <summary>
		/// Gets of sets a value indicating whether the report serializer should embed external subreports in the XML.
		/// </summary>
		public bool EmbedSubReports
		{
			get { return _embedSubReports; }
			set { _embedSubReports = value; }
		}

		/// <summary>
		/// Nodes that ReadSubreport searches to resolve subreports stored by name. When this is
		/// null, every name reference reads back as null.
		/// </summary>
		public IList<XmlNodeWrapperBase> ReportNodes
		{
			get
			{
				return _reportNodes;
			}
			set
			{
				_reportNodes = value;
			}
		}

		/// <summary>
		/// Reset to zero at the start of every serialize and deserialize run.
		/// </summary>
		public int PictureCounter
		{
			get
			{
				return _pictureCounter;
			}
			set
			{
				_pictureCounter = value;
			}
		}

		/// <summary>
		/// Casts the base root object. A root object of any other type throws InvalidCastException,
		/// and a null root gives null.
		/// </summary>
		public new FlexReport RootObject
		{
			get { return (FlexReport)base.RootObject; }
		}

		#endregion object model

		#region overrides

		protected override Assembly LoadAssembly(string assemblyName)
		{
			return base.LoadAssembly(assemblyName);
		}

		protected override void InitSerialize()
		{
			base.InitSerialize();
			// Restarts the count so that a reused serializer does not carry numbering over from an
			// earlier run.
			_pictureCounter = 0;
		}

		protected override void InitDeserialize()
		{
			base.InitDeserialize();
			_pictureCounter = 0;
		}

		#endregion overrides

		// Helper classes

		public abstract class LineSerializer : IC1Serializable
		{
			/// <summary>
			/// Must be set before Serialize or Deserialize is called. Both calls read and write
			/// this line through the props table.
			/// </summary>
			public BELVIVAN.Document.Line Line;

			#region IC1Serializable Members

			/// <summary>
			/// Derived types choose the property table. It is fetched again on every Serialize and
			/// Deserialize call.
			/// </summary>
			internal abstract BELVIVAN.Document.Line.PropsTable GetPropsTable();

			public void Serialize(C1WriterBase writer)
			{
				GetPropsTable().Serialize(writer, this.Line);
			}

			public void Deserialize(C1ReaderBase reader)
			{
				GetPropsTable().Deserialize(reader, this.Line);
			}

			/// <summary>
			/// Empty because all reading is done in Deserialize through the props table.
			/// </summary>
			public void ReadProp(C1ReaderBase reader)
			{
			}

			#endregion IC1Serializable Members
		}
	}
}
