/*
 * Holds the shared settings and the rendering path for report chart fields: a data source name,
 * font, header, footer, legend, plot style, tooltip text and palette, while a concrete subclass
 * builds the chart itself through BuildFlexChart. When the report builds the field,
 * InternalBuildBrick calls BuildChartBrick, which wraps the subclass's chart in render objects and
 * attaches the field's cached style, building that style on first use. If building throws, an
 * error-message brick is used in its place. The nested PropsTable pairs each property name with a
 * writer and a reader, and the ShouldSerialize methods decide which titles, legend, style and
 * tooltip get written. Once ParentReport is set, the font inherits from the report font, and any
 * font change raises the field's own change notification.
 */
using C1.Chart;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.Document.TextLayout;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;
using C1.Win.FlexReport.FlexChart;
using C1.Win.Document.FlexChart; // its ChartTitle/Legend/ChartStyle, like C1.Win.Document.IStyleOwner, are not the field's: those are written FlexChart.X
using System.Reflection;

namespace C1.Win.FlexReport
{
  /// <summary>
  /// Base implementation of chart field.
  /// </summary>
  public abstract class FlexChartFieldBase : FieldBase, FlexChart.IStyleOwner
  {
    #region Consts
    /// <summary>
    /// Default palette; a new field starts with it, and the Palette writer is given it as the
    /// default alongside the current value.
    /// </summary>
    private const Palette c_DefPalette = Palette.Standard;
    /// <summary>
    /// Default tooltip template; ShouldSerializeToolTipText compares against this string, so a
    /// tooltip equal to it is not written.
    /// </summary>
    private const String c_DefToolTipText = "{value}";
    #endregion

    #region Protected methods
    /// <summary>
    /// Builds flex-chart object.
    /// </summary>
    /// <returns>Returns the recently created chart object.</returns>
    protected abstract ChartBase BuildFlexChart();
    #endregion

    #region Private fields
    /// <summary>
    /// Null or empty means no named source: GetDataSource then returns null and the name is not
    /// serialized.
    /// </summary>
    private String _dataSourceName;

    private FontHolder _font;
    private FlexChart.ChartTitle _header;
    private FlexChart.ChartTitle _footer;
    private FlexChart.Legend _legend;
    private FlexChart.ChartStyle _plotStyle;
    private String _toolTipText = c_DefToolTipText;
    private Palette _palette = c_DefPalette;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="FlexChartFieldBase"/> class.
    /// </summary>
    public FlexChartFieldBase()
    {
      // The font starts with no parent, and the ParentReport setter later links it to the report's
      // font. Subscribing here routes every font edit through FontChanged into the field's change
      // notification.
      _font = new FontHolder((FontHolder)null);
      _font.PropertyChanged += FontChanged;
      // Titles, legend and plot style take this field as their style owner. They are created once
      // and kept for the field's lifetime: the properties expose them read-only, and AssignFrom
      // and the readers fill them in place.
      _header = new FlexChart.ChartTitle(this);
      _footer = new FlexChart.ChartTitle(this);
      _legend = new FlexChart.Legend(this);
      // Must run after _font is created, because the Font property passed here returns that
      // holder.
      _plotStyle = new FlexChart.ChartStyle(this, Font);
    }
    #endregion

    #region Setup and boilerplate
    /// <summary>
    /// Serialization table for chart fields, layered on the base field table; each registration
    /// gives a name, a writer taking (writer, field) and a reader taking (reader, field).
    /// </summary>
    internal class PropsTable<T> : FieldBase.PropsTable<T> where T : FlexChartFieldBase
    {
      #region Names
      private const String c_DataSourceName = "DataSourceName";
      private const String c_Font = "Font";
      private const String c_Header = "Header";
      private const String c_Footer = "Footer";
      private const String c_Legend = "Legend";
      private const String c_PlotStyle = "PlotStyle";
      private const String c_ToolTipText = "ToolTipText";
      private const String c_Palette = "Palette";
      #endregion

