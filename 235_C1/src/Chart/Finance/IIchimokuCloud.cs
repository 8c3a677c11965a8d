
/*
 * Exposes the conversion, base, leading span A and B, and lagging span values of an Ichimoku
 * cloud, with X values.
 */
namespace C1.Chart.Finance
{
    internal interface IIchimokuCloud : IOverlayIndicator
    {
        double[] XValues { get; }
        double[] ConversionLine { get; }
        double[] BaseLine { get; }
        double[] LeadingSpanA { get; }
        double[] LeadingSpanB { get; }
        double[] LaggingSpan { get; }
    }
}
