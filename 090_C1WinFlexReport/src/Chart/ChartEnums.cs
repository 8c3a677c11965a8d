using System;

namespace C1.Win.FlexReport.Chart
{
	#region [] ************** VBEnums **************
	/// <summary>
	/// Specifies the chart type to use when charting.
	/// </summary>
	public enum ChartVisualizationType
	{
		/// <summary>
		/// Use a two dimensional chart.
		/// </summary>
		Chart2D,

		/// <summary>
		/// Use a three dimensional chart.
		/// </summary>
		Chart3D
	}


	/// <summary>
	/// Specifies how legend items should be displayed in a chart.
	/// </summary>
	public enum ChartLegendOrientation
	{
		/// <commentsfrom cref="UIA:IL.OrientationConstants.vcLegendVertical" filter="Auto" />
		/// <remarks>
		///<para>If there is enough room in the vertical layout, the legend is displayed along the right side of the chart.
		/// Otherwise, the legend is displayed as a horizontal variable item width (vcLegendHorizontalVariableItemWidth).</para> 
		/// <para>You don't need to set the <b>AutomaticLayout</b> property to True.</para>
		/// </remarks>
		Auto,

		/// <commentsfrom cref="UIA:IL.OrientationConstants.vcLegendVertical" filter="Vertical" />
		Vertical,

		/// <constdesc filter="Horizontal" cref="UIA:IL.OrientationConstants.vcLegendHorizontal">Display the legend items horizontally with fixed widths for each item, according to the width of the longest item.
		/// If the items overflow to another row, they are aligned and layered under the items of the first row.
		/// </constdesc>
		/// <remarks>
		/// <para>If the <b>WidthOffset</b> property is set to a value greater than zero, the specified portions of the chart width are reserved for the legend items. Therefore, the chart size is decreased, in percentage of the whole chart width,
		///  by the specified value.</para>
		///  <para>If the <b>WidthOffset</b> property is set to zero and the <b>SideBySide</b> property is set to True, the chart size is
		///  decreased by the minimum necessary width that is required for proper legend layout.</para> 
		/// </remarks>
		Horizontal,

		/// <commentsfrom cref="UIA:IL.OrientationConstants.vcLegendHorizontalVariableItemWidth" filter="HorizontalVariableItemWidth" />
		/// <remarks>
		///<para>
		/// If the items overflow to another row,  they will align and layer on the underlying items of the first row.
		/// </para>
		///<para>
		/// If the <b>WidthOffset</b> property is set to a value greater than zero, the specified portions of the chart width are
		/// reserved for the legend items. Therefore, the chart size is decreased, in percentage of the whole chart width,
		/// by the specified value.</para>
		/// <para>
		/// If the <b>WidthOffset</b> property is set to zero and the <b>SideBySide</b> property is set to True, the chart is
		/// decreased by the minimum necessary width that is required for proper legend layout.
		/// </para>
		/// <para>
		/// You should also set the <b>HorizontalScrollBar</b> property to False to avoid scrolling.
		/// </para>
		/// </remarks>
		HorizontalVariableItemWidth,

		/// <commentsfrom cref="UIA:IL.OrientationConstants.vcLegendVerticalVariableItemHeight" filter="VerticalVariableItemHeight" />
		/// <remarks>
		/// <para>
		/// If the items overflow to another column, they will align and layer on the underlying items of the first column.
		/// </para>
		/// <para>
		/// If the <b>WidthOffset</b> property is set to a value > 0, the specified portions of the chart width are
		/// reserved for the legend items. Therefore, the chart size is decreased by the specified value (therefore in percentage of
		/// the whole chart width). If the <b>WidthOffset</b> property is set to zero and the <b>SideBySide</b> property is
		/// set to True, the chart is decreased by the minimum necessary width that is required for proper legend layout. 
		/// </para> 
		/// <para>
		/// You should also set the <b>VerticalScrollBar</b> property to False to avoid scrolling.
		/// </para>
		/// </remarks>
		VerticalVariableItemHeight
	}

	/// <summary>
	/// Specifies the recommended border to be used on a 3D bar.
	/// </summary>
	public enum ChartBarAppearance
	{
		/// <summary>
		/// Bar is displayed as a rectangle or a rectangle with sharp edges.
		/// </summary>
		Default,

