using C1.Chart;
using C1.Win.Document;
using C1.Win.Document.FlexChart;

namespace C1.Win.FlexReport.FlexChart
{
  /// <summary>
  /// Horizontal axis; overrides only the defaults that differ from the base axis, so an unset
  /// property falls back to bottom placement and outside major tick marks.
  /// </summary>
  public class AxisX : Axis
  {
    #region ** constructor

    internal AxisX(FlexChartField owner) : base(owner) { }

    #endregion ** constructor

    // Default values of some properties

    #region ** overrides

    internal override C1.Chart.Position GetDefPosition() => C1.Chart.Position.Bottom;

    internal override C1.Chart.TickMark GetDefMajorTickMarks() => C1.Chart.TickMark.Outside;

    /// <summary>
    /// The copy is created with this axis's owner, whose font the constructor reads; the caller
    /// assigns settings through AssignFrom.
    /// </summary>
    public override System.Object CreateSame() => new AxisX((FlexChartField)Owner);

    #endregion ** overrides
  }
}
