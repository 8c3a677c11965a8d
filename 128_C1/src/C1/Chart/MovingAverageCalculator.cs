/*
 * Computes a moving-average series from x/y arrays and caches it in XVals and YVals until
 * ClearCache runs. Changing Type or Period clears that cache and raises PropertyChanged. Calculate
 * returns at once while a cached result exists. Otherwise it numbers the points 0..n-1 when no x
 * values are given, then picks one of four routines by Type. Each routine overwrites the cached
 * arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Chart
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MovingAverageCalculator : INotifyPropertyChanged
	{
		MovingAverageType _type;

		public MovingAverageType Type 
		{
			get { return _type; }
			set 
			{
				if (_type != value)
				{
					_type = value;
					this.ClearCache();
					this.OnPropertyChanged("Type");
				}
			}
		}

		private int _period = 2;

		public int Period 
		{
			get { return _period; }
			set 
			{
				if (_period != value)
				{
					_period = value;
					this.ClearCache();
					this.OnPropertyChanged("Period");
				}
			}
		}

		double[] _xvals;
		double[] _yvals;

		public double[] XVals
		{
			get { return _xvals; }
		}

		public double[] YVals
		{
			get { return _yvals; }
		}

		public void ClearCache()
		{
			_xvals = _yvals = null;
		}

		public void Calculate(double[] xvals, double[] yvals)
		{
			// A cached result wins over new input, so callers must clear the cache before new data
			// takes effect.
			if (_xvals != null && _yvals != null)
				return;

			if (xvals == null && yvals != null)
			{
				// Make up some x-values
				int yCount = yvals.Length;
				xvals = new double[yCount];
				for (int i = 0; i < yCount; i++)
					xvals[i] = i;
			}
			if (xvals != null && yvals != null)
			{
				switch (Type)
				{
					case MovingAverageType.Simple:
						this.CalculateSimple(xvals, yvals);
						break;
					case MovingAverageType.Exponential:
						this.CalculateExponential(xvals, yvals);
						break;
					case MovingAverageType.Weighted:
						this.CalculateWeighted(xvals, yvals);
						break;
					case MovingAverageType.Triangular:
						this.CalculateTriangular(xvals, yvals);
						break;
					// For an unknown Type the cache stays null and the next call tries again.
					default:
						return;
				}
			}
		}

		void CalculateSimple(double[] ox, double[] oy, bool forTMA = false)
		{
			int count = ox.Length;
			int period = this.Period;
			double total = 0;
			var lxvals = new  List<double>();
			var lyvals = new List<double>();

			// calculate values
			for (int i = 0; i < count; i++)
			{
				// This is a running window sum. For period 3 and y = 1,2,3,4, total is 6 at i=2
				// (giving 2) and 10-1=9 at i=3 (giving 3).
				total += oy[i];
				if (i >= period)
					total -= oy[i - period];
				if (i >= period - 1)
				{
					lxvals.Add(ox[i]);
					lyvals.Add(total / period);
				}
				else if (forTMA)
				{
					lxvals.Add(ox[i]);
					lyvals.Add(total / (i + 1));
				}
			}

			_xvals = lxvals.ToArray();
			_yvals = lyvals.ToArray();
		}

		void CalculateWeighted(double[] ox, double[] oy)
		{
			int count = ox.Length;
			int period = this.Period;
			// This is the sum of weights 1..period, e.g. 6 for period 3.
			double wsum = (period * (period + 1)) * 0.5;
			double ds = 0;
			double total = 0;
			var lxvals = new List<double>();
			var lyvals = new List<double>();

			// calculate values
			for (int i = 0; i < count; i++)
			{
				// Calculate uniform denominaotr for row [i]
				if (i > 0)
					ds += oy[i - 1];

				if (i > period)
					ds -= oy[i -  period - 1];

				if (i < period - 1)
				{
					total += (oy[i] * (i + 1));
				}
				else
				{
					// Adding period*y and subtracting ds, the sum of the previous period values,
					// shifts every weight down by one. For y = 1,2,3,4 and period 3, the total
					// goes from 14 to 14+12-6=20.
					total += oy[i] * period;
					if (i > period - 1)
						total -= ds;

					lxvals.Add(ox[i]);
					lyvals.Add(total / wsum);
				}
			}
			_xvals = lxvals.ToArray();
			_yvals = lyvals.ToArray();
		}

		void CalculateExponential(double[] ox, double[] oy)
		{
			int count = ox.Length;
			int period = this.Period;
			double prev = 0;
			var lxvals = new List<double>();
			var lyvals = new List<double>();

			for (int i = 0; i < count; i++)
			{
				// The seed is the mean of the first period-1 values. For period 3 and y = 2,4,6,
				// the seed is 3, and the output at i=2 is 3+0.5*(6-3)=4.5.
				if (i <= period - 2)
				{
					prev += oy[i];
					if (i == period - 2)
						prev /= (period - 1);
				}
				else
				{
					var v = prev + 2.0 / (period + 1.0) * (oy[i] - prev);
					prev = v;

					lxvals.Add(ox[i]);
					lyvals.Add(v);
				}
			}
			_xvals = lxvals.ToArray();
			_yvals = lyvals.ToArray();
		}

		void CalculateTriangular(double[] ox, double[] oy)
		{
			int count;
			int period = this.Period;
			// The simple average with forTMA keeps one value per input, and the second pass
			// averages those values again.
			this.CalculateSimple(ox, oy, true);
			double total = 0;

			var lxvals = new List<double>();
			var lyvals = new List<double>();

			// calculate values
			ox = _xvals;
			oy = _yvals;
			count = ox.Length;

			for (int i = 0; i < count; i++)
			{
				total += oy[i];
				if (i >= period)
					total -= oy[i - period];
				if (i >= period - 1)
				{
					lxvals.Add(ox[i]);
					lyvals.Add(total / period);
				}
			}

			_xvals = lxvals.ToArray();
			_yvals = lyvals.ToArray();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
