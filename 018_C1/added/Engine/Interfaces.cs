// The chart engine interfaces that the engine and the WinForms chart call and no file holds;
// members from the explicit implementations in the chart classes (this chart's and the document engine's, 095,
// whose axis and legend settings are read-only through them) and the engine's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Chart.Annotation;

namespace C1.Chart
{
    public interface IAnimatedChart
    {
        ISeries[] GetSeries();
        bool IsVisible(ISeries ser);
        double[] TransformValues(double[] values, AxisType atype, ISeries ser);
        bool AnimateAxes { get; }
        object DataSource { get; }
        bool IsAnimating { get; }
        double T { get; }
    }

    internal interface IAnimatedPieChart
    {
        void Transform(PieSlice slice);
        double[] TransformValues(double[] values);
        object DataSource { get; }
        bool IsAnimating { get; }
        double T { get; }
    }

    public interface IAxis : IStyleProvider
    {
        bool AxisLine { get; }
        AxisType AxisType { get; }
        string Binding { get; }
        IChart Chart { get; set; }
        double Convert(double val);
        double ConvertBack(double val);
        string Format { get; }
        string GroupNames { get; set; }
        string GroupItemsPath { get; set; }
        IAxisGroupProvider GroupProvider { get; set; }
        AxisGroupSeparator GroupSeparator { get; set; }
        AxisLabelAlignment GroupTitleAlignment { get; set; }
        int GroupVisibilityLevel { get; set; }
        AxisLabelAlignment LabelAlignment { get; }
        double LabelAngle { get; }
        bool LabelMax { get; set; }
        bool LabelMin { get; set; }
        bool Labels { get; }
        double LogBase { get; }
        bool MajorGrid { get; }
        TickMark MajorTickMarks { get; }
        double MajorUnit { get; }
        double Max { get; }
        double Min { get; }
        bool MinorGrid { get; }
        TickMark MinorTickMarks { get; }
        double MinorUnit { get; }
        double Origin { get; }
        OverlappingLabels OverlappingLabels { get; }
        Position Position { get; }
        bool Reversed { get; }
        int StaggeredLines { get; }
        int TickLength { get; set; }
        TimeUnits TimeUnit { get; set; }
        string Title { get; }
        string FormatValue(double value);
        _Style GetGroupStyle();
        double GetHeight(IRenderEngine engine, double maxWidth);
        double GetMax();
        double GetMin();
        List<double> GetValues();
        void Layout(_Rect axisRect, _Rect plotRect);
        void Render(IRenderEngine engine);
        void RenderPolar(IRenderEngine engine, IRadarChart radarChart);
        void SetChartType(ChartType? type);
        void SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack);
        void SetGroupStyle(_Style style);
        void UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels = null, List<double> values = null);
        _Size AnnoSize { get; set; }
        Dictionary<double, string> CustomLabels { get; set; }
        _Size DesiredSize { get; set; }
        bool HasOrigin { get; set; }
        IEnumerable ItemsSource { get; }
        string PlotAreaName { get; }
        _Rect Rect { get; }
    }

    public interface IAxis2 : IAxis
    {
    }

    public interface IAxisGroupProvider
    {
        int GetLevels(IRange range);
        IList<IRange> GetRanges(IRange range, int level);
    }

    internal interface IBoxWhisker : ISeries
    {
        double GapWidth { get; set; }
        double GroupWidth { get; set; }
        QuartileCalculation QuartileCalculation { get; set; }
        bool ShowInnerPoints { get; set; }
        bool ShowMeanLine { get; set; }
        bool ShowMeanMarks { get; set; }
        bool ShowOutliers { get; set; }
        List<BoxData> GetBoxData();
        int GetXItemCount();
        List<Object> UpdateXItems(List<object> items);
    }

    public interface IBreakEven : ISeries, IStyleProvider
    {
        double FixedCost { get; set; }
        double SalesPrice { get; set; }
        double VariableCost { get; set; }
    }

    public interface IBrushConverter
    {
        string Convert(object brush);
        object ConvertBack(string s);
    }

    public interface IChart : IChartBase
    {
        Stacking Stacking { get; set; }
        ISeries CreateSeries();
        List<IAxis> GetAxes();
        object GetOption(string name);
        IList<IPlotArea> GetPlotAreas();
        _Margin GetPlotMargin();
        _Rect GetPlotRect();
        List<object> GetXItems();
        bool IsRotated();
        void OnLabelRendered(IRenderEngine engine, string text, ISeries series, int index, double x, double y);
        bool OnLabelRendering(IRenderEngine engine, ref string text, ISeries series, int index, ref double x, ref double y);
        void OnRenderingData(IRenderEngine engine);
        IAxis AxisX { get; }
        IAxis AxisY { get; }
        ChartType ChartType { get; set; }
        IDataLabel DataLabel { get; }
        ISeries SelectedSeries { get; }
        IList<ISeries> Series { get; set; }
    }

    public interface IChartBase : IStyleProvider, IPalette
    {
        _Margin GetMargin();
        void OnRendered(IRenderEngine engine, double w, double h);
        void OnRendering(IRenderEngine engine, double w, double h);
        string Footer { get; set; }
        string Header { get; set; }
        ILegend Legend { get; }
        int SelectedIndex { get; }
        ChartSelectionMode SelectionMode { get; }
    }

    public interface ICustomRenderEngine
    {
        void Attach(ISupportCustomRenderEngine chart);
        void Detach();
    }

    public interface IDataLabel
    {
        int Angle { get; set; }
        bool Border { get; set; }
        bool ConnectingLine { get; set; }
        string Content { get; set; }
        ContentOptions ContentOptions { get; set; }
        int MaxAutoLabels { get; set; }
        int MaxLines { get; set; }
        int MaxWidth { get; set; }
        int Offset { get; set; }
        LabelOverlapping Overlapping { get; set; }
        LabelOverlappingOptions OverlappingOptions { get; set; }
        LabelPosition Position { get; set; }
    }

    internal interface IDataLabelProvider
    {
        bool IsDataLabel(DataPoint pt);
    }

    public interface IDistributionSeries
    {
        double BinWidth { get; }
    }

    public interface IErrorBar : ISeries
    {
        double CustomMinusErrorValue { get; set; }
        double CustomPlusErrorValue { get; set; }
        ErrorBarDirection Direction { get; set; }
        ErrorBarEndStyle EndStyle { get; set; }
        ErrorAmount ErrorAmount { get; set; }
        double ErrorValue { get; set; }
    }

    public interface IHistogramSeries
    {
        double BinWidth { get; }
        HistogramAppearance HistogramAppearance { get; }
        INormalCurve NormalCurve { get; }
    }

    public interface IHitTester
    {
        void Add(_Rect rect, int si, int pi, double datax, double datay);
    }

    public interface ILegend : IStyleProvider
    {
        Position Position { get; set; }
        string Title { get; }
        bool Reversed { get; }
        Orientation Orientation { get; }
        int ItemMaxWidth { get; set; }
        TextWrapping TextWrapping { get; set; }
        _Size GetDesiredSize(IRenderEngine engine, double w, double h);
        Position GetPosition(double w, double h);
        int HitTest(double x, double y);
        void Render(IRenderEngine engine, Position pos, _Rect rect);
    }

    public interface IMetricProvider
    {
        double GetMetric(string name);
        void SetMetric(string name, double value);
    }

    public interface IMultiPieChart
    {
        string GetGroupName(int i);
        double[] GetValues(int k);
        int NGroups { get; }
    }

    public interface INormalCurve
    {
    }

    public interface IPalette
    {
        object GetColor(int i);
    }

    public interface IPieChart : IChartBase
    {
        double InnerRadius { get; set; }
        double Offset { get; set; }
        bool Reversed { get; set; }
        double SelectedItemOffset { get; set; }
        Position SelectedItemPosition { get; set; }
        double StartAngle { get; set; }
        object GetItem(int index);
        string[] GetLegendLabels();
        string[] GetNames();
        double GetSum();
        double[] GetValues();
        void OnLabelRendered(IRenderEngine engine, string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep);
        bool OnLabelRendering(IRenderEngine engine, ref string text, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep);
        void OnSliceRendered(IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep);
        bool OnSliceRendering(IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep);
        IPieDataLabel DataLabel { get; }
    }

    public interface IPieDataLabel : IStyleProvider
    {
        bool Border { get; set; }
        bool ConnectingLine { get; set; }
        string Content { get; set; }
        int Offset { get; set; }
        PieLabelOverlapping Overlapping { get; set; }
        PieLabelPosition Position { get; set; }
    }

    public interface IPlotArea
    {
        int Column { get; set; }
        int Row { get; set; }
        GridLength Height { get; }
        string Name { get; }
        _Rect Rect { get; set; }
        GridLength Width { get; }
    }

    public interface IRadarChart : IChart
    {
        bool Reversed { get; set; }
        double StartAngle { get; set; }
        _Point Convert(_Point pt);
        double ConvertAngle(double val);
        _Point Center { get; }
        bool IsPolar { get; }
        double Radius { get; }
    }

    public interface IRangedHistogramSeries
    {
        string[] GetXLabels();
    }

    public interface IRenderEngine
    {
        void SetStroke(int color);
        void SetStroke(object brush);
        void SetStrokeThickness(double thickness);
        void SetStrokePattern(double[] pattern);
        void SetFill(int color);
        void SetFill(object brush);
        void SetFont(object font);
        object SetOpacity(object brush, double opacity);
        void DrawLine(double x1, double y1, double x2, double y2);
        void DrawLines(double[] xs, double[] ys);
        void DrawPolygon(double[] xs, double[] ys);
        void DrawImage(object source, double x, double y, double w, double h);
        void DrawRect(double x, double y, double w, double h);
        void DrawEllipse(double cx, double cy, double rx, double ry);
        _Size MeasureString(string s);
        _Size MeasureString(string s, _Size layoutSize);
        void DrawString(string s, _Point pos);
        void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None);
        void DrawStringRotated(string s, _Point pos, _Point center, double angle);
        void SetClipRect(_Rect? clipRect = null);
        void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep);
        void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep);
    }

    public interface IRenderEngine2 : IRenderEngine
    {
    }

    public interface IRenderer
    {
    }

    public interface IScrollableLegend : ILegend
    {
        void HideScrollBar();
        void ShowScrollBar(_Rect rect, int min, int max, int largeChange);
        _Size ScrollBarSize { get; }
        int ScrollPosition { get; set; }
    }

    public interface ISeries : IStyleProvider
    {
        int StackingGroup { get; set; }
        SymbolMarker SymbolMarker { get; set; }
        int SymbolSize { get; set; }
        SeriesVisibility Visibility { get; set; }
        ChartType? ChartType { get; set; }
        int GetLegendItemLength();
        string GetLegendItemName(int index);
        _Style GetLegendItemStyle(int index);
        string BindingX { get; set; }
        string Binding { get; set; }
        double[] GetValues(int dim);
        DataType GetDataType(int dim);
        _Rect? GetDataRect(_Rect currentRect);
        object GetItem(int i);
        string GetLegendItemGroup(int index);
        object GetLegendItemImageSource(int index, ref _Size imageSize);
        void OnRendered(IRenderEngine engine);
        bool OnRendering(IRenderEngine engine);
        void OnSymbolRendered(IRenderEngine engine, int i, double x, double y);
        bool OnSymbolRendering(IRenderEngine engine, int i, double x, double y);
        IAxis AxisX { get; }
        IAxis AxisY { get; }
        IChart Chart { get; set; }
        IDataLabel DataLabel { get; }
        object DataSource { get; set; }
        bool HasCustomSymbol { get; }
        string Name { get; set; }
        string LegendGroup { get; set; }
    }

    public interface IStyleProvider
    {
        _Style GetStyle(string name = null);
        void SetStyle(_Style style, string name);
    }

    internal interface ISunburst : IPieChart
    {
        TreeItem GetTreeItem(int i);
    }

    public interface ISupportCustomRenderEngine
    {
        void Attach(ICustomRenderEngine engine);
        void Detach();
        void Render(IRenderEngine engine, int w, int h);
    }

    public interface ITreeMap : IChartBase
    {
        TreeMapType ChartType { get; set; }
        string ChildItemsPath { get; set; }
        int MaxDepth { get; set; }
        object SelectedItem { get; set; }
        string[] GetLegendLabels();
        void OnLabelRendered(IRenderEngine engine, string text, object item, _Point pt);
        bool OnLabelRendering(IRenderEngine engine, ref string text, object item, _Point pt);
        void OnNodeRendered(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle);
        void OnNodeRendering(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle);
        string Binding { get; }
        string BindingName { get; }
        IDataLabel DataLabel { get; }
        IEnumerable Items { get; }
    }

    public interface IValueProvider
    {
        object GetValue(string name);
    }

    public interface IWaterfall : ISeries, IStyleProvider
    {
        bool ConnectorLines { get; set; }
        IList<int> IntermediateTotalPositions { get; set; }
        bool RelativeData { get; set; }
        bool ShowIntermediateTotal { get; set; }
        bool ShowTotal { get; set; }
        double? Start { get; set; }
        string StartLabel { get; set; }
        string TotalLabel { get; set; }
        double[] GetYValues();
        bool IsIntermediateTotal(int index);
        void UpdateXItems(List<object> items);
        object IntermediateTotalLabels { get; set; }
    }

}

