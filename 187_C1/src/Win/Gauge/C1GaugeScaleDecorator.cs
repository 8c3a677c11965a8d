/*
 * Computes the lists of scale values at which a gauge decorator places its marks or labels, and
 * holds the spacing settings that drive that computation. The settings are read from and written
 * to XML with matching defaults, copied field by field between decorators, and checked by the
 * property setters, which call Redraw when a value changes. GenerateValues spaces values by a
 * value Interval, either uniform, geometric or logarithmic with subdivisions, and can skip any
 * value within Owner.ValueResolution of one already in a shared test list. GenerateRadialValues
 * and GenerateLinearValues instead space values by a drawn distance along an arc or a straight
 * track, then map each position back to a value. In each generator a positive spacing anchors the
 * grid at the low end of the scale and any other spacing at the high end, while ShowIrregularFrom
 * and ShowIrregularTo add the exact range ends and pull the range in so regular values do not
 * crowd them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;

using C1.Win.Gauge.Localization;
using C1.Framework;

namespace C1.Win.Gauge
{
	///<summary>
	///Base class for UI decorators that need internal scaling magic.
	///</summary>
	public abstract class C1GaugeScaleDecorator : C1GaugeMultivalueDecorator
	{
		/// <summary>
		/// NaN until set. GenerateValues sends positive values to the forward generators and all
		/// others to the inverse ones, which use the absolute value.
		/// </summary>
		private double _interval = double.NaN;
		/// <summary>
		/// In the plain generators this is the ratio between consecutive gaps, so 1 gives uniform
		/// spacing. In the log generators its integer part is the number of equal slices each
		/// interval step is cut into.
		/// </summary>
		private double _intervalCoeff = 1;
		/// <summary>
		/// Stored, persisted and copied here; the radial and linear generators take their width as
		/// a parameter instead.
		/// </summary>
		private double _intervalWidth = double.NaN;
		/// <summary>
		/// Minimum spacing. It sets the gap left after an irregular end (Step, StepLog) and skips
		/// geometric gaps or log subdivisions narrower than it.
		/// </summary>
		private double _resolution;
		private int _sequenceNo;
		private bool _showIrregularFrom;
		private bool _showIrregularTo;

		internal override void LoadAttributes( XmlNode node )
		{
			base.LoadAttributes( node );

			// Values pass through the property setters, so an invalid attribute (a zero interval,
			// a non-positive coefficient, a negative resolution, a sequence number below -1) is
			// ignored and the current value stays.
			Interval = XmlUtil.Read( node, "interval", double.NaN );
			IntervalCoeff = XmlUtil.Read( node, "intervalCoeff", 1d );
			IntervalWidth = XmlUtil.Read( node, "intervalWidth", double.NaN );
			Resolution = XmlUtil.Read( node, "resolution", 0d );
			ShowIrregularFrom = XmlUtil.Read( node, "showIrregularFrom", false );
			ShowIrregularTo = XmlUtil.Read( node, "showIrregularTo", false );
			SequenceNo = XmlUtil.Read( node, "sequenceNo", 0 );
		}

		internal override void SaveAttributes( XmlWriter writer )
		{
			base.SaveAttributes( writer );

			// The default passed for each attribute matches the one in LoadAttributes, so a save
			// followed by a load gives back the same settings.
			XmlUtil.Write( writer, "interval", Interval, double.NaN );
			XmlUtil.Write( writer, "intervalCoeff", IntervalCoeff, 1d );
			XmlUtil.Write( writer, "intervalWidth", IntervalWidth, double.NaN );
			XmlUtil.Write( writer, "resolution", Resolution, 0d );
			XmlUtil.Write( writer, "showIrregularFrom", ShowIrregularFrom, false );
			XmlUtil.Write( writer, "showIrregularTo", ShowIrregularTo, false );
			XmlUtil.Write( writer, "sequenceNo", SequenceNo, 0 );
		}

		internal override void CopySettingsFrom( C1GaugeDecorator d )
		{
			base.CopySettingsFrom( d );

			// The cast throws if d is another decorator type. Fields are assigned directly, which
			// skips the setters' range checks and their Redraw calls.
			C1GaugeScaleDecorator sd = ( C1GaugeScaleDecorator )d;

			_interval = sd._interval;
			_intervalCoeff = sd._intervalCoeff;
			_intervalWidth = sd._intervalWidth;
			_resolution = sd._resolution;
			_showIrregularFrom = sd._showIrregularFrom;
			_showIrregularTo = sd._showIrregularTo;
			_sequenceNo = sd._sequenceNo;
		}

		///<summary>
		///Value interval to draw each mark or label.
		///</summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeScaleDecorator.Interval", "Value interval to draw each mark or label.")]
		[DefaultValue(double.NaN)]
		public double Interval
		{
			get
			{
				return _interval;
			}
			set
			{
				// Equals is used instead of != because NaN != NaN is true, and that would redraw
				// on every assignment of NaN. A zero value is silently ignored.
				if ( !_interval.Equals( value ) && value != 0 )
				{
					_interval = value;
					Redraw();
				}
			}
		}

		///<summary>
		///Specifies the multiplier for the value interval (or the number of subintervals for 
		///logarithmic scale).
		///</summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeScaleDecorator.IntervalCoeff", "Specifies the multiplier for the value interval (or the number of subintervals for logarithmic scale).")]
		[DefaultValue(1d)]
		public double IntervalCoeff
		{
			get
			{
				return _intervalCoeff;
			}
			set
			{
				// Only positive values are accepted; the geometric case takes Math.Log of this
				// value.
				if ( _intervalCoeff != value && value > 0 )
				{
					_intervalCoeff = value;
					Redraw();
				}
			}
		}

		///<summary>
		///Specifies the logical distance between tick marks or labels.
		///</summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeScaleDecorator.IntervalWidth", "Specifies the logical distance between tick marks or labels.")]
		[DefaultValue(double.NaN)]
		public double IntervalWidth
		{
			get
			{
				return _intervalWidth;
			}
			set
			{
				// Equals keeps a repeated NaN assignment from counting as a change; zero is
				// ignored.
				if ( !_intervalWidth.Equals( value ) && value != 0 )
				{
					_intervalWidth = value;
					Redraw();
				}
			}
		}

		///<summary>
		///Specifies the minimum displayed value interval if the scale is nonuniform.
		///</summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeScaleDecorator.Resolution", "Specifies the minimum displayed value interval if the scale is nonuniform.")]
		[DefaultValue(0d)]
		public double Resolution
		{
			get
			{
				return _resolution;
			}
			set
			{
				// Negative values are ignored.
				if ( _resolution != value && value >= 0 )
				{
					_resolution = value;
					Redraw();
				}
			}
		}

		///<summary>
		///Indicates if the From 
		///value should appear even if it doesn't conform with the specified interval.
		///</summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeScaleDecorator.ShowIrregularFrom", "Indicates if the From value should appear even if it doesn't conform with the specified interval.")]
		[DefaultValue(false)]
		public bool ShowIrregularFrom
		{
			get
			{
				return _showIrregularFrom;
			}
			set
			{
				if ( _showIrregularFrom != value )
				{
					_showIrregularFrom = value;
					Redraw();
				}
			}
		}

		///<summary>
		///Indicates if the To value should appear even if it doesn't conform with the specified interval.
		///</summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeScaleDecorator.ShowIrregularTo", "Indicates if the To value should appear even if it doesn't conform with the specified interval.")]
		[DefaultValue(false)]
		public bool ShowIrregularTo
		{
			get
			{
				return _showIrregularTo;
			}
			set
			{
				if ( _showIrregularTo != value )
				{
					_showIrregularTo = value;
					Redraw();
				}
			}
		}

		///<summary>
		///Specifies the sequence number (set to -1 to ignore the order of this decorator).
		///</summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeScaleDecorator.SequenceNo", "Specifies the sequence number (set to -1 to ignore the order of this decorator).")]
		[DefaultValue(0)]
		public int SequenceNo
		{
			get
			{
				return _sequenceNo;
			}
			set
			{
				// Values below -1 are ignored.
				if ( _sequenceNo != value && value >= -1 )
				{
					_sequenceNo = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// With no test list every value is kept. Otherwise the value is dropped if it lies within
		/// Owner.ValueResolution of any entry, and a kept value goes into both lists, so decorators
		/// sharing one test list never repeat a value. Example: resolution 0.001 and test list {10}
		/// means 10.0005 is dropped and 10.01 is kept.
		/// </summary>
		private void AddValue( List<double> testList, List<double> values, double value )
		{
			if ( testList == null )
			{
				values.Add( value );
				return;
			}

			double vres = Owner.ValueResolution;

			for ( int i = 0; i < testList.Count; i++ )
			{
				// Linear scan over the whole test list, so the cost grows with the number of
				// values already placed.
				if ( Math.Abs( testList[ i ] - value ) <= vres )
				{
					return;
				}
			}

			values.Add( value );
			testList.Add( value );
		}

		/// <summary>
		/// Log-scale version of AddValue. Natural logs are compared, so the tolerance is relative:
		/// with a resolution of 0.001, 100.05 is dropped next to 100 because ln(1.0005) is about
		/// 0.0005.
		/// </summary>
		private void AddLogValue( List<double> testList, List<double> values, double value )
		{
			if ( testList == null )
			{
				values.Add( value );
				return;
			}

			double vres = Owner.ValueResolution;
			// The test list stores logarithms in this mode, so it holds different quantities from
			// a list filled by AddValue.
			double log = Math.Log( value );

			for ( int i = 0; i < testList.Count; i++ )
			{
				if ( Math.Abs( testList[ i ] - log ) <= vres )
				{
					return;
				}
			}

			values.Add( value );
			testList.Add( log );
		}

		/// <summary>
		/// Tolerance for floating-point comparisons: 1e-11 of the larger end magnitude when from
		/// &lt; to, else an absolute 1e-11. Example: from -50 and to 200 give 2e-9.
		/// </summary>
		private static double GetPrecision( double from, double to )
		{
			if ( from < to )
			{
				return Math.Max( Math.Abs( from ), Math.Abs( to ) ) * 0.00000000001;
			}
			return 0.00000000001;
		}

		/// <summary>
		/// Gap left between an irregular end and the first regular value: the largest of
		/// Resolution, Owner.ValueResolution and the rounding tolerance.
		/// </summary>
		private double Step( double precision )
		{
			return Math.Max( Math.Max( Resolution, Owner.ValueResolution ), precision );
		}

		/// <summary>
		/// Moves value upward in log space by at least Resolution, measured in powers of the base;
		/// multiplying by logLogBase converts that to natural-log units. Example: base 10,
		/// Resolution 0.1 and a tiny ValueResolution move 100 to about 125.9. The 1.00000000001
		/// factor guarantees a real increase.
		/// </summary>
		private double StepLog( double value, double logLogBase )
		{
			double min = Math.Max( Resolution * logLogBase, Owner.ValueResolution );
			return Math.Max( Math.Exp( Math.Log( value ) + min ), value * 1.00000000001 );
		}

		/// <summary>
		/// Downward mirror of StepLog; with the same settings 100 becomes about 79.4.
		/// </summary>
		private double StepBackLog( double value, double logLogBase )
		{
			double min = Math.Max( Resolution * logLogBase, Owner.ValueResolution );
			return Math.Min( Math.Exp( Math.Log( value ) - min ), value * 0.99999999999 );
		}

		/// <summary>
		/// Adds only the irregular end values, with no regular grid. After from is added, scaleFrom
		/// moves one step past it, so a to that falls within that step is not added as well.
		/// </summary>
		internal void AddEnds( List<double> testList, List<double> values, double from, double to,
			double scaleFrom, double scaleTo )
		{
			if ( ShowIrregularFrom && ( scaleFrom <= from ) && ( from <= scaleTo ) )
			{
				if ( Owner.IsLogarithmic )
				{
					AddLogValue( testList, values, from );
					scaleFrom = StepLog( from, Math.Log( Owner.LogarithmicBase ) );
				}
				else
				{
					AddValue( testList, values, from );
					// The pushed-up scaleFrom is used only by the ShowIrregularTo test below.
					scaleFrom = Step( GetPrecision( from, to ) ) + from;
				}
			}

			if ( ShowIrregularTo && ( scaleFrom <= to ) && ( to <= scaleTo ) )
			{
				if ( Owner.IsLogarithmic )
				{
					AddLogValue( testList, values, to );
				}
				else
				{
					AddValue( testList, values, to );
				}
			}
		}

		internal void GenerateValues( List<double> testList, List<double> values, double from, double to, 
			double scaleFrom, double scaleTo )
		{
			// A range that lies wholly outside the scale produces nothing.
			if ( to < scaleFrom || from > scaleTo )
			{
				return;
			}

			// The scale type and the sign of Interval choose among the four generators.
			if ( !Owner.IsLogarithmic )
			{
				if ( Interval > 0 )
				{
					GeneratePlaneValues( testList, values, from, to, scaleFrom, scaleTo );
				}
				else
				{
					GeneratePlaneValuesInv( testList, values, from, to, scaleFrom, scaleTo );
				}
			}
			else
			{
				if ( Interval > 0 )
				{
					GenerateLogValues( testList, values, from, to, scaleFrom, scaleTo );
				}
				else
				{
					GenerateLogValuesInv( testList, values, from, to, scaleFrom, scaleTo );
				}
			}
		}

		/// <summary>
		/// Emits values in ascending order: the irregular from first, then the regular grid, then
		/// the irregular to.
		/// </summary>
		private void GeneratePlaneValues( List<double> testList, List<double> values, double from, 
			double to, double scaleFrom, double scaleTo )
		{
			int nI;

			double interval = Interval;
			double coeff = IntervalCoeff;
			double precision = GetPrecision( from, to );

			// From moves up one Step past the added irregular value so the grid cannot place a
			// near-duplicate beside it. If nothing remains of the range, only that value is
			// emitted.
			if ( ShowIrregularFrom && ( scaleFrom <= from ) )
			{
				AddValue( testList, values, from );
				from += Step( precision );
				if ( from > scaleTo || from > to )
				{
					return;
				}
			}

			double irTo = double.NaN;

			// The irregular to is held back and added last so the list stays ascending; to shrinks
			// by one Step for the same reason as from.
			if ( ShowIrregularTo && ( to <= scaleTo ) )
			{
				irTo = to;
				to -= Step( precision );
				if ( to < scaleFrom || to < from )
				{
					AddValue( testList, values, irTo );
					return;
				}
			}

			// Half the tolerance serves as slack when testing grid values against the range ends.
			precision *= 0.5;
			double scaleSpan = scaleTo - scaleFrom;
			// Uniform spacing is used when the coefficient is 1, or when it is below 1 and
			// interval/(1-coeff), the total length the shrinking gaps can cover, is shorter than
			// the scale span. Otherwise spacing is geometric.
			if ( coeff == 1 || ( coeff < 1 && interval / ( 1 - coeff ) < scaleSpan ) )
			{
				// simple case
				if ( scaleFrom < from )
				{
					// Snaps the start onto the grid anchored at scaleFrom. Example: scaleFrom 0,
					// from 3.2 and interval 2 give ceiling(1.6) = 2, so the start is 4.
					scaleFrom += Math.Ceiling( ( from - scaleFrom ) / interval ) * interval;
				}
				if ( scaleTo < to )
				{
					to = scaleTo;
				}
				if ( scaleFrom <= to + precision )
				{
					// Continuing the example with to 9: (9-4)/2 = 2.5 truncates to 2, so 4, 6 and
					// 8 are emitted.
					nI = ( int )( ( to - scaleFrom ) / interval );
					for ( int i = 0; i <= nI; i++ )
					{
						AddValue( testList, values, interval * i + scaleFrom );
					}
				}
			}
			else
			{
				// complex case
				if ( from <= scaleFrom )
				{
					AddValue( testList, values, scaleFrom );
				}
				double coeffMin = coeff - 1;
				// The i-th value is scaleFrom plus the sum of the first i gaps interval,
				// interval*coeff, and so on, which is interval*(coeff^i-1)/(coeff-1). nI is the
				// largest i whose sum fits the span. Example: interval 1, coeff 2 and span 10 give
				// ln 11 / ln 2 = 3.46, so nI is 3 and the offsets are 1, 3 and 7.
				nI = ( int )( Math.Log( scaleSpan * coeffMin / interval + 1 ) / Math.Log( coeff ) );
				for ( int i = 1; i <= nI; i++ )
				{
					double wd = Math.Pow( coeff, i - 1 ) * interval;
					// wd is the width of the i-th gap; values reached through a gap narrower than
					// Resolution are skipped.
					if ( wd >= Resolution )
					{
						double nx = ( wd * coeff - interval ) / coeffMin + scaleFrom;
						// Values rise with i, so once one passes to, every later one does too.
						if ( nx > to + precision )
						{
							break;
						}
						if ( nx >= from - precision )
						{
							AddValue( testList, values, nx );
						}
					}
				}
			}

			// Added last to keep ascending order.
			if ( !double.IsNaN( irTo ) )
			{
				AddValue( testList, values, irTo );
			}
		}

		/// <summary>
		/// Mirror of GeneratePlaneValues with the grid anchored at scaleTo and counted downward,
		/// yet emitted in ascending order. The irregular to is handled first so its trimmed range
		/// limits the irregular from test, and it is kept in irFrom until the end.
		/// </summary>
		private void GeneratePlaneValuesInv( List<double> testList, List<double> values, double from, 
			double to, double scaleFrom, double scaleTo )
		{
			int nI;

			double interval = Math.Abs( Interval );
			double coeff = IntervalCoeff;
			double precision = GetPrecision( from, to );

			double irFrom = double.NaN;

			// If trimming to empties the range, only the irregular to value is emitted.
			if ( ShowIrregularTo && ( to <= scaleTo ) )
			{
				irFrom = to;
				to -= Step( precision );
				if ( to < scaleFrom || to < from )
				{
					AddValue( testList, values, irFrom );
					return;
				}
			}

			if ( ShowIrregularFrom && ( scaleFrom <= from ) )
			{
				AddValue( testList, values, from );
				from += Step( precision );
				if ( from > scaleTo || from > to )
				{
					if ( !double.IsNaN( irFrom ) )
					{
						AddValue( testList, values, irFrom );
					}
					return;
				}
			}

			precision *= 0.5;
			double scaleSpan = scaleTo - scaleFrom;
			if ( coeff == 1 || ( coeff < 1 && interval / ( 1 - coeff ) < scaleSpan ) )
			{
				// simple case
				if ( scaleFrom > from )
				{
					from = scaleFrom;
				}
				if ( scaleTo > to )
				{
					// Snaps the top of the range onto the grid anchored at scaleTo. Example:
					// scaleTo 10, to 6.5 and interval 2 give ceiling(1.75) = 2, so the top becomes
					// 6.
					scaleTo -= Math.Ceiling( ( scaleTo - to ) / interval ) * interval;
				}
				if ( scaleTo >= from - precision )
				{
					nI = ( int )( ( scaleTo - from ) / interval );
					// Counting i down emits ascending values; in the example with from 1, nI = 2
					// yields 2, 4 and 6.
					for ( int i = nI; i >= 0; i-- )
					{
						AddValue( testList, values, scaleTo - interval * i );
					}
				} 
			}
			else
			{
				// complex case
				double coeffMin = coeff - 1;
				// Same geometric sum as the forward case but measured down from scaleTo. i runs
				// downward so the emitted values rise.
				nI = ( int )( Math.Log( scaleSpan * coeffMin / interval + 1 ) / Math.Log( coeff ) );
				for ( int i = nI; i >= 1; i-- )
				{
					double wd = Math.Pow( coeff, i - 1 ) * interval;
					if ( wd >= Resolution )
					{
						double nx = scaleTo - ( wd * coeff - interval ) / coeffMin;
						if ( nx >= from - precision && nx <= to + precision )
						{
							AddValue( testList, values, nx );
						}
					}
				}

				// scaleTo itself comes last because every geometric value lies below it.
				if ( to >= scaleTo )
				{
					AddValue( testList, values, scaleTo );
				}
			}

			if ( !double.IsNaN( irFrom ) )
			{
				AddValue( testList, values, irFrom );
			}
		}

		/// <summary>
		/// Emits base powers spaced Interval exponents apart, starting from the whole exponent at
		/// or below scaleFrom, plus the equal subdivisions between them, all filtered to the range.
		/// </summary>
		private void GenerateLogValues( List<double> testList, List<double> values, double from,
			double to, double scaleFrom, double scaleTo )
		{
			double interval = Interval;
			double coeff = IntervalCoeff;
			double logBase = Owner.LogarithmicBase;
			double logLogBase = Math.Log( logBase );

			if ( ShowIrregularFrom && ( scaleFrom <= from ) )
			{
				AddLogValue( testList, values, from );
				from = StepLog( from, logLogBase );
				if ( from > scaleTo || from > to )
				{
					return;
				}
			}

			double irTo = double.NaN;

			if ( ShowIrregularTo && ( to <= scaleTo ) )
			{
				irTo = to;
				to = StepBackLog( to, logLogBase );
				if ( to < scaleFrom || to < from )
				{
					AddLogValue( testList, values, irTo );
					return;
				}
			}

			// Example: base 10, scaleFrom 2, scaleTo 500 and interval 1 give logStart 0 and
			// ceiling(log10 500) = 3, so i2 is 3 and the candidates are 1, 10, 100 and 1000.
			double logStart = Math.Floor( Math.Log( scaleFrom ) / logLogBase );
			int i2 = ( int )Math.Ceiling( ( Math.Ceiling( Math.Log( scaleTo ) / logLogBase ) - logStart ) / interval );

			// Widens the range by a relative 5e-12 so powers computed with Math.Pow that land a
			// hair outside an end still count.
			from *= 0.999999999995;
			to *= 1.000000000005;

			double rt = Math.Pow( logBase, logStart );
			for ( int i = 1; i <= i2; i++ )
			{
				double left = rt;
				rt = Math.Pow( logBase, interval * i + logStart );
				if ( left >= from && left <= to )
				{
					AddLogValue( testList, values, left );
				}
				// Splits each step into coeff equal linear slices. Example: coeff 5 between 10 and
				// 100 gives di 18 and candidates 28, 46, 64 and 82.
				if ( coeff > 1 && rt > from )
				{
					double last = Math.Log( left ) / logLogBase;
					double di = ( rt - left ) / coeff;
					// A fractional coefficient is truncated, so 2.5 gives one interior point at
					// the middle of the step.
					int jmax = ( int )coeff;
					for ( int j = 1; j < jmax; j++ )
					{
						double prevLast = last;
						double yx = di * j + left;
						last = Math.Log( yx ) / logLogBase;
						// A candidate is skipped when its base-log distance from the previous
						// candidate, whether added or not, is below Resolution.
						if ( last - prevLast >= Resolution && yx >= from && yx <= to )
						{
							AddLogValue( testList, values, yx );
						}
					}
				}
			}

			// The loop adds only the left end of each step, so the top of the last step is checked
			// here.
			if ( rt >= from && rt <= to )
			{
				AddLogValue( testList, values, rt );
			}

			if ( !double.IsNaN( irTo ) )
			{
				AddLogValue( testList, values, irTo );
			}
		}

		/// <summary>
		/// Same as GenerateLogValues except the power grid is anchored at the ceiling exponent of
		/// scaleTo instead of the floor exponent of scaleFrom, and the irregular to is handled
		/// first.
		/// </summary>
		private void GenerateLogValuesInv( List<double> testList, List<double> values, double from, 
			double to, double scaleFrom, double scaleTo )
		{
			double interval = Math.Abs( Interval );
			double coeff = IntervalCoeff;
			double logBase = Owner.LogarithmicBase;
			double logLogBase = Math.Log( logBase );

			double irFrom = double.NaN;

			if ( ShowIrregularTo && ( to <= scaleTo ) )
			{
				irFrom = to;
				to = StepBackLog( to, logLogBase );
				if ( to < scaleFrom || to < from )
				{
					AddLogValue( testList, values, irFrom );
					return;
				}
			}

			if ( ShowIrregularFrom && ( scaleFrom <= from ) )
			{
				AddLogValue( testList, values, from );
				from = StepLog( from, logLogBase );
				if ( from > scaleTo || from > to )
				{
					if ( !double.IsNaN( irFrom ) )
					{
						AddLogValue( testList, values, irFrom );
					}
					return;
				}
			}

			// Both end exponents are rounded outward to whole values.
			double logStart = Math.Floor( Math.Log( scaleFrom ) / logLogBase );
			double logEnd = Math.Ceiling( Math.Log( scaleTo ) / logLogBase );
			int i2 = ( int )Math.Ceiling( ( logEnd - logStart ) / interval );

			from *= 0.999999999995;
			to *= 1.000000000005;

			// Starts at or below logStart and walks upward as i falls. Example: base 10, logEnd 3,
			// interval 2 and logStart 0 give i2 = 2 and points 0.1, 10 and 1000.
			double rt = Math.Pow( logBase, logEnd - interval * i2 );
			for ( int i = i2 - 1; i >= 0; i-- )
			{
				double left = rt;
				rt = Math.Pow( logBase, logEnd - interval * i );
				if ( left >= from && left <= to )
				{
					AddLogValue( testList, values, left );
				}
				if ( coeff > 1 && rt > from )
				{
					double last = Math.Log( left ) / logLogBase;
					double di = ( rt - left ) / coeff;
					int jmax = ( int )coeff;
					for ( int j = 1; j < jmax; j++ )
					{
						double prevLast = last;
						double yx = di * j + left;
						last = Math.Log( yx ) / logLogBase;
						if ( last - prevLast >= Resolution && yx >= from && yx <= to )
						{
							AddLogValue( testList, values, yx );
						}
					}
				}
			}

			if ( rt >= from && rt <= to )
			{
				AddLogValue( testList, values, rt );
			}

			if ( !double.IsNaN( irFrom ) )
			{
				AddLogValue( testList, values, irFrom );
			}
		}

		/// <summary>
		/// Spaces values by arc length rather than value. Values go straight into the list with no
		/// duplicate test, irregular ends included. The sign of intervalWidth picks the anchor end
		/// and the order in which the irregular ends are trimmed.
		/// </summary>
		internal void GenerateRadialValues( List<double> values, double from, double to,
			double scaleFrom, double scaleTo,
			double startLocation, double endLocation, double intervalWidth, double sweepAngle )
		{
			if ( to < scaleFrom || from > scaleTo )
			{
				return;
			}

			bool log = false;
			double min = Owner.Minimum;
			double max = Owner.Maximum;
			// Swapping lets a reversed Minimum and Maximum produce the same arc mapping.
			if ( min > max )
			{
				GaugeUtil.Swap( ref min, ref max );
			}

			double irFrom = double.NaN;
			double irTo = double.NaN;

			double sweepLocation;

			// On a log scale the ends are trimmed on the raw values, then everything moves to
			// natural logs, and the helpers convert each result back with Exp.
			if ( Owner.IsLogarithmic )
			{
				double logLogBase = Math.Log( Owner.LogarithmicBase );
				if ( intervalWidth > 0 )
				{
					if ( ShowIrregularFrom && ( scaleFrom <= from ) )
					{
						irFrom = from;
						from = StepLog( from, logLogBase );
						if ( from > scaleTo || from > to )
						{
							values.Add( irFrom );
							return;
						}
					}

					if ( ShowIrregularTo && ( to <= scaleTo ) )
					{
						irTo = to;
						to = StepBackLog( to, logLogBase );
						if ( to < scaleFrom || to < from )
						{
							if ( !double.IsNaN( irFrom ) )
							{
								values.Add( irFrom );
							}
							values.Add( irTo );
							return;
						}
					}
				}
				else
				{
					if ( ShowIrregularTo && ( to <= scaleTo ) )
					{
						irTo = to;
						to = StepBackLog( to, logLogBase );
						if ( to < scaleFrom || to < from )
						{
							values.Add( irTo );
							return;
						}
					}

					if ( ShowIrregularFrom && ( scaleFrom <= from ) )
					{
						irFrom = from;
						from = StepLog( from, logLogBase );
						if ( from > scaleTo || from > to )
						{
							values.Add( irFrom );
							if ( !double.IsNaN( irTo ) )
							{
								values.Add( irTo );
							}
							return;
						}
					}
				}

				min = Math.Log( min );
				max = Math.Log( max );
				from = Math.Log( from );
				to = Math.Log( to );
				scaleFrom = Math.Log( scaleFrom );
				scaleTo = Math.Log( scaleTo );
				log = true;
			}
			else
			{
				double precision = GetPrecision( from, to );

				if ( intervalWidth > 0 )
				{
					if ( ShowIrregularFrom && ( scaleFrom <= from ) )
					{
						irFrom = from;
						from += Step( precision );
						if ( from > scaleTo || from > to )
						{
							values.Add( irFrom );
							return;
						}
					}

					if ( ShowIrregularTo && ( to <= scaleTo ) )
					{
						irTo = to;
						to -= Step( precision );
						if ( to < scaleFrom || to < from )
						{
							if ( !double.IsNaN( irFrom ) )
							{
								values.Add( irFrom );
							}
							values.Add( irTo );
							return;
						}
					}
				}
				else
				{
					if ( ShowIrregularTo && ( to <= scaleTo ) )
					{
						irTo = to;
						to -= Step( precision );
						if ( to < scaleFrom || to < from )
						{
							values.Add( irTo );
							return;
						}
					}

					if ( ShowIrregularFrom && ( scaleFrom <= from ) )
					{
						irFrom = from;
						from += Step( precision );
						if ( from > scaleTo || from > to )
						{
							values.Add( irFrom );
							if ( !double.IsNaN( irTo ) )
							{
								values.Add( irTo );
							}
							return;
						}
					}
				}
			}

			sweepLocation = 0;
			if ( scaleFrom == scaleTo )
			{
				sweepAngle = 0;
			}
			else
			{
				sweepAngle = Math.Abs( sweepAngle );
				// Turns the total sweep into degrees per value unit, scaled by how much of the
				// owner's range the scale covers according to Owner.ValueToAlphaNoLog.
				// sweepLocation is the change in location per value unit.
				sweepAngle *= ( Owner.ValueToAlphaNoLog( scaleTo, min, max ) -
					Owner.ValueToAlphaNoLog( scaleFrom, min, max ) ) / 
					( scaleTo - scaleFrom );

				sweepLocation = ( endLocation - startLocation ) / 
					( scaleTo - scaleFrom );
			}
			// With no sweep no spacing is possible, so only the anchor end is emitted, provided
			// the range reaches it.
			if ( sweepAngle == 0 )
			{
				if ( intervalWidth > 0 )
				{
					if ( from <= scaleFrom )
					{
						if ( log )
						{
							scaleFrom = Math.Exp( scaleFrom );
						}
						values.Add( scaleFrom );
					}
				}
				else
				{
					if ( to >= scaleTo )
					{
						if ( log )
						{
							scaleTo = Math.Exp( scaleTo );
						}
						values.Add( scaleTo );
					}
				}
				return;
			}

			if ( intervalWidth > 0 )
			{
				GenerateRadialValues( values, log, from, to, scaleFrom, scaleTo,
					startLocation, endLocation,
					intervalWidth, sweepAngle, sweepLocation, irFrom, irTo );
			}
			else
			{
				GenerateRadialValuesInv( values, log, from, to, scaleFrom, scaleTo,
					startLocation, endLocation,
					Math.Abs( intervalWidth ), sweepAngle, sweepLocation, irFrom, irTo );
			}
		}

		/// <summary>
		/// The arc from scaleFrom to a value v has a radius that runs linearly from startLocation
		/// and an angle that grows linearly, so its length is the mean radius times the angle in
		/// radians. ang and ang2 are that length at from and at to, and marks are placed every
		/// intervalWidth of it.
		/// </summary>
		private void GenerateRadialValues( List<double> values, bool log, double from, double to,
			double scaleFrom, double scaleTo,
			double startLocation, double endLocation, double intervalWidth, double sweepAngle, double sweepLocation,
			double irrFrom, double irrTo )
		{
			const double Deg2Rad = Math.PI / 180;

			// d is the angle swept at from, and a is the radius there.
			double d = ( from - scaleFrom ) * sweepAngle;
			double a = ( from - scaleFrom ) * sweepLocation + startLocation;
			double ang = ( startLocation + a ) * d * Deg2Rad * 0.5;

			double e = ( to - scaleFrom ) * sweepAngle;
			double i = ( to - scaleFrom ) * sweepLocation + startLocation;
			double ang2 = ( startLocation + i ) * e * Deg2Rad * 0.5;

			double rt = 0;
			if ( scaleFrom < from )
			{
				rt = Math.Ceiling( ang / intervalWidth ) * intervalWidth;
			}

			// Arc length to scaleTo, where the radius has reached endLocation; it caps the last
			// mark at the scale's end.
			double ang3 = ( startLocation + endLocation ) * ( scaleTo - scaleFrom ) * sweepAngle * Deg2Rad * 0.5;
			if ( ang3 < ang2 )
			{
				ang2 = ang3;
			}

			double x = 0, y = 0;
			double z = 0;
			// Inverse mapping from an arc length s back to a value. With constant radius, s is
			// linear in v. Otherwise s = x*v^2 - y*v + z, so v = (y + sqrt(y^2 - 4x(z - s)))/(2x)
			// takes the larger root.
			if ( sweepLocation == 0 )
			{
				x = 1 / ( startLocation * Deg2Rad * sweepAngle );
			}
			else
			{
				x = sweepAngle * sweepLocation * Deg2Rad * 0.5;
				z = scaleFrom * sweepLocation - startLocation;
				y = z * sweepAngle * Deg2Rad;
				z = ( z - startLocation ) * scaleFrom * sweepAngle * Deg2Rad * 0.5;
			}

			if ( !double.IsNaN( irrFrom ) )
			{
				values.Add( irrFrom );
			}

			// Half-tolerance slack lets a mark that falls exactly on the end survive rounding.
			ang2 += GetPrecision( rt, ang2 ) * 0.5;
			for (; rt <= ang2; rt += intervalWidth )
			{
				double xx;
				if ( sweepLocation == 0 )
				{
					xx = rt * x + scaleFrom;
				}
				else
				{
					xx = ( y + Math.Sqrt( y * y - ( z - rt ) * x * 4 ) ) * 0.5 / x;
				}
				if ( log )
				{
					xx = Math.Exp( xx );
				}
				values.Add( xx );
			}

			if ( !double.IsNaN( irrTo ) )
			{
				values.Add( irrTo );
			}
		}

		/// <summary>
		/// Mirror of the forward radial helper: marks step down from the arc length of scaleTo.
		/// They are collected from the top down with the irregular to first and the irregular from
		/// last.
		/// </summary>
		private void GenerateRadialValuesInv( List<double> values, bool log, double from, double to,
			double scaleFrom, double scaleTo,
			double startLocation, double endLocation, 
			double intervalWidth, double sweepAngle, double sweepLocation,
			double irrFrom, double irrTo )
		{
			const double Deg2Rad = Math.PI / 180;

			double d = ( from - scaleFrom ) * sweepAngle;
			double a = ( from - scaleFrom ) * sweepLocation + startLocation;
			double ang = ( startLocation + a ) * d * Deg2Rad * 0.5;

			double e = ( to - scaleFrom ) * sweepAngle;
			double i = ( to - scaleFrom ) * sweepLocation + startLocation;
			double ang2 = ( startLocation + i ) * e * Deg2Rad * 0.5;

			// When the range stops short of scaleTo, the start moves down by whole widths to the
			// first mark at or below ang2, so the grid stays anchored at scaleTo.
			double rt = ( startLocation + endLocation ) * ( scaleTo - scaleFrom ) * sweepAngle * Deg2Rad * 0.5;
			if ( scaleTo > to )
			{
				rt -= Math.Ceiling( ( rt - ang2 ) / intervalWidth ) * intervalWidth;
			}

			if ( ang < 0 )
			{
				ang = 0;
			}

			double x = 0, y = 0;
			double z = 0;
			if ( sweepLocation == 0 )
			{
				x = 1 / ( startLocation * Deg2Rad * sweepAngle );
			}
			else
			{
				x = sweepAngle * sweepLocation * Deg2Rad * 0.5;
				z = scaleFrom * sweepLocation - startLocation;
				y = z * sweepAngle * Deg2Rad;
				z = ( z - startLocation ) * scaleFrom * sweepAngle * Deg2Rad * 0.5;
			}

			if ( !double.IsNaN( irrTo ) )
			{
				values.Add( irrTo );
			}

			// Half-tolerance slack at the bottom end, as in the forward helper.
			ang -= GetPrecision( ang, rt ) * 0.5;
			for ( ; rt >= ang; rt -= intervalWidth )
			{
				double xx;
				if ( sweepLocation == 0 )
				{
					xx = rt * x + scaleFrom;
				}
				else
				{
					xx = ( y + Math.Sqrt( y * y - ( z - rt ) * x * 4 ) ) * 0.5 / x;
				}
				if ( log )
				{
					xx = Math.Exp( xx );
				}
				values.Add( xx );
			}

			if ( !double.IsNaN( irrFrom ) )
			{
				values.Add( irrFrom );
			}

			// Reverses the whole list, including any entries present before the call, so the
			// values read from low to high.
			values.Reverse();
		}

		/// <summary>
		/// Straight-track version of GenerateRadialValues: the same end trimming and log
		/// conversion, but positions are distances along the track measured from min.
		/// </summary>
		internal void GenerateLinearValues( List<double> values, double from, double to,
			double scaleFrom, double scaleTo,
			double startLocation, double endLocation, double intervalWidth, double sweepLength )
		{
			if ( to < scaleFrom || from > scaleTo )
			{
				return;
			}

			bool log = false;
			double min = Owner.Minimum;
			double max = Owner.Maximum;
			if ( min > max )
			{
				GaugeUtil.Swap( ref min, ref max );
			}

			double irFrom = double.NaN;
			double irTo = double.NaN;

			if ( Owner.IsLogarithmic )
			{
				double logLogBase = Math.Log( Owner.LogarithmicBase );
				if ( intervalWidth > 0 )
				{
					if ( ShowIrregularFrom && ( scaleFrom <= from ) )
					{
						irFrom = from;
						from = StepLog( from, logLogBase );
						if ( from > scaleTo || from > to )
						{
							values.Add( irFrom );
							return;
						}
					}

					if ( ShowIrregularTo && ( to <= scaleTo ) )
					{
						irTo = to;
						to = StepBackLog( to, logLogBase );
						if ( to < scaleFrom || to < from )
						{
							if ( !double.IsNaN( irFrom ) )
							{
								values.Add( irFrom );
							}
							values.Add( irTo );
							return;
						}
					}
				}
				else
				{
					if ( ShowIrregularTo && ( to <= scaleTo ) )
					{
						irTo = to;
						to = StepBackLog( to, logLogBase );
						if ( to < scaleFrom || to < from )
						{
							values.Add( irTo );
							return;
						}
					}

					if ( ShowIrregularFrom && ( scaleFrom <= from ) )
					{
						irFrom = from;
						from = StepLog( from, logLogBase );
						if ( from > scaleTo || from > to )
						{
							values.Add( irFrom );
							if ( !double.IsNaN( irTo ) )
							{
								values.Add( irTo );
							}
							return;
						}
					}
				}

				min = Math.Log( min );
				max = Math.Log( max );
				from = Math.Log( from );
				to = Math.Log( to );
				scaleFrom = Math.Log( scaleFrom );
				scaleTo = Math.Log( scaleTo );
				log = true;
			}
			else
			{
				double precision = GetPrecision( from, to );

				if ( intervalWidth > 0 )
				{
					if ( ShowIrregularFrom && ( scaleFrom <= from ) )
					{
						irFrom = from;
						from += Step( precision );
						if ( from > scaleTo || from > to )
						{
							values.Add( irFrom );
							return;
						}
					}

					if ( ShowIrregularTo && ( to <= scaleTo ) )
					{
						irTo = to;
						to -= Step( precision );
						if ( to < scaleFrom || to < from )
						{
							if ( !double.IsNaN( irFrom ) )
							{
								values.Add( irFrom );
							}
							values.Add( irTo );
							return;
						}
					}
				}
				else
				{
					if ( ShowIrregularTo && ( to <= scaleTo ) )
					{
						irTo = to;
						to -= Step( precision );
						if ( to < scaleFrom || to < from )
						{
							values.Add( irTo );
							return;
						}
					}

					if ( ShowIrregularFrom && ( scaleFrom <= from ) )
					{
						irFrom = from;
						from += Step( precision );
						if ( from > scaleTo || from > to )
						{
							values.Add( irFrom );
							if ( !double.IsNaN( irTo ) )
							{
								values.Add( irTo );
							}
							return;
						}
					}
				}
			}

			// When the track is slanted, the width is taken along the slanted line and scaled onto
			// the sweep axis by dx over the slant length. Example: dx 300 and a location change of
			// 400 give a factor of 0.6, so a width of 10 becomes 6.
			sweepLength = Math.Abs( sweepLength );
			if ( startLocation != endLocation )
			{
				double dx = ( Owner.ValueToAlphaNoLog( scaleTo, min, max ) -
					Owner.ValueToAlphaNoLog( scaleFrom, min, max ) ) * sweepLength;
				if ( dx > 0.00000000001 )
				{
					intervalWidth *= dx / Math.Sqrt(
						( endLocation - startLocation ) * ( endLocation - startLocation ) + dx * dx );
				}
			}
			// Converts the sweep length into length per value unit. min and max are logarithms
			// here if the scale is logarithmic.
			if ( min != max )
			{
				sweepLength /= ( max - min );
			}
			else
			{
				sweepLength = 0;
			}
			// With no usable length only the anchor end is emitted, and only if the range reaches
			// it.
			if ( sweepLength == 0 )
			{
				if ( intervalWidth > 0 )
				{
					if ( from <= scaleFrom )
					{
						if ( log )
						{
							scaleFrom = Math.Exp( scaleFrom );
						}
						values.Add( scaleFrom );
					}
				}
				else
				{
					if ( to >= scaleTo )
					{
						if ( log )
						{
							scaleTo = Math.Exp( scaleTo );
						}
						values.Add( scaleTo );
					}
				}
				return;
			}

			if ( intervalWidth > 0 )
			{
				GenerateLinearValues( values, log, from, to,
					scaleFrom, scaleTo, intervalWidth, sweepLength, min,
					irFrom, irTo );
			}
			else
			{
				GenerateLinearValuesInv( values, log, from, to,
					scaleFrom, scaleTo, Math.Abs( intervalWidth ), sweepLength, min,
					irFrom, irTo );
			}
		}

		private void GenerateLinearValues( List<double> values, bool log, double from, double to,
			double scaleFrom, double scaleTo, 
			double intervalWidth, double sweepLength, double min,
			double irrFrom, double irrTo )
		{
			// d1 and d2 are the track positions of from and to; marks are laid on a grid anchored
			// at scaleFrom. Example: min 0, 2 per unit, from 3.3 and width 5 give d1 6.6 and a
			// start of 10, which is value 5.
			double d1 = ( from - min ) * sweepLength;
			double d2 = ( to - min ) * sweepLength;

			double rt = ( scaleFrom - min ) * sweepLength;
			if ( scaleFrom < from )
			{
				rt += Math.Ceiling( ( d1 - rt ) / intervalWidth ) * intervalWidth;
			}

			double rt2 = ( scaleTo - min ) * sweepLength;
			if ( rt2 < d2 )
			{
				d2 = rt2;
			}

			if ( !double.IsNaN( irrFrom ) )
			{
				values.Add( irrFrom );
			}

			// Half-tolerance slack so a mark exactly at the end is kept.
			d2 += GetPrecision( rt, d2 ) * 0.5;
			for ( ; rt <= d2; rt += intervalWidth )
			{
				double xx = rt / sweepLength + min;
				if ( log )
				{
					xx = Math.Exp( xx );
				}
				values.Add( xx );
			}

			if ( !double.IsNaN( irrTo ) )
			{
				values.Add( irrTo );
			}
		}

		private void GenerateLinearValuesInv( List<double> values, bool log, double from, double to,
			double scaleFrom, double scaleTo,
			double intervalWidth, double sweepLength, double min,
			double irrFrom, double irrTo )
		{
			double d1 = ( from - min ) * sweepLength;
			double d2 = ( to - min ) * sweepLength;

			// Grid anchored at scaleTo and stepped downward; when to is below scaleTo, the start
			// drops by whole widths to the first mark at or below d2.
			double rt = ( scaleTo - min ) * sweepLength;
			if ( scaleTo > to )
			{
				rt -= Math.Ceiling( ( rt - d2 ) / intervalWidth ) * intervalWidth;
			}

			double rt2 = ( scaleFrom - min ) * sweepLength;
			if ( rt2 > d1 )
			{
				d1 = rt2;
			}

			if ( !double.IsNaN( irrTo ) )
			{
				values.Add( irrTo );
			}

			d1 -= GetPrecision( d1, rt ) * 0.5;
			for ( ; rt >= d1; rt -= intervalWidth )
			{
				double xx = rt / sweepLength + min;
				if ( log )
				{
					xx = Math.Exp( xx );
				}
				values.Add( xx );
			}

			if ( !double.IsNaN( irrFrom ) )
			{
				values.Add( irrFrom );
			}

			// The whole list, including entries present before the call, is reversed so the values
			// read from low to high.
			values.Reverse();
		}
	}
}
