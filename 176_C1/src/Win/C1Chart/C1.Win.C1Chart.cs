/*
 * Manages a chart's text labels: a named collection, an inherited default style, hit-testing by
 * screen point, and an automatic arrangement pass. That pass moves labels whose compass is Auto
 * while treating the other labels, extra data labels and optionally plotted XY points as
 * obstacles. ArrangeLabels caches the arranger's output in _lbls_cache and reuses it until the
 * plot rectangle, axis scaling or translation, inversion, a default-style change or an arrangement
 * setting clears it. AutoLabelArrangement sends its setting changes back to its owning
 * ChartLabels, which clears the cache and repaints. DataLabel wraps a ChartLabel, forwards most
 * properties to it, and keeps its own text and a positive filter value.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.Win.C1ChartBase;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Styles;

namespace C1.Win.C1Chart
{
	#region Chart Labels

	/// <summary>
	/// Owns the label collection, the default label style, the arrangement settings and the cached
	/// arrangement result shared by the draw methods.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class ChartLabels
	{
		private C1Chart					m_chart;
		private baseChartStyle			m_defStyle;
		private LabelsCollection		m_labelsCollection;
		/// <summary>
		/// Counter handed out by _unique; each call returns the next value.
		/// </summary>
		private int						m_unique;
        /// <summary>
        /// Null means the arrangement must be rebuilt on the next ArrangeLabels call; an empty
        /// array means there was nothing to arrange, and it is reused until cleared.
        /// </summary>
        private TextLabel[]             _lbls_cache = null;
        /// <summary>
        /// The six axis fields and m_inv hold the X, Y and Y2 scaling, translation and inversion
        /// seen by the last TestAxes; any mismatch with the live axes clears the cache.
        /// </summary>
        private double                  m_xsc;
        private double                  m_xtr;
        private double                  m_ysc;
        private double                  m_ytr;
        private double                  m_y2sc;
        private double                  m_y2tr;
        private bool                    m_inv;
        /// <summary>
        /// Both constructors set _la._parent, so changing an arrangement setting reaches
        /// NotifyChanges.
        /// </summary>
        internal AutoLabelArrangement   _la = new AutoLabelArrangement();
        /// <summary>
        /// TextLabel objects that join the arrangement after the collection's Auto labels;
        /// _dataLabels_Fixed holds rectangles passed to the arranger as fixed positions.
        /// </summary>
        internal ArrayList              _dataLabels = new ArrayList();
        internal ArrayList              _dataLabels_Fixed = new ArrayList();
        /// <summary>
        /// Last plot-area rectangle seen by ArrangeLabels; a different rectangle clears the cache.
        /// </summary>
        private Rectangle               _pa_rect = Rectangle.Empty;


		/// <summary>
		/// m_chart and m_defStyle stay null here until setChart and _defaultLabelStyle supply them,
		/// and NotifyChanges and DefaultLabelStyle depend on them.
		/// </summary>
		public ChartLabels() 
		{
			m_labelsCollection = new LabelsCollection(this);
            _la._parent = this;
		}

		public ChartLabels(C1Chart chart)
		{
			m_chart = chart;
			// The default style is registered on the chart, derived from the chart's own style,
			// and given a transparent background.
			m_defStyle = new baseChartStyle( m_chart.AddStyle("LabelStyleDefault", m_chart.Style._style) );
			m_defStyle.BackColor = Color.Transparent;
			m_defStyle.setAsDefaultStyle();

			// Any change to the default style clears the arrangement cache and invalidates the
			// chart through NotifyChanges.
			m_defStyle.StyleChanged += new baseChartStyleEventHandler(onDefStyleChanged);

			m_labelsCollection = new LabelsCollection(this);
            _la._parent = this;
        }

		/// <summary>
		/// Returns the current value and then increments it, so the first call gives 0 and the next
		/// gives 1.
		/// </summary>
		internal int _unique()
		{
			int temp = m_unique;
			m_unique++;
			return temp;
		}

		internal void setChart(C1Chart chart)
		{
			m_chart = chart;
		}

		internal void setDefaultStyle(C1.Util.Styles.Style bcStyle)
		{
			// The handler is detached while the underlying style is swapped, so the swap itself
			// does not run NotifyChanges; it is attached again afterwards.
			m_defStyle.StyleChanged -= new baseChartStyleEventHandler(onDefStyleChanged);
			m_defStyle.setStyle(bcStyle);
			m_defStyle.StyleChanged += new baseChartStyleEventHandler(onDefStyleChanged);
		}

		internal void replaceContext(baseChartStyle styleInNewContext )
		{
			m_defStyle.replaceStyle( styleInNewContext.utilStyle() );
		}

		internal C1Chart _chart
		{
			get
			{
				return m_chart;
			}
		}

		internal int Count
		{
			get
			{
				return m_labelsCollection.Count;
			} 
		}

        /// <summary>
        /// Sets LabelIndex to the topmost visible label under the point, or to -1, and returns
        /// whether one was found.
        /// </summary>
        public bool LabelFromCoord(int XCoord, int YCoord, ref int LabelIndex)
        {
            int code;
            LabelIndex = getLabelAtCoord(XCoord, YCoord, out code);
            return LabelIndex >= 0;
        }


		/// <summary>
		/// Scans from the last index down because DrawLabels paints in ascending order, so later
		/// labels lie on top. The first visible label with a non-zero region code wins; with no
		/// hit, or an empty collection, the result is -1 with code 0.
		/// </summary>
		internal int getLabelAtCoord(int XCoord, int YCoord, out int regionCode)
		{
			int count = Count;
			ChartLabel chartLabel;

			if (count > 0)
			{
				for (int i = count - 1 ; i >= 0 ; i--)
				{
					chartLabel = this[i]._label;

					if (chartLabel != null && chartLabel.Visible)
					{
						int code = chartLabel.getRegionCode(XCoord, YCoord);
						if (code != 0)
						{
							regionCode = code;
							return i;
						}
					}
				}
			}

			regionCode = 0;
			return -1;
		}

		/// <summary>
		/// Same scan as getLabelAtCoord, keeping only the region code (0 when no label is hit).
		/// </summary>
		internal int getRegionCode(int XCoord, int YCoord)
		{
			int code;
			
			this.getLabelAtCoord(XCoord, YCoord, out code);

			return code;
		}

		internal void setLabelsCollection(LabelsCollection labColl)
		{
			m_labelsCollection = labColl;
		}


		/// <summary>
		/// Runs when there are data labels even if the collection is empty. Order: arrange with
		/// forced auto-positioning, reposition the fixed-compass labels, then draw the visible
		/// labels in index order.
		/// </summary>
		internal void DrawLabels(System.Drawing.Graphics g, Rectangle r)
		{
            int lc = m_labelsCollection.Count;

            if (lc > 0 || _dataLabels.Count > 0)
            {
                ArrangeLabels(g, r, true);
                this.AutoPosition(g, r);

                for (int i = 0; i < lc; i++)
                {
                    ChartLabel chartLabel = this[i]._label;
                    if (chartLabel.Visible)
                        chartLabel.Draw(g, r);
                }
            }
		}

        /// <summary>
        /// Recomputes position for visible labels with a fixed compass and clears their
        /// _autoPosition flag, so DrawLabelsAfterLayoutEvent does not reposition them again.
        /// </summary>
        internal void AutoPosition(Graphics g, Rectangle r)
        {
            int lc = m_labelsCollection.Count;

            for (int i = 0; i < lc; i++)
            {
                Label l = this[i];
                ChartLabel chartLabel = l._label;
                if (chartLabel.Visible && chartLabel.Compass != LabelCompassEnum.Auto)
                {
                    chartLabel.AutoPosition(g, r);
                    l._autoPosition = false;
                }
            }
        }

		/// <summary>
		/// Arranges without forcing, so ArrangeLabels repositions only Auto-compass labels. Labels
		/// still flagged _autoPosition are repositioned before DrawAfterLayoutEvent. Data labels
		/// alone do not trigger this pass.
		/// </summary>
		internal void DrawLabelsAfterLayoutEvent(System.Drawing.Graphics g, Rectangle r)
		{
			int lc = m_labelsCollection.Count;

			if (lc > 0)
			{
                ArrangeLabels(g, r, false);

				for(int i = 0 ; i < lc ; i++)
				{
					Label l = this[i];
                    ChartLabel chartLabel = l._label;
					if (chartLabel.Visible)
					{
                        if (l._autoPosition) 
                            chartLabel.AutoPosition(g, r);

                        chartLabel.DrawAfterLayoutEvent(g, r);
					}
				}
			}
		}

		internal void NotifyChanges()
		{
            // The cache is cleared before invalidation so the next paint rebuilds the arrangement
            // from current label state.
            ClearArrangmentCache();
			m_chart.Invalidate(); 
		}

		private void onDefStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			this.NotifyChanges();
		}
		
		internal baseChartStyle _defaultLabelStyle
		{
			get
			{
				return m_defStyle;
			}
			// Assigning a style clears the cache and repaints through NotifyChanges.
			set
			{
				m_defStyle = value;
				this.NotifyChanges();
			}
		}

		[C1Description("Gets the DefaultLabelStyle.  All labels inherit from this Style.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Style DefaultLabelStyle
		{
			get
			{
				// Each call returns a new Style wrapper around the same m_defStyle.
				return new Style(m_defStyle);
			}	
		}

		[C1Description("Gets the LabelsCollection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public LabelsCollection LabelsCollection
		{
			get
			{
				return m_labelsCollection;
			}	
		}	

		[C1Description("Gets the specified label from the collection by numerical index")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Label this[int index]
		{
		    get
			{
				return m_labelsCollection[index];
			}
		}

		[C1Description("Gets the specified label from the collection by name")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Label this[string name]
		{
		    get
			{
				return m_labelsCollection[name];
			}
		}

        /// <summary>
        /// Compares the stored snapshot with the live X, Y and Y2 axes and the inversion flag. On
        /// any difference it stores the new values and clears the cache, so labels are rearranged
        /// after a zoom, scroll or axis swap.
        /// </summary>
        internal void TestAxes()
        {
            ChartArea ca = this._chart._chartarea;
            ChartAxis xa = ca.AxisX;
            ChartAxis ya = ca.AxisY;
            ChartAxis y2a = ca.AxisY2;
            if (m_xsc != xa.Scaling || m_xtr != xa.Translation ||
               m_ysc != ya.Scaling || m_ytr != ya.Translation ||
               m_y2sc != y2a.Scaling || m_y2tr != y2a.Translation ||
               m_inv != ca.Inverted)
            {
                m_xsc = xa.Scaling;
                m_xtr = xa.Translation;
                m_ysc = ya.Scaling;
                m_ytr = ya.Translation;
                m_y2sc = y2a.Scaling;
                m_y2tr = y2a.Translation;
                m_inv = ca.Inverted;
                ClearArrangmentCache();
            }
        }

        internal void ClearArrangmentCache()
        {
            _lbls_cache = null;
        }

        [C1Description("Gets the AutoLabelArrangement object which controls label arrangement.")]
        public AutoLabelArrangement AutoArrangement
        {
            get
            {
                return _la;
            }
        }

        /// <summary>
        /// Forces a rearrangement and repaint on the next paint.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Arrange()
        {
            ClearArrangmentCache();
            NotifyChanges();
        }

        internal void ArrangeLabels(Graphics g, Rectangle r, bool forceAutoPosition)
        {
            // A moved or resized plot area always invalidates the cache; otherwise only axis
            // changes can, through TestAxes.
            Rectangle bounds = this._chart.ChartArea.PlotArea._plotarea._rect;
            if (bounds != this._pa_rect)
            {
                this._pa_rect = bounds;
                ClearArrangmentCache();
            }
            else
                this.TestAxes();

            TextLabel[] labels;
            
            // Rebuild only when the cache is empty. Each visible label is auto-positioned when
            // forced or when its compass is Auto. It is then wrapped in a TextLabel anchored at
            // connection point [1], with Tag pointing back to the ChartLabel. Only valid labels
            // take part: Auto ones are moved, others add their rectangle as an obstacle.
            if (_lbls_cache == null)
            {
                ArrayList labels1 = new ArrayList();    //labels that will be arranged
                ArrayList fixedLabels = new ArrayList();    //labels that will have fixed position

                int lc = m_labelsCollection.Count;

                for (int i = 0; i < lc; i++)
                {
                    ChartLabel l = this[i]._label;
                    if (l.Visible)
                    {
                        //if in Auto position recalculate it always
                        if (forceAutoPosition || l.Compass == LabelCompassEnum.Auto)
                        {
                            l.AutoPosition(g, r);
                        }

                        TextLabel lbl = new TextLabel(l.m_pointConnect[1], l.Size, _la._offset);
                        lbl.Tag = l;
                        if (l.m_valid)
                            if (l.Compass == LabelCompassEnum.Auto)
                                labels1.Add(lbl);
                            else
                                fixedLabels.Add(l._rect);
                    }
                }

                //data labels
                lc = labels1.Count + this._dataLabels.Count;
                // With nothing to move, an empty array is cached and the method returns before the
                // apply loop, so later calls skip the rebuild until the cache is cleared.
                if (lc == 0)
                {
                    this._lbls_cache = new TextLabel[0];
                    return;
                }                
                // Collection labels come first and data labels follow: with 2 Auto labels and 3
                // data labels the array has 5 entries, with the data labels at indexes 2 to 4.
                labels = new TextLabel[lc];
                labels1.CopyTo(labels);             
                foreach (TextLabel l in this._dataLabels)
                    l._offset = this._la._offset;
                this._dataLabels.CopyTo(labels, labels1.Count);
                
                //arrange labels
                Arranger a = new Arranger(labels);

                // Fixed rectangles are the collection's non-Auto labels followed by
                // _dataLabels_Fixed; the arranger's FixedLabels is set only when there is at least
                // one.
                lc = fixedLabels.Count + this._dataLabels_Fixed.Count;
                if (lc > 0)
                {
                    Rectangle[] fixedPos = new Rectangle[lc];
                    fixedLabels.CopyTo(fixedPos);
                    this._dataLabels_Fixed.CopyTo(fixedPos, fixedLabels.Count);
                    a.FixedLabels = fixedPos;
                }

                a.Bounds = bounds;
                a.SetParameters(_la);

                // Screen data points are supplied only when the StraightToReal option is set and
                // Method equals 0.
                if ((_la.Options & AutoLabelArrangementOptions.StraightToReal) > 0 && _la.Method == 0)
                    a.Points = GetScreenDataPoints();

                a.Arrange();

                this._lbls_cache = a.Labels;
            }
            
            // Runs on every call, including cache reuse, and writes arranged results back through
            // Tag. Entries whose Tag is not a ChartLabel are skipped. Hidden labels get an empty
            // size. Otherwise location and border point ([0]) are copied, and when Text is not
            // null the size, text and anchor ([1]) are copied too, the label is marked valid and
            // drawn.
            labels = this._lbls_cache;
            if (labels != null)
            foreach (TextLabel l in labels)
            {
                ChartLabel l1 = l.Tag as ChartLabel;
                if (l1 != null)
                {
                    if (l.IsHidden)                        
                        l1.m_size = System.Drawing.Size.Empty;
                    else
                    {
                        l1.m_location = new Point(l.Rectangle.Location.X, l.Rectangle.Location.Y);
                        l1.m_pointConnect[0] = l.GetBorderPoint();
                        if (l.Text != null)
                        {
                            l1.m_size = l.Size;
                            l1.m_text = l.Text;
                            l1.m_pointConnect[1] = l.Point;
                            l1.m_valid = true;
                            l1.Draw(g, r);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects screen positions of points in XYPlot groups that have an xyCache, for series
        /// displayed Normal or ExcludeHoles. Only the first min(x length, y length) pairs inside
        /// the axis min/max are kept. Each is mapped as value * scale + translation, rounded: x =
        /// 2, scale 10, translation 5 gives 25. When inverted, the Y value maps to screen X.
        /// Returns null rather than an empty array.
        /// </summary>
        private Point[] GetScreenDataPoints()
        {
            ArrayList res = new ArrayList();

            foreach (ChartGroup i in this._chart.ChartGroups.ChartGroupsCollection)
                if (i.ChartType == Chart2DTypeEnum.XYPlot)
                {
                    xyCache rcache = i._plotCache as xyCache;
                    if (rcache != null)
                    {
                        double minX = rcache.m_axisX.Min;
                        double maxX = rcache.m_axisX.Max;
                        double minY = rcache.m_axisY.Min;
                        double maxY = rcache.m_axisY.Max;
                        for (int j = 0, s = i.ChartData.SeriesList.Count; j < s; j++)
                        {
                            ChartDataSeries ds = i.ChartData.SeriesList[j];
                            if (ds.Display == SeriesDisplayEnum.Normal ||
                                ds.Display == SeriesDisplayEnum.ExcludeHoles)
                            {
                                double[] xData = ds.m_cpdata.m_xData;
                                double[] yData = ds.m_cpdata.m_yData;
                                if (xData != null && yData != null)
                                {
                                    int dlen = Math.Min(xData.Length, yData.Length);
                                    if (rcache.m_inverted)
                                    {
                                        for (int pos = 0; pos < dlen; pos++)
                                        {
                                            if (xData[pos] >= minX && xData[pos] <= maxX &&
                                               yData[pos] >= minY && yData[pos] <= maxY)
                                            {
                                                int xt = (int)Math.Round(yData[pos] * rcache.m_xscale + rcache.m_xtrans);
                                                int yt = (int)Math.Round(xData[pos] * rcache.m_yscale + rcache.m_ytrans);
                                                res.Add(new Point(
                                                    xt,
                                                    yt));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int pos = 0; pos < dlen; pos++)
                                        {
                                            if (xData[pos] >= minX && xData[pos] <= maxX &&
                                               yData[pos] >= minY && yData[pos] <= maxY)
                                            {
                                                int xt = (int)Math.Round(xData[pos] * rcache.m_xscale + rcache.m_xtrans);
                                                int yt = (int)Math.Round(yData[pos] * rcache.m_yscale + rcache.m_ytrans);
                                                res.Add(new Point(
                                                        xt,
                                                        yt
                                                        ));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            if (res.Count > 0)
                return (Point[])res.ToArray(typeof(Point));
            else
                return null;
        }
	}

    /// <summary>
    /// Arrangement settings whose changes are forwarded to the owning ChartLabels; with no parent,
    /// NotifyChanges does nothing.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [TypeConverter(typeof(c1ChartTypeConverter))]
    public class AutoLabelArrangement : C1.Win.C1ChartBase.AutoLabelArrangement
    {
        internal ChartLabels _parent;

        protected override void NotifyChanges()
        {
            if (this._parent != null)
                _parent.NotifyChanges();
        }


        [C1Description("Gets or sets the options of label arrangement.")]
        [DefaultValue(AutoLabelArrangementOptions.Default)]
        [Editor(typeof(C1.Win.C1ChartBase.FlagEditor), typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        [XmlAttribute]
        public new AutoLabelArrangementOptions Options
        {
            get
            {
                return (AutoLabelArrangementOptions)this._options;
            }
            set
            {
                this._options = (C1.Win.C1ChartBase.AutoLabelArrangementOptions)value;
                NotifyChanges();
            }
        }

        [C1Description("Gets or sets the method of label arrangement.")]
        [DefaultValue(AutoLabelArrangementMethodEnum.Decimation)]
        [XmlAttribute]
        public new AutoLabelArrangementMethodEnum Method
        {
            get
            {
                return (AutoLabelArrangementMethodEnum)this._method;
            }
            set
            {
                this._method = (C1.Win.C1ChartBase.AutoLabelArrangementMethodEnum)value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Copies options, iteration limit, offset and method from another instance without
        /// notifying; a null argument is ignored and _parent is not copied.
        /// </summary>
        internal void fromOther(AutoLabelArrangement arr)
        {
            if (arr != null)
            {
                _options = arr._options;
                _max_iterations = arr._max_iterations;
                _offset = arr._offset;
                _method = arr._method;
            }
        }
    }

	/// <summary>
	/// Exposes a ChartLabel's connection, offset, compass, visibility and style through forwarding
	/// properties, and keeps its own text and filter.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class DataLabel
	{
		private ChartLabel m_label;
        /// <summary>
        /// Starts at 1; the setter only accepts values above zero.
        /// </summary>
        private int m_filter = 1;
        /// <summary>
        /// Kept apart from the wrapped label's text and never null; the Text setter turns null into
        /// an empty string.
        /// </summary>
        internal string m_text2 = String.Empty;
		/// <summary>
		/// Wrapper created lazily by the Style getter and reused afterwards.
		/// </summary>
		Style l_style;

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataLabel()
		{
            m_label = new ChartLabel();
		}

		internal ChartLabel _label
		{
			get
			{
				return m_label;
			}
		}

		public void Dispose()
		{
			if (m_label != null)
			{
				m_label.Dispose();
			}
		}
		
		internal void NotifyChanges()
		{
			if (m_label != null)
			{
				m_label.NotifyChanges();
			}
		}

		[C1Description("Gets or sets whether a connecting line is drawn to an associated data point")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(false)]
		public bool Connected
		{
			get
			{
				return m_label.Connected;
			}
			set
			{
				m_label.Connected = value;
			}
		}

		[C1Description("Gets or sets the offset distance from an associated data point")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(0)]
		public int Offset
		{
			get
			{
				return m_label.Offset;
			}
			set
			{
				m_label.Offset = value;
			}
		}

		[C1Description("Gets or sets the position of the label relative it's specified location")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(LabelCompassEnum.East)]
		public LabelCompassEnum Compass
		{
			get
			{
				return m_label.Compass;
			}
			set
			{
				m_label.Compass = value;
			}
		}

		internal baseChartStyle _style
		{
			get
			{
				return m_label.Style;
			}
		}

		[C1Description("Gets the Style object of the label.  Inherits from the ChartLabels.DefaultLabelStyle property")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Style Style
		{
			get
			{
				// The first call builds the wrapper from the wrapped label's style; later calls
				// return the same object.
				if (l_style == null)
					l_style = Style.newStyleFromBaseStyle(m_label.Style);
				return l_style;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeStyle()
		{
			return this.Style._style.isSpecialized();
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetStyle()
		{
			// Clears the style's specialization so it falls back to the inherited default label
			// style.
			this.Style._style.clearSpecialization();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute]
		internal string StyleName
		{
			get
			{
				return m_label.StyleName;
			}
			set
			{
				m_label.StyleName = value;
			}
		}

		[C1Description("Get or sets the text of the label.")]
		[RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
		public string Text
		{
			get
			{
				return m_text2;
			}
			// Compares before storing, so an unchanged value does nothing. Setting null while the
			// text is "" still counts as a change: null is stored, replaced by "", and
			// NotifyChanges runs.
			set
			{
				if (m_text2 != value)
				{
					m_text2 = value;


					if (m_text2 == null)
					{
						m_text2 = String.Empty;
					}

					m_label.NotifyChanges();
				}
			}
		}

		[C1Description("Gets or sets the label visibility")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(false)]
		public bool Visible
		{
			get
			{
				return m_label.Visible;
			}
			set
			{
				m_label.Visible = value;
			}
		}

        [C1Description("Gets or sets the filter value of the data label.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        [DefaultValue(1)]
        public int Filter
        {
            get
            {
                return m_filter;
            }
            // Zero, negative and unchanged values are ignored: setting 0 leaves the filter at its
            // previous value and does not notify.
            set
            {
                if (m_filter != value && value > 0)
                {
                    m_filter = value;
                    NotifyChanges();
                }
            }
        }
	}
	#endregion
}
