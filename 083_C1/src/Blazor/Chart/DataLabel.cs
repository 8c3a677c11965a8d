/*
 * Defines chart data-label settings as Blazor components. DataLabelBase holds the shared content,
 * border, connector, offset and style; DataLabel adds XY-chart placement, overlap and size limits.
 * Every setter that changes a value calls Invalidate, which redraws the chart only once a chart
 * reference has been set through the constructor or Chart. The cascaded Parent setter registers
 * the label on its FlexChart, FlexPie or TreeMap but does not set that chart reference. Styles
 * reach the renderer through IStyleProvider, which combines the label's style with the chart's.
 */
namespace C1.Blazor.Chart
{
  using System.ComponentModel;
  using C1.Chart;
  using M = Microsoft.AspNetCore.Components;

  /// <summary>
  /// Represents an abstract base class for DataLabel and PieDataLabel.
  /// </summary>
  public abstract class DataLabelBase : M.ComponentBase, IStyleProvider
  {
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    internal DataLabelBase(FlexChartBase chart, string content = null)
    {
      _chart = chart;
      _content = content;
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Target of Invalidate; while it is null, setter changes cause no redraw.
    /// </summary>
    FlexChartBase _chart;
    internal FlexChartBase Chart
    {
      get
      {
        return _chart;
      }
      set
      {
        if (_chart != value)
        {
          _chart = value;
        }
      }
    }

    string _content;
    [M.Parameter]
    public string Content
    {
      get
      {
        return _content;
      }
      set
      {
        if (_content != value)
        {
          _content = value;
          Invalidate();
        }
      }
    }

    bool _border;
    [M.Parameter]
    public bool Border
    {
      get
      {
        return _border;
      }
      set
      {
        if (_border != value)
        {
          _border = value;
          Invalidate();
        }
      }
    }

    bool _connectingLine;
    [M.Parameter]
    public bool ConnectingLine
    {
      get
      {
        return _connectingLine;
      }
      set
      {
        if (_connectingLine != value)
        {
          _connectingLine = value;
          Invalidate();
        }
      }
    }

    int _offset;
    [M.Parameter]
    public int Offset
    {
      get
      {
        return _offset;
      }
      set
      {
        if (_offset != value)
        {
          _offset = value;
          Invalidate();
        }
      }
    }

    ChartStyle _style = new ChartStyle();
    string _sStyle;
    [M.Parameter]
    public string Style
    {
      get
      {
        return _sStyle;
      }
      set
      {
        if (_sStyle != value)
        {
          _sStyle = value;
          // The whole style is re-parsed from the string each time, so keys dropped from the
          // string return to their defaults.
          _style = ChartStyle.Parse(value);
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Font is hidden on the border style, so the converter hides it and FromStyle never copies a
    /// font into it.
    /// </summary>
    ChartStyle _bdrStyle = new ChartStyle(new string[] { "Font" }) { StrokeWidth = 1f };
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    ChartStyle BorderStyle
    {
      get
      {
        return _bdrStyle;
      }
    }

    #endregion

    #region Protected

    /// <summary>
    /// Invalidates the FlextChart
    /// </summary>
    protected void Invalidate()
    {
      if (_chart != null)
      {
        _chart.Redraw();
      }
    }
    #endregion

    #region ** IStyleProvider

    /// <summary>
    /// Names beginning with "_" return one of the label's two styles on its own: "_Border" the
    /// border style and "_" the label style; any other name builds a style and combines it with the
    /// chart's.
    /// </summary>
    _Style IStyleProvider.GetStyle(string name)
    {
      if (name != null && name.StartsWith("_"))
      {
        if (name == "_Border")
        {
          return _bdrStyle.ToStyle();
        }
        else if (name == "_")
        {
          return _style.ToStyle();
        }
      }

      // Only "Border" selects the border style; null or any other name uses the label style, and
      // no dash pattern is copied here.
      ChartStyle cs = name == "Border" ? _bdrStyle : _style;
      var firstStyle = new _Style()
      {
        Font = cs.Font,
        Fill = cs.Fill,
        Stroke = cs.Stroke,
        StrokeThickness = cs.StrokeWidth
      };
      if (_chart != null)
      {
        // Merges with the chart's base style from GetStyle(null).
        return firstStyle.Combine(((IStyleProvider)_chart).GetStyle(null));
      }
      else
      {
        return firstStyle;
      }
    }

    /// <summary>
    /// Writes into the border or label style; a null style is replaced by a new empty _Style before
    /// copying.
    /// </summary>
    void IStyleProvider.SetStyle(_Style style, string name)
    {
      if (name != null && name.StartsWith("_"))
      {
        if (style == null)
        {
          style = new _Style();
        }
        if (name == "_Border")
        {
          _bdrStyle.FromStyle(style);
          return;
        }
        else if (name == "_")
        {
          _style.FromStyle(style);
          return;
        }
      }
      else
      {
        // Names without the "_" prefix, including null, are unsupported and throw; other "_" names
        // are ignored.
        throw new System.NotImplementedException();
      }
    }

    #endregion

    #region Reference
    object parent;
    // Sets FlexChartBase.DataLabel using cascaded value
    [M.CascadingParameter]
    private object Parent
    {
      get
      {
        return parent;
      }
      set
      {
        // Registers only on the first assignment of a given parent; the as casts assign null when
        // this instance is not of the type the parent expects.
        if (parent != value)
        {
          parent = value;
          if (parent is FlexChart)
          {
            var t = ((FlexChart)parent);
            t.DataLabel = this as DataLabel;
          }
          else if (parent is FlexPie)
          {
            var t = ((FlexPie)parent);
            t.DataLabel = this as PieDataLabel;
          }
          else if (parent is TreeMap)
          {
            var t = ((TreeMap)parent);
            t.DataLabel = this as DataLabel;
          }
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Provides settings for point labels in XYChart.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class DataLabel : DataLabelBase, IDataLabel
  {
    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    internal DataLabel(FlexChartBase chart, LabelPosition pos = LabelPosition.None, string content = null)
      :base(chart, content)
    {
      _position = pos;
    }

    /// <summary>
    /// Leaves the chart reference null, so changes do not redraw until Chart is assigned.
    /// </summary>
    public DataLabel()
      : base(null, null)
    {
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Set from the constructor argument, None by default.
    /// </summary>
    LabelPosition _position;
    [M.Parameter]
    public LabelPosition Position
    {
      get
      {
        return _position;
      }
      set
      {
        if (_position != value)
        {
          _position = value;
          Invalidate();
        }
      }
    }

    LabelOverlapping _overlapping;
    /// <summary>
    /// Gets or sets a value that determines how the labels overlapping to each other.
    /// </summary>
    [M.Parameter]
    public LabelOverlapping Overlapping
    {
      get
      {
        return _overlapping;
      }
      set
      {
        if (_overlapping != value)
        {
          _overlapping = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Defaults to OutsidePlotArea and applies when labels still overlap after the Overlapping
    /// adjustment.
    /// </summary>
    LabelOverlappingOptions _overlappingOptions = LabelOverlappingOptions.OutsidePlotArea;
    /// <summary>
    /// Gets or sets the behavior when the label's position remains overlapping even though
    /// already adjusting by <see cref="Overlapping"/> option.
    /// </summary>
    [M.Parameter]
    public LabelOverlappingOptions OverlappingOptions
    {
      get
      {
        return _overlappingOptions;
      }
      set
      {
        if (_overlappingOptions != value)
        {
          _overlappingOptions = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Defaults to Trim, for content that still overflows after MaxWidth is applied.
    /// </summary>
    ContentOptions _contentOptions = ContentOptions.Trim;
    /// <summary>
    /// Gets or sets the behavior when the label's content remains overflowing even though
    /// already adjusting by <see cref="MaxWidth"/> option.
    /// </summary>
    [M.Parameter]
    public ContentOptions ContentOptions
    {
      get
      {
        return _contentOptions;
      }
      set
      {
        if (_contentOptions != value)
        {
          _contentOptions = value;
          Invalidate();
        }
      }
    }

    int _angle;
    /// <summary>
    /// Gets or sets the rotated angle (in degree) of labels.
    /// </summary>
    [M.Parameter]
    public int Angle
    {
      get
      {
        return _angle;
      }
      set
      {
        if (_angle != value)
        {
          _angle = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// MaxWidth and MaxLines start at 0.
    /// </summary>
    int _maxWidth;
    [M.Parameter]
    public int MaxWidth
    {
      get
      {
        return _maxWidth;
      }
      set
      {
        if (_maxWidth != value)
        {
          _maxWidth = value;
          Invalidate();
        }
      }
    }

    int _maxLines;
    [M.Parameter]
    public int MaxLines
    {
      get
      {
        return _maxLines;
      }
      set
      {
        if (_maxLines != value)
        {
          _maxLines = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Defaults to 100 labels.
    /// </summary>
    int _maxAutoLabels = 100;
    [M.Parameter]
    public int MaxAutoLabels
    {
      get
      {
        return _maxAutoLabels;
      }
      set
      {
        if (_maxAutoLabels != value)
        {
          _maxAutoLabels = value;
          Invalidate();
        }
      }
    }
    #endregion
  }
}
