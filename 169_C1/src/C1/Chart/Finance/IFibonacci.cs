namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Fibonacci indicator.
    /// </summary>
    interface IFibonacci : IFibonacciBase
    {
        /// <summary>
        /// Gets High value.
        /// </summary>
        double High { get; }

        /// <summary>
        /// Gets Low value.
        /// </summary>
        double Low { get; }

        /// <summary>
        /// Gets minimum x-value.
        /// </summary>
        object MinX { get; }

        /// <summary>
        /// Gets maximum x-value.
        /// </summary>
        object MaxX { get; }

        /// <summary>
        /// Gets whether it is uptrend or not.
        /// </summary>
        bool Uptrend { get; }
    }
}
