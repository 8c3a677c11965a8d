/*
 * Holds the 3D view, the three axes and the chart groups of a C1Chart3D control, and renders the
 * plot area. The constructor builds the view first, then the axes and the bar and surface drawers
 * that share that view; SetView later swaps a new view into both drawers and into the interaction
 * object. Draw clips to the inner rectangle, applies the view's 2D matrix, then paints cube, axes,
 * data and box in an order that depends on whether an interactive capture is running and whether
 * the view is 2D. Only the first chart group is drawn: bar and scatter data go through
 * drawDataPoints, surfaces through drawDataSurface. Both recompute per-point distance and screen
 * position only when View.bRecalc is set (points also when the set is out of sync) and clear the
 * flag afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Licensing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
#pragma warning disable 1591

	/// <summary>
	/// Object designed to hold all the C1Chart3D settings.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DArea : C1.Win.C1ChartBase.baseChartArea, INotifyChanges
	{
		//--------------------------------------------------------------------------------
		// Private instance members
		internal barDraw m_barDraw;
		/// <summary>
		/// Both drawers hold their own reference to m_view, so any replacement of the view has to
		/// go through SetView to keep them in step.
		/// </summary>
		internal surfaceDraw m_surfaceDraw;
		internal Chart3DView m_view;

		// Axis Control
		internal Chart3DAxis m_axisX;				// X-Axis
		internal Chart3DAxis m_axisY = null;		// Y-Axis
		internal Chart3DAxis m_axisZ = null;		// Z-Axis
		internal Chart3DAxisCollection m_axes;
		internal Chart3DGroups m_groups;

		// Graph members
        internal C1Chart3D m_chart = null;
        /// <summary>
        /// Used by drawPreviewAxis while Draw has the view matrix applied, so this size is in those
        /// transformed units rather than points on screen.
        /// </summary>
        internal Font fontPreview = new Font("Arial", 0.08f);
        internal Pen penPreview = new Pen(Color.Red, 0);
        /// <summary>
        /// Stays null unless drawDataPoints runs with depth cueing on a web chart; then it maps a
        /// point key to the depth-cued symbol size and is cleared at the start of every point draw.
        /// </summary>
        internal System.Collections.Hashtable m_size3dCache = null;

        /// <summary>
        /// The drawers receive the view before init and CalculateTransformation run, and the
        /// interaction object is pointed at it last, after its matrices are ready.
        /// </summary>
        internal void SetView(Chart3DView view)
        {
            m_view = view;
            m_barDraw.m_view = m_view;
            m_surfaceDraw.m_view = m_view;
            m_view.init(this);
            m_view.CalculateTransformation();
            m_chart.Interaction.View = view;
		}
		/// <summary>
		/// The view is created and its transformation computed before anything else because the bar
		/// and surface drawers take it in their constructors. Axes are added to the collection in
		/// X, Y, Z order. The groups are taken from the control, so its ChartGroups must already
		/// exist when the area is built.
		/// </summary>
		internal Chart3DArea(C1.Win.C1ChartBase.baseChartStyle c1Style, C1Chart3D ctrl) : base (c1Style, ctrl)
		{
			m_chart = ctrl;
			m_view = new Chart3DView(c1Style, this);
			m_view.CalculateTransformation();
			m_axes = new Chart3DAxisCollection(this);
			m_axisX = new Chart3DAxis(m_chart, this, AxisTypeEnum.AxisX);
			m_axes.AddAxis(m_axisX);
			m_axisY = new Chart3DAxis(m_chart, this, AxisTypeEnum.AxisY);
			m_axes.AddAxis(m_axisY);
			m_axisZ = new Chart3DAxis(m_chart, this, AxisTypeEnum.AxisZ);
			m_axes.AddAxis(m_axisZ);
			m_barDraw = new barDraw(m_view);
			m_surfaceDraw = new surfaceDraw(this, m_view);
			m_groups = m_chart.ChartGroups;
        }

		/// <summary>
		/// Outside initialization, the back brush of group 0's elevation follows the area back
		/// color, with the elevation Transparency used as alpha; Color.FromArgb needs that value in
		/// 0..255.
		/// </summary>
		internal override void OnStyleChanged(object sender, C1.Win.C1ChartBase.baseChartStyleEventArgs e)
		{
			if (m_chart != null && m_chart.IsInit == false)
			{
				if (m_groups != null && m_groups[0].Elevation.m_brushStyleBack != null)
				{
					m_groups[0].Elevation.m_brushStyleBack.Color = Color.FromArgb((int)m_groups[0].Elevation.Transparency, this.Style.BackColor);
				}
			}
			base.OnStyleChanged (sender,e);
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override void Draw (Graphics g, Rectangle r)
		{
			// Nothing is painted when the area is hidden or the view has no interaction object
			// yet.
			if (!Visible || m_view.Interaction == null)
				return;
			base.Draw (g, r);

			// The clip and matrix set below are undone by the Restore near the end, so later
			// painting by the caller is unaffected.
			GraphicsState gsaved = g.Save();

			Rectangle rr = new Rectangle(m_location,m_size);
			rr = m_ChartStyle.GetInnermostRect(rr);
			g.SetClip (rr);
			m_view.CalculateScreenTransformation (g, rr);

			if (rr.Width < 2 || rr.Height < 2) return;

			// From here on, all drawing is in view coordinates; the zoom rectangle is drawn only
			// after Restore, back in the caller's coordinates.
			g.MultiplyTransform (m_view.m_Mat2d);

			bool is2DView = m_view.Is2DView ();

			// During an interactive capture the cube is skipped to keep the preview light.
			if (!m_view.Interaction.IsCapture)
			{
				m_view.DrawCube (g);
			}

			// In a 3D view the axes go down before the data so data paints over them; in a 2D view
			// they are drawn last, after the data.
			if (!is2DView)
			{
				m_axes.Draw (g, false);
			}

			// While capturing, data is drawn only with the full preview method; the other preview
			// methods show just the axes.
			if (!m_view.Interaction.IsCapture	// draw data if neither interactive mode 
				|| (m_view.PreviewMethod == PreviewMethodEnum.PreviewFull))		// or in interactive mode with full preview
			{									// do not draw data in 3d preview or 2d-only previews !!!
				DrawData(g);
			}

			// A capture draws the colored preview axes plus the axes in their preview form; the
			// box is drawn only outside a capture and only when Boxed is set.
			if (m_view.Interaction.IsCapture)
			{
				TestDraw(g);
				m_axes.Draw (g, true);
			}
			else
				if (m_view.Boxed)
				m_view.DrawBox (g);

			if (is2DView)
			{
				m_axes.Draw (g, false);
			}

			g.Restore(gsaved);

			if (m_view.Interaction.IsCapture)
				m_view.Interaction.drawZoomRectangle(g);
		}

		/// <summary>
		/// Only group 0 is rendered. A surface is drawn only when the data Layout is non-zero;
		/// other chart types draw nothing here.
		/// </summary>
		private void DrawData(Graphics g)
		{
			if (this.m_groups == null || this.m_groups.ChartGroupsCollection.Count == 0)
				return;
			Chart3DGroup group = this.m_groups[0];
			if (group.ChartData.Set == null)
				return;

			switch(group.ChartType)
			{
				case Chart3DTypeEnum.Bar:
				case Chart3DTypeEnum.Scatter:
					// 3d bar or scatter chart
					drawDataPoints(g, group, group.ChartData.Set);
					break;

				case Chart3DTypeEnum.Surface:
					// contour chart
					if (group.ChartData.Layout != 0)
						drawDataSurface(g, group, group.ChartData.Set);
					break;
			}
		}


		/// <summary>
		/// True only when all three coordinates pass their axis's IsValid check; a single failing
		/// coordinate puts the point outside the cube.
		/// </summary>
		internal bool isInCube(C1Chart3DPoint p)
		{
			// use C1Chart3D.C1Chart3DPoint
			return AxisX.IsValid(p.X) && AxisY.IsValid(p.Y) && AxisZ.IsValid(p.Z);
		}
		internal bool isInCube(double x, double y, double z)
		{
			//use System.Double
			return AxisX.IsValid(x) && AxisY.IsValid(y) && AxisZ.IsValid(z);
		}

		/// <summary>
		/// Only grid data can form a surface, so point layout returns at once. On recalc, each
		/// non-hole point is scaled by m_MatScale; if any scaled coordinate falls outside -2..2 its
		/// D is set to float.MinValue, otherwise D is its distance to the eye and SX, SY are the
		/// same scaled vector passed through m_MatText.
		/// </summary>
		private void drawDataSurface(Graphics g, Chart3DGroup group, Chart3DDataSet s)
		{
			if (s.DataLayout == DataLayoutEnum.PointData)
				return;		// No contour data in XYZ format !!!

			Chart3DDataSetGrid gset = (Chart3DDataSetGrid)s;
			Pen shapesPen = new Pen(m_view.ForeColor, 0.001f);

			// set data sset and calc. contour
			if(View.bRecalc)
			{
				// calc distances
				c1Chart3DVector v = new c1Chart3DVector();
                for (int i = 0; i < gset.PointData.Length; i++)
                {
                    if (!gset.IsHole(gset.PointData[i].Z))
                    {
                        v.Setup(gset.PointData[i]);
                        v.Multiply(m_view.m_MatScale);
                        if (v.x < -2 || v.x > 2 || v.y < -2 || v.y > 2 || v.z < -2 || v.z > 2)
                            gset.PointData[i].D = float.MinValue;
                        else
                        {
                            gset.PointData[i].D = v.Distance(m_view.m_vectorEyePosition);
                            v.Multiply(m_view.m_MatText);
                            gset.PointData[i].SX = (float)v.x;
                            gset.PointData[i].SY = (float)v.y;
                        }
                    }
				}

				// fine resolution: pixel spread
				int cx = gset.CountX - 1;
				int cy = gset.CountY - 1;

				// A mesh filter of 0 means automatic: PixelSpread times the cell count divided by
				// the area size, never below 1. If that works out to 4 for 200 columns, only every
				// 4th column starts a patch.
				int filterX = group.Surface.ColumnMeshFilter;
				if (filterX == 0)
					filterX = System.Math.Max (1, baseChartUtils.AsInt (Chart3DSurface.PixelSpread * cx / _width));

				int filterY = group.Surface.RowMeshFilter;
				if (filterY == 0)
					filterY = System.Math.Max(1, baseChartUtils.AsInt(Chart3DSurface.PixelSpread * cy / _height));


				//// create flat array of 3d triangles
				if (surfaceDraw.oldway)
				{
					if ((filterX == 1) && (filterY == 1))
						m_surfaceDraw.CreateSurface((gset.CountX - 1)* (gset.CountY - 1) * 2);
					else
						m_surfaceDraw.CreateSurface((gset.CountX / filterX + 1) * (gset.CountY / filterY + 1) * 2);
				}
				else
				{
					m_surfaceDraw.CreateSurface((gset.CountX / filterX + 1)* (gset.CountY / filterY + 1) * 4);
				}
				// Cleared so triangles from an earlier recalc do not mix with the new ones.
				m_surfaceDraw.triangles2.Clear();
				// n counts only non-hole patches, and each patch writes at n*2 or n*4, so the
				// triangle array is packed without gaps where holes are skipped.
				int n = 0;
				//// calc them
				for (int x = 0; x < cx; x++)
				{
					if ((filterX == 0) || (x % filterX == 0))
					{
						for (int y = 0; y < cy; y++)
						{
							if ((filterY == 0) || (y % filterY == 0))
							{
								if (! gset.IsHole(gset.getPoint (x,y).Z))
								{
									// The last patch in a row or column is shortened to the
									// remaining cells: with cx 9 and filterX 4, the patch at x 8
									// gets mx = 1.
									int mx = filterX;
									if (x + filterX > cx) 
										mx = cx - x;
									int my = filterY;
									if (y + filterY > cy)
										my = cy - y;

									if (surfaceDraw.oldway)
									{
										m_surfaceDraw.addTriangles(group, gset, x,y, mx, my, cx,cy, n * 2);
									}
									else
									{
										m_surfaceDraw.addTriangles4m(gset, x,y, mx, my, cx, cy, n * 4);
									}
									n++;
								}
							}
						}
					}
				}
				// preDraw runs once after every triangle is in place, and bRecalc is cleared so
				// later paints reuse this mesh until something sets it again.
				m_surfaceDraw.preDraw ();

				View.bRecalc = false;
			}

			// Anti-aliasing is switched off for the surface and the old mode is put back at the
			// end.
			SmoothingMode oldSmooting = g.SmoothingMode;
			if (oldSmooting != SmoothingMode.None)
			{
				g.SmoothingMode = SmoothingMode.None; // it seems to speed up drawing
			}

			group.Contour.RestartCache();

			// Later calls paint over earlier ones. With PlaneOrder the floor plane at AxisZ.Min
			// goes first and the ceiling plane at AxisZ.Max after it; without it the order is
			// reversed. SurfaceOrder places the surface between the two planes, otherwise it is
			// drawn after both.
			if (m_view.PlaneOrder)
			{
				// order Z planes
				if (m_view.Floor.IsContoured || m_view.Floor.IsZoned)
					m_surfaceDraw.drawSurface(g,group,AxisZ.Min, m_view.Floor.IsContoured, m_view.Floor.IsZoned, group.Elevation.IsShaded);

				if (m_view.SurfaceOrder)
					m_surfaceDraw.drawSurface(g,group);

				if (m_view.Ceiling.IsContoured || m_view.Ceiling.IsZoned)
					m_surfaceDraw.drawSurface(g,group,AxisZ.Max, m_view.Ceiling.IsContoured, m_view.Ceiling.IsZoned, group.Elevation.IsShaded);

				if (!m_view.SurfaceOrder)
					m_surfaceDraw.drawSurface(g,group);
			}
			else
			{
				// zorder cube side
				if (m_view.Ceiling.IsContoured || m_view.Ceiling.IsZoned)
					m_surfaceDraw.drawSurface(g,group,AxisZ.Max, m_view.Ceiling.IsContoured, m_view.Ceiling.IsZoned, group.Elevation.IsShaded);

				if (m_view.SurfaceOrder)
					m_surfaceDraw.drawSurface(g,group);

				if (m_view.Floor.IsContoured || m_view.Floor.IsZoned)
					m_surfaceDraw.drawSurface(g,group,AxisZ.Min, m_view.Floor.IsContoured, m_view.Floor.IsZoned, group.Elevation.IsShaded);

				if (!m_view.SurfaceOrder)
					m_surfaceDraw.drawSurface(g,group);
			}
			if (oldSmooting != SmoothingMode.None)
			{
				g.SmoothingMode = oldSmooting;
			}

		}

		/// <summary>
		/// XYZ point data cannot be drawn as bars, so that combination returns without drawing.
		/// </summary>
		private void drawDataPoints(Graphics g, Chart3DGroup group, Chart3DDataSet s)
		{
			// if XYZ data and a bar chart
			if (s.DataLayout == DataLayoutEnum.PointData && group.ChartType == Chart3DTypeEnum.Bar)
				return; // kein darstellbares Format							

			if (s.PointData == null)
				return;

			// The size cache is emptied on every call because the Hashtable.Add calls in the
			// scatter path throw on a key that is already present.
			if (m_size3dCache != null)
            {
				m_size3dCache.Clear();
            }
			else
				if (group.Elevation.DepthCue && m_chart.m_isWeb)
					m_size3dCache = new System.Collections.Hashtable(s.PointData.Length);

			// The elevation back brush follows the view back color; bars that are not shaded take
			// their fill from it.
			group.Elevation.m_brushStyleBack.Color = m_view.BackColor;

			Color symbolColor = s.SymbolStyle.Color;
			// A fully transparent symbol color stays invisible; any other alpha is replaced by the
			// elevation Transparency. The outline color follows the same rule.
			if (symbolColor.A != 0)
				symbolColor = Color.FromArgb((int)group.Elevation.Transparency, symbolColor);

			baseSymbolDraw symbolDraw = new baseSymbolDraw((SymbolShapeEnum)s.SymbolStyle.Shape, symbolColor, s.SymbolStyle.Size);
			if (!s.SymbolStyle.OutlineColor.IsEmpty)
			{
				Color c = s.SymbolStyle.OutlineColor;
				if (c.A != 0)
					c = Color.FromArgb((int)group.Elevation.Transparency, c);
				symbolDraw.Color2 = c;
				symbolDraw.Size2 = s.SymbolStyle.OutlineWidth;
			}

			Pen shapesPen = new Pen(m_view.ForeColor, 0.001f);

			c1Chart3DVector v = new c1Chart3DVector();
			C1Chart3DPoint[] a = (C1Chart3DPoint[])s.PointData;
			// set data set and calc. contour
			if (this.View.bRecalc || !s.IsSync)
			{
				for (int i = 0; i < a.Length; i++)
				{
					a[i].D = float.MinValue;
					if (!s.IsHole(a[i].Z)  // not an hole
						&& (! (s is Chart3DDataSetPoint) || (!s.IsHole(a[i].X) && !s.IsHole(a[i].Y)))) // and in case of Point-Data not X and Y are holes 
						if (isInCube(a[i]))
						{
							v.Setup(a[i]);
							v.Multiply(m_view.m_MatScale);
							// Bars have their scaled z pinned to -1 before measuring, so their
							// depth order depends only on the X and Y position, not on bar height.
							if (group.ChartType == Chart3DTypeEnum.Bar)
								v.z = -1;
							a[i].D = v.Distance2(m_view.m_vectorEyePosition);

							v.Setup(a[i].X, a[i].Y, a[i].Z);
							v.Multiply(m_view.m_MatTotal);
							a[i].SX = (float)v.x;
							a[i].SY = (float)v.y;
						}
				}
				// Sorts the data set's own array in place. The draw loop below stops at the first
				// excluded point, so it relies on this sort placing all excluded points after the
				// drawable ones.
				System.Array.Sort (a);
				View.bRecalc = false;
			}

			if (group.ChartType == Chart3DTypeEnum.Bar)
				m_barDraw.initCache (a.Length * 3);

			// Separate contour values recolor points only when they exist and the contour is
			// zoned.
			bool isContourData = group.ChartData.ContourData != null && group.Contour.IsZoned;

			group.Contour.RestartCache();
			//draw
			for (int i = 0; i < a.Length; i++)
			{
				// The first excluded point ends the loop; see the sort above.
				if (a[i].D == float.MinValue)
					break;

				switch(group.ChartType)
				{
					case Chart3DTypeEnum.Scatter:
						bool visible = true;
						C1Chart3DPoint p = null;
						// For point data each point carries its series index and its position in
						// that series. A hidden series draws nothing, and a connected series links
						// the point to the next one in the series unless that one has a hole in
						// any coordinate.
						if(s.DataLayout == DataLayoutEnum.PointData)
						{
							Chart3DDataSetPoint sp = (Chart3DDataSetPoint)s;
							int id = a[i].Id;
							int num = a[i].Num;
							visible = sp.SeriesCollection[id].Visible;
							if(sp.SeriesCollection[id].Connected && num+1<sp.SeriesCollection[id].Count)
							{
								p = (C1Chart3DPoint)sp.GetPointInternal(id, num+1);
								if(sp.IsHole (p.X) || sp.IsHole (p.Y) || sp.IsHole (p.Z))
									p = null;
							}
						}
						if(!visible)/* No drawing */
							break;
						Chart3DLineStyle lstyle = s.GetLStyleByHash(s.PointData[i].Id);
						// The connecting line is drawn before the symbol so the symbol covers the
						// line end.
						if(p != null)
							drawStyledLine(g, lstyle, a[i].SX, a[i].SY, p.SX, p.SY);
						drawDataPointScatter (g, group, a[i], symbolDraw,
							s.GetSStyleByHash(a[i].Id),
							lstyle,
							s.SymbolStyle.Size, a[i].Z, isContourData);
						break;

					case Chart3DTypeEnum.Bar:
						drawDataPointBar(g, group, a[i], shapesPen, (Chart3DDataSetGrid)s, isContourData);
						break;
				}
			}
		}

		/// <summary>
		/// The two ends are mapped to page space first and the transform is reset before drawing,
		/// so the pen width is not scaled by the view matrix. The graphics state is restored and
		/// the pen disposed on return.
		/// </summary>
		internal static void drawStyledLine(Graphics g, Chart3DLineStyle lstyle, float x1, float y1, float x2, float y2)
		{
			Pen p = lstyle.createPen();
			PointF[] pa = new PointF[]{
          new PointF(x1, y1),
          new PointF(x2, y2)
                          };
			g.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, pa);
			GraphicsState state = g.Save();
			g.ResetTransform();
			g.DrawLine(p, pa[0], pa[1]);
			g.Restore(state);
			p.Dispose();
		}


		/// <summary>
		/// Convenience overload that narrows the coordinates to float.
		/// </summary>
		internal static void drawStyledLine(Graphics g, Chart3DLineStyle lstyle, double x1, double y1, double x2, double y2)
		{
			drawStyledLine(g, lstyle, (float)x1, (float)y1, (float)x2, (float)y2);
		}

		private void drawDataPointScatter(Graphics g, Chart3DGroup group, C1Chart3DPoint p, C1.Win.C1ChartBase.baseSymbolDraw symbolDraw,
			Chart3DSymbolStyle sstyle, Chart3DLineStyle lstyle, int SymbolSize, double z, bool isContourData)
		{
			// The eye vector length is the reference distance for depth cueing symbols without
			// their own style.
			double memdist = m_view.m_vectorEye.Length();

			// drop line
			if ( group.Elevation.DropLines && lstyle != null)
			{
                c1Chart3DVector vc = new c1Chart3DVector(p.X, p.Y, p.Z);
				vc.Multiply(m_view.m_MatScale);
				vc.z = -1;
				vc.Multiply(m_view.m_MatText);

				drawStyledLine(g, lstyle, p.SX, p.SY, (float)vc.x, (float)vc.y);
			}

			// draw symbol
			PointF[] pa = (PointF[])Array.CreateInstance (typeof (PointF),1);
			pa[0] = new PointF(p.SX,p.SY);
			g.TransformPoints(CoordinateSpace.Page, CoordinateSpace.World, pa);
			GraphicsState state;
			state = g.Save();
			g.ResetTransform ();
			// Without a per-point style the shared symbolDraw is reused and its color and size are
			// overwritten for each point. Depth cue size is SymbolSize*(k+0.5), with k the eye
			// length over the point's distance from the eye: k = 1 gives 1.5 times, k = 0.5 gives
			// the plain size.
			if (sstyle == null)  // must also draw when XYZ Data Format
			{
				if (group.Contour.IsZoned)
					symbolDraw.Color = group.Contour.ToColor(z, symbolDraw.Color);
				if (group.Elevation.DepthCue)
				{
					double k = memdist / m_view.m_vectorEye.Distance(p);
					symbolDraw.Size =  (int)(SymbolSize * (k + 0.5));
				}
				symbolDraw.Draw(g, pa[0]);
			}
			else
			{
				Color symbolColor = sstyle.Color;
				// Unlike the shared symbol above, only a fully opaque color takes the Transparency
				// alpha here, and the outline follows the fill color's alpha test.
				if (symbolColor.A == 255)
					symbolColor = Color.FromArgb((int)group.Elevation.Transparency, symbolColor);
				baseSymbolDraw symbolDraw2 = new baseSymbolDraw((SymbolShapeEnum)sstyle.Shape, symbolColor, sstyle.Size);
				if (!sstyle.OutlineColor.IsEmpty)
				{
					Color c = sstyle.OutlineColor;
					if (symbolColor.A == 255)
						c = Color.FromArgb((int)group.Elevation.Transparency, c);
					symbolDraw2.Color2 = c;
					symbolDraw2.Size2 = sstyle.OutlineWidth;
				}

				// With contour data on a grid, the point Id splits into column Id / CountY and row
				// Id % CountY: CountY 5 and Id 12 give cell (2, 2). An index outside the contour
				// array leaves the color as is; without contour data the color comes from Z.
				if (group.Contour.IsZoned)
				{
					if (isContourData && group.ChartData.Set is Chart3DDataSetGrid)
					{
						Chart3DDataSetGrid gset = (Chart3DDataSetGrid)group.ChartData.Set;
						int ix = baseChartUtils.IntDiv(p.Id, gset.CountY);
						int iy = p.Id % gset.CountY;
						double[,] data = group.ChartData.ContourData;
						if (ix < data.GetLength(0) && iy < data.GetLength(1))
						{
							double x = data[ix, iy];
							symbolDraw2.Color = group.Contour.ToColor(x, symbolDraw2.Color);
						}
					}
					else
						symbolDraw2.Color = group.Contour.ToColor(p.Z, symbolDraw2.Color);
				}

				// Size grows as the rotated point nears the eye: Size 6, Perspective 4 and rotated
				// z 1 give 6*4/3 = 8. Sizes below 1 are raised to 1.
				if (group.Elevation.DepthCue)
				{
					c1Chart3DVector vc = new c1Chart3DVector(p.X, p.Y, p.Z);
					vc.Multiply(m_view.m_MatScale);
					vc.Multiply(m_view.m_MatRotation);
					double k = sstyle.Size * m_view.Perspective / (m_view.Perspective - vc.z);
					if (k < 1)
						k = 1;
					symbolDraw2.Size = (int)k;

					// The cache key is the point hash for XYZ data and the Id for grid data, so
					// each key may be added only once per draw.
					if (m_size3dCache != null)
					{
						if(group.ChartData.Set.DataLayout ==  DataLayoutEnum.PointData)
							m_size3dCache.Add(group.ChartData.SetPoint.GetPointHash(p.Id, p.Num), symbolDraw2.Size);
						else
							m_size3dCache.Add(p.Id, symbolDraw2.Size);
					}
				}
				symbolDraw2.Draw(g,pa[0]);
				symbolDraw2.Dispose();
			}
			g.Restore(state);
		}

		/// <summary>
		/// Draws one bar from the grid cell rectangle returned for the point Id, with the rectangle
		/// divided by the view's sx and sy.
		/// </summary>
		private void drawDataPointBar(Graphics g, Chart3DGroup group, C1Chart3DPoint p, Pen pen, Chart3DDataSetGrid s, bool isContourData)
		{
			Chart3DBar bar = group.Bar;
			Chart3DElevation elevation = group.Elevation;

			c1Chart3DVector vc = new c1Chart3DVector(p.X, p.Y, p.Z);
			vc.Multiply(m_view.m_MatScale);

			float columnWidth = bar.ColumnWidth * 0.5f;
			float rowWidth = bar.RowWidth * 0.5f;

			// save
			float columnWidthSave = columnWidth;
			float rowWidthSave = rowWidth;

			RectangleF rect = s.GetRectById(p.Id);
			rect.X /= (float)m_view.sx;
			rect.Y /= (float)m_view.sy;
			rect.Width /= (float)m_view.sx;
			rect.Height /= (float)m_view.sy;

            // A fixed width up to 200 is a percentage of the cell: since the width was halved
            // above, ColumnWidth 80 gives 40*0.02 = 0.8 of rect.X. Above 200, or when not fixed,
            // the full cell value is used. The same rule applies to rows and to the Width and
            // Height values.
            if (columnWidth > 100 || !bar.IsColFixed)
                columnWidth = rect.X;
            else
                columnWidth = columnWidth * rect.X * 0.02f;
            
            if (rowWidth > 100 || !bar.IsRowFixed)
                rowWidth = rect.Y;
            else
                rowWidth = rowWidth * rect.Y * 0.02f;

            if (columnWidthSave > 100 || !bar.IsColFixed)
                columnWidthSave = rect.Width;
            else
                columnWidthSave = columnWidthSave * rect.Width * 0.02f;

            if (rowWidthSave > 100 || !bar.IsRowFixed)
                rowWidthSave = rect.Height;
            else
                rowWidthSave = rowWidthSave * rect.Height * 0.02f;


            // The per-bar color is looked up by (Id / CountY, Id % CountY); when none is set, bars
            // above Origin take the top color and the rest the bottom color.
            Color barColor = bar.GetBarColor(baseChartUtils.IntDiv(p.Id, s.CountY), p.Id % s.CountY);
            if (barColor.IsEmpty)
            {
                if (p.Z > group.Bar.Origin)
                    barColor = elevation.SurfaceTopColor;
                else
                    barColor = elevation.SurfaceBottomColor;
            }
            if (barColor.A == 255)
				barColor = Color.FromArgb((int)elevation.Transparency, barColor);

            // When the elevation is not shaded every bar takes the back brush color set in
            // drawDataPoints, whatever was chosen above.
            if (!elevation.IsShaded)
                barColor = elevation.m_brushStyleBack.Color;

            // barColorBase keeps the color before any contour coloring, as the fallback passed to
            // ToColor and to the bar drawer.
            Color barColorBase = barColor;

            double opacity = double.NaN;

			// The zone color is taken at the bar top when the base at Origin is farther from the
			// eye than the top, otherwise at Origin height.
			if (group.Contour.IsZoned)
			{
                c1Chart3DVector vx = new c1Chart3DVector(p.X, p.Y, p.Z);
                double d = vx.Distance(m_view.m_vectorEye);

                vx.z = group.Bar.Origin;
                if (vx.Distance(m_view.m_vectorEye) > d)
				{
                    barColor = group.Contour.ToColor(p.Z, barColorBase);
				}
				else
				{
                    barColor = group.Contour.ToColor(group.Bar.Origin, barColorBase);
                }
            }

            // Separate contour values replace any zone color, falling back to the view back color.
            if (isContourData)
			{
				double[,] data = group.ChartData.ContourData;
				int x = baseChartUtils.IntDiv(p.Id, s.CountY);
				int y = p.Id % s.CountY;
				if (x < data.GetLength(0) && y <data.GetLength(1))
				{
					opacity = data[x, y];
					barColor = group.Contour.ToColor(opacity, this.View.BackColor);
				}
			}

            // The shared pen is recolored for each bar, above or below Origin; unmeshed bars get
            // no pen at all.
            if (p.Z > group.Bar.Origin)
				pen.Color = elevation.MeshTopColor;
            else
				pen.Color = elevation.MeshBottomColor;

            if (elevation.IsMeshed)
                m_barDraw.Draw(g, group, vc, pen, barColor, barColorBase, columnWidth, rowWidth, columnWidthSave, rowWidthSave, isContourData, group.Elevation.IsShaded, p.Id);
            else
                m_barDraw.Draw(g, group, vc, null, barColor, barColorBase, columnWidth, rowWidth, columnWidthSave, rowWidthSave, isContourData, group.Elevation.IsShaded, p.Id);
		}

		/// <summary>
		/// Draws an axis line in the current world transform with a label at each end.
		/// </summary>
		private void drawPreviewAxis(Graphics g, Pen pen, c1Chart3DVector v0, c1Chart3DVector v1, string s0, string s1)
		{
			float x0 = (float)v0.x;
			float y0 = (float)v0.y;
			float x1 = (float)v1.x;
			float y1 = (float)v1.y;
			g.DrawLine(pen, x0, y0, x1, y1);
			g.DrawString(s0, fontPreview, SystemBrushes.ControlText, x0, y0);
			g.DrawString(s1, fontPreview, SystemBrushes.ControlText, x1, y1);
		}

		/// <summary>
		/// Draws the three preview axes in the 3d coordinate system.
		/// </summary>
		private void TestDraw(Graphics g)
		{
			// Each axis runs from -1 to +1 through m_MatText and ends in an arrow at v1. The axis
			// chosen for rotation gets width 0.02; the others use width 0, which GDI+ draws as a
			// one-pixel line.
			penPreview.EndCap = LineCap.ArrowAnchor;
			c1Chart3DVector v0 = new c1Chart3DVector();
			c1Chart3DVector v1 = new c1Chart3DVector();
			v0.Setup(+1, 0, 0);
			v1.Setup(-1, 0, 0);
			penPreview.Color = Color.Red;
			v0.Multiply(m_view.m_MatText);
			v1.Multiply(m_view.m_MatText);
			if (m_view.Interaction.RotationAxis == AxisTypeEnum.AxisX)
				penPreview.Width = 0.02f;
			else
				penPreview.Width = 0.0f;

			drawPreviewAxis(g, penPreview, v0, v1, "-X", "+X");


			v0.Setup(0, -1, 0);
			v1.Setup(0, +1, 0);
			penPreview.Color = Color.Green;
			v0.Multiply(m_view.m_MatText);
			v1.Multiply(m_view.m_MatText);
			if (m_view.Interaction.RotationAxis == AxisTypeEnum.AxisY)
				penPreview.Width = 0.02f;
			else
				penPreview.Width = 0.0f;
			drawPreviewAxis(g, penPreview, v0, v1, "-Y", "+Y");


			v0.Setup(0, 0, -1);
			v1.Setup(0, 0, +1);
			penPreview.Color = Color.Blue;
			v0.Multiply(m_view.m_MatText);
			v1.Multiply(m_view.m_MatText);
			if (m_view.Interaction.RotationAxis == AxisTypeEnum.AxisZ)
				penPreview.Width = 0.02f;
			else
				penPreview.Width = 0.0f;

			drawPreviewAxis(g, penPreview, v0, v1, "-Z", "+Z");

		}

		//--------------------------------------------------------------------------------



		/// <summary>
		/// Specifies the surface drawing method.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool OldWay
		{
			// surfaceDraw.oldway is reached through the type, so changing it affects every surface
			// drawer. The setter also sets bRecalc so the triangle mesh is rebuilt in the new
			// layout on the next paint.
			get 
			{
				return surfaceDraw.oldway;
			}
			set
			{
				surfaceDraw.oldway = value;
				View.bRecalc = true;

				this.NotifyChanges();
			}
		}


		/// <summary>
		/// Gets the <see cref="View"/> object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the 3d-view object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DView View
		{
			get { return m_view; }
		}

		/// <summary>
		/// Gets the <see cref="AxisX"/> object. The object corresponds to a visible axis when the 
		/// <see cref="C1Chart3D.Visible"/> property of the axis is set to <b>true</b> and the 
		/// <see cref="C1Chart3D.Position"/> property is not set to <b>None</b>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the X axis object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(false)]
		public Chart3DAxis AxisX
		{
			get { return m_axisX; }
		}

		/// <summary>
		/// Gets the <see cref="AxisY"/> object. The object corresponds to a visible axis when the 
		/// <see cref="C1Chart3D.Visible"/> property of the axis is set to <b>true</b> and the 
		/// <see cref="C1Chart3D.Position"/> property is not set to <b>None</b>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the Y axis object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(false)]
		public Chart3DAxis AxisY
		{
			get { return m_axisY; }
		}

		/// <summary>
		/// Gets the <see cref="AxisZ"/> object. The object corresponds to a visible axis when the 
		/// <see cref="C1Chart3D.Visible"/> property of the axis is set to <b>true</b> and the 
		/// <see cref="C1Chart3D.Position"/> property is not set to <b>None</b>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the Z axis object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(false)]
		public Chart3DAxis AxisZ
		{
			get { return m_axisZ; }
		}


		/// <summary>
		/// Gets an instance of the <see cref="Chart3DAxisCollection"/> class that contains the axes of the <see cref="C1Chart3D"/>.
		///</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Gets the axes collection object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DAxisCollection Axes
		{
			get { return m_axes; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal C1.Win.C1ChartBase.baseChartStyle baseStyle
		{
			// Gives internal code the base style, which the public Style below hides.
			get { return base.Style; }
		}

		/// <summary>
		/// Gets the chart area style.
		/// </summary>
		/// 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets the chart area style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Style Style
		{
			// Returns the control's area style rather than the base class style.
			get { return m_chart.AreaStyle;}
		}

		/// <summary>
		/// Set the location of the ContentArea in chart control client coordinates.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault.")]
		public new System.Drawing.Point Location
		{
			// These members only re-expose the base values so they can carry their own designer
			// attributes.
			get{ return base.Location; } 
			set{ base.Location = value; }
		}

		/// <summary>
		/// Set the default location of the ContentArea.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.")]
		public new System.Drawing.Point LocationDefault
		{
			get{ return base.LocationDefault; } 
			set{ base.LocationDefault = value; }
		}

		/// <summary>
		/// Set the size of the ContentArea in chart control client coordinates. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		public new System.Drawing.Size Size
		{
			get{ return base.Size; } 
			set{ base.Size = value; }
		}

		/// <summary>
		/// Set the default size of the ContentArea. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.")]
		public new System.Drawing.Size SizeDefault
		{
			get{ return base.SizeDefault; } 
			set{ base.SizeDefault = value; }
		}

		/// <summary>
		/// Obsolete. Do not use. Not otherwise supported.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Never), Browsable(false)]
		public new string Text
		{
			get{ return base.Text; } 
			set{ base.Text = value; }
		}



		/// <summary>
		/// Always false while the chart initializes. Otherwise true when group 0 is both zoned and
		/// shaded, or when the ceiling or the floor is zoned.
		/// </summary>
		internal bool isLegendZoned
		{
			get
			{
				if (m_chart.IsInit)
					return false;
				if (!m_groups[0].Contour.IsZoned || !m_groups[0].Elevation.IsShaded)
				{
					if (!View.Ceiling.IsZoned)
					{
						return View.Floor.IsZoned;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Always false while the chart initializes. Otherwise true when group 0 is contoured, or
		/// zoned but not shaded, or when the ceiling or the floor is contoured.
		/// </summary>
		internal bool isLegendContoured
		{
			get
			{
				if (m_chart.IsInit)
					return false;
				if (!m_groups[0].Contour.IsContoured)
				{
					if (!m_groups[0].Contour.IsZoned || m_groups[0].Elevation.IsShaded)
					{
						if (!View.Ceiling.IsContoured)
						{
							return View.Floor.IsContoured;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Checks run in order: missing chart, groups or data give false; during init any data set
		/// gives true; XYZ point data always has a legend. Otherwise the contour must request a
		/// legend, and one of these must hold: a non-bar chart that is contoured or zoned and
		/// meshed or shaded, a zoned bar chart, or a surface with a complex ceiling or floor.
		/// </summary>
		internal bool isLegend
        {
            get
            {
                if (m_chart == null || m_groups == null || m_groups[0].ChartData == null)
                    return false;
				if (m_chart.IsInit && m_groups[0].ChartData.Set != null)
					return true;
                if (m_groups[0].ChartData.Set == null)
					return false;
				if (m_groups[0].ChartData.Set.DataLayout == DataLayoutEnum.PointData)
					return true;
				if (m_groups[0].Contour == null || m_groups[0].Elevation == null)
					return false;

				if (m_groups[0].Contour.isLegend)
                {
                    if (m_groups[0].ChartType != Chart3DTypeEnum.Bar)
                    {
                        if (m_groups[0].Contour.IsContoured || m_groups[0].Contour.IsZoned)
                        {
                            if (m_groups[0].Elevation.IsMeshed || m_groups[0].Elevation.IsShaded)
                                return true;
                        }
                    }

                    //Bar and m_groups[0].Contour (AreaStyle)
                    if (m_groups[0].ChartType == Chart3DTypeEnum.Bar && m_groups[0].Contour.IsZoned)
                    {
                        return true;
                    }

                    var aView = View;
                    if (aView != null)
                    {
                        if (m_groups[0].ChartType == Chart3DTypeEnum.Surface)
                        {
                            if (View.Ceiling.isComplex || View.Floor.isComplex)
                                return true;
                        }
                    }
                }

                return false;
            }
		}

		internal C1Chart3D mChart
		{
			get { return m_chart; }
		}

		#region INotifyChanges methods
		/// <summary>
		/// Submit changes of objects to change bits.
		/// </summary>
		[
		EditorBrowsable( EditorBrowsableState.Never), Browsable(false)]
		public override void NotifyChanges()
		{
			// The legend is notified as well, except while the chart is still initializing or has
			// no legend.
			base.NotifyChanges();
			if (m_chart != null && m_chart.IsInit == false && m_chart.Legend != null)
				m_chart.Legend.NotifyChanges();
		}


		#endregion INotifyChanges methods
	}
}
