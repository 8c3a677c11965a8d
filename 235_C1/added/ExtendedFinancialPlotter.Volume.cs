// The members of the financial chart's plotter that depend on its chart type: which series it reads
// the y range from, the volume-scaled symbol widths of the volume chart types and the columns of
// ColumnVolume.
using System;

namespace C1.Chart.Finance
{
    internal partial class ExtendedFinancialPlotter
    {
        /// <summary>
        /// The series drawn from high, low, open and close values: those of the OHLC chart types (the
        /// series' own or the chart's); indicators are line series.
        /// </summary>
        protected override bool IsFinancialSeries(ISeries series)
        {
            var fs = series as IFinancialSeries;
            var fc = Chart as IFinancialChart;
            if (fs == null || fc == null)
                return base.IsFinancialSeries(series);
            switch (fs.ChartType ?? fc.ChartType)
            {
                case FinancialChartType.Candlestick:
                case FinancialChartType.HighLowOpenClose:
                case FinancialChartType.HeikinAshi:
                case FinancialChartType.ColumnVolume:
                case FinancialChartType.EquiVolume:
                case FinancialChartType.CandleVolume:
                case FinancialChartType.ArmsCandleVolume:
                    return true;
            }
            return false;
        }

        bool IsVolumeType
        {
            get
            {
                return ChartType == FinancialChartType.ColumnVolume || ChartType == FinancialChartType.EquiVolume
                    || ChartType == FinancialChartType.CandleVolume || ChartType == FinancialChartType.ArmsCandleVolume;
            }
        }

        protected override bool DrawsColumns
        {
            get { return ChartType == FinancialChartType.ColumnVolume; }
        }

        /// <summary>
        /// The volume chart types give each quote a share of the full width w as its volume is of the
        /// largest volume of the series; without bound volumes every quote keeps w.
        /// </summary>
        protected override double GetSymbolWidth(int i, double w)
        {
            if (!IsVolumeType || _volumes == null || i >= _volumes.Length || !DataUtils.IsValid(_volumes[i]))
                return w;
            double max = 0;
            foreach (var v in _volumes)
                if (DataUtils.IsValid(v))
                    max = Math.Max(max, Math.Abs(v));
            return max > 0 ? w * Math.Abs(_volumes[i]) / max : w;
        }
    }
}
