using System;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// HighlightChanged event arguments. 
	/// </summary>
	public class HighlightChangedEventArgs : EventArgs
	{
		private readonly ChartGroup _cg;
		private ChartDataSeries _ds;
		private readonly int _si;
		private readonly int _pi;

		/// <summary>
		/// The group must not be null; the constructor reads its series list.
		/// </summary>
		internal HighlightChangedEventArgs(ChartGroup cg, int si, int pi)
		{
			_cg = cg;
			_si = si;
			_pi = pi;

			// An out-of-range or negative series index leaves Series null while SeriesIndex still
			// returns the given index.
			if (_si >= 0 && _si < _cg.ChartData.SeriesList.Count)
			{
				_ds = _cg.ChartData[_si];
			}
		}

		/// <summary>
		/// Gets the chart group.
		/// </summary>
		public ChartGroup Group
		{
			get { return _cg; }
		}
		/// <summary>
		/// Gets the data series.
		/// </summary>
		public ChartDataSeries Series
		{
			get { return _ds; }
		}

		/// <summary>
		/// Gets the data series index.
		/// </summary>
		[C1Description("Gets the data series index.")]
		public int SeriesIndex
		{
			get { return _si; }
		}
		/// <summary>
		/// Gets the data point index.
		/// </summary>
		[C1Description("Gets the data point index.")]
		public int PointIndex
		{
			get { return _pi; }
		}
	}
}
