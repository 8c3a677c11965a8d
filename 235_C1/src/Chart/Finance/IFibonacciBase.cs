/*
 * Adds the label placement and level values shared by the Fibonacci series interfaces.
 */
using C1.Chart;
using C1.Chart.Finance;

namespace C1.Chart.Finance
{
    internal interface IFibonacciBase : ISeries
    {
        LabelPosition LabelPosition { get; }
        double[] Levels { get; }
    }
}