		/// <summary>
		/// Bar is displayed as a vertical cylinder.
		/// </summary>
		Cylinder,

		/// <summary>
		/// Bar is displayed as a cone.
		/// </summary>
		Cone,

		/// <summary>
		/// Bar is displayed as a pyramid.
		/// </summary>
		Pyramid
	}
	#endregion

	#region [] ************** IEnums **************
	/// <summary>
	/// Specifies the method for measurements along an axis: auto, category, or numeric.
	/// </summary>
	public enum ChartAxisType
	{
		/// <summary>
		/// Automatically selects 'category' or 'numeric' based on the domain of your data. 
		/// </summary>
		Auto,
		/// <summary>
		/// Each data point series value is plotted one unit apart (that is, distance does not represent magnitude).
		/// </summary>
		Category,
		/// <summary>
		/// Major and minor tick marks along the axis are proportional to the data in the series.
		/// </summary>
		Numeric
	}

	/// <summary>
	/// Specifies the style of a bubble.
	/// </summary>
	public enum ChartBubbleMethod
	{
		/// <summary>
		/// The bubble bar size is equal to the bebble value.
		/// </summary>
		Diameter,
		/// <summary>
		/// The area of the bubble bar is equal to the bebble value.
		/// </summary>
		Area
	}

	/// <summary>
	/// Specifies the palette used to generate chart colors.
	/// </summary>
	public enum ChartColorGeneration
	{
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="CustomByDataColor" />
		CustomByDataColor = -2,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="CustomByPalette" />
		CustomByPalette = -1,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Standard" />
		Standard = 0,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Office" />
		Office = 1,
		/// <constdesc filter="GrayScale" cref="UI:CctContext.m_eColorGeneration">Grayscale palette.
		/// </constdesc>
		GrayScale = 2,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Apex" />
		Apex = 3,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Aspect" />
		Aspect = 4,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Civic" />
		Civic = 5,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Concourse" />
		Concourse = 6,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Equity" />
		Equity = 7,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Flow" />
		Flow = 8,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Foundry" />
		Foundry = 9,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Median" />
		Median = 10,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Metro" />
		Metro = 11,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Module" />
		Module = 12,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Opulent" />
		Opulent = 13,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Oriel" />
		Oriel = 14,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Origin" />
		Origin = 15,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Paper" />
		Paper = 16,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Solstice" />
		Solstice = 17,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Technic" />
		Technic = 18,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Trek" />
		Trek = 19,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Urban" />
		Urban = 20,
		/// <commentsfrom cref="UI:CctContext.m_eColorGeneration" filter="Verve" />
		Verve = 21,
		/// <constdesc filter="CrystalReports10" cref="UI:CctContext.m_eColorGeneration">Crystal Reports 10 palette.
		/// </constdesc>
		CrystalReports10 = 100,
		/// <constdesc filter="CrystalReports14" cref="UI:CctContext.m_eColorGeneration">Crystal Reports 14 palette.
		/// </constdesc>
		CrystalReports14 = 101
	}

	/// <summary>
	/// Specifies how colors are assigned to chart elements.
	/// </summary>
	public enum ChartColorMode
	{
		/// <summary>
		/// Default coloring.
		/// </summary>
		Default = 0,

		/// <summary>
		/// Each series gets its own color.
		/// </summary>
		ColorBySeries = 1,

		/// <summary>
		/// Each category gets its own color.
		/// </summary>
		ColorByCategory = 2,

		/// <summary>
		/// Coloring is chosen automatically.
		/// </summary>
		Auto = 3
	}

	/// <summary>
	/// Specifies the chart color generation.
	/// </summary>
	public enum ChartColorSet
	{
		// must be first
		/// <summary>
		/// Custom palette.
		/// </summary>
		Custom = 0,

