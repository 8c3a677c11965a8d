using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// A layer drawn over a <see cref="FlexChart"/> (the chart's <see cref="FlexChart.Layers"/>); the chart
    /// sets <see cref="Chart"/> when the layer is added and clears it when the layer is removed.
    /// </summary>
    public interface IChartLayer
    {
        IChart Chart { get; set; }
    }
}

namespace BELVIVAN.Chart.Interaction
{
    /// <summary>
    /// A behavior attached to a <see cref="FlexChart"/> (the chart's <see cref="FlexChart.Behaviors"/>): the
    /// chart sets <see cref="Chart"/> and calls <see cref="OnAttach"/> when it is added, and clears
    /// <see cref="Chart"/> before <see cref="OnDetach"/> when it is removed.
    /// </summary>
    public interface IBehavior
    {
        IChart Chart { get; set; }
        void OnAttach();
        void OnDetach();
    }

    /// <summary>
    /// The directions a gesture acts in.
    /// </summary>
    public enum GestureMode
    {
        None,
        X,
        Y,
        XY
    }
}
