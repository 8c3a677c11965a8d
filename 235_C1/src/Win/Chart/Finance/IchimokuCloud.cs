/*
 * Wraps an Ichimoku calculator (IchimoluCloudCalculator) for the WinForms chart. It forwards the
 * four period settings to the calculator in _calc and exposes its computed base, conversion,
 * lagging and leading-span arrays plus X values and length. Five line ChartStyles are set through
 * _setStyle, which ties each style's PropertyChanged to Invalidate. The two cloud Brushes are
 * plain fields that invalidate only when reassigned. GetStyle resolves all seven style names, and
 * the legend members describe seven entries in the same order: five lines, then the bearish and
 * bullish clouds. Through ISeries the series always reports itself as an Area chart.
 */
using C1.Chart.Finance;
using System;
using System.Drawing;
using C1.Chart;
using C1.Win.Chart.Finance.Localization;


namespace C1.Win.Chart.Finance
{
  /// <summary>
  /// Ichimoku Kinko Hyo.
  /// </summary>
  public class IchimokuCloud : IndicatorBase, IIchimokuCloud
  {
    /// <summary>
    /// Not set by Init, so it stays null until assigned. While null, legend entry 5 falls back to
    /// the base style.
    /// </summary>
    private Brush _bearishCloudColor;
    // construction/initialization ----------------------------------------------
    // members

    private Brush _bullishCloudColor;

    /// <summary>
    /// These five fields are assigned only through _setStyle so the Invalidate handler follows the
    /// current instance.
    /// </summary>
    private ChartStyle _conversionLineStyle;
    private ChartStyle _baseLineStyle;
    private ChartStyle _leadingSpanALineStyle;
    private ChartStyle _leadingSpanBLineStyle;
    private ChartStyle _laggingLineStyle;

    public IchimokuCloud()
    {
      // Init runs on every construction, giving each line style a non-null default.
      Init();
    }

    private void Init()
    {
      // Each line gets a separate ChartStyle with StrokeWidth 0.5, so changing one line's style
      // never changes another's.
      _setStyle(ref _conversionLineStyle, new ChartStyle { StrokeWidth = 0.5f });
      _setStyle(ref _baseLineStyle, new ChartStyle { StrokeWidth = 0.5f });
      _setStyle(ref _leadingSpanALineStyle, new ChartStyle { StrokeWidth = 0.5f });
      _setStyle(ref _leadingSpanBLineStyle, new ChartStyle { StrokeWidth = 0.5f });
      _setStyle(ref _laggingLineStyle, new ChartStyle { StrokeWidth = 0.5f });
    }

    /// <summary>
    /// Swaps the style held in the referenced field and attaches Invalidate to the new style's
    /// PropertyChanged. A null value leaves the field null; GetStyle and the legend check for that.
    /// </summary>
    private void _setStyle(ref ChartStyle cstyle, ChartStyle value)
    {
      if (cstyle != null)
      {
        cstyle.PropertyChanged -= delegate { Invalidate(); };
      }

      cstyle = value;

      if (cstyle != null)
      {
        cstyle.PropertyChanged += delegate { Invalidate(); };
      }

      // Runs on every assignment, even for null or the same instance.
      Invalidate();
    }

    /// <summary>
    /// Gets or sets the period of Conversion Period.
    /// </summary>
    [C1Description("IchimokuCloud.ConversionPeriod", "Gets or sets the period of Conversion Period.")]
    public int ConversionPeriod
    {
      // Direct cast: throws InvalidCastException if _calc is not an IchimoluCloudCalculator.
      get { return ((IchimoluCloudCalculator)_calc).ConversionPeriod; }
      set 
      { 
        // Values of zero or below are dropped without an error, keeping the previous period.
        if (value > 0)
        {
          ((IchimoluCloudCalculator)_calc).ConversionPeriod = value; 
        }
      }
    }

    /// <summary>
    /// Gets or sets the period of Base Period.
    /// </summary>
    [C1Description("IchimokuCloud.BasePeriod", "Gets or sets the period of Base Period.")]
    public int BasePeriod
    {
      get { return ((IchimoluCloudCalculator)_calc).BasePeriod; }
      set 
      { 
        if (value > 0)
        {
          ((IchimoluCloudCalculator)_calc).BasePeriod = value; 
        }
      }
    }

    /// <summary>
    /// Gets or sets the period of Leading Period.
    /// </summary>
    [C1Description("IchimokuCloud.LeadingPeriod", "Gets or sets the period of Leading Period.")]
    public int LeadingPeriod
    {
      get { return ((IchimoluCloudCalculator)_calc).LeadingPeriod; }
      set 
      { 
        if (value > 0)
        {
          ((IchimoluCloudCalculator)_calc).LeadingPeriod = value; 
        }
      }
    }

