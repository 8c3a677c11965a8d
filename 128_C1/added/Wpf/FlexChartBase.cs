using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// The base of the WPF charts (<see cref="FlexChart"/>, <see cref="FlexPie"/>, <see cref="C1TreeMap"/>):
    /// the data source and binding, header and footer, legend, palette, selection, tooltip and the
    /// rendering events that the chart engine reads through <see cref="IChartBase"/>.
    /// </summary>
    public abstract partial class FlexChartBase : Control, IChartBase, IStyleProvider, IPalette, IBrushConverter
    {
        /// <summary>
        /// Nesting depth of <see cref="BeginUpdate"/> calls; the charts skip redraws while it is above zero.
        /// </summary>
        internal int _updating;
        /// <summary>
        /// Set when the data (items source, binding or source collection) changed; the chart rebinds on its next redraw.
        /// </summary>
        internal bool _dataChanged = true;
        internal Legend _legend;
        private readonly PaletteHelper _paletteHelper = new PaletteHelper();
        private readonly _Style _style = new _Style();
        private readonly ToolTip _tooltip = new ToolTip();
        private int _selecting;
        private bool _selectionChanged;

        #region dependency properties

        /// <summary>Identifies the <see cref="ItemsSource"/> dependency property.</summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(FlexChartBase), new PropertyMetadata(null, OnItemsSourcePropertyChanged));

        /// <summary>Identifies the <see cref="Binding"/> dependency property.</summary>
        public static readonly DependencyProperty BindingProperty = DependencyProperty.Register(
            "Binding", typeof(string), typeof(FlexChartBase), new PropertyMetadata(string.Empty, DataPropertyChanged));

        /// <summary>Identifies the <see cref="Header"/> dependency property.</summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(string), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="Footer"/> dependency property.</summary>
        public static readonly DependencyProperty FooterProperty = DependencyProperty.Register(
            "Footer", typeof(string), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="HeaderStyle"/> dependency property.</summary>
        public static readonly DependencyProperty HeaderStyleProperty = DependencyProperty.Register(
            "HeaderStyle", typeof(ChartStyle), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="FooterStyle"/> dependency property.</summary>
        public static readonly DependencyProperty FooterStyleProperty = DependencyProperty.Register(
            "FooterStyle", typeof(ChartStyle), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="PlotStyle"/> dependency property.</summary>
        public static readonly DependencyProperty PlotStyleProperty = DependencyProperty.Register(
            "PlotStyle", typeof(ChartStyle), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="SelectionStyle"/> dependency property.</summary>
        public static readonly DependencyProperty SelectionStyleProperty = DependencyProperty.Register(
            "SelectionStyle", typeof(ChartStyle), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="LegendStyle"/> dependency property.</summary>
        public static readonly DependencyProperty LegendStyleProperty = DependencyProperty.Register(
            "LegendStyle", typeof(ChartStyle), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="LegendTitleStyle"/> dependency property.</summary>
        public static readonly DependencyProperty LegendTitleStyleProperty = DependencyProperty.Register(
            "LegendTitleStyle", typeof(ChartStyle), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="LegendGroupHeaderStyle"/> dependency property.</summary>
        public static readonly DependencyProperty LegendGroupHeaderStyleProperty = DependencyProperty.Register(
            "LegendGroupHeaderStyle", typeof(ChartStyle), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="LegendScrollBarStyle"/> dependency property.</summary>
        public static readonly DependencyProperty LegendScrollBarStyleProperty = DependencyProperty.Register(
            "LegendScrollBarStyle", typeof(Style), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="LegendPosition"/> dependency property.</summary>
        public static readonly DependencyProperty LegendPositionProperty = DependencyProperty.Register(
            "LegendPosition", typeof(Position), typeof(FlexChartBase), new PropertyMetadata(Position.Right, OnLegendPropertyChanged));

        /// <summary>Identifies the <see cref="LegendOrientation"/> dependency property.</summary>
        public static readonly DependencyProperty LegendOrientationProperty = DependencyProperty.Register(
            "LegendOrientation", typeof(C1.Chart.Orientation), typeof(FlexChartBase), new PropertyMetadata(C1.Chart.Orientation.Horizontal, OnLegendPropertyChanged));

        /// <summary>Identifies the <see cref="LegendTitle"/> dependency property.</summary>
        public static readonly DependencyProperty LegendTitleProperty = DependencyProperty.Register(
            "LegendTitle", typeof(string), typeof(FlexChartBase), new PropertyMetadata(null, OnLegendPropertyChanged));

        /// <summary>Identifies the <see cref="LegendToggle"/> dependency property.</summary>
        public static readonly DependencyProperty LegendToggleProperty = DependencyProperty.Register(
            "LegendToggle", typeof(bool), typeof(FlexChartBase), new PropertyMetadata(false));

        /// <summary>Identifies the <see cref="Palette"/> dependency property.</summary>
        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register(
            "Palette", typeof(Palette), typeof(FlexChartBase), new PropertyMetadata(Palette.Standard, OnPalettePropertyChanged));

        /// <summary>Identifies the <see cref="CustomPalette"/> dependency property.</summary>
        public static readonly DependencyProperty CustomPaletteProperty = DependencyProperty.Register(
            "CustomPalette", typeof(IList<Brush>), typeof(FlexChartBase), new PropertyMetadata(null, PropertyChanged));

        /// <summary>Identifies the <see cref="SelectionMode"/> dependency property.</summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(ChartSelectionMode), typeof(FlexChartBase), new PropertyMetadata(ChartSelectionMode.None, PropertyChanged));

        /// <summary>Identifies the <see cref="SelectedIndex"/> dependency property.</summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            "SelectedIndex", typeof(int), typeof(FlexChartBase), new PropertyMetadata(-1, OnSelectionChanged));

        /// <summary>Identifies the <see cref="ToolTipContent"/> dependency property.</summary>
        public static readonly DependencyProperty ToolTipContentProperty = DependencyProperty.Register(
            "ToolTipContent", typeof(string), typeof(FlexChartBase), new PropertyMetadata("{value}"));

        #endregion

        internal FlexChartBase()
        {
            _legend = new Legend(this);
            _paletteHelper.Update(Palette.Standard);
            _tooltip.PlacementTarget = this;
            _tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
            License();
        }

        /// <summary>Runs the licence check of the chart's type (licensing answers "not licensed" without a key).</summary>
        internal virtual void License()
        {
            C1.Util.Licensing.LicenseHelper.Validate(GetType(), this);
        }

        #region properties

        /// <summary>Gets or sets the collection of objects that contains the chart data.</summary>
        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>Gets or sets the name of the property (or properties, comma-separated) that holds the chart values.</summary>
        public string Binding
        {
            get { return (string)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        /// <summary>Gets or sets the text shown above the chart.</summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>Gets or sets the text shown below the chart.</summary>
        public string Footer
        {
            get { return (string)GetValue(FooterProperty); }
            set { SetValue(FooterProperty, value); }
        }

        /// <summary>Gets or sets the style of the header.</summary>
        public ChartStyle HeaderStyle
        {
            get { return (ChartStyle)GetValue(HeaderStyleProperty); }
            set { SetValue(HeaderStyleProperty, value); }
        }

        /// <summary>Gets or sets the style of the footer.</summary>
        public ChartStyle FooterStyle
        {
            get { return (ChartStyle)GetValue(FooterStyleProperty); }
            set { SetValue(FooterStyleProperty, value); }
        }

        /// <summary>Gets or sets the style of the plot area (the area inside the axes).</summary>
        public ChartStyle PlotStyle
        {
            get { return (ChartStyle)GetValue(PlotStyleProperty); }
            set { SetValue(PlotStyleProperty, value); }
        }

        /// <summary>Gets or sets the style of the selected element; without one the selection is outlined in red.</summary>
        public ChartStyle SelectionStyle
        {
            get { return (ChartStyle)GetValue(SelectionStyleProperty); }
            set { SetValue(SelectionStyleProperty, value); }
        }

        /// <summary>Gets or sets the style of the legend.</summary>
        public ChartStyle LegendStyle
        {
            get { return (ChartStyle)GetValue(LegendStyleProperty); }
            set { SetValue(LegendStyleProperty, value); }
        }

        /// <summary>Gets or sets the style of the legend title.</summary>
        public ChartStyle LegendTitleStyle
        {
            get { return (ChartStyle)GetValue(LegendTitleStyleProperty); }
            set { SetValue(LegendTitleStyleProperty, value); }
        }

        /// <summary>Gets or sets the style of the legend's group headers.</summary>
        public ChartStyle LegendGroupHeaderStyle
        {
            get { return (ChartStyle)GetValue(LegendGroupHeaderStyleProperty); }
            set { SetValue(LegendGroupHeaderStyleProperty, value); }
        }

        /// <summary>Gets or sets the style of the legend's scroll bar.</summary>
        public Style LegendScrollBarStyle
        {
            get { return (Style)GetValue(LegendScrollBarStyleProperty); }
            set { SetValue(LegendScrollBarStyleProperty, value); }
        }

        /// <summary>Gets or sets where the legend stands.</summary>
        public Position LegendPosition
        {
            get { return (Position)GetValue(LegendPositionProperty); }
            set { SetValue(LegendPositionProperty, value); }
        }

        /// <summary>Gets or sets how the legend items are laid out.</summary>
        public C1.Chart.Orientation LegendOrientation
        {
            get { return (C1.Chart.Orientation)GetValue(LegendOrientationProperty); }
            set { SetValue(LegendOrientationProperty, value); }
        }

        /// <summary>Gets or sets the legend title.</summary>
        public string LegendTitle
        {
            get { return (string)GetValue(LegendTitleProperty); }
            set { SetValue(LegendTitleProperty, value); }
        }

        /// <summary>Gets or sets whether a click on a legend item shows or hides its series.</summary>
        public bool LegendToggle
        {
            get { return (bool)GetValue(LegendToggleProperty); }
            set { SetValue(LegendToggleProperty, value); }
        }

        /// <summary>Gets or sets the palette of the chart's default colors.</summary>
        public Palette Palette
        {
            get { return (Palette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        /// <summary>Gets or sets the brushes used with <see cref="C1.Chart.Palette.Custom"/>.</summary>
        public IList<Brush> CustomPalette
        {
            get { return (IList<Brush>)GetValue(CustomPaletteProperty); }
            set { SetValue(CustomPaletteProperty, value); }
        }

        /// <summary>Gets or sets what a click selects.</summary>
        public ChartSelectionMode SelectionMode
        {
            get { return (ChartSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>Gets or sets the index of the selected element; -1 means none.</summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>Gets the tooltip the chart shows over its data.</summary>
        public new ToolTip ToolTip
        {
            get { return _tooltip; }
        }

        /// <summary>Gets or sets the tooltip's template (for example "{seriesName}: {value}"); null or empty shows no tooltip.</summary>
        public string ToolTipContent
        {
            get { return (string)GetValue(ToolTipContentProperty); }
            set { SetValue(ToolTipContentProperty, value); }
        }

        /// <summary>Gets whether the chart runs in a designer.</summary>
        internal bool IsDesignMode
        {
            get { return DesignerProperties.GetIsInDesignMode(this); }
        }

        /// <summary>The canvas the chart draws on (a part of the chart's template).</summary>
        internal abstract Canvas RenderCanvas { get; }

        #endregion

        #region events

        /// <summary>Occurs before the chart renders.</summary>
        public event EventHandler<RenderEventArgs> Rendering;

        /// <summary>Occurs after the chart rendered.</summary>
        public event EventHandler<RenderEventArgs> Rendered;

        /// <summary>Occurs after the selected element changed.</summary>
        public event EventHandler SelectionChanged;

        #endregion

        #region methods

        /// <summary>Holds back redraws until the matching <see cref="EndUpdate"/>.</summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>Ends a <see cref="BeginUpdate"/> batch; the chart redraws once the last batch ends.</summary>
        public void EndUpdate()
        {
            if (_updating > 0)
                _updating--;
            Invalidate();
        }

        /// <summary>Redraws the chart.</summary>
        public virtual void Invalidate()
        {
            var canvas = RenderCanvas;
            if (_updating == 0 && canvas != null)
                canvas.InvalidateArrange();
        }

        /// <summary>Determines which chart element is at the specified position.</summary>
        public abstract HitTestInfo HitTest(Point pt);

        /// <summary>The hit test the tooltip uses.</summary>
        protected virtual HitTestInfo HitTestTooltip(Point pt)
        {
            return HitTest(pt);
        }

        /// <summary>Gets whether the tooltip may show now.</summary>
        protected virtual bool CanShowTooltip
        {
            get { return !string.IsNullOrEmpty(ToolTipContent); }
        }

        /// <summary>Fills the tooltip template for the hit element: {seriesName}, {pointIndex}, {x}, {y} and {value}.</summary>
        protected virtual string GetContent(HitTestInfo hti, string template)
        {
            if (hti == null || template == null)
                return template;
            var x = hti.X;
            var y = hti.Y;
            return template.Replace("{seriesName}", hti.Series != null ? hti.Series.Name : string.Empty)
                .Replace("{pointIndex}", hti.PointIndex.ToString())
                .Replace("{x}", Convert.ToString(x))
                .Replace("{y}", Convert.ToString(y))
                .Replace("{value}", Convert.ToString(y));
        }

        /// <summary>Called when <see cref="ItemsSource"/> changes.</summary>
        protected virtual void OnItemsSourceChanged(object oldValue)
        {
            _dataChanged = true;
            Invalidate();
        }

        /// <summary>Raises <see cref="SelectionChanged"/>.</summary>
        protected void OnSelectionChanged(EventArgs e)
        {
            var handler = SelectionChanged;
            if (handler != null)
                handler(this, e);
        }

        internal virtual LegendRenderer CreateLegendRenderer(ILegend legend)
        {
            return new LegendRenderer(this, legend);
        }

        /// <summary>Redraws the chart after one of its properties changed.</summary>
        internal static void PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var chart = obj as FlexChartBase;
            if (chart != null)
                chart.Invalidate();
        }

        /// <summary>Rebinds and redraws the chart after a property that decides its data changed.</summary>
        internal static void DataPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var chart = obj as FlexChartBase;
            if (chart != null)
            {
                chart._dataChanged = true;
                chart.Invalidate();
            }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ((FlexChartBase)obj).OnItemsSourceChanged(e.OldValue);
        }

        private static void OnPalettePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var chart = (FlexChartBase)obj;
            chart._paletteHelper.Update((Palette)e.NewValue);
            chart.Invalidate();
        }

        /// <summary>
        /// Raises <see cref="SelectionChanged"/> and redraws after a selection property changed; between
        /// <see cref="BeginSelection"/> and <see cref="EndSelection"/> this happens once, at the end.
        /// </summary>
        internal static void OnSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var chart = (FlexChartBase)obj;
            if (chart._selecting > 0)
            {
                chart._selectionChanged = true;
                return;
            }
            chart.OnSelectionChanged(EventArgs.Empty);
            chart.Invalidate();
        }

        /// <summary>Starts a change of several selection properties, reported once by <see cref="EndSelection"/>.</summary>
        internal void BeginSelection()
        {
            _selecting++;
        }

        /// <summary>Ends a selection change: when the selection changed, raises <see cref="SelectionChanged"/> once and redraws.</summary>
        internal void EndSelection()
        {
            if (_selecting > 0)
                _selecting--;
            if (_selecting == 0 && _selectionChanged)
            {
                _selectionChanged = false;
                OnSelectionChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        private static void OnLegendPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var chart = (FlexChartBase)obj;
            chart._legend.Position = chart.LegendPosition;
            chart._legend.Orientation = chart.LegendOrientation;
            chart._legend.Title = chart.LegendTitle;
        }

        /// <summary>Shows the tooltip over the element under the mouse, or hides it.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!CanShowTooltip)
            {
                _tooltip.IsOpen = false;
                return;
            }
            var pt = e.GetPosition(this);
            var hti = HitTestTooltip(pt);
            if (hti != null && hti.PointIndex >= 0 && hti.Distance <= 2)
            {
                _tooltip.Content = GetContent(hti, ToolTipContent);
                _tooltip.HorizontalOffset = pt.X + 8;
                _tooltip.VerticalOffset = pt.Y + 8;
                _tooltip.IsOpen = true;
            }
            else
            {
                _tooltip.IsOpen = false;
            }
        }

        /// <summary>Hides the tooltip when the mouse leaves the chart.</summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            _tooltip.IsOpen = false;
        }

        #endregion

        #region IChartBase

        ILegend IChartBase.Legend
        {
            get { return _legend; }
        }

        string IChartBase.Header
        {
            get { return Header; }
            set { Header = value; }
        }

        string IChartBase.Footer
        {
            get { return Footer; }
            set { Footer = value; }
        }

        ChartSelectionMode IChartBase.SelectionMode
        {
            get { return SelectionMode; }
        }

        int IChartBase.SelectedIndex
        {
            get { return SelectedIndex; }
        }

        _Margin IChartBase.GetMargin()
        {
            var p = Padding;
            return new _Margin() { Left = p.Left, Top = p.Top, Right = p.Right, Bottom = p.Bottom };
        }

        void IChartBase.OnRendering(IRenderEngine engine, double w, double h)
        {
            var handler = Rendering;
            if (handler != null)
                handler(this, new RenderEventArgs(engine));
        }

        void IChartBase.OnRendered(IRenderEngine engine, double w, double h)
        {
            var handler = Rendered;
            if (handler != null)
                handler(this, new RenderEventArgs(engine));
        }

        #endregion

        #region IStyleProvider

        /// <summary>
        /// The chart's styles by name: null is the control's own font, background and foreground; "Header",
        /// "Footer", "Plot" and "Selected" are the matching style properties over it. Unknown names give null.
        /// </summary>
        internal virtual _Style GetStyle(string name)
        {
            if (name == null)
            {
                // The same instance is refreshed on each call.
                _style.Font = new XamlFont(FontFamily, FontSize) { FontStyle = FontStyle, FontWeight = FontWeight, FontStretch = FontStretch };
                _style.Fill = Background;
                _style.Stroke = Foreground;
                return _style;
            }
            switch (name)
            {
                case "Header":
                    return ChartStyle.Combine(HeaderStyle != null ? HeaderStyle.ToStyle() : null, GetStyle(null));
                case "Footer":
                    return ChartStyle.Combine(FooterStyle != null ? FooterStyle.ToStyle() : null, GetStyle(null));
                case "Plot":
                    return PlotStyle != null ? PlotStyle.ToStyle() : null;
                case "Selected":
                    return SelectionStyle != null ? SelectionStyle.ToStyle() : new _Style() { Stroke = Brushes.Red, StrokeThickness = 1 };
            }
            return null;
        }

        internal virtual void SetStyle(_Style style, string name)
        {
            var cs = style != null ? new ChartStyle(style) : null;
            switch (name)
            {
                case "Header":
                    HeaderStyle = cs;
                    break;
                case "Footer":
                    FooterStyle = cs;
                    break;
                case "Plot":
                    PlotStyle = cs;
                    break;
                case "Selected":
                    SelectionStyle = cs;
                    break;
                case null:
                case "":
                    if (style != null)
                    {
                        var fill = ConvertColor(style.Fill);
                        var stroke = ConvertColor(style.Stroke);
                        if (fill != null)
                            Background = fill;
                        if (stroke != null)
                            Foreground = stroke;
                    }
                    break;
            }
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            return GetStyle(name);
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            SetStyle(style, name);
        }

        private static Brush ConvertColor(object color)
        {
            if (color is int)
                return new SolidColorBrush(((int)color).FromArgb());
            return color as Brush;
        }

        #endregion

        #region IPalette

        object IPalette.GetColor(int i)
        {
            var custom = CustomPalette;
            // Indexes wrap around the custom brushes; an empty custom palette falls back to the built-in one.
            if (Palette == Palette.Custom && custom != null && custom.Count > 0)
                return custom[i % custom.Count];
            return _paletteHelper.GetColor(i);
        }

        #endregion

        #region IBrushConverter

        /// <summary>Writes a solid brush as its "#AARRGGBB" color; other brushes give null.</summary>
        string IBrushConverter.Convert(object brush)
        {
            var scb = brush as SolidColorBrush;
            if (scb != null)
                return scb.Color.ToString();
            if (brush is int)
                return ((int)brush).FromArgb().ToString();
            return null;
        }

        /// <summary>Reads a color string ("#AARRGGBB", "#RRGGBB" or a color name) as a solid brush; null when it is not a color.</summary>
        object IBrushConverter.ConvertBack(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            try
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(s));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        #endregion
    }
}