		// these must be sequential
		/// <summary>
		/// Rainbow palette.
		/// </summary>
		Rainbow,
		/// <summary>
		/// Reversed rainbow palette (ultra-violet first).
		/// </summary>
		RevRainbow,
		/// <summary>
		/// Black - white gradient palette.
		/// </summary>
		BlackWhite,
		/// <summary>
		/// White - black gradient palette.
		/// </summary>
		WhiteBlack,
		/// <summary>
		/// Green - blue gradient palette.
		/// </summary>
		GreenBlue,
		/// <summary>
		/// Red - white gradient palette.
		/// </summary>
		RedWhite,
		/// <summary>
		/// Blue - pink gradient palette.
		/// </summary>
		BluePink,
		/// <summary>
		/// Red - white - blue gradient palette.
		/// </summary>
		BlueWhiteRed,
		/// <summary>
		/// Black - red - yellow gradient palette.
		/// </summary>
		BlackRedYellow,
		/// <summary>
		/// Green - purple - yellow gradient palette.
		/// </summary>
		GreenPurpleYellow
	}

	/// <summary>
	/// Specifies the type of filling in chart elements.
	/// </summary>
	public enum ChartFillType
	{
		/// <summary>
		/// Chart element is filled with solid color.
		/// </summary>
		SolidColor,

		/// <summary>
		/// Chart element is filled with gradient.
		/// </summary>
		Gradient,

		/// <summary>
		/// Chart element is filled with hatch pattern.
		/// </summary>
		Hatch,

		/// <summary>
		/// Chart element is filled with texture.
		/// </summary>
		Texture
	}

	/// <summary>
	/// Specifies the type of lines, formed by connected points in a chart.
	/// </summary>
	public enum ChartFitType
	{
		/// <summary>
		/// Straight line.
		/// </summary>
		Line,

		/// <summary>
		/// Spline line.
		/// </summary>
		Spline,

		/// <summary>
		/// Bezier line.
		/// </summary>
		Beziers
	};

	/// <summary>
	/// Specifies how data values in a chart are formatted.
	/// </summary>
	public enum ChartFormat
	{
		/// <summary>
		/// Manual format as defined in the <b>ManualFormat</b> property.
		/// </summary>
		NumericManual = 0,

		/// <summary>
		/// Formats values in {c} format. Currency is formatted, for example, for US English: $123.45
		/// </summary>
		NumericCurrency,

		/// <summary>
		/// Formats values in {g} format. Number is formatted, for example, for US English: 12345
		/// </summary>
		NumericGeneral,

		/// <summary>
		/// Formats values in {e} format. Number is formatted, for example, for US English: 1.~2345e~+004
		/// </summary>
		NumericExponential,

		/// <summary>
		/// Formats values in {p} format. Percentage is formatted, for example, for US English: 12,345.00%
		/// </summary>
		NumericPercentage,

		/// <summary>
		/// Formats values in {r} format. Number is formatted, for example, for US English: 12345
		/// </summary>
		NumericRoundtrip,

		/// <summary>
		/// Formats values in {X} format. Number is formatted, for example, for US English: 3039
		/// </summary>
		NumericHexadecimal,

		/// <summary>
		/// Value is formatted with the string specified in the <b>ManualFormat</b> property. 
		/// </summary>
		DateManual,

		/// <summary>
		/// Value is formatted with "M/d/yyyy" pattern.  For example, for US English: 3/12/2009
		/// </summary>
		DateShort,

		/// <summary>
		/// Value is formatted with "dddd, MMMM dd, yyyy" pattern. For example, for US English: Thursday, March 12, 2009
		/// </summary>
		DateLong,

		/// <summary>
		/// Value is formatted with "dddd, MMMM dd, yyyy HH:mm" pattern. For example, for US English: Thursday, March 12, 2009 17:33
		/// </summary>
		DateFullShortTime,

		/// <summary>
		/// Value is formatted with "dddd, MMMM dd, yyyy HH:mm:ss" pattern. For example, for US English: Thursday, March 12, 2009 17:33:39
		/// </summary>
		DateFull,

		/// <summary>
		/// Value is formatted with "M/d/yyyy HH:mm" pattern. For example, for US English: 3/12/2009 17:33
		/// </summary>
		DateGeneralShortTime,

		/// <summary>
		/// Value is formatted with "M/d/yyyy HH:mm:ss" pattern. For example, for US English: 3/12/2009 17:33:39
		/// </summary>
		DateGeneral,

