/*
 * Holds one data series of a chart in a report: its label, data values, display options and nested
 * style objects, with change notification and serialization. Init creates the nested objects once
 * and forwards each one's PropertyChanged as a change of this series under the matching property
 * name. Setting Parent links the data label's style to the chart's default label style. IsDefault
 * and the ShouldSerialize methods decide what is worth saving. The nested PropsTable maps each
 * saved name to a writer and a reader, and the class shares one static instance of it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Represents a C1Chart DataSeries object.
  /// </summary>
  public class ChartDataSeries : ChartObject
  {
    /// <summary>
    /// These names are used both as the property names raised through OnPropertyChanged and as the
    /// keys in serialized output, so renaming one changes the saved format and breaks reading of
    /// existing data.
    /// </summary>
    private const string c_Label = "Label";
    private const string c_Connected = "Connected";
    private const string c_DataLabel = "DataLabel";
    private const string c_Display = "Display";
    private const string c_FillStyle = "FillStyle";
    private const string c_FitType = "FitType";
    private const string c_LegendEntry = "LegendEntry";
    private const string c_LineStyle = "LineStyle";
    private const string c_SymbolStyle = "SymbolStyle";
    private const string c_Offset = "Offset";
    private const string c_Histogram = "Histogram";
    private const string c_PlotFilter = "PlotFilter";
    private const string c_PlotFilterMethod = "PlotFilterMethod";

    /// <summary>
    /// Default values used in three places: the DefaultValue attributes, the IsDefault check and
    /// the serialization writers. They must stay equal to the values a new instance starts with, or
    /// a fresh series would not count as default.
    /// </summary>
    private const bool c_DefConnected = false;
    private const string c_DataValues = "DataValues";
    private const ChartSeriesDisplay c_DefDisplay = ChartSeriesDisplay.Show;
    private const ChartFitType c_DefFitType = ChartFitType.Line;
    private const bool c_DefLegendEntry = true;
    private const int c_DefOffset = 0;
    private const int c_DefPlotFilter = 1;
    private const ChartPlotFilterMethod c_DefPlotFilterMethod = ChartPlotFilterMethod.None;

    private string _label;
    private bool _connected;
    /// <summary>
    /// Created once and never replaced, so the CollectionChanged handler attached in Init stays
    /// valid for the life of the series.
    /// </summary>
    private readonly ChartDataValuesCollection _values = new ChartDataValuesCollection();
    private ChartDataLabel _dataLabel;
    private ChartSeriesDisplay _display;
    private ChartFillStyle _fillStyle;
    private ChartFitType _fitType;
    /// <summary>
    /// Set to true here, and _plotFilter to 1 below, so a new series already matches
    /// c_DefLegendEntry and c_DefPlotFilter.
    /// </summary>
    private bool _legendEntry = true;
    private ChartLineStyle _lineStyle;
    private ChartSymbolStyle _symbolStyle;
    private int _offset;
    private ChartSeriesHistogram _histogram;
    private int _plotFilter = 1;
    private ChartPlotFilterMethod _plotFilterMethod;
    private ChartDataSeriesCollection _parent;

    /// <summary>
    /// Creates a new instance of <see cref="ChartDataSeries"/> class.
    /// </summary>
    public ChartDataSeries()
    {
      // Creates the nested objects before any property can be read, so their getters never return
      // null.
      Init();
    }

    /// <summary>
    /// Creates the nested style objects and attaches handlers. Each handler reports a change
    /// anywhere inside a child as a change of the child's property on this series; a line style
    /// color change, for example, raises "LineStyle".
    /// </summary>
    private void Init()
    {
      _dataLabel = new ChartDataLabel();
      _histogram = new ChartSeriesHistogram();
      // The fill style is the only child given a reference to this series.
      _fillStyle = new ChartFillStyle(this);
      _lineStyle = new ChartLineStyle();
      _symbolStyle = new ChartSymbolStyle();

      _dataLabel.PropertyChanged += (sender, e) => OnPropertyChanged(c_DataLabel);
      _histogram.PropertyChanged += (sender, e) => OnPropertyChanged(c_Histogram);
      _fillStyle.PropertyChanged += (sender, e) => OnPropertyChanged(c_FillStyle);
      _lineStyle.PropertyChanged += (sender, e) => OnPropertyChanged(c_LineStyle);
      _symbolStyle.PropertyChanged += (sender, e) => OnPropertyChanged(c_SymbolStyle);
      // Adding, removing or replacing data values raises "DataValues" on the series.
      _values.CollectionChanged += (sender, e) => OnPropertyChanged(c_DataValues);
    }


    /// <summary>
    /// The collection that owns this series; it is set when the series is added to or removed from
    /// that collection.
    /// </summary>
    internal ChartDataSeriesCollection Parent
    {
      get
      {
        return _parent;
      }
      set
      {
        _parent = value;
        // Assigning a non-null parent makes the data label's style inherit from the chart's
        // DefaultLabelStyle through _parent.Parent.Chart, so that chain must be reachable at that
        // point. Assigning null clears the base style.
        _dataLabel.Style.SetBaseStyle(_parent == null ? null : _parent.Parent.Chart.DefaultLabelStyle);
      }
    }

    #region Properties

    /// <summary>
    /// Gets or sets the label of the data series.
    /// Represents the title of the legend item.
    /// </summary>
    [C1Description("ChartDataSeries.Label", "The label of the data series. Represents the title of the legend item.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        // Setting the same value again is a no-op and raises no notification; every setter below
        // follows the same pattern.
        if (_label == value) return;
        _label = value;
        OnPropertyChanged(c_Label);
      }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeLabel()
    {
      return _label != null;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetLabel()
    {
      Label = null;
    }


    /// <summary>
    /// Indicates whether the 3D series points are connected with lines.
    /// (For 3D Scatter chart with PointData layout only.)
    /// </summary>
    [DefaultValue(c_DefConnected)]
    [C1Description("ChartDataSeries.Connected", "Indicates whether the 3D series points are connected with lines. (For 3D Scatter chart with PointData layout only.)")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool Connected
    {
      get
      {
        return _connected;
      }
      set
      {
        if (_connected == value) return;
        _connected = value;
        OnPropertyChanged(c_Connected);
      }
    }


    /// <summary>
    /// Gets the collection of data values for the data series.
    /// </summary>
    [C1Description("ChartDataSeries.DataValues", "The collection of data values for the data series.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartDataValuesCollection DataValues
    {
      get
      {
        return _values;
      }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeDataValues()
    {
      return _values.Count > 0;
    }


    /// <summary>
    /// Gets the data label object (for 2D charts only).
    /// </summary>
    [C1Description("ChartDataSeries.DataLabel", "The data label object (for 2D charts only).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartDataLabel DataLabel
    {
      get
      {
        return _dataLabel;
      }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeDataLabel()
    {
      return !_dataLabel.IsDefault;
    }


    /// <summary>
    /// Defines the display of the series (for 2D charts only).
    /// Used to show, hide or exclude charting of a data series.
    /// </summary>
    [DefaultValue(c_DefDisplay)]
    [C1Description("ChartDataSeries.Display", "The display of the series (for 2D charts only). Used to show, hide or exclude charting of a data series.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartSeriesDisplay Display
    {
      get
      {
        return _display;
      }
      set
      {
        if (_display == value) return;
        _display = value;
        OnPropertyChanged(c_Display);
      }
    }


    /// <summary>
    /// Gets the fill style of the data series (for 2D charts only).
    /// </summary>
    [C1Description("ChartDataSeries.FillStyle", "The fill style of the data series (for 2D charts only).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartFillStyle FillStyle
    {
      get
      {
        return _fillStyle;
      }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeFillStyle()
    {
      return !_fillStyle.IsDefault;
    }


    /// <summary>
    /// Defines the curve fit type (for 2D charts only).
    /// </summary>
    [DefaultValue(c_DefFitType)]
    [C1Description("ChartDataSeries.FitType", "The curve fit type (for 2D charts only).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartFitType FitType
    {
      get
      {
        return _fitType;
      }
      set
      {
        if (_fitType == value) return;
        _fitType = value;
        OnPropertyChanged(c_FitType);
      }
    }


    /// <summary>
    /// Indicates whether the series label appears in the legend (for 2D charts only).
    /// </summary>
    [DefaultValue(c_DefLegendEntry)]
    [C1Description("ChartDataSeries.LegendEntry", "Indicates whether the series label appears in the legend (for 2D charts only).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool LegendEntry
    {
      get
      {
        return _legendEntry;
      }
      set
      {
        if (_legendEntry == value) return;
        _legendEntry = value;
        OnPropertyChanged(c_LegendEntry);
      }
    }


    /// <summary>
    /// Gets the line style of the series, including color, thickness and pattern
    /// (for 2D charts or 3D Scatter charts with PointData layout).
    /// </summary>
    [C1Description("ChartDataSeries.LineStyle", "The line style of the series, including color, thickness and pattern (for 2D charts or 3D Scatter charts with PointData layout).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartLineStyle LineStyle
    {
      get
      {
        return _lineStyle;
      }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeLineStyle()
    {
      return !_lineStyle.IsDefault;
    }


    /// <summary>
    /// Gets the symbol style of the series, including color, size and shape
    /// (for 2D charts or 3D Scatter charts with PointData layout).
    /// </summary>
    [C1Description("ChartDataSeries.SymbolStyle", "The symbol style of the series, including color, size and shape (for 2D charts or 3D Scatter charts with PointData layout).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartSymbolStyle SymbolStyle
    {
      get
      {
        return _symbolStyle;
      }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeSymbolStyle()
    {
      return !_symbolStyle.IsDefault;
    }


    /// <summary>
    /// Gets or sets the series offset for appropriate charts (for 2D charts only).
    /// </summary>
    [DefaultValue(c_DefOffset)]
    [C1Description("ChartDataSeries.Offset", "The series offset for appropriate charts (for 2D charts only).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public int Offset
    {
      get
      {
        return _offset;
      }
      set
      {
        if (_offset == value) return;
        _offset = value;
        OnPropertyChanged(c_Offset);
      }
    }


    /// <summary>
    /// Gets the histogram settings for histogram chart (for 2D histogram charts only).
    /// </summary>
    [C1Description("ChartDataSeries.Histogram", "The histogram settings for histogram chart (for 2D histogram charts only).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartSeriesHistogram Histogram
    {
      get
      {
        return _histogram;
      }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeHistogram()
    {
      return !_histogram.IsDefault;
    }


    /// <summary>
    /// Gets the plot filter value which optimizes plotting large data arrays (for 2D XY-plot only).
    /// </summary>
    [DefaultValue(c_DefPlotFilter)]
    [C1Description("ChartDataSeries.PlotFilter", "The plot filter value which optimizes plotting large data arrays (for 2D XY-plot only).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public int PlotFilter
    {
      get
      {
        return _plotFilter;
      }
      set
      {
        if (_plotFilter == value) return;
        _plotFilter = value;
        OnPropertyChanged(c_PlotFilter);
      }
    }


    /// <summary>
    /// Gets the plot filter method (for 2D XY-plot only).
    /// </summary>
    [DefaultValue(c_DefPlotFilterMethod)]
    [C1Description("ChartDataSeries.PlotFilterMethod", "The plot filter method (for 2D XY-plot only).")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartPlotFilterMethod PlotFilterMethod
    {
      get
      {
        return _plotFilterMethod;
      }
      set
      {
        if (_plotFilterMethod == value) return;
        _plotFilterMethod = value;
        OnPropertyChanged(c_PlotFilterMethod);
      }
    }

    #endregion


    /// <summary>
    /// True only when every scalar field equals its c_Def constant, the label is null, there are no
    /// data values, and every nested object is default. A series with only Offset set to 2, for
    /// example, is not default. Scalars are compared through the fields, not the properties.
    /// </summary>
    internal override bool IsDefault
    {
      get
      {
        return base.IsDefault &&
              !ShouldSerializeLabel() &&
              _connected == c_DefConnected &&
              _display == c_DefDisplay &&
              _fitType == c_DefFitType &&
              _legendEntry == c_DefLegendEntry &&
              _offset == c_DefOffset &&
              _plotFilter == c_DefPlotFilter &&
              _plotFilterMethod == c_DefPlotFilterMethod &&
              !ShouldSerializeDataValues() &&
              _histogram.IsDefault &&
              _symbolStyle.IsDefault &&
              _lineStyle.IsDefault &&
              _fillStyle.IsDefault &&
              _dataLabel.IsDefault;
      }
    }

    #region Object model

    /// <include file='..\CodeComments\Chart.xml' path='docs/ToString/*'/>
    public override string ToString()
    {
      // Shows the label when it has text; a null or empty label falls back to the base ChartObject
      // text.
      if (!string.IsNullOrEmpty(_label)) return _label;
      return base.ToString();
    }

    /// <include file='..\CodeComments\Chart.xml' path='docs/AssignFrom/*'/>
    public override void AssignFrom(ChartObject source)
    {
      // Base state is copied first. If the source is some other kind of ChartObject, only that
      // base state is copied and the method returns.
      base.AssignFrom(source);

      var s = source as ChartDataSeries;
      if (s == null) return;

      // Scalar fields are written directly and skip the setters, so none of these copies raises a
      // property change notification.
      _label = s._label;
      _connected = s._connected;
      _display = s._display;
      _fitType = s._fitType;
      _legendEntry = s._legendEntry;
      _offset = s._offset;
      _plotFilter = s._plotFilter;
      _plotFilterMethod = s._plotFilterMethod;

      // Nested objects and the value collection are copied into the existing instances rather than
      // replaced. This keeps the handlers from Init attached. The parent is not copied, so the
      // data label keeps its link to this series' own chart.
      _values.AssignFrom(s._values);
      _histogram.AssignFrom(s._histogram);
      _symbolStyle.AssignFrom(s._symbolStyle);
      _lineStyle.AssignFrom(s._lineStyle);
      _fillStyle.AssignFrom(s._fillStyle);
      _dataLabel.AssignFrom(s._dataLabel);
    }
    #endregion

    /// <summary>
    /// Serialization map for the series. Each RegisterProp pairs a saved name with a writer taking
    /// (writer, series) and a reader taking (reader, series). It is generic over T so a derived
    /// series type can reuse these registrations.
    /// </summary>
    internal class PropsTable<T> : C1PropsTable<T> where T : ChartDataSeries
    {
      public PropsTable()
      {
        RegisterProp(c_Label, (w, o) =>
        {
          // The label is written only when non-null. When the key is absent on read, _label keeps
          // its current value.
          if (o.ShouldSerializeLabel())
            w.WriteString(c_Label, o._label);
        }, (r, o) =>
        {
          // Readers assign the fields directly, so loading raises no change notifications.
          o._label = r.ReadString();
        });

        RegisterProp(c_Connected, (w, o) =>
        {
          // Scalar writers pass the c_Def constant together with the current value.
          w.WriteBool(c_Connected, o._connected, c_DefConnected);
        }, (r, o) =>
        {
          o._connected = r.ReadBool();
        });

        RegisterProp(c_Display, (w, o) =>
        {
          w.WriteEnum(c_Display, o._display, c_DefDisplay);
        }, (r, o) =>
        {
          o._display = r.ReadEnum<ChartSeriesDisplay>();
        });

        RegisterProp(c_FitType, (w, o) =>
        {
          w.WriteEnum(c_FitType, o._fitType, c_DefFitType);
        }, (r, o) =>
        {
          o._fitType = r.ReadEnum<ChartFitType>();
        });

        RegisterProp(c_LegendEntry, (w, o) =>
        {
          w.WriteBool(c_LegendEntry, o._legendEntry, c_DefLegendEntry);
        }, (r, o) =>
        {
          o._legendEntry = r.ReadBool();
        });

        RegisterProp(c_Offset, (w, o) =>
        {
          w.WriteInt(c_Offset, o._offset, c_DefOffset);
        }, (r, o) =>
        {
          o._offset = r.ReadInt();
        });

        RegisterProp(c_PlotFilter, (w, o) =>
        {
          w.WriteInt(c_PlotFilter, o._plotFilter, c_DefPlotFilter);
        }, (r, o) =>
        {
          o._plotFilter = r.ReadInt();
        });

        RegisterProp(c_PlotFilterMethod, (w, o) =>
        {
          w.WriteEnum(c_PlotFilterMethod, o._plotFilterMethod, c_DefPlotFilterMethod);
        }, (r, o) =>
        {
          o._plotFilterMethod = r.ReadEnum<ChartPlotFilterMethod>();
        });

        RegisterProp(c_DataValues, (w, o) =>
        {
          // The data values are written only when the collection is not empty. The reader fills
          // the existing collection rather than replacing it.
          if (o.ShouldSerializeDataValues())
            w.WriteCollection(c_DataValues, o._values, false, false, false, true);
        }, (r, o) =>
        {
          r.ReadCollection(o._values);
        });

        RegisterProp(c_Histogram, (w, o) =>
        {
          // The histogram is written only when it differs from its defaults.
          if (o.ShouldSerializeHistogram())
            w.WriteObject(c_Histogram, o._histogram, false, false);
        }, (r, o) =>
        {
          // Nested objects are read into the instances created by Init. This keeps the forwarding
          // handlers and, for the data label, the base style link set by Parent.
          r.ReadObject(o._histogram);
        });

        RegisterProp(c_SymbolStyle, (w, o) =>
        {
          // The symbol style is written only when non-default; its reader fills the existing
          // instance.
          if (o.ShouldSerializeSymbolStyle())
            w.WriteObject(c_SymbolStyle, o._symbolStyle, false, false);
        }, (r, o) =>
        {
          r.ReadObject(o._symbolStyle);
        });

        RegisterProp(c_LineStyle, (w, o) =>
        {
          // The line style is written only when non-default; its reader fills the existing
          // instance.
          if (o.ShouldSerializeLineStyle())
            w.WriteObject(c_LineStyle, o._lineStyle, false, false);
        }, (r, o) =>
        {
          r.ReadObject(o._lineStyle);
        });

        RegisterProp(c_FillStyle, (w, o) =>
        {
          // The fill style is written only when non-default. Its instance was created with a
          // reference to this series, and that reference is kept because the reader fills it in
          // place.
          if (o.ShouldSerializeFillStyle())
            w.WriteObject(c_FillStyle, o._fillStyle, false, false);
        }, (r, o) =>
        {
          r.ReadObject(o._fillStyle);
        });

        RegisterProp(c_DataLabel, (w, o) =>
        {
          // The data label is written only when non-default. Its reader fills the existing
          // instance in place.
          if (o.ShouldSerializeDataLabel())
            w.WriteObject(c_DataLabel, o._dataLabel, false, false);
        }, (r, o) =>
        {
          r.ReadObject(o._dataLabel);
        });
      }
    }

    /// <summary>
    /// Returns the single shared table instead of building a new one for each call.
    /// </summary>
    internal override Document.Serialization.IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }
    /// <summary>
    /// Built once per type and shared by every ChartDataSeries, so the registrations in its
    /// constructor run a single time.
    /// </summary>
    static readonly PropsTable<ChartDataSeries> s_PropsTable = new PropsTable<ChartDataSeries>();
  }
}