      public PropsTable()
      {
        // The name is written only when it is neither null nor empty, which matches
        // ShouldSerializeDataSourceName.
        RegisterProp(c_DataSourceName, (w, o) => w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName), (r, o) => o._dataSourceName = r.ReadString());
        // The reader receives the existing holder, so _font keeps its instance and its FontChanged
        // subscription.
        RegisterProp(c_Font, (w, o) => w.WriteFont(c_Font, o._font), (r, o) => r.ReadFont(o._font));
        // Header, footer, legend and plot style are written only when their ShouldSerialize
        // reports a value worth saving, and they are read back into the existing objects.
        RegisterProp(c_Header, (w, o) => { if (o.ShouldSerializeHeader()) w.WriteObject(c_Header, o._header); }, (r, o) => r.ReadObject(o._header));
        RegisterProp(c_Footer, (w, o) => { if (o.ShouldSerializeFooter()) w.WriteObject(c_Footer, o._footer); }, (r, o) => r.ReadObject(o._footer));
        RegisterProp(c_Legend, (w, o) => { if (o.ShouldSerializeLegend()) w.WriteObject(c_Legend, o._legend); }, (r, o) => r.ReadObject(o._legend));
        RegisterProp(c_PlotStyle, (w, o) => { if (o.ShouldSerializePlotStyle()) w.WriteObject(c_PlotStyle, o._plotStyle); }, (r, o) => r.ReadObject(o._plotStyle));
        // The tooltip is written only when it differs from the default; the reader assigns the
        // field directly, so loading raises no change notification.
        RegisterProp(c_ToolTipText, (w, o) => { if (o.ShouldSerializeToolTipText()) w.WriteString(c_ToolTipText, o._toolTipText); }, (r, o) => o._toolTipText = r.ReadString());
        RegisterProp(c_Palette, (w, o) => w.WriteEnum(c_Palette, o._palette, c_DefPalette), (r, o) => o._palette = r.ReadEnum<Palette>());
      }
    }