		/// <summary>
		/// Value is formatted with "MMMM dd" pattern. For example, for US English: March 12
		/// </summary>
		DateMonth,

		/// <summary>
		/// Value is formatted with "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'" pattern. For example, for US English: Thu, 12 Mar 2009 17:33:39 GMT
		/// </summary>
		DateRFC1123,

		/// <summary>
		/// Value is formatted with "yyyy'-'MM'-'dd' 'HH':'mm':'ss" pattern. For example, for US English: 2009-03-12 17:33:39
		/// </summary>
		DateSortable,

		/// <summary>
		/// Value is formatted with "%H':'mm" pattern. For example, for US English: 17:33
		/// </summary>
		DateShortTime,

		/// <summary>
		/// Value is formatted with "%H':'mm" pattern. For example, for US English: 17:33:39
		/// </summary>
		DateLongTime,

		/// <summary>
		/// Value is formatted with "yyyy'-'MM'-'dd HH':'mm':'ss'Z'" pattern. For example, for US English: 2009-03-12 17:33:39Z
		/// </summary>
		DateUniversalSortable,

		/// <summary>
		/// Value is formatted with "dddd, MMMM dd, yyyy HH:mm:ss" pattern. For example, for US English: Thursday, March 12, 2009 17:33:39
		/// </summary>
		DateUniversal,

		/// <summary>
		/// Value is formatted with "yyyy MMMM" pattern. For example, for US English: 2009 March
		/// </summary>
		DateYear
	}

	/// <summary>
	/// Specifies the format you would like chart images saved as.
	/// </summary>
	public enum ChartImageType : int
	{
		/// <summary>
		/// Enhanced metafile.
		/// </summary>
		Emf,

		/// <summary>
		/// Png format.
		/// </summary>
		Png,

		/// <summary>
		/// Gif format.
		/// </summary>
		Gif,

		/// <summary>
		/// Jpeg format.
		/// </summary>
		Jpeg,

		/// <summary>
		/// Bmp
		/// </summary>
		Bmp
	}

	/// <summary>
	/// Specifies the format (orientation) in which text or graphics are presented on the 3D axis labels.
	/// </summary>
	public enum ChartLabelView3D
	{
		/// <summary>
		/// Text or graphics are presented on a normal view of the labels.
		/// </summary>
		None = 0,

		/// <summary>
		/// A normal face-up view of the labels. The view is rotated so that the back of the label is visible towards the chart control.
		/// </summary>
		XZ = 1,

		/// <summary>
		/// The side of the labels faces up towards you and the other side is facing down. The labels are flipped so that you are viewing the side of them.
		/// </summary>
		YZ
	}

	/// <summary>
	/// Specifies how data points are filled in histogram charts.
	/// </summary>
	public enum ChartHistogramIntervalMethod
	{
		/// <commentsfrom cref="UIA:IL.HistogramBoundaryType.vcHistIntervalAutomatic" filter="Automatic" />
		Automatic = 0,

		/// <commentsfrom cref="UIA:IL.HistogramBoundaryType.vcHistIntervalSemiAutomatic" filter="SemiAutomatic" />
		SemiAutomatic = 1,

		/// <commentsfrom cref="UIA:IL.HistogramBoundaryType.vcHistIntervalXDataBoundaries" filter="XDataBoundaries" />
		XDataBoundaries = 2
	}

	/// <summary>
	/// Specifies the type of histogram chart.
	/// </summary>
	public enum ChartHistogramDisplayType
	{
		/// <commentsfrom cref="UIA:IL.HistogramDisplayStyle.vcHistogram" filter="Histogram" />
		Histogram = 0,

		/// <commentsfrom cref="UIA:IL.HistogramDisplayStyle.vcFrequencyGraph" filter="FrequencyGraph" />
		FrequencyGraph,

		/// <commentsfrom cref="UIA:IL.HistogramDisplayStyle.vcSteppedFrequency" filter="SteppedFrequencyGraph" />
		SteppedFrequencyGraph
	}

	/// <summary>
	/// Specifies the appearance of the pie.
	/// </summary>
	public enum ChartPieLegendLayout
	{
		/// <commentsfrom cref="UIA:IL.ShownValuesAttrs.vcHideBoth" filter="None" />
		None = 0,

