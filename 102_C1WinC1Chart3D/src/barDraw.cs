/*
 * Draws one 3D bar as a projected box and records its visible faces for later hit-testing. Draw
 * builds eight corners from a data point, the bar's extents and the Z origin, and projects them.
 * It then picks the three faces that meet the corner nearest the eye, fills them, draws the bar
 * contour and the outlines, and copies each face into a shared cache. initCache must run before
 * any Draw because addToCache writes into the cache array, and findClosePoint then walks that
 * cache from the last face added.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart3D
{
    /// <summary>
    /// Represents a face on bar. Implement icomparable.
    /// </summary>
    class Face : IComparable
    {
        /// <summary>
        /// Orders faces by descending d, so Array.Sort puts the largest d first; equal keys return
        /// 0, and Array.Sort gives such faces no defined order.
        /// </summary>
        public int CompareTo(object obj)
        {
            Face face = (Face)obj;
            if (d > face.d) return -1;
            if (d < face.d) return 1;
            return 0;
        }
        public double d;
        public PointF[] points = new PointF[4];
        public bool IsSide;
        /// <summary>
        /// Bit set of the bar's four vertical corner columns that this face touches, filled in by
        /// barDraw.Draw; a top or base face touches all four and gets 15.
        /// </summary>
        public int code;
        /// <summary>
        /// Identifier of the data point the face belongs to, handed back by barDraw.findClosePoint.
        /// </summary>
        public int id;

        public void Draw(Graphics g, Pen pen, Brush brush)
        {
            if (brush != null) g.FillPolygon(brush, points);
            if (pen != null) g.DrawPolygon(pen, points);
        }

        /// <summary>
        /// Closes the quadrilateral by repeating the first corner as a fifth point, so the polygon
        /// test also sees the last edge back to the start.
        /// </summary>
        public bool isIn(float x, float y)
        {
            PointF[] p_points = new PointF[5];
            p_points[0] = points[0];
            p_points[1] = points[1];
            p_points[2] = points[2];
            p_points[3] = points[3];
            p_points[4] = points[0];
            return C1.Win.C1ChartBase.baseChartUtils.IsOnPolygon(5, p_points, x, y);
        }
    }

    /// <summary>
    /// Draws a single bar.
    /// </summary>
    class barDraw
    {

        /// <summary>
        /// Eight box corners of the current bar, overwritten on each Draw call; eye distances are
        /// taken before projection replaces their coordinates.
        /// </summary>
        private c1Chart3DVector[] verts = new c1Chart3DVector[8];
        /// <summary>
        /// Reused buffers for the three visible faces of the bar being drawn, so calls on one
        /// instance share them.
        /// </summary>
        private Face[] faces = {new Face(), new Face(), new Face() };
        /// <summary>
        /// Row f lists the four corners of face f in perimeter order: rows 0 and 1 are the x-wx1
        /// and x+wx2 sides, 2 and 3 the y-wy1 and y+wy2 sides, 4 the base at the origin and 5 the
        /// top at z.
        /// </summary>
        private static int[,] facesInd = new int[6,4];
        /// <summary>
        /// For each corner, the three faces that meet at it; corner 0 lists faces 0, 2 and 4,
        /// exactly the rows of facesInd that contain 0.
        /// </summary>
        private static int[,] faceVertInd = new int[8,3];
        private PointF[] points = new PointF[3];
        /// <summary>
        /// Distance of each corner from the eye position, indexed like verts.
        /// </summary>
        private double[] d = new double[8];
        private SolidBrush brush = new SolidBrush(Color.Empty);
        internal Chart3DView m_view;

        private Face[] facesCache;
        private int icache;
        internal Face[] Cache
        {
            get { return facesCache; }
        }
        internal int CacheLen
        {
            get { return icache; }
        }
        /// <summary>
        /// Reallocates only when the array is missing or shorter than n, then resets the first n
        /// keys to float.MaxValue and empties the cache by setting icache to 0; entries past n in a
        /// larger kept array are left as they were but are never searched.
        /// </summary>
        public void initCache(int n)
        {
            bool newfaces = false;
            if (facesCache == null || facesCache.Length < n)
            {
                facesCache = new Face[n];
                newfaces = true;
            }
            for (int i = 0; i < n; i++)
            {
				if (newfaces) facesCache[i] = new Face();
                facesCache[i].d = float.MaxValue;
			}
			icache = 0;
        }
        void addToCache(Face face, int id)
        {
			// Faces beyond capacity are dropped without notice, so findClosePoint cannot find bars
			// drawn after the cache fills.
			if (icache >= facesCache.Length) return;
            for (int i = 0; i < 4; i++)
            {
                facesCache[icache].points[i] = face.points[i];
            }
            facesCache[icache].d = face.d;
            facesCache[icache].id = id;
			icache++;
        }
        /// <summary>
        /// Scans from the most recently cached face back to the first, so where faces overlap on
        /// screen the one painted last, which lies on top, wins; returns -1 when no cached face
        /// contains the point.
        /// </summary>
        public int findClosePoint(float x, float y)
        {
            for (int i = icache - 1; i >= 0; i--)
            {
                if (facesCache[i].isIn(x, y)) return facesCache[i].id;
            }
            return -1;
        }

        public barDraw(Chart3DView view)
        {
            // init writes the static tables, so every new instance rewrites the same values.
            init();
			m_view = view;
        }

        private void init()
        {
            facesInd[0, 0] = 1;
            facesInd[0, 1] = 2;
            facesInd[0, 2] = 3;
            facesInd[0, 3] = 0;
            facesInd[1, 0] = 5;
            facesInd[1, 1] = 6;
            facesInd[1, 2] = 7;
            facesInd[1, 3] = 4;
            facesInd[2, 0] = 0;
            facesInd[2, 1] = 7;
            facesInd[2, 2] = 6;
            facesInd[2, 3] = 1;
            facesInd[3, 0] = 2;
            facesInd[3, 1] = 5;
            facesInd[3, 2] = 4;
            facesInd[3, 3] = 3;
            facesInd[4, 0] = 3;
            facesInd[4, 1] = 4;
            facesInd[4, 2] = 7;
            facesInd[4, 3] = 0;
            facesInd[5, 0] = 6;
            facesInd[5, 1] = 5;
            facesInd[5, 2] = 2;
            facesInd[5, 3] = 1;

            faceVertInd[0, 0] = 0;
            faceVertInd[0, 1] = 2;
            faceVertInd[0, 2] = 4;
            faceVertInd[1, 0] = 0;
            faceVertInd[1, 1] = 2;
            faceVertInd[1, 2] = 5;
            faceVertInd[2, 0] = 0;
            faceVertInd[2, 1] = 3;
            faceVertInd[2, 2] = 5;
            faceVertInd[3, 0] = 0;
            faceVertInd[3, 1] = 3;
            faceVertInd[3, 2] = 4;
            faceVertInd[4, 0] = 1;
            faceVertInd[4, 1] = 3;
            faceVertInd[4, 2] = 4;
            faceVertInd[5, 0] = 1;
            faceVertInd[5, 1] = 3;
            faceVertInd[5, 2] = 5;
            faceVertInd[6, 0] = 1;
            faceVertInd[6, 1] = 2;
            faceVertInd[6, 2] = 5;
            faceVertInd[7, 0] = 1;
            faceVertInd[7, 1] = 2;
            faceVertInd[7, 2] = 4;
        }
    
        /// <summary>
        /// Renders the bar at data point p: wx1 and wx2 extend it in -X and +X, wy1 and wy2 in -Y
        /// and +Y, and Z spans the scaled Bar.Origin to p.z. color fills the first face after
        /// sorting and defColor the other two, unless isContourData, when all three use color and
        /// the contour pass is skipped.
        /// </summary>
        public void Draw(Graphics g, Chart3DGroup group, c1Chart3DVector p,
			Pen pen, Color color, Color defColor, float wx1, float wy1, float wx2, float wy2, bool isContourData, bool isShaded, int id)
        {
			double origin=m_view.ScaleValue(AxisTypeEnum.AxisZ, group.Bar.Origin);
            verts[0].Setup(p.x - wx1, p.y - wy1, origin);
			verts[1].Setup(p.x - wx1, p.y - wy1, p.z);
            verts[2].Setup(p.x - wx1, p.y + wy2, p.z);
            verts[3].Setup(p.x - wx1, p.y + wy2, origin);
            verts[4].Setup(p.x + wx2, p.y + wy2, origin);
            verts[5].Setup(p.x + wx2, p.y + wy2, p.z);
            verts[6].Setup(p.x + wx2, p.y - wy1, p.z);
            verts[7].Setup(p.x + wx2, p.y - wy1, origin);

            // Tracks the corner with the smallest eye distance, whose three adjoining faces are
            // the ones drawn; distance is measured on the untransformed corner, so it must come
            // before Multiply overwrites it.
            int closeToCamera = 0;
            d[0] = verts[0].Distance2(m_view.m_vectorEyePosition);
            verts[0].Multiply(m_view.m_MatText);
            double w = d[0];
            for (int i = 1; i < 8; i++)
            {
                d[i] = verts[i].Distance2(m_view.m_vectorEyePosition);
                if (d[i] < w)
                {
                    w = d[i];
                    closeToCamera = i;
                }
                verts[i].Multiply(m_view.m_MatText);
            }
            for (int i = 0; i < 3; i++)
            {
                faces[i].d = float.MinValue;
                faces[i].code = 0;
                for (int j = 0; j < 4; j++)
                {
                    // faceVertInd picks the i-th face meeting the nearest corner, and facesInd
                    // gives that face's j-th corner.
                    int a = facesInd[faceVertInd[closeToCamera,i],j];
                    faces[i].points[j].X = (float)verts[a].x;
                    faces[i].points[j].Y = (float)verts[a].y;
                    if (faces[i].d > d[a]) faces[i].d = d[a];
                    // Bits stand for vertical corner columns: 1 is x-wx1,y-wy1; 2 is x-wx1,y+wy2;
                    // 4 is x+wx2,y+wy2; 8 is x+wx2,y-wy1.
                    if ((a == 0) || (a == 1)) faces[i].code = C1.Win.C1ChartBase.baseChartUtils.LogOr(faces[i].code,1);
                    if ((a == 2) || (a == 3)) faces[i].code = C1.Win.C1ChartBase.baseChartUtils.LogOr(faces[i].code,2);
                    if ((a == 4) || (a == 5)) faces[i].code = C1.Win.C1ChartBase.baseChartUtils.LogOr(faces[i].code,4);
                    if ((a == 6) || (a == 7)) faces[i].code = C1.Win.C1ChartBase.baseChartUtils.LogOr(faces[i].code,8);
                }
            }
            Array.Sort(faces);
            // ORs the columns touched by the visible side faces and skips the top or base (code
            // 15); two adjacent sides cover three columns, so one bit stays clear and marks the
            // hidden corner. Example: nearest corner 0 gives faces 0, 2 and 4, with codes 3 | 9 =
            // 11, leaving bit 4 clear.
            int code = 0;
            brush.Color = color;
            for (int i = 0; i < 3; i++)
            {
                if (faces[i].code != 15) code = C1.Win.C1ChartBase.baseChartUtils.LogOr(code,faces[i].code);
            }
            faces[0].Draw(g, null, brush);
            if (!isContourData) brush.Color = defColor;
            faces[1].Draw(g, null, brush);
            faces[2].Draw(g, null, brush);
            // Each branch lists, in data coordinates, the three footprint corners other than the
            // hidden one as the triangle for the contour drawer; with code 11 the third branch
            // runs and leaves out x+wx2,y+wy2.
            if (C1.Win.C1ChartBase.baseChartUtils.LogAnd(code,1)==0)
            {
                points[0].X = (float)p.x - wx1;
                points[0].Y = (float)p.y + wy2;
                points[1].X = (float)p.x + wx2;
                points[1].Y = (float)p.y + wy2;
                points[2].X = (float)p.x + wx2;
                points[2].Y = (float)p.y - wy1;
            }
            else if (C1.Win.C1ChartBase.baseChartUtils.LogAnd(code,2)==0) 
            {
                points[0].X = (float)p.x + wx2;
                points[0].Y = (float)p.y + wy2;
                points[1].X = (float)p.x + wx2;
                points[1].Y = (float)p.y - wy1;
                points[2].X = (float)p.x - wx1;
                points[2].Y = (float)p.y - wy1;
            }
            else if ((C1.Win.C1ChartBase.baseChartUtils.LogAnd(code,4)==0)) 
            {
                points[0].X = (float)p.x + wx2;
                points[0].Y = (float)p.y - wy1;
                points[1].X = (float)p.x - wx1;
                points[1].Y = (float)p.y - wy1;
                points[2].X = (float)p.x - wx1;
                points[2].Y = (float)p.y + wy2;
            }
            else
            {
                points[0].X = (float)p.x - wx1;
                points[0].Y = (float)p.y - wy1;
                points[1].X = (float)p.x - wx1;
                points[1].Y = (float)p.y + wy2;
                points[2].X = (float)p.x + wx2;
                points[2].Y = (float)p.y + wy2;
            }
			if(!isContourData) {
				// DrawBarContour takes the lower Z bound first, so bars below the origin swap the
				// two values.
				if(p.z>origin) {
					group.Contour.DrawBarContour(g, m_view, points, origin, p.z, isShaded);
				} else {
					group.Contour.DrawBarContour(g, m_view, points, p.z, origin, isShaded);
				}
			}
            // Outlines come after fills and contour so edges stay on top; caching in this same
            // order keeps the faces drawn later at the end for findClosePoint.
            for (int i = 0; i < 3; i++)
            {
                faces[i].Draw(g, pen, null);
                addToCache(faces[i],id);
            }
        }
    }
}
