
/*
 * Adds OriginalLength, which the Alligator plotter uses to map indicator points back to source
 * data indices.
 */
namespace C1.Chart.Finance
{
    internal interface IOverlayIndicator : IFinancialSeries
    {
        int OriginalLength { get; }
    }
}
