/*
 * Turns a grid data set into triangles, sorts them, and paints them as a 3D surface with optional
 * contours, zones and meshes; it also maps a screen position back to the id of a grid point.
 * CreateSurface sizes or resets the triangle pool. One of the addTriangles methods then fills the
 * triangles for each grid cell, starting at index n. preDraw gathers the filled triangles into the
 * render list and sorts them unless the view is 2D, and a drawSurface overload paints them in list
 * order. The center and v1 vectors and the zContour array are scratch space that each method sets
 * before use.
 */
using System;

using System.Drawing;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Helper class in Surface Rendering of C1Chart3D
	/// </summary>
	internal class surfaceDraw
	{
		// start of variables used during setup.
		private Tri[] triangles;
		/// <summary>
		/// Holds one entry per two triangles, allocated only when use_facets is set; entry n/2
		/// pairs triangles n and n+1.
		/// </summary>
		private Facet2[] facets;
		/// <summary>
		/// Scratch vector shared by the setup methods; each of them calls Setup on it before
		/// reading it, so no value survives between calls.
		/// </summary>
		private c1Chart3DVector center;
		/// <summary>
		/// Scratch vector written by calcC and screenIntersect; screenIntersect hands it to
		/// line3dIntersect before any other method can overwrite it.
		/// </summary>
		private c1Chart3DVector v1;
		/// <summary>
		/// Set by drawSurface(Graphics, Chart3DGroup) to true when the group is zoned or contoured,
		/// and read by drawTri; it must be set before drawTri runs.
		/// </summary>
		private bool isComplex;
		/// <summary>
		/// True when zones are colored per cell; drawTri then fills the whole triangle with one
		/// color taken from its z value.
		/// </summary>
		private bool isCell;
		internal Chart3DView m_view;
		private Chart3DArea m_area;
		/// <summary>
		/// Assigned and disposed by drawSurface(Graphics, Chart3DGroup), and read by drawTri during
		/// that call only.
		/// </summary>
		private SolidBrush m_brushBack;
		#region static
		/// <summary>For debugging internal testing</summary>
		public static bool oldway = true;
		/// <summary>For debugging internal testing</summary>
		public static bool use_facets = false;
		#endregion
		/// <summary>
		/// Computes the determinant of the three vectors (the scalar triple product v0·(v1×v2)) and
		/// returns true when it is positive; for the unit axes (1,0,0), (0,1,0), (0,0,1), d1 is 1,
		/// d2 and d3 are 0, so the result is true.
		/// </summary>
		bool IsBackFace(c1Chart3DVector v0, c1Chart3DVector v1, c1Chart3DVector v2)
		{
			double d1, d2, d3;
			d1 = v0.x * ((v1.y * v2.z) - (v2.y * v1.z));
			d2 = v1.x * ((v0.y * v2.z) - (v2.y * v0.z));
			d3 = v2.x * ((v0.y * v1.z) - (v1.y * v0.z));
			return d1 - d2 + d3 > 0;
		}

		/// <summary>
		/// Scratch contour values for one cell: addTriangles uses slots 0 to 3 for the corners,
		/// while addTriangles4 and addTriangles4m put the corners in slots 1 to 4 and their average
		/// in slot 0.
		/// </summary>
		double[] zContour = new double[5];

		/// <summary>
		/// Extra triangles that HandleSaddlePoints appends (six per saddle cell); preDraw puts them
		/// into the render list after the main array.
		/// </summary>
		internal System.Collections.Generic.List<Tri> triangles2 = new System.Collections.Generic.List<Tri>();

		// end of variables used during setup.

		public surfaceDraw(Chart3DArea area, Chart3DView view)
		{
			m_area = area;
			m_view = view;
		}

		/// <summary>
		/// Creates the surface and triangles needed to draw it
		/// </summary>
		/// <param name="nTriangles"></param>
		public void CreateSurface(int nTriangles)
		{
			// get a Tri for each triangle
			if (triangles == null || triangles.Length != nTriangles)
			{
				// Triangles are reallocated only when the requested count changes; otherwise the
				// existing objects are reset below.
				triangles = new Tri[nTriangles];
				// The render list may still reference the old triangle objects, so it is emptied
				// along with the reallocation.
				list.Clear();
				for (int i = 0; i < nTriangles; i++)
				{
					triangles[i] = new Tri();
				}
				// The facet array is built only when use_facets is set at allocation time, and it
				// has nTriangles/2 entries, so nTriangles is expected to be even.
				if (use_facets)
				{
					facets = new Facet2[nTriangles/2];
					for (int i=0;i<facets.Length;i++)
					{
						facets[i] = new Facet2();
					}
				}
			}
			else
			{
				// Reuse path: dist is set back to float.MinValue, which preDraw treats as an
				// unfilled triangle, so cells that are skipped this time are not drawn from stale
				// data.
				for (int i = 0; i < nTriangles; i++)
				{
					triangles[i].dist = float.MinValue;
					triangles[i].dist1 = 0;
					triangles[i].rect = RectangleF.Empty;
				}
				if (use_facets)
				{
					for (int i=0;i<facets.Length;i++)
					{
						facets[i].dist = float.MinValue;
					}
				}
			}
		}


		/// <summary>
		/// The render list holds Facet2 objects when use_facets is set and Tri objects otherwise;
		/// use_facets must not change between CreateSurface and drawing or findClosePoint, because
		/// each of them casts by that flag.
		/// </summary>
		System.Collections.ArrayList list = new System.Collections.ArrayList();
		/// <summary>
		/// Sets up the render list of triangles (which are sorted to improve z-buffering)
		/// </summary>
		internal void preDraw()
		{
			// Rebuilt from scratch on each call, so preDraw must run after all cells are set up
			// and before drawSurface.
			list.Clear();
			if (use_facets)
			{
				for (int i=0;i<facets.Length;i++)
				{
					if (facets[i].dist!= float.MinValue)
					{
						list.Add(facets[i]);
					}
				}
				// A 2D view keeps insertion order; any other view sorts the list so the paint
				// order follows the items' comparison.
				if (!m_view.Is2DView())
				{
					list.Sort();
				}
			}
			else
			{
				#region no facets
			
				// Only triangles whose dist is not float.MinValue are drawn; the order is the main
				// array followed by the saddle triangles in triangles2.
				for (int i = 0; i < triangles.Length; i++)
				{
					if (triangles[i].dist != float.MinValue)
					{
						list.Add(triangles[i]);
					}
				}
				int n = triangles2.Count;
				for (int i = 0; i < n; i++)
				{
					if (triangles2[i].dist != float.MinValue)
					{
						list.Add(triangles2[i]);
					}
				}
				if (!m_view.Is2DView())
				{
					// The list is copied to a typed array, sorted with
					// AlternateSortMethods.QuickSort, and loaded back, so the list ends up with
					// the same items in sorted order.
					Tri[] o = (Tri[])list.ToArray(typeof(Tri));
					C1.Win.C1ChartBase.AlternateSortMethods.QuickSort(o); //using own sort rather than list.Sort
					list.Clear();
					list.AddRange(o);
				}
				#endregion
			}
		}
		/// <summary>
		/// Background color captured by each drawSurface call and used by drawTri as the default
		/// fill color.
		/// </summary>
		private Color m_viewBackColor = new Color();
		/// <summary>
		/// Draws the surfaces on the graphics object
		/// </summary>
		/// <param name="g"></param>
		/// <param name="isContoured"></param>
		/// <param name="isZoned"></param>
		/// <param name="isShaded"></param>
		/// <param name="z"></param>
		internal void drawSurface(Graphics g,Chart3DGroup group, double z,bool isContoured,bool isZoned,bool isShaded)
		{
			// use this to set the surface renderer color, just in case there's black contours / mesh
			m_viewBackColor = m_view.BackColor;
			// This local brush shadows the field of the same name; it lives only for this loop and
			// is disposed at the end.
			SolidBrush m_brushBack = new SolidBrush(m_viewBackColor);
			for (int i = 0; i < list.Count; i++)
			{
				if (use_facets)
				{
					// In facet mode each list item supplies two triangles, and both are drawn in
					// the tri1 then tri2 order that addTriangles chose.
					Facet2 f = (Facet2)list[i];
					if (f.dist != float.MinValue)
					{
						// Each triangle's plane is recomputed from the total view matrix and the
						// given z before its contour is drawn.
						f.tri1.SetupPlane(m_view.m_MatTotal, z);
						group.Contour.DrawSurfaceContour(g, m_view,null,f.tri1, z, isContoured, isZoned, isShaded, m_brushBack);
						f.tri2.SetupPlane(m_view.m_MatTotal, z);
						group.Contour.DrawSurfaceContour(g, m_view,null,f.tri2, z, isContoured, isZoned, isShaded, m_brushBack);
					}
				}
				else
				{
					Tri t = (Tri)list[i];
					if (t.dist != float.MinValue)
					{
						t.SetupPlane(m_view.m_MatTotal, z);
						//draw it
						group.Contour.DrawSurfaceContour(g, m_view,null,t, z, isContoured, isZoned, isShaded, m_brushBack);
					}
				}
			}
			// Disposing here means a new background brush is created on every call.
			if (m_brushBack != null) m_brushBack.Dispose();
		}

		/// <summary>
		/// Uses data of surface, which has been drawn, to find back the data series corresponding
		/// to the point that was clicked on.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int findClosePoint(float x, float y)
		{
			// In facet mode the list holds Facet2 objects rather than Tri, so the triangle array
			// is scanned instead.
			System.Collections.IEnumerator enumTriangles = null;
			if (use_facets)
			{
				enumTriangles = triangles.GetEnumerator();
			}
			else
			{
				enumTriangles = list.GetEnumerator();
			}
			// Stays -1 when no triangle contains the position.
			int n=-1;
			while (enumTriangles.MoveNext())
			{
				Tri t = (Tri)enumTriangles.Current;
				// Every triangle that contains the point overwrites n, so the last match in
				// enumeration order wins; with the render list that is the last one drawn, the one
				// painted on top.
				if (t.isIn(x, y))
				{
					int smallest = 0;
					float xdiff, ydiff, xydist=float.MaxValue;
					// Compares squared screen distances, which is enough to find the nearest
					// vertex without a square root.
					for (int j = 0; j < t.points3D.Length; j++)
					{
						xdiff = t.points3D[j].SX - x;
						ydiff = t.points3D[j].SY - y;
						float xydist2 = xdiff * xdiff + ydiff * ydiff;
						if (xydist2 < xydist)
						{
							xydist = xydist2;
							smallest = j;
						}
					}
					// The id of the vertex nearest to the point on screen is the one returned.
					n = t.points3D[smallest].Id;
				}
			}
			return n;
		}
		//drawing code
		private Color lastVertRedColor = Color.Empty;
		/// <summary>
		/// Brush and pen reused by drawTri for zone colors; their colors are overwritten for each
		/// triangle before they are used.
		/// </summary>
		System.Drawing.SolidBrush brushC = new SolidBrush( Color.Empty);
		System.Drawing.Pen penC = new Pen(Color.Empty, 0);
		/// <summary>
		/// Picks the fill and mesh colors for one triangle from the group's elevation and contour
		/// settings, then draws it either plainly or through the contour routines, depending on
		/// isComplex, isCell and the contour method.
		/// </summary>
		private void drawTri(Graphics g, Chart3DGroup group, Tri tri, SolidBrush brush)
		{
			Pen pen = null;
			Color m_colorBack = m_viewBackColor;
			// Settings are read from the group for each triangle, so a change to the group applies
			// from the next triangle on.
			bool isShaded=group.Elevation.IsShaded ;
			bool isMeshed = group.Elevation.IsMeshed;
			bool isZoned = group.Contour.IsZoned ;
			// Shaded surfaces color the two faces differently: the bottom color for back faces and
			// the top color otherwise.
			if (isShaded)
			{
				if (tri.isBackFace)
				{
					m_colorBack = group.Elevation.ShadedBottomColor;
				}
				else
				{
					m_colorBack = group.Elevation.ShadedTopColor;
				}
			}
			// Cell zoning fills the whole triangle with the zone color for tri.z, falling back to
			// the face color chosen above.
			if (isCell)
			{
				brushC.Color = group.Contour.ToColor(tri.z, m_colorBack);
			}
			// An unshaded zoned surface draws its mesh in the zone color rather than in the mesh
			// pen.
			if (!isShaded&&isZoned)
			{
				penC.Color = group.Contour.ToColor(tri.z, m_view.BackColor);
			}
			// Back faces take the bottom brush and pen, front faces the top ones; a brush is only
			// replaced when shaded and a pen is only set when meshed, so an unmeshed triangle
			// keeps a null pen.
			if (tri.isBackFace)
			{
				if (isShaded)
				{
					brush = group.Elevation.m_brushBottom;
				}
				if (isMeshed)
				{
					pen = group.Elevation.m_penBottom;
				}
			}
			else
			{
				if (isShaded)
				{
					brush = group.Elevation.m_brushTop;
				}
				if (isMeshed)
				{
					pen=group.Elevation.m_penTop;
				}
			}
			if (pen != null)
			{
				// Elements[0] is the horizontal scale of the transform, so dividing by it keeps
				// the mesh line about one device pixel wide; with a scale of 4 the width becomes
				// 0.25. This changes the shared elevation pen itself.
				pen.Width = 1.0f / g.Transform.Elements[0];
			}
			// Plain surfaces skip all contour work and draw the fill and mesh in one Tri.Draw
			// call.
			if (isComplex)
			{
				// Shaded cell zoning first fills the triangle: with the zone color when zoned,
				// otherwise with the face brush.
				if (isCell & isShaded)
				{
					if (isZoned)
					{
						tri.Draw(g, brushC, null, true, true);
					}
					else
					{
						tri.Draw(g, brush, null, true, true);
					}
				}
				// Contours are drawn when contouring is on, or when zoning is not per cell, since
				// then the zones themselves come from the contour routines.
				if (group.Contour.IsContoured || !isCell)
				{
					// After the cell fill above, only the contour lines are added, so no brush is
					// passed.
					if (isCell & isShaded)
					{
						group.Contour.DrawSurfaceContour(g, m_view, null, tri, float.MaxValue, group.Contour.IsContoured, isZoned, isShaded,m_brushBack);
					}
					else if (group.Contour.ContourMethod == ContourMethodEnum.MarchingSquares)
					{
						// Marching squares draws filled isobands when zoned and isolines
						// otherwise, then draws its own meshes with DrawSurfaceMeshesMS.
						if (isZoned)
						{
							group.Contour.DrawSurfaceContourIsobands(g, m_view, brush, tri, float.MaxValue, group.Contour.IsContoured, isZoned, isShaded,m_brushBack);
						}
						else
						{
							group.Contour.DrawSurfaceContourIsolines(g, m_view, brush, tri, float.MaxValue, group.Contour.IsContoured, isZoned, isShaded,m_brushBack);
						}

						group.Contour.DrawSurfaceMeshesMS(g, tri, pen			,
												 group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
						// The return skips the general mesh drawing below, which would otherwise
						// draw the mesh a second time.
						return;
					}
					else
					{
						group.Contour.DrawSurfaceContour(g, m_view, brush, tri, float.MaxValue, group.Contour.IsContoured, isZoned, isShaded, m_brushBack);
					}
				}
				// Mesh lines go last so they lie on top of any fill or contour.
				if (isMeshed)
				{
					if (!isShaded&&isZoned)
					{
						tri.Draw(g, null, penC, 
							group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
					}
					else
					{
						tri.Draw(g, null, pen, 
							group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
					}
				}
			}
			else
			{
				// When neither zoned nor contoured, brush and pen are drawn together, honoring the
				// group's row and column mesh settings.
				tri.Draw(g, brush, pen, 
					group.Surface.IsRowMeshShowing, group.Surface.IsColumnMeshShowing);
			}
		}

		/// <summary>
		/// Main paint pass: it sets the per-pass fields that drawTri reads (back color, background
		/// brush, isComplex, isCell), then draws the render list in order.
		/// </summary>
		internal void drawSurface(Graphics g,Chart3DGroup group)
		{
			// use this to set the surface renderer color, just in case there's black contours / mesh
			m_viewBackColor = m_view.BackColor;
			// Stored in the field because drawTri passes it on to the contour routines; it is
			// disposed once the loop ends.
			m_brushBack = new SolidBrush(m_viewBackColor);
			// The group's style brush is recolored to the view background and serves as the
			// default fill for every triangle.
			SolidBrush brushStyle = group.Elevation.m_brushStyleBack;
			brushStyle.Color = m_viewBackColor;
			// Must be computed before the loop, since drawTri reads both flags.
			isComplex = group.Contour.IsZoned || group.Contour.IsContoured;
			isCell = group.Contour.ZoneMethod == ZoneMethodEnum.Cells;
			int count = 0;
			// Walks the list preDraw built, so the paint order is the sorted order and the last
			// item drawn is on top.
			System.Collections.IEnumerator enumItems = list.GetEnumerator();
			while (enumItems.MoveNext())
			{
				count++;
				// In facet mode both triangles of a cell are drawn back to back, so the pair stays
				// together in the paint order.
				if (use_facets)
				{
					Facet2 f = (Facet2)enumItems.Current;
					drawTri(g,group, f.tri1, brushStyle);
					drawTri(g,group ,f.tri2, brushStyle);
				}
				else
				{
					Tri tri = (Tri)enumItems.Current;
					drawTri(g, group, tri, brushStyle);
				}
			}
			// The brush is disposed here, so drawTri may use m_brushBack only while this loop
			// runs.
			if (m_brushBack != null) m_brushBack.Dispose();
		}

		//setup code
		double calcNormA(C1Chart3DPoint p1, C1Chart3DPoint p2, C1Chart3DPoint p3)
		{
			// The three calcNorm methods give the X, Y and Z parts of the plane normal
			// (p2-p1)×(p3-p1); for the points (0,0,0), (1,0,0), (0,1,0) they return 0, 0 and 1.
			return p1.Y * (p2.Z - p3.Z) + p2.Y * (p3.Z - p1.Z) + p3.Y * (p1.Z - p2.Z);
		}
		double calcNormB(C1Chart3DPoint p1, C1Chart3DPoint p2, C1Chart3DPoint p3)
		{
			return p1.Z * (p2.X - p3.X) + p2.Z * (p3.X - p1.X) + p3.Z * (p1.X - p2.X);
		}
		double calcNormC(C1Chart3DPoint p1, C1Chart3DPoint p2, C1Chart3DPoint p3)			
		{
			return p1.X * (p2.Y - p3.Y) + p2.X * (p3.Y - p1.Y) + p3.X * (p1.Y - p2.Y);
		}

		/// <summary>
		/// Sets up one triangle from three points, with the same plane, depth and vertex order that
		/// addTriangles uses for the first triangle of a cell.
		/// </summary>
		private void SetupTri1(Tri tri, C1Chart3DPoint pt1, C1Chart3DPoint pt2, C1Chart3DPoint pt3)
		{
			double A, B, C, z, z1;
		
			A = calcNormA(pt1, pt2, pt3);
			B = calcNormB(pt1, pt2, pt3);
			C = calcNormC(pt1, pt2, pt3);
			// z is the plane's constant term, so A·x + B·y + C·z + z equals 0 for every point of
			// the plane.
			z = -(A * pt1.X + B * pt1.Y + C * pt1.Z);
			tri.SetupPlane(A, B, C, z);
			// The plane equation evaluated at the eye vector; its sign tells which side of the
			// plane the eye lies on.
			z1 = A *m_view.m_vectorEye.x + B * m_view.m_vectorEye.y + C * m_view.m_vectorEye.z + z;
			
			// The depth key uses the midpoint of the pt1–pt3 diagonal in X and Y only, scaled by
			// m_MatScale with z forced to 0, so the heights do not affect the order.
			center.Setup((pt1.X + pt3.X) / 2, (pt1.Y + pt3.Y) / 2, 0);
			center.Multiply(m_view.m_MatScale);
			center.z = 0;
			double dist2 = center.Distance2(m_view.m_vectorEyePosition);
			// pt3 is pt1, pt1 is pt2, pt2 is pt3
			tri.Setup(pt3, pt1, pt2, dist2 , z1);
		}

		/// <summary>
		/// Same as SetupTri1, except that the points reach Tri.Setup in the order given, which
		/// matches the second triangle of a cell.
		/// </summary>
		private void SetupTri2(Tri tri, C1Chart3DPoint pt1, C1Chart3DPoint pt2, C1Chart3DPoint pt3)
		{
			double A, B, C, z, z1;
		
			A = calcNormA(pt1, pt2, pt3);
			B = calcNormB(pt1, pt2, pt3);
			C = calcNormC(pt1, pt2, pt3);
			z = -(A * pt1.X + B * pt1.Y + C * pt1.Z);
			tri.SetupPlane(A, B, C, z);
			z1 = A * m_view.m_vectorEye.x + B * m_view.m_vectorEye.y + C * m_view.m_vectorEye.z + z;
			
			center.Setup((pt1.X + pt3.X) / 2, (pt1.Y + pt3.Y) / 2, 0);
			center.Multiply(m_view.m_MatScale);
			center.z = 0;
			double dist2 = center.Distance2(m_view.m_vectorEyePosition);
			tri.Setup(pt1, pt2, pt3, dist2 , z1);
		}

		/// <summary>
		/// Projects a point with the total view matrix and stores its screen X and Y in SX and SY;
		/// points made by interpolation need this before they can be drawn or hit-tested.
		/// </summary>
		private void CalcScreenCoords(C1Chart3DPoint pt)
		{
			center.Setup(pt);
			center.Multiply(m_view.m_MatTotal);
			pt.SX = (float)center.x;
			pt.SY = (float)center.y;
		}

		/// <summary>
		/// Sets up the triangles to draw (main method on setup stage)
		/// </summary>
		/// <param name="group">The chart group of the surface</param>
		/// <param name="s">The Surface Chart3DDataSetGrid </param>
		/// <param name="i">(index) row of first point of triangle</param>
		/// <param name="j">(index) column of first point of triangle</param>
		/// <param name="stepx">change in row to next point</param>
		/// <param name="stepy">change in column to next point</param>
		/// <param name="endx">last row to stop at</param>
		/// <param name="endy">last column to stop at</param>
		/// <param name="n">starting index into array of triangles</param>
		public void addTriangles(Chart3DGroup group, Chart3DDataSetGrid s, int i, int j, int stepx, int stepy, int endx, int endy, int n)
		{
			// Corners are taken counter-around the cell: p1 at (i, j), p2 one step in i, p3 one
			// step in both, p4 one step in j.
			C1Chart3DPoint p1 = s.getPoint(i, j);
			C1Chart3DPoint p2 = s.getPoint(i + stepx, j);
			C1Chart3DPoint p3 = s.getPoint(i + stepx, j + stepy);
			C1Chart3DPoint p4 = s.getPoint(i, j + stepy);
			
			// Records whether the corners were rotated, so the contour values can be rotated the
			// same way below.
			bool rotated = false;
			if (group.Contour.ContourMethod == ContourMethodEnum.Quads)
			{
				// compensate the triangular split to minimize the diffrences. DS51967; keep pattern of splitting
				if (!s.IsHole(p1.Z) && !s.IsHole(p3.Z) && !s.IsHole(p2.Z) && !s.IsHole(p4.Z) && Math.Abs(p1.Z - p3.Z) < Math.Abs(p2.Z - p4.Z))
				{
					// Rotate the points							
					rotated = true;
					// Shifting each corner one place moves the split diagonal from p1–p3 onto the
					// old p2–p4; for Z values p1=0, p2=0, p3=1, p4=5 it rotates, so the cell is
					// split across the diagonal whose ends differ by 5 rather than by 1.
					C1Chart3DPoint t = p4;
					p4 = p1;
					p1 = p2;
					p2 = p3;
					p3 = t;
				}
			}
			// Cells that run past endx or endy, or whose p2, p3 or p4 is a hole or has D equal to
			// float.MaxValue, are skipped and keep the float.MinValue dist set by CreateSurface;
			// p1 is not tested here.
			if (i + stepx <= endx && j + stepy <= endy && !s.IsHole(p2.Z) && !s.IsHole(p4.Z) && !s.IsHole(p3.Z) && 
				p2.D != float.MaxValue &&
				p4.D != float.MaxValue &&
				p3.D != float.MaxValue)
			{
				// Handle Saddle points here (MarchingSquares leaves the points unrotated).
				// A saddle cell has both diagonal corners (p1 and p3) above both other corners, or
				// both below them. For example, Z values p1=3, p2=1, p3=2, p4=0 form a saddle.
				// Such a cell is split into quarters instead of two triangles, and the normal
				// split is skipped.
				if (group.Contour.ContourMethod == ContourMethodEnum.MarchingSquares
					&& ((p1.Z > p2.Z && p1.Z > p4.Z && p3.Z > p2.Z && p3.Z > p4.Z) 
					|| (p1.Z < p2.Z && p1.Z < p4.Z && p3.Z < p2.Z && p3.Z < p4.Z)))
				{
					// The saddle split fills triangles n and n+1 and appends the other three
					// quarters to triangles2.
					HandleSaddlePoints(n, p1, p2, p3, p4);
					return;
				}

				// The first triangle is p1, p2, p3, handed to Setup as p3, p1, p2; the second,
				// below, is p1, p3, p4.
				double A, B, C, z, z1;
		
				A = calcNormA(p1, p2, p3);
				B = calcNormB(p1, p2, p3);
				C = calcNormC(p1, p2, p3);
				z = -(A * p1.X + B * p1.Y+ C * p1.Z);
				triangles[n].SetupPlane(A, B, C, z);
				z1 = A * m_view.m_vectorEye.x + B * m_view.m_vectorEye.y + C * m_view.m_vectorEye.z + z;
			
				// Both triangles of the cell get the same depth key, taken from the midpoint of
				// the p1–p3 diagonal.
				center.Setup((p1.X + p3.X) / 2, (p1.Y + p3.Y) / 2, 0);
				center.Multiply(m_view.m_MatScale);
				center.z = 0;
				double dist2 = center.Distance2(m_view.m_vectorEyePosition);
				triangles[n].Setup(p3, p1, p2, dist2, z1);

				// Surface 
                triangles[n].p1 = p1;
                // Both triangles keep all four cell corners, and only the first is marked with
                // first, so the cell can be treated as a whole quad later.
                triangles[n].p2 = p2;
                triangles[n].p3 = p3;
                triangles[n].p4 = p4;
                triangles[n+1].p1 = p1;
                triangles[n+1].p2 = p2;
                triangles[n+1].p3 = p3;
                triangles[n+1].p4 = p4;

				triangles[n].first  = true;

				A = calcNormA(p1, p3, p4);
				B = calcNormB(p1, p3, p4);
				C = calcNormC(p1, p3, p4);
				z = -(A * p1.X + B * p1.Y + C * p1.Z);
				triangles[n+1].SetupPlane(A, B, C, z);
				z1 = A * m_view.m_vectorEye.x + B * m_view.m_vectorEye.y + C * m_view.m_vectorEye.z + z;
				triangles[n+1].Setup(p1, p3, p4, dist2, z1);
				if (s.m_parent.ContourData != null)
				{
					zContour[0] = s.m_parent.ContourData[i, j];
					zContour[1] = s.m_parent.ContourData[i + stepx, j];					
					zContour[2] = s.m_parent.ContourData[i + stepx, j + stepy];
					zContour[3] = s.m_parent.ContourData[i, j + stepy];
					if (group.Contour.ContourMethod == ContourMethodEnum.Quads)
					{
						if (rotated)
						{
							// The same rotation is applied to the contour values so they stay
							// matched to the rotated corners. They rotate exactly when the
							// corner points did.
							{
								double tz = zContour[3];
								zContour[3] = zContour[0];
								zContour[0] = zContour[1];
								zContour[1] = zContour[2];
								zContour[2] = tz;
							
							}
						}
					}
				}
				// Contour values follow each triangle's vertex order: slots 2, 0, 1 match p3, p1,
				// p2, and slots 0, 2, 3 match p1, p3, p4. When there is no contour data the values
				// are not refreshed, and the false flag goes with them.
				triangles[n].SetupContour(s.m_parent.ContourData != null,
					(zContour[2]), zContour[0], zContour[1]);
					
				triangles[n+1].SetupContour(s.m_parent.ContourData != null,
					(zContour[0]), zContour[2], zContour[3]);
				if (use_facets)
				{
					// Facet index n/2 assumes the two triangles of a cell start at an even index.
					int idx = n/2;
					facets[idx].dist = dist2;
					// The triangle that compares greater goes into tri2, so within the facet it is
					// drawn after the other one.
					if (triangles[n].CompareTo(triangles[n+1]) == 1)
					{
						facets[idx].tri2 = triangles[n];
						facets[idx].tri1 = triangles[n+1];
					}
					else
					{
						facets[idx].tri1 = triangles[n];
						facets[idx].tri2 = triangles[n+1];
					}
				}
			}
		}

		/// <summary>
		/// Returns the Distance2 value from the eye position to the triangle's centroid, after
		/// scaling by m_MatScale; this is the depth value for one fan triangle.
		/// </summary>
		private double calcC(C1Chart3DPoint p0, C1Chart3DPoint p1, C1Chart3DPoint p2)
		{
			v1.Setup((p0.X + p1.X + p2.X) / 3, (p0.Y + p1.Y + p2.Y) / 3, (p0.Z + p1.Z + p2.Z) / 3);
			v1.Multiply(m_view.m_MatScale);
			return v1.Distance2(m_view.m_vectorEyePosition);
		}
		/// <summary>
		/// Splits a cell into four triangles that fan out from a center point, one per edge.
		/// </summary>
		public void addTriangles4(Chart3DDataSetGrid s, int i, int j, 
			int stepx, int stepy, int endx, int endy, int n)
		{
			C1Chart3DPoint p1 = s.getPoint(i, j);
			C1Chart3DPoint p2 = s.getPoint(i + stepx, j);
			C1Chart3DPoint p3 = s.getPoint(i + stepx, j + stepy);
			C1Chart3DPoint p4 = s.getPoint(i, j + stepy);
			if (i + stepx <= endx && j + stepy <= endy && !s.IsHole(p2.Z) && !s.IsHole(p4.Z) && !s.IsHole(p3.Z) && 
				p2.D != float.MaxValue &&
				p4.D != float.MaxValue &&
				p3.D != float.MaxValue)
			{

				C1Chart3DPoint center3d = new C1Chart3DPoint();
				// The center takes X from the p1–p2 edge, Y from the p1–p4 edge, and Z as the
				// average of the four corners; corners at 0, 4, 8, 4 give 4.
				center3d.X = (p1.X + p2.X) * 0.5;
				center3d.Y = (p1.Y + p4.Y) * 0.5;
				center3d.Z = (p1.Z + p2.Z + p3.Z + p4.Z) * 0.25;
				center.Setup(center3d);
		
				// The center gets screen coordinates here because it is a new point and not a grid
				// point.
				center.Multiply(m_view.m_MatTotal);
				center3d.SX = (float)center.x;
				center3d.SY = (float)center.y;
			
				// The shared depth key is the cell center in X and Y with z forced to 0, as in
				// addTriangles.
				center.Setup(center3d.X, center3d.Y, 0);
				center.Multiply(m_view.m_MatScale);
				center.z = 0;
				double dist2 = center.Distance2(m_view.m_vectorEyePosition);

				// The triangles go around the cell in order center–p1–p2, center–p2–p3,
				// center–p3–p4, center–p4–p1, using slots n to n+3.
				triangles[n  ].Setup4(center3d, p1, p2, dist2, calcC(center3d, p1, p2), false);
				triangles[n+1].Setup4(center3d, p2, p3, dist2, calcC(center3d, p2, p3), false);
				triangles[n+2].Setup4(center3d, p3, p4, dist2, calcC(center3d, p3, p4), false);
				triangles[n+3].Setup4(center3d, p4, p1, dist2, calcC(center3d, p4, p1), false);

				if (s.m_parent.ContourData != null)
				{
					zContour[1] = s.m_parent.ContourData[i, j];
					zContour[2] = s.m_parent.ContourData[i + stepx, j];					
					zContour[3] = s.m_parent.ContourData[i + stepx, j + stepy];
					zContour[4] = s.m_parent.ContourData[i, j + stepy];
					// Slot 0 holds the average of the corner contour values, matching the averaged
					// height of the center point.
					zContour[0] = (zContour[1] 
									+ zContour[2] 
									+ zContour[3] 
									+ zContour[4]) * 0.25;
				}
				// Each triangle's contour triple starts with the center value, followed by its two
				// corners in the same order as its points.
				triangles[n].SetupContour(s.m_parent.ContourData != null,
						zContour[0], zContour[1], zContour[2]);
				triangles[n+1].SetupContour(s.m_parent.ContourData != null,
						zContour[0], zContour[2], zContour[3]);
				triangles[n+2].SetupContour(s.m_parent.ContourData != null,
						zContour[0], zContour[3], zContour[4]);
				triangles[n+3].SetupContour(s.m_parent.ContourData != null,
						zContour[0], zContour[4], zContour[1]);
			}
		}

		/// <summary>
		/// Intersects segment (x11,y11)–(x12,y12) with segment (x21,y21)–(x22,y22); x holds the
		/// parameter along the second segment and y the one along the first. It returns
		/// PointF.Empty when the segments are parallel or do not cross.
		/// </summary>
		PointF lineIntersect(float x11, float y11, float x12, float y12,
							float x21, float y21, float x22, float y22)
		{
			PointF pt = PointF.Empty;
			float x, y;
			float d, n1, n2;
			x = y = 0;
			
			// d is 0 exactly when the two directions are parallel, which the check below guards
			// against.
			d = (y12 - y11) * (x21 - x22) - (y21 - y22) * (x12 - x11);
			n1 = (y12 - y11) * (x21 - x11) - (y21 - y11) * (x12 - x11);
			n2 = (y21 - y11) * (x21 - x22) - (y21 - y22) * (x21 - x11);

			if (d != 0)
			{
				x = n1 / d;
				y = n2 / d;

				// Both parameters must lie in [0,1], meaning the crossing lies on both segments,
				// ends included.
				if ((x <= 1) && (x >= 0) && (y >= 0) && (y <= 1))
				{
					// For (0,0)–(2,2) against (0,2)–(2,0), d is -8, both n1 and n2 are -4, both
					// parameters are 0.5, and the result is (1,1).
					pt.X = x11 + (x12 - x11) * y;
					pt.Y = y11 + (y12 - y11) * y;
				}
			}
			return pt;
		}

		/// <summary>
		/// Finds the point on the line through p1 and p2 whose X and Y lie on the line through v1
		/// and v2, and interpolates its Z; it returns null when the two are parallel in X and Y.
		/// The parameter is not clamped to the segment.
		/// </summary>
		C1Chart3DPoint line3dIntersect(C1Chart3DPoint p1, C1Chart3DPoint p2, c1Chart3DVector v1, c1Chart3DVector v2)
		{
			C1Chart3DPoint pt = null;
			double x1 = p2.X - p1.X;
			double y1 = p2.Y - p1.Y;
			double x2 = v1.x - v2.x;
			double y2 = v1.y - v2.y;
			double x3 = v1.x - p1.X;
			double y3 = v1.y - p1.Y;
			double x = 0, y=0, z=0, t;
			t = x1 * y2 - x2 * y1;
			if (t != 0)
			{
				// a is the fraction along p1→p2, solved by Cramer's rule from the two X and Y
				// equations.
				double a = (x3 * y2 - y3 * x2) / t;
				x = p1.X + a * (p2.X - p1.X);
				y = p1.Y + a * (p2.Y - p1.Y);
				z = p1.Z + a * (p2.Z - p1.Z);
				pt = new C1Chart3DPoint();
				pt.X = x;
				pt.Y = y;
				pt.Z = z;
			}
			return pt;
		}
		/// <summary>
		/// Tells addTriangles4m which fan triangles to build: all four, or only one opposite pair.
		/// </summary>
		private enum drawCode {All, tri13, tri24}
		/// <summary>
		/// Looks for a screen crossing between opposite edges of the cell, first p1–p2 against
		/// p3–p4, then p1–p4 against p2–p3. When it finds one, it maps the crossing back to a 3D
		/// point on an edge and sets code. It returns null, with code unchanged, when neither pair
		/// crosses.
		/// </summary>
		C1Chart3DPoint screenIntersect(C1Chart3DPoint p1, C1Chart3DPoint p2,
									   C1Chart3DPoint p3, C1Chart3DPoint p4,
										ref drawCode code)
		{
			C1Chart3DPoint p = null;
			bool opposite = false;
			PointF pt = lineIntersect(p1.SX, p1.SY, p2.SX, p2.SY, p3.SX, p3.SY, p4.SX, p4.SY);
			if (pt.IsEmpty)
			{
				pt = lineIntersect(p1.SX, p1.SY, p4.SX, p4.SY, p2.SX, p2.SY, p3.SX, p3.SY);
			}
			else
			{
				// A crossing of p1–p2 with p3–p4 sets code to tri24, and the 3D point is then
				// taken on the p3–p4 edge.
				opposite = true;
			}
			
			if (!pt.IsEmpty)
			{
				// The screen point is undone step by step: inverse rotation, division by the axis
				// scales, then the inverse scale matrix, which gives a point to aim at from the
				// eye.
				v1.x = (double)pt.X;
				v1.y = (double)pt.Y;
				v1.z = 0;
				v1.Multiply(m_view.m_MatRotationInv);
				v1.x /= m_view.XScale;
				v1.y /= m_view.YScale;
				v1.Multiply(m_view.m_MatScaleInv);
				if (opposite)
				{
					code = drawCode.tri24;
					p = line3dIntersect(p3, p4, m_view.m_vectorEye, v1);
				}
				else
				{
					code = drawCode.tri13;
					p = line3dIntersect(p2, p3, m_view.m_vectorEye, v1);
				}
				// The screen position found in 2D is kept as is, rather than being reprojected
				// from the 3D point.
				p.SX = pt.X;
				p.SY = pt.Y;
			}
			
			return p;
		}
		/// <summary>
		/// Returns the fan center for addTriangles4m: the screen crossing from screenIntersect when
		/// one exists, otherwise the same averaged center as addTriangles4, projected to the
		/// screen.
		/// </summary>
		C1Chart3DPoint findCenter(C1Chart3DPoint p1, C1Chart3DPoint p2,
									   C1Chart3DPoint p3, C1Chart3DPoint p4,
			ref drawCode code)
		{
			C1Chart3DPoint p = null;
			p = screenIntersect(p1, p2, p3, p4, ref code);
			if (p == null)
			{
				p = new C1Chart3DPoint();
				p.X = (p1.X + p2.X) * 0.5;
				p.Y = (p1.Y + p4.Y) * 0.5;
				p.Z = (p1.Z + p2.Z + p3.Z + p4.Z) * 0.25;
				center.Setup(p);
		
				center.Multiply(m_view.m_MatTotal);
				p.SX = (float)center.x;
				p.SY = (float)center.y;
			}
			return p;
		}

		/// <summary>
		/// Like addTriangles4, but the fan center may be an edge-crossing point. In that case only
		/// the two triangles that code selects are set up; the other two keep the state
		/// CreateSurface gave them.
		/// </summary>
		public void addTriangles4m(Chart3DDataSetGrid s, int i, int j, 
				int stepx, int stepy, int endx, int endy, int n)
		{
			C1Chart3DPoint p1 = s.getPoint(i, j);
			C1Chart3DPoint p2 = s.getPoint(i + stepx, j);
			C1Chart3DPoint p3 = s.getPoint(i + stepx, j + stepy);
			C1Chart3DPoint p4 = s.getPoint(i, j + stepy);
			if (i + stepx <= endx && j + stepy <= endy && !s.IsHole(p2.Z) && !s.IsHole(p4.Z) && !s.IsHole(p3.Z) && 
				p2.D != float.MaxValue &&
				p4.D != float.MaxValue &&
				p3.D != float.MaxValue)
			{
				// Starts as All, and stays All when findCenter falls back to the averaged center.
				drawCode code = drawCode.All;
				C1Chart3DPoint center3d = findCenter(p1, p2, p3, p4, ref code);
				
				// The depth key comes from the cell's own X and Y midpoint, not from the possibly
				// shifted center, so it is the same for any code.
				center.Setup((p1.X + p2.X) / 2, (p1.Y + p4.Y) / 2, 0);
				center.Multiply(m_view.m_MatScale);
				center.z = 0;
				double dist2 = center.Distance2(m_view.m_vectorEyePosition);
				// tri13 keeps the center–p1–p2 and center–p3–p4 triangles; tri24 keeps
				// center–p2–p3 and center–p4–p1. The last argument is true whenever only a pair is
				// built.
				if (code == drawCode.All || code == drawCode.tri13)
				{
					triangles[n  ].Setup4(center3d, p1,   p2, dist2,calcC(center3d, p1, p2),
						code != drawCode.All);
					triangles[n+2].Setup4(center3d, p3, p4,   dist2, calcC(center3d, p3, p4),
						code != drawCode.All);
				}
				if (code == drawCode.All || code == drawCode.tri24)
				{
					triangles[n+1].Setup4(center3d, p2,    p3, dist2,calcC(center3d, p2, p3),
						code != drawCode.All);

					triangles[n+3].Setup4(center3d, p4, p1,   dist2,calcC(center3d, p4, p1),
						code != drawCode.All);
				}
				if (s.m_parent.ContourData != null)
				{
					zContour[1] = s.m_parent.ContourData[i, j];
					zContour[2] = s.m_parent.ContourData[i + stepx, j];					
					zContour[3] = s.m_parent.ContourData[i + stepx, j + stepy];
					zContour[4] = s.m_parent.ContourData[i, j + stepy];
					zContour[0] = (zContour[1] 
						+ zContour[2] 
						+ zContour[3] 
						+ zContour[4]) * 0.25;
				}
				// Contour values are set for all four slots, even those whose triangles were not
				// set up.
				triangles[n].SetupContour(s.m_parent.ContourData != null,
					zContour[0], zContour[1], zContour[2]);
				triangles[n+1].SetupContour(s.m_parent.ContourData != null,
					zContour[0], zContour[2], zContour[3]);
				triangles[n+2].SetupContour(s.m_parent.ContourData != null,
					zContour[0], zContour[3], zContour[4]);
				triangles[n+3].SetupContour(s.m_parent.ContourData != null,
					zContour[0], zContour[4], zContour[1]);
			}

		}

		/// <summary>
		/// Handle Saddle points
		/// </summary>
		/// <param name="n"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="p3"></param>
		/// <param name="p4"></param>
		private void HandleSaddlePoints(int n,C1Chart3DPoint p1 , C1Chart3DPoint p2 , C1Chart3DPoint p3 , C1Chart3DPoint p4)
		{
			// Tri 1
			C1Chart3DPoint pt1 = p1;
			// The saddle cell is cut at its edge midpoints and center into four quarters, each
			// split into two triangles. The corner points are reused, and every new point gets
			// screen coordinates before the triangles are set up.
			C1Chart3DPoint pt2 = new C1Chart3DPoint();
			C1Chart3DPoint pt3 = new C1Chart3DPoint();
			C1Chart3DPoint pt4 = new C1Chart3DPoint();

			// First quarter: corner p1, the p1–p2 midpoint, the cell center, and the p1–p4
			// midpoint.
			pt2.X = 0.5 * (p1.X + p2.X);
			pt2.Y = p1.Y;
			pt2.Z = 0.5 * (p1.Z + p2.Z);

			pt3.X = 0.5 * (p1.X + p2.X);
			pt3.Y = 0.5 * (p1.Y + p4.Y);
			pt3.Z = 0.25 * (p1.Z + p2.Z + p3.Z + p4.Z);

			pt4.X = p1.X;
			pt4.Y = 0.5 * (p1.Y + p4.Y);
			pt4.Z = 0.5 * (p1.Z + p4.Z);

			CalcScreenCoords(pt2);
			CalcScreenCoords(pt3);
			CalcScreenCoords(pt4);

			// This quarter reuses slots n and n+1 of the main array; the depth key of each quarter
			// comes from its pt1–pt3 diagonal, which runs from a cell corner to the cell center.
			SetupTri1(triangles[n],     pt1, pt2, pt3);
			SetupTri2(triangles[n + 1], pt1, pt3, pt4);

			// As in addTriangles, both triangles keep all four quarter corners, and only the first
			// is marked with first.
			triangles[n].p1 = pt1;
			triangles[n].p2 = pt2;
			triangles[n].p3 = pt3;
			triangles[n].p4 = pt4;
			triangles[n + 1].p1 = pt1;
			triangles[n + 1].p2 = pt2;
			triangles[n + 1].p3 = pt3;
			triangles[n + 1].p4 = pt4;

			triangles[n].first = true;

			// Each quarter gets its own flag value: 0x1 here, then 0x4, 0x2 and 0x3 for the next
			// three.
			triangles[n].flag = triangles[n + 1].flag = 0x1;

			// Tri 2
			pt1 = new C1Chart3DPoint();
			// Second quarter, around corner p4: the p1–p4 midpoint, the center, the p3–p4
			// midpoint, and p4.
			pt2 = new C1Chart3DPoint();
			pt3 = new C1Chart3DPoint();

			pt1.X = p1.X;
			pt1.Y = 0.5*(p1.Y + p4.Y);
			pt1.Z = 0.5*(p1.Z + p4.Z);
			pt2.X = 0.5*(p1.X + p2.X);
			pt2.Y = 0.5*(p1.Y + p4.Y);
			pt2.Z = 0.25*(p1.Z + p2.Z + p3.Z + p4.Z);
			pt3.X = 0.5*(p3.X + p4.X);
			pt3.Y = p4.Y;
			pt3.Z = 0.5*(p3.Z + p4.Z);
			pt4 = p4;

			CalcScreenCoords(pt1);
			CalcScreenCoords(pt2);
			CalcScreenCoords(pt3);

			// Quarters two to four have no slots in the main array, so new Tri objects are created
			// and appended to triangles2.
			Tri t1 = new Tri();
			SetupTri1(t1, pt1, pt2, pt3);
			triangles2.Add(t1);

			Tri t2 = new Tri();
			SetupTri2(t2, pt1, pt3, pt4);
			triangles2.Add(t2);

			t1.p1 = pt1;
			t1.p2 = pt2;
			t1.p3 = pt3;
			t1.p4 = pt4;
			t1.first = true;
			t2.p1 = pt1;
			t2.p2 = pt2;
			t2.p3 = pt3;
			t2.p4 = pt4;

			t1.flag = t2.flag = 0x4;


			// Tri 3
			pt1 = new C1Chart3DPoint();
			pt3 = new C1Chart3DPoint();
			pt4 = new C1Chart3DPoint();

			// Third quarter, around corner p2: the p1–p2 midpoint, p2, the p2–p3 midpoint, and the
			// center.
			pt1.X = 0.5*(p1.X + p2.X);
			pt1.Y = 0.5*(p1.Y + p2.Y);
			pt1.Z = 0.5*(p1.Z + p2.Z);
			pt2 = p2;
			pt3.X = p2.X;
			pt3.Y = 0.5*(p2.Y + p3.Y);
			pt3.Z = 0.5*(p2.Z + p3.Z);
			pt4.X = 0.5*(p1.X + p2.X);
			pt4.Y = 0.5*(p1.Y + p4.Y);
			pt4.Z = 0.25*(p1.Z + p2.Z + p3.Z + p4.Z);

			CalcScreenCoords(pt1);
			CalcScreenCoords(pt3);
			CalcScreenCoords(pt4);

			// Set up with the same two-triangle pattern, and the same order, as the earlier
			// quarters.
			t1 = new Tri();
			SetupTri1(t1, pt1, pt2, pt3);
			triangles2.Add(t1);

			t2 = new Tri();
			SetupTri2(t2, pt1, pt3, pt4);
			triangles2.Add(t2);

			t1.p1 = pt1;
			t1.p2 = pt2;
			t1.p3 = pt3;
			t1.p4 = pt4;
			t1.first = true;
			t2.p1 = pt1;
			t2.p2 = pt2;
			t2.p3 = pt3;
			t2.p4 = pt4;

			t1.flag = t2.flag = 0x2;


		
			// Tri 4
			pt1 = new C1Chart3DPoint();
			pt2 = new C1Chart3DPoint();
			pt4 = new C1Chart3DPoint();

			// Fourth quarter, around corner p3: the center, the p2–p3 midpoint, p3, and the p3–p4
			// midpoint.
			pt1.X = 0.5*(p1.X + p2.X);
			pt1.Y = 0.5*(p1.Y + p4.Y);
			pt1.Z = 0.25*(p1.Z + p2.Z + p3.Z + p4.Z);

			pt2.X = p2.X;
			pt2.Y = 0.5*(p2.Y + p3.Y);
			pt2.Z = 0.5*(p2.Z + p3.Z);
			pt3 = p3;
			pt4.X = 0.5*(p3.X + p4.X);
			pt4.Y = p4.Y;
			pt4.Z = 0.5*(p3.Z + p4.Z);

			CalcScreenCoords(pt1);
			CalcScreenCoords(pt2);
			CalcScreenCoords(pt4);

			t1 = new Tri();
			SetupTri1(t1, pt1, pt2, pt3);
			triangles2.Add(t1);

			t2 = new Tri();
			SetupTri2(t2, pt1, pt3, pt4);
			triangles2.Add(t2);

			t1.p1 = pt1;
			t1.p2 = pt2;
			t1.p3 = pt3;
			t1.p4 = pt4;
			t1.first = true;
			t2.p1 = pt1;
			t2.p2 = pt2;
			t2.p3 = pt3;
			t2.p4 = pt4;

			// After this call the cell owns triangles n and n+1 plus six more entries in
			// triangles2.
			t1.flag = t2.flag = 0x3;
		}
	}
}