    /// <summary>
    /// Gets or sets the period of Lagging Period.
    /// </summary>
    [C1Description("IchimokuCloud.LaggingPeriod", "Gets or sets the period of Lagging Period.")]
    public int LaggingPeriod
    {
      get { return ((IchimoluCloudCalculator)_calc).LaggingPeriod; }
      // This setter passes the value to the calculator without the positive check used by the
      // other periods.
      set { ((IchimoluCloudCalculator)_calc).LaggingPeriod = value; }
    }

    /// <summary>
    /// Gets or sets the Conversion line style.
    /// </summary>
    [C1Description("IchimokuCloud.ConversionLineStyle", "Gets or sets the Conversion line style.")]
    public ChartStyle ConversionLineStyle
    {
      get { return _conversionLineStyle; }
      set { _setStyle(ref _conversionLineStyle, value); }
    }

    /// <summary>
    /// Gets or sets the Base line style.
    /// </summary>
    [C1Description("IchimokuCloud.BaseLineStyle", "Gets or sets the Base line style.")]
    public ChartStyle BaseLineStyle
    {
      get { return _baseLineStyle; }
      set { _setStyle(ref _baseLineStyle, value); }
    }

    /// <summary>
    /// Gets or sets the Leading Span A line style.
    /// </summary>
    [C1Description("IchimokuCloud.LeadingSpanALineStyle", "Gets or sets the Leading Span A line style.")]
    public ChartStyle LeadingSpanALineStyle
    {
      get { return _leadingSpanALineStyle; }
      set { _setStyle(ref _leadingSpanALineStyle, value); }
    }

    /// <summary>
    /// Gets or sets the Leading Span B line style.
    /// </summary>
    [C1Description("IchimokuCloud.LeadingSpanBLineStyle", "Gets or sets the Leading Span A line style.")]
    public ChartStyle LeadingSpanBLineStyle
    {
      get { return _leadingSpanBLineStyle; }
      set { _setStyle(ref _leadingSpanBLineStyle, value); }
    }

    /// <summary>
    /// Gets or sets the Lagging line style.
    /// </summary>
    [C1Description("IchimokuCloud.LaggingLineStyle", "Gets or sets the Lagging line style.")]
    public ChartStyle LaggingLineStyle
    {
      get { return _laggingLineStyle; }
      set { _setStyle(ref _laggingLineStyle, value); }
    }

    /// <summary>
    /// Gets or sets the Bearish Cloud Color
    /// </summary>
    [C1Description("IchimokuCloud.BearishCloudColor", "Gets or sets the Bearish Cloud Color")]
    public Brush BearishCloudColor
    {
      get { return _bearishCloudColor; }
      // Assigning a Brush invalidates at once. Unlike the line styles, nothing is subscribed, so
      // there is no change handler on the brush itself.
      set { _bearishCloudColor = value; Invalidate(); }
    }

    /// <summary>
    /// Gets or sets the Bullish Cloud Color.
    /// </summary>
    [C1Description("IchimokuCloud.BullishCloudColor", "Gets or sets the Bullish Cloud Color.")]
    public Brush BullishCloudColor
    {
      get { return _bullishCloudColor; }
      set { _bullishCloudColor = value; Invalidate(); }
    }

    /// <summary>
    /// Supplies the IchimoluCloudCalculator type that every cast in this class depends on.
    /// </summary>
    internal override BaseIndicatorCalculator CreateCalculator()
    {
      return new IchimoluCloudCalculator();
    }

    /// <summary>
    /// Gets the values of Base line.
    /// </summary>
    public double[] BaseLine
    {
      // Returns null rather than throwing when _calc is null or of another type.
      get { return (_calc as IchimoluCloudCalculator)?.BaseLine; }
    }

    /// <summary>
    /// Gets the values of Conversion line.
    /// </summary>
    public double[] ConversionLine
    {
      get { return (_calc as IchimoluCloudCalculator)?.ConversionLine; }
    }

    /// <summary>
    /// Gets the values of LaggingSpan line.
    /// </summary>
    public double[] LaggingSpan
    {
      get { return (_calc as IchimoluCloudCalculator)?.LaggingSpan; }
    }

    /// <summary>
    /// Gets the values of Leading Span A line.
    /// </summary>
    public double[] LeadingSpanA
    {
      get { return (_calc as IchimoluCloudCalculator)?.LeadingSpanA; }
    }

    /// <summary>
    /// Gets the values of Leading Span B line.
    /// </summary>
    public double[] LeadingSpanB
    {
      get { return (_calc as IchimoluCloudCalculator)?.LeadingSpanB; }
    }

