using System.Windows;

using C1.Chart;

namespace BELVIVAN.Chart
{
	/// <summary>
	/// Represents a normal distribution curve to be shown on the top of <see cref="BELVIVAN.Chart.Histogram" />.
	/// </summary>
	public class NormalCurve : DependencyObject, INormalCurve, IStyleProvider
	{
        /// <summary>
        /// Identifies the <see cref="Visible" /> dependency property.
        /// </summary>
		public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
			"Visible", typeof(bool), typeof(NormalCurve), new PropertyMetadata(false));
        /// <summary>
        /// Identifies the <see cref="LineStyle" /> dependency property.
        /// </summary>
		public static readonly DependencyProperty LineStyleProperty = DependencyProperty.Register(
			"LineStyle", typeof(ChartStyle), typeof(NormalCurve), new PropertyMetadata());

        /// <summary>
        /// Represents whether you want to draw a normal distribution curve on top of your histogram.
        /// The default value is <c>false</c>.
        /// </summary>
		public bool Visible
		{
			// Defaults to false. Only the CLR setters raise PropertyChanged, so changes made
			// through bindings or SetValue do not notify the Histogram.
			get { return (bool)GetValue(VisibleProperty); }
			set {
				SetValue(VisibleProperty, value);
				// Raised even when the value is unchanged, and each raise redraws the owning
				// Histogram.
				OnPropertyChanged("Visible");
			}
		}
        /// <summary>
        /// Gets or sets the chart style used to draw the curve.
        /// </summary>
		public ChartStyle LineStyle
		{
			get { return (ChartStyle)GetValue(LineStyleProperty); }
			set {
				SetValue(LineStyleProperty, value);
				OnPropertyChanged("LineStyle");
			}
		}
        _Style IStyleProvider.GetStyle(string name)
        {
            if (LineStyle != null)
            {
                return LineStyle.ToStyle();
            }
            // Falls back to a new style with a stroke thickness of 2 when no LineStyle is set.
            return new ChartStyle() { StrokeThickness = 2 }.ToStyle();
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // Replaces LineStyle through its setter, which also raises PropertyChanged.
            LineStyle = new ChartStyle(style);
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        internal void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
