/*
 * Turns the 3D settings of a report ChartField into a C1Chart3D control, then either exports that
 * control as an image or hands it back as a live control. GetChartImage and BuildWinChart both
 * size the one control and call ApplyChart3DProperties. That method copies styles, titles, legend,
 * labels, plot area, axes and view first, and the chart groups last. The groups step fills data
 * according to the render type: unbound data copied as stored, run-time data read through a data
 * handler inside a pushed data scope, or design-time data. FillDataInternal arranges categories
 * and series into a grid, irregular grid or point set, then fixes axis ranges, bar colors and axis
 * captions. Steps that write the same control must run in order: the plot area before the groups,
 * and captions from the data after labels copied from the report.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Linq;
using C1.Win.C1Chart3D;
using C1.Win.C1Chart3DBase;
using C1.Win.FlexReport.Util;
using static C1.Win.FlexReport.Chart.ChartRenderer;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Draws a chart field from its ChartArea3D and ChartGroups3D settings. Members not declared
    /// here, such as Field, RenderType, DpiX, BaseDataHandler, ColorGenerator and the GetWin
    /// helpers, come from the base ChartRenderer or its static import.
    /// </summary>
    internal class Chart3DRenderer : ChartRenderer
    {
        /// <summary>
        /// The single control that every Apply and Fill method writes into. GetChartImage and
        /// BuildWinChart reconfigure this same instance on each call rather than creating a new
        /// one.
        /// </summary>
        private readonly C1Chart3D.C1Chart3D _chart;

        #region Ctor

        /// <summary>
        /// Only creates the empty control; nothing is copied from the field until GetChartImage or
        /// BuildWinChart runs.
        /// </summary>
        public Chart3DRenderer(ChartField field, RenderTypeEnum renderType)
            : base(field, renderType)
        {
            _chart = new C1Chart3D.C1Chart3D();
        }

        #endregion

        #region Render chart

        /// <summary>
        /// Sizes the control to the requested width and height, copies all field settings and data
        /// into it, and exports it as a metafile or in the format mapped from Field.ImageType.
        /// </summary>
        protected override Image GetChartImage(double width, double height)
        {
            // Remembers the base handler's current row, or -1 when there is no handler. The
            // finally block can then put the handler back on that row whatever the data fill does,
            // even when it throws.
            var rowBookmark = BaseDataHandler == null ? -1 : BaseDataHandler.GetBookmark();

            try
            {
                // The size comes from the width and height passed in, not from the field's own
                // size, which BuildWinChart uses instead.
                _chart.Size   = GetWinSize(width, height);

                ApplyChart3DProperties(Field, _chart);

                Image metaFile;
                if (Field.ImageType == ChartImageType.Metafile)
                {
                    // GetMetafile may return null; in that case a PNG bitmap is returned, so a
                    // caller that asked for a metafile can still receive a raster image.
                    metaFile = _chart.GetMetafile();

                    if (metaFile == null)
                        metaFile = _chart.GetImage(ImageFormat.Png);
                }
                else
                {
                    // Every other ImageType goes through GetImageFormat to pick the System.Drawing
                    // format.
                    metaFile = _chart.GetImage(GetImageFormat(Field.ImageType));
                }

                return metaFile;
            }
            finally
            {
                // Runs on success and on exception alike. When there is no base handler, nothing
                // was saved and nothing is restored.
                if(BaseDataHandler != null)
                    BaseDataHandler.SetBookmark(rowBookmark);
            }
        }

        /// <summary>
        /// Prepares the control for direct use rather than as an image. It is sized from
        /// Field.Width and Field.Height and filled the same way, but the data handler's row is not
        /// saved and restored here.
        /// </summary>
        protected override object BuildWinChart()
        {
            _chart.Size = GetWinSize(Field.Width, Field.Height);
            ApplyChart3DProperties(Field, _chart);

            return _chart;
        }

        #endregion

        #region Internal logic

        // ReSharper disable once InconsistentNaming
        private void ApplyChart3DProperties(ChartField field, C1Chart3D.C1Chart3D chart)
        {
            // Repaint is turned off before the long run of property assignments that follows.
            chart.Repaint = false;
            chart.BackColor = GetWinColor(GetFieldBackColor());

            chart.UseGrayscale = field.UseGrayscale;
            chart.UseAntiAliasedGraphics = field.UseAntiAliasedGraphics;
            chart.UseAntiAliasedText = field.UseAntiAliasedText;

            // Passing true skips a transparent back color on the field's default style, so only an
            // opaque one replaces the back color of the chart-wide style.
            ApplyStyle(field.DefaultStyle, chart.Style, true);

            ApplyTitle(field.Header, chart.Header);
            ApplyTitle(field.Footer, chart.Footer);

            ApplyLegend(field.Legend, chart.Legend);
            ApplyChartLabels(field.ChartLabels, chart.ChartLabels);

            // The plot area must be applied before the groups. The group fill reads the AutoMin
            // and AutoMax flags that ApplyAxis has set on the control's axes, and
            // SetAxisValueLabels depends on ApplyAxis having already written Values over Auto.
            ApplyChartArea(field.ChartArea3D, chart.ChartArea);
            ApplyChartGroups(field.ChartGroups3D, chart.ChartGroups);
        }

        /// <summary>
        /// Used for every style except the chart default, so a transparent back color is copied
        /// like any other.
        /// </summary>
        private void ApplyStyle(ChartStyle src, C1Chart3D.Style des)
        {
            ApplyStyle(src, des, false);
        }

        /// <summary>
        /// Copies only properties whose ShouldSerialize method returns true, which by the usual
        /// .NET convention are those changed from their default; all others keep what the control's
        /// style already holds. Border thickness and corner rounding are converted from twips at
        /// DpiX, and the int cast truncates the result, so a converted 2.9 becomes 2.
        /// </summary>
        private void ApplyStyle(ChartStyle src, C1Chart3D.Style des, bool ignoreTransparentBackColor)
        {
            if (src.ShouldSerializeAutowrap())
                des.Autowrap = src.Autowrap;
            if (src.ShouldSerializeBackColor())
            {
                // With the flag set, a transparent source color is skipped; without it, every set
                // back color is copied.
                if (!ignoreTransparentBackColor || !C1.Win.Interop.C1Colors.IsTransparent(src.BackColor))
                    des.BackColor = GetWinColor(src.BackColor);
            }
            if (src.ShouldSerializeBackColor2())
                des.BackColor2 = GetWinColor(src.BackColor2);
            if (src.ShouldSerializeFont())
                des.Font = GetWinFont(src.Font);
            if (src.ShouldSerializeForeColor())
                des.ForeColor = GetWinColor(src.ForeColor);
            if (src.ShouldSerializeGradientStyle())
                des.GradientStyle = src.GradientStyle;
            if (src.ShouldSerializeHatchStyle())
                des.HatchStyle = src.HatchStyle;
            if (src.ShouldSerializeHorizontalAlignment())
                des.HorizontalAlignment = src.HorizontalAlignment;
            if (src.ShouldSerializeOpaque())
                des.Opaque = src.Opaque;
            if (src.ShouldSerializeRotation())
                des.Rotation = src.Rotation;
            if (src.ShouldSerializeVerticalAlignment())
                des.VerticalAlignment = src.VerticalAlignment;
            if (src.ShouldSerializeVerticalText())
                des.VerticalText = src.VerticalText;
            // The rounding block is reached only when the border itself reports a change. Each
            // corner is then checked separately, so setting All and one corner assigns both, with
            // All assigned first.
            if (src.ShouldSerializeBorder())
            {
                var srcBorder = src.Border;
                var desBorder = des.Border;
                if (srcBorder.ShouldSerializeBorderStyle())
                    desBorder.BorderStyle = srcBorder.BorderStyle;
                if (srcBorder.ShouldSerializeColor())
                    desBorder.Color = GetWinColor(srcBorder.Color);
                if (srcBorder.ShouldSerializeThickness())
                    desBorder.Thickness = (int)Utils.FromTwips(srcBorder.Thickness, DpiX);
                if (srcBorder.ShouldSerializeRounding())
                {
                    var srcRounding = srcBorder.Rounding;
                    var desRounding = desBorder.Rounding;
                    if (srcRounding.ShouldSerializeAll())
                        desRounding.All = (int)Utils.FromTwips(srcRounding.All, DpiX);
                    if (srcRounding.ShouldSerializeLeftBottom())
                        desRounding.LeftBottom = (int)Utils.FromTwips(srcRounding.LeftBottom, DpiX);
                    if (srcRounding.ShouldSerializeLeftTop())
                        desRounding.LeftTop = (int)Utils.FromTwips(srcRounding.LeftTop, DpiX);
                    if (srcRounding.ShouldSerializeRightBottom())
                        desRounding.RightBottom = (int)Utils.FromTwips(srcRounding.RightBottom, DpiX);
                    if (srcRounding.ShouldSerializeRightTop())
                        desRounding.RightTop = (int)Utils.FromTwips(srcRounding.RightTop, DpiX);
                }
            }
        }

        // ReSharper disable once InconsistentNaming
        private void ApplyTitle(ChartTitle src, Title des)
        {
            // Compass, visibility and text are always copied. Location, size and style are copied
            // only when set on the report side; otherwise the control's values stay.
            des.Compass = src.Compass;
            des.Visible = src.Visible;
            des.Text = src.Text;

            if (src.ShouldSerializeLocation())
            {
                des.LocationDefault = GetWinDefaultLocation(src.Location);
            }

            if (src.ShouldSerializeSize())
            {
                des.SizeDefault = GetWinDefaultSize(src.Size);
            }

            // A title style left entirely at its defaults is not applied at all, so the control's
            // own title style stays unchanged.
            if (!src.Style.IsDefault)
            {
                ApplyStyle(src.Style, des.Style);
            }
        }

        private void ApplyLegend(ChartLegend src, Chart3DLegend des)
        {
            // A hidden legend returns before anything is copied, so the control's legend keeps its
            // current visibility and settings.
            if (!src.Visible) return;

            des.Visible = true;
            des.Compass = src.Compass;

            // The variable-size horizontal and vertical orientations map to plain Horizontal and
            // Vertical; any other value becomes Auto.
            switch (src.Orientation)
            {
                case ChartLegendOrientation.Horizontal:
                case ChartLegendOrientation.HorizontalVariableItemWidth:
                    des.Orientation = LegendOrientationEnum.Horizontal;
                    break;
                case ChartLegendOrientation.Vertical:
                case ChartLegendOrientation.VerticalVariableItemHeight:
                    des.Orientation = LegendOrientationEnum.Vertical;
                    break;
                default:
                    des.Orientation = LegendOrientationEnum.Auto;
                    break;
            }

            // Separator, type and format string come from the Legend3D-prefixed properties of the
            // report legend.
            des.Separator = src.Legend3DSeparator;
            des.Type = src.Legend3DType;
            des.FormatString = src.Legend3DFormatString;

            des.Text = src.Text;
            if (src.ShouldSerializeLocation())
            {
                des.LocationDefault = GetWinDefaultLocation(src.Location);
            }

            if (src.ShouldSerializeSize())
            {
                des.SizeDefault = GetWinDefaultSize(src.Size);
            }

            if (!src.Style.IsDefault)
            {
                ApplyStyle(src.Style, des.Style);
            }
        }

        private void ApplyChartLabels(ChartLabels src, Chart3DLabels des)
        {
            // The default label style is applied first. One control label is then appended per
            // report label; AddNewLabel adds to whatever the collection already holds.
            ApplyStyle(src.DefaultLabelStyle, des.DefaultStyle);

            foreach (var srcLabel in src.LabelsCollection)
            {
                var desLabel = des.LabelsCollection.AddNewLabel();

                ApplyChartLabel(srcLabel, desLabel);
            }
        }

        private void ApplyChartLabel(ChartLabel src, Chart3DLabel des)
        {
            des.Connected = src.Connected;
            des.Name = src.Name;
            // The offset is converted from twips at DpiX and truncated to an int.
            des.Offset = (int)Utils.FromTwips(src.Offset, DpiX);
            des.Text = src.Text;
            des.Visible = src.Visible;

            if (src.ShouldSerializeSize())
            {
                des.SizeDefault = GetWinDefaultSize(src.Size);
            }

            // DataIndexY is written as DataIndex; every other attach method is passed through
            // unchanged.
            if (src.AttachMethod == ChartAttachMethod.DataIndexY)
                des.AttachMethod = AttachMethodEnum.DataIndex;
            else
                des.AttachMethod = src.AttachMethod;
            des.LabelCompass = src.Compass;
            des.View3D = src.View3D;

            ApplyStyle(src.Style, des.Style);

            // The report's own AttachMethod, not the mapped one, decides how the coordinates are
            // converted.
            ApplyAttachMethodData(src.AttachMethodData, des.AttachMethodData, src.AttachMethod);
        }

        private void ApplyAttachMethodData(ChartAttachMethodData src, Chart3DAttachMethodData des, ChartAttachMethod attachMethod)
        {
            des.SeriesIndex = src.SeriesIndex;
            des.PointIndex = src.PointIndex;
            // Only Coordinate attachment treats X, Y and Z as twips to convert into pixels at
            // DpiX. For the other methods they stay data values, so an X of 1440 remains 1440.
            // Series and point indices are copied unchanged in both cases.
            if (attachMethod == ChartAttachMethod.Coordinate)
            {
                des.X = (float)Utils.FromTwips(src.X, DpiX);
                des.Y = (float)Utils.FromTwips(src.Y, DpiX);
                des.Z = (float)Utils.FromTwips(src.Z, DpiX);
            }
            else
            {
                des.X = (float)src.X;
                des.Y = (float)src.Y;
                des.Z = (float)src.Z;
            }
        }

        private void ApplyChartArea(Chart3DArea src, C1Chart3D.Chart3DArea des)
        {
            // Copies the plot area's visibility, location, size and style, then the three axes,
            // then the view.
            des.Visible = src.Visible;
            if (src.ShouldSerializeLocation())
            {
                des.LocationDefault = GetWinDefaultLocation(src.Location);
            }

            if (src.ShouldSerializeSize())
            {
                des.SizeDefault = GetWinDefaultSize(src.Size);
            }

            ApplyStyle(src.Style, des.Style);

            ApplyAxis(src.AxisX, des.AxisX);
            ApplyAxis(src.AxisY, des.AxisY);
            ApplyAxis(src.AxisZ, des.AxisZ);

            // The view also receives the control's axis collection, because the axis fonts are set
            // on Axes rather than on the view.
            ApplyView(src.View, des.View, des.Axes);
        }

        private void ApplyAxis(Chart3DAxis src, C1Chart3D.Chart3DAxis des)
        {
            // Each Auto flag is always copied.
            des.Visible = src.Visible;
            des.Title = src.Title;
            des.AnnoFormat = src.AnnoFormat;
            des.AnnoFormatString = src.AnnoFormatString;
            des.AutoMajor = src.AutoMajor;
            des.AutoMinor = src.AutoMinor;
            des.AutoMax = src.AutoMax;
            des.AutoMin = src.AutoMin;

            // An explicit unit, Max or Min is written only when the matching Auto flag is off. A
            // Max set on the report side is therefore ignored while AutoMax is true.
            if(!src.AutoMajor)
                des.UnitMajor = src.UnitMajor;
            if (!src.AutoMinor)
                des.UnitMinor = src.UnitMinor;
            if (!src.AutoMax)
                des.Max = src.Max;
            if (!src.AutoMin)
                des.Min = src.Min;

            // Auto is written as Values here. For grid layouts, SetAxisValueLabels later switches
            // X and Y to DataLabels and fills them with captions from the data.
            if (src.AnnoMethod == Chart3DAnnotationMethod.Auto)
                des.AnnoMethod = AnnotationMethodEnum.Values;
            else
                des.AnnoMethod = src.AnnoMethod;
            des.AnnoPosition = src.AnnoPosition;
            des.AnnoRotated = src.AnnoRotated;

            ApplyGridLines(src.MajorGrid, des.MajorGrid);

            // Custom value labels are appended only when the annotation method is not Auto.
            if (src.AnnoMethod != Chart3DAnnotationMethod.Auto)
            {
                foreach (var srcLabel in src.ValueLabels)
                {
                    var desLabel = des.ValueLabels.AddNewLabel();
                    ApplyValueLabel(srcLabel, desLabel);
                }
            }
        }

        private void ApplyGridLines(Chart3DGridLines src, C1Chart3D.Chart3DGridLines des)
        {
            // Selects which of the XY, XZ and YZ planes show the major grid, then copies its line
            // style.
            des.IsOnXYPlane = src.IsOnXYPlane;
            des.IsOnXZPlane = src.IsOnXZPlane;
            des.IsOnYZPlane = src.IsOnYZPlane;

            ApplyLineStyle(src.Style, des.Style);
        }

        private void ApplyLineStyle(ChartLineStyle src, Chart3DLineStyle des)
        {
            // Color is copied only when set. Pattern and thickness are always copied, with the
            // thickness converted from twips and truncated to whole pixels.
            if (src.ShouldSerializeColor())
                des.Color = GetWinColor(src.Color);
            des.Pattern = src.Pattern;
            des.Thickness = (int)Utils.FromTwips(src.Thickness, DpiX);
        }

        private void ApplyValueLabel(ChartValueLabel src, Chart3DAxisLabel des)
        {
            des.Value = src.Value;
            des.Text = src.Text;
        }

        private void ApplyView(Chart3DView src, C1Chart3D.Chart3DView des, Chart3DAxisCollection desAxes)
        {
            // Rotation, perspective, scales and viewport shifts are copied every time. Fonts and
            // colors are copied only when set, and the axis fonts go to the shared axis
            // collection.
            des.AutoFit = src.AutoFit;
            if (src.ShouldSerializeAxisFont())
                desAxes.AxisFont = GetWinFont(src.AxisFont);
            if (src.ShouldSerializeAxisTitleFont())
                desAxes.AxisTitleFont = GetWinFont(src.AxisTitleFont);
            if (src.ShouldSerializeBackColor())
                des.BackColor = GetWinColor(src.BackColor);
            if (src.ShouldSerializeForeColor())
                des.ForeColor = GetWinColor(src.ForeColor);
            des.Boxed = src.Boxed;
            des.Perspective = src.Perspective;
            des.RotationX = src.RotationX;
            des.RotationY = src.RotationY;
            des.RotationZ = src.RotationZ;
            des.TextRotation = src.TextRotation;
            des.ViewportHorizontalShift = src.ViewportHorizontalShift;
            des.ViewportScale = src.ViewportScale;
            des.ViewportVerticalShift = src.ViewportVerticalShift;
            des.XScale = src.XScale;
            des.YScale = src.YScale;

            // Ceiling and floor each receive only their contour and zone flags.
            ApplyProjection(src.Ceiling, des.Ceiling);
            ApplyProjection(src.Floor, des.Floor);
        }

        private void ApplyProjection(Chart3DProjection src, C1Chart3D.Chart3DProjection des)
        {
            des.IsContoured = src.IsContoured;
            des.IsZoned = src.IsZoned;
        }

        private void ApplyChartGroups(Chart3DGroups src, C1Chart3D.Chart3DGroups des)
        {
            // Contour styles and the column and row data labels are copied before Group0 is
            // filled. Group0 is the only group copied here. Because its fill may clear and rebuild
            // those labels, captions from the data replace the copied ones when the axis
            // annotation is Auto.
            ApplyContourStyles(src.ContourStyles, des.ContourStyles);
            foreach (var srcLabel in src.ColumnLabels)
            {
                var desLabel = des.ColumnLabels.AddNewLabel();
                ApplyDataLabel(srcLabel, desLabel);
            }
            foreach (var srcLabel in src.RowLabels)
            {
                var desLabel = des.RowLabels.AddNewLabel();
                ApplyDataLabel(srcLabel, desLabel);
            }
            ApplyChartGroup(src.Group0, des.Group0);
        }

        private void ApplyDataLabel(Chart3DDataLabel src, C1Chart3D.Chart3DDataLabel des)
        {
            des.Index = src.Index;
            des.Text = src.Text;
        }

        private void ApplyContourStyles(Chart3DContourStyles src, C1Chart3D.Chart3DContourStyles des)
        {
            // Custom colors replace the control's whole color list, but only when the set is
            // Custom and colors were given. ColorSet itself is always copied afterwards.
            if (src.ColorSet == ContourColorSetEnum.Custom && src.ShouldSerializeColors())
            {
                des.Colors.Clear();
                foreach (Color col in src.Colors)
                {
                    des.Colors.Add(GetWinColor(col));
                }
            }
            des.ColorSet = src.ColorSet;
        }

        private void ApplyChartGroup(Chart3DGroup src, C1Chart3D.Chart3DGroup des)
        {
            // ApplyChartData performs the entire data fill for the group. Any bar colors it
            // generates are appended after the ones ApplyBar copies from the report.
            des.ChartType = src.ChartType;
            ApplyBar(src.Bar, des.Bar);
            ApplyChartData(src.ChartData, des);
            ApplyContour(src.Contour, des.Contour);
            ApplyElevation(src.Elevation, des.Elevation);
            ApplySurface(src.Surface, des.Surface);
        }

        private void ApplyBar(Chart3DBar src, C1Chart3D.Chart3DBar des)
        {
            des.ColumnFormat = src.ColumnFormat;
            des.RowFormat = src.RowFormat;
            des.ColumnWidth = src.ColumnWidth;
            des.RowWidth = src.RowWidth;
            des.Origin = src.Origin;
            // Each report bar color becomes a new BarColor appended to the control's list.
            foreach (var srcColor in src.Colors)
            {
                var desColor = new BarColor();
                ApplyBarColor(srcColor, desColor);
                des.Colors.Add(desColor);
            }
        }

        private void ApplyBarColor(Chart3DBarColor src, BarColor des)
        {
            des.Row = src.Row;
            des.Column = src.Column;
            des.Color = GetWinColor(src.Color);
        }

        private void ApplyContour(Chart3DContour src, C1Chart3D.Chart3DContour des)
        {
            des.AutoDistribution = src.AutoDistribution;
            des.IsContoured = src.IsContoured;
            des.ContourMethod = src.ContourMethod;
            des.IsZoned = src.IsZoned;
            des.ZoneMethod = src.ZoneMethod;
            des.NumLevels = src.NumLevels;
        }

        private void ApplyElevation(Chart3DElevation src, C1Chart3D.Chart3DElevation des)
        {
            // DepthCue is read from the report property DepthCur. All four mesh and shading colors
            // go through GetWinColor on every call.
            des.DepthCue = src.DepthCur;
            des.DropLines = src.DropLines;
            des.IsMeshed = src.IsMeshed;
            des.IsShaded = src.IsShaded;
            des.MeshBottomColor = GetWinColor(src.MeshBottomColor);
            des.MeshTopColor = GetWinColor(src.MeshTopColor);
            des.ShadedBottomColor = GetWinColor(src.ShadedBottomColor);
            des.ShadedTopColor = GetWinColor(src.ShadedTopColor);
            des.Transparency = src.Transparency;
        }

        private void ApplySurface(Chart3DSurface src, C1Chart3D.Chart3DSurface des)
        {
            des.ColumnMeshFilter = src.ColumnMeshFilter;
            des.IsColumnMeshShowing = src.IsColumnMeshShowing;
            des.IsRowMeshShowing = src.IsRowMeshShowing;
            des.RowMeshFilter = src.RowMeshFilter;
        }

        private void ApplySeries(ChartDataSeries seriesTemplate, C1Chart3D.Chart3DPointSeries pointSeries, Color color)
        {
            // Hide and Exclude both only make the series invisible; the caller still adds it to
            // the set. Colors set on the template take precedence over the generated color passed
            // in.
            if (seriesTemplate.Display == ChartSeriesDisplay.Hide || seriesTemplate.Display == ChartSeriesDisplay.Exclude)
            {
                pointSeries.Visible = false;
            }

            pointSeries.Connected = seriesTemplate.Connected;

            ApplyLineStyle(seriesTemplate.LineStyle, pointSeries.Style.LineStyle);
            ApplySymboStyle(seriesTemplate.SymbolStyle, pointSeries.Style.SymbolStyle);

            SetPointSeriesColors(seriesTemplate, pointSeries, color);
        }

        private void ApplySymboStyle(ChartSymbolStyle src, Chart3DSymbolStyle des)
        {
            // Colors are copied only when set. Outline width and symbol size are always copied,
            // converted from twips and truncated to int.
            if (src.ShouldSerializeColor())
                des.Color = GetWinColor(src.Color);
            if (src.ShouldSerializeOutlineColor())
                des.OutlineColor = GetWinColor(src.OutlineColor);
            des.OutlineWidth = (int)Utils.FromTwips(src.OutlineWidth, DpiX);
            des.Shape = src.Shape;
            des.Size = (int)Utils.FromTwips(src.Size, DpiX);
        }

        private void ApplyChartData(Chart3DData src, C1Chart3D.Chart3DGroup group)
        {
            FillData(src, group);
        }

        #region Fill Data

        private void FillData(Chart3DData data, C1Chart3D.Chart3DGroup group)
        {
            // Run time and design time each try unbound data first. Otherwise run time checks the
            // series definitions and fills nothing without a base handler or any series, while
            // design time calls FillDataInternal with a null handler. ShowEditor and any other
            // render type fill no data here.
            switch (RenderType)
            {
                default:
                    return;
                case RenderTypeEnum.RunTime:
                    if (data.UnboundData.HasUnboundData())
                    {
                        FillUnboundData(data, group);
                        return;
                    }

                    CheckChartData(data);
                    if (BaseDataHandler == null || data.SeriesValues.Count == 0) 
                        return;
                    
                    // A data scope is pushed only when the field names its own data source. The
                    // finally block pops it even if the fill throws, keeping the script context's
                    // scope stack balanced.
                    var pushDataScope = !string.IsNullOrEmpty(Field.DataSource);

                    if(pushDataScope)
                        ScriptContext.PushDataScope(new DataHandlerDataScope(BaseDataHandler, BaseDataSource, Field.DataSource));

                    try
                    {
                        FillRunTimeData(data, group);
                    }
                    finally
                    {
                        if (pushDataScope)
                            ScriptContext.PopDataScope();
                    }

                    break;
                case RenderTypeEnum.DesignTime:

                    if (data.UnboundData.HasUnboundData())
                    {
                        FillUnboundData(data, group);
                        return;
                    }

                    FillDataInternal(null, data, group);
                    return;
                case RenderTypeEnum.ShowEditor:
                    var count = data.SeriesValues.Count;
                    break;
            }
        }

        private void FillUnboundData(Chart3DData data, C1Chart3D.Chart3DGroup c1Group)
        {
            // Builds the control's data set directly from the unbound data stored on the report,
            // with no data handler. Hole is carried into whichever set the layout selects.
            if (data.Layout == Chart3DDataLayout.GridData)
            {
                var gridSet = data.UnboundData.GridSet;
                // ReSharper disable once InconsistentNaming
                var c1GridSet = new C1Chart3D.Chart3DDataSetGrid(
                    data.GridData.ColumnOrigin, data.GridData.RowOrigin, data.GridData.ColumnDelta,
                    data.GridData.RowDelta, gridSet.GridData) { Hole = data.Hole };
                c1Group.ChartData.Set = c1GridSet;
            }
            else if (data.Layout == Chart3DDataLayout.IrGridData)
            {
                // The irregular grid is created empty, then given the counts and values of the
                // unbound grid before its delta arrays are indexed.
                var origGridSet = data.UnboundData.GridSet;
                // ReSharper disable once InconsistentNaming
                var gridSet = new Chart3DDataSetIrGrid(new double[0], new double[0], (object)new double[0]) { Hole = data.Hole };

                int rowCount = origGridSet.RowCount;
                int columnCount = origGridSet.ColumnCount;
                gridSet.RowCount = rowCount;
                gridSet.ColumnCount = columnCount;
                gridSet.GridData = origGridSet.GridData;

                var irGridData = data.IrGridData;
                gridSet.RowOrigin = irGridData.RowOrigin;

                gridSet.ColumnOrigin = irGridData.ColumnOrigin;

                // The first delta defaults to 0, and later deltas default to 1 when the report
                // array is null or too short. With RowDeltaArray {0, 2} and four rows, the rows
                // get 0, 2, 1 and 1.
                if (rowCount > 0)
                {
                    gridSet.RowDeltaArray[0] = GetDelta(irGridData.RowDeltaArray, 0, 0);
                }
                for (int i = 1; i < rowCount; i++)
                {
                    gridSet.RowDeltaArray[i] = GetDelta(irGridData.RowDeltaArray, i, 1);
                }

                if (columnCount > 0)
                {
                    gridSet.ColumnDeltaArray[0] = GetDelta(irGridData.ColumnDeltaArray, 0, 0);
                }

                for (int j = 1; j < columnCount; j++)
                {
                    gridSet.ColumnDeltaArray[j] = GetDelta(irGridData.ColumnDeltaArray, j, 1);
                }

                c1Group.ChartData.Set = gridSet;
            }
            else
            {
                // ReSharper disable once InconsistentNaming
                var pointSet = data.UnboundData.PointSet;
                // ReSharper disable once InconsistentNaming
                var c1PointSet = new C1Chart3D.Chart3DDataSetPoint { Hole = data.Hole };
                // Each unbound series is copied with its connection, label, visibility, styles and
                // points. None of them receives a generated color.
                foreach (var serie in pointSet.SeriesCollection)
                {
                    // ReSharper disable once InconsistentNaming
                    var c1PointSeries = new C1Chart3D.Chart3DPointSeries();
                    c1PointSeries.Connected = serie.Connected;
                    c1PointSeries.Label = serie.Label;
                    c1PointSeries.Visible = serie.Visible;

                    ApplyLineStyle(serie.LineStyle, c1PointSeries.Style.LineStyle);
                    ApplySymboStyle(serie.SymbolStyle, c1PointSeries.Style.SymbolStyle);

                    c1PointSeries.Points = serie.Points.Select(p => new C1Chart3D.Chart3DPoint(p.X, p.Y, p.Z)).ToArray();

                    c1PointSet.SeriesCollection.Add(c1PointSeries);
                }

                c1Group.ChartData.Set = c1PointSet;
            }
        }

        private double GetDelta(double[] arr, int index, double dvalue)
        {
            // Returns the fallback when the array is null or the index is past its end; otherwise
            // returns the stored element.
            if (arr == null || index >= arr.Length)
                return dvalue;

            return arr[index];
        }

        private void FillRunTimeData(Chart3DData data, C1Chart3D.Chart3DGroup group)
        {
            // A null handler from GetDataHandler is reported through DoOnError with the group and
            // field names, and the chart is left without data.
            var dataHandler = GetDataHandler(data);
            if (dataHandler == null)
            {
                DoOnError(new Exception(string.Format(Strings.ChartFieldGroupingFailed, ((Chart3DGroup)data.Parent).Name, Field.Name)));
                return;
            }

            FillDataInternal(dataHandler, data, group);
        }

        private void FillShowDialogData(ChartData data, C1Chart3D.Chart3DGroup group)
        {
            // Appends one empty point series per series definition to an existing point set, each
            // colored from a freshly reset ColorGenerator. Nothing happens when there are no
            // series or the group has no point set.
            var seriesCount = data.SeriesValues.Count;

            if (seriesCount == 0) return;

            if (group.ChartData.SetPoint != null)
            {
                // update colors in 3d as well
                ColorGenerator.Reset(seriesCount);
                for (var i = 0; i < seriesCount; i++)
                {
                    // ReSharper disable once InconsistentNaming
                    var c1Series = new C1Chart3D.Chart3DPointSeries();
                    group.ChartData.SetPoint.SeriesCollection.Add(c1Series);
                    ApplySeries(data.SeriesValues[i], c1Series, ColorGenerator.GetNextColor(i));
                }
            }
        }

        // ReSharper disable once InconsistentNaming
        private void FillDataInternal(GroupNodeListDataHandler dataHandler, Chart3DData data, C1Chart3D.Chart3DGroup group)
        {
            // Rows of the value matrix are categories and columns are series, so two categories
            // and three series give a 2x3 grid. Every cell starts as the hole value, and cells
            // without data keep it.
            var hole = data.Hole;

            var group3D = data.Parent as Chart3DGroup;

            // Run time reads through the handler; any other render type, including design time
            // with its null handler, uses GetDesignTimeData.
            var categoryMatrix = RenderType == RenderTypeEnum.RunTime ? GetDataInternal(dataHandler, data) : GetDesignTimeData(data);

            List<GroupsKey> categoryGroups;
            // Returns the series groups, whose entries pair a category index with that cell's
            // values, and passes back the ordered category keys through the out parameter.
            var seriesGroups = GetSeriesList(categoryMatrix, out categoryGroups);
            
            var rowCount = categoryGroups.Count;
            var columnCount = seriesGroups.Count;

            var values = new double[rowCount, columnCount];
            var irXValues = new double[rowCount];
            var irYValues = new double[columnCount];

            // Default row and column coordinates are 0, 1, 2 and so on; the irregular grid uses
            // them as its X and Y positions.
            for (var i = 0; i < rowCount; i++)
            {
                irXValues[i] = i;
                for (var j = 0; j < columnCount; j++)
                {
                    if (i == 0) irYValues[j] = j;
                    values[i, j] = hole;
                }
            }

            for (var seriesIndex = 0; seriesIndex < columnCount; seriesIndex++)
            {
                // Grid layouts plot only the first value of each cell. An empty value array leaves
                // the cell at the hole value.
                foreach (var item in seriesGroups[seriesIndex])
                {
                    if (item.Value.Length == 0)
                        continue;
                    var categoryIndex = item.Key;
                    values[categoryIndex, seriesIndex] = GetDouble(item.Value[0], hole);
                }
            }

            var axisX = _chart.ChartArea.AxisX;
            var axisY = _chart.ChartArea.AxisY;

            // These flags are true when ApplyAxis left the control axis in Auto mode. Only then is
            // a range computed from the data and written back below as a fixed Min and Max.
            var hasArbitraryAxisXMax = axisX.AutoMax;
            var hasArbitraryAxisXMin = axisX.AutoMin;
            var hasArbitraryAxisYMax = axisY.AutoMax;
            var hasArbitraryAxisYMin = axisY.AutoMin;

            // For grid layouts the range adds one unit on each side of the indices: three
            // categories and two series give X from -1 to 3 and Y from -1 to 2.
            double axisXMax = irXValues.Length;
            var axisXMin = -1D;
            double axisYMax = irYValues.Length;
            var axisYMin = -1D;

            switch (data.Layout)
            {
                case Chart3DDataLayout.GridData:
                    var gridData = data.GridData;
                    // The regular grid is built from the report's column and row origins and
                    // deltas over the value matrix.
                    var gridSet = new C1Chart3D.Chart3DDataSetGrid(gridData.ColumnOrigin, gridData.RowOrigin, gridData.ColumnDelta, gridData.RowDelta, values);
                    group.ChartData.Set = gridSet;
                    break;
                case Chart3DDataLayout.IrGridData:
                    var irGridData = data.IrGridData;
                    // ReSharper disable once InconsistentNaming
                    var irGridSet = new Chart3DDataSetIrGrid(irXValues, irYValues, values)
                                        {
                                            RowOrigin = irGridData.RowOrigin,
                                            ColumnOrigin = irGridData.ColumnOrigin
                                        };
                    // Report row deltas are copied up to columnCount entries and column deltas up
                    // to rowCount entries. Remaining entries keep what the new set already holds.
                    if (irGridData.RowDeltaArray != null)
                    {
                        var len = columnCount;
                        for (var i = 0; i < irGridData.RowDeltaArray.Length && i < len; i++)
                            irGridSet.RowDeltaArray[i] = irGridData.RowDeltaArray[i];
                    }
                    if (irGridData.ColumnDeltaArray != null)
                    {
                        var len = rowCount;
                        for (int i = 0; i < irGridData.ColumnDeltaArray.Length && i < len; i++)
                            irGridSet.ColumnDeltaArray[i] = irGridData.ColumnDeltaArray[i];
                    }

                    group.ChartData.Set = irGridSet;
                    break;
                default:
                    // update colors in 3d as well
                    ColorGenerator.Reset(columnCount);
                    // Point data starts the range at zero, so the axis includes the origin. Points
                    // at X -2 and 5 give X from -2 to 5; Y is handled the same way.
                    axisXMax = axisYMax = axisXMin = axisYMin = 0;

                    var pointSet = new C1Chart3D.Chart3DDataSetPoint();
                    var c1SeriesIndex = -1;
                    // Each series becomes one point series labelled with its caption and colored
                    // by its position. Each cell supplies X, Y and Z from its first three values,
                    // and any missing value becomes the hole value.
                    foreach (var seriesKey in seriesGroups.Keys)
                    {
                        c1SeriesIndex++;
                        var singleSeriesData = seriesGroups[seriesKey];

                        var c1Series = new C1Chart3D.Chart3DPointSeries { Label = seriesKey.Caption };
                        ApplySeries(seriesKey.SeriesTemplate, c1Series, ColorGenerator.GetNextColor(c1SeriesIndex));

                        var c1Points = new C1Chart3D.Chart3DPoint[singleSeriesData.Count];
                        var c1Ind = 0;

                        foreach (var item in singleSeriesData)
                        {
                            var value1 = item.Value.Length > 0 ? GetDouble(item.Value[0], hole) : hole;
                            var value2 = item.Value.Length > 1 ? GetDouble(item.Value[1], hole) : hole;
                            var value3 = item.Value.Length > 2 ? GetDouble(item.Value[2], hole) : hole;

                            // Only the X and Y ranges are tracked here; the Z axis is left to the
                            // control.
                            if (hasArbitraryAxisXMax)
                                axisXMax = Math.Max(value1, axisXMax);
                            if (hasArbitraryAxisXMin)
                                axisXMin = Math.Min(value1, axisXMin);
                            if (hasArbitraryAxisYMax)
                                axisYMax = Math.Max(value2, axisYMax);
                            if (hasArbitraryAxisYMin)
                                axisYMin = Math.Min(value2, axisYMin);

                            var c1Point = new C1Chart3D.Chart3DPoint(value1, value2, value3);
                            c1Points[c1Ind] = c1Point;
                            c1Ind++;
                        }

                        c1Series.Points = c1Points;
                        pointSet.SeriesCollection.Add(c1Series);
                    }

                    group.ChartData.Set = pointSet;
                    break;
            }

            // Writing a computed bound also turns Auto off on the control, so the bounds derived
            // from the data stay fixed for this rendering.
            if (hasArbitraryAxisXMax)
            {
                axisX.AutoMax = false;
                axisX.Max = axisXMax;
            }
            if (hasArbitraryAxisXMin)
            {
                axisX.AutoMin = false;
                axisX.Min = axisXMin;
            }
            if (hasArbitraryAxisYMax)
            {
                axisY.AutoMax = false;
                axisY.Max = axisYMax;
            }
            if (hasArbitraryAxisYMin)
            {
                axisY.AutoMin = false;
                axisY.Min = axisYMin;
            }

            // Hole is set after the switch, on whichever set the layout produced.
            group.ChartData.Set.Hole = hole;

            // The decision uses the report group's chart type, not the control's.
            if (group3D.ChartType == Chart3DType.Bar)
                SetBarColors(data, group, columnCount, rowCount);

            // Point data keeps numeric axis annotation; the grid layouts replace it with category
            // and series captions.
            if (data.Layout != Chart3DDataLayout.PointData)
                SetAxisValueLabels(categoryGroups, new List<SeriesKey>(seriesGroups.Keys));
        }

        private void SetPointSeriesColors(ChartDataSeries seriesTemplate, C1Chart3D.Chart3DPointSeries series, Color color)
        {
            // Only colors the template leaves unset receive the generated color, and the symbol
            // outline gets a darker shade of it from ControlPaint.Dark.
            if (!seriesTemplate.LineStyle.ShouldSerializeColor())
            {
                series.Style.LineStyle.Color = color;
            }
            if (!seriesTemplate.SymbolStyle.ShouldSerializeColor())
            {
                series.Style.SymbolStyle.Color = color;
            }
            if (!seriesTemplate.SymbolStyle.ShouldSerializeOutlineColor()) 
            {
                series.Style.SymbolStyle.OutlineColor = System.Windows.Forms.ControlPaint.Dark(color);
            }
        }

        private void SetBarColors(ChartData data, C1Chart3D.Chart3DGroup group, int rowCount, int columnCount)
        {
            // In Auto mode, a chart without series groups is colored by category and any other
            // chart by series. Default adds no colors, and any unlisted mode returns without
            // change.
            switch (data.ColorMode)
            {
                default:
                    return;
                case ChartColorMode.Auto:
                    if(data.SeriesGroups.Count == 0)
                        SetBarColorsByCategory(group, columnCount);
                    else
                        SetBarColorsBySeries(group, rowCount);
                    break;
                case ChartColorMode.ColorByCategory:
                    SetBarColorsByCategory(group, columnCount);
                    break;
                case ChartColorMode.ColorBySeries:
                    SetBarColorsBySeries(group, rowCount);
                    break;
                case ChartColorMode.Default:
                    break;
            }
        }

        private void SetBarColorsByCategory(C1Chart3D.Chart3DGroup group, int columnCount)
        {
            // Restarts the generator for the given count and adds one BarColor per column index
            // with Row set to -1. A count of two adds (Row -1, Column 0) and (Row -1, Column 1).
            ColorGenerator.Reset(columnCount);
            for (var i = 0; i < columnCount; i++)
            {
                var color = ColorGenerator.GetNextColor(i);
                var barColor = new BarColor { Row = -1, Column = i, Color = color };
                group.Bar.Colors.Add(barColor);
            }
        }

        private void SetBarColorsBySeries(C1Chart3D.Chart3DGroup group, int rowCount)
        {
            // Mirror of the category case: one BarColor per row index with Column set to -1.
            ColorGenerator.Reset(rowCount);
            for (var i = 0; i < rowCount; i++)
            {
                var color = ColorGenerator.GetNextColor(i);
                var barColor = new BarColor { Column = -1, Row = i, Color = color };
                group.Bar.Colors.Add(barColor);
            }
        }

        private void SetAxisValueLabels(List<GroupsKey> categoryGroups, List<SeriesKey> seriesGroups)
        {
            var chartGroups = _chart.ChartGroups;
            // Checks the report axis setting, because ApplyAxis has already written Values over
            // Auto on the control. When X is Auto, the column labels copied earlier are cleared
            // and rebuilt from category captions by index.
            if (Field.ChartArea3D.AxisX.AnnoMethod == Chart3DAnnotationMethod.Auto)
            {
                _chart.ChartArea.AxisX.AnnoMethod = AnnotationMethodEnum.DataLabels;
                chartGroups.ColumnLabels.Clear();
                for (var i = 0; i < categoryGroups.Count; i++)
                {
                    var column = chartGroups.ColumnLabels.AddNewLabel();
                    column.Index = i;
                    column.Text = categoryGroups[i].Caption;
                }
            }

            // The Y axis follows the same rule, rebuilding the row labels from the series captions
            // in key order.
            if (Field.ChartArea3D.AxisY.AnnoMethod != Chart3DAnnotationMethod.Auto) return;
            
            _chart.ChartArea.AxisY.AnnoMethod = AnnotationMethodEnum.DataLabels;
            chartGroups.RowLabels.Clear();
            for (var i = 0; i < seriesGroups.Count; i++)
            {
                var row = chartGroups.RowLabels.AddNewLabel();
                row.Index = i;
                row.Text = seriesGroups[i].Caption;
            }
        }
    }

    #endregion
    #endregion
}
