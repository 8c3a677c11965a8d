
/*
 * Exposes the upper and lower envelope values of an overlay indicator series.
 */
namespace C1.Chart.Finance
{
    internal interface IEnvelopes : IOverlayIndicator
    {
        double[] UpperYVals { get; }
        double[] LowerYVals { get; }
    }
}
