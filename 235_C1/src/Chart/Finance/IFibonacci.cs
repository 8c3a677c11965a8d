/*
 * Describes a Fibonacci series by trend direction, high and low values, and X bounds.
 */
using C1.Chart;
using C1.Chart.Finance;

namespace C1.Chart.Finance
{
    internal interface IFibonacci:IFibonacciBase
    {
        bool Uptrend { get; }
        double High { get; }
        double Low { get; }
        object MaxX { get; }
        object MinX { get; }
    }
}
