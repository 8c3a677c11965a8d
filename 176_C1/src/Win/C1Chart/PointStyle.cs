using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1ChartBase;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;

using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <exclude/>
	public class PointStyleSelectEventArgs : EventArgs
	{
		private int _si;
		private int _pi;
		private bool _selected;

		internal PointStyleSelectEventArgs(int si, int pi)
		{
			_si = si;
			_pi = pi;
		}

		/// <summary>
		/// Returns an index of the data series used while drawing the point style.
		/// </summary>
		public int SeriesIndex
		{
			get
			{
				return _si;
			}
		}

		/// <summary>
		/// Returns an index of the data point used while drawing the point style.
		/// </summary>
		public int PointIndex
		{
			get
			{
				return _pi;
			}
		}

		/// <summary>
		/// When handling the event, set whether the PointStyle object
		/// should be drawn on a chart or not.
		/// </summary>
		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
			}
		}
	}

	/// <summary>
	/// The PointStyle class defines style options for data
	/// points on charts.
	/// </summary>
	public class PointStyle : iNotifyChanges, ILegendEntry, ICloneable
	{
		/// <summary>
		/// The clone gets its own copies of the symbol and line styles, wired to notify the clone.
		/// The fill style and the Select handlers are not copied, and the clone belongs to no
		/// collection.
		/// </summary>
		object ICloneable.Clone()
		{
			PointStyle ps = new PointStyle();
			ps._legendEntry = _legendEntry;
			if (_lstyle != null)
			{
				ps._lstyle = (ChartLineStyle)((ICloneable)_lstyle).Clone();
				ps._lstyle.setNotifyChanges(ps);
			}
			ps._offset = _offset;
			ps._pi = _pi;
			ps._selection = _selection;
			ps._si = _si;
			if (_sstyle != null)
			{
				ps._sstyle = (ChartSymbolStyle)((ICloneable)_sstyle).Clone();
				ps._sstyle.setNotifyChanges(ps);
			}
			ps._text = _text;
			return ps;
		}

		private int _si;
		private int _pi;
		private ChartSymbolStyle _sstyle = new ChartSymbolStyle();
		private ChartLineStyle _lstyle = new ChartLineStyle();
		private int _offset;
		private string _text = "";
		private PointStyleSelectionEnum _selection;
        private FillStyle _fstyle = new FillStyle();
		private PointStylesCollection _pscoll;
		private bool _legendEntry;

		private bool notify = true;

		/// <summary>
		/// True when any Select handler is attached; the collection uses this to keep its count of
		/// custom selectors.
		/// </summary>
		internal bool _iswired
		{
			get
			{
				return _select != null;
			}
		}

        /// <summary>
        /// Gets or sets the fill style. 
        /// </summary>
        [
        C1Description("Gets or sets the fill style."),
        C1Category("Appearance"),
        ]
        public FillStyle FillStyle
		{
			get
			{
                return _fstyle;
			}
			set
			{
                if (_fstyle != value)
				{
                    _fstyle = value;
                    if (_fstyle != null)
                    {
                        _fstyle._parent = this;
                    }
					NotifyChanges();
				}
			}
		}

		internal PointStylesCollection PointStyles
		{
			get
			{
				return _pscoll;
			}
			set
			{
				_pscoll = value;
			}
		}

		/// <summary>
		/// Every style holds a child that reports changes back to this object, so a nested edit
		/// refreshes the chart.
		/// </summary>
		private void Init()
		{
			_sstyle.Color = SystemColors.ControlText;
			_sstyle.Shape = SymbolShapeEnum.Dot;
			_sstyle.setNotifyChanges(this);
			_lstyle.Color = SystemColors.ControlText;
			_lstyle.Pattern = _lstyle.m_defaultPattern = LinePatternEnum.Dash;
			_lstyle.setNotifyChanges(this);
            _fstyle._parent = this;
		}

		/// <summary>
		/// Creates a default instance of a PointStyle.
		/// </summary>
		public PointStyle()
		{
			Init();
		}

		/// <summary>
		/// Creates an instance of a PointStyle.
		/// </summary>
		/// <param name="seriesIndex">An index of the data series associated with the point style.</param>
		/// <param name="pointIndex">An index of the data point associated with the point style.</param>
		public PointStyle(int seriesIndex, int pointIndex)
		{
			Init();
			_si = seriesIndex;
			_pi = pointIndex;
		}

		/// <summary>
		/// Subscribing and unsubscribing adjust the owning collection's customselect count.
		/// Handlers attached before the style joins a collection are counted by Add or Insert
		/// instead.
		/// </summary>
		private event PointStyleSelectEventHandler _select;

		/// <summary>
		/// An event which is fired when using  custom rules to select applicable point of the chart.
		/// </summary>
		public event PointStyleSelectEventHandler Select
		{
			add
			{
				_select += value;
				if (_pscoll != null)
					_pscoll.customselect++;
				NotifyChanges();
			}

			remove
			{
				_select -= value;
				if (_pscoll != null)
					_pscoll.customselect--;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets/Sets an index of the data series associated with the point style.
		/// </summary>
		[
		DefaultValue(0),
		TypeConverter(typeof(SeriesIndexConverter)),
		C1Description("Gets or sets the index of data series associated with the point style."),
		]
		public int SeriesIndex
		{
			get
			{
				return _si;
			}
			set
			{
				if (_si != value)
				{
					_si = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Requires the style to be in a collection that has ChartData, or this throws.
		/// </summary>
		internal int SeriesIndexCount
		{
			get
			{
				return PointStyles.ChartData.SeriesList.Count;
			}
		}

		/// <summary>
		/// Gets/Sets an index of the data point associated with the point style.
		/// </summary>
		[
		DefaultValue(0),
		TypeConverter(typeof(SeriesIndexConverter)),
		C1Description("Gets or sets the index of data point associated with the point style."),
		]
		public int PointIndex
		{
			get
			{
				return _pi;
			}
			set
			{
				if (_pi != value)
				{
					_pi = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Reports 0 when SeriesIndex is out of range, so editors can show an empty list.
		/// </summary>
		internal int PointIndexCount
		{
			get
			{
				ChartDataSeriesCollection list = PointStyles.ChartData.SeriesList;

				if (SeriesIndex >= 0 && SeriesIndex < list.Count)
					return (list[SeriesIndex].Length);
				else
					return 0;
			}
		}

		/// <summary>
		/// Gets/Sets the symbol style.
		/// </summary>
		[
		C1Description("Gets or sets the symbol style."),
		C1Category("Appearance"),
		]
		public ChartSymbolStyle SymbolStyle
		{
			get
			{
				return _sstyle;
			}
			set
			{
				if (_sstyle != value)
				{
					_sstyle = value;

					if (_sstyle != null)
						_sstyle.setNotifyChanges(this);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the line style.
		/// </summary>
		[
		C1Description("Gets or sets the line style."),
		C1Category("Appearance"),
		]
		public ChartLineStyle LineStyle
		{
			get
			{
				return _lstyle;
			}
			set
			{
				if (_lstyle != value)
				{
					_lstyle = value;

					if (_lstyle != null)
					{
						_lstyle.m_limitedProps = false;
						_lstyle.setNotifyChanges(this);
					}
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the offset for appropriate charts.
		/// </summary>
		[
		DefaultValue(0),
		C1Description("Gets or sets the offset for appropriate charts."),
		C1Category("Appearance"),
		]
		public int Offset
		{
			get
			{
				return _offset;
			}
			set
			{
				if (_offset != value)
				{
					_offset = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the selection method for the point style.
		/// </summary>
		[
		DefaultValue(PointStyleSelectionEnum.Index),
		C1Description("Gets or sets the selection method for the point style."),
		]
		public PointStyleSelectionEnum Selection
		{
			get
			{
				return _selection;
			}
			set
			{
				if (_selection != value)
				{
					_selection = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets/Sets whether the point style appears in the legend.
		/// </summary>
		[
		DefaultValue(false),
		C1Description("Gets or sets whether the point style appears in the legend."),
		C1Category("Appearance"),
		]
		public bool LegendEntry
		{
			get
			{
				return _legendEntry;
			}
			set
			{
				if (_legendEntry != value)
				{
					_legendEntry = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets/Sets the point style label.
		/// </summary>
		[
		DefaultValue(""),
		C1Description("Gets or sets the point style label."),
		C1Category("Appearance"),
		]
		public string Label
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Initiates refresh of the chart for all changes made in the series item.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (_pscoll != null && notify)
				_pscoll.NotifyChanges();
		}

		internal void DrawSymbol(Graphics g, PointF pt)
		{
            baseSymbolDraw bsd = new baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)SymbolStyle.Shape, SymbolStyle.Color, SymbolStyle.Size, null);
			if (!SymbolStyle.OutlineColor.IsEmpty)
			{
				bsd.Color2 = SymbolStyle.OutlineColor;
				bsd.Size2 = SymbolStyle.OutlineWidth;
			}
			bsd.Draw(g, pt);
			bsd.Dispose();
		}

		internal ChartDataSeries DataSeries
		{
			get
			{
				if (SeriesIndex >= 0 && SeriesIndex < PointStyles.ChartData.SeriesList.Count)
					return PointStyles.ChartData[SeriesIndex];
				return null;
			}
		}

		internal void OnSelect(PointStyleSelectEventArgs e)
		{
			if (_select != null)
				_select(this, e);
		}

		/// <summary>
		/// Notification is suppressed while handlers run, so style changes made inside a handler do
		/// not start a new redraw in the middle of evaluation.
		/// </summary>
		internal bool GetCustomLinePointStyle(int si, int pi)
		{
			PointStyleSelectEventArgs e = new PointStyleSelectEventArgs(si, pi);
			notify = false;
			OnSelect(e);
			notify = true;
			return (e.Selected);
		}
	}

	/// <summary>
	/// The PointStylesCollection class defines the collection of PointStyle
	/// objects.
	/// </summary>
	[Editor(typeof(PointStylesCollectionEditor), typeof(UITypeEditor))]
	public class PointStylesCollection : CollectionBase
	{
		private ChartData _cdata;
		private bool notify = true;

		internal ChartData ChartData
		{
			get
			{
				return _cdata;
			}
			set
			{
				_cdata = value;
			}
		}

		/// <summary>
		/// Gets the specified point style from the collection by numeric index.
		/// </summary>
		[C1Description("Gets the specified PointStyle from the collection by numeric index.")]
		public PointStyle this[int i]
		{
			get
			{
				return (PointStyle)this.List[i];
			}
		}

		/// <summary>
		/// Number of styles in this collection that have Select handlers attached.
		/// </summary>
		internal int customselect;

		/// <summary>
		/// Adds a new PointStyle object to the collection.
		/// </summary>
		/// <param name="ps">A PointStyle to add</param>
		public int Add(PointStyle ps)
		{
			// Add and Insert count handlers attached before the style joined the collection;
			// AddNewPointStyle adds a style with no handlers, so nothing is counted.
			if (ps._iswired)
				customselect++;
			return this.List.Add(ps);
		}

		/// <summary>
		/// Creates and adds a new PointStyle object to the collection.
		/// </summary>
		public PointStyle AddNewPointStyle()
		{
			var ps = new PointStyle();
			List.Add(ps);
			return ps;
		}

		/// <summary>
		/// Inserts a PointStyle object into the specified location
		/// of the collection's object array.
		/// </summary>
		/// <param name="index">The desired position in the array.</param>
		/// <param name="ps">The PointStyle to insert.</param>
		public void Insert(int index, PointStyle ps)
		{
			if (ps._iswired)
				customselect++;
			this.List.Insert(index, ps);
		}

		/// <summary>
		/// Removes a PointStyle object from the collection.
		/// </summary>
		/// <param name="ps">The PointStyle to remove.</param>
		public void Remove(PointStyle ps)
		{
			this.List.Remove(ps);
		}

		/// <summary>
		/// Determines if the collection contains the specified PointStyle.
		/// </summary>
		/// <param name="ps">The PointStyle that is searched for within the collection.</param>
		/// <returns>true, if value is found in array; otherwise, false.</returns>
		public bool Contains(PointStyle ps)
		{
			return this.List.Contains(ps);
		}

		/// <summary>
		/// This method begins copying to an array of objects at 
		/// the beginning of the target array.
		/// </summary>
		/// <param name="array">Zero-based array to which items are copied.</param>
		/// <param name="index">Specifies which array's index to start storing series.</param>
		public void CopyTo(PointStyle[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Provides the numeric index of a PointStyle.
		/// </summary>
		/// <param name="ps">The series to search for.</param>
		/// <returns>The numeric index of the series.</returns>
		public int IndexOf(PointStyle ps)
		{
			return this.List.IndexOf(ps);
		}

		#region Protected Overidding Members

		/// <summary>
		/// Performs additional custom processes after inserting
		/// a new element into the collection.
		/// </summary>
		/// <param name="index">Zero-based index at which to insert item.</param>
		/// <param name="value">The object to insert.</param>
		protected override void OnInsert(int index, Object value)
		{
			PointStyle ps = value as PointStyle;
			if (ps != null)
				ps.PointStyles = this;
			base.OnInsert(index, value);
			NotifyChanges();
		}

		/// <summary>
		/// Performs additional custom processes after clearing
		/// the contents of the collection.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Clearing drops every style, so the count of custom selectors is reset rather than
			// decremented one by one.
			customselect = 0;
			NotifyChanges();
		}

		/// <summary>
		/// Performs additional custom processes before removing 
		/// an element from the collection.
		/// </summary>
		/// <param name="index">Zero-based index at which to remove item.</param>
		/// <param name="value">The item to remove.</param>
		protected override void OnRemove(int index, Object value)
		{
			if (((PointStyle)value)._iswired)
				customselect--;
		}

		/// <summary>
		/// Performs additional custom processes after removing 
		/// an element from the collection.
		/// </summary>
		/// <param name="index">Zero-based index at which to remove item.</param>
		/// <param name="value">The item to remove.</param>
		protected override void OnRemoveComplete(Int32 index, Object value)
		{
			base.OnRemoveComplete(index, value);
			NotifyChanges();
		}
		#endregion

		internal void NotifyChanges()
		{
			if (_cdata != null && notify)
				_cdata.NotifyChanges();
		}

		/// <summary>
		/// Returns a style only when highlighting is enabled on whole series and the highlighted
		/// style is on this series.
		/// </summary>
		internal PointStyle GetSeriesStyle(int si)
		{
			if (_cdata != null && _cdata._hl != null && _cdata._hl.Enabled)
			{
				PointStyle ps = _cdata._hl.PointStyleActive;
				if (_cdata._hl.PlotElement == PlotElementEnum.Series && ps.SeriesIndex == si)
					return ps;
			}
			return null;
		}

		private void ResetMinMax()
		{
			_maxY = double.MinValue;
			_minY = double.MaxValue;
		}

		private double _maxY = double.MinValue;
		/// <summary>
		/// double.MinValue marks the cache as empty. It is filled lazily from visible series,
		/// skipping hole values, and reset at the start of every GetStyle call.
		/// </summary>
		private double MaxY
		{
			get
			{
				if (_maxY == double.MinValue && _cdata != null)
				{
					foreach (ChartDataSeries cds in _cdata.SeriesList)
						if (cds.Display != SeriesDisplayEnum.Exclude && cds.Display !=SeriesDisplayEnum.Hide)
						{
							double v = cds.cacheMaxY;
							if (!_cdata.IsHole(v) && v > _maxY)
								_maxY = v;
						}
				}
				return _maxY;
			}
		}

		private double _minY = double.MaxValue;
		private double MinY
		{
			get
			{
				if (_minY == double.MaxValue && _cdata != null)
				{
					foreach (ChartDataSeries cds in _cdata.SeriesList)
						if (cds.Display != SeriesDisplayEnum.Exclude && cds.Display != SeriesDisplayEnum.Hide)
						{
							double v = cds.cacheMinY;
							if (!_cdata.IsHole(v) && v < _minY)
								_minY = v;
						}
				}
				return _minY;
			}
		}

		/// <summary>
		/// An active highlight always takes priority. Otherwise the first matching style in
		/// collection order wins, so earlier entries shadow later ones.
		/// </summary>
		internal PointStyle GetStyle(int si, int pi)
		{
			if (_cdata != null && _cdata._hl != null && _cdata._hl.Enabled)
			{
				PointStyle ps = _cdata._hl.PointStyleActive;
				if (_cdata._hl.PlotElement == PlotElementEnum.Point)
				{
					if (ps.SeriesIndex == si && ps.PointIndex == pi)
						return ps;
				}
				else
				{
					if (ps.SeriesIndex == si)
						return ps;
				}
			}

			// Sets notify again in case an earlier handler threw while notification was switched
			// off.
			notify = true;
			if (Count > 0)
			{
				if (si < 0 && si >= _cdata.SeriesList.Count) return null;

				// Data-wide extremes are recomputed on each call, so changes to visibility are
				// picked up.
				ResetMinMax();
				for (int i = 0; i < Count; i++)
				{
					PointStyle ps = this[i];
					switch (ps.Selection)
					{
						case PointStyleSelectionEnum.Custom:
							PointStyleSelectEventArgs e = new PointStyleSelectEventArgs(si, pi);
							notify = false;
							ps.OnSelect(e);
							notify = true;
							if (e.Selected)
								return ps;
							break;

						case PointStyleSelectionEnum.Index:
							if (ps.SeriesIndex == si && ps.PointIndex == pi)
								return ps;
							break;

						case PointStyleSelectionEnum.DataMaxX:
							// X extremes compare the point's X value (array type 0) and Y extremes
							// its Y value (array type 1), using exact equality, so every point
							// tied at the extreme matches.
							if (IsEqual(si, pi, _cdata.MaxX, 0))
								return ps;
							break;

						case PointStyleSelectionEnum.DataMinX:
							if (IsEqual(si, pi, _cdata.MinX, 0))
								return ps;
							break;

						case PointStyleSelectionEnum.DataMaxY:
							if (IsEqual(si, pi, MaxY, 1))
								return ps;
							break;

						case PointStyleSelectionEnum.DataMinY:
							if (IsEqual(si, pi, MinY, 1))
								return ps;
							break;

						case PointStyleSelectionEnum.SeriesMaxX:
							if (si == ps.SeriesIndex && IsEqual(si, pi, _cdata[si].cacheMaxX, 0))
								return ps;
							break;

						case PointStyleSelectionEnum.SeriesMinX:
							if (si == ps.SeriesIndex && IsEqual(si, pi, _cdata[si].cacheMinX, 0))
								return ps;
							break;

						case PointStyleSelectionEnum.SeriesMaxY:
							if (si == ps.SeriesIndex && IsEqual(si, pi, _cdata[si].cacheMaxY, 1))
								return ps;
							break;

						case PointStyleSelectionEnum.SeriesMinY:
							if (si == ps.SeriesIndex && IsEqual(si, pi, _cdata[si].cacheMinY, 1))
								return ps;
							break;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// An index outside the series gives false rather than throwing. Values are converted to
		/// double before the exact comparison.
		/// </summary>
		internal bool IsEqual(int si, int pi, double val, int artype)
		{
			ChartDataSeries cds = _cdata[si];

			if (pi >= 0 && pi < cds.X.Count)
			{
				double v = Convert.ToDouble(artype == 0 ? cds.X[pi] : cds.Y[pi]);
				if (v == val)
					return true;
			}
			return false;
		}

		internal int GetMaxOffset()
		{
			int offset = 0;
			for (int i = 0; i < Count; i++)
			{
				PointStyle ps = this[i];
				if (ps.Offset > offset)
					offset = ps.Offset;
			}
			return offset;
		}

		/// <summary>
		/// Collects the styles whose line pattern applies inside the range minpi to maxpi: Index
		/// styles must fall in the range, while Custom styles are always included and filtered
		/// later through GetCustomLinePointStyle. Returns null when the collection is empty.
		/// </summary>
		internal PointStyle[] GetLinePointStyles(int si, int minpi, int maxpi)
		{
			PointStyle[] pss = null;

			if (Count > 0)
			{
				if (si < 0 && si >= _cdata.SeriesList.Count)
					return null;

				ArrayList al = new ArrayList();

				for (int i = 0; i < Count; i++)
				{
					PointStyle ps = this[i];
					switch (ps.Selection)
					{
						case PointStyleSelectionEnum.Index:
							if (ps.SeriesIndex == si && 
								ps.PointIndex >= minpi && ps.PointIndex <= maxpi && 
								ps.LineStyle.Pattern != LinePatternEnum.None)
								al.Add(ps);
							break;

						case PointStyleSelectionEnum.Custom:
							if (ps.LineStyle.Pattern != LinePatternEnum.None)
								al.Add(ps);
							break;
					}
				}
				pss = (PointStyle[])al.ToArray(typeof(PointStyle));
			}
			return (pss);
		}
	}
}
