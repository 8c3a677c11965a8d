namespace C1.Blazor.Chart
{
  using System.ComponentModel;
  using C1.Chart;
  using Microsoft.AspNetCore.Components;

  /// <summary>
  /// Specifies the load options to apply to all series.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ChartOptions : ComponentBase
  {
    #region Constructor
    /// <summary>
    /// Default constructor. 
    /// </summary>
    public ChartOptions()
    {
    }

    /// <summary>
    /// Binds the chart directly. With the parameterless constructor the chart stays null until
    /// Chart is set. Until then Invalidate does nothing, so changes are stored but not drawn.
    /// </summary>
    internal ChartOptions(FlexChart chart)
    {
      _chart = chart;
    }
    #endregion

    #region Public properties
    FlexChart _chart;
    internal FlexChart Chart
    {
      get
      {
        return _chart;
      }
      set
      {
        _chart = value;
      }
    }

    bool _interpolateNulls;
    /// <summary>
    /// Gets or sets a value indicating whether the chart should interpolate missing values in the data.
    /// </summary>
    [DefaultValue(false)]
    [Parameter]
    public bool InterpolateNulls
    {
      get
      {
        return _interpolateNulls;
      }
      set
      {
        if (_interpolateNulls != value)
        {
          _interpolateNulls = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// The default cluster width is 70 percent.
    /// </summary>
    ElementSize _clusterSize = new ElementSize() 
    { 
      SizeType = ElementSizeType.Percentage,
      Value = 70d
    };
    /// <summary>
    /// Gets or sets the size of charts in cluster in fraction of plot area's width.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Parameter]
    public ElementSize ClusterSize
    {
      get
      {
        return _clusterSize;
      }
      set
      {
        if (_clusterSize != value)
        {
          _clusterSize = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Bubble sizes are stored as given. Unlike the funnel ratios, they are not clamped and not
    /// checked against each other.
    /// </summary>
    double _bubbleMinSize = 5d;
    /// <summary>
    /// Gets or sets the minimum bubble size. 
    /// </summary>
    [DefaultValue(5d)]
    [Parameter]
    public double BubbleMinSize
    {
      get
      {
        return _bubbleMinSize;
      }
      set
      {
        if (_bubbleMinSize != value)
        {
          _bubbleMinSize = value;
          Invalidate();
        }
      }
    }

    double _bubbleMaxSize = 30d;
    /// <summary>
    /// Gets or sets the maximum bubble size. 
    /// </summary>
    [DefaultValue(30d)]
    [Parameter]
    public double BubbleMaxSize
    {
      get
      {
        return _bubbleMaxSize;
      }
      set
      {
        if (_bubbleMaxSize != value)
        {
          _bubbleMaxSize = value;
          Invalidate();
        }
      }
    }

    double _funnelNeckWidth = .2;
    /// <summary>
    /// Gets or sets the width of the neck expressed as a ratio of the whole Funnel width (values between 0 and 1.0).
    /// </summary>
    [DefaultValue(0.2)]
    [Parameter]
    public double FunnelNeckWidth
    {
      get
      {
        return _funnelNeckWidth;
      }
      set
      {
        // The comparison uses the raw value before clamping. Out-of-range input is clamped, so
        // -0.3 becomes 0. Assigning 1.5 stores 1, and assigning 1.5 again clamps and redraws a
        // second time.
        if (_funnelNeckWidth != value)
        {
          if (value < 0d)
          {
            _funnelNeckWidth = 0d;
          }
          else if (value > 1d)
          {
            _funnelNeckWidth = 1d;
          }
          else
          {
            _funnelNeckWidth = value;
          }
          Invalidate();
        }
      }
    }

    double _funnelNeckHeight = .2;
    /// <summary>
    /// Gets or sets the height of the neck expressed as a ratio of the whole Funnel height (values between 0 and 1.0).
    /// </summary>
    [DefaultValue(0.2)]
    [Parameter]
    public double FunnelNeckHeight
    {
      get
      {
        return _funnelNeckHeight;
      }
      set
      {
        // Uses the same clamping into 0 to 1 as FunnelNeckWidth.
        if (_funnelNeckHeight != value)
        {
          if (value < 0d)
          {
            _funnelNeckHeight = 0d;
          }
          else if (value > 1d)
          {
            _funnelNeckHeight = 1d;
          }
          else
          {
            _funnelNeckHeight = value;
          }
          Invalidate();
        }
      }
    }

    FunnelChartType _funnelType;
    /// <summary>
    /// Gets or sets the type of Funnel chart.
    /// </summary>
    [DefaultValue(FunnelChartType.Default)]
    [Parameter]
    public FunnelChartType FunnelType
    {
      get
      {
        return _funnelType;
      }
      set
      {
        if (_funnelType != value)
        {
          _funnelType = value;
          Invalidate();
        }
      }
    }
    #endregion

    #region Protected
    object parent;
    /// <summary>
    /// Invalidates the FlextChart
    /// </summary>
    protected void Invalidate()
    {
      // Without a chart, invalidating does nothing.
      if (_chart != null)
      {
        _chart.Redraw();
      }
    }
    #endregion

    #region Reference
    // Sets FlexChart.ChartOptions using cascaded value
    [CascadingParameter]
    private object Parent
    {
      get
      {
        return parent;
      }
      set
      {
        // Only a changed cascaded value is handled, so re-rendering with the same parent does not
        // register again. A parent that is not a FlexChart is stored but has no effect.
        if (parent != value)
        {
          parent = value;
          if (parent is FlexChart)
          {
            var flexChart = ((FlexChart)parent);
            flexChart.ChartOptions = this;
          }
        }
      }
    }
    #endregion
  }
}
