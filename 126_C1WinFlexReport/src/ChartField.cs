/*
 * Holds the settings of a chart placed in a report, draws them as a picture, and loads them in two
 * ways. The static PropsTable writes each setting only when it differs from its default and reads
 * it back into the instance. The Import path maps a legacy CustomField XML node onto the 2D
 * chart's first group, axes, labels and legend. The constructor's Init must run before either
 * path, because both write into sub-objects Init creates. InternalBuildBrick builds an image
 * brick, or a text brick showing the exception if drawing throws, and every setter and sub-object
 * change funnels into OnPropertyChanged.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;

using C1.Win.Interop;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.Design;
using System.Runtime.CompilerServices;
using System.Reflection;

#endregion

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a chart field of a report.
	/// </summary>
	[TypeConverter(typeof(ChartFieldTypeConverter))]
	public class ChartField : FieldBase
	{
		/// <summary>
		/// Default for DataColor. The field initializer and ShouldSerializeDataColor both compare
		/// against this one value, so a color equal to it is not written.
		/// </summary>
		static readonly private Color _defDataColor = C1Colors.FromRgb(70, 130, 180);
		private Color _dataColor = _defDataColor;

		/// <summary>
		/// One table shared by every ChartField instance and handed out by GetPropsTable. It holds
		/// only delegates that receive the instance as a parameter and keeps no per-object state.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		#region Class PropsTable

		/// <summary>
		/// Maps each persisted name to a writer (w, o) and a reader (r, o), where o is the
		/// ChartField being saved or loaded. Writers pass a default value or call a ShouldSerialize
		/// method so that unchanged settings can be left out.
		/// </summary>
		private class PropsTable : PropsTable<ChartField>
		{
			public PropsTable()
			{
				// Enum, bool and string readers assign the backing field directly and bypass the
				// property setters, so loading a value raises no OnPropertyChanged.
				RegisterProp(c_ImageType, (w, o) =>
				{
					w.WriteEnum<ChartImageType>(c_ImageType, o._imageType, c_DefImageType);
				}, (r, o) =>
				{
					o._imageType = r.ReadEnum<ChartImageType>();
				});
				RegisterProp(c_DataSource, (w, o) =>
				{
					w.WriteIfNotNullOrEmpty(c_DataSource, o._dataSource);
				}, (r, o) =>
				{
					o._dataSource = r.ReadString();
				});
				RegisterProp(c_FilterExpression, (w, o) =>
				{
					w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression);
				}, (r, o) =>
				{
					o._filterExpression = r.ReadString();
				});
				RegisterProp(c_VisualizationType, (w, o) =>
				{
					w.WriteEnum<ChartVisualizationType>(c_VisualizationType, o._visualizationType, c_DefVisualizationType);
				}, (r, o) =>
				{
					o._visualizationType = r.ReadEnum<ChartVisualizationType>();
				});
				RegisterProp(c_ColorGeneration, (w, o) =>
				{
					w.WriteEnum<ChartColorGeneration>(c_ColorGeneration, o._colorGeneration, ChartColorGeneration.Standard);
				}, (r, o) =>
				{
					o._colorGeneration = r.ReadEnum<ChartColorGeneration>();
				});
				// DataColor has no default constant, so its writer relies on
				// ShouldSerializeDataColor comparing against _defDataColor, and an unchanged color
				// is skipped.
				RegisterProp(c_DataColor, (w, o) =>
				{
					if (o.ShouldSerializeDataColor())
						w.WriteColor(c_DataColor, o._dataColor);
				}, (r, o) =>
				{
					o._dataColor = r.ReadColor();
				});
				RegisterProp(c_Palette, (w, o) =>
				{
					w.WriteIfNotNullOrEmpty(c_Palette, o._palette);
				}, (r, o) =>
				{
					o._palette = r.ReadString();
				});
				RegisterProp(c_UseGrayscale, (w, o) =>
				{
					w.WriteBool(c_UseGrayscale, o._useGrayscale, c_DefUseGrayscale);
				}, (r, o) =>
				{
					o._useGrayscale = r.ReadBool();
				});
				RegisterProp(c_UseAntiAliasedGraphics, (w, o) =>
				{
					w.WriteBool(c_UseAntiAliasedGraphics, o._useAntiAliasedGraphics, c_DefUseAntiAliasedGraphics);
				}, (r, o) =>
				{
					o._useAntiAliasedGraphics = r.ReadBool();
				});
				RegisterProp(c_UseAntiAliasedText, (w, o) =>
				{
					w.WriteBool(c_UseAntiAliasedText, o._useAntiAliasedText, c_DefUseAntiAliasedText);
				}, (r, o) =>
				{
					o._useAntiAliasedText = r.ReadBool();
				});
				// Object-valued settings are read with ReadObject into the instance Init already
				// created rather than replaced. The sub-object therefore keeps its PropertyChanged
				// subscription, and loading requires the constructor to have run.
				RegisterProp(c_DefaultStyle, (w, o) =>
				{
					if (o.ShouldSerializeDefaultStyle())
						w.WriteObject(c_DefaultStyle, o._defaultStyle);
				}, (r, o) =>
				{
					r.ReadObject(o._defaultStyle);
				});
				RegisterProp(c_Header, (w, o) =>
				{
					if (o.ShouldSerializeHeader())
						w.WriteObject(c_Header, o._header);
				}, (r, o) =>
				{
					r.ReadObject(o._header);
				});
				RegisterProp(c_Footer, (w, o) =>
				{
					if (o.ShouldSerializeFooter())
						w.WriteObject(c_Footer, o._footer);
				}, (r, o) =>
				{
					r.ReadObject(o._footer);
				});
				RegisterProp(c_Legend, (w, o) =>
				{
					if (o.ShouldSerializeLegend())
						w.WriteObject(c_Legend, o._legend);
				}, (r, o) =>
				{
					r.ReadObject(o._legend);
				});
				RegisterProp(c_ChartLabels, (w, o) =>
				{
					if (o.ShouldSerializeChartLabels())
						w.WriteObject(c_ChartLabels, o._chartLabels);
				}, (r, o) =>
				{
					r.ReadObject(o._chartLabels);
				});
				RegisterProp(c_ChartGroups2D, (w, o) =>
				{
					if (o.ShouldSerializeChartGroups2D())
						w.WriteObject(c_ChartGroups2D, o._chartGroups2D);
				}, (r, o) =>
				{
					r.ReadObject(o._chartGroups2D);
				});
				RegisterProp(c_ChartGroups3D, (w, o) =>
				{
					if (o.ShouldSerializeChartGroups3D())
						w.WriteObject(c_ChartGroups3D, o._chartGroups3D);
				}, (r, o) =>
				{
					r.ReadObject(o._chartGroups3D);
				});
				// Unlike the other sub-objects, ChartArea2D is written without a ShouldSerialize
				// check, so it appears in the output even when unchanged.
				RegisterProp(c_ChartArea2D, (w, o) =>
				{
					w.WriteObject(c_ChartArea2D, o._chartArea2D);
				}, (r, o) =>
				{
					r.ReadObject(o._chartArea2D);
				});
				RegisterProp(c_ChartArea3D, (w, o) =>
				{
					if (o.ShouldSerializeChartArea3D())
						w.WriteObject(c_ChartArea3D, o._chartArea3D);
				}, (r, o) =>
				{
					r.ReadObject(o._chartArea3D);
				});
				RegisterProp(c_VisualEffects, (w, o) =>
				{
					if (o.ShouldSerializeVisualEffects())
						w.WriteObject(c_VisualEffects, o._visualEffects);
				}, (r, o) =>
				{
					r.ReadObject(o._visualEffects);
				});
			}
		}

		#endregion

		#region Const

		/// <summary>
		/// Keys used by the PropsTable. c_ImageType, c_DataColor and c_Palette also serve as legacy
		/// XML element names in the Import path, and c_DataSource is appended to the field name to
		/// name an imported data source.
		/// </summary>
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

		/// <summary>
		/// Defaults compared against when writing and reported through the DefaultValue attributes
		/// on the properties.
		/// </summary>
		private const ChartImageType c_DefImageType = ChartImageType.Emf;
		private const string c_DefPalette = "";
		private const ChartVisualizationType c_DefVisualizationType = ChartVisualizationType.Chart2D;
		private const string c_DefDataSource = "";
		private const string c_DefFilterExpression = "";
		private const bool c_DefUseGrayscale = false;
		private const bool c_DefUseAntiAliasedGraphics = false;
		private const bool c_DefUseAntiAliasedText = false;
		private const ChartColorGeneration c_DefColorGeneration = ChartColorGeneration.Standard;
		#endregion

		#region Fields

		/// <summary>
		/// Enum and bool fields start at their type's zero value. The sub-object fields stay null
		/// until Init fills them in the constructor.
		/// </summary>
		private ChartImageType _imageType;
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
		/// <summary>
		/// These start empty rather than null; the string writers leave out both null and empty
		/// values.
		/// </summary>
		private string _dataSource = "";
		private string _filterExpression = "";

		#endregion

		#region Import

		/// <summary>
		/// Imports a chart from the xml file.
		/// </summary>
		/// <param name="node">Input node.</param>
		internal override void Import(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// Base fields are imported first. Chart settings live in an optional CustomField
			// child, and a missing child leaves every chart setting as Init made it.
			base.Import(node);
			C1.Win.C1Document.Serialization.XmlNodeWrapperBase customFieldNode = node.SelectSingleNode("CustomField");
			ImportCustomField(customFieldNode);
		}

		/// <summary>
		/// Imports CustomField from xml node.
		/// </summary>
		/// <param name="node"></param>
		private void ImportCustomField(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			if (node == null)
				return;

			// Order matters here. ImportChartType must run before ImportChartLabels and
			// ImportLegend, which read Group0's chart type. ImportChartData must run before
			// ImportChartGroup, ImportChartLabels and ImportLegend, which loop over or count the
			// series it creates.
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

		private void ImportRecordSource(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// A legacy chart with its own RecordSource gets a separate data source. An empty value
			// means the chart uses the report's main source, and nothing changes.
			string recordSource = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "RecordSource", string.Empty);

			if (string.IsNullOrEmpty(recordSource))
				return;

			// The new source is cloned from the main one, so when the report has no main data
			// source the RecordSource is dropped. ParentReport must already be set when Import
			// runs.
			DataSource mainDataSource = this.ParentReport.DataSource;
			if (mainDataSource == null)
				return;

			// Copies the main source's settings, then overrides the name and record source.
			// Example: a field named Chart1 yields a source named Chart1DataSource, which is added
			// to the report and assigned through the DataSource setter, raising OnPropertyChanged.
			DataSource newDataSource = new DataSource();
			newDataSource.AssignFrom(mainDataSource);
			newDataSource.Name = this.Name + c_DataSource;
			newDataSource.RecordSource = recordSource;

			this.ParentReport.DataSources.Add(newDataSource);
			this.DataSource = newDataSource.Name;
		}

		private void ImportChartType(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// Legacy ChartType codes map onto Group0's 2D type. Codes 2 and 4 both become XYPlot,
			// and 5 becomes a plain Bar.
			int chartType = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "ChartType", 0);
			Chart2DType chartType2D;
			switch (chartType)
			{
				case 1: //chAreaChart
					chartType2D = Chart2DType.Area;
					break;
				case 2: //chPointsChart
					chartType2D = Chart2DType.XYPlot;
					break;
				case 3: //chPieChart
					chartType2D = Chart2DType.Pie;
					break;
				case 4: //chScatterChart
					chartType2D = Chart2DType.XYPlot;
					break;
				case 5:
					chartType2D = Chart2DType.Bar;
					break;
				case 6: //chStepChart
					chartType2D = Chart2DType.Step;
					break;
				case 7: //chHistogramChart
					chartType2D = Chart2DType.Histogram;
					break;
				case 8: //chRadarChart
					chartType2D = Chart2DType.Radar;
					break;
				case 9: //chPolarChart
					chartType2D = Chart2DType.Polar;
					break;
				// Code 0, which is also the value used when ChartType is absent, and any unlisted
				// code land here. The result is a Bar chart with the area inverted and the X axis
				// reversed, the only case that also changes _chartArea2D.
				default: //chBarChart
					chartType2D = Chart2DType.Bar;
					_chartArea2D.Inverted = true;
					_chartArea2D.AxisX.Reversed = true;
					break;
			}
			_chartGroups2D.Group0.ChartType = chartType2D;
		}

		private void ImportChartData(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// ChartType is read from the node again rather than taken from Group0. The raw code is
			// needed because codes 2 and 4 both become XYPlot, yet only code 2 clears the series
			// lines below.
			int chartType = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "ChartType", 0);
			string dataX = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "DataX", string.Empty);
			string dataY = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "DataY", string.Empty);
			int aggregate = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "Aggregate", 0);
			// The fallback has the same RGB value as _defDataColor, so a missing DataColor leaves
			// the property at its default.
			Color defaultDataColor = C1Colors.FromRgb(70, 130, 180);
			Color dataColor = C1.Win.FlexReport.Legacy.Utils.ReadColor(node, c_DataColor, defaultDataColor);
			string palette = C1.Win.FlexReport.Legacy.Utils.ReadString(node, c_Palette, string.Empty);
			string dataYLabels = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "DataYLabels", string.Empty);
			int seriesOffset = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "SeriesOffset", 0);

			bool is3Dor2Dpie = chartType == 3;
			bool isXYPlot = chartType == 2;

			// These go through the public setters, so each changed value raises OnPropertyChanged.
			// An empty palette selects ChartColorGeneration.Default, and any non-empty one selects
			// Custom.
			DataColor = dataColor;
			Palette = palette;
			ColorGeneration = string.IsNullOrEmpty(palette) ? ChartColorGeneration.Default : ChartColorGeneration.Custom;

			Chart2DData chartData = _chartGroups2D.Group0.ChartData;
			// A non-empty X column becomes a category group; without one no category group is
			// added. Aggregate 0 means one point per record, which sets IsForEachRecord.
			if (!string.IsNullOrEmpty(dataX))
				chartData.CategoryGroups.AddNewGroup(dataX);
			if (aggregate == 0)
				chartData.IsForEachRecord = true;

			// DataY and DataYLabels are ';'-separated lists matched by position, without trimming.
			// Example: DataY "Sales;Cost" with DataYLabels "Revenue" gives two series labelled
			// "Revenue" and "Cost", the second falling back to its column text. For a pie (code 3)
			// every label is a single space.
			char[] delimiters = new char[] { ';' };
			string[] dataYCols = string.IsNullOrEmpty(dataY) ? new string[0] : dataY.Split(delimiters);
			string[] dataYLabelArray = string.IsNullOrEmpty(dataYLabels) ? new string[0] : dataYLabels.Split(delimiters);
			for (int i = 0; i < dataYCols.Length; i++)
			{
				string dataYCol = dataYCols[i];
				ChartDataSeries dataSerie = chartData.SeriesValues.AddNewSeries();
				string label = is3Dor2Dpie ? " " : (i < dataYLabelArray.Length) ? dataYLabelArray[i] : dataYCol;
				dataSerie.Label = label;
				dataSerie.Offset = seriesOffset;
				// Only code 2 removes the series line pattern. Code 4 keeps it, and that is the
				// one difference between the two XYPlot imports.
				if (isXYPlot)
					dataSerie.LineStyle.Pattern = ChartLinePattern.None;

				// Each series gets exactly one data value. With aggregate 0 the column text is the
				// expression; otherwise it is wrapped in the aggregate name, so aggregate 3 on
				// Sales gives Avg(Sales).
				ChartDataValue dataValue = dataSerie.DataValues.AddNewValue();
				if (aggregate == 0)
					dataValue.ValueExpression = dataYCol;
				else
				{
					string aggregateName = GetAggregateName(aggregate);
					dataValue.ValueExpression = string.Format("{0}({1})", aggregateName, dataYCol);
				}
			}
		}

		private void ImportChartLabels(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// When absent, LabelOffset defaults to 20 and ShowPercentages defaults to true.
			int labelCompass = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "LabelCompass", 0);
			int labelAutoArrangeMethod = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "LabelAutoArrangeMethod", 0);
			int labelAutoArrangeOptions = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "LabelAutoArrangeOptions", 0);
			bool labelConnected = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "LabelConnected", false);
			int labelOffset = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "LabelOffset", 20);
			bool showPercentages = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "ShowPercentages", true);
			bool radialLabels = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "RadialLabels", false);

			ChartAutoLabelArrangement arrangement = _chartLabels.AutoArrangement;
			// The raw integers are cast to the arrangement enums with no range check, so each
			// legacy value is taken as the enum member with the same number.
			arrangement.Method = (ChartAutoLabelArrangementMethod)labelAutoArrangeMethod;
			arrangement.Options = (ChartAutoLabelArrangementOptions)labelAutoArrangeOptions;

			Chart2DGroup group = _chartGroups2D.Group0;
			// Labels are visible when LabelCompass is nonzero, and a pie also needs RadialLabels.
			// A pie's default label style gets an opaque white background whether or not its
			// labels end up visible.
			bool dataLabelVisible = (labelCompass != 0);
			if (group.ChartType == Chart2DType.Pie)
			{
				dataLabelVisible &= radialLabels;
				ChartStyle style = _chartLabels.DefaultLabelStyle;
				style.BackColor = C1Colors.White;
				style.Opaque = true;
			}
			foreach (ChartDataSeries serie in group.ChartData.SeriesValues)
			{
				ChartDataLabel dataLabel = serie.DataLabel;
				dataLabel.Visible = dataLabelVisible;
				// Compass codes are shifted down by one because 0 means hidden, so LabelCompass 3
				// becomes enum value 2. The offset is multiplied by 15, so the default 20 becomes
				// 300.
				if (labelCompass != 0)
					dataLabel.Compass = (ChartLabelCompass)(labelCompass - 1);
				dataLabel.Offset = labelOffset * 15;
				dataLabel.Connected = labelConnected;
				// Pie labels show the slice text, plus the percentage in parentheses when
				// ShowPercentages is true; other charts show the Y value. The template is set on
				// every series, including hidden ones.
				dataLabel.Text = group.ChartType == Chart2DType.Pie ? "{#TEXT}" + (showPercentages? " ({%YVAL})" : "") : "{#YVAL}";
			}
		}

		private void ImportChartAxes(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// Missing limits default to -1, which ImportChartAxis treats as no limit.
			string formatX = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "FormatX", string.Empty);
			string formatY = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "FormatY", string.Empty);
			bool showGridlines = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "GridLines", false);
			double xMax = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "XMax", -1);
			double xMin = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "XMin", -1);
			double yMax = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "YMax", -1);
			double yMin = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "YMin", -1);

			Chart2DAxis axisX = _chartArea2D.AxisX;
			Chart2DAxis axisY = _chartArea2D.AxisY;
			ImportChartAxis(axisX, formatX, xMax, xMin);
			ImportChartAxis(axisY, formatY, yMax, yMin);
			// GridLines controls only the Y axis's major grid; the X axis grid is left as it is.
			axisY.GridMajor.Visible = showGridlines;
		}

		private void ImportChartAxis(Chart2DAxis axis, string format, double max, double min)
		{
			// A non-empty format switches the axis to manual numeric formatting with that string.
			// A max or min of exactly -1 counts as absent and keeps automatic scaling. Any other
			// value turns off the matching Auto flag before setting the limit.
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

		private void ImportPlotArea(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// Use3D only switches Group0's 3D look. The View3D values are set from the node or its
			// defaults (depth 10, elevation 45, rotation 45, shading 0) whether or not Use3D is
			// true. Shading is cast to ChartShading by number.
			bool boxedPlotArea = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "Boxed", false);
			bool use3dView = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "Use3D", false);
			int view3dDepth = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "View3dDepth", 10);
			int view3dElevation = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "View3dElevation", 45);
			int view3dRotation = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "View3dRotation", 45);
			int view3dShading = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "View3dShading", 0);

			_chartGroups2D.Group0.Use3D = use3dView;
			_chartArea2D.PlotArea.Boxed = boxedPlotArea;

			Chart2DView3D view3D = _chartArea2D.PlotArea.View3D;
			view3D.Depth = view3dDepth;
			view3D.Elevation = view3dElevation;
			view3D.Rotation = view3dRotation;
			view3D.Shading = (ChartShading)view3dShading;
		}

		private void ImportLegend(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// show / hide
			int showLegend = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "ShowLegend", 0);
			// ShowLegend 1 forces the legend on and 2 forces it off. Any other value, including
			// the default 0, decides automatically: a pie hides the legend when radial labels are
			// on, and other charts show it only with more than one series. For example, DataY
			// "Sales;Cost" gives two series and a visible legend.
			switch (showLegend)
			{
				case 1:
					_legend.Visible = true;
					break;
				case 2:
					_legend.Visible = false;
					break;
				default:
					Chart2DGroup group = _chartGroups2D.Group0;
					if (group.ChartType == Chart2DType.Pie)
					{
						bool pieLabels = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "RadialLabels", false);
						_legend.Visible = !pieLabels;
					}
					else
						_legend.Visible = group.ChartData.SeriesValues.Count > 1;
					break;
			}
		}

		private void ImportChartGroup(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// outline
			bool showOutline = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "ShowOutline", true);
			// The outline color defaults to transparent when the node has none.
			Color outlineColor = C1.Win.FlexReport.Legacy.Utils.ReadColor(node, "OutlineColor", C1Colors.Transparent);
			Chart2DGroup group = _chartGroups2D.Group0;
			group.ShowOutline = showOutline;
			group.OutlineColor = outlineColor;

			// Pie settings are read from the CustomField node itself and applied whatever the
			// chart type. Radar, polar and histogram settings come from optional child nodes and
			// are skipped when the child is missing.
			ImportChartPie(node);
			XmlNodeWrapperBase radarNode = node.SelectSingleNode("Radar");
			ImportChartRadar(radarNode);
			XmlNodeWrapperBase polarNode = node.SelectSingleNode("Polar");
			ImportChartPolar(polarNode);
			XmlNodeWrapperBase histogramNode = node.SelectSingleNode("Histogram");
			ImportChartHistogram(histogramNode);
		}

		private void ImportChartPie(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			bool pieClockwise = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "PieClockwise", false);
			int pieInnerRadius = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "PieInnerRadius", 0);
			int pieStartAngle = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "PieStartAngle", 0);
			bool showPercentages = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "ShowPercentages", true);

			// InnerRadius and Start are copied as plain integers. LegendLayout changes only when
			// ShowPercentages is true, which is also its default, so false leaves the existing
			// layout.
			ChartPie pie = _chartGroups2D.Group0.Pie;
			pie.Clockwise = pieClockwise;
			pie.InnerRadius = pieInnerRadius;
			pie.Start = pieStartAngle;
			if (showPercentages)
				pie.LegendLayout = ChartPieLegendLayout.Percentage;
		}

		private void ImportChartRadar(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			if (node == null) return;

			// Degrees defaults to true and Start defaults to 0; the values go straight onto
			// Group0's radar settings.
			bool radarDegrees = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "Degrees", true);
			bool radarFilled = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "Filled", false);
			bool radarFlatGridlines = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "FlatGridLines", false);
			double radarStart = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "Start", 0);

			ChartRadar radar = _chartGroups2D.Group0.Radar;
			radar.Degrees = radarDegrees;
			radar.Filled = radarFilled;
			radar.FlatGridLines = radarFlatGridlines;
			radar.Start = radarStart;
		}

		private void ImportChartPolar(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			if (node == null) return;

			// PiRatioAnnotations defaults to true. A missing Polar node leaves every polar setting
			// as Init made it.
			bool degrees = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "Degrees", true);
			double start = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "Start", 0);
			bool pith = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "PiRatioAnnotations", true);

			ChartPolar polar = _chartGroups2D.Group0.Polar;
			polar.Degrees = degrees;
			polar.PiRatioAnnotation = pith;
			polar.Start = start;
		}

		private void ImportChartHistogram(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			if (node == null) return;

			// Per-series histogram settings are read from the same Histogram node before the
			// group-level ones. They reach only the series that ImportChartData already created.
			ImportChartSeriesHistogram(node);

			// NormalizationInterval defaults to -1 and is stored as read, with no -1 check like
			// the one used for axis limits.
			double normInterval = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "NormalizationInterval", -1);
			bool normalized = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "Normalized", false);

			ChartHistogram histogram = _chartGroups2D.Group0.Histogram;
			histogram.Normalized = normalized;
			histogram.NormalizationInterval = normInterval;

			// The normal curve is configured in place on the histogram's existing NormalDisplay
			// object.
			XmlNodeWrapperBase normalDisplayNode = node.SelectSingleNode("NormalDisplay");
			ImportNormalCurve(normalDisplayNode, histogram.NormalDisplay);
		}

		private void ImportChartSeriesHistogram(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			if (node == null) return;

			// IntervalNumber defaults to 7, IntervalStart to 0 and IntervalWidth to 1. The same
			// values are copied onto every series in Group0.
			ChartHistogramDisplayType displayType = C1.Win.FlexReport.Legacy.Utils.ReadEnum<ChartHistogramDisplayType>(node, "DisplayType", ChartHistogramDisplayType.Histogram);
			ChartHistogramIntervalMethod intervalCreationMethod = C1.Win.FlexReport.Legacy.Utils.ReadEnum<ChartHistogramIntervalMethod>(node, "IntervalCreationMethodEnum", ChartHistogramIntervalMethod.Automatic);
			int intervalNumber = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "IntervalNumber", 7);
			double intervalStart = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "IntervalStart", 0);
			double intervalWidth = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "IntervalWidth", 1);

			foreach (ChartDataSeries serie in _chartGroups2D.Group0.ChartData.SeriesValues)
			{
				ChartSeriesHistogram histogram = serie.Histogram;
				histogram.DisplayType = displayType;
				histogram.IntervalCreationMethod = intervalCreationMethod;
				histogram.IntervalNumber = intervalNumber;
				histogram.IntervalStart = intervalStart;
				histogram.IntervalWidth = intervalWidth;
			}
		}

		private void ImportNormalCurve(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node, ChartNormalCurve normalCurve)
		{
			if (node == null) return;

			// UseAntiAlias defaults to true and Visible to false, so a NormalDisplay node without
			// Visible keeps the curve hidden.
			bool useAntiAlias = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "UseAntiAlias", true);
			bool visible = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "Visible", false);
			bool foreground = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "ForegroundDisplay", false);

			normalCurve.Visible = visible;
			normalCurve.ForegroundDisplay = foreground;
			normalCurve.UseAntiAlias = useAntiAlias;

			// Fill and line styles come from optional child nodes and edit the curve's own style
			// objects in place.
			XmlNodeWrapperBase fillStyleNode = node.SelectSingleNode("FillStyle");
			ImportFillStyle(fillStyleNode, normalCurve.FillStyle);
			XmlNodeWrapperBase lineStyleNode = node.SelectSingleNode("LineStyle");
			ImportLineStyle(lineStyleNode, normalCurve.LineStyle);
		}

		private void ImportFillStyle(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node, ChartFillStyle fillStyle)
		{
			if (node == null) return;

			// Alpha defaults to fully opaque (0xff). The byte cast keeps only the low 8 bits, so
			// 300 would become 44.
			const int c_alpha = 0xff;
			int alpha = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "Alpha", c_alpha);
			// Color1 and Color2 are stored as packed ARGB integers and decoded by ReadColorByArgb,
			// while OutlineColor uses the ordinary legacy color reader.
			Color color1 = ReadColorByArgb(node, "Color1", C1Colors.Transparent);
			Color color2 = ReadColorByArgb(node, "Color2", C1Colors.White);
			ChartFillType fillType = C1.Win.FlexReport.Legacy.Utils.ReadEnum<ChartFillType>(node, "FillType", ChartFillType.SolidColor);
			ChartGradientStyle gradientStyle = C1.Win.FlexReport.Legacy.Utils.ReadEnum<ChartGradientStyle>(node, "GradientStyle", ChartGradientStyle.Horizontal);
			ChartHatchStyle hatchStyle = C1.Win.FlexReport.Legacy.Utils.ReadEnum<ChartHatchStyle>(node, "HatchStyle", ChartHatchStyle.Horizontal);
			Color outlineColor = C1.Win.FlexReport.Legacy.Utils.ReadColor(node, "OutlineColor", C1Colors.Transparent);
			int outlineThickness = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "OutlineThickness", 1);

			fillStyle.Alpha = (byte)alpha;
			fillStyle.Color1 = color1;
			fillStyle.Color2 = color2;
			fillStyle.FillType = fillType;
			fillStyle.GradientStyle = gradientStyle;
			fillStyle.HatchStyle = hatchStyle;
			fillStyle.OutlineColor = outlineColor;
			// Thickness is multiplied by 15, so the default 1 becomes 15. The image is read
			// through the legacy picture reader with the parent report and null as its fallback.
			fillStyle.OutlineThickness = outlineThickness * 15;
			fillStyle.Image = C1.Win.FlexReport.Legacy.Utils.ReadPictureHolder(node, "Image", ParentReport, null);
		}

		private void ImportLineStyle(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node, ChartLineStyle lineStyle)
		{
			if (node == null) return;

			// Color is a packed ARGB integer. Thickness is multiplied by 15 as for the fill
			// outline, and MiterLimit defaults to 10.
			Color color = ReadColorByArgb(node, "Color", C1Colors.Transparent);
			ChartLinePattern pattern = C1.Win.FlexReport.Legacy.Utils.ReadEnum<ChartLinePattern>(node, "Pattern", ChartLinePattern.Solid);
			int thickness = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, "Thickness", 1);
			ChartLineJoin lineJoin = C1.Win.FlexReport.Legacy.Utils.ReadEnum<ChartLineJoin>(node, "LineJoin", ChartLineJoin.Miter);
			float miterLimit = C1.Win.FlexReport.Legacy.Utils.ReadFloat(node, "MiterLimit", 10);

			lineStyle.Pattern = pattern;
			lineStyle.Color = color;
			lineStyle.Thickness = thickness * 15;
			lineStyle.LineJoin = lineJoin;
			lineStyle.MiterLimit = miterLimit;
		}

		private void ImportMisc(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			// The stored integer is cast to ChartImageType by number and written to the field
			// directly, so it raises no OnPropertyChanged. A missing value gives the enum's zero
			// member.
			int imageType = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, c_ImageType, 0);
			_imageType = (ChartImageType)imageType;
		}

		private string GetAggregateName(int customAggregate)
		{
			// Maps legacy aggregate codes 1 through 9 to the function names used in
			// ImportChartData's expressions; 8, for example, gives StDev. Any other code yields an
			// empty string.
			switch (customAggregate)
			{
				case 1: return "Sum";
				case 2: return "Count";
				case 3: return "Avg";
				case 4: return "Min";
				case 5: return "Max";
				case 6: return "Var";
				case 7: return "VarP";
				case 8: return "StDev";
				case 9: return "StDevP";
			}
			return "";
		}

		/// <summary>
		/// Reads transparent version of the color from xml.
		/// </summary>
		/// <param name="node">Xml node.</param>
		/// <param name="name">Name of the node to read.</param>
		/// <param name="defColor">Default color value.</param>
		private Color ReadColorByArgb(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node, string name, Color defColor)
		{
			// The default is packed with ToArgb, so a missing entry gives back defColor's
			// components. The int is split into bytes by shifting: 0x80FF0000 gives alpha 0x80,
			// red 0xFF, green 0 and blue 0. Each cast keeps only the low 8 bits, so a negative int
			// still yields the right alpha.
			int rgba = C1.Win.FlexReport.Legacy.Utils.ReadInt(node, name, defColor.ToArgb());
			byte alpha = (byte)(rgba >> 24);
			byte red = (byte)(rgba >> 16);
			byte green = (byte)(rgba >> 8);
			byte blue = (byte)rgba;
			return C1Colors.FromArgb(alpha, red, green, blue);
		}

		/// <summary>
		/// Reads a PictureHolder from Xml node.
		/// </summary>
		/// <param name="node">Xml node.</param>
		/// <param name="name">Name of the node to read.</param>
		/// <returns>Loaded PictureHolder (null if load has failed).</returns>
		private PictureHolder ReadImage(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node, string name)
		{
			// Returns null when the named child is missing or when Base64 decoding or picture
			// creation throws. Otherwise it builds the picture together with the report's actual
			// base path.
			XmlNodeWrapperBase imageNode = node.SelectSingleNode(name);
			if (imageNode == null) return null;
			try
			{
				return PictureHolder.FromObject(Convert.FromBase64String(imageNode.GetInnerText()), C1FlexReport.GetActualBasePath(ParentReport));
			}
			catch { }
			return null;
		}

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartField"/> class. 
		/// </summary>
		public ChartField()
		{
			// Init must run before any property is read or the PropsTable and Import paths run,
			// because they use the sub-objects without null checks.
			Init();
		}

		#endregion

		#region Render

		/// <summary>
		/// Creates system image in a specified size.
		/// </summary>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		/// <returns>System image.</returns>
		private Image CreateChartImage(double width, double height)
		{
			// Drawing is handed to ChartRenderer with the current field settings. Exceptions
			// propagate up to InternalBuildBrick, which turns them into an error brick.
			Image image = ChartRenderer.RenderAsImage(this, width, height);

			return image;
		}

		/// <summary>
		/// Initializes the style of the chart.
		/// </summary>
		private void InitStyle()
		{
			// Fills the shared style cache from a ChartStyleKey, whose only addition to the base
			// key is the image alignment.
			ChartStyleKey skey = new ChartStyleKey();
			BuildStyleKey(skey);
			m_StyleCache.BuildStyle(skey);
		}

		#region ChartStyleKey class

		private class ChartStyleKey : StyleKey
		{
			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);
				// The base style is built first, and then only the image alignment is overridden.
				style.ImageAlign = ImageAlign.StretchImage;
			}
		}

		#endregion

		#region BuildImageBrick

		/// <summary>
		/// Creates inner files bricks for the chart field.
		/// </summary>
		private C1.Win.FlexReport.Rendering.FieldBrickBase BuildImageBrick()
		{
			// The brick gets its own render object and fragment, and copies the field's split and
			// page-break behaviour.
			C1.Win.FlexReport.Rendering.ImageBrick brick = new C1.Win.FlexReport.Rendering.ImageBrick(this);
			brick.RenderObject = new RenderImage();
			brick.RenderFragment = new RenderImageFragment(brick.RenderObject);

			brick.SplitHorzBehavior = this.SplitHorzBehavior;
			brick.SplitVertBehavior = this.SplitVertBehavior;
			brick.ForcePageBreak = this.ForcePageBreak;

			// The style cache is filled on first use. Both brick builders and InternalRefreshBrick
			// check it, so later calls reuse the cached style.
			if (m_StyleCache.Style == null)
				InitStyle();

			brick.RenderObject.Style.Parents = m_StyleCache.Style;
			// Bounds are set before CreateChartImage runs, and the image is requested at the
			// brick's client width and height.
			brick.Bounds = this.m_RenderBounds;

			// The System.Drawing image is disposed when the using block ends, after being wrapped
			// in a C1Image for the render object.
			using (System.Drawing.Image image = CreateChartImage(brick.ClientWidth, brick.ClientHeight))
				brick.RenderObject.Image = new C1.Win.C1Document.C1Image(image);
			return brick;
		}

		#endregion

		#region BuildErrorMessageBrick

		private C1.Win.FlexReport.Rendering.FieldBrickBase BuildErrorMessageBrick(Exception ex)
		{
			// Mirrors BuildImageBrick with a text render object but without ForcePageBreak. It
			// shows the exception message and stack trace separated by a blank line.
			C1.Win.FlexReport.Rendering.TextBrick brick = new C1.Win.FlexReport.Rendering.TextBrick(this);
			brick.RenderObject = new RenderValue();
			brick.RenderFragment = new RenderValueFragment(brick.RenderObject);

			brick.SplitHorzBehavior = this.SplitHorzBehavior;
			brick.SplitVertBehavior = this.SplitVertBehavior;

			if (m_StyleCache.Style == null)
				InitStyle();

			brick.RenderObject.Style.Parents = m_StyleCache.Style;
			brick.RenderObject.SetValue(null, string.Format("{0}\r\n\r\n{1}", ex.Message, ex.StackTrace), null);
			brick.Bounds = this.m_RenderBounds;
			return brick;
		}

		#endregion

		#region InternalBuildBrick / InternalRefreshBrick

		/// <summary>
		/// Builds bricks for the chart field.
		/// </summary>
		/// <param name="subSectionBrick"></param>
		/// <returns></returns>
		internal override C1.Win.FlexReport.Rendering.FieldBrickBase InternalBuildBrick(C1.Win.FlexReport.Rendering.SubSectionBrick subSectionBrick)
		{
			// Any exception while building the image brick, including one from the renderer, is
			// caught and replaced by a text brick describing it. The error therefore appears in
			// place of the chart instead of propagating.
			C1.Win.FlexReport.Rendering.FieldBrickBase brick;
			try
			{
				brick = BuildImageBrick();
			}
			catch (Exception ex)
			{
				brick = BuildErrorMessageBrick(ex);
			}

			// Whichever brick was built, its render object and fragment are attached to the
			// subsection brick before it is returned.
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
			return brick;
		}

		/// <summary>
		/// Refreshes the inner image bricks for the chart field.
		/// </summary>
		/// <param name="brick">An image brick.</param>
		internal override void InternalRefreshBrick(C1.Win.FlexReport.Rendering.FieldBrickBase brick)
		{
			// Work happens only when the cached style is missing: the style is rebuilt and
			// reattached as the brick's parent style. Otherwise the brick is left unchanged.
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
		}
		#endregion

		#region Before/After Render, Reset State

		/// <summary>
		/// Resets the state of the chart field.
		/// </summary>
		internal override void ResetState()
		{
			// These overrides only forward to the base class and add nothing of their own.
			base.ResetState();
		}

		/// <summary>
		/// BeforeRender.
		/// </summary>
		internal override void BeforeRender()
		{
			base.BeforeRender();
		}

		/// <summary>
		/// AfterRender.
		/// </summary>
		internal override void AfterRender()
		{
			base.AfterRender();
		}

		#endregion

		#region Content Auto Size

		/// <summary>
		/// Gets the height of an automatically sized content.
		/// </summary>
		/// <param name="width">Width.</param>
		/// <returns>The height of an automatically sized content.</returns>
		internal override double GetContentAutoHeight(double width)
		{
			// The passed dimension is ignored; the auto-sized content size is always the field's
			// current client size.
			return GetClientHeight();
		}

		/// <summary>
		/// Gets the width of an automatically sized content.
		/// </summary>
		/// <param name="height">Height.</param>
		/// <returns>The width of an automatically sized content.</returns>
		internal override double GetContentAutoWidth(double height)
		{
			return GetClientWidth();
		}

		/// <summary>
		/// Gets the symbol width/height of an automatically sized content.
		/// </summary>
		/// <param name="width">The width of an automatically sized content.</param>
		/// <param name="height">The height of an automatically sized content.</param>
		internal override void GetContentAutoSize(out double width, out double height)
		{
			width = GetClientWidth();
			height = GetClientHeight();
		}

		#endregion

		#endregion

		#region Init

		private void Init()
		{
			// Creates every sub-object, all but the default style with this field as owner. The
			// header gets a north default compass and the footer a south one.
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

			// A change inside any sub-object is reported as a change of this field. The handlers
			// are attached once here and stay valid, because the readers and AssignFrom update
			// these instances in place.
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

		#region Public properties

		#region Data

		/// <summary>
		/// Gets or sets the chart DataSource.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("ChartField.DataSource", "The chart's data source. The default is to use the report's main data source."),
		DefaultValue(""),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public string DataSource
		{
			get { return _dataSource; }
			set
			{
				// Setters return early on an equal value, so assigning the same value raises no
				// OnPropertyChanged. Every scalar property below follows this pattern.
				if (_dataSource == value)
					return;
				_dataSource = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the chart FilterExpression.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("ChartField.FilterExpression", "The data source filter expression (only available when a non-default data source is used)."),
		DefaultValue(""),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public string FilterExpression
		{
			get { return _filterExpression; }
			set
			{
				if (_filterExpression == value)
					return;
				_filterExpression = value;
				OnPropertyChanged();
			}
		}

		#endregion

		#region Appearance
	
		/// <summary>
		/// Gets or sets the chart ImageType.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("ChartField.ImageType", "The type of image generated by the chart."),
		DefaultValue(c_DefImageType),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public ChartImageType ImageType
		{
			get { return _imageType; }
			set
			{
				if (_imageType == value)
					return;
				_imageType = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the default color for data elements in the chart. 
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("ChartField.DataColor", "The color for the chart bars, lines, symbols, or pie slices."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Color DataColor
		{
			get { return _dataColor; }
			set
			{
				// Colors are compared with AreColorsEqual rather than ==, the same comparison that
				// ShouldSerializeDataColor uses.
				if (C1Colors.AreColorsEqual(_dataColor, value))
					return;
				_dataColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicate whether DataColor should be serialized.
		/// </summary>
		/// <returns>True if DataColor has value that differs from default.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeDataColor()
		{
			// Used by the PropsTable writer and, through the ShouldSerialize naming convention, by
			// the designer. ResetDataColor goes through the setter, so a reset notifies listeners.
			return !C1Colors.AreColorsEqual(_dataColor, _defDataColor);
		}

		/// <summary>
		/// Resets DataColor to default value.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private void ResetDataColor()
		{
			DataColor = _defDataColor;
		}

		/// <summary>
		/// Backing field for Palette; an empty value is left out when writing.
		/// </summary>
		private string _palette = "";
		/// <summary>
		/// Gets or sets the collection of colors to be used for each series (or pie slices).
		/// </summary>
		[
		C1Category("Appearance"), 
		C1Description("ChartField.Palette", "The collection of colors to be used for each series (or pie slices)."),
		DefaultValue(c_DefPalette), 
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public string Palette
		{
			get { return _palette; }
			set
			{
				if (_palette == value)
					return;
				_palette = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the chart VisualizationType.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("ChartField.VisualizationType", "The chart visualization type (2D or 3D)."),
		DefaultValue(c_DefVisualizationType),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All),
		MergableProperty(false)
		]
		public ChartVisualizationType VisualizationType
		{
			get { return _visualizationType; }
			set
			{
				if (_visualizationType == value)
					return;
				_visualizationType = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// UseGrayscale and the anti-aliasing flags use the same equal-value guard, and their
		/// writers compare against the false defaults.
		/// </summary>
		[DefaultValue(false)]
		[
		C1Category("Appearance"),
		C1Description("ChartField.UseGrayscale", "Specifies whether to render the chart in grayscale instead of in color.")
		]
		public bool UseGrayscale
		{
			get { return _useGrayscale; }
			set
			{
				if (_useGrayscale == value)
					return;
				_useGrayscale = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Its DefaultValue is Standard, the value the PropsTable writer treats as default, whereas
		/// legacy import sets Default or Custom depending on Palette.
		/// </summary>
		[DefaultValue(ChartColorGeneration.Standard),
		C1Category("Appearance"),
		C1Description("ChartField.ColorGeneration", "The theme for automatic color generation."),
		Editor(typeof(ChartColorGenerationEditor), typeof(UITypeEditor))]
		public ChartColorGeneration ColorGeneration
		{
			get { return _colorGeneration; }
			set
			{
				if (_colorGeneration == value)
					return;
				_colorGeneration = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(false)]
		[
		C1Category("Appearance"),
		C1Description("ChartField.UseAntiAliasedGraphics", "Indicates whether to use anti-aliasing while rendering chart graphics (only).")
		]
		public bool UseAntiAliasedGraphics
		{
			get { return _useAntiAliasedGraphics; }
			set
			{
				if (_useAntiAliasedGraphics == value)
					return;
				_useAntiAliasedGraphics = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(false)]
		[
		C1Category("Appearance"),
		C1Description("ChartField.UseAntiAliasedText", "Indicates whether to use anti-aliasing while rendering chart text (only).") 
		]
		public bool UseAntiAliasedText
		{
			get { return _useAntiAliasedText; }
			set
			{
				if (_useAntiAliasedText == value)
					return;
				_useAntiAliasedText = value;
				OnPropertyChanged();
			}
		}

		#endregion

		#region Styles

		/// <summary>
		/// Gets the chart appearance style.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("ChartField.DefaultStyle", "The chart style.")
		]
		public ChartStyle DefaultStyle
		{
			// Read-only. The style object stays the same for the field's lifetime and is edited in
			// place, and its PropertyChanged handler from Init reports those edits.
			get { return _defaultStyle; }
		}

		/// <summary>
		/// Indicates whether DefaultStyle should be serialized.
		/// </summary>
		/// <returns>True if DefaultStyle has been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeDefaultStyle()
		{
			return !_defaultStyle.IsDefault;
		}

		/// <summary>
		/// Resets DefaultStyle.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private void ResetDefaultStyle()
		{
			_defaultStyle.ResetProperties();
		}

		/// <summary>
		/// Gets a legend style.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("ChartField.LegendStyle", "The legend style."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ChartStyle LegendStyle
		{
			// LegendStyle, FooterStyle, HeaderStyle and DefaultLabelStyle expose styles owned by
			// other sub-objects and are hidden from designer serialization. Their Reset methods
			// clear the owned style's properties in place.
			get { return _legend.Style; }
		}

		/// <summary>
		/// Indicates whether LegendStyle should be serialized.
		/// </summary>
		/// <returns>True if legend style has been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeLegendStyle()
		{
			return !_legend.Style.IsDefault;
		}

		/// <summary>
		/// Resets legend style.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private void ResetLegendStyle()
		{
			_legend.Style.ResetProperties();
		}

		/// <summary>
		/// Gets a footer style.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("ChartField.FooterStyle", "The footer style."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ChartStyle FooterStyle
		{
			get { return _footer.Style; }
		}

		/// <summary>
		/// Indicates whether FooterStyle should be serialized.
		/// </summary>
		/// <returns>True if footer style has been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeFooterStyle()
		{
			return !_footer.Style.IsDefault;
		}

		/// <summary>
		/// Resets footer style.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private void ResetFooterStyle()
		{
			_footer.Style.ResetProperties();
		}

		/// <summary>
		/// Gets a header style.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("ChartField.HeaderStyle", "The header style."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ChartStyle HeaderStyle
		{
			get { return _header.Style; }
		}

		/// <summary>
		/// Indicates whether HeaderStyle should be serialized.
		/// </summary>
		/// <returns>True if header style has been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeHeaderStyle()
		{
			return !_header.Style.IsDefault;
		}

		/// <summary>
		/// Resets header style.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private void ResetHeaderStyle()
		{
			_header.Style.ResetProperties();
		}

		/// <summary>
		/// Gets a default style for labels in the chart.
		/// </summary>
		[
		C1Category("Styles"),
		C1Description("ChartField.DefaultLabelStyle", "The default label style."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ChartStyle DefaultLabelStyle
		{
			get { return _chartLabels.DefaultLabelStyle; }
		}

		/// <summary>
		/// Indicates whether DefaultLabelStyle should be serialized.
		/// </summary>
		/// <returns>True if the default label style has been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeDefaultLabelStyle()
		{
			return !_chartLabels.DefaultLabelStyle.IsDefault;
		}

		/// <summary>
		/// Resets default label style.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private void ResetDefaultLabelStyle()
		{
			_chartLabels.DefaultLabelStyle.ResetProperties();
		}

		#endregion

		#region Titles

		/// <summary>
		/// Gets the chart header parameters.
		/// </summary>
		[C1Category("Titles"),
		C1Description("ChartField.Header", "The chart header.")]
		public ChartTitle Header
		{
			get { return _header; }
		}

		/// <summary>
		/// Indicates whether Header should be serialized.
		/// </summary>
		/// <returns>True if header parameters have been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeHeader()
		{
			// Header, Footer, Legend and the data sub-objects below each pair a read-only getter
			// with a ShouldSerialize method that reports whether the object differs from its
			// defaults. The PropsTable writers call these methods.
			return !_header.IsDefault;
		}

		/// <summary>
		/// Gets the chart footer parameters.
		/// </summary>
		[C1Category("Titles"),
		C1Description("ChartField.Footer", "The chart footer.")]
		public ChartTitle Footer
		{
			get { return _footer; }
		}

		/// <summary>
		/// Indicates whether Footer should be serialized.
		/// </summary>
		/// <returns>True if footer parameters have been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeFooter()
		{
			return !_footer.IsDefault;
		}

		/// <summary>
		/// Gets the chart legend parameters.
		/// </summary>
		[C1Category("Titles"),
		C1Description("ChartField.Legend", "The chart legend.")]
		public ChartLegend Legend
		{
			get { return _legend; }
		}

		/// <summary>
		/// Indicates whether Legend should be serialized.
		/// </summary>
		/// <returns>True if legend parameters have been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeLegend()
		{
			return !_legend.IsDefault;
		}

		#endregion

		#region Data

		/// <summary>
		/// Gets the chart label parameters.
		/// </summary>
		[C1Category("Data"),
		C1Description("ChartField.ChartLabels", "The chart labels."),
		MergableProperty(false)]
		public ChartLabels ChartLabels
		{
			get { return _chartLabels; }
		}

		/// <summary>
		/// Indicates whether ChartLabels should be serialized.
		/// </summary>
		/// <returns>True if chart label parameters have been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeChartLabels()
		{
			return !_chartLabels.IsDefault;
		}

		/// <summary>
		/// Gets the chart area of 2d chart.
		/// </summary>
		[C1Category("Data"),
		C1Description("ChartField.ChartArea2D", "The chart area of a 2D chart."),
		MergableProperty(false),
		DisplayName("ChartArea")]
		public Chart2DArea ChartArea2D
		{
			// ChartArea2D and ChartArea3D share the display name ChartArea, and the two group
			// properties share ChartGroups.
			get { return _chartArea2D; }
		}

		/// <summary>
		/// Indicates whether ChartArea2D should be serialized.
		/// </summary>
		/// <returns>True if ChartArea2D has been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeChartArea2D()
		{
			// The PropsTable writer for ChartArea2D does not call this method; it writes the area
			// unconditionally.
			return !_chartArea2D.IsDefault;
		}

		/// <summary>
		/// Gets the chart groups of 2d chart.
		/// </summary>
		[C1Category("Data"),
		C1Description("ChartField.ChartGroups2D", "The chart groups of a 2D chart."),
		MergableProperty(false),
		DisplayName("ChartGroups")]
		public Chart2DGroups ChartGroups2D
		{
			get { return _chartGroups2D; }
		}

		/// <summary>
		/// Indicates whether ChartGroups2D should be serialized.
		/// </summary>
		/// <returns>True if ChartGroups2D has been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeChartGroups2D()
		{
			return !_chartGroups2D.IsDefault;
		}

		/// <summary>
		/// Gets the chart visual effects parameters.
		/// </summary>
		[C1Category("Styles"),
		C1Description("ChartField.VisualEffects", "The chart visual effects."),
		MergableProperty(false)]
		public ChartVisualEffects VisualEffects
		{
			get { return _visualEffects; }
		}

		/// <summary>
		/// Indicates whether VisualEffects should be serialized.
		/// </summary>
		/// <returns>True if visual effects have been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeVisualEffects()
		{
			return !_visualEffects.IsDefault;
		}

		/// <summary>
		/// Gets the chart area of 3d chart.
		/// </summary>
		[C1Category("Data"),
		C1Description("ChartField.ChartArea3D", "The chart area or a 3D chart."),
		MergableProperty(false),
		DisplayName("ChartArea")]
		public Chart3DArea ChartArea3D
		{
			get { return _chartArea3D; }
		}

		/// <summary>
		/// Indicates whether ChartArea3D should be serialized.
		/// </summary>
		/// <returns>True if ChartArea3D has been changed.</returns>
		private bool ShouldSerializeChartArea3D()
		{
			return !_chartArea3D.IsDefault;
		}

		/// <summary>
		/// Gets the chart groups of 3d chart.
		/// </summary>
		[C1Category("Data"),
		C1Description("ChartField.ChartGroups3D", "The chart groups of a 3D chart."),
		MergableProperty(false),
		DisplayName("ChartGroups")]
		public Chart3DGroups ChartGroups3D
		{
			get { return _chartGroups3D; }
		}

		/// <summary>
		/// Indicates whether ChartGroups3D should be serialized.
		/// </summary>
		/// <returns>True if ChartGroups3D has been changed.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeChartGroups3D()
		{
			return !_chartGroups3D.IsDefault;
		}

		#endregion

		#endregion

		#region AssignFrom

		/// <summary>
		/// Copies parameters from the source report object.
		/// </summary>
		/// <param name="source">Source report object.</param>
		/// <param name="assignName">Whether name of the source should be assigned to target.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// The base copy runs first. If the source is not a ChartField, only the base settings
			// are copied.
			base.AssignFrom(source, assignName);

			ChartField src = source as ChartField;
			if (src == null) return;

			// Scalars are copied straight into fields and bypass the setters, so no notification
			// is raised for them. Sub-objects copy into the existing instances through their own
			// AssignFrom, which keeps the event wiring from Init.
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

		#region IC1Serializable Members

		internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
		{
			// Returns the shared static table, so every ChartField serializes the same set of
			// named properties.
			return s_PropsTable;
		}

		#endregion
	}
}
