namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Fibonacci Extension.
    /// </summary>
    interface IFibonacciExtension : IFibonacciBase
    {
        /// <summary>
        /// Gets start x-axis and y-axis values.
        /// Coordinate start point.
        /// </summary>
        object StartX { get; }

        /// <summary>
        /// Gets start x-axis and y-axis values.
        /// Coordinate end point.
        /// </summary>
        object EndX { get; }

        /// <summary>
        /// Gets start y-axis value.
        /// Start Y value of rectangle zone.
        /// </summary>
        object StartY { get; }

        /// <summary>
        /// Gets start y-axis value.
        /// End Y value of rectangle zone.
        /// </summary>
        object EndY { get; }

        /// <summary>
        /// Gets Fibonacci indicator type.
        /// </summary>
        FibonacciType FibonacciType { get; }
    }
}
