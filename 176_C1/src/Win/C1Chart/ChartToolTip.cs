/*
 * Shows chart tooltips by hooking the chart's mouse-move and click events and passing the cursor
 * position to DoProcessing, which finds the chart region under it and picks text for a label, a
 * plot-area point or series, a legend entry, the header, footer or an axis. Text for labels,
 * points and series is built by filling one shared Keywords table and letting it replace keywords
 * in the element's TooltipText. The chart's OnShowTooltip then receives the text before it is set
 * on a single WinForms ToolTip. The cached indices and region stop the text from being rebuilt
 * while the cursor stays over the same element. The chart must be assigned before Enabled turns
 * true, since only then are the ToolTip, keywords and handlers created.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using C1.Win.C1ChartBase;
using C1.Util.Localization;
using System.Xml.Serialization;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Represents tooltip information.
    /// </summary>
    [ TypeConverter(typeof(c1ChartTypeConverter))]
    public class ChartToolTip : IDisposable
    {
        bool _enabled = false;
		ToolTip _tt = null;
		C1Chart _chart = null;
		SelectActionEnum _sa = SelectActionEnum.MouseOver;
		PlotElementEnum _pe = PlotElementEnum.Points;
		Keywords _kwords = null;
		ChartRegionEnum _cr;

		/// <summary>
		/// Runs when the chart raises NotifyReset: it detaches this object from that event and,
		/// outside design mode, from the mouse-move and click events, so the tooltip stops reacting
		/// to the mouse.
		/// </summary>
		void NotifyReset(object sender, EventArgs e)
		{
			if(_chart != null)
			{
				_chart.NotifyReset -= new EventHandler(NotifyReset);
				if(!_chart.IsDesign)
				{
					_chart.MouseMove -= new MouseEventHandler(MouseMove);
					_chart.Click -= new EventHandler(Click);
				}
			}
		}
		/// <summary>
		/// Moves the NotifyReset subscription from the old chart to the new one; the mouse and
		/// click handlers are not moved here, they are attached by Enabled through SetHandlers.
		/// </summary>
		internal C1Chart chart
		{
			set
			{
				if(_chart != value)
				{
					if(_chart != null)
					{
						_chart.NotifyReset -= new EventHandler(NotifyReset);
					}
					_chart = value;
					if(_chart != null)
					{
						_chart.NotifyReset += new EventHandler(NotifyReset);
					}
				}
			}
		}
		/// <summary>
		/// Delays in milliseconds, held until _tt exists; after that the delay properties read and
		/// write the ToolTip directly and these fields stop changing.
		/// </summary>
		int _automaticDelay = 500;
		int _autoPopDelay = 5000;
		int _initialDelay = 500;
		int _reshowDelay = 100;

		/// <summary>
		/// Series, point, group and label indices of the element last shown, -1 meaning none;
		/// comparing against them lets DoProcessing skip rebuilding text while the cursor stays on
		/// one element.
		/// </summary>
		int _si = -1;
		int _pi = -1;
		int _gi = -1;
		int _li = -1;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public ChartToolTip()
		{
			
		}

		/// <summary>
		/// IDisposable Method
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void Dispose()
		{
			if(_tt != null)
			{
				_tt.Dispose();
				_tt = null;
			}
		
		}

		[ C1Description("Gets or sets the action associated with tooltip."),
		DefaultValue(SelectActionEnum.MouseOver)]
		public SelectActionEnum SelectAction 
		{ 
			get
			{
				return _sa;
			}
			set
			{
				if(_sa != value)
					_sa = value;
			}
		}

		[ C1Description("Gets or sets the plot element."),
		DefaultValue(PlotElementEnum.Points)]
		public PlotElementEnum PlotElement
		{ 
			get
			{
				return _pe;
			}
			set
			{
				if(_pe != value)
					_pe = value;
			}
		}

		/// <summary>
		/// Enables (true) or disables (false) tooltip
		/// </summary>
		[ C1Description("Gets or sets a value indicating whether the tooltip is enabled."),
		DefaultValue(false)]
		public bool Enabled 
		{ 
			get
			{
				return _enabled;
			}
			set
			{
				// Only a change does work, so setting the same value twice never adds the handlers
				// twice; with no chart assigned, just the flag is stored.
				if(value != _enabled)
				{
					_enabled = value;
					// set chart
					if(_chart != null)
					{
						// create if needed
						if(_tt == null)
						{
							// The ToolTip is created once, with the delays stored so far, and is
							// kept when Enabled goes back to false; only Dispose releases it.
							_tt = new ToolTip();
							_tt.AutomaticDelay = _automaticDelay;
							_tt.AutoPopDelay = _autoPopDelay;
							_tt.InitialDelay = _initialDelay;
							_tt.ReshowDelay = _reshowDelay;
						}
						// create keywords if needed
						if(_kwords == null)
							_kwords = new Keywords();
						
						SetHandlers();
					}
				}
			}
		}

		[ C1Description("Gets or sets the automatic delay for the tooltip."),
		DefaultValue(500)]
		public int AutomaticDelay
		{
			get
			{
				if (_tt != null)
					return _tt.AutomaticDelay;
				return _automaticDelay;
			}
			set
			{ 
				if (_tt != null)
					_tt.AutomaticDelay = value; 
				else
					_automaticDelay = value;
			}
		}

		[ DefaultValue(5000), 
		C1Description("Gets or sets the period of time the tooltip remains visible if the mouse pointer is stationary within an area with specified tooltip text.")]
		public int AutoPopDelay
		{
			get
			{
				if (_tt != null)
					return _tt.AutoPopDelay;
				return _autoPopDelay;
			}
			set
			{
				if (_tt != null)
					_tt.AutoPopDelay = value; 
				else
					_autoPopDelay = value;
			}
		}

		[ DefaultValue(500), 
		C1Description("Gets or sets the time that passes before the tooltip appears.")]
		public int InitialDelay
		{
			get
			{
				if (_tt != null)
					return _tt.InitialDelay;
				return _initialDelay;
			}
			set
			{
				if (_tt != null)
					_tt.InitialDelay = value; 
				else
					_initialDelay = value;
			}
		}

		[ DefaultValue(100), 
		C1Description("Gets or sets the length of time that must transpire before subsequent tooltip windows appear as the mouse pointer moves from one area to another.")]
		public int ReshowDelay
		{
			get
			{
				if (_tt != null)
					return _tt.ReshowDelay;
				return _reshowDelay;
			}
			set
			{
				if (_tt != null)
					_tt.ReshowDelay = value; 
				else
					_reshowDelay = value;
			}
		}

		void SetHandlers()
		{
			// In design mode no handlers are attached or removed, so the tooltip stays inactive in
			// the designer.
			if(_chart.IsDesign)
				return;
			if(_enabled)
			{
				_chart.MouseMove += new MouseEventHandler(MouseMove);
				_chart.Click += new EventHandler(Click);
			}
			else
			{
				_chart.MouseMove -= new MouseEventHandler(MouseMove);
				_chart.Click -= new EventHandler(Click);
			}
		}
		void Click(object sender, EventArgs e)
		{
			if(_sa == SelectActionEnum.Click)
			{
				// Click carries no coordinates, so the current screen mouse position is converted
				// to chart client coordinates.
				Point p = _chart.PointToClient(Control.MousePosition);
				DoProcessing(p.X, p.Y);
			}
		}
		void MouseMove(object sender, MouseEventArgs e)
		{
			if(_sa == SelectActionEnum.MouseOver)
				DoProcessing(e.X, e.Y);
		}

		/// <summary>
		/// Hit-tests one group by point or by whole series, as PlotElement selects, and returns
		/// true on a hit, which keeps DoProcessing from testing the other group. Text is rebuilt
		/// only when the hit differs from the cached indices or the ToolTip is inactive; a hit with
		/// a negative series index clears the tooltip.
		/// </summary>
		bool ProcessGroup(ChartGroup cg, int gi, int x, int y)
		{
			int si =-1;
			int pi = -1;

			// process points
			if(_pe == PlotElementEnum.Points)
			{
				if(Utils.Test(cg, x, y, ref si, ref pi))
				{
					if(si != _si || pi != _pi || _gi != gi || !_tt.Active)
					{
						_gi = gi;
						_si = si;
						_pi = pi;
						if(si >= 0)
						{
							ChartDataSeries ds = cg.ChartData[si];
							SetPointKeywords(ds, si, pi);
							String s = _kwords.Replace(ds.TooltipText);
							ShowTooltip(ds, s, _gi, _si, _pi);
						}
						else
							ClearTooltip();
					}
					return true;
				}
			}
			else // series
			{
				if(Utils.TestSeries(cg, x, y, ref si))
				{
					if(si != _si  || _gi != gi || !_tt.Active)
					{
						_gi = gi;
						_si = si;
						// Series mode has no point, so the cached point index is reset.
						_pi = -1;
						if(si >= 0)
						{
							ChartDataSeries ds = cg.ChartData[si];
							SetSeriesKeywords(ds, si);
							String s = _kwords.Replace(ds.TooltipText);
							ShowTooltip(ds ,s, _gi, _si, _pi);
						}
						else
							ClearTooltip();
					}
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Handles non-data elements: the chart's OnShowTooltip receives the text in
		/// ShowTooltipEventArgs, and whatever text the arguments hold afterwards is shown.
		/// </summary>
		void ShowTooltip(object sender, string s)
		{
			// Null or empty text clears the current tooltip.
			if(String.IsNullOrEmpty(s))
			{
				ClearTooltip();
				return;
			}
            ShowTooltipEventArgs shae = new ShowTooltipEventArgs(s);
            _chart.OnShowTooltip(sender, shae);
            _tt.SetToolTip(_chart, shae.TooltipText);
        }

		/// <summary>
		/// Like the overload above, but the group, series and point indices travel in the event
		/// arguments and empty text is not checked.
		/// </summary>
		void ShowTooltip(object sender, string s, int gi, int si, int pi)
		{
			ShowTooltipEventArgs gtea = new ShowTooltipEventArgs(s, gi, si, pi);
			_chart.OnShowTooltip(sender, gtea);
			_tt.SetToolTip(_chart, gtea.TooltipText);
		}

		void ClearTooltip()
		{
			_tt.SetToolTip(_chart, "");
		}

		void DoProcessing(int x, int y)
		{
			// get chart region from cursor location
			ChartRegionEnum cr = _chart.ChartRegionFromCoord(x,y);
			// Leaving the label region forgets the last label, so coming back to the same label
			// shows its text again.
			if(cr != ChartRegionEnum.ChartLabel)
				_li = -1;
			if(cr == ChartRegionEnum.ChartLabel)
			{
				int li = -1;
				if(_chart.ChartLabels.LabelFromCoord(x,y, ref li))
				{
					if(li != _li  || !_tt.Active)
					{
						_li = li;
						Label lbl = _chart.ChartLabels[li];
						SetLabelKeywords(lbl);
						String s = _kwords.Replace(lbl.TooltipText);
						ShowTooltip(lbl, s);
					}
				}
				else
				{
					_li = -1;
					ClearTooltip();
				}
			}
			else if(cr == ChartRegionEnum.PlotArea)
			{
				// Groups are tested in the order they are drawn: with reversed drawing, group 1 is
				// on top and is tested first, and the index passed on is the group's own index.
				int first = _chart.ChartGroups.ReversedDraw ? 1 : 0;
				// The second group is tested only when the first misses; when both miss, the
				// cached data indices are cleared so the next hit rebuilds the text.
				if(!ProcessGroup(_chart.ChartGroups[first], first, x, y) && !ProcessGroup(_chart.ChartGroups[1 - first], 1 - first, x, y))
				{
					ClearTooltip();
					_gi = -1; _si = -1; _pi = -1;
				}
			}
			else if(cr == ChartRegionEnum.Legend)
			{
				// Each series of each group is checked against its legend rectangle, and the first
				// one containing the cursor wins; a series with empty TooltipTextLegend falls back
				// to the legend's own text.
				for(int gi = 0;  gi < _chart.ChartGroups.Count; ++gi)
				{
					ChartGroup cg = _chart.ChartGroups[gi];
					for (int si = 0; si < cg.ChartData.SeriesList.Count; ++si)
					{
						Rectangle r = _chart.Legend.RectFromSeries(gi,si);
						if(r.Contains(x, y))
						{
							if(_si != si || _gi != gi || !_tt.Active)
							{
								_gi = gi;
								_si = si;
								ChartDataSeries ds = cg.ChartData[si];
								if(ds.TooltipTextLegend.Length > 0)
								{
									SetSeriesKeywords(ds, si);
									String s = _kwords.Replace(ds.TooltipTextLegend);
									ShowTooltip(_chart, s, _gi, _si, -1);
								}
								else
									ShowTooltip(_chart.Legend, _chart.Legend.TooltipText);
							}
							// Returning here keeps the code below from replacing the entry's
							// tooltip with the legend text.
							_cr = cr;
							return;
						}
					}
				}
				// On the legend but on no entry, the legend text is shown on entering the legend
				// or after leaving an entry; && binds tighter than ||, so this reads cr != _cr ||
				// (_gi != -1 && _si != -1).
				if(cr!= _cr || _gi != -1 && _si != -1)
					ShowTooltip(_chart.Legend, _chart.Legend.TooltipText);
				_gi = -1; _si = -1;
			}
			else if(_cr != cr)
			{
				// Other regions set their text only when the region changes, so moving within the
				// header does not reset it on every move; regions not listed clear the tooltip.
				_cr = cr;
				switch(cr)
				{
					case ChartRegionEnum.Footer:
						ShowTooltip(_chart.Footer, _chart.Footer.TooltipText);
						break;
					case ChartRegionEnum.Header:
						ShowTooltip(_chart.Header, _chart.Header.TooltipText);
						break;
					case ChartRegionEnum.XAxis:
						ShowTooltip(_chart.ChartArea.AxisX, _chart.ChartArea.AxisX.TooltipText);
						break;
					case ChartRegionEnum.YAxis:
						ShowTooltip(_chart.ChartArea.AxisY, _chart.ChartArea.AxisY.TooltipText);
						break;
					case ChartRegionEnum.Y2Axis:
						ShowTooltip(_chart.ChartArea.AxisY2, _chart.ChartArea.AxisY2.TooltipText);
						break;
					default:
						ClearTooltip();
						break;
				}
			}
			// Recorded for every region so the next move can tell whether the region changed.
			_cr = cr;
		}

		void SetSeriesKeywords(ChartDataSeries ds, int si)
		{
			// Clearing first keeps point values such as #XVAL from an earlier point out of a
			// series tooltip.
			_kwords.Clear();
			_kwords["#TEXT"] = ds.Label;
			_kwords["#ISERIES"] = si;
		}
		void SetPointKeywords(ChartDataSeries ds, int si, int pi)
		{
			_kwords.Clear();
			_kwords["#TEXT"] = ds.Label;
			_kwords["#ISERIES"] = si;
			_kwords["#IPOINT"] = pi;

			// Each value keyword is set only when the point index lies inside that array, so
			// shorter or empty X, Y1, Y2 or Y3 arrays leave the keyword unset.
			if(pi < ds.X.Length)
				_kwords["#XVAL"] = ds.X[pi];
			if (pi < ds.Y.Length){
			    _kwords["#YVAL"] = ds.Y[pi];
			    double sumValue = 0;
			    Chart2DTypeEnum ct = ds._group.ChartType;
			    // For pie and bar charts the plot cache can give the total at this point, looked
			    // up by point index for a pie and by the point's X value for a bar. %YVAL is Y
			    // over that total, so Y = 25 with a total of 100 gives 0.25; with no cache or a
			    // zero total %YVAL stays unset.
			    if (ct == Chart2DTypeEnum.Pie || ct == Chart2DTypeEnum.Bar) {
				    noCache c = ds._group.m_plotCache as noCache;
				    if (c != null && c.sumAtPointValue != null) {
					    double myval = ct == Chart2DTypeEnum.Pie ? pi : ds.X.GetElementAsDouble(pi);
					    if (!double.IsNaN(myval))
						    sumValue = c.getSumAtPointValue(myval);
				    }
			    }
			    if (sumValue != 0)
				    _kwords["%YVAL"] = ds.Y.GetElementAsDouble(pi) / sumValue;
			}

		    if (pi < ds.Y1.Length)
				_kwords["#Y1VAL"] = ds.Y1[pi];
			if(pi < ds.Y2.Length)
				_kwords["#Y2VAL"] = ds.Y2[pi];
			if(pi < ds.Y3.Length)
				_kwords["#Y3VAL"] = ds.Y3[pi];
		}
		/// <summary>
		/// The label's text and its attach data fill the same keyword names a data point uses, so
		/// one tooltip template can serve both.
		/// </summary>
		void SetLabelKeywords(Label lbl)
		{
			_kwords["#TEXT"] = lbl.Text;
			_kwords["#XVAL"] = lbl.AttachMethodData.X; 
			_kwords["#YVAL"] = lbl.AttachMethodData.Y; 
			_kwords["#ISERIES"] = lbl.AttachMethodData.SeriesIndex; 
			_kwords["#IPOINT"] = lbl.AttachMethodData.PointIndex; 
		}
    }
}
