namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Fibonacci Base indicator.
    /// </summary>
    interface IFibonacciBase : ISeries
    {
        /// <summary>
        /// Gets label position.
        /// </summary>
        LabelPosition LabelPosition { get; }

        /// <summary>
        /// Gets Fibonacci ratio levels.
        /// </summary>
        double[] Levels { get; }
    }
}
