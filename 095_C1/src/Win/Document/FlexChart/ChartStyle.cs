using System.Drawing;
using C1.Win.Interop;
using System.ComponentModel;

namespace C1.Win.Document.FlexChart
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ChartStyle
	{
		#region Constants

		/// <summary>
		/// The default width is in document units. ToStyle converts it to chart units.
		/// </summary>
		private const double c_DefStrokeWidth = 15;

		#endregion

		#region Fields

		private double _strokeWidth = c_DefStrokeWidth;
		private Color? _strokeColor = null;
		private Color? _fillColor = null;
		private Font _font = null;

		#endregion

		/// <summary>
		/// Unset colors stay null instead of becoming a color, while the stroke width is always
		/// converted through ChartBase.ToChartUnits, including the default.
		/// </summary>
		internal C1.Chart._Style ToStyle()
		{
			C1.Chart._Style style = new C1.Chart._Style();
			style.Font = _font;
			style.Fill = _fillColor == null ? null : (int?)C1Colors.ToArgb(_fillColor.Value);
			style.Stroke = _strokeColor == null ? null : (int?)C1Colors.ToArgb(_strokeColor.Value);
			style.StrokeThickness = ChartBase.ToChartUnits(_strokeWidth);
			return style;
		}

		#region Public methods

		/// <summary>
		/// Stroke color of lines and borders.
		/// </summary>
		public Color? StrokeColor
		{
			get { return _strokeColor; }
			set
			{
				_strokeColor = value;
			}
		}

		/// <summary>
		/// Stroke width of lines and borders.
		/// </summary>
		public double StrokeWidth
		{
			get { return _strokeWidth; }
			set
			{
				_strokeWidth = value;
			}
		}

		/// <summary>
		/// Fill color of all graphical elements.
		/// </summary>
		public Color? FillColor
		{
			get { return _fillColor; }
			set
			{
				_fillColor = value;
			}
		}

		/// <summary>
		/// Font used to display labels.
		/// </summary>
		public Font Font
		{
			get { return _font; }
			set
			{
				_font = value;
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Copies parameters from another instance of <see cref="ChartStyle"/>.
		/// </summary>
		/// <param name="source">The instance from which to copy parameters from.</param>
		public void AssignFrom(ChartStyle source)
		{
			// This is a field-by-field copy. The Font reference is shared, not cloned, so both
			// styles then hold the same Font object. A null source throws NullReferenceException.
			_strokeColor = source._strokeColor;
			_strokeWidth = source._strokeWidth;
			_fillColor = source._fillColor;
			_font = source._font;
		}

		#endregion
	}
}
