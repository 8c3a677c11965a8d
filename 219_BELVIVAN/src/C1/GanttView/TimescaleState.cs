/*
 * Captures the timescale's three tiers together with the view's marker settings: the today line,
 * nonworking time, the start and finish lines, and the marquee color. Each tier is copied value by
 * value into a ScaleTierSettings. That class holds the units, count, label alignment and instant,
 * format, minimum width, fiscal year use and visibility. The view constructor reads the tiers from
 * view.Timescale and the flags and colors from the view itself. The empty constructor gives three
 * blank tiers with default flags and colors.
 */
using System.Windows.Media;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class TimescaleState
    {
        private ScaleTierSettings _topTier;
        public ScaleTierSettings TopTier
        {
            get { return _topTier; }
            set { _topTier = value; }
        }
        private ScaleTierSettings _middleTier;
        public ScaleTierSettings MiddleTier
        {
            get { return _middleTier; }
            set { _middleTier = value; }
        }
        private ScaleTierSettings _bottomTier;
        public ScaleTierSettings BottomTier
        {
            get { return _bottomTier; }
            set { _bottomTier = value; }
        }
        private bool _showToday;
        public bool ShowToday
        {
            get { return _showToday; }
            set { _showToday = value; }
        }
        private Color _todayLineColor;
        public Color TodayLineColor
        {
            get { return _todayLineColor; }
            set { _todayLineColor = value; }
        }
        private bool _showNonworkingTime;
        public bool ShowNonworkingTime
        {
            get { return _showNonworkingTime; }
            set { _showNonworkingTime = value; }
        }
        private Color _nonworkingTimeColor;
        public Color NonworkingTimeColor
        {
            get { return _nonworkingTimeColor; }
            set { _nonworkingTimeColor = value; }
        }
        private bool _showStartFinish;
        public bool ShowStartFinish
        {
            get { return _showStartFinish; }
            set { _showStartFinish = value; }
        }
        private Color _startFinishLineColor;
        public Color StartFinishLineColor
        {
            get { return _startFinishLineColor; }
            set { _startFinishLineColor = value; }
        }
        private Color _marqueeColor;
        public Color MarqueeColor
        {
            get { return _marqueeColor; }
            set { _marqueeColor = value; }
        }
        public TimescaleState()
        {
            // The tiers are created empty so that TopTier, MiddleTier and BottomTier are not null
            // on a new state.
            _topTier = new ScaleTierSettings();
            _middleTier = new ScaleTierSettings();
            _bottomTier = new ScaleTierSettings();
        }

        /// <summary>
        /// This constructor does not chain to the empty one, because it builds each tier through
        /// the ScaleTierSettings(ScaleTier) copy instead.
        /// </summary>
        public TimescaleState(RenvaLin view)
        {
            // The tier settings come from the view's Timescale, while every flag and color below
            // is read directly from the view.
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
    }

    /// <summary>
    /// A detached copy of one ScaleTier's settings. ZoomState also keeps its tiers in this type.
    /// </summary>
    internal class ScaleTierSettings
    {
        private TimescaleUnits _units;
        public TimescaleUnits Units
        {
            get { return _units; }
            set { _units = value; }
        }

        private int _count;
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        private ScaleLabelAlignment _align;
        public ScaleLabelAlignment Align
        {
            get { return _align; }
            set { _align = value; }
        }

        private ScaleLabelInstant _instant;
        public ScaleLabelInstant Instant
        {
            get { return _instant; }
            set { _instant = value; }
        }

        private string _format;
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        private double _minWidth;
        public double MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; }
        }

        private bool _useFiscalYear;
        public bool UseFiscalYear
        {
            get { return _useFiscalYear; }
            set { _useFiscalYear = value; }
        }

        private bool _visible;
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// Leaves every value at its default: a zero count and width, a null format and false
        /// flags.
        /// </summary>
        public ScaleTierSettings()
        {
        }

        public ScaleTierSettings(ScaleTier tier)
        {
            // All eight values are read from the tier once, so later changes to the tier are not
            // reflected here.
            _units = tier.Units;
            _count = tier.Count;
            _align = tier.Align;
            _instant = tier.Instant;
            _format = tier.Format;
            _minWidth = tier.MinWidth;
            _useFiscalYear = tier.UseFiscalYear;
            _visible = tier.Visible;
        }
    }
}