		/// <commentsfrom cref="UIA:IL.ShownValuesAttrs.vcShowPercent" filter="Percentage" />
		Percentage = 1,

		/// <commentsfrom cref="UIA:IL.ShownValuesAttrs.vcShowValues" filter="Amount" />
		Amount = 2,

		/// <commentsfrom cref="UIA:IL.ShownValuesAttrs.vcShowBoth" filter="Both" />
		Both = 3
	}

	/// <summary>
	/// Speacifies whether any of the 3D shading is displayed.
	/// </summary>
	public enum ChartShading
	{
		/// <commentsfrom cref="UIA:IL.ShadowAttrs.vcNoShadow" filter="None" />
		None,

		/// <commentsfrom cref="UIA:IL.ShadowAttrs.vcDisplayTopLight" filter="ColorLight" />
		ColorLight,

		/// <commentsfrom cref="UIA:IL.ShadowAttrs.vcDisplayTopDark" filter="ColorDark" />
		ColorDark
	}

	/// <summary>
	/// Specifies the appearance of a symbol on a point.
	/// </summary>
	public enum ChartSymbolShape
	{
		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolNone" filter="None" />
		None = 0,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolBox" filter="Box" />
		Box,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolDot" filter="Dot" />
		Dot,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolTri" filter="Tri" />
		Tri,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolDiamond" filter="Diamond" />
		Diamond,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolInvertedTri" filter="InvertedTri" />
		InvertedTri,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolStar" filter="Star" />
		Star,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolVerticalLine" filter="VerticalLine" />
		VerticalLine,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolHorizontalLine" filter="HorizontalLine" />
		HorizontalLine,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolCross" filter="Cross" />
		Cross,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolDiagCross" filter="DiagCross" />
		DiagCross,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolCircle" filter="Circle" />
		Circle,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolSquare" filter="Square" />
		Square,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolOpenTri" filter="OpenTri" />
		OpenTri,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolOpenDiamond" filter="OpenDiamond" />
		OpenDiamond,

		/// <commentsfrom cref="UIA:IL.PointShape.vcPointSymbolOpenInvertedTri" filter="OpenInvertedTri" />
		OpenInvertedTri
	}

	/// <summary>
	/// Specifies the position and shape of a point label.
	/// </summary>
	public enum ChartValueLabelAppearance
	{
		/// <commentsfrom cref="UIA:IL.PointLabelShapes.vcPointShapeLabel" filter="Label" />
		Label = 0,

		/// <commentsfrom cref="UIA:IL.PointLabelShapes.vcPointShapeTriangleMarker" filter="TriangleMarker" />
		TriangleMarker,

		/// <commentsfrom cref="UIA:IL.PointLabelShapes.vcPointShapeArrowMarker" filter="ArrowMarker" />
		ArrowMarker
	}

	/// <summary>
	/// Specifies the appearance of the border around the outside edges of the chart.
	/// </summary>
	public enum ChartBorderStyle
	{
		/// <summary>
		/// Not set.
		/// </summary>
		NotSet,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderNone" filter="None" />
		None,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderEmpty" filter="Empty" />
		Empty,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderSolid" filter="Solid" />
		Solid,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderRaised" filter="Raised" />
		Raised,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderInset" filter="Inset" />
		Inset,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderRaisedBevel" filter="RaisedBevel" />
		RaisedBevel,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderInsetBevel" filter="InsetBevel" />
		InsetBevel,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderGroove" filter="Groove" />
		Groove,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderFillet" filter="Fillet" />
		Fillet,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderDouble" filter="Double" />
		Double,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderDashed" filter="Dashed" />
		Dashed,

		/// <commentsfrom cref="UIA:IL.BorderStyles.vcBorderOpaque" filter="Opaque" />
		Opaque
	}

	/// <summary>
	/// Specifies where a legend item is located in relation
	/// to the corresponding chart dimension.
	/// </summary>
	public enum ChartCompass
	{
		/// <commentsfrom cref="UI:CctContext.Compass" filter="North" />
		North,

