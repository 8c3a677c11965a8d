/*
 * Records a view's timescale settings. TimescaleState copies the top, middle and bottom tiers of
 * the view's Timescale into ScaleTierSettings objects. It also records the view's flags for
 * showing today, nonworking time and start/finish lines, along with the colors used for them and
 * for the marquee. Neither class keeps a reference to the view or its tiers.
 */
using System;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.GanttView
{
	internal class TimescaleState
	{
		#region Ctors
		/// <summary>
		/// Starts with three empty tier settings and default values for every flag and color.
		/// </summary>
		public TimescaleState()
		{
			_topTier = new ScaleTierSettings();
			_middleTier = new ScaleTierSettings();
			_bottomTier = new ScaleTierSettings();
		}

		/// <summary>
		/// Reads every tier and view setting once. Later changes to the view are not reflected.
		/// </summary>
		public TimescaleState(RenvaLin view)
		{
			Timescale ts = view.Timescale;

			_topTier = new ScaleTierSettings(ts.TopTier);
			_middleTier = new ScaleTierSettings(ts.MiddleTier);
			_bottomTier = new ScaleTierSettings(ts.BottomTier);

			_showToday = view.ShowToday;
			_showNonworkingTime = view.ShowNonworkingTime;
			_showStartFinish = view.ShowStartFinish;
			_startFinishLineColor = view.StartFinishLineColor;
			_marqueeColor = view.MarqueeColor;
			_nonworkingTimeColor = view.NonworkingTimeColor;
			_todayLineColor = view.TodayLineColor;
		}
		#endregion

		#region Properties
		public ScaleTierSettings TopTier
		{
			get { return _topTier; }
			set { _topTier = value; }
		}

		public ScaleTierSettings MiddleTier
		{
			get { return _middleTier; }
			set { _middleTier = value; }
		}

		public ScaleTierSettings BottomTier
		{
			get { return _bottomTier; }
			set { _bottomTier = value; }
		}

		public Boolean ShowToday
		{
			get { return _showToday; }
			set { _showToday = value; }
		}

		public Color TodayLineColor
		{
			get { return _todayLineColor; }
			set { _todayLineColor = value; }
		}

		public Boolean ShowNonworkingTime
		{
			get { return _showNonworkingTime; }
			set { _showNonworkingTime = value; }
		}

		public Color NonworkingTimeColor
		{
			get { return _nonworkingTimeColor; }
			set { _nonworkingTimeColor = value; }
		}

		public Boolean ShowStartFinish
		{
			get { return _showStartFinish; }
			set { _showStartFinish = value; }
		}

		public Color StartFinishLineColor
		{
			get { return _startFinishLineColor; }
			set { _startFinishLineColor = value; }
		}

		public Color MarqueeColor
		{
			get { return _marqueeColor; }
			set { _marqueeColor = value; }
		}
		#endregion
		#region Fields
		private ScaleTierSettings _topTier;
		private ScaleTierSettings _middleTier;
		private ScaleTierSettings _bottomTier;

		private Boolean _showToday;
		private Color _todayLineColor;

		private Boolean _showNonworkingTime;
		private Color _nonworkingTimeColor;

		private Boolean _showStartFinish;
		private Color _startFinishLineColor;

		private Color _marqueeColor;
		#endregion
	}

	/// <summary>
	/// A plain copy of a ScaleTier's eight settings, used for each tier of TimescaleState and
	/// ZoomState.
	/// </summary>
	internal class ScaleTierSettings
	{
		#region Ctors

		public ScaleTierSettings() { }

		/// <summary>
		/// Copies each value field by field; Format is a string, so later changes to the tier's
		/// format do not affect this copy.
		/// </summary>
		public ScaleTierSettings(ScaleTier tier)
		{
			_units = tier.Units;
			_count = tier.Count;
			_align = tier.Align;
			_instant = tier.Instant;
			_format = tier.Format;
			_minWidth = tier.MinWidth;
			_useFiscalYear = tier.UseFiscalYear;
			_visible = tier.Visible;
		}
		#endregion
		#region Properties
		public TimescaleUnits Units
		{
			get { return _units; }
			set { _units = value; }
		}

		public int Count
		{
			get { return _count; }
			set { _count = value; }
		}

		public ScaleLabelAlignment Align
		{
			get { return _align; }
			set { _align = value; }
		}

		public ScaleLabelInstant Instant
		{
			get { return _instant; }
			set { _instant = value; }
		}

		public string Format
		{
			get { return _format; }
			set { _format = value; }
		}

		public int MinWidth
		{
			get { return _minWidth; }
			set { _minWidth = value; }
		}

		public bool UseFiscalYear
		{
			get { return _useFiscalYear; }
			set { _useFiscalYear = value; }
		}

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}
		#endregion

		#region Fields
		private TimescaleUnits _units;
		private int _count;
		private ScaleLabelAlignment _align;
		private ScaleLabelInstant _instant;
		private string _format;
		private int _minWidth;
		private bool _useFiscalYear;
		private bool _visible;
		#endregion
	}
}
