#if CLR2
#pragma warning disable 109
#endif
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using Drawing = System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Security;
using System.Security.Permissions;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.Legacy;
using C1.Win.FlexReport.Rendering;
using C1.Win.Document;
using C1.Win.Document.Designers;
using C1.Win.Document.Rendering;
using C1.Win.Document.Serialization;
using C1.Win.Interop;
using C1.Util.Licensing;
using SmartAssembly.Attributes;


namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a chart field.
	/// </summary>
	[TypeConverter(typeof(C1.Win.FlexReport.Design.ChartFieldTypeConverter))]
	public class ChartField : FieldBase
	{
		#region ** c-tors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.FlexReport.ChartField"/> class.
		/// </summary>
		public ChartField()
		{
			Init();
		}
		
		#endregion

		#region ** render methods

		private Image CreateChartImage(double width, double height)
		{
			return ChartRenderer.RenderAsImage(this, width, height);
		}

		private void InitStyle()
		{
			var key = new ChartStyleKey();
			BuildStyleKey(key);
			m_StyleCache.BuildStyle(key);
		}

		private class ChartStyleKey : StyleKey
		{			
			public override void BuildStyle(Style style)
			{
			    base.BuildStyle(style);
			    style.ImageAlign = ImageAlign.StretchImage;
			}
		}

		private FieldBrickBase BuildImageBrick()
		{
			var result = new ImageBrick(this) { RenderObject = new RenderImage() };
			result.RenderFragment = new RenderImageFragment(result.RenderObject);
			result.SplitHorzBehavior = SplitHorzBehavior;
			result.SplitVertBehavior = SplitVertBehavior;
			result.ForcePageBreak = ForcePageBreak;
			if (m_StyleCache.Style == null) InitStyle();
			result.RenderObject.Style.Parents = m_StyleCache.Style;
			result.Bounds = m_RenderBounds;
			using (var image = CreateChartImage(result.ClientWidth, result.ClientHeight))
				result.RenderObject.Image = new C1Image(image);
			return result;
		}

		private FieldBrickBase BuildErrorMessageBrick(Exception ex)
		{
			var result = new TextBrick(this) { RenderObject = new RenderValue() };
			result.RenderFragment = new RenderValueFragment((RenderValue)result.RenderObject);
			result.SplitHorzBehavior = SplitHorzBehavior;
			result.SplitVertBehavior = SplitVertBehavior;
			if (m_StyleCache.Style == null) InitStyle();
			result.RenderObject.Style.Parents = m_StyleCache.Style;
			((RenderValue)result.RenderObject).SetValue(null, string.Format("{0}\r\n\r\n{1}", ex.Message, ex.StackTrace), null);
			result.Bounds = m_RenderBounds;
			return result;
		}

		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			FieldBrickBase result;
			try
			{
				result = BuildImageBrick();
			}
			catch (Exception ex)
			{
				result = BuildErrorMessageBrick(ex);
			}
			subSectionBrick.RenderObject.ChildObjects.Add(result.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(result.RenderFragment);
			return result;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}

		internal override void BeforeRender()
		{
			base.BeforeRender();
		}

		internal override void AfterRender()
		{
			base.AfterRender();
		}

		internal override void ResetState()
		{
			base.ResetState();
		}

		internal override double GetContentAutoHeight(double width)
		{
			return GetClientHeight();
		}

		internal override double GetContentAutoWidth(double height)
		{
			return GetClientWidth();
		}

		internal override void GetContentAutoSize(out double width, out double height)
		{
			width = GetClientWidth();
			height = GetClientHeight();
		}

		#endregion
		private static readonly Color _defDataColor = C1Colors.FromRgb(70, 130, 180);

		#region ** initialization

		private void Init()
		{
			_defaultStyle = new ChartStyle();
			_header = new ChartTitle(this);
			_header.SetDefaultCompass(ChartCompass.North);
			_footer = new ChartTitle(this);
			_footer.SetDefaultCompass(ChartCompass.South);
			_legend = new ChartLegend(this);
			_chartLabels = new ChartLabels(this);
			_chartArea2D = new Chart2DArea(this);
			_chartArea3D = new Chart3DArea(this);
			_chartGroups2D = new Chart2DGroups(this);
			_chartGroups3D = new Chart3DGroups(this);
			_visualEffects = new ChartVisualEffects(this);
			_defaultStyle.PropertyChanged += (s, e) => OnPropertyChanged();
			_header.PropertyChanged += (s, e) => OnPropertyChanged();
			_footer.PropertyChanged += (s, e) => OnPropertyChanged();
			_legend.PropertyChanged += (s, e) => OnPropertyChanged();
			_chartLabels.PropertyChanged += (s, e) => OnPropertyChanged();
			_chartArea2D.PropertyChanged += (s, e) => OnPropertyChanged();
			_chartArea3D.PropertyChanged += (s, e) => OnPropertyChanged();
			_chartGroups2D.PropertyChanged += (s, e) => OnPropertyChanged();
			_chartGroups3D.PropertyChanged += (s, e) => OnPropertyChanged();
			_visualEffects.PropertyChanged += (s, e) => OnPropertyChanged();
		}
		#endregion


		#region ** properties

		/// <summary>
		/// Gets or sets the chart's data source. 
		/// </summary>
		/// <remarks>
		/// The default is to use the report's main data source.
		/// </remarks>
		[C1Category("Data")]
		[C1Description("ChartField.DataSource", "The chart's data source. The default is to use the report's main data source.")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				if (_dataSource != value)
				{
					_dataSource = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the data source filter expression.
		/// </summary>
		/// <remarks>
		/// Only available when a non-default data source is used.
		/// </remarks>
		[C1Category("Data")]
		[C1Description("ChartField.FilterExpression", "The data source filter expression (only available when a non-default data source is used).")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string FilterExpression
		{
			get 
			{
				return _filterExpression;
			}
			set 
			{
				if (_filterExpression != value)
				{
					_filterExpression = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of image generated by the chart.
		/// </summary>
		[C1Category("Data")]
		[C1Description("ChartField.ImageType", "The type of image generated by the chart.")]
		[DefaultValue(ChartImageType.Emf)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartImageType ImageType
		{
			get { return _imageType; }
			set
			{
				if (_imageType != value)
				{
					_imageType = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color for the chart bars, lines, symbols, or pie slices.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ChartField.DataColor", "The color for the chart bars, lines, symbols, or pie slices.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Color DataColor
		{
			get { return _dataColor; }
			set 
			{
				if (!C1Colors.AreColorsEqual(_dataColor, value))
				{
					_dataColor = value;
					OnPropertyChanged();
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeDataColor()
		{
			return !C1Colors.AreColorsEqual(_dataColor, _defDataColor);
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private void ResetDataColor()
		{
			DataColor = _defDataColor;
		}

		/// <summary>
		/// Gets or sets the collection of colors to be used for each series (or pie slices).
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ChartField.Palette", "The collection of colors to be used for each series (or pie slices).")]
		[DefaultValue(ChartImageType.Emf)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Palette
		{
			get { return _palette; }
			set 
			{
				if (_palette != value)
				{
					_palette = value;
					OnPropertyChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the chart visualization type (2D or 3D).
		/// </summary>
		[C1Category("Data")]
		[C1Description("ChartField.VisualizationType", "The chart visualization type (2D or 3D).")]
		[DefaultValue(ChartVisualizationType.Chart2D)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[MergableProperty(false)]
		public ChartVisualizationType VisualizationType
		{
			get { return _visualizationType; }
			set
			{
				if (_visualizationType != value)
				{
					_visualizationType = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Specifies whether to render the chart in grayscale instead of in color.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("ChartField.UseGrayscale", "Specifies whether to render the chart in grayscale instead of in color.")]
		public bool UseGrayscale
		{
			get { return _useGrayscale; }
			set
			{
				if (_useGrayscale != value)
				{
					_useGrayscale = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the theme for automatic color generation.
		/// </summary>
		/// <remarks>
		/// This controls how a second and third color are generated for a series color whose alpha value is
		/// specified as 0 in the ColorAlpha property. This setting is also used for pie slices. The colors
		/// generated automatically for 2D objects are a function of this setting and the selected palette.
		/// However, this setting (when not Standard) produces a 3D visual effect that doesn't have anything
		/// to do with the chart's VisualizationType (the Standard option has the 3D effect only in a 2D chart).
		/// </remarks>
		[DefaultValue(ChartColorGeneration.Standard)]
		[C1Category("Appearance")]
		[C1Description("ChartField.ColorGeneration", "The theme for automatic color generation.")]
		[Editor(typeof(C1.Win.FlexReport.Design.ChartColorGenerationEditor), typeof(UITypeEditor))]
		public ChartColorGeneration ColorGeneration
		{
			get { return _colorGeneration; }
			set
			{
				if (_colorGeneration != value)
				{
					_colorGeneration = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to use anti-aliasing while rendering chart graphics (only).
		/// </summary>
		/// <remarks>
		/// This setting has no effect on the rendering of chart text (when enabled, the UseAntiAliasedText
		/// setting controls this).
		/// </remarks>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("ChartField.UseAntiAliasedGraphics", "Indicates whether to use anti-aliasing while rendering chart graphics (only).")]
		public bool UseAntiAliasedGraphics
		{
			get { return _useAntiAliasedGraphics; }
			set
			{
				if (_useAntiAliasedGraphics != value)
				{
					_useAntiAliasedGraphics = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether to use anti-aliasing while rendering chart text (only).
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("ChartField.UseAntiAliasedText", "Indicates whether to use anti-aliasing while rendering chart text (only).")]
		public bool UseAntiAliasedText
		{
			get { return _useAntiAliasedText; }
			set
			{
				if (_useAntiAliasedText != value)
				{
					_useAntiAliasedText = value;
					OnPropertyChanged();
				}
			}
		}
		#endregion

		#region ** subobjects

		/// <summary>
		/// Gets or sets the chart style.
		/// </summary>
		[C1Category("Styles")]
		[C1Description("ChartField.DefaultStyle", "The chart style.")]
		public ChartStyle DefaultStyle { get { return _defaultStyle; } }

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeDefaultStyle()
		{
			return !_defaultStyle.IsDefault;
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private void ResetDefaultStyle()
		{
			_defaultStyle.ResetProperties();
		}

		/// <summary>
		/// Gets or sets the legend style.
		/// </summary>
		[C1Category("Styles")]
		[C1Description("ChartField.LegendStyle", "The legend style.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartStyle LegendStyle { get { return _legend.Style; } }

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeLegendStyle()
		{
			return !_legend.Style.IsDefault;
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private void ResetLegendStyle()
		{
			_legend.Style.ResetProperties();
		}

		/// <summary>
		/// Gets or sets the footer style.
		/// </summary>
		[C1Category("Styles")]
		[C1Description("ChartField.FooterStyle", "The footer style.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartStyle FooterStyle { get { return _footer.Style; } }

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeFooterStyle()
		{
			return !_footer.Style.IsDefault;
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private void ResetFooterStyle()
		{
			_footer.Style.ResetProperties();
		}

		/// <summary>
		/// Gets or sets the header style.
		/// </summary>
		[C1Category("Styles")]

		[C1Description("ChartField.HeaderStyle", "The header style.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartStyle HeaderStyle { get { return _header.Style; } }

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeHeaderStyle()
		{
			return !_header.Style.IsDefault;
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private void ResetHeaderStyle()
		{
			_header.Style.ResetProperties();
		}

		/// <summary>
		/// Gets or sets the default label style.
		/// </summary>
		[C1Category("Styles")]
		[C1Description("ChartField.DefaultLabelStyle", "The default label style.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartStyle DefaultLabelStyle { get { return _chartLabels.DefaultLabelStyle; } }

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeDefaultLabelStyle()
		{
			return !_chartLabels.DefaultLabelStyle.IsDefault;
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private void ResetDefaultLabelStyle()
		{
			_chartLabels.DefaultLabelStyle.ResetProperties();
		}

		/// <summary>
		/// Gets or sets the chart header.
		/// </summary>
		[C1Category("Titles")]
		[C1Description("ChartField.Header", "The chart header.")]
		public ChartTitle Header
		{
			get { return _header; }
		}

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeHeader()
		{
			return !_header.IsDefault;
		}

		/// <summary>
		/// Gets or sets the chart footer.
		/// </summary>
		[C1Category("Titles")]
		[C1Description("ChartField.Footer", "The chart footer.")]
		public ChartTitle Footer
		{
			get { return _footer; }
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeFooter()
		{
			return !_footer.IsDefault;
		}

		/// <summary>
		/// Gets or sets the chart legend.
		/// </summary>
		[C1Category("Titles")]
		[C1Description("ChartField.Legend", "The chart legend.")]
		public ChartLegend Legend
		{
			get { return _legend; }
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeLegend()
		{
			return !_legend.IsDefault;
		}

		/// <summary>
		/// Gets or sets the chart labels.
		/// </summary>
		[C1Category("Data")]
		[C1Description("ChartField.ChartLabels", "The chart labels.")]
		[MergableProperty(false)]
		public ChartLabels ChartLabels
		{
			get { return _chartLabels; }
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartLabels()
		{
			return !_chartLabels.IsDefault;
		}

		/// <summary>
		/// Gets or sets the chart area of a 2D chart.
		/// </summary>
		[C1Category("Data")]
		[C1Description("ChartField.ChartArea2D", "The chart area of a 2D chart.")]
		[MergableProperty(false)]
		[DisplayName("ChartArea")]
		public Chart2DArea ChartArea2D
		{
			get { return _chartArea2D; }
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartArea2D()
		{
			return !_chartArea2D.IsDefault;
		}

		/// <summary>
		/// Gets or sets the chart groups of a 2D chart.
		/// </summary>
		[C1Category("Data")]
		[C1Description("ChartField.ChartGroups2D", "The chart groups of a 2D chart.")]
		[MergableProperty(false)]
		[DisplayName("ChartGroups")]
		public Chart2DGroups ChartGroups2D
		{
			get { return _chartGroups2D; }
		}

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartGroups2D()
		{
			return !_chartGroups2D.IsDefault;
		}

		/// <summary>
		/// Gets or sets the chart visual effects.
		/// </summary>
		[C1Category("Styles")]
		[C1Description("ChartField.VisualEffects", "The chart visual effects.")]
		[MergableProperty(false)]
		public ChartVisualEffects VisualEffects
		{
			get { return _visualEffects; }
		}
		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeVisualEffects()
		{
			return !_visualEffects.IsDefault;
		}

		/// <summary>
		/// Gets or sets the chart area or a 3D chart.
		/// </summary>
		[C1Category("Data")]
		[C1Description("ChartField.ChartArea3D", "The chart area or a 3D chart.")]
		[MergableProperty(false)]
		[DisplayName("ChartArea")]
		public Chart3DArea ChartArea3D
		{
			get { return _chartArea3D; }
		}

		private bool ShouldSerializeChartArea3D()
		{
			return !_chartArea3D.IsDefault;
		}
		/// <summary>
		/// Gets or sets the chart groups of a 3D chart.
		/// </summary>
		[C1Category("Data")]
		[C1Description("ChartField.ChartGroups3D", "The chart groups of a 3D chart.")]
		[MergableProperty(false)]
		[DisplayName("ChartGroups")]
		public Chart3DGroups ChartGroups3D
		{
			get { return _chartGroups3D; }
		}

		[System.Reflection.Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeChartGroups3D()
		{
			return !_chartGroups3D.IsDefault;
		}

		#endregion

		#region ** CloneFrom/AssignFrom

		/// <summary>
		/// Makes a copy of the specified <see cref="ReportObject"/> object.
		/// </summary>
		/// <param name="source">
		/// The source <see cref="ReportObject"/> object.
		/// </param>
		/// <param name="assignName">
		/// A Boolean value indicating whether to copy the name and alias, or to leave those two properties unaffected.
		/// </param>
		/// <remarks>
		/// <para>This method performs the copy operation by assigning all the properties of the specified
		/// object (and all its child objects) to the current object. This is in contrast to the
		/// <see cref="ReportObject.CloneFrom"/> method, which creates a new instance of the class and copies its properties.
		/// The advantage is that certain references (such as events) are not lost.
		/// </para>
		/// <para>
		///	The <see cref="ReportObject.AssignFrom"/> method calls an internal constructor that initializes the
		///	properties to their default values, giving the necessary time so that certain relationships (such as the
		///	one between the header and the footer) may be correctly established.
		/// </para>
		/// </remarks>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			ChartField src = source as ChartField;
			if (src == null) return;
			_imageType = src._imageType;
			_dataColor = src._dataColor;
			_palette = src._palette;
			_dataSource = src._dataSource;
			_filterExpression = src._filterExpression;
			_visualizationType = src._visualizationType;
			_useGrayscale = src._useGrayscale;
			_useAntiAliasedGraphics = src._useAntiAliasedGraphics;
			_useAntiAliasedText = src._useAntiAliasedText;
			_colorGeneration = src._colorGeneration;
			_defaultStyle.AssignFrom(src._defaultStyle);
			_header.AssignFrom(src._header);
			_footer.AssignFrom(src._footer);
			_legend.AssignFrom(src._legend);
			_chartLabels.AssignFrom(src._chartLabels);
			_chartGroups2D.AssignFrom(src._chartGroups2D);
			_chartGroups3D.AssignFrom(src._chartGroups3D);
			_chartArea2D.AssignFrom(src._chartArea2D);
			_chartArea3D.AssignFrom(src._chartArea3D);
			_visualEffects.AssignFrom(src._visualEffects);
		}
		#endregion

		#region ** Import

		internal override void Import(XmlNodeWrapperBase node)
		{
			base.Import(node);
			XmlNodeWrapperBase customField = node.SelectSingleNode("CustomField");
			ImportCustomField(customField);
		}

		private void ImportCustomField(XmlNodeWrapperBase node)
		{
			if (node == null)
			{
				return;
			}
			ImportRecordSource(node);
			ImportChartType(node);
			ImportChartData(node);
			ImportChartAxes(node);
			ImportPlotArea(node);
			ImportChartGroup(node);
			ImportChartLabels(node);
			ImportLegend(node);
			ImportMisc(node);			
		}

		private void ImportRecordSource(XmlNodeWrapperBase node)
		{
			string recordSource = Utils.ReadString(node, "RecordSource", string.Empty);
			if (string.IsNullOrEmpty(recordSource))
			{
				return;
			}
			DataSource defaultDataSource = ParentReport.DataSource;
			if (defaultDataSource == null)
			{
				return;
			}
			var ds = new DataSource();
			ds.AssignFrom(defaultDataSource);
			ds.Name = Name + c_DataSource;
			ds.RecordSource = recordSource;
			ParentReport.DataSources.Add(ds);
			DataSource = ds.Name;
		}

		private void ImportChartType(XmlNodeWrapperBase node)
		{
			int chartType = Utils.ReadInt(node, "ChartType", 0);
			Chart2DType type;
			switch (chartType)
			{
				case 1:
					type = Chart2DType.Area;
					break;
				case 2:
					type = Chart2DType.XYPlot;
					break;
				case 3:
					type = Chart2DType.Pie;
					break;
				case 4:
					type = Chart2DType.XYPlot;
					break;
				case 5:
					type = Chart2DType.Bar;
					break;
				case 6:
					type = Chart2DType.Step;
					break;
				case 7:
					type = Chart2DType.Histogram;
					break;
				case 8:
					type = Chart2DType.Radar;
					break;
				case 9:
					type = Chart2DType.Polar;
					break;
				default:
					type = Chart2DType.Bar;
					ChartArea2D.Inverted = true;
					ChartArea2D.AxisX.Reversed = true;
					break;
			}
			ChartGroups2D.Group0.ChartType = type;
		}

		private void ImportChartData(XmlNodeWrapperBase node)
		{
			int chartType = Utils.ReadInt(node, "ChartType", 0);
			string dataX = Utils.ReadString(node, "DataX", string.Empty);
			string dataY = Utils.ReadString(node, "DataY", string.Empty);
			int customAggregate = Utils.ReadInt(node, "Aggregate", 0);
			Color defaultDataColor = C1.Win.Interop.C1Colors.FromRgb(70, 130, 180);
			Color dataColorArgb = Utils.ReadColor(node, c_DataColor, defaultDataColor);
			string paletteValue = Utils.ReadString(node, c_Palette, string.Empty);
			string valueNames = Utils.ReadString(node, "DataYLabels", string.Empty);
			int seriesOffset = Utils.ReadInt(node, "SeriesOffset", 0);
			
			bool isPie = chartType == 3;
			bool isLine = chartType == 2;

			DataColor = dataColorArgb;
			Palette = paletteValue;
			ColorGeneration = string.IsNullOrEmpty(paletteValue) ? ChartColorGeneration.No : ChartColorGeneration.Standard;

			Chart2DData chartData = ChartGroups2D.Group0.ChartData;
			if (!string.IsNullOrEmpty(dataX))
			{
				chartData.CategoryGroups.AddNewGroup(dataX);
			}
			if (customAggregate == 0)
			{
				chartData.IsForEachRecord = true;
			}
			char[] semicolonDelim = new char[] { ';' };
			string[] allValues = string.IsNullOrEmpty(dataY) ? new string[0] : dataY.Split(semicolonDelim);
			string[] allLabels = string.IsNullOrEmpty(valueNames) ? new string[0] : valueNames.Split(semicolonDelim);
			for (int i = 0; i < allValues.Length; i++)
			{
				string valueName = allValues[i];
				ChartDataSeries series = chartData.SeriesValues.AddNewSeries();
				string valueLabel = isPie ? " " : i < allLabels.Length ? allLabels[i] : valueName; 
				series.Label = valueLabel;
				series.Offset = seriesOffset;
				if (isLine)
				{
					series.LineStyle.Pattern = ChartLinePattern.None;
				}
				ChartDataValue value = series.DataValues.AddNewValue();
				if (customAggregate == 0)
				{
					value.ValueExpression = valueName;
				}
				else
				{
					string aggregateName = GetAggregateName(customAggregate);
					value.ValueExpression = string.Format("{0}({1})", aggregateName, valueName);
				}
			}
		}

		private void ImportChartLabels(XmlNodeWrapperBase node)
		{
			int labelCompass = Utils.ReadInt(node, "LabelCompass", 0);
			int labelMethod = Utils.ReadInt(node, "LabelAutoArrangeMethod", 0);
			int labelOptions = Utils.ReadInt(node, "LabelAutoArrangeOptions", 0);
			bool labelConnected = Utils.ReadBool(node, "LabelConnected", false);
			int labelOffset = Utils.ReadInt(node, "LabelOffset", 20);
			bool showPercentages = Utils.ReadBool(node, "ShowPercentages", true);
			bool radialLabels = Utils.ReadBool(node, "RadialLabels", false);

			ChartAutoLabelArrangement labelArrangement = ChartLabels.AutoArrangement;
			labelArrangement.Method = (ChartAutoLabelArrangementMethod)labelMethod;
			labelArrangement.Options = (ChartAutoLabelArrangementOptions)labelOptions;

			Chart2DGroup group = ChartGroups2D.Group0;
			bool visible = labelCompass != 0;
			if (group.ChartType == Chart2DType.Pie)
			{
				visible &= radialLabels;

				ChartStyle labelStyle = ChartLabels.DefaultLabelStyle;
				labelStyle.BackColor = C1Colors.White;
				labelStyle.Opaque = true;
			}
			foreach (ChartDataSeries series in group.ChartData.SeriesValues)
			{
				ChartDataLabel label = series.DataLabel;
				label.Visible = visible;
				if (labelCompass != 0)
				{
					label.Compass = (ChartLabelCompass)(labelCompass - 1);
				}
				label.Offset = labelOffset * 15;
				label.Connected = labelConnected;
				label.Text = group.ChartType == Chart2DType.Pie ? "{#TEXT}" + (showPercentages ? " ({%YVAL})" : "") : "{#YVAL}";
			}
		}

		private void ImportChartAxes(XmlNodeWrapperBase node)
		{
			string formatX = Utils.ReadString(node, "FormatX", string.Empty);
			string formatY = Utils.ReadString(node, "FormatY", string.Empty);
			bool gridLines = Utils.ReadBool(node, "GridLines", false);
			double xMax = Utils.ReadDouble(node, "XMax", -1);
			double xMin = Utils.ReadDouble(node, "XMin", -1);
			double yMax = Utils.ReadDouble(node, "YMax", -1);
			double yMin = Utils.ReadDouble(node, "YMin", -1);
			Chart2DAxis axisX = ChartArea2D.AxisX;
			Chart2DAxis axisY = ChartArea2D.AxisY;
			ImportChartAxis(axisX, formatX, xMax, xMin);
			ImportChartAxis(axisY, formatY, yMax, yMin);
			axisY.GridMajor.Visible = gridLines;
		}

		private void ImportChartAxis(Chart2DAxis axis, string format, double max, double min)
		{
			if (!string.IsNullOrEmpty(format))
			{
				axis.AnnoFormat = ChartFormat.NumericManual;
				axis.AnnoFormatString = format;
			}
			if (max != -1)
			{
				axis.AutoMax = false;
				axis.Max = max;
			}
			if (min != -1)
			{
				axis.AutoMin = false;
				axis.Min = min;
			}
		}

		private void ImportPlotArea(XmlNodeWrapperBase node)
		{
			bool boxed = Utils.ReadBool(node, "Boxed", false);
			bool use3d = Utils.ReadBool(node, "Use3D", false);
			int depth = Utils.ReadInt(node, "View3dDepth", 10);
			int elevation = Utils.ReadInt(node, "View3dElevation", 45);
			int rotation = Utils.ReadInt(node, "View3dRotation", 45);
			int shading = Utils.ReadInt(node, "View3dShading", 0);

			ChartGroups2D.Group0.Use3D = use3d;
			ChartArea2D.PlotArea.Boxed = boxed;

			Chart2DView3D labelPlotArea3DView = ChartArea2D.PlotArea.View3D;
			labelPlotArea3DView.Depth = depth;
			labelPlotArea3DView.Elevation = elevation;
			labelPlotArea3DView.Rotation = rotation;
			labelPlotArea3DView.Shading = (ChartShading)shading;
		}

		private void ImportLegend(XmlNodeWrapperBase node)
		{
			int showLegend = Utils.ReadInt(node, "ShowLegend", 0);
			switch (showLegend)
			{
				case 1: // always show
					Legend.Visible = true;
					break;
				case 2: // never show
					Legend.Visible = false;
					break;
				default: // automatic
					Chart2DGroup group = ChartGroups2D.Group0;
					if (group.ChartType == Chart2DType.Pie)
					{
						bool radialLabels = Utils.ReadBool(node, "RadialLabels", false);
						Legend.Visible = !radialLabels;
					}
					else
					{
						Legend.Visible = group.ChartData.SeriesValues.Count > 1;
					}
					break;
			}
		}

		private void ImportChartGroup(XmlNodeWrapperBase node)
		{
			bool showOutline = Utils.ReadBool(node, "ShowOutline", true);
			Color outlineColor = Utils.ReadColor(node, "OutlineColor", C1.Win.Interop.C1Colors.Transparent);

			Chart2DGroup group = ChartGroups2D.Group0;
			group.ShowOutline = showOutline;
			group.OutlineColor = outlineColor;

			ImportChartPie(node);

			XmlNodeWrapperBase chartRadar = node.SelectSingleNode("Radar");
			ImportChartRadar(chartRadar);

			XmlNodeWrapperBase chartPolar = node.SelectSingleNode("Polar");
			ImportChartPolar(chartPolar);

			XmlNodeWrapperBase chartHistogram = node.SelectSingleNode("Histogram");
			ImportChartHistogram(chartHistogram);
		}

		private void ImportChartPie(XmlNodeWrapperBase node)
		{
			bool clockwise = Utils.ReadBool(node, "PieClockwise", false);
			int innerRadius = Utils.ReadInt(node, "PieInnerRadius", 0);
			int start = Utils.ReadInt(node, "PieStartAngle", 0);
			bool showPercentages = Utils.ReadBool(node, "ShowPercentages", true);

			ChartPie group = ChartGroups2D.Group0.Pie;
			group.Clockwise = clockwise;
			group.InnerRadius = innerRadius;
			group.Start = start;
			if (showPercentages)
			{
				group.LegendLayout = ChartPieLegendLayout.Percentage;
			}
		}

		private void ImportChartRadar(XmlNodeWrapperBase node)
		{
			if (node == null)
			{
				return;
			}
			bool degrees = Utils.ReadBool(node, "Degrees", true);
			bool filled = Utils.ReadBool(node, "Filled", false);
			bool flatGridLines = Utils.ReadBool(node, "FlatGridLines", false);
			double start = Utils.ReadDouble(node, "Start", 0);

			ChartRadar group = ChartGroups2D.Group0.Radar;
			group.Degrees = degrees;
			group.Filled = filled;
			group.FlatGridLines = flatGridLines;
			group.Start = start;
		}

		private void ImportChartPolar(XmlNodeWrapperBase node)
		{
			if (node == null)
			{
				return;
			}
			bool degrees = Utils.ReadBool(node, "Degrees", true);
			double start = Utils.ReadDouble(node, "Start", 0);
			bool piRatios = Utils.ReadBool(node, "PiRatioAnnotations", true);

			ChartPolar group = ChartGroups2D.Group0.Polar;
			group.Degrees = degrees;
			group.PiRatioAnnotation = piRatios;
			group.Start = start;
		}
		
		private void ImportChartHistogram(XmlNodeWrapperBase node)
		{
			if (node == null)
			{
				return;
			}
			ImportChartSeriesHistogram(node);

			double series = Utils.ReadDouble(node, "NormalizationInterval", -1);
			bool normalized = Utils.ReadBool(node, "Normalized", false);
			ChartHistogram group = ChartGroups2D.Group0.Histogram;
			group.Normalized = normalized;
			group.NormalizationInterval = series;
			
			XmlNodeWrapperBase normalCurve = node.SelectSingleNode("NormalDisplay");
			ImportNormalCurve(normalCurve, group.NormalDisplay);
		}

		private void ImportChartSeriesHistogram(XmlNodeWrapperBase node)
		{
			if (node == null)
			{
				return;
			}
			ChartHistogramDisplayType displayType = Utils.ReadEnum<ChartHistogramDisplayType>(node, "DisplayType", ChartHistogramDisplayType.Histogram);
			ChartHistogramIntervalMethod intervalMethodEnum = Utils.ReadEnum<ChartHistogramIntervalMethod>(node, "IntervalCreationMethodEnum", ChartHistogramIntervalMethod.Automatic);
			int intervalNumber = Utils.ReadInt(node, "IntervalNumber", 7);
			double intervalStart = Utils.ReadDouble(node, "IntervalStart", 0);
			double intervalWidth = Utils.ReadDouble(node, "IntervalWidth", 1);

			foreach (ChartDataSeries series in ChartGroups2D.Group0.ChartData.SeriesValues)
			{
				ChartSeriesHistogram seriesHistogram = series.Histogram;
				seriesHistogram.DisplayType = displayType;
				seriesHistogram.IntervalCreationMethod = intervalMethodEnum;
				seriesHistogram.IntervalNumber = intervalNumber;
				seriesHistogram.IntervalStart = intervalStart;
				seriesHistogram.IntervalWidth = intervalWidth;
			}
		}

		private void ImportNormalCurve(XmlNodeWrapperBase node, ChartNormalCurve normalCurve)
		{
			
			if (node == null)
			{
				return;
			}
			
			bool useAntiAlias = Utils.ReadBool(node, "UseAntiAlias", true);
			bool visible = Utils.ReadBool(node, "Visible", false);
			bool foregroundDisplay = Utils.ReadBool(node, "ForegroundDisplay", false);
			normalCurve.Visible = visible;
			normalCurve.ForegroundDisplay = foregroundDisplay;
			normalCurve.UseAntiAlias = useAntiAlias;

			XmlNodeWrapperBase fillStyle = node.SelectSingleNode("FillStyle");
			ImportFillStyle(fillStyle, normalCurve.FillStyle);

			XmlNodeWrapperBase lineStyle = node.SelectSingleNode("LineStyle");
			ImportLineStyle(lineStyle, normalCurve.LineStyle);
		}
		
		private void ImportFillStyle(XmlNodeWrapperBase node, ChartFillStyle fillStyle)
		{
			if (node == null)
			{
				return;
			}
			
			int alpha = Utils.ReadInt(node, "Alpha", 0xFF);
			Color color1 = ReadColorByArgb(node, "Color1", C1.Win.Interop.C1Colors.Transparent);
			Color color2 = ReadColorByArgb(node, "Color2", C1.Win.Interop.C1Colors.White);
			ChartFillType fillType = Utils.ReadEnum<ChartFillType>(node, "FillType", ChartFillType.SolidColor);
			ChartGradientStyle gradientStyle = Utils.ReadEnum<ChartGradientStyle>(node, "GradientStyle", ChartGradientStyle.Horizontal);
			ChartHatchStyle hatchStyle = Utils.ReadEnum<ChartHatchStyle>(node, "HatchStyle", ChartHatchStyle.Horizontal);
			Color colorOutline = Utils.ReadColor(node, "OutlineColor", C1.Win.Interop.C1Colors.Transparent);
			int outlineThickness = Utils.ReadInt(node, "OutlineThickness", 1);

			fillStyle.Alpha = (byte)alpha;
			fillStyle.Color1 = color1;
			fillStyle.Color2 = color2;
			fillStyle.FillType = fillType;
			fillStyle.GradientStyle = gradientStyle;
			fillStyle.HatchStyle = hatchStyle;
			fillStyle.OutlineColor = colorOutline;
			fillStyle.OutlineThickness = outlineThickness * 15;
			fillStyle.Image = Utils.ReadPictureHolder(node, "Image", ParentReport, null);
		}

		private void ImportLineStyle(XmlNodeWrapperBase node, ChartLineStyle lineStyle)
		{
			if (node == null)
			{
				return;
			}
			
			Color lineColor = ReadColorByArgb(node, "Color", C1.Win.Interop.C1Colors.Transparent);
			ChartLinePattern pattern = Utils.ReadEnum<ChartLinePattern>(node, "Pattern", ChartLinePattern.Solid);
			int width = Utils.ReadInt(node, "Thickness", 1);
			ChartLineJoin lineJoin = Utils.ReadEnum<ChartLineJoin>(node, "LineJoin", ChartLineJoin.Miter);
			float miterLimit = Utils.ReadFloat(node, "MiterLimit", 10f);
			
			lineStyle.Pattern = pattern;
			lineStyle.Color = lineColor;
			lineStyle.Thickness = width * 15;
			lineStyle.LineJoin = lineJoin;
			lineStyle.MiterLimit = miterLimit;
		}

		private void ImportMisc(XmlNodeWrapperBase node)
		{
			int imageType = Utils.ReadInt(node, c_ImageType, 0);
			_imageType = (ChartImageType)imageType;
		}

		private string GetAggregateName(int customAggregate)
		{
			switch (customAggregate)
			{
				case 1:
					return "Sum";
				case 2:
					return "Count";
				case 3:
					return "Avg";
				case 4:
					return "Min";
				case 5:
					return "Max";
				case 6:
					return "Var";
				case 7:
					return "VarP";
				case 8:
					return "StDev";
				case 9:
					return "StDevP";
				default:
					return "";
			}
		}

		private Color ReadColorByArgb(XmlNodeWrapperBase node, string name, Color defColor)
		{
			int colorArgb = Utils.ReadInt(node, name, defColor.ToArgb());
			byte alpha = (byte)((colorArgb >> 24) & 0xFF);
			byte red = (byte)((colorArgb >> 16) & 0xFF);
			byte green = (byte)((colorArgb >> 8) & 0xFF);
			byte blue = (byte)(colorArgb & 0xFF);
			return C1.Win.Interop.C1Colors.FromArgb(alpha, red, green, blue);
		}

		private PictureHolder ReadImage(XmlNodeWrapperBase node, string name)
		{
			XmlNodeWrapperBase imageNode = node.SelectSingleNode(name);
			if (imageNode == null)
			{
				return null;
			}
			try
			{
				return PictureHolder.FromObject(Convert.FromBase64String(imageNode.GetInnerText()), C1FlexReport.GetActualBasePath(ParentReport));
			}
			catch
			{
				return null;
			}
		}
		#endregion
		
		#region ** serialization
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : PropsTable<ChartField>
		{
			public PropsTable()
			{
				RegisterProp(c_ImageType, (w, o) => w.WriteEnum(c_ImageType, o._imageType, c_DefImageType), (r, o) => o._imageType = r.ReadEnum<ChartImageType>());
				RegisterProp(c_DataSource, (w, o) => w.WriteIfNotNullOrEmpty(c_DataSource, o._dataSource), (r, o) => o._dataSource = r.ReadString());
				RegisterProp(c_FilterExpression, (w, o) => w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression), (r, o) => o._filterExpression = r.ReadString());
				RegisterProp(c_VisualizationType, (w, o) => w.WriteEnum(c_VisualizationType, o._visualizationType, c_DefVisualizationType), (r, o) => o._visualizationType = r.ReadEnum<ChartVisualizationType>());
				RegisterProp(c_ColorGeneration, (w, o) => w.WriteEnum(c_ColorGeneration, o._colorGeneration, c_DefColorGeneration), (r, o) => o._colorGeneration = r.ReadEnum<ChartColorGeneration>());
				RegisterProp(c_DataColor, (w, o) => { if (o.ShouldSerializeDataColor()) w.WriteColor(c_DataColor, o._dataColor); }, (r, o) => o._dataColor = r.ReadColor());
				RegisterProp(c_Palette, (w, o) => w.WriteIfNotNullOrEmpty(c_Palette, o._palette), (r, o) => o._palette = r.ReadString());
				RegisterProp(c_UseGrayscale, (w, o) => w.WriteBool(c_UseGrayscale, o._useGrayscale, c_DefUseGrayscale), (r, o) => o._useGrayscale = r.ReadBool());
				RegisterProp(c_UseAntiAliasedGraphics, (w, o) => w.WriteBool(c_UseAntiAliasedGraphics, o._useAntiAliasedGraphics, c_DefUseAntiAliasedGraphics), (r, o) => o._useAntiAliasedGraphics = r.ReadBool());
				RegisterProp(c_UseAntiAliasedText, (w, o) => w.WriteBool(c_UseAntiAliasedText, o._useAntiAliasedText, c_DefUseAntiAliasedText), (r, o) => o._useAntiAliasedText = r.ReadBool());
				
				RegisterProp(c_DefaultStyle, (w, o) => { if (o.ShouldSerializeDefaultStyle()) w.WriteObject(c_DefaultStyle, o._defaultStyle); }, (r, o) => r.ReadObject(o._defaultStyle));
				RegisterProp(c_Header, (w, o) => { if (o.ShouldSerializeHeader()) w.WriteObject(c_Header, o._header); }, (r, o) => r.ReadObject(o._header));
				RegisterProp(c_Footer, (w, o) => { if (o.ShouldSerializeFooter()) w.WriteObject(c_Footer, o._footer); }, (r, o) => r.ReadObject(o._footer));
				RegisterProp(c_Legend, (w, o) => { if (o.ShouldSerializeLegend()) w.WriteObject(c_Legend, o._legend); }, (r, o) => r.ReadObject(o._legend));
				RegisterProp(c_ChartLabels, (w, o) => { if (o.ShouldSerializeChartLabels()) w.WriteObject(c_ChartLabels, o._chartLabels); }, (r, o) => r.ReadObject(o._chartLabels));
				RegisterProp(c_ChartGroups2D, (w, o) => { if (o.ShouldSerializeChartGroups2D()) w.WriteObject(c_ChartGroups2D, o._chartGroups2D); }, (r, o) => r.ReadObject(o._chartGroups2D));
				RegisterProp(c_ChartGroups3D, (w, o) => { if (o.ShouldSerializeChartGroups3D()) w.WriteObject(c_ChartGroups3D, o._chartGroups3D); }, (r, o) => r.ReadObject(o._chartGroups3D));
				RegisterProp(c_ChartArea2D, (w, o) => w.WriteObject(c_ChartArea2D, o._chartArea2D), (r, o) => r.ReadObject(o._chartArea2D));
				RegisterProp(c_ChartArea3D, (w, o) => { if (o.ShouldSerializeChartArea3D()) w.WriteObject(c_ChartArea3D, o._chartArea3D); }, (r, o) => r.ReadObject(o._chartArea3D));
				RegisterProp(c_VisualEffects, (w, o) => { if (o.ShouldSerializeVisualEffects()) w.WriteObject(c_VisualEffects, o._visualEffects); }, (r, o) => r.ReadObject(o._visualEffects));
				
			}
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion

		private string _dataSource = "";
		private string _filterExpression = "";

		private const string c_ImageType = "ImageType";
		private const string c_DataColor = "DataColor";
		private const string c_Palette = "Palette";
		private const string c_DataSource = "DataSource";
		private const string c_FilterExpression = "FilterExpression";
		private const string c_VisualizationType = "VisualizationType";
		private const string c_UseGrayscale = "UseGrayscale";
		private const string c_UseAntiAliasedGraphics = "UseAntiAliasedGraphics";
		private const string c_UseAntiAliasedText = "UseAntiAliasedText";
		private const string c_ColorGeneration = "ColorGeneration";
		private const string c_DefaultStyle = "DefaultStyle";
		private const string c_Header = "Header";
		private const string c_Footer = "Footer";
		private const string c_Legend = "Legend";
		private const string c_ChartLabels = "ChartLabels";
		private const string c_ChartArea2D = "ChartArea2D";
		private const string c_ChartArea3D = "ChartArea3D";
		private const string c_ChartGroups2D = "ChartGroups2D";
		private const string c_ChartGroups3D = "ChartGroups3D";
		private const string c_VisualEffects = "VisualEffects";

		private const ChartImageType c_DefImageType = ChartImageType.Emf;
		private const ChartVisualizationType c_DefVisualizationType = ChartVisualizationType.Chart2D;
		private const string c_DefPalette = "";
		private const string c_DefDataSource = "";
		private const string c_DefFilterExpression = "";
		private const bool c_DefUseGrayscale = false;
		private const bool c_DefUseAntiAliasedGraphics = false;
		private const bool c_DefUseAntiAliasedText = false;
		private const ChartColorGeneration c_DefColorGeneration = ChartColorGeneration.Standard;

		#region ** private fields

		private ChartImageType _imageType;
		private Color _dataColor = _defDataColor;
		private string _palette = "";
		private ChartVisualizationType _visualizationType;
		private bool _useGrayscale;
		private bool _useAntiAliasedGraphics;
		private bool _useAntiAliasedText;
		private ChartColorGeneration _colorGeneration;
		private ChartStyle _defaultStyle;
		private ChartTitle _header;
		private ChartTitle _footer;
		private ChartLegend _legend;
		private ChartLabels _chartLabels;
		private Chart2DArea _chartArea2D;
		private Chart3DArea _chartArea3D;
		private Chart2DGroups _chartGroups2D;
		private Chart3DGroups _chartGroups3D;
		private ChartVisualEffects _visualEffects;


		#endregion
	}
}