		/// <commentsfrom cref="UI:CctContext.Compass" filter="South" />
		South,

		/// <commentsfrom cref="UI:CctContext.Compass" filter="East" />
		East,

		/// <commentsfrom cref="UI:CctContext.Compass" filter="West" />
		West

	}

	/// <summary>
	/// Specifies line join style values.
	/// </summary>
	public enum ChartLineJoin
	{
		/// <commentsfrom cref="UI:SFANativeMethods.LineJoinMITER" filter="Miter" />
		Miter = 0,

		/// <commentsfrom cref="UI:SFANativeMethods.LineJoinBEVEL" filter="Bevel" />
		Bevel = 1,

		/// <commentsfrom cref="UI:SFANativeMethods.LineJoinROUND" filter="Round" />
		Round = 2,

		/// <commentsfrom cref="UI:SFANativeMethods.LineJoinMITERCLIPPED" filter="MiterClipped" />
		MiterClipped = 3
	}

	/// <summary>
	/// Specifies whether the pie floats above the plot figure and at what distance.
	/// </summary>
	public enum ChartPieSliceDetachment
	{
		/// <commentsfrom cref="UIA:IL.PerspectiveAttrs.vcNoDetachment" filter="NoDetachment" />
		NoDetachment,

		/// <commentsfrom cref="UIA:IL.PerspectiveAttrs.vcSmallestDetachment" filter="SmallestSlice" />
		SmallestSlice,

		/// <commentsfrom cref="UIA:IL.PerspectiveAttrs.vcLargestDetachment" filter="LargestSlice" />
		LargestSlice
	}

	/// <summary>
	/// Specifies the effect for diagonal lines.
	/// </summary>
	public enum ChartLightShape
	{
		/// <commentsfrom cref="UIA:IL.LightShape.vcLightRectangle" filter="Rectangle" />
		Rectangle,

		/// <commentsfrom cref="UIA:IL.LightShape.vcLightEllipse" filter="Ellipse" />
		Ellipse,

		/// <commentsfrom cref="UIA:IL.LightShape.vcLightEdge" filter="Edge" />
		Edge
	}

	/// <summary>
	/// Specifies one of the shape of lit areas
	/// </summary>
	public enum ChartLightGradient
	{
		/// <commentsfrom cref="UIA:IL.LightGradient.vcLightSimple" filter="Simple" />
		Simple,

		/// <commentsfrom cref="UIA:IL.LightGradient.vcLightTriangle" filter="Triangle" />
		Triangle,

		/// <commentsfrom cref="UIA:IL.LightGradient.vcLightSigmaBell" filter="SigmeBell" />
		SigmeBell
	}

	/// <summary>
	/// Specifies the sorting of axis values and their related data.
	/// </summary>
	public enum ChartSortType
	{
		/// <summary>
		/// Axis values and their related data are sorted in ascending order.
		/// </summary>
		Ascending,

		/// <summary>
		/// Axis values and their related data are sorted in descending order.
		/// </summary>
		Descending,

		/// <summary>
		/// Axis values and their related data are sorted that of the source data.
		/// </summary>
		Original,

		/// <summary>
		/// Axis values and their related data are sorted that of the source data, in reverse order.
		/// </summary>
		Original2
	}

	/// <summary>
	/// Specifies how a series is shown.
	/// </summary>
	public enum ChartSeriesDisplay
	{
		/// <commentsfrom cref="UIA:OlapAttrs.vcSDShow" filter="Show" />
		Show,

		/// <commentsfrom cref="UIA:OlapAttrs.vcSDHide" filter="Hide" />
		Hide,

		/// <commentsfrom cref="UIA:OlapAttrs.vcSDExcludeValuesOnly" filter="Exclude" />
		Exclude,

		/// <commentsfrom cref="UIA:OlapAttrs.vcSDExclude" filter="ExcludeHoles" />
		ExcludeHoles
	}

	/// <summary>
	/// Specifies the type of line formed by connected points in a chart.
	/// </summary>
	public enum ChartLinePattern
	{
		/// <commentsfrom cref="UIA:IL.LineStyle.vcPatternSolid" filter="Solid" />
		Solid,

