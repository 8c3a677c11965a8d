
/*
 * Exposes the K and D line values of a stochastic indicator, each with its own X values.
 */
namespace C1.Chart.Finance
{
    internal interface IStochastic : IOverlayIndicator
    {
        double[] KValues { get; }
        double[] KXValues { get; }
        double[] DXValues { get; }
        double[] DValues { get; }
    }
}
