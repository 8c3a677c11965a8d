using System;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Ichimoku Cloud indicator.
    /// </summary>
    interface IIchimokuCloud : IOverlayIndicator
    {
        /// <summary>
        /// Gets X-Values.
        /// </summary>
        double[] XValues { get; }
        /// <summary>
        /// Gets Conversion Line
        /// </summary>
        double[] ConversionLine { get; }
        /// <summary>
        /// Gets Base Line.
        /// </summary>
        double[] BaseLine { get; }
        /// <summary>
        /// Gets Leading Span A.
        /// </summary>
        double[] LeadingSpanA { get; }
        /// <summary>
        /// Gets Leading Span B.
        /// </summary>
        double[] LeadingSpanB { get; }
        /// <summary>
        /// Gets Lagging Span.
        /// </summary>
        double[] LaggingSpan { get; }
    }
}
