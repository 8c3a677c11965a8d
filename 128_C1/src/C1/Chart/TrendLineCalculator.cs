using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Chart
{
	/// <summary>
	/// Calculates trend lines.
	/// </summary>
	public class TrendLineCalculator : INotifyPropertyChanged
	{
		private FitType _fitType;
		private double[] _xvals, _yvals, _coeffs;

		/// <summary>
		/// Initializes a new instance of the <see cref="TrendLineCalculator"/> class.
		/// </summary>
		public TrendLineCalculator()
		{
		}

		/// <summary>
		/// Indicates the default value of the <see cref="FitType"/> property.
		/// </summary>
		public const FitType FitTypeDef = FitType.Linear;
		/// <summary>
		/// Indicates the default value of the <see cref="Order"/> property.
		/// </summary>
		public const int OrderDef = 2;
		/// <summary>
		/// Indicates the default value of the <see cref="SampleCount"/> property.
		/// </summary>
		public const int SampleCountDef = 200;
		/// <summary>
		/// Indicates the default value of the <see cref="MinX"/> and <see cref="MaxX"/> property.
		/// </summary>
		public const double MinxMaxxDef = double.NaN;

		/// <summary>
		/// Gets or sets the type of the trend line equation.
		/// </summary>
		public FitType FitType
		{
			get { return _fitType; }
			set
			{
				if (_fitType != value)
				{
					_fitType = value;
					this.ClearCache();
					this.OnPropertyChanged("FitType");
				}
			}
		}

		int _order = OrderDef;
		/// <summary>
		/// Gets or sets the polynomial order for a polynomal fit.
		/// </summary>
		public int Order
		{
			get { return _order; }
			set
			{
				if (_order != value)
				{
					_order = value;
					this.ClearCache();
					this.OnPropertyChanged("Order");
				}
			}
		}

		int _sampleCount = SampleCountDef;
		/// <summary>
		/// Gets or sets the number of datapoints to calculate for trend line.
		/// </summary>
		public int SampleCount
		{
			get { return _sampleCount; }
			set 
			{
				if (_sampleCount != value)
				{
					_sampleCount = value;
					this.ClearCache();
					this.OnPropertyChanged("SampleCount");
				}
			}
		}

		double _minx = MinxMaxxDef;
		/// <summary>
		/// Gets or sets the minimum X value to calculate the trend line for. If set to Nan,
		/// the minimum of the data is used.
		/// </summary>
		public double MinX
		{
			get { return _minx; }
			set
			{
				if (_minx != value)
				{
					_minx = value;
					this.ClearCache();
					this.OnPropertyChanged("MinX");
				}
			}
		}

		double _maxx = MinxMaxxDef;
		/// <summary>
		/// Gets or sets the maximum X value to calculate the trend line for. If set to Nan,
		/// the maximum of the data is used.
		/// </summary>
		public double MaxX
		{
			get { return _maxx; }
			set
			{
				if (_maxx != value)
				{
					_maxx = value;
					this.ClearCache();
					this.OnPropertyChanged("MaxX");
				}
			}
		}

		/// <summary>
		/// Gets the X values of the calculated trend line.
		/// </summary>
		public double[] XVals
		{
			get { return _xvals; }
		}

		/// <summary>
		/// Gets the Y values of the calculated trend line.
		/// </summary>
		public double[] YVals
		{
			get { return _yvals; }
		}

		/// <summary>
		/// Gets the coefficients of the trend line equation.
		/// </summary>
		public double[] Coeffs
		{
			get { return _coeffs; }
		}

		/// <summary>
		/// Clears all cached values and results.
		/// </summary>
		public void ClearCache()
		{
			_xvals = _yvals = _coeffs = null;
		}

		/// <summary>
		/// Calculates the trend line.
		/// </summary>
		/// <param name="xvals">The X values.</param>
		/// <param name="yvals">The Y values.</param>
		/// <returns>true if the calculation succeeded; false otherwise.</returns>
		public bool Calculate(double[] xvals, double[] yvals)
		{
			// A non-null result means the last calculation is still current, so the inputs are
			// ignored until a property setter or ClearCache resets it.
			if (_xvals != null && _yvals != null)
				return true;

			// Calculate trendline
			if (xvals == null && yvals != null)
			{
				// Make up some x-values
				int yCount = yvals.Length;
				// Without X values the points are placed at their indices 0, 1, 2 and so on.
				xvals = new double[yCount];
				for (int i = 0; i < yCount; i++)
					xvals[i] = i;
			}
			if (xvals != null && yvals != null)
			{
				double calculationMinX = this.MinX;
				double calculationMaxX = this.MaxX;
				var fitType = _fitType;
				if (fitType == FitType.AverageX || fitType == FitType.AverageY
					|| fitType == FitType.MinX || fitType == FitType.MinY
					|| fitType == FitType.MaxX || fitType == FitType.MaxY)
				{
					// The simple fits fill the result arrays here and skip the least squares pass.
					return this.CalculateSimple(xvals, yvals);
				}
				// Only the shorter of the two arrays is read, so surplus values in the longer one
				// are ignored.
				int count = Math.Min(xvals.Length, yvals.Length);

				var lxvals = new List<double>();
				var lyvals = new List<double>();

				double minX = double.MaxValue;
				double maxX = double.MinValue;
				for (int i = 0; i < count; i++)
				{
					// Points rejected by DataUtils.IsValid are dropped before fitting and do not
					// widen the data range.
					if (DataUtils.IsValid(xvals[i], yvals[i]))
					{
						lxvals.Add(xvals[i]);
						if (xvals[i] < minX)
							minX = xvals[i];
						if (xvals[i] > maxX)
							maxX = xvals[i];
						lyvals.Add(yvals[i]);
					}
				}
				xvals = lxvals.ToArray();
				yvals = lyvals.ToArray();
				count = xvals.Length;

				// solve r for trend line function and coefficients
				int order = Math.Min(_order + 1, count);
				// A SampleCount of 200 gives 199 samples, and anything below 2 gives 1.
				int samples = Math.Max(_sampleCount - 1, 1);
				_coeffs = new double[order];

				// On failure the method returns before _xvals and _yvals are assigned, so the
				// cache stays empty and the next call tries again.
				if (!LeastSquaresMethod.SolveLeastSquares(count, xvals, yvals, order, _coeffs, fitType, false))
				{
					return false;
				}

				// range calculation
				if (!double.IsNaN(calculationMinX))
					minX = calculationMinX;
				if (!double.IsNaN(calculationMaxX))
					maxX = calculationMaxX;
				// With one sample the divisor is zero, so step is infinite or NaN, and only x =
				// minX at i = 0 is evaluated.
				var step = (maxX - minX) / (samples - 1);
				_xvals = new double[samples];
				_yvals = new double[samples];

				for (int i = 0; i < samples; i++)
				{
					// calculate trendline
					var x = minX + step * i;
					var y = LeastSquaresMethod.Aproximate(fitType, _coeffs, x);
					_xvals[i] = x;
					_yvals[i] = y;
				}
			}
			return true;
		}

		private bool CalculateSimple(double[] xvals, double[] yvals)
		{
			// Returns false when no point is valid, and the result arrays are then left untouched.
			int count = Math.Min(xvals.Length, yvals.Length);
			var fitType = _fitType;

			double minx = double.MaxValue;
			double maxx = double.MinValue;
			double miny = double.MaxValue;
			double maxy = double.MinValue;
			double averageX = 0;
			double averageY = 0;
			int validCount = 0;
			for (int i = 0; i < count; i++)
			{
				var x = xvals[i];
				var y = yvals[i];
				if (DataUtils.IsValid(x, y))
				{
					if (x < minx)
						minx = x;
					if (x > maxx)
						maxx = x;
					averageX += x;
					if (y < miny)
						miny = y;
					if (y > maxy)
						maxy = y;
					averageY += y;
					validCount++;
				}
			}
			if (validCount == 0)
				return false;

			averageX /= validCount;
			averageY /= validCount;

			_xvals = new double[2];
			_yvals = new double[2];

			// Each simple fit is a two-point segment. The Min, Max and Average X fits give a
			// vertical line spanning the Y range, and the Y fits give a horizontal line spanning
			// the X range.
			switch (fitType)
			{
				case FitType.MinX:
					_xvals[0] = minx;
					_xvals[1] = minx;
					_yvals[0] = miny;
					_yvals[1] = maxy;
					break;
				case FitType.MaxX:
					_xvals[0] = maxx;
					_xvals[1] = maxx;
					_yvals[0] = miny;
					_yvals[1] = maxy;
					break;
				case FitType.MinY:
					_xvals[0] = minx;
					_xvals[1] = maxx;
					_yvals[0] = miny;
					_yvals[1] = miny;
					break;
				case FitType.MaxY:
					_xvals[0] = minx;
					_xvals[1] = maxx;
					_yvals[0] = maxy;
					_yvals[1] = maxy;
					break;
				case FitType.AverageX:
					_xvals[0] = averageX;
					_xvals[1] = averageX;
					_yvals[0] = miny;
					_yvals[1] = maxy;
					break;
				case FitType.AverageY:
					_xvals[0] = minx;
					_xvals[1] = maxx;
					_yvals[0] = averageY;
					_yvals[1] = averageY;
					break;
			}
			return true;
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

	}
}
