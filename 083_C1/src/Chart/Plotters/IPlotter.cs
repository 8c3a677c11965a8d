/*
 * Declares a chart plotter contract, plus bit flags for drawing styles that can be combined.
 */
using System;

namespace C1.Chart.Plotters
{
    /// <summary>
    /// Each value is a distinct power of two, so styles combine with bitwise OR.
    /// </summary>
    [Flags]
    internal enum PlotterFlags
    {
        None = 0,
        Symbols = 1,
        Lines = 2,
        Splines = 4,
        Candle = 8,
        Step = 16,
    }

    interface IPlotter
    {
        IChart Chart { get; }

        HitTester HitTester { get; set; }

        void Clear();

        _Rect AdjustLimits(_Rect plotRect);

        void PlotSeries(IRenderEngine engine, ISeries series);

        void AdjustLayout();
    }
}