    /// <summary>
    /// Gets values of X-axis.
    /// </summary>
    public double[] XValues
    {
      get { return (_calc as IchimoluCloudCalculator)?.XValues; }
    }
    public int OriginalLength
    {
      // Uses 'as' without '?.', so a null or other-typed _calc throws NullReferenceException.
      get { return (_calc as IchimoluCloudCalculator).OriginalLength;  }
    }

    /// <summary>
    /// Line-style names return that ChartStyle's ToStyle, or null when the style is null. Cloud
    /// names always return a new _Style whose Fill is the brush, even when the brush is null. Any
    /// other name, including null, goes to base.GetStyle.
    /// </summary>
    protected override _Style GetStyle(string name = null)
    {

      if (name == "ConversionLineStyle")
      {
        if (ConversionLineStyle == null)
        {
          return null;
        }

        return ConversionLineStyle.ToStyle();
      }

      if (name == "BaseLineStyle")
      {
        if (BaseLineStyle == null)
        {
          return null;
        }

        return BaseLineStyle.ToStyle();
      }

      if (name == "LeadingSpanALineStyle")
      {
        if (LeadingSpanALineStyle == null)
        {
          return null;
        }

        return LeadingSpanALineStyle.ToStyle();
      }

      if (name == "LeadingSpanBLineStyle")
      {
        if (LeadingSpanBLineStyle == null)
        {
          return null;
        }

        return LeadingSpanBLineStyle.ToStyle();
      }

      if (name == "LaggingLineStyle")
      {
        if (LaggingLineStyle == null)
        {
          return null;
        }

        return LaggingLineStyle.ToStyle();
      }

      if (name == "BearishCloudColor")
      {
        // No null check here; a null brush yields a _Style with a null Fill.
        return new _Style { Fill = BearishCloudColor };
      }

      if (name == "BullishCloudColor")
      {
        return new _Style { Fill = BullishCloudColor };
      }

      return base.GetStyle(name);
    }
    #region IStyleProvider

    public int GetLegendItemLength()
    {
      // Seven entries; GetLegendItemName and GetLegendItemStyle accept indexes 0 to 6.
      return 7;
    }

    public string GetLegendItemName(int index)
    {
      // Adds a separating space only for a non-empty Name. Name "Ichimoku" gives "Ichimoku Base
      // Line"; an empty Name gives "Base Line".
      string str = Name == null || Name == string.Empty ? string.Empty : " ";
      switch (index)
      {
        case 0:
          return Name + str + "Conversion Line";
        case 1:
          return Name + str + "Base Line";
        case 2:
          return Name + str + "Leading Span A Line";
        case 3:
          return Name + str + "Leading Span B Line";
        case 4:
          return Name + str + "Lagging Line";
        case 5:
          return Name + str + "Bearish Cloud";
        case 6:
          return Name + str + "Bullish Cloud";
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// For the five lines, the swatch is a _Style filled with the line's Stroke. The two clouds
    /// reuse GetStyle by name only when their brush is set. Every null case falls back to the
    /// unnamed base style, and an out-of-range index returns null.
    /// </summary>
    public _Style GetLegendItemStyle(int index)
    {
      switch (index)
      {
        case 0:
          if (ConversionLineStyle != null)
            return new _Style { Fill = ConversionLineStyle.Stroke };
          return GetStyle();
        case 1:
          if (BaseLineStyle != null)
            return new _Style { Fill = BaseLineStyle.Stroke };
          return GetStyle();
        case 2:
          if (LeadingSpanALineStyle != null)
            return new _Style { Fill = LeadingSpanALineStyle.Stroke };
          return GetStyle();
        case 3:
          if (LeadingSpanBLineStyle != null)
            return new _Style { Fill = LeadingSpanBLineStyle.Stroke };
          return GetStyle();
        case 4:
          if (LaggingLineStyle != null)
            return new _Style { Fill = LaggingLineStyle.Stroke };
          return GetStyle();
        case 5:
          if (BearishCloudColor != null)
            return GetStyle("BearishCloudColor");
          return GetStyle();
        case 6:
          if (BullishCloudColor != null)
            return GetStyle("BullishCloudColor");
          return GetStyle();
        default:
          return null;
      }
    }

    #endregion

    #region ISeries

    ///<summary>Gets or sets the type of the series.</summary>
    C1.Chart.ChartType? ISeries.ChartType
    {
      // Reports Area whatever is assigned. The setter discards the value.
      get { return C1.Chart.ChartType.Area; }
      set { }
    }

    #endregion
  }
}