		/// <commentsfrom cref="UIA:IL.LineStyle.vcPatternDash" filter="Dash" />
		Dash,

		/// <commentsfrom cref="UIA:IL.LineStyle.vcPatternDot" filter="Dot" />
		Dot,

		/// <commentsfrom cref="UIA:IL.LineStyle.vcPatternDashDot" filter="DashDot" />
		DashDot,

		/// <commentsfrom cref="UIA:IL.LineStyle.vcPatternDashDotDot" filter="DashDotDot" />
		DashDotDot,

		/// <commentsfrom cref="UIA:IL.LineStyle.vcPatternNone" filter="None" />
		None
	}

	/// <summary>
	/// Specifies the orientation for a chart.
	/// </summary>
	public enum ChartRotation
	{
		/// <summary>
		/// Chart is drawn horizontally from left to right.
		/// </summary>
		Rotate0,

		/// <summary>
		/// Chart is drawn vertically from bottom to top.
		/// </summary>
		Rotate90,

		/// <summary>
		/// Chart is drawn horizontally from right to left.
		/// </summary>
		Rotate180,

		/// <summary>
		/// Chart is drawn vertically from top to bottom.
		/// </summary>
		Rotate270
	}

	/// <summary>
	/// Specifies the filter method for chart.
	/// </summary>
	public enum ChartPlotFilterMethod
	{
		///<summary>
		/// None of the data's part filters out.
		///</summary>
		None,

		///<summary>
		/// The source data is filtered out.
		///</summary>
		Default,

		///<summary>
		/// The layout of the filtered chart is filtered out.
		///</summary>
		Alternative
	}

	#endregion

	#region [] ************** Internal **************
	/// <summary>
	/// Internal mirror of the Office theme entries of ChartColorGeneration. Each member has the
	/// same name and number as the public member it matches, so a value can be cast between the two
	/// enums in either direction without a lookup table.
	/// </summary>
	internal enum Office2007Themes
	{
		/// <summary>
		/// Numbers 0 through 21 must stay equal to the ChartColorGeneration members of the same
		/// name. Renumbering either enum alone would make a cast land on a different palette.
		/// </summary>
		Standard = 0,
		/// <summary>
		/// Matches ChartColorGeneration.Office, which is 1.
		/// </summary>
		Office = 1,
		/// <summary>
		/// Matches ChartColorGeneration.GrayScale, which is 2.
		/// </summary>
		GrayScale = 2,
		Apex = 3,
		Aspect = 4,
		Civic = 5,
		Concourse = 6,
		Equity = 7,
		Flow = 8,
		Foundry = 9,
		Median = 10,
		Metro = 11,
		Module = 12,
		Opulent = 13,
		Oriel = 14,
		Origin = 15,
		Paper = 16,
		Solstice = 17,
		Technic = 18,
		Trek = 19,
		Urban = 20,
		/// <summary>
		/// This is the last Office theme. ChartColorGeneration skips from 21 to 100, so no member
		/// of this enum may take a number in 22 to 99 that the public enum might later use for
		/// something else.
		/// </summary>
		Verve = 21
	}

	/// <summary>
	/// Internal mirror of the two report-palette entries of ChartColorGeneration. They sit at 100
	/// and up, apart from the Office range 0 to 21, so the range a number falls in tells which of
	/// the two internal enums it belongs to.
	/// </summary>
	internal enum CrystalReportsThemes
	{
		/// <summary>
		/// Must equal ChartColorGeneration.CrystalReports10, which is 100.
		/// </summary>
		CrystalReports10 = 100,
		/// <summary>
		/// Must equal ChartColorGeneration.CrystalReports14, which is 101. The member name differs
		/// from the public one, so only the number carries the match. A cast works, but a lookup by
		/// name does not.
		/// </summary>
		SrystalReports14 = 101
	}

	/// <summary>
	/// Lets chart code record on an object whether an edit is in progress. The flag is both read
	/// and written through this interface.
	/// </summary>
	internal interface IChartEditingNotify
	{
		/// <summary>
		/// A settable flag. Implementers hold the state, and callers turn it on and off.
		/// </summary>
		bool OnEditing { get; set; }
	}
	#endregion
}
