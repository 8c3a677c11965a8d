using C1.Chart;
using C1.Win.Document;
using C1.Win.Document.FlexChart;

namespace C1.Win.FlexReport.FlexChart
{
  /// <summary>
  /// Vertical axis; placed on the left with major gridlines shown and the axis line hidden unless
  /// changed.
  /// </summary>
  public class AxisY : Axis
  {
    #region ** constructor

    internal AxisY(FlexChartField owner) : base(owner) { }

    #endregion ** constructor

    #region ** overrides

    internal override C1.Chart.Position GetDefPosition() => C1.Chart.Position.Left;

    internal override bool GetDefMajorGrid() => true;

    internal override bool GetDefAxisLine() => false;

    /// <summary>
    /// Created with this axis's owner, like the horizontal axis copy, since the constructor reads
    /// the owner's font.
    /// </summary>
    public override System.Object CreateSame() => new AxisY((FlexChartField)Owner);

    #endregion ** overrides
  }
}
