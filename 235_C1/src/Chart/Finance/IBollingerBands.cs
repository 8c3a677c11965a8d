
/*
 * Exposes the upper, middle and lower band values of an overlay indicator, with their X values.
 */
namespace C1.Chart.Finance
{
    internal interface IBollingerBands : IOverlayIndicator
    {
        double[] UpperYVals { get; }
        double[] MiddleYVals { get; }
        double[] LowerYVals { get; }
        double[] XVals { get; }
    }
}
