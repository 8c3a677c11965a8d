/*
 * Turns mouse drags on a chart into four view changes: panning, span scaling, rubber-band zooming
 * and 3D rotation. Enabling attaches MouseDown, MouseUp and MouseMove handlers to the chart. A
 * press inside the plot picks an action from the collection, and startAction records the start
 * point and computes the minimum axis spans. Each move is then passed to that action's handler,
 * and the release ends the action, applying the zoom if one was running. Pan, scale and zoom start
 * from the saved axis bounds, work in data coordinates (group 0 for X/Y, group 1 for Y2), pass the
 * result to the chart's OnTransform, and restore the saved bounds if that throws.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;
using C1.Util;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Type converter for the Modifier property of actions, built on the Keys enum.
	/// </summary>
	internal class ModifierTypeConverter : EnumConverter 
	{
		public ModifierTypeConverter() : base(typeof(System.Windows.Forms.Keys)){}

		public override System.ComponentModel.TypeConverter.StandardValuesCollection 
			GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			// The drop-down offers only these four single modifier values.
			Object[] keys = new Object[] {Keys.None, Keys.Alt, Keys.Control, Keys.Shift};
			return new StandardValuesCollection(keys);
		}
	}

	/// <summary>
	/// Chart interaction.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]	
	public class Interaction
	{
		#region ** fields
		private ChartArea m_area;
		private ActionEnum m_action;
		/// <summary>
		/// Last mouse position handled; pan and rotate measure each move from it, and for zoom it
		/// stays at the press point until the release.
		/// </summary>
		private Point prevPoint = new Point(0,0);
		private Point curPoint = new Point(0,0);
		/// <summary>
		/// Press position. Scaling zooms around it and zoom uses it as the fixed corner; doZoom may
		/// move its coordinates to the plot edges for directions that are not zoomed.
		/// </summary>
		private Point stPoint = System.Drawing.Point.Empty;
		/// <summary>
		/// Current rubber-band rectangle in client coordinates; Empty means no frame is on screen
		/// to erase.
		/// </summary>
		internal Rectangle zoomRect = System.Drawing.Rectangle.Empty;
		
		// Actions 
		private ActionCollection m_actions;		

		/// <summary>
		/// True from startAction until endAction; the do* handlers ignore moves while it is false.
		/// </summary>
		private bool _isCapture;

		private bool m_enabled;

		// saved state
		private double m_xmin, m_xmax, m_ymin, m_ymax, m_y2min, m_y2max;
	
		// limits
		private double m_xmindelta, m_ymindelta, m_y2mindelta;
	
		// standard actions
		private Action m_trans;
		/// <summary>
		/// These four fields hold the same instances that InitActions adds to m_actions, so the
		/// collection and the *Data properties edit the same objects.
		/// </summary>
		private Action m_scale;
		private Action m_zoom;
		private Action m_rotate;
		
		/// <summary>
		/// Set by CalcLimits when both chart groups are XYPlot or Area; it selects the much finer
		/// minimum span in GetMinDelta.
		/// </summary>
		private bool m_isLineChart;

		/// <summary>
		/// When false, the four *Data setters ignore incoming strings.
		/// </summary>
		internal bool canDeserialize = true;

        /// <summary>
        /// Created at zoom start when DarkenArea is set and disposed in endAction; doZoom uses it
        /// to restore the image under parts of the shading that are no longer covered.
        /// </summary>
        private DrawHelper m_drawHelper;

		private InteractionAppearance m_appearance;
		#endregion

		#region ** ctor
		/// <summary>
		/// m_actions must exist before InitActions runs, because InitActions adds the standard
		/// actions to it.
		/// </summary>
		internal Interaction(ChartArea area) 
		{
			m_actions = new ActionCollection();

			m_area = area;

			// setup standard mappings
			InitActions(); 
		}
		#endregion

		#region ** object model				
		/// <summary>
		/// Gets the collection of actions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Gets the collection of actions.")]
		public ActionCollection Actions
		{ 
			get
			{
				return m_actions;
			}
		}

		/// <summary>
		/// Gets or sets whether the chart interaction is enabled.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		[C1Description("Gets or sets whether the chart interaction is enabled.")]
		public bool Enabled
		{
			get 
			{ 
				return m_enabled; 
			}
			set 
			{ 
				// Handlers change only on a real transition, and the field starts false, so
				// repeated true assignments never attach the handlers twice.
				if(value != m_enabled)
				{
					m_enabled = value; 
					setHandlers(m_enabled);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the interaction settings are default.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets whether the interaction settings are default.")]
		public bool IsDefault
		{
			// Assigning false does nothing; assigning true resets all four standard actions to the
			// default mapping.
			get { return IsDefaultMap(); }
			set 
			{ 
				if (value) 
					SetDefaultMap(); 
			}
		}

		/// <summary>
		/// Gets or sets the interaction appearance.
		/// </summary>
		[Editor(typeof(FlagEditor), typeof(UITypeEditor))]
		[DefaultValue(InteractionAppearance.Default)]
		[C1Description("Gets or sets the interaction appearance.")]
		public InteractionAppearance Appearance
		{
			get { return m_appearance; }
			set { m_appearance = value; }
		}

		/// <summary>
		/// String form of the translate action for persistence, produced by the action's ToString
		/// and read back through FromString.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TranslationData
		{ 
			get 
			{ 
				return m_trans.ToString();
			} 
			set 
			{ 
				if (!canDeserialize)
					return;
				if (m_trans != null)
					m_trans.FromString(value);
			}
		}
		/// <summary>
		/// Each ShouldSerialize* method checks the whole mapping, so all four data strings are
		/// written together or none are.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTranslationData()
		{
			return !IsDefaultMap();
		}

		/// <summary>
		/// String form of the scale action; same rules as TranslationData.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ScaleData
		{ 
			get 
			{ 
				return m_scale.ToString();
			} 
			set 
			{ 
				if (!canDeserialize)
					return;
				if (m_scale != null)
					m_scale.FromString(value);
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScaleData()
		{
			return !IsDefaultMap();
		}

		/// <summary>
		/// String form of the zoom action; same rules as TranslationData.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ZoomData
		{ 
			get 
			{ 
				return m_zoom.ToString();
			} 
			set 
			{ 
				if (!canDeserialize)
					return;
				if (m_zoom != null)
					m_zoom.FromString(value);
			}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeZoomData()
		{
			return !IsDefaultMap();
		}

		/// <summary>
		/// String form of the rotate action; same rules as TranslationData.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string RotateData
		{ 
			get 
			{ 
				return m_rotate.ToString();
			} 
			set 
			{ 
				if (!canDeserialize)
					return;
				if (m_rotate != null)
					m_rotate.FromString(value);
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeRotateData()
		{
			return !IsDefaultMap();
		}
		#endregion

		#region ** internal
		internal ChartArea Area
		{
			get { return m_area; }
			set { m_area = value; }
		}

		internal bool IsCapture
		{
			get { return _isCapture; }
		}						

		/// <summary>
		/// Smallest axis span that scale and zoom allow. For a data range of 0 to 100 it is 0.1 for
		/// most charts and 1e-7 for line or area charts.
		/// </summary>
		private double GetMinDelta(double minv, double maxv)
		{
			double d;

			if (m_isLineChart )
				d = 1.0e-9*(maxv-minv);
			else
				d = 0.001*(maxv-minv);

			return d;
		}

		private void maybeGetLogValues(ChartAxis axis, ref double dmin, ref double dmax)
		{
			maybeGetLogValues(axis, ref dmin, ref dmax, Double.NaN);
		}
		
		/// <summary>
		/// NaN in extra means there is no extra point to convert. On a logarithmic axis all values
		/// become natural logs, so 1 and 100 become 0 and about 4.605.
		/// </summary>
		private double maybeGetLogValues(ChartAxis axis, ref double dmin, ref double dmax,
			double extra)
		{
			if(axis.IsLogarithmic)
			{
				dmin = Math.Log(dmin);
				dmax = Math.Log(dmax);
				if(!Double.IsNaN(extra))
				{
					extra = Math.Log(extra);
				}
			}
			return extra;
		}

		/// <summary>
		/// Inverse of maybeGetLogValues: exponentiates the bounds back from log space on
		/// logarithmic axes.
		/// </summary>
		private void maybeGetPowerValues(ChartAxis axis, ref double dmin, ref double dmax)
		{
			if(axis.IsLogarithmic)
			{
				dmin = Math.Pow(Math.E, dmin);
				dmax = Math.Pow(Math.E, dmax);
			}
		}

		/// <summary>
		/// Recomputed on each startAction so the limits follow the current data. X and Y come from
		/// chart group 0 and Y2 from group 1, so at least two groups must exist.
		/// </summary>
		private void CalcLimits()
		{
			double minx1 = m_area._chart.ChartGroups[0].ChartData.GetMinX(true);
			double maxx1 = m_area._chart.ChartGroups[0].ChartData.GetMaxX(true);
			double miny1 = m_area._chart.ChartGroups[0].ChartData.GetMinY(true);
			double maxy1 = m_area._chart.ChartGroups[0].ChartData.GetMaxY(true);

			double miny2 = m_area._chart.ChartGroups[1].ChartData.GetMinY(true);
			double maxy2 = m_area._chart.ChartGroups[1].ChartData.GetMaxY(true);

			m_isLineChart = 
				(m_area._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.XYPlot || m_area._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Area) &&
				(m_area._chart.ChartGroups[1].ChartType == Chart2DTypeEnum.XYPlot || m_area._chart.ChartGroups[1].ChartType == Chart2DTypeEnum.Area);
			
			// Spans are measured in log space on logarithmic axes, the same space in which scale
			// and zoom compare against them.
			maybeGetLogValues(m_area.AxisX, ref minx1, ref maxx1);
			maybeGetLogValues(m_area.AxisY, ref miny1, ref maxy1);
			maybeGetLogValues(m_area.AxisY2, ref miny2, ref maxy2);

			m_xmindelta = GetMinDelta(minx1, maxx1);
			m_ymindelta = GetMinDelta(miny1, maxy1);
			m_y2mindelta = GetMinDelta(miny2, maxy2);
		}

		/// <summary>
		/// The returned args start with the current bounds, so any axis an action does not touch
		/// passes through OnTransform unchanged.
		/// </summary>
		private TransformEventArgs SaveState()
		{
			m_xmin = m_area.AxisX.Min;
			m_xmax = m_area.AxisX.Max;
			m_ymin = m_area.AxisY.Min;
			m_ymax = m_area.AxisY.Max;
			m_y2min = m_area.AxisY2.Min;
			m_y2max = m_area.AxisY2.Max;

			return new TransformEventArgs(m_xmin, m_ymin, m_y2min, m_xmax, m_ymax, m_y2max);
		}

		/// <summary>
		/// Used by the catch blocks to put back the bounds captured by the most recent SaveState.
		/// </summary>
		private void RestoreState()
		{
			m_area.AxisX.Min = m_xmin;
			m_area.AxisX.Max = m_xmax;			
			m_area.AxisY.Min = m_ymin;
			m_area.AxisY.Max = m_ymax;
			m_area.AxisY2.Min = m_y2min;
			m_area.AxisY2.Max = m_y2max;			
		}


		private void MouseDown(object sender, MouseEventArgs e)
		{
			// Only presses inside the plot rectangle can start an action.
			if (m_area._plotarea._rect.Contains(e.X, e.Y))
			{
				ActionEnum action = m_actions.getAction(e);
				// Pie charts accept only rotation.
				if ((action != ActionEnum.Rotate) && (m_area._chart.ChartGroups.IsPie))
					return;

				if (action != ActionEnum.None)
					startAction(action, e);
			}
		}

		private void MouseUp(object sender, MouseEventArgs e)
		{
			if (m_action != ActionEnum.None)
				endAction(e);
		}

		private void MouseMove(object sender, MouseEventArgs e)
		{
			// curPoint is updated on every move, even with no action running, so a start without
			// mouse arguments can use it and doRotate can copy it.
			curPoint.X = e.X;
			curPoint.Y = e.Y;

			if (m_action != ActionEnum.None)
				doAction(e);
		}

		/// <summary>
		/// Removing with a new delegate works because delegates compare equal when they have the
		/// same target and method.
		/// </summary>
		private void setHandlers(bool bEnable)
		{
			if(bEnable)
			{
				m_area._chart.MouseDown += new MouseEventHandler(MouseDown);
				m_area._chart.MouseUp += new MouseEventHandler(MouseUp);
				m_area._chart.MouseMove += new MouseEventHandler(MouseMove);
			}
			else
			{
				m_area._chart.MouseDown -= new MouseEventHandler(MouseDown);
				m_area._chart.MouseUp -= new MouseEventHandler(MouseUp);
				m_area._chart.MouseMove -= new MouseEventHandler(MouseMove);
			}
		}

		//Actions
		private void doAction(EventArgs args)
		{
			switch (m_action)
			{
				case ActionEnum.Translate:
					doTranslate(args);
					break;
				case ActionEnum.Scale:
					doScale(args);
					break;
				case ActionEnum.Zoom:
					doZoom(args);
					break;
				case ActionEnum.Rotate:
					doRotate(args);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Pan, scale and zoom need a cartesian X axis; rotation is exempt from this check in
		/// startAction.
		/// </summary>
		private bool IsInteractive
		{
			get
			{
				return this.m_area.AxisX._isCartesian;
			}
		}

		private void startAction(ActionEnum action, EventArgs args)
		{
			if (action != ActionEnum.Rotate && !IsInteractive)
				return;

			if (action == ActionEnum.Rotate)
			{
				// Rotation needs a nonzero 3D depth and at least one of the first two groups drawn
				// in 3D.
				if (m_area.PlotArea.m_view3d.Depth ==0 ||
					(m_area._chart.ChartGroups[0].Use3D == false && m_area._chart.ChartGroups[1].Use3D == false))
					return;
			}


			m_action = action;
			// A fresh helper is created for every zoom start so the restored image matches the
			// chart as it is now.
			if (m_action == ActionEnum.Zoom && ((m_appearance & InteractionAppearance.DarkenArea) > 0))
			{
				if (m_drawHelper != null)
					m_drawHelper.Dispose();
				m_drawHelper = new DrawHelper(m_area._chart);
			}
						
			MouseEventArgs me = null;
			if (args is MouseEventArgs)
				me = (MouseEventArgs)args;

			// If capture is already on, the earlier start points are kept.
			if (!this._isCapture)
			{
				this._isCapture = true;

				if (me != null)
				{
					prevPoint.X = me.X;
					prevPoint.Y = me.Y;
					// stPoint is set only when mouse arguments are present.
					stPoint = prevPoint;
				}
				else
				{
					prevPoint.X = curPoint.X;
					prevPoint.Y = curPoint.Y;
				}
			}

			CalcLimits();
		}


		private void endAction(EventArgs args)
		{
			MouseEventArgs me = null;
			if (args is MouseEventArgs)
				me = (MouseEventArgs)args;

			if (this._isCapture)
			{
				if (me != null)
				{
					curPoint.X = me.X;
					curPoint.Y = me.Y;
				}

				this._isCapture = false;

				// The zoom is applied only on release; the frames drawn during the drag only
				// preview it.
				if (m_action == ActionEnum.Zoom)
					doZoomEnd();

				// The repaint clears the reversible frame and any shading left from the drag.
				m_area._chart.Invalidate();
			}

			if (m_drawHelper != null)
			{
				m_drawHelper.Dispose();
				m_drawHelper = null;
			}

			// With no action set, MouseUp and MouseMove ignore events until the next press.
			m_action = ActionEnum.None;
		}

		private void doTranslate(EventArgs args)
		{
			if (this._isCapture)
			{
				// translate the diagram according to the mouse position
				MouseEventArgs me = null;
				if (args is MouseEventArgs)
					me = (MouseEventArgs)args;
								
				if (me != null)
				{
					AxisFlagEnum axisflag = m_trans.Axis;
					bool isx = (((int)axisflag & (int)AxisFlagEnum.X) != 0);
					bool isy = (((int)axisflag & (int)AxisFlagEnum.Y) != 0);
					bool isy2 = (((int)axisflag & (int)AxisFlagEnum.Y2) != 0);
					
					bool istransx = false;					

					double cx = 0.0, cy = 0.0;
					double pcx = 0.0, pcy = 0.0;
					double dx = 0.0, dy = 0.0, dy2 = 0.0;

					// The deltas are subtracted so the data under the cursor follows it. If the
					// cursor moves from data x 10 to 12, dx is 2 and a 0..100 axis becomes -2..98.
					TransformEventArgs targs = SaveState();

					try 
					{
						if (isx || isy)
						{
							// Both points must convert through group 0; if either fails, X and Y
							// keep their saved values.
							if (m_area._chart.ChartGroups[0].CoordToDataCoord(
								me.X, me.Y, ref cx, ref cy) &&
								m_area._chart.ChartGroups[0].CoordToDataCoord(
								prevPoint.X, prevPoint.Y, ref pcx, ref pcy))
							{
								// X
								if (isx)
								{
									dx = cx - pcx;
									targs.MinX -= dx;
									targs.MaxX -= dx;		
									istransx = true;
								}

								// Y
								if (isy)
								{
									dy = cy - pcy;
									targs.MinY -= dy;
									targs.MaxY -= dy;
								}
							}
						}

						// Group 1 handles Y2, and also X when group 0 could not convert. Inside
						// this block Y2 is shifted whenever both conversions succeed, including
						// when the block was entered only for X.
						if (isy2 || (isx && !istransx))
						{
							if (m_area._chart.ChartGroups[1].CoordToDataCoord(
								me.X, me.Y, ref cx, ref cy) &&
								m_area._chart.ChartGroups[1].CoordToDataCoord(
								prevPoint.X, prevPoint.Y, ref pcx, ref pcy))
							{
								// X
								if (isx && !istransx)
								{
									dx = cx - pcx;
									targs.MinX -= dx;
									targs.MaxX -= dx;		
								}

								// Y
								dy2 = cy - pcy;
								targs.MinY2 -= dy2;
								targs.MaxY2 -= dy2;
							}
						}

						this.m_area._chart.OnTransform(this, targs);
					}
					catch
					{
						RestoreState();
						this.m_area._chart.Repaint = true;
					}

					// prevPoint moves on every event, even after a failed conversion or a caught
					// exception, so each delta covers one move.
					prevPoint.X = me.X;
					prevPoint.Y = me.Y;
				}
			}
		}

		private void doScale(EventArgs args)
		{
			if (this._isCapture)
			{
				MouseEventArgs me = null;
				if (args is MouseEventArgs)
					me = (MouseEventArgs)args;

				if (me != null)
				{
					// Only vertical movement scales; horizontal movement is ignored.
					float yoff = me.Y - prevPoint.Y;
					
					if ( yoff != 0 ) 
					{
						AxisFlagEnum axisflag = m_scale.Axis;
						bool isx = (((int)axisflag & (int)AxisFlagEnum.X) != 0);
						bool isy = (((int)axisflag & (int)AxisFlagEnum.Y) != 0);
						bool isy2 = (((int)axisflag & (int)AxisFlagEnum.Y2) != 0);

						bool isscalex = false;
						// Dragging down by the full _height multiplies the span by 10 and dragging
						// up divides it by 10. With _height 200 and yoff 20, sf is 10^0.1, about
						// 1.122.
						double sf = Math.Pow(10.0, yoff / m_area._height);

						double cx=0.0, cy=0.0;
						double mx, my, y2, off, ratio;

						TransformEventArgs targs = SaveState();
						try
						{
							if (isx || isy)
							{
								// The anchor is the press point, not the previous point, so every
								// step scales around where the drag began.
								if (m_area._chart.ChartGroups[0].CoordToDataCoord(stPoint.X, stPoint.Y, ref cx, ref cy))
								{
									// X 
									// we assume here that change is uniform in the chart co-ordinate space
									// though that is not true, when we have a logarithmic axis, it will 
									// not end up so nice and at that point you might want to reset the
									// minima
									if (isx)
									{
										mx = m_area.AxisX.Min;
										y2 = m_area.AxisX.Max;
										cx = maybeGetLogValues(m_area.AxisX, ref mx, ref y2, cx);
										off = y2 - mx;
										// ratio keeps the anchor at the same fraction of the axis.
										// For bounds 0..100, anchor 25 and sf 2: off becomes 200,
										// ratio is 0.25, and the bounds become -25..175.
										ratio = (cx - mx) / off;
										off *= sf;

										// The span may not shrink below the minimum span from
										// CalcLimits.
										if (off < m_xmindelta) 
											off = m_xmindelta;
	
										mx = cx - ratio * off;
										y2 = mx + off;
										maybeGetPowerValues(m_area.AxisX, ref mx, ref y2);
										targs.MinX = mx;
										targs.MaxX = y2;
										isscalex = true;
									}
									// Y
									if (isy)
									{
										my = m_area.AxisY.Min;
										y2 = m_area.AxisY.Max;
										cy = maybeGetLogValues(m_area.AxisY, ref my, ref y2, cy);
										off = y2 - my;
										ratio = (cy - my) / off;
										off *= sf;

										if (off < m_ymindelta) 
											off = m_ymindelta;
	
										my = cy - ratio * off;
										y2 = my + off;
										maybeGetPowerValues(m_area.AxisY, ref my, ref y2);
										targs.MinY = my;
										targs.MaxY = y2;
									}
								}
							}

							if (isy2 || (isx && !isscalex))
							{
								// Group 1 supplies the anchor for Y2, which is always rescaled
								// here when conversion succeeds, and for X only if group 0 did not
								// scale it.
								if (m_area._chart.ChartGroups[1].CoordToDataCoord(stPoint.X, stPoint.Y, ref cx, ref cy))
								{
									// X
									if (isx && !isscalex)
									{
										mx = m_area.AxisX.Min;
										y2 = m_area.AxisX.Max;
										cx = maybeGetLogValues(m_area.AxisX, ref mx, ref y2, cx);
										off = y2 - mx;
										ratio = (cx - mx) / off;
										off *= sf;

										if (off < m_xmindelta) 
											off = m_xmindelta;
	
										mx = cx - ratio * off;
										y2 = mx + off;
										maybeGetPowerValues(m_area.AxisX, ref mx, ref y2);
										targs.MinX = mx;
										targs.MaxX = y2;
									}
									// Y2
									my = m_area.AxisY2.Min;
									y2 = m_area.AxisY2.Max;
									cy = maybeGetLogValues(m_area.AxisY2, ref my, ref y2, cy);
									off = y2 - my;
									ratio = (cy - my) / off;
									off *= sf;

									if (off < m_y2mindelta) 
										off = m_y2mindelta;
	
									my = cy - ratio * off;
									y2 = my + off;
									maybeGetPowerValues(m_area.AxisY2, ref my, ref y2);
									targs.MinY2 = my;
									targs.MaxY2 = y2;
								}
							}

							this.m_area._chart.OnTransform(this, targs);
						}
						catch
						{
							RestoreState();
							this.m_area._chart.Repaint = true;
						}
					}

					// The previous point is updated even when yoff is zero.
					prevPoint.X = me.X;
					prevPoint.Y = me.Y;
				}
			}
		}

		Rectangle TranslateCoords(Rectangle zoomRect)
		{
			// DrawReversibleFrame takes screen coordinates, so the rectangle is mapped to the
			// screen and then multiplied by DrawHelper's screen scaling factor.
			Rectangle r = m_area._chart.RectangleToScreen(zoomRect);
			float scalingFactor = DrawHelper.GetScreenScalingFactor();
			r.X = (int)(r.X * scalingFactor);
			r.Y = (int)(r.Y * scalingFactor);
			r.Height = (int)(r.Height * scalingFactor);
			r.Width = (int)(r.Width * scalingFactor);

			return r;
		}

		private void doZoom(EventArgs args)
		{
			if (this._isCapture)
			{
				// draw the zoom rectangle
				MouseEventArgs me = null;
				if (args is MouseEventArgs)
					me = (MouseEventArgs)args;

				if (me != null)
				{
                    // The old rectangle is kept so the shading pass can repaint only the part that
                    // changed.
                    Rectangle oldRect = zoomRect;

                    // if a previous rectangle was drawn we need to remove it
                    // from the screen. Can't sinply use invalidate as that 
                    // would cause a flicker
                    if (!zoomRect.IsEmpty)
                    {
						// Drawing the same reversible frame a second time erases it without
						// repainting the control.
						ControlPaint.DrawReversibleFrame(TranslateCoords(zoomRect),
							m_area._plotarea.Style.BackColor,
							FrameStyle.Dashed);
                    }

					// The end point is clamped to the plot bounds so the frame never leaves the
					// plot.
					curPoint.X = me.X;
					curPoint.Y = me.Y;
					
					// build the rectangle

					AxisFlagEnum axisflag = m_zoom.Axis;
					bool isx = (((int)axisflag & (int)AxisFlagEnum.X) != 0);
					bool isy = (((int)axisflag & (int)AxisFlagEnum.Y) != 0);
					bool isy2 = (((int)axisflag & (int)AxisFlagEnum.Y2) != 0);

					// if it falls outside the chart area it
					// has to be picked up
					if ( curPoint.X > m_area._plotarea._right) 
						curPoint.X = m_area._plotarea._right;

					if ( curPoint.X < m_area._plotarea._left) 
						curPoint.X = m_area._plotarea._left;

					if ( curPoint.Y < m_area._plotarea._top) 
						curPoint.Y = m_area._plotarea._top;

					if ( curPoint.Y > m_area._plotarea._bottom) 
						curPoint.Y = m_area._plotarea._bottom;

					// first x
					if (isx == (this.m_area.Inverted == true))
					{
						// Runs when the horizontal screen direction is not zoomed (X not selected
						// on a normal chart, or X selected on an inverted one), so the frame spans
						// the full plot width.
						curPoint.X = m_area._plotarea._right;
						stPoint.X = m_area._plotarea._left;
					}

					// then y
					if ((isy || isy2) == this.m_area.Inverted)
					{
						// Same rule vertically: the frame covers the full plot height when Y and
						// Y2 are not selected on a normal chart, or when either is selected on an
						// inverted one.
						curPoint.Y = m_area._plotarea._top;
						stPoint.Y = m_area._plotarea._bottom;
					}

					// Normalizes the rectangle so dragging in any direction gives a positive width
					// and height.
					zoomRect.X = Math.Min(curPoint.X, stPoint.X);
					zoomRect.Width = Math.Abs(curPoint.X - stPoint.X);

					zoomRect.Y = Math.Min(curPoint.Y, stPoint.Y);
					zoomRect.Height = Math.Abs(curPoint.Y - stPoint.Y);

                    if (m_drawHelper != null && ((m_appearance & InteractionAppearance.DarkenArea) > 0))
                    {
                        using (Graphics g = m_area._chart.CreateGraphics())
                        {
                            if (!(zoomRect.IsEmpty))
                            {
                                // Find out the union of the current rectangle
                                // and the new rectangle to be drawn to find out the
                                // minimum region to be cleared and redrawed

                                RectangleF oldRectF = (RectangleF)oldRect;
                                RectangleF newRectF = (RectangleF)zoomRect;

                                // The union minus the overlap of the old and new rectangles is the
                                // area whose shading changed; only that region is restored and
                                // shaded again.
                                RectangleF unionRectF = RectangleF.Union(oldRectF, newRectF);

                                // restore the original image not overlapped by the image overlaying the darker color area          
                                Region clearRegion = new Region(unionRectF);

                                RectangleF interRectF = RectangleF.Intersect((RectangleF)oldRect, (RectangleF)zoomRect);
                                clearRegion.Exclude(interRectF);

                                if (m_drawHelper != null)
                                    m_drawHelper.RestoreImage(g, clearRegion);

                                // create the darker color area controling the visible drawing only within that region
                                // otherwise we would need to restore the entire area after every move
                                g.Clip = clearRegion;
                                // BackColor2 is used if it is set. Otherwise the fill is black at
                                // alpha 32 of 255 over bright backgrounds and white over dark
                                // ones.
                                Color ec = m_area._plotarea.Style.BackColor2;

                                if (ec.IsEmpty)
                                {
                                    if (m_area.PlotArea.Style.BackColor.GetBrightness() > 0.5)
                                        ec = System.Drawing.Color.FromArgb(32, Color.Black);
                                    else
                                        ec = System.Drawing.Color.FromArgb(32, Color.White);
                                }

                                using (SolidBrush b = new SolidBrush(ec))
                                    g.FillRectangle(b, zoomRect);

                                // clear clipping
                                g.ResetClip();
                            }
                        }
                    }
					// draw the rectangle
					ControlPaint.DrawReversibleFrame( TranslateCoords(zoomRect),
						m_area._plotarea.Style.BackColor,
						FrameStyle.Dashed); 
                }
			}
		}

		private void doZoomEnd()
		{
			// Cleared first so the next zoom drag does not try to erase a frame that the repaint
			// in endAction removes.
			zoomRect = System.Drawing.Rectangle.Empty;

			// if it's just a click, don't zoom
			if (curPoint.X == prevPoint.X && curPoint.Y == prevPoint.Y)
				return;

			// A release at the press point counts as a click and changes nothing, because
			// prevPoint still holds the press position.
			double cx1 = 0.0, cx2 = 0.0, cy1 = 0.0, cy2 = 0.0;
			double mn, mx, t;

			AxisFlagEnum axisflag = m_zoom.Axis;
			bool isx = (((int)axisflag & (int)AxisFlagEnum.X) != 0);
			bool isy = (((int)axisflag & (int)AxisFlagEnum.Y) != 0);
			bool isy2 = (((int)axisflag & (int)AxisFlagEnum.Y2) != 0);
			bool isxtrans = false;

			TransformEventArgs targs = SaveState();
			try 
			{
				if (isx || isy)
				{
					// The release point and the press point are both converted through group 0,
					// and together they give the corners of the new bounds.
					if (m_area._chart.ChartGroups[0].CoordToDataCoord(
						curPoint.X, curPoint.Y, ref cx1, ref cy1) &&
						m_area._chart.ChartGroups[0].CoordToDataCoord(
						prevPoint.X, prevPoint.Y, ref cx2, ref cy2))
					{
						// A too-narrow span is widened by lowering mn by half the shortfall and
						// raising mx by the full minimum span, checked again on the next pass.
						// There are at most six passes. With a minimum of 0.1 and mn = mx = 5, the
						// first pass gives 4.95..5.1, and the second pass sees t = 0.15 and stops.
						const int MAX_DEGENERATE_LOOPS = 5;
						int deg = MAX_DEGENERATE_LOOPS;
						// X
						if (isx)
						{
							// On logarithmic axes the widening happens in log space. The bounds
							// are converted back with Exp before they are stored.
							mn = Math.Min(cx1, cx2);
							mx = Math.Max(cx1, cx2);
							
							// if the axis is logarithmic then we have to ensure the zoom area 
							// is still positive!
							// note that we have only got results because the coordinates are
							// in a valid zoom range so the point calculated has to be positive!
							if(m_area.AxisX.IsLogarithmic)
							{
								mn = Math.Log(mn);
								mx = Math.Log(mx);
							}

							do
							{
								t = mx - mn;
								
								if (t <= m_xmindelta)
								{
									mn = mn - (0.5 * (m_xmindelta - t));
									mx = mx + m_xmindelta;
								}
								if (t <= m_xmindelta)
									continue;
								else
									break;
							}
							while (deg-- > 0);

							// If the span is still too narrow, the method returns before
							// OnTransform is called, so nothing is applied and prevPoint is not
							// reset.
							if (t <= m_xmindelta)
								return;

							if(m_area.AxisX.IsLogarithmic)
							{
								mn = Math.Exp(mn);
								mx = Math.Exp(mx);
							}

							targs.MinX = mn;
							targs.MaxX = mx;
							isxtrans = true;
						}
						// Y
						if (isy)
						{
							// The pass counter is reset so Y gets its own full set of widening
							// passes.
							deg = MAX_DEGENERATE_LOOPS;

							mn = Math.Min(cy1, cy2);
							mx = Math.Max(cy1, cy2);

							if(m_area.AxisY.IsLogarithmic)
							{
								mn = Math.Log(mn);
								mx = Math.Log(mx);
							}

							do
							{
								t = mx - mn;
								
								if (t <= m_ymindelta)
								{
									mn = mn - (0.5 * (m_ymindelta - t));
									mx = mx + m_ymindelta;
								}

								if (t <= m_ymindelta)
									continue;
								else
									break;
							}
							while (deg-- > 0);

							if (t <= m_ymindelta)
								return;

							if(m_area.AxisY.IsLogarithmic)
							{
								mn = Math.Exp(mn);
								mx = Math.Exp(mx);
							}

							targs.MinY = mn;
							targs.MaxY = mx;
						}
					}
				}

				// Group 1 converts the corners for Y2, and for X when group 0 did not set it; the
				// same widening rules apply.
				if (isy2 || (isx && !isxtrans))
				{
					if (m_area._chart.ChartGroups[1].CoordToDataCoord(
						curPoint.X, curPoint.Y, ref cx1, ref cy1) &&
						m_area._chart.ChartGroups[1].CoordToDataCoord(
						prevPoint.X, prevPoint.Y, ref cx2, ref cy2))
					{
						const int MAX_DEGENERATE_LOOPS = 5;
						int deg = MAX_DEGENERATE_LOOPS;

						// X
						if (isx && !isxtrans)
						{
							mn = Math.Min(cx1, cx2);
							mx = Math.Max(cx1, cx2);

							if(m_area.AxisX.IsLogarithmic)
							{
								mn = Math.Log(mn);
								mx = Math.Log(mx);
							}

							do
							{
								t = mx - mn;
								
								if (t <= m_xmindelta)
								{
									mn = mn - (0.5 * (m_xmindelta - t));
									mx = mx + m_xmindelta;
								}

								if (t <= m_xmindelta)
									continue;
								else
									break;
							}
							while (deg-- > 0);

							if (t <= m_xmindelta)
								return;

							if(m_area.AxisX.IsLogarithmic)
							{
								mn = Math.Exp(mn);
								mx = Math.Exp(mx);
							}

							targs.MinX = mn;
							targs.MaxX = mx;
						}

						// Y2
						deg = MAX_DEGENERATE_LOOPS;
						
						// Y2 always takes the vertical extent of the rectangle when this block
						// runs.
						mn = Math.Min(cy1, cy2);
						mx = Math.Max(cy1, cy2);

						if(m_area.AxisY2.IsLogarithmic)
						{
							mn = Math.Log(mn);
							mx = Math.Log(mx);
						}
						
						do
						{
							t = mx - mn;
								
							if (t <= m_y2mindelta)
							{
								mn = mn - (0.5 * (m_y2mindelta - t));
								mx = mx + m_y2mindelta;
							}

							if (t <= m_y2mindelta)
								continue;
							else
								break;
						}
						while (deg-- > 0);

						if (t <= m_y2mindelta)
							return;

						if(m_area.AxisY2.IsLogarithmic)
						{
							mn = Math.Exp(mn);
							mx = Math.Exp(mx);
						}

						targs.MinY2 = mn;
						targs.MaxY2 = mx;
					}
				}

				this.m_area._chart.OnTransform(this, targs);
			}
			catch
			{
				RestoreState();
				this.m_area._chart.Repaint = true;
			}

			// reset the current position
			prevPoint.X = curPoint.X;
			// Resetting prevPoint makes a later zoom end with no movement count as a click.
			prevPoint.Y = curPoint.Y;
		}

		private void doRotate(EventArgs args)
		{
			if (this._isCapture)
			{
				// rotation works over both axes
				MouseEventArgs me = null;
				if (args is MouseEventArgs)
					me = (MouseEventArgs)args;

				if (me != null)
				{
					float off;
					double ndeg;

					// Horizontal and vertical pixel movement since the last handled event.
					off = me.X - prevPoint.X;
					float yoff = me.Y - prevPoint.Y;

					AxisFlagEnum axisflag = m_rotate.Axis;
					bool isx = (((int)axisflag & (int)AxisFlagEnum.X) != 0);
					bool isy = (((int)axisflag & (int)AxisFlagEnum.Y) != 0);
					bool isy2 = (((int)axisflag & (int)AxisFlagEnum.Y2) != 0);

					// Because && binds tighter than ||, the second case applies even when off is
					// zero, and then it adds zero degrees.
					if (off != 0 && (isy || isy2) && !m_area.Inverted || (isx && m_area.Inverted))
					{
						// x
						ndeg = -off / m_area._height * 180.0;
						m_area.PlotArea.m_view3d.Rotation += C1.Win.C1ChartBase.baseChartUtils.AsInt(ndeg);
					}

					if(yoff != 0)
					{

						if( (isx && !m_area.Inverted) || (isy || isy2)&& m_area.Inverted)
						{
							// y
							ndeg = yoff / m_area._width * 180.0;
							m_area.PlotArea.m_view3d.Elevation += C1.Win.C1ChartBase.baseChartUtils.AsInt(ndeg);
						}
					}
				}


				// MouseMove copies the event position into curPoint before dispatching, so this
				// matches the event's own coordinates.
				prevPoint.X = curPoint.X;
				prevPoint.Y = curPoint.Y;
			}
		}

		
		// -- Actions support 
		private void InitActions()
		{
			// rotate
			m_rotate = new RotateAction(MouseButtons.Left, System.Windows.Forms.Keys.None);			
			// Each action is created with its default button and modifier and registered in the
			// shared collection.
			m_actions.AddAction(m_rotate);

			// scale
			m_scale = new ScaleAction(MouseButtons.Left, System.Windows.Forms.Keys.Control);
			m_actions.AddAction(m_scale);

			// translate
			m_trans = new TranslateAction(MouseButtons.Left, System.Windows.Forms.Keys.Shift);
			m_actions.AddAction(m_trans);

			// zoom
			m_zoom = new ZoomAction(MouseButtons.Left, System.Windows.Forms.Keys.Alt);
			m_actions.AddAction(m_zoom);

			// Also sets every action's Axis to AxesXY, the remaining part of the default mapping.
			SetDefaultMap();
		}

		/// <summary>
		/// These values must match the ones IsDefaultMap checks, or IsDefault and the
		/// ShouldSerialize* methods will disagree with this reset.
		/// </summary>
		private void SetDefaultMap()
		{
			// trans
			m_trans.Axis = AxisFlagEnum.AxesXY;
			m_trans.Modifier = System.Windows.Forms.Keys.Shift;
			m_trans.MouseButton = System.Windows.Forms.MouseButtons.Left;
			
			// scale
			m_scale.Axis = AxisFlagEnum.AxesXY;
			m_scale.Modifier = System.Windows.Forms.Keys.Control;
			m_scale.MouseButton = System.Windows.Forms.MouseButtons.Left;

			// zoom
			m_zoom.Axis = AxisFlagEnum.AxesXY;
			m_zoom.Modifier = System.Windows.Forms.Keys.Alt;
			m_zoom.MouseButton = System.Windows.Forms.MouseButtons.Left;

			// rotate
			m_rotate.Axis = AxisFlagEnum.AxesXY;
			m_rotate.Modifier = System.Windows.Forms.Keys.None;
			m_rotate.MouseButton = System.Windows.Forms.MouseButtons.Left;
		}

		private bool IsDefaultMap()
		{
			// The check returns false at the first setting that differs from SetDefaultMap.
			bool result = true;
			// translate

			if (m_trans.Axis != AxisFlagEnum.AxesXY
				|| m_trans.Modifier != System.Windows.Forms.Keys.Shift
				|| m_trans.MouseButton != System.Windows.Forms.MouseButtons.Left)
				return false;

			// scale
			if (m_scale.Axis != AxisFlagEnum.AxesXY
				|| m_scale.Modifier != System.Windows.Forms.Keys.Control
				|| m_scale.MouseButton != System.Windows.Forms.MouseButtons.Left)
				return false;

			// zoom
			if (m_zoom.Axis != AxisFlagEnum.AxesXY
				|| m_zoom.Modifier != System.Windows.Forms.Keys.Alt
				|| m_zoom.MouseButton != System.Windows.Forms.MouseButtons.Left)
				return false;

			// rotate
			if (m_rotate.Axis != AxisFlagEnum.AxesXY
				|| m_rotate.Modifier != System.Windows.Forms.Keys.None
				|| m_rotate.MouseButton != System.Windows.Forms.MouseButtons.Left)
				return false;

			return result;
		}
		#endregion
	}
}