namespace C1.Chart.Annotation
{
    public interface IAnnotationBase
    {
        AnnotationAttachment Attachment { get; set; }
        AnnotationPosition Position { get; set; }
        int PointIndex { get; set; }
        int SeriesIndex { get; set; }
        string TooltipText { get; set; }
        double Distance(double x, double y);
        _Size GetSize();
        _Rect Bounds { get; }
        _Point Location { get; set; }
    }

    public interface IAnnotationLayer
    {
        System.Collections.ObjectModel.ObservableCollection<IAnnotationBase> Annotations { get; }
    }

    public interface ICircle : IShape
    {
        double Radius { get; set; }
    }

    public interface IEllipse : IShape
    {
        double Height { get; set; }
        double Width { get; set; }
    }

    public interface IImage : IAnnotationBase
    {
        object SourceImage { get; set; }
    }

    public interface ILine : IAnnotationBase
    {
        string Content { get; set; }
        _Point End { get; set; }
        _Point Start { get; set; }
    }

    public interface IPolygon : IShape
    {
        _Point? ContentCenter { get; set; }
        List<_Point> Points { get; }
    }

}


namespace C1.Chart
{
    public interface ICustomRendering
    {
        bool OnRendering(IRenderEngine engine);
        void OnRendered(IRenderEngine engine);
    }

    internal interface IStyleConverter
    {
        _Style Convert(IStyleProvider provider, _Style style, string name);
    }

    public interface IAxesProvider
    {
        IEnumerable<IAxis> GetAxes();
    }

    internal interface IDynamicConverter
    {
        bool IsBrowsable(string name);
    }
}

