using System;
using System.ComponentModel;
using C1.Win.C1Document;
using C1.Win.C1Document.FlexChart;
using Chart = C1.Chart;
using Doc = C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using System.Collections.Generic;
using C1.Win.FlexReport.ScriptEngine;
using System.Reflection;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexChart
{
  /// <summary>
  /// Represents information used to display a series of data on a chart.
  /// </summary>
  public class Series : ChartNamedObject, IScriptContextProvider, IStyleOwner
  {
    #region ** fields

    #region Property defaults

    /// <summary>
    /// A null chart type means the series has no type of its own; ChartType documents it as an
    /// override of the chart type for this series only.
    /// </summary>
    private static readonly Chart.ChartType? c_DefChartType = null;
    private const Chart.SeriesVisibility c_DefVisibility = Chart.SeriesVisibility.Visible;
    /// <summary>
    /// SymbolSize is measured in twips, per its description, so the default of 150 is 150 twips.
    /// </summary>
    private const double c_DefSymbolSize = 150;
    private const Chart.SymbolMarker c_DefSymbolMarker = Chart.SymbolMarker.Dot;

    #endregion

    private string[] _yExpressions;
    private string _dataSourceName;
    private string _xExpression;
    private ScriptStringValue _label;
    private Chart.ChartType? _chartType = c_DefChartType;
    private Chart.SeriesVisibility _visibility = c_DefVisibility;
    private double _symbolSize = c_DefSymbolSize;
    private Chart.SymbolMarker _symbolMarker = c_DefSymbolMarker;
    private ChartStyle _style;
    private ChartStyle _altStyle;
    private ChartStyle _symbolStyle;
    private ReportHyperlink _hyperlink;

    #endregion

    #region ** ctor

    /// <summary>
    /// Initializes a new instance of the Series class.
    /// </summary>
    public Series()
    {
      _label = new ScriptStringValue();
      // Each style is created with this series as its owner. Their fonts get a parent later, in
      // SetOwner, once the owning chart field is known.
      _style = new ChartStyle(this, null);
      _altStyle = new ChartStyle(this, null);
      _symbolStyle = new ChartStyle(this, null);
      _hyperlink = new ReportHyperlink();

      // The label and hyperlink get this series as their owner so that script evaluation can reach
      // the report through IScriptContextProvider.ScriptContext and can report changes back
      // through OnChanged.
      _label.Owner = this;
      _hyperlink.Owner = this;
    }

    #endregion

    #region ShouldSerialize

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal bool ShouldSerializeDataSourceName()
    {
      return !String.IsNullOrEmpty(_dataSourceName);
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal bool ShouldSerializeXExpression()
    {
      return !String.IsNullOrEmpty(_xExpression);
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal void ResetXExpression()
    {
      _xExpression = null;
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal bool ShouldSerializeYExpressions()
    {
      return _yExpressions != null && _yExpressions.Length > 0;
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal void ResetYExpressions()
    {
      _yExpressions = null;
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal bool ShouldSerializeChartType()
    {
      return _chartType != null;
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal void ResetChartType()
    {
      _chartType = null;
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal bool ShouldSerializeStyle()
    {
      return _style.ShouldSerialize();
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal void ResetStyle()
    {
      _style.Reset();
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal bool ShouldSerializeAltStyle()
    {
      return _altStyle.ShouldSerialize();
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal void ResetAltStyle()
    {
      _altStyle.Reset();
    }


    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal bool ShouldSerializeSymbolStyle()
    {
      return _symbolStyle.ShouldSerialize();
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal void ResetSymbolStyle()
    {
      _symbolStyle.Reset();
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal bool ShouldSerializeHyperlink()
    {
      return _hyperlink.ShouldSerialize();
    }

    [
System.Reflection.Obfuscation(Exclude = true),
DoNotObfuscate
]
    internal void ResetHyperlink()
    {
      _hyperlink.Reset();
    }

    #endregion

    #region ** overrides

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    private static readonly PropsTable<Series> s_PropsTable = new PropsTable<Series>();


    internal class PropsTable<T> : ChartNamedObject.PropsTable<T> where T : Series
    {
      #region props names

      const string c_YExpressions = "YExpressions";
      const string c_DataSourceName = "DataSourceName";
      const string c_XExpression = "XExpression";
      const string c_Label = "Label";
      const string c_ChartType = "ChartType";
      const string c_Visibility = "Visibility";
      const string c_SymbolSize = "SymbolSize";
      const string c_SymbolMarker = "SymbolMarker";
      const string c_Style = "Style";
      const string c_AltStyle = "AltStyle";
      const string c_SymbolStyle = "SymbolStyle";
      const string c_Hyperlink = "Hyperlink";
      #endregion

      public PropsTable()
      {
        RegisterProp(c_YExpressions,
          delegate(C1WriterBase w, T o)
          {
            // Writes nothing for a null or empty array, matching ShouldSerializeYExpressions, so a
            // series without Y expressions leaves no entry in the saved report.
            if (o._yExpressions != null && o._yExpressions.Length > 0)
              w.WriteCollection(c_YExpressions, o._yExpressions, false, false, false, true);
          },
          delegate(C1ReaderBase r, T o)
          {
            // The collection is read into a list and then copied to a fresh array, so a loaded
            // series never shares its array with the reader. An empty stored collection yields an
            // empty array, not null.
            List<string> expressions = new List<string>();
            r.ReadCollection(expressions, null);
            o._yExpressions = expressions.ToArray();
          });

        RegisterProp(c_DataSourceName,
          delegate(C1WriterBase w, T o) { w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName); },
          delegate(C1ReaderBase r, T o) { o._dataSourceName = r.ReadString(); });

        RegisterProp(c_XExpression,
          delegate(C1WriterBase w, T o) { w.WriteIfNotNullOrEmpty(c_XExpression, o._xExpression); },
          delegate(C1ReaderBase r, T o) { o._xExpression = r.ReadString(); });

        RegisterProp(c_Label,
          delegate(C1WriterBase w, T o) { if (o._label.ShouldSerialize(null)) w.WriteObject(c_Label, o._label); },
          delegate(C1ReaderBase r, T o) { r.ReadObject(o._label); });

        // The chart type is written only when set, and it is read back as a nullable value, so an
        // unset type stays null after a save and load.
        RegisterProp(c_ChartType,
          delegate(C1WriterBase w, T o) { if (o.ShouldSerializeChartType()) w.WriteNullableEnum(c_ChartType, o._chartType); },
          delegate(C1ReaderBase r, T o) { o._chartType = r.ReadNullableEnum<Chart.ChartType>(); });

        // Visibility, symbol size and marker are passed together with their defaults, which are
        // the same constants as the DefaultValue attributes on the properties. If one is changed
        // without the other, the saved output and the designer's notion of a default no longer
        // agree.
        RegisterProp(c_Visibility,
          delegate(C1WriterBase w, T o) { w.WriteEnum(c_Visibility, o._visibility, c_DefVisibility); },
          delegate(C1ReaderBase r, T o) { o._visibility = r.ReadEnum<Chart.SeriesVisibility>(); });

        RegisterProp(c_SymbolSize,
          delegate(C1WriterBase w, T o) { w.WriteDouble(c_SymbolSize, o._symbolSize, c_DefSymbolSize); },
          delegate(C1ReaderBase r, T o) { o._symbolSize = r.ReadDouble(); });

        RegisterProp(c_SymbolMarker,
          delegate(C1WriterBase w, T o) { w.WriteEnum(c_SymbolMarker, o._symbolMarker, c_DefSymbolMarker); },
          delegate(C1ReaderBase r, T o) { o._symbolMarker = r.ReadEnum<Chart.SymbolMarker>(); });

        RegisterProp(c_Style,
          delegate(C1WriterBase w, T o) { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
          delegate(C1ReaderBase r, T o) { r.ReadObject(o._style); });

        RegisterProp(c_AltStyle,
          delegate(C1WriterBase w, T o) { if (o.ShouldSerializeAltStyle()) w.WriteObject(c_AltStyle, o._altStyle); },
          delegate(C1ReaderBase r, T o) { r.ReadObject(o._altStyle); });

        RegisterProp(c_SymbolStyle,
          delegate(C1WriterBase w, T o) { if (o.ShouldSerializeSymbolStyle()) w.WriteObject(c_SymbolStyle, o._symbolStyle); },
          delegate(C1ReaderBase r, T o) { r.ReadObject(o._symbolStyle); });

        RegisterProp(c_Hyperlink,
          delegate(C1WriterBase w, T o) { if (o.ShouldSerializeHyperlink()) w.WriteObject(c_Hyperlink, o._hyperlink); },
          delegate(C1ReaderBase r, T o) { r.ReadObject(o._hyperlink); });
      }
    }

    #endregion

    #region ** misc

    /// <summary>
    /// Returns null when there is no array or the index is past its end, so Y1Expression to
    /// Y3Expression read as null on a series that only has YExpression set.
    /// </summary>
    private string GetYExpression(int index)
    {
      if (_yExpressions != null && _yExpressions.Length > index)
        return _yExpressions[index];
      return null;
    }

    /// <summary>
    /// Grows the array to exactly index + 1 when needed, copying the existing entries; slots
    /// between the old length and index stay null. Setting Y3Expression on a series with no Y
    /// expressions gives a four-element array { null, null, null, value }.
    /// </summary>
    private void SetYExpression(int index, string value)
    {
      if (_yExpressions == null)
      {
        _yExpressions = new string[index + 1];
      }
      else if (_yExpressions.Length <= index)
      {
        string[] ex = new string[index + 1];
        for (int i = 0; i < _yExpressions.Length; i++)
          ex[i] = _yExpressions[i];
        _yExpressions = ex;
      }

      // Raises OnPropertyChanged only when the stored value actually differs, so setting the same
      // expression again after a grow leaves no change notice even though the array was replaced.
      if (_yExpressions[index] != value)
      {
        _yExpressions[index] = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Clears per-render state once a report render has finished: the label is deinitialized and
    /// the hyperlink is told rendering has ended.
    /// </summary>
    internal virtual void AfterRender()
    {
      _label.Deinit();
      _hyperlink.AfterRender();
    }

    /// <summary>
    /// Discards the label and hyperlink values that were computed, so the next evaluation starts
    /// fresh.
    /// </summary>
    internal virtual void ResetState()
    {
      _label.ResetValue();
      _hyperlink.ResetValue();
    }

    #endregion


    // override
    protected override void SetOwner(object value)
    {
      // The base call has to come first, because Field is derived from the new Owner.
      base.SetOwner(value);
      FontHolder fh = Field == null ? null : Field.Font;
      _style.Font.Parent = fh;
      _altStyle.Font.Parent = fh;
      _symbolStyle.Font.Parent = fh;
    }

    // override
    public override object CreateSame()
    {
      return new Series();
    }

    // override
    public override void AssignFrom(object source)
    {
      // A source that is not a Series is ignored, and this instance keeps its current values.
      Series s = source as Series;
      if (s == null)
        return;

      // The Y expression array is cloned so later SetYExpression calls on either series do not
      // write into the other's array. The styles, label and hyperlink are copied into this series'
      // own instances, so their owners stay unchanged.
      _yExpressions = s._yExpressions == null ? null : (string[])s._yExpressions.Clone();
      _dataSourceName = s._dataSourceName;
      _xExpression = s._xExpression;
      _label.AssignFrom(s._label);
      _chartType = s._chartType;
      _visibility = s._visibility;
      _symbolSize = s._symbolSize;
      _symbolMarker = s._symbolMarker;
      _style.AssignFrom(s._style);
      _altStyle.AssignFrom(s._altStyle);
      _symbolStyle.AssignFrom(s._symbolStyle);
      _hyperlink.AssignFrom(s._hyperlink);
    }

    /// <summary>
    /// Method CopyTo copies this <see cref="Series"/> to the destination <see cref="C1.Win.C1Document.FlexChart.Series"/>
    /// </summary>
    /// <param name="dst">The destination <see cref="C1.Win.C1Document.FlexChart.Series"/>.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void CopyTo(C1.Win.C1Document.FlexChart.Series dst)
    {
      dst.ChartType = _chartType;
      _style.CopyTo(dst.Style);
      _symbolStyle.CopyTo(dst.SymbolStyle);
      dst.SymbolMarker = _symbolMarker;
      dst.SymbolSize = _symbolSize;
      dst.Visibility = _visibility;
    }

    #region ** properties

    /// <summary>
    /// Gets a parent <see cref="FlexChartFieldBase"/> instance.
    /// </summary>
    public override FlexChartFieldBase Field
    {
      get
      {
        // The owning chart field is two levels up: series to SeriesCollection to
        // FlexChartFieldBase. Either level missing gives null.
        var col = Owner as SeriesCollection;
        return col == null ? null : col.Owner as FlexChartFieldBase;
      }
    }

    /// <summary>
    /// Gets or sets the name of data source.
    /// </summary>
    [C1Category("Data")]
    [C1Description("FlexChartSeries.DataSource", "The series's data source. The default is to use the chart's data source.")]
    public string DataSourceName
    {
      get { return _dataSourceName; }
      set
      {
        if (_dataSourceName == value)
          return;

        _dataSourceName = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the expression yielding x data point series.
    /// This property is required for Area, Bar, Column, Scatter, Line, Hi-Lo, Hi-Lo-Open-Close, Candle and Bubble charts.
    /// </summary>
    [C1Category("Data")]
    [C1Description("FlexChartSeries.XExpression", "Specifies an expression used to obtain X data.")]
    public string XExpression
    {
      get { return _xExpression; }
      set
      {
        if (_xExpression == value)
          return;

        _xExpression = value;
        OnPropertyChanged();
      }
    }

    [Browsable(false)]
    public bool HasYExpressions
    {
      get { return _yExpressions != null && _yExpressions.Length > 0; }
    }

    /// <summary>
    /// Gets or sets the expressions yielding y data point series.
    /// </summary>
    public string[] YExpressions
    {
      get { return _yExpressions; }
      set
      {
        // The check is by reference only, so assigning a different array with the same contents
        // still raises OnPropertyChanged. The array is stored as given, not copied.
        if (_yExpressions == value)
          return;
        _yExpressions = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the expression yielding y data point series.
    /// This property is required for all chart types except Hi-Lo, Hi-Lo-Open-Close,
    /// Candle and Bubble.
    /// </summary>
    [C1Category("Data")]
    [C1Description("FlexChartSeries.YExpression", "Specifies an expression used to obtain Y data.")]
    public string YExpression
    {
      get { return GetYExpression(0); }
      set { SetYExpression(0, value); }
    }

    /// <summary>
    /// Gets or sets the expression yielding y data point series.
    /// This property is required for the Hi-Lo, Hi-Lo-Open-Close, Candle and Bubble chart types only.
    /// </summary>
    [C1Category("Additional")]
    [C1Description("FlexChartSeries.Y1Expression", "Specifies an expression used to obtain Y1 data for Hi-Lo, Hi-Lo-Open-Close, Candle and Bubble charts.")]
    public string Y1Expression
    {
      get { return GetYExpression(1); }
      set { SetYExpression(1, value); }
    }

    /// <summary>
    /// Gets or sets the expression yielding y data point series. 
    /// This property is required for the Hi-Lo, Hi-Lo-Open-Close and Candle chart types only.
    /// </summary>
    [C1Category("Additional")]
    [C1Description("FlexChartSeries.Y2Expression", "Specifies an expression used to obtain Y2 data for Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
    public string Y2Expression
    {
      get { return GetYExpression(2); }
      set { SetYExpression(2, value); }
    }

    /// <summary>
    /// Gets or sets the expression yielding y data point series.
    /// This property is required for the Hi-Lo, Hi-Lo-Open-Close and Candle chart types only.
    /// </summary>
    [C1Category("Additional")]
    [C1Description("FlexChartSeries.Y3Expression", "Specifies an expression used to obtain Y3 data for Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
    public string Y3Expression
    {
      get { return GetYExpression(3); }
      set { SetYExpression(3, value); }
    }

    /// <summary>
    /// Gets or sets the text or expression yielding the label of the series.
    /// </summary>
    [C1Category("Data")]
    [C1Description("FlexChartSeries.Label", "Text or expression yielding the label of the series.")]
    public ScriptStringValue Label
    {
      get { return _label; }
      set
      {
        // A reference-equal label is ignored. Otherwise the new value's content is copied into the
        // existing label through SetProp, so the label instance and its Owner stay unchanged, and
        // a change notice is raised only when SetProp reports a change.
        if (_label == value)
          return;
        if (_label.SetProp(value))
          OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets the <see cref="ChartStyle"/> object used to style the series.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("FlexChartSeries.Style", "Specifies the series style.")]
    public ChartStyle Style
    {
      get { return _style; }
    }

    /// <summary>
    /// Gets the <see cref="ChartStyle"/> object used to style alternating series.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("FlexChartSeries.AltStyle", "Specifies the series alternative style.")]
    public ChartStyle AltStyle
    {
      get { return _altStyle; }
    }

    /// <summary>
    /// Gets or sets the chart type of the series.
    /// This property allows you to override the chart type for individual series.
    /// </summary>
    [C1Category("Chart")]
    [C1Description("FlexChartSeries.ChartType", "Specifies the series chart type.")]
    public Chart.ChartType? ChartType
    {
      get { return _chartType; }
      set
      {
        if (_chartType == value)
          return;

        _chartType = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the visibility of the series.
    /// </summary>
    [DefaultValue(c_DefVisibility)]
    [C1Category("Appearance")]
    [C1Description("FlexChartSeries.Visibility", "Specifies the series visibility.")]
    public Chart.SeriesVisibility Visibility
    {
      get { return _visibility; }
      set
      {
        if (_visibility == value)
          return;
        _visibility = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets the <see cref="ChartStyle"/> object used to style a single symbol in the series.
    /// </summary>
    [C1Category("Symbol")]
    [C1Description("FlexChartSeries.SymbolStyle", "Specifies the series symbol style.")]
    public ChartStyle SymbolStyle
    {
      get { return _symbolStyle; }
    }

    /// <summary>
    /// Gets or sets the size (in twips) of the symbols used to render this Series.
    /// </summary>
    [DefaultValue(c_DefSymbolSize)]
    [C1Category("Symbol")]
    [C1Description("FlexChartSeries.SymbolSize", "Specifies the size (in twips) of the symbols used to render this Series.")]
    public double SymbolSize
    {
      get { return _symbolSize; }
      set
      {
        if (_symbolSize == value)
          return;
        _symbolSize = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the shape of the marker to use for each data point in the series.
    /// </summary>
    [DefaultValue(c_DefSymbolMarker)]
    [C1Category("Symbol")]
    [C1Description("FlexChartSeries.SymbolMarker", "Specifies the shape of marker to use for each data point in the series.")]
    public Chart.SymbolMarker SymbolMarker
    {
      get { return _symbolMarker; }
      set
      {
        if (_symbolMarker == value)
          return;
        _symbolMarker = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the hyperlink associated with series.
    /// </summary>
    [C1Category("Navigation")]
    [C1Description("FlexChartSeries.Hyperlink", "The hyperlink associated with the series.")]
    public ReportHyperlink Hyperlink
    {
      get { return _hyperlink; }
      set { }
    }
    #endregion

    #region IScriptContextProvider

    /// <summary>
    /// A change in the label or hyperlink counts as a change of this series.
    /// </summary>
    void IScriptContextProvider.OnChanged(object sender)
    {
      OnPropertyChanged();
    }

    /// <summary>
    /// Evaluates scripts in the context of the containing report; gives null while the series is
    /// not part of a report.
    /// </summary>
    ReportScriptContextBase IScriptContextProvider.ScriptContext
    {
      get
      {
        var r = ParentReport;
        return r == null ? null : r.ScriptContext;
      }
    }

    #endregion
  }

  /// <summary>
  /// Represents a collection of <see cref="Series"/> objects.
  /// </summary>
  public class SeriesCollection : Doc.NamedCollection<Series>
  {
    /// <summary>
    /// Initialize a new instance of the SeriesCollection class.
    /// </summary>
    public SeriesCollection()
    {
    }
  }
}
