/*
 * Describes a Fibonacci extension by its start and end coordinates, held as objects, and by its
 * type.
 */
using C1.Chart;
using C1.Chart.Finance;

namespace C1.Chart.Finance
{
    internal interface IFibonacciExtension : IFibonacciBase
    {
        object StartX { get; }
        object EndX { get; }
        object StartY { get; }
        object EndY { get; }
        FibonacciType FibonacciType { get; }
    }
}