    #region Property SerializationVisiblity
    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeDataSourceName()
    {
      // True for any non-empty name, the same test the DataSourceName writer uses.
      return !String.IsNullOrEmpty(_dataSourceName);
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetDataSourceName()
    {
      _dataSourceName = null;
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeFont()
    {
      // Each ShouldSerialize/Reset pair below delegates to the owned object, which decides for
      // itself what counts as changed.
      return _font.ShouldSerialize();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetFont()
    {
      _font.Reset();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeHeader()
    {
      return _header.ShouldSerialize();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetHeader()
    {
      _header.Reset();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeFooter()
    {
      return _footer.ShouldSerialize();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetFooter()
    {
      _footer.Reset();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeLegend()
    {
      return _legend.ShouldSerialize();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetLegend()
    {
      _legend.Reset();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializePlotStyle()
    {
      return _plotStyle.ShouldSerialize();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetPlotStyle()
    {
      _plotStyle.Reset();
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeToolTipText()
    {
      // Uses string equality, so any value other than the exact default template, including null
      // or empty, counts as changed.
      return _toolTipText != c_DefToolTipText;
    }

    [SmartAssembly.Attributes.DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetToolTipText()
    {
      _toolTipText = c_DefToolTipText;
    }

    #endregion //of Property SerializationVisibility
    #endregion

    #region Internal methods
    /// <summary>
    /// Forwards every font property change, whichever property it was, as a change of this field;
    /// subclasses may extend it.
    /// </summary>
    internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged();
    }

    /// <summary>
    /// Fills a style key through BuildStyleKey and builds the cached style from it; callers first
    /// check that m_StyleCache.Style is null, so it runs only while no style is cached.
    /// </summary>
    private void InitStyle()
    {
      FieldBase.StyleKey key = new FieldBase.StyleKey();
      BuildStyleKey(key);
      m_StyleCache.BuildStyle(key);
    }

    /// <summary>
    /// Any exception from the subclass's BuildFlexChart propagates to the catch in
    /// InternalBuildBrick.
    /// </summary>
    FlexChartBrick BuildChartBrick()
    {
      FlexChartBrick flexChartBrick = new FlexChartBrick(this);
      ChartBase flexChart = BuildFlexChart();

      flexChartBrick.RenderObject = new RenderFlexChart();
      flexChartBrick.RenderObject.Chart = flexChart;
      // The fragment is built over RenderObject, so it must be created after RenderObject is
      // assigned.
      flexChartBrick.RenderFragment = new RenderFlexChartFragment(flexChartBrick.RenderObject);

      flexChartBrick.SplitHorzBehavior = SplitHorzBehavior;
      flexChartBrick.SplitVertBehavior = SplitVertBehavior;

      if (m_StyleCache.Style == null)
        InitStyle();
      // Parenting the brick's style to the cached field style makes the chart inherit the field's
      // appearance.
      flexChartBrick.RenderObject.Style.Parents = m_StyleCache.Style;
      flexChartBrick.Bounds = m_RenderBounds;
      return flexChartBrick;
    }

    #region Auto size support
    /// <summary>
    /// Chart fields do not auto-size and never split across pages unless their properties say
    /// otherwise.
    /// </summary>
    internal override AutoSizeBehavior GetDefAutoWidth()
    {
      return AutoSizeBehavior.None;
    }

    internal override AutoSizeBehavior GetDefAutoHeight()
    {
      return AutoSizeBehavior.None;
    }

    internal override SplitBehavior GetDefSplitHorzBehavior()
    {
      return SplitBehavior.Never;
    }

    internal override SplitBehavior GetDefSplitVertBehavior()
    {
      return SplitBehavior.Never;
    }

    /// <summary>
    /// Auto-size queries return the field's current client size and ignore the width or height
    /// passed in, so the content size is just the field's box.
    /// </summary>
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
    #endregion //of Auto size support

    /// <summary>
    /// Adds either a chart brick or, if building fails, an error brick to the subsection, in both
    /// its render-object tree and its fragment tree.
    /// </summary>
    internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
    {
      FieldBrickBase brick;
      try
      {
        brick = BuildChartBrick();
        if (m_StyleCache.Style == null)
          InitStyle();
        brick.RenderObject.Style.Parents = m_StyleCache.Style;
      }
      catch (Exception e)
      {
        // Name fills the template's placeholder, and two line breaks follow it; the exception
        // itself is passed separately to the error brick.
        String message = String.Format(Strings.FlexChartCanNotRender + "\r\n\r\n", Name);
        brick = ParentReport.BuildErrorMessageBrick(this, message, e);
      }

      subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
      subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
      // These are set after the try/catch, so an error brick also gets the field's split behaviour
      // and bounds.
      brick.SplitHorzBehavior = this.SplitHorzBehavior;
      brick.SplitVertBehavior = this.SplitVertBehavior;
      brick.Bounds = m_RenderBounds;
      return brick;
    }

    /// <summary>
    /// Only chart bricks are refreshed, and only while no style is cached; error bricks, and bricks
    /// whose field already has a cached style, are left unchanged.
    /// </summary>
    internal override void InternalRefreshBrick(FieldBrickBase brick)
    {
      if (brick is FlexChartBrick && m_StyleCache.Style == null)
      {
        InitStyle();
        brick.RenderObject.Style.Parents = m_StyleCache.Style;
      }
    }

    /// <summary>
    /// Copies titles, legend, plot style and palette onto a freshly built chart; virtual so
    /// subclasses can copy their own visual settings as well.
    /// </summary>
    internal virtual void BuildChartVisualProps(ChartBase dst)
    {
      Header.CopyTo(dst.Header);
      Footer.CopyTo(dst.Footer);
      Legend.CopyTo(dst.Legend);
      PlotStyle.CopyTo(dst.PlotStyle);
      dst.Palette = _palette;
    }
    #endregion

    #region Protected methods

    /// <summary>
    /// Gets the report data source named by <see cref="DataSourceName"/>.
    /// </summary>
    /// <returns>The data source, or null if no name is set.</returns>
    protected DataSource GetDataSource()
    {
      // No name means the caller uses its default source, signalled by null.
      if (String.IsNullOrEmpty(_dataSourceName))
        return null;

      DataSource ds = ParentReport.DataSources.FindByName(_dataSourceName);
      // A set name that matches no report data source throws rather than returning null, so
      // callers can tell an unset name from a missing source.
      if (ds == null)
        throw new Exception(String.Format(Strings.FlexChartDataSourceNotFound, _dataSourceName));

      return ds;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Assigns report object members from the specified source object.
    /// </summary>
    /// <param name="source">The source object to assign from.</param>
    /// <param name="assignName">Indicates whether or not the <see cref="Name"/> property should be assigned.</param>
    public override void AssignFrom(ReportObject source, bool assignName)
    {
      base.AssignFrom(source, assignName);
      // For a source that is not a chart field, only the base members are copied.
      FlexChartFieldBase src = source as FlexChartFieldBase;
      if (src == null)
        return;

      _dataSourceName = src._dataSourceName;
      // Sub-objects are copied into the existing instances, so the event subscription and owner
      // links stay intact; no change notification is raised here.
      _font.AssignFrom(src._font);
      _header.AssignFrom(src._header);
      _footer.AssignFrom(src._footer);
      _legend.AssignFrom(src._legend);
      _plotStyle.AssignFrom(src._plotStyle);
      _toolTipText = src._toolTipText;
      _palette = src._palette;
    }

    #endregion

    #region Public properties

    /// <inheritdoc/>
    public override C1FlexReport ParentReport
    {
      get { return base.ParentReport; }
      internal set
      {
        base.ParentReport = value;
        // The font inherits from the new report's font, and detaching the field from a report
        // clears that parent.
        _font.Parent = value == null ? null : value.Font;
      }
    }

    /// <summary>
    /// The chart's data source. The default is to use the report's main data source.
    /// </summary>
    [C1Category("Data")]
    [C1Description("FlexChartFieldBase.DataSourceName", "The chart's data source. The default is to use the report's main data source.")]
    public String DataSourceName
    {
      get { return _dataSourceName; }
      set
      {
        // Equal values are skipped, so OnPropertyChanged fires only on a real change; the
        // ToolTipText and Palette setters follow the same pattern.
        if (_dataSourceName == value)
          return;
        _dataSourceName = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Specifies the default font used in the text within chart report item.
    /// </summary>
    [C1Category("Chart")]
    [C1Description("FlexChartFieldBase.Font", "The default font used in the chart.")]
    public FontHolder Font
    {
      get { return _font; }
      set
      {
        // The value is copied into the field's own holder, and the notification fires only when
        // AssignFrom reports that something changed.
        if (_font.AssignFrom(value))
          OnPropertyChanged();
      }
    }

    /// <summary>
    /// Specifies the chart header.
    /// </summary>
    [C1Category("Chart")]
    [C1Description("FlexChartFieldBase.Header", "Specifies the chart header.")]
    public FlexChart.ChartTitle Header 
    {
      get { return _header; }
    }

    /// <summary>
    /// Specifies the chart footer.
    /// </summary>
    [C1Category("Chart")]
    [C1Description("FlexChartFieldBase.Footer", "Specifies the chart footer.")]
    public FlexChart.ChartTitle Footer 
    {
      get { return _footer; }
    }

    /// <summary>
    /// Specifies the chart legend.
    /// </summary>
    [C1Category("Chart")]
    [C1Description("FlexChartFieldBase.Legend", "Specifies the chart legend.")]
    public FlexChart.Legend Legend 
    {
      get { return _legend; }
    }

    /// <summary>
    /// Specifies the style of plot area (area inside axes)
    /// </summary>
    [C1Category("Chart")]
    [C1Description("FlexChartFieldBase.PlotStyle", "Specifies the style of plot area (area inside axes).")]
    public FlexChart.ChartStyle PlotStyle 
    {
      get { return _plotStyle; }
    }

    /// <summary>
    /// Specifies the content of chart tooltip.
    /// </summary>
    [C1Category("Chart")]
    [C1Description("FlexChartFieldBase.ToolTipText", "Specifies the content of chart tooltip.")]
    internal String ToolTipText
    {
      get { return _toolTipText; }
      set
      {
        if (_toolTipText == value)
          return;
        _toolTipText = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Specifies the chart palette.
    /// </summary>
    [C1Category("Chart")]
    [C1Description("FlexChartFieldBase.Palette", "Specifies the chart palette.")]
    [DefaultValue(c_DefPalette)]
    public Palette Palette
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
    #endregion

    #region IStyleOwner implementation
    /// <summary>
    /// Returns this field to the owned titles, legend and style, which were given this object as
    /// their owner in the constructor.
    /// </summary>
    FlexChartFieldBase FlexChart.IStyleOwner.Field
    {
      get
      {
        return this;
      }
    }
    #endregion
  }
}
