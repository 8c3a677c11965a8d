namespace C1.Blazor.Chart
{
  using C1.Chart;
  using Microsoft.AspNetCore.Components;

  /// <summary>
  /// Represents the Break-Even series on the FlexChart control
  /// </summary>
  public partial class BreakEven : Series, IBreakEven, ILegendItemsProvider
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public BreakEven()
    {
      // The helper is created first and holds this series. Values, rendering and the legend
      // entries all come from it.
      _helper = new BreakEvenHelper(this);
      Name = BreakEvenHelper.SeriesName;
      // The inherited main style supplies the profit area fill, and the alternate style below
      // supplies the loss area fill.
      _style = new ChartStyle()
      {
        FillColor = System.Drawing.Color.FromArgb(BreakEvenHelper.ProfitAreaColor)
      };
      _altStyle = new ChartStyle()
      {
        FillColor = System.Drawing.Color.FromArgb(BreakEvenHelper.LossAreaColor)
      };
      // Tooltips show only the point value.
      Tooltip = "{value}";
    }

    double _fixedCost;
    /// <summary>
    /// Gets or sets the value of fixed cost. 
    /// </summary>
    [Parameter]
    public double FixedCost
    {
      get
      {
        return _fixedCost;
      }
      set
      {
        // Each cost or price setter redraws only when the value actually changes. Assigning an
        // equal value leaves the chart untouched.
        if (_fixedCost != value)
        {
          _fixedCost = value;
          Invalidate();
        }
      }
    }

    double _variableCost;
    /// <summary>
    /// Gets or sets the value of variable cost per product. 
    /// </summary>
    [Parameter]
    public double VariableCost
    {
      get
      {
        return _variableCost;
      }
      set
      {
        if (_variableCost != value)
        {
          _variableCost = value;
          Invalidate();
        }
      }
    }

    double _salesPrice;
    /// <summary>
    /// Gets or sets the value of sales revenue per product. 
    /// </summary>
    [Parameter]
    public double SalesPrice
    {
      get
      {
        return _salesPrice;
      }
      set
      {
        if (_salesPrice != value)
        {
          _salesPrice = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Each part keeps the raw markup string and its parsed style. Assigning a string replaces the
    /// default style outright, because Parse starts from a blank ChartStyle. A string without a
    /// fill loses the default colour, and null or empty gives a style with no colours at all.
    /// </summary>
    ChartStyle _safetyMarginStyle = new ChartStyle()
    {
      FillColor = System.Drawing.Color.FromArgb(BreakEvenHelper.SafetyMarginColor)
    };
    string _sSafetyMarginStyle;

    /// <summary>
    /// Gets or sets the style of safety margin. 
    /// </summary>
    [Parameter]
    public string SafetyMarginStyle
    {
      get
      {
        return _sSafetyMarginStyle;
      }
      set
      {
        if (_sSafetyMarginStyle != value)
        {
          _sSafetyMarginStyle = value;
          _safetyMarginStyle = ChartStyle.Parse(value);
          Invalidate();
        }
      }
    }

    /// <summary>
    /// The default stroke width of 3 is also dropped once a style string is set. The width falls
    /// back to 1 unless stroke-width is given.
    /// </summary>
    ChartStyle _salesRevenueStyle = new ChartStyle()
    {
      StrokeColor = System.Drawing.Color.FromArgb(BreakEvenHelper.SalesRevenueColor),
      StrokeWidth = 3
    };
    string _sSalesRevenueStyle;

    /// <summary>
    /// Gets or sets the style of sales revenue line
    /// </summary>
    [Parameter]
    public string SalesRevenueStyle
    {
      get
      {
        return _sSalesRevenueStyle;
      }
      set
      {
        if (_sSalesRevenueStyle != value)
        {
          _sSalesRevenueStyle = value;
          _salesRevenueStyle = ChartStyle.Parse(value);
          Invalidate();
        }
      }
    }

    ChartStyle _totalCostStyle = new ChartStyle()
    {
      StrokeColor = System.Drawing.Color.FromArgb(BreakEvenHelper.TotalCostColor),
      StrokeWidth = 3
    };
    string _sTotalCostStyle;

    /// <summary>
    /// Gets or sets the style of total cost line
    /// </summary>
    [Parameter]
    public string TotalCostStyle
    {
      get
      {
        return _sTotalCostStyle;
      }
      set
      {
        if (_sTotalCostStyle != value)
        {
          _sTotalCostStyle = value;
          _totalCostStyle = ChartStyle.Parse(value);
          Invalidate();
        }
      }
    }

    ChartStyle _fixedCostStyle = new ChartStyle() 
    { 
      StrokeColor = System.Drawing.Color.FromArgb(BreakEvenHelper.FixedCostColor),
      StrokeWidth = 3
    };
    string _sFixedCostStyle;

    /// <summary>
    /// Gets or sets the style of fixed cost line
    /// </summary>
    [Parameter]
    public string FixedCostStyle
    {
      get
      {
        return _sFixedCostStyle;
      }
      set
      {
        if (_sFixedCostStyle != value)
        {
          _sFixedCostStyle = value;
          _fixedCostStyle = ChartStyle.Parse(value);
          Invalidate();
        }
      }
    }

    ChartStyle _variableCostStyle = new ChartStyle()
    {
      StrokeColor = System.Drawing.Color.FromArgb(BreakEvenHelper.VariableCostColor),
      StrokeWidth = 3
    };
    string _sVariableCostStyle;

    /// <summary>
    /// Gets or sets the style of variable cost line. 
    /// </summary>
    [Parameter]
    public string VariableCostStyle
    {
      get
      {
        return _sVariableCostStyle;
      }
      set
      {
        if (_sVariableCostStyle != value)
        {
          _sVariableCostStyle = value;
          _variableCostStyle = ChartStyle.Parse(value);
          Invalidate();
        }
      }
    }

    ChartStyle _marginalProfitStyle = new ChartStyle()
    {
      StrokeColor = System.Drawing.Color.FromArgb(BreakEvenHelper.MarginalProfitColor),
      StrokeWidth = 3
    };
    string _sMarginalProfitStyle;

    /// <summary>
    /// Gets or sets the style of marginal profit line. 
    /// </summary>
    [Parameter]
    public string MarginalProfitStyle
    {
      get
      {
        return _sMarginalProfitStyle;
      }
      set
      {
        if (_sMarginalProfitStyle != value)
        {
          _sMarginalProfitStyle = value;
          _marginalProfitStyle = ChartStyle.Parse(value);
          Invalidate();
        }
      }
    }

    ChartStyle _breakEvenStyle = new ChartStyle()
    {
      StrokeColor = System.Drawing.Color.FromArgb(BreakEvenHelper.BreakEvenColor),
      StrokeWidth = 3
    };
    string _sBreakEvenStyle;

    /// <summary>
    /// Gets or sets the style of break-even line
    /// </summary>
    [Parameter]
    public string BreakEvenStyle
    {
      get
      {
        return _sBreakEvenStyle;
      }
      set
      {
        if (_sBreakEvenStyle != value)
        {
          _sBreakEvenStyle = value;
          _breakEvenStyle = ChartStyle.Parse(value);
          Invalidate();
        }
      }
    }

    ///<summary>
    /// Returns the value of total cost at the specified unit sold.
    ///</summary>
    ///<param name="nUnits">The specified unit.</param>
    ///<returns>The value of total cost at the specified unit sold.</returns>
    public double GetTotalCost(int nUnits)
    {
      // Total cost is linear in units. With FixedCost 1000 and VariableCost 5, 100 units cost 1000
      // + 5 × 100 = 1500. A negative unit count is not rejected.
      return FixedCost + VariableCost * nUnits;
    }
    
    ///<summary>
    /// Returns the value of sales revenue at the specified unit sold.
    ///</summary>
    ///<param name="nUnits">The specified unit.</param>
    ///<returns>The value of sales revenue at the specified unit sold.</returns>
    public double GetSalesRevenue(int nUnits)
    {
      // With SalesPrice 8, 100 units bring in 800. Revenue meets total cost where 8n = 1000 + 5n,
      // which is at about 333.3 units.
      return SalesPrice * nUnits;
    }      

    BreakEvenHelper _helper;
        
    public override double[] GetValues(int dim)
    {
      return _helper.GetValues(dim);
    }

    protected override void OnRendered(IRenderEngine e)
    {
      // The helper draws first, and then the base handler runs.
      _helper.Render(e);
      base.OnRendered(e);
    }

    protected override ChartType? GetChartType()
    {
      // This series always reports Line as its chart type.
      return C1.Chart.ChartType.Line;
    }

    protected override _Style GetStyle(string name = null)
    {
      // Each part name maps to its own style and builds a fresh _Style on every call. Any other
      // name, including null, falls through to the base series style.
      switch (name)
      {
        case "SafetyMargin":
          return _safetyMarginStyle.ToStyle();
        case "SalesRevenue":
          return _salesRevenueStyle.ToStyle();
        case "TotalCost":
          return _totalCostStyle.ToStyle();
        case "FixedCost":
          return _fixedCostStyle.ToStyle();
        case "VariableCost":
          return _variableCostStyle.ToStyle();
        case "MarginalProfit":
          return _marginalProfitStyle.ToStyle();
        case "BreakEven":
          return _breakEvenStyle.ToStyle();
        default:
          return base.GetStyle(name);
      }
    }

    /// <summary>
    /// Legend item count, names, styles and chart types all come from the helper. These four
    /// members must stay in agreement with it.
    /// </summary>
    int ISeries.GetLegendItemLength()
    {
      return _helper.GetLegendItemLength();
    }

    string ISeries.GetLegendItemName(int index)
    {
      return _helper.GetLegendItemName(index);
    }

    _Style ISeries.GetLegendItemStyle(int index)
    {
      return _helper.GetLegendItemStyle(index);
    }

    ChartType ILegendItemsProvider.GetChartType(int index)
    {
      return _helper.GetLegendItemChartType(index);
    }
  }
}
