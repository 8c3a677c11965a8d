/*
 * NormalCurve stores the visibility and line style of a normal curve drawn with a histogram. Each
 * setter raises PropertyChanged on every assignment, even when the value is unchanged. Through
 * IStyleProvider it supplies its line style, falling back to a stroke width of 2 when none is set.
 * SetStyle creates the line style on demand.
 */
using System.ComponentModel;

using C1.Chart;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a Normal Curve render on Histogram.
    /// </summary>
    public class NormalCurve : C1.Chart.INormalCurve, IStyleProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// May be null; GetStyle then returns a default style with stroke width 2.
        /// </summary>
        private ChartStyle _lineStyle;
        private bool _visible;

        /// <summary>
        /// Gets or sets the visible of Normal Curve.
        /// </summary>
        [C1Description("NormalCurve.Visible", "Gets or sets the visible of Normal Curve")]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // There is no equality check, so assigning the same value still raises
                // PropertyChanged.
                _visible = value;
                OnPropertyChanged("Visible");
            }
        }

        /// <summary>
        /// Gets or sets the style of NormalCurve line.
        /// </summary>
        [C1Description("NormalCurve.LineStyle", "Gets or sets the Curve line style.")]
        public ChartStyle LineStyle
        {
            get
            {
                return _lineStyle;
            }
            set
            {
                // Only replacing the ChartStyle object raises the event; edits made inside the
                // existing object do not.
                _lineStyle = value;
                OnPropertyChanged("LineStyle");
            }
        }

        /// <exclude/>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Skips raising the event when there are no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The name is ignored, and a new _Style is produced on each call.
        /// </summary>
        C1.Chart._Style IStyleProvider.GetStyle(string name)
        {
            if (this.LineStyle != null)
                return this.LineStyle.ToStyle();
            return new ChartStyle(){StrokeWidth = 2}.ToStyle();
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // Assigns the field directly, so filling the style this way raises no PropertyChanged.
            if (_lineStyle == null)
                _lineStyle = new ChartStyle();
            _lineStyle.FromStyle(style);
        }
    }
}
