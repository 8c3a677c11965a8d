using System;
using C1.Chart;
using System.Drawing;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
	/// <summary>
	/// Allows to control symbol rendering.
	/// </summary>
	public class RenderSymbolEventArgs : RenderEventArgs
	{
		private ISeries _ser;
		internal RenderSymbolEventArgs(IRenderEngine engine, Series series, int index, PointF point)
			: base(engine)
		{
			_ser = series;
			Index = index;
			Point = point;
		}

		/// <summary>
		/// Gets the symbol point in control pixel coordinates.
		/// </summary>
		[C1Description("RenderSymbolEventArgs.Point")]
		public PointF Point { get; set; }

		/// <summary>
		/// Gets the data point index.
		/// </summary>
		[C1Description("RenderSymbolEventArgs.Index")]
		public int Index
		{
			get; private set;
		}

		/// <summary>
		/// Gets the data item.
		/// </summary>
		[C1Description("RenderSymbolEventArgs.Item")]
		public object Item
		{
			// Goes through the stored ISeries, so this works even when the series is not a Series
			// and the Series property returns null.
			get
			{ return _ser.GetItem(Index); }
		}

		/// <summary>
		/// Gets the data series.
		/// </summary>
		[C1Description("RenderSymbolEventArgs.Series")]
		public Series Series
		{
			get
			{
				// Null when the series passed in is not a Series.
				return _ser as Series;
			}
		}
	}

	/// <summary>
	/// Allows to control data label rendering.
	/// </summary>
	public class RenderDataLabelEventArgs : RenderSymbolEventArgs
	{
		/// <summary>
		/// Gets or sets the data label text.
		/// </summary>
		[C1Description("RenderDataLabelEventArgs.Text")]
		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// The series is cast to Series here, so passing an ISeries of another type throws
		/// InvalidCastException.
		/// </summary>
		internal RenderDataLabelEventArgs(IRenderEngine engine, string text, ISeries series, int index, PointF point)
			: base(engine, (Series)series, index, point)
		{
			Text = text;
		}

	}
}
