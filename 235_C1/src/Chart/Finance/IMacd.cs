
/*
 * Exposes the MACD and signal line values, each with its own X values.
 */
namespace C1.Chart.Finance
{
    internal interface IMacd : IOverlayIndicator
    {
        double[] MacdXVals { get; }
        double[] MacdVals { get; }
        double[] SignalXVals { get; }
        double[] SignalVals { get; }
    }
}
