/*
 * Holds the data for one chart group: its series plus the trend lines, functions, point styles and
 * highlight attached to it, and the hole value that marks missing points. Every setter that
 * changes what is drawn ends in NotifyChanges, which raises DataChanged, resets cached trend
 * arrangements and cached chart axis and label layouts, and invalidates the chart. The extreme and
 * average queries scan the series, skipping excluded ones and holes; stacked groups instead run
 * the points through one DataStacker shared across series. Saving and loading go through
 * ChartDataSerializer, which copies the scalar settings, wraps each series in a
 * DataSeriesSerializer, and writes everything back with SetChartData.
 */
using System;
using System.Xml;
using System.Collections;
using C1.Win.C1ChartBase;
using C1.Util.Localization;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
#region ChartData

namespace C1.Win.C1Chart
{
	/// <summary>
	/// This is the main class for the data that can be plotted for a C1ChartGroup. 
	/// It contains all the actual data that should be plotted. 
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class ChartData
	{
		/// <summary>
		/// Sentinel that marks a missing point. It is held as a double but defaults to
		/// Single.MaxValue, so a float that equals float.MaxValue also matches it. NaN and
		/// infinities count as holes whatever this holds.
		/// </summary>
		internal double m_hole = Single.MaxValue;
		private ChartGroup m_group;

		/// <summary>
		/// Percentage width of each series for 3D effect charts. The SeriesWidth setter clamps it
		/// to 10..100, but SetChartData assigns this field directly, so that clamp applies only to
		/// values set through the property.
		/// </summary>
		internal int m_seriesWidth = 100;
		internal Chart2DLayoutEnum m_layout = Chart2DLayoutEnum.ArrayLayout;
		/// <summary>
		/// True once _setDefaultData has filled in sample series. Because of this, sample data is
		/// added at most once while the flag stays set, even if every series is later removed.
		/// </summary>
		internal bool m_defaultSet = false;

		private ChartDataSeriesCollection m_series;

		internal TrendLinesCollection m_trends = new TrendLinesCollection();
		
		internal FunctionsCollection m_funcs = new FunctionsCollection();

		internal PointStylesCollection m_pstyles = new PointStylesCollection();
		
		internal DataHighlight _hl = new DataHighlight();
		/// <summary>
		/// Gets the DataHighlight object which controls data highlighting.
		/// </summary>
		[C1Description("Gets the DataHighlight object which controls data highlighting.")]
		public DataHighlight HighLight
		{
			get
			{
				return this._hl;
			}
		}

		/// <summary>
		/// Axis transform seen by the last ShouldRecalculatePoints call; it is compared field by
		/// field against the next xyCache.
		/// </summary>
		private double m_xsc;
		private double m_xtr;
		private double m_ysc;
		private double m_ytr;
		private bool m_inv;
		/// <summary>
		/// Returns true and stores the new values when any scale, translation or the inversion flag
		/// differs from the stored one, so point recalculation happens once per transform change.
		/// The stored fields start at zero and false, so the first call returns true unless the
		/// cache holds exactly those values.
		/// </summary>
		internal bool ShouldRecalculatePoints(xyCache xyc)
		{
			bool ret = false;
			if (m_xsc != xyc.m_xscale
				|| m_xtr != xyc.m_xtrans
				|| m_ysc != xyc.m_yscale
				|| m_ytr != xyc.m_ytrans
				|| m_inv != xyc.m_inverted)
			{
				m_xsc = xyc.m_xscale;
				m_xtr = xyc.m_xtrans;
				m_ysc = xyc.m_yscale;
				m_ytr = xyc.m_ytrans;
				m_inv = xyc.m_inverted;
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// Gets the TrendLinesCollection object for the current ChartGroup
		/// </summary>
		[C1Description("Gets the TrendLinesCollection object for the current ChartGroup")]
		public TrendLinesCollection TrendsList
		{
			get
			{
				return this.m_trends;
			}
		}

		/// <summary>
		/// Gets the FunctionsCollection object for the current ChartGroup
		/// </summary>
		[C1Description("Gets the FunctionsCollection object for the current ChartGroup")]
		public FunctionsCollection FunctionsList
		{
			get
			{
				return this.m_funcs;
			}
		}


		/// <summary>
		/// Gets the PointStylesCollection object for the current ChartGroup
		/// </summary>
		[C1Description("Gets the PointStylesCollection object for the current ChartGroup")]
		public PointStylesCollection PointStylesList
		{
			get
			{
				return this.m_pstyles;
			}
		}

		/// <summary>
		/// These three setters replace a whole collection and point it back at this ChartData.
		/// SetChartData uses them when applying loaded data, so the replaced collections report to
		/// the right owner.
		/// </summary>
		internal void SetTrends(TrendLinesCollection tlc)
		{
			this.m_trends = tlc;
			this.m_trends.ChartData = this;
		}

		internal void SetFuncs(FunctionsCollection fc)
		{
			this.m_funcs = fc;
			this.m_funcs.ChartData = this;
		}

		internal void SetPointStyles(PointStylesCollection psc)
		{
			this.m_pstyles = psc;
			this.m_pstyles.ChartData = this;
		}
		/// <summary>
		/// A null highlight is ignored and the current one is kept. The old highlight is disabled
		/// before it is dropped. A non-disabled activation on the new one is set to Disabled and
		/// back, so whatever the Activation setter does on a change runs again now that ChartData
		/// points here.
		/// </summary>
		internal void SetHighlight(DataHighlight hl)
		{
			if (hl == null)
				return;

			if (this._hl != null)
				this._hl.Activation = HighlightActivationEnum.Disabled;
			
			this._hl = hl;
			this._hl.ChartData = this;

			if (this._hl.Activation != HighlightActivationEnum.Disabled)
			{
				HighlightActivationEnum ha = this._hl.Activation;
				this._hl.Activation = HighlightActivationEnum.Disabled;
				this._hl.Activation = ha;
			}
		}

		/// <summary>
		/// Leaves m_group null, so setOwner must be called before anything that reads _chart or the
		/// group's chart type.
		/// </summary>
		private ChartData()
		{
			m_series = new ChartDataSeriesCollection(this);
			this.m_trends.ChartData = this;
			this.m_funcs.ChartData = this;
			this.m_pstyles.ChartData = this;
			this._hl.ChartData = this;
		}

		/// <summary>
		/// Create a ChartData.
		/// </summary>
		/// <param name="group">ChartGroup</param>
		public ChartData(ChartGroup group)
		{
			m_series = new ChartDataSeriesCollection(this);
			m_group = group;
			this.m_trends.ChartData = this;
			this.m_funcs.ChartData = this;
			this.m_pstyles.ChartData = this;
			this._hl.ChartData = this;
		}

		/// <summary>
		/// Reads through m_group, so it fails while no group is set. It returns whatever chart the
		/// group holds, which may be null.
		/// </summary>
		internal C1Chart _chart
		{
			get
			{
				return m_group._chart;
			}
		}

		internal ChartGroup _group
		{
			get
			{
				return m_group;
			}
		}

		internal bool _defaultSet
		{
			get
			{
				return this.m_defaultSet;
			}
			set
			{
				this.m_defaultSet = value;
			}
		}

		/// <summary>
		/// Fills an empty, never-defaulted data set with fixed sample values and returns true. It
		/// returns false without changes when series exist or sample data was already added.
		/// </summary>
		internal bool _setDefaultData()
		{
			ChartDataSeries series;

			if (this.m_series.Count == 0 && m_defaultSet == false)
			{
				this.m_defaultSet = true;
				// For Gantt charts this builds seven series of one point each: X is the series
				// position, Y comes from na and Y1 from nb. For example, the third series gets X =
				// 3, Y = 7, Y1 = 11.
				if (this.m_group.ChartType == Chart2DTypeEnum.Gantt)
				{
					float[] na = new float[7] {1.0f, 3.0f, 7.0f, 9.0f, 9.0f, 13.0f, 15.0f};
					float[] nb = new float[7] {23.0f, 6.0f, 11.0f, 13.0f, 19.0f, 19.0f, 21.0f};
					
					for (int i = 0; i<na.Length; i++)
					{
						series = m_series.AddNewSeries();
						series.X.CopyDataIn(new float[] { (float)( i + 1) });
						series.Y.CopyDataIn(new float[] { (float)na[i] });
						series.Y1.CopyDataIn(new float[] { (float)nb[i] });
					}
				}
				else
				{
					float[] xvalues = new float[5] {1, 2, 3, 4, 5};
					float[] data1 = new float[5] {20f, 22f, 19f, 24f, 25f};
					float[] data2 = new float[5] {8f, 12f, 10f, 12f, 15f};
					float[] data3 = new float[5] {10f, 16f, 17f, 15f, 23f};
					float[] data4 = new float[5] {16f, 19f, 15f, 22f, 18f};

					series = m_series.AddNewSeries();
					series.X.CopyDataIn(xvalues);
					series.Y.CopyDataIn(data1);
					// Bubble and HiLo get two series that each carry Y and Y1. HiLoOpenClose and
					// Candle get one series with Y through Y3. Every other type gets four plain Y
					// series over X = 1..5.
					if (m_group.ChartType == Chart2DTypeEnum.Bubble || m_group.ChartType == Chart2DTypeEnum.HiLo)
					{
						series.Y1.CopyDataIn(data2);
						series = m_series.AddNewSeries();
						series.X.CopyDataIn(xvalues);
						series.Y.CopyDataIn(data3);
						series.Y1.CopyDataIn(data4);
					}
					else if (m_group.ChartType == Chart2DTypeEnum.HiLoOpenClose || m_group.ChartType == Chart2DTypeEnum.Candle)
					{
						series.Y1.CopyDataIn(data2);
						series.Y2.CopyDataIn(data3);
						series.Y3.CopyDataIn(data4);
					}
					else
					{
						series = m_series.AddNewSeries();
						series.X.CopyDataIn(xvalues);
						series.Y.CopyDataIn(data2);
						series = m_series.AddNewSeries();
						series.X.CopyDataIn(xvalues);
						series.Y.CopyDataIn(data3);
						series = m_series.AddNewSeries();
						series.X.CopyDataIn(xvalues);
						series.Y.CopyDataIn(data4);
					}
				}

				// Only the branch that added data notifies, so a false return leaves the chart
				// untouched.
				NotifyChanges();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns this so a caller can attach the group and use the instance in one expression.
		/// </summary>
		internal ChartData setOwner(ChartGroup group)
		{
			m_group = group;
			return this;
		}

		/// <summary>
		/// This event is fired every time the data object changes. 
		/// This will allow objects that hold a ChartData object to be synchronized.
		/// </summary>
		public event ChartDataEventHandler DataChanged;

		/// <summary>
		/// This is the default implementation of the ChartDataChanged event. 
		/// It calls the users ChartDataChanged event using the EventHandlerDelegate.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnDataChanged(ChartDataEventArgs e)
		{
			// Subscribers are called first; the cache resets below run after all handlers return.
			if (DataChanged != null)
			{
				DataChanged(this, e);
			}
			m_trends.SetDirty(); // Clear any cached arrangements
			// When the group has no chart, only the event and the trend reset take effect.
			C1Chart chart = _chart;
			if (chart != null)
			{
				chart.Dirty = true;
				if (chart._chartarea != null) // Clear cached axis scaling information
				{
					chart._chartarea.m_axisCache = null;
				}
				if (chart.ChartLabels != null) // Clear chartlabel axis arrangements
				{
					chart.ChartLabels.ClearArrangmentCache();
				}
				chart.Invalidate();
			}
		}

		/// <summary>
		/// Common change path for every mutating setter in this class; each call sends a fresh,
		/// empty ChartDataEventArgs.
		/// </summary>
		internal virtual void NotifyChanges()
		{
			ChartDataEventArgs args = new ChartDataEventArgs();
			this.OnDataChanged(args);
		}


		private float dtof(double d)
		{
			return C1ChartDataConverter._toFloat(d, true, false);
		}
		private double ftod(float f)
		{
			return C1ChartDataConverter._fromFloat(f, true, false);
		}

		/// <summary>
		/// Returns one Clone of each series' point data, in series order, as an object. SetAllData
		/// accepts the same array shape back.
		/// </summary>
		internal object GetAllData()
		{
			ChartPointData[] allPointData = new ChartPointData[this.m_series.Count];
			for (int i = 0; i < this.m_series.Count; i++)
				allPointData[i] = this.m_series[i].m_cpdata.Clone();

			return allPointData;
		}
		/// <summary>
		/// Input that is not a ChartPointData array is ignored. Entry i goes into series i, and
		/// series are appended when the array is longer; for example, 3 entries against 2 series
		/// add one series. Series beyond the array length keep their data, and no change
		/// notification is raised here.
		/// </summary>
		internal void SetAllData(object o)
		{
			ChartPointData[] allPointData = o as ChartPointData[];
			if (allPointData != null)
			{
				for (int i = 0; i < allPointData.Length; i++)
				{
					ChartDataSeries cds = ((i<this.m_series.Count) ? this.m_series[i] : this.m_series.AddNewSeries());
					cds.m_cpdata.SetChartPointData(allPointData[i]);
				}
			}
		}
		
		/// <summary>
		/// Option of data layout currently not supported.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[C1Description("Gets or sets the type of data layout.  (Currently not implemented)")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart2DLayoutEnum Layout
		{
			set
			{
				m_layout = value;
				this.NotifyChanges();
			}
			get
			{
				return m_layout;
			}
		}

		/// <summary>
		/// Returns the chart's unique number, or 0 when the group has no chart.
		/// </summary>
		internal int unique()
		{
			if (this._chart != null)
				return this._chart.unique();
			return 0;
		}
		/// <summary>
		/// Returns the longest series' point count, with excluded series included; an empty
		/// collection gives 0.
		/// </summary>
		internal int _getMaxPointCount()
		{
			int max = 0;
			foreach (ChartDataSeries cds in m_series)
			{
				if (max < cds.m_cpdata.Count) max = cds.m_cpdata.Count;
			}

			return max;
		}

		/// <summary>
		/// Determines if a float value is the same as the ChartData Hole value.  This allows
		/// for data smarter provided functionality for UBound and LBound which are hole value dependent.
		/// </summary>
		/// <param name="x">float value.</param>
		/// <returns>true/false, depending on whether this is a hole in the data set.</returns>
		public bool IsHole(float x)
		{
			// The float is widened to double before the comparison, so a hole set to a value that
			// no float can hold never matches here. For example, Hole = 0.1 does not match 0.1f,
			// which widens to about 0.10000000149.
			return (float.IsNaN(x) || float.IsInfinity(x) || m_hole == x);
		}

		/// <summary>
		/// Determines if a double value is the same as the ChartData Hole value.  This allows
		/// for data smarter provided functionality for UBound and LBound which are hole value dependent.
		/// </summary>
		/// <param name="x">double value.</param>
		/// <returns>true/false, depending on whether this is a hole in the data set.</returns>
		public bool IsHole(double x)
		{
			return (double.IsNaN(x) || double.IsInfinity(x) || x == m_hole);
		}

		/// <summary>
		/// Determines if an object value is the same as the ChartData Hole value.  This allows
		/// for data smarter provided functionality for UBound and LBound which are hole value dependent.
		/// </summary>
		/// <param name="o">object value to be converted to float using C1ChartDataConverter.</param>
		/// <returns>true/false, depending on whether this is a hole in the data set.</returns>
		public bool IsHole(object o)
		{
			// Converts any supported object to a double and applies the double test, so NaN,
			// infinity and the hole value all count.
			C1ChartDataConverter cdc = new C1ChartDataConverter(o);
			return IsHole(cdc.DoubleVal);
		}

		/// <summary>
		/// This tells you whether a value is at your hole (or missing or corrupt) value
		/// as represented by the Holes set method.  Its default value is 3.4028234663852886E+38.
		/// </summary>
		/// <param name="o">object value to be converted to a value tested against the hole value.</param>
		public void SetHole(object o)
		{
			// Goes through the Hole setter, so caches are cleared and a change is raised only if
			// the converted value differs.
			C1ChartDataConverter cdc = new C1ChartDataConverter(o);
			this.Hole = cdc.DoubleVal;
		}
	

		/// <summary>
		/// Gets or sets the data hole value
		/// </summary>
		[DefaultValue(Single.MaxValue)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets the data hole value")]
		public double Hole
		{
			set
			{
				// Setting the same value does nothing. A new value clears every series' cache, so
				// values cached under the old hole are not reused, and then notifies.
				if (this.m_hole != value)
				{
					this.m_hole = value;
					foreach (object o in this.m_series)
					{
						ChartDataSeries cdscef = (ChartDataSeries)o;
						cdscef.ClearCache();
					}
					this.NotifyChanges();
				}
			}
			get
			{
				return m_hole;
			}
		}

		/// <summary>
		/// Gets the ChartDataSeriesCollection object for the current ChartGroup
		/// </summary>
		[CollectionElementType(typeof(ChartDataSeries))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Gets the ChartDataSeriesCollection object for the current ChartGroup")]
		public ChartDataSeriesCollection SeriesList
		{
			get
			{
				return m_series;
			}
		}

		/// <summary>
		/// The out values are, in order, max X, min X, max Y and min Y. Excluded series are skipped
		/// in both modes, and hidden series are still counted.
		/// </summary>
		internal void getDataExtremes(ref double xx, ref double xn,
									  ref double yx, ref double yn)
		{
			double s_xx, s_xn, s_yx, s_yn;

			s_xx = double.MinValue;
			s_xn = double.MaxValue;
			s_yx = double.MinValue;
			s_yn = double.MaxValue;
			// Stacked groups share one DataStacker across the loop, so each series is measured on
			// top of the series before it, and series order changes the result.
			if (this.m_group._isStacked)
			{
				yx = double.MinValue;
				xx = yx;
				yn = double.MaxValue;
				
				xn = yn;
				DataStacker dataStack = new DataStacker();

				foreach (ChartDataSeries cds in this.m_series)
				{
					if (getStackedExtremes(ref dataStack, cds, ref s_xx, ref s_xn, ref s_yx, ref s_yn))
					{
						if (s_xx > xx) xx = s_xx;
						if (s_xn < xn) xn = s_xn;
						if (s_yx > yx) yx = s_yx;
						if (s_yn < yn) yn = s_yn;
					}
				}
			}
			else
			{
				// X bounds start as NaN, which IsHole treats as a hole, so the first non-hole
				// series value is taken as is. For example, series maxima of 5 and 8 move xx from
				// NaN to 5 to 8. Y bounds start at the double limits instead.
				xx = Double.NaN;
				xn = Double.NaN;
				yx = double.MinValue;
				yn = double.MaxValue;

				foreach (ChartDataSeries cds in this.m_series)
				{
					if (this.getExtremes(cds, ref s_xx, ref s_xn, ref s_yx, ref s_yn))
					{
						if (!this.IsHole(s_xx))
						{
							if (this.IsHole(xx) || s_xx > xx) xx = s_xx;
						}
						if (!this.IsHole(s_xn))
						{
							if (this.IsHole(xn) || s_xn < xn) xn = s_xn;
						}
						if (!this.IsHole(s_yx))
						{
							if (this.IsHole(yx) || s_yx > yx) yx = s_yx;
						}
						if (!this.IsHole(s_yn))
						{
							if (this.IsHole(yn) || s_yn < yn) yn = s_yn;
						}
					}
				}
			}
			// Function curves widen the range last. Note the argument order here is min X, min Y,
			// max X, max Y.
			FunctionsList.GetExtremums(ref xn, ref yn, ref xx, ref yx);
		}

		/// <summary>
		/// Like getDataExtremes, but when xpos or ypos is set only strictly positive values count
		/// on that axis. For example, X values -2, 0, 3 and 7 give 3..7 with xpos and -2..7 without
		/// it. Any bound that nothing reached becomes 0.
		/// </summary>
		internal void getDataExtremesPos(ref double xmax, ref double xmin, ref double ymax, ref double ymin, bool xpos, bool ypos)
		{
			xmin = double.MaxValue;
			xmax = double.MinValue;
			ymin = double.MaxValue;
			ymax = double.MinValue;

			if (this.m_group._isStacked)
			{
				DataStacker dataStack = new DataStacker();

				foreach (ChartDataSeries cds in this.m_series)
				{
					FitTypeEnum fte = cds.FitType;
					// Bezier-fit series are left out of the stacked range and do not feed the
					// stacker. Spline fits are flagged so the stacker treats them differently.
					if (cds.Display != SeriesDisplayEnum.Exclude && cds.Length > 0 && fte != FitTypeEnum.Beziers)
					{
						PointLists pl = new PointLists(this.m_hole, cds.PointData.CopyDataOutPD());
						// Holes are handled by PointLists here, so the stacked loop below makes no
						// IsHole test of its own.
						pl.ZeroHolesEx = true;
						pl.makeLists();

						// there should only ever be one m_plist...
						PointD[] dp = pl[0];
						if (dp.Length > 0)
						{
                            dataStack.StacksPoints(dp, fte == FitTypeEnum.Spline);

							dp = dataStack.PointDs;

							for (int i = 0; i < dp.Length; i++)
							{
								if (!xpos || (xpos && dp[i].X > (float)0.0f))
								{
									if (dp[i].X < xmin) xmin = dp[i].X;
									if (dp[i].X > xmax) xmax = dp[i].X;
								}
								if (!ypos || (ypos && dp[i].Y > (float)0.0f))
								{
									if (dp[i].Y < ymin) ymin = dp[i].Y;
									if (dp[i].Y > ymax) ymax = dp[i].Y;
								}
							}
						}
					}
				}
			}
			else
			{
				foreach (ChartDataSeries cds in this.m_series)
				{
					if (cds.Display != SeriesDisplayEnum.Exclude &&
					   cds.Length > 0)
					{
						PointD[] pp = cds.PointData.CopyDataOutPD();
						double[] pp1 = null;
						double[] pp2 = null;
						double[] pp3 = null;

						// HiLo adds Y1 to the Y range, while Candle and HiLoOpenClose add Y2 and
						// Y3. These arrays are indexed by point position, so each must be at least
						// as long as the point data.
						if (this._group.ChartType == Chart2DTypeEnum.HiLo)
						{
							pp1 = (double[])cds.Y1.CopyDataOut(typeof(double[]));
						}
						if (this._group.ChartType == Chart2DTypeEnum.Candle ||
							this._group.ChartType == Chart2DTypeEnum.HiLoOpenClose)
						{
							pp2 = (double[])cds.Y2.CopyDataOut(typeof(double[]));
							pp3 = (double[])cds.Y3.CopyDataOut(typeof(double[]));
						}
						for (int i = 0; i < pp.Length; i++)
						{
							if (!IsHole(pp[i].X))
							{
								if (!xpos || (xpos && pp[i].X > (float)0.0f))
								{
									if (pp[i].X < xmin) xmin = pp[i].X;
									if (pp[i].X > xmax) xmax = pp[i].X;
								}
							}
							if (!IsHole(pp[i].Y))
							{
								if (!ypos || (ypos && pp[i].Y > (float)0.0f))
								{
									if (pp[i].Y < ymin) ymin = pp[i].Y;
									if (pp[i].Y > ymax) ymax = pp[i].Y;
								}
							}
							if (pp1 != null && !this.IsHole(pp1[i]))
							{
								if (!ypos || (ypos && pp1[i] > (float)0.0f))
								{
									if (pp1[i] < ymin) ymin = pp1[i];
									if (pp1[i] > ymax) ymax = pp1[i];
								}
							}
							if (pp2 != null && !this.IsHole(pp2[i]))
							{
								if (!ypos || (ypos && pp2[i] > (float)0.0f))
								{
									if (pp2[i] < ymin) ymin = pp2[i];
									if (pp2[i] > ymax) ymax = pp2[i];
								}
							}
							if (pp3 != null && !this.IsHole(pp3[i]))
							{
								if (!ypos || (ypos && pp3[i] > (float)0.0f))
								{
									if (pp3[i] < ymin) ymin = pp3[i];
									if (pp3[i] > ymax) ymax = pp3[i];
								}
							}
						}

					}
				}
			}

			// Function extremes are merged before the empty-range fallback below.
			FunctionsList.GetExtremumsPos(ref xmin, ref ymin, ref xmax, ref ymax);

			// lets not return anything silly here...
			if (xmin == double.MaxValue) xmin = 0.0f;
			// If no point qualified, for example all X values were negative with xpos set, both X
			// bounds become 0 rather than the double limits.
			if (xmax == double.MinValue) xmax = 0.0f;
			if (ymin == double.MaxValue) ymin = 0.0f;
			if (ymax == double.MinValue) ymax = 0.0f;
		}

		internal bool getExtremes(ChartDataSeries s, ref double xx, ref double xn,
								   ref double yx, ref double yn)
		{
			// An excluded series yields NaN for every bound and false. Any other series, hidden
			// ones included, reports its cached extremes.
			xx = Double.NaN;
			xn = Double.NaN;
			yx = Double.NaN;
			yn = Double.NaN;

			if (s.Display == SeriesDisplayEnum.Exclude) return false;

			xx = s.cacheMaxX;
			xn = s.cacheMinX;
			yx = s.cacheMaxY;
			yn = s.cacheMinY;
			return true;
		}

		// helper function for getDataExtremes
		internal bool getStackedExtremes(ref DataStacker dataStack, ChartDataSeries s, ref double xx, ref double xn,
								   ref double yx, ref double yn)
		{
			// Returns false, without touching dataStack, for excluded, empty or Bezier series, or
			// when PointLists yields no points. Otherwise the series is stacked, and the bounds
			// come from the stacked points.
			xx = double.MinValue;
			xn = double.MaxValue;
			yx = double.MinValue;
			yn = double.MaxValue;

			if (s.Display == SeriesDisplayEnum.Exclude || s.Length == 0) return false;

			FitTypeEnum fte = s.FitType;
			if (fte == FitTypeEnum.Beziers)
			{
				return false;
			}

			PointLists pl = new PointLists(this.m_hole, s.PointData.CopyDataOutPD());
			pl.ZeroHolesEx = true;
			pl.makeLists();

			// there should only ever be one m_plist...
			PointD[] dp = pl[0];
			if (dp.Length == 0) return false;

			dataStack.StacksPoints(dp, fte == FitTypeEnum.Spline);

			dp = dataStack.PointDs;
			int pc = dp.Length;
			if (pc == 0) return false;
			for (int i = 0; i < pc; i++)
			{
				PointD pt = dp[i];
				if (pt.X > xx) xx = pt.X;
				if (pt.X < xn) xn = pt.X;
				if (pt.Y > yx) yx = pt.Y;
				if (pt.Y < yn) yn = pt.Y;
			}
			return true;
		}

		internal double GetMaxX(bool excludeHidden)
		{
			// Starts at NaN, which counts as a hole, so the first non-hole cached maximum is taken
			// directly. Returns NaN when no series qualifies. With excludeHidden, Hide series are
			// skipped as well as excluded ones.
			double max_x = double.NaN;
			double s_cache;
			foreach (ChartDataSeries cds in m_series)
			{
				if (cds.Display != SeriesDisplayEnum.Exclude)
				{
					if (!excludeHidden || cds.Display != SeriesDisplayEnum.Hide)
					{
						s_cache = cds.cacheMaxX;
						if (!IsHole(s_cache))
						{
							if (IsHole(max_x))
							{
								max_x = s_cache;
							}
							else if (s_cache > max_x)
								max_x = s_cache;
						}
					}
				}
			}
			return max_x;
		}

		/// <summary>
		/// Gets the maximum X value of all series
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the maximum X value of all series")]
		public double MaxX
		{
			get
			{
				return GetMaxX(false);
			}
		}


		internal double GetMinX(bool excludeHidden)
		{
			// Mirrors GetMaxX using each series' cached minimum, and likewise returns NaN when
			// nothing qualifies.
			double min_x = double.NaN;
			double s_min;
			foreach (ChartDataSeries cds in m_series)
			{
				if (cds.Display != SeriesDisplayEnum.Exclude)
				{
					if (!excludeHidden || cds.Display != SeriesDisplayEnum.Hide)
					{
						s_min = cds.cacheMinX;
						if (!IsHole(s_min))
						{
							if (IsHole(min_x))
							{
								min_x = s_min;
							}
							else if (s_min < min_x)
								min_x = s_min;
						}
					}
				}
			}

			return min_x;
		}

		 /// <summary>
		/// Gets the minimum X value of all series
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the minimum X value of all series")]
		public double MinX
		{
			get
			{
				return GetMinX(false);
			}
		}


		internal double GetMaxY(bool excludeHidden)
		{
			double max_y = double.NaN;
			double s_max;

			// The stacked branch ignores excludeHidden and starts at double.MinValue, so with no
			// qualifying series it returns MinValue rather than NaN. Only the Y-maximum slot of
			// getStackedExtremes is read.
			if (m_group._isStacked)
			{
				double s_min;
				max_y = double.MinValue;
				DataStacker dataStack = new DataStacker();

				foreach (ChartDataSeries cds in m_series)
				{
					double s_xn = 0.0f;  double s_xx = 0.0f; s_min = 0.0f; s_max = 0.0f;
					if (getStackedExtremes(ref dataStack, cds, ref s_xn, ref s_xx, ref s_max, ref s_min))
					{
						if (s_max > max_y)
							max_y = s_max;
					}
				}
			}
			else
			{
				double s_cache;
				foreach (ChartDataSeries cds in m_series)
				{
					if (cds.Display != SeriesDisplayEnum.Exclude)
					{
						if (!excludeHidden || cds.Display != SeriesDisplayEnum.Hide)
						{
							s_cache = cds.cacheMaxY;
							if (!IsHole(s_cache))
							{
								if (IsHole(max_y))
								{
									max_y = s_cache;
								}
								else if (s_cache > max_y)
									max_y = s_cache;
							}
						}
					}
				}
			}
			return max_y;
		}

		
		/// <summary>
		/// Gets the maximum Y value of all series
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the maximum Y value of all series")]
		public double MaxY
		{
			get
			{
				return GetMaxY(false);
			}
		}


		internal double GetMinY(bool excludeHidden)
		{
			double min_y = double.NaN;
			double s_min = 0.0f;

			// In stacked mode this returns double.MaxValue when no series qualifies and ignores
			// excludeHidden; otherwise it mirrors GetMaxY with cached minima.
			if (m_group._isStacked)
			{
				min_y = double.MaxValue;
				double xn = 0.0f, xx = 0.0f, s_max = 0.0f;
				DataStacker dataStack = new DataStacker();

				foreach (ChartDataSeries cds in m_series)
				{
					if (getStackedExtremes(ref dataStack, cds, ref xn, ref xx, ref s_max, ref s_min))
					{
						if (s_min < min_y)
							min_y = s_min;
					}
				}
			}
			else
			{
				double s_cache;
				foreach (ChartDataSeries cds in m_series)
				{
					if (cds.Display != SeriesDisplayEnum.Exclude)
					{
						if (!excludeHidden || cds.Display != SeriesDisplayEnum.Hide)
						{
							s_cache = cds.cacheMinY;
							if (!IsHole(s_cache))
							{
								if (IsHole(min_y))
								{
									min_y = s_cache;
								}
								else if (s_cache < min_y)
									min_y = s_cache;
							}
						}
					}
				}
			}
			return min_y;
		}

		/// <summary>
		/// Gets the minimum Y value of all series
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the minimum Y value of all series")]
		public double MinY
		{
			get
			{
				return GetMinY(false);
			}
		}

		/// <summary>
		/// Get or sets the percentage of the full width to be drawn of each series of 3D effect charts.
		/// </summary>
		[DefaultValue(100)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Get or sets the percentage of the full width to be drawn of each series of 3D effect charts.")]
		public int SeriesWidth
		{
			set
			{
				// The comparison uses the unclamped value. For example, setting 150 when the width
				// is already 100 still clamps to 100 and raises a change.
				if (value!=this.m_seriesWidth)
				{
					if(value<10)value=10;
					else if (value>100)value =100;
					m_seriesWidth = value;
					this.NotifyChanges();
				}
			}
			get
			{
				return m_seriesWidth;
			}
		}

		/// <summary>
		/// Gets the specified ChartDataSeries by numeric index
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets the specified ChartDataSeries by numeric index")]
		public ChartDataSeries this[int index]
		{
			get
			{
				return this.m_series[index];
			}
		}

		/// <summary>
		/// Serialize the ChartData to an *.c1d XML file.
		/// </summary>
		public void SaveDataToFile(string Filename)
		{
			// Snapshots the current settings and series into a ChartDataSerializer, then writes
			// them as XML indented by two spaces. File.Create replaces any existing file, and the
			// file is released by closing the writer returned through xw.
			ChartDataSerializer cds = new ChartDataSerializer(this);

			FileStream newfile = File.Create(Filename);
			XmlTextWriter xw;

			C1.Win.C1ChartBase.Serializer s = new C1.Win.C1ChartBase.Serializer();
			s.Formatting = System.Xml.Formatting.Indented;
			s.Indentation = 2;

			s.Serialize(newfile, cds, null, out xw);
			xw.Close();
		}

		/// <summary>
		/// Load the ChartData from an *.c1d XML file.
		/// </summary>
		public void LoadDataFromFile(string Filename)
		{
			// The file is read and deserialized before anything is cleared, so a failed read
			// leaves the current series in place. Loaded settings and collections then replace the
			// current ones.
			FileStream fs = File.Open(Filename, FileMode.Open, FileAccess.Read);
			
			C1.Win.C1ChartBase.Serializer s = new C1.Win.C1ChartBase.Serializer();

			ChartDataSerializer cds = (ChartDataSerializer)s.Deserialize(fs, typeof(ChartDataSerializer));

			fs.Close();

			this.SeriesList.Clear();
			cds.SetChartData(this);
		}

		/// <summary>
		/// Averages Y over Normal and ExcludeHoles series, skipping any point whose X or Y is a
		/// hole. For example, Y values 2, 4 and one hole give 3. Returns 0 when no point counts. Y
		/// is indexed by X's length.
		/// </summary>
		internal double GetAverageY()
		{
			double avg = 0;
			int num = 0;
			foreach (ChartDataSeries cds in m_series)
			{
				if (cds.Display == SeriesDisplayEnum.Normal ||
					cds.Display == SeriesDisplayEnum.ExcludeHoles)
				{
					ChartDataArray xa = cds.X;
					ChartDataArray ya = cds.Y;
					for (int i = 0; i < xa.Length; i++)
					{
						if (!IsHole(xa[i]) && !IsHole(ya[i]))
						{
							double n = C1ChartDataConverter._fromObject(ya[i], false, false);
							avg += n;
							num++;
						}
					}
				}
			}
			if (num != 0)
				avg /= (double)num;
			return avg;
		}
	}

	/// <summary>
	/// XML form of ChartData. Scalar settings become attributes and series are wrapped as
	/// DataSeriesSerializer items. The other collections are the ChartData's own instances,
	/// assigned by reference.
	/// </summary>
	internal class ChartDataSerializer
	{
		private Chart2DLayoutEnum m_layout = Chart2DLayoutEnum.ArrayLayout;
		private bool m_defaultSet = false;
		private DataSeriesCollectionSerializer m_dscs;
		internal TrendLinesCollection m_trends;
		internal FunctionsCollection m_funcs;
		internal PointStylesCollection m_pstyles;

		private double m_hole = Single.MaxValue;
		internal DataHighlight m_hl;
		private int m_seriesWidth = 100;
		
		
		/// <summary>
		/// Create a ChartDataSerializer.
		/// </summary>
		public ChartDataSerializer()
		{
			// Used for deserialization; it starts with empty collections, so a missing element
			// still yields a usable object.
			this.m_dscs = new DataSeriesCollectionSerializer();
			this.m_trends = new TrendLinesCollection();
			this.m_funcs = new FunctionsCollection();
			this.m_pstyles = new PointStylesCollection();
			this.m_hl = new DataHighlight();
		}

		private void _initChartDataSerializer(ChartData cd)
		{
			// With a null ChartData every collection field stays null, so callers must pass one.
			if (cd == null)
				return;
			this.m_hole = cd.m_hole;
			this.m_layout = cd.m_layout;
			this.m_defaultSet = cd.m_defaultSet;
			this.m_seriesWidth = cd.m_seriesWidth;

			this.m_dscs = new DataSeriesCollectionSerializer(cd.SeriesList);
			this.m_trends = cd.TrendsList;
			this.m_funcs = cd.FunctionsList;
			this.m_pstyles = cd.PointStylesList;
			this.m_hl = cd.HighLight;
		}

		/// <summary>
		/// Create a ChartDataSerializer.
		/// </summary>
		/// <param name="cd">ChartData</param>
		public ChartDataSerializer(ChartData cd)
		{
			this._initChartDataSerializer(cd);
		}

		/// <summary>
		/// Scalars go straight into the fields, so a loaded hole value neither clears series caches
		/// nor raises a change. The series collection is cleared and rebuilt, then the other
		/// collections are attached through the Set* methods so they point back at cd.
		/// </summary>
		internal void SetChartData(ChartData cd)
		{
			if (cd == null)
				return;
			
			cd.m_hole = this.m_hole;
			cd.m_layout = this.m_layout;
			cd.m_defaultSet = this.m_defaultSet;
			cd.m_seriesWidth = this.m_seriesWidth;

			this.m_dscs.SetChartDataSeriesCollection(cd.SeriesList);
			cd.SetTrends(this.m_trends);
			cd.SetFuncs(this.m_funcs);
			cd.SetPointStyles(this.m_pstyles);
			cd.SetHighlight(this.m_hl);
		}

		[DefaultValue(Chart2DLayoutEnum.ArrayLayout)]
		[XmlAttribute]
		public Chart2DLayoutEnum Layout
		{
			set { this.m_layout = value; }
			get { return this.m_layout; }
		}

		/// <summary>
		/// This default matches the field's initial value, Single.MaxValue widened to double.
		/// </summary>
		[DefaultValue((double)Single.MaxValue)]
		[XmlAttribute]
		public double Hole
		{
			set { this.m_hole = value; }
			get { return this.m_hole; }
		}

		[DefaultValue(false)]
		[XmlAttribute]
		public bool DefaultSet
		{
			set { this.m_defaultSet = value; }
			get { return this.m_defaultSet; }
		}

		[DefaultValue(100)]
		[XmlAttribute]
		public int SeriesWidth
		{
			set { this.m_seriesWidth = value; }
			get { return this.m_seriesWidth; }
		}

		[CollectionElementType(typeof(DataSeriesSerializer))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataSeriesCollectionSerializer DataSeriesCollection
		{
			get
			{
				return this.m_dscs;
			}
		}

		[CollectionElementType(typeof(TrendLine))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TrendLinesCollection TrendsList
		{
			get
			{
				return this.m_trends;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FunctionsCollection FunctionsList
		{
			get
			{
				return this.m_funcs;
			}
		}


		[CollectionElementType(typeof(PointStyle))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PointStylesCollection PointStylesList
		{
			get
			{
				return this.m_pstyles;
			}
		}

		public DataHighlight Highlight
		{
			get
			{
				return this.m_hl;
			}
			set
			{
				this.m_hl = value;
			}
		}

		/// <summary>
		/// Named by the ShouldSerialize convention; whether Highlight is written is decided by the
		/// highlight object itself.
		/// </summary>
		public bool ShouldSerializeHighlight()
		{
			return this.m_hl.ShouldSerialize();
		}
	}

	/// <summary>
	/// Holds one DataSeriesSerializer per series, in collection order, so series order is kept
	/// through a save and load.
	/// </summary>
	internal class DataSeriesCollectionSerializer : CollectionBase
	{
		/// <summary>
		/// Create DataSeriesCollectionSerializer.
		/// </summary>
		public DataSeriesCollectionSerializer()
		{

		}

		/// <summary>
		/// Create DataSeriesCollectionSerializer.
		/// </summary>
		/// <param name="cdsc">ChartDataSeriesCollection</param>
		public DataSeriesCollectionSerializer(ChartDataSeriesCollection cdsc)
		{
			foreach (ChartDataSeries cds in cdsc)
			{
				DataSeriesSerializer dss = new DataSeriesSerializer(cds);
				this.InnerList.Add(dss);
			}
		}

		/// <summary>
		/// Clears the target and adds one new series per stored item, in order, so the target ends
		/// with exactly this list's count.
		/// </summary>
		public void SetChartDataSeriesCollection(ChartDataSeriesCollection cdsc)
		{
			cdsc.Clear();
			foreach (DataSeriesSerializer dss in this)
			{
				ChartDataSeries cds = cdsc.AddNewSeries();
				dss.SetChartDataSeries(cds);
			}
		}

		/// <summary>
		/// Casts on read, so an item of another type placed in InnerList throws
		/// InvalidCastException here.
		/// </summary>
		public DataSeriesSerializer this[int index]
		{
			get
			{
				return (DataSeriesSerializer)this.InnerList[index];
			}
			set
			{
				this.InnerList[index] = value;
			}
		}
	}
}

#endregion
