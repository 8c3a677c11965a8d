/*
 * Holds the screen-space triangles of a rendered surface, with the sort keys, plane and mesh-line
 * logic used to paint them back to front. Tri is filled by Setup or Setup4 from three projected
 * points, optionally given a plane by SetupPlane and a contour ordering by SetupContour. It is
 * then sorted with CompareTo, drawn, hit-tested with isIn or projected onto a floor level. The
 * static flag surfaceDraw.oldway switches both the tie-break in CompareTo and which mesh lines
 * Draw emits, and Facet2 pairs two Tri objects under one sort key.
 */
using System;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	#region facet2d
	class Tri:IComparable
	{
        public Tri()
		{
            dist = float.MinValue;
            dist1 = 0;
            rect = Rectangle.Empty;
		}
        /// <summary>
        /// Classifies a point against the plane a*x+b*y+c*z+dp: 1 on the eye's side (sign stored by
        /// Setup), -1 on the other side, 0 on the plane; with eye 1 and a plane value of -2.5 it
        /// returns -1.
        /// </summary>
        private int checkPoint(Chart3DPoint p)
        {
            int sign=Math.Sign(a*p.X+b*p.Y+c*p.Z+dp);
            if(sign==eye) return 1;
            else if(sign==-eye) return -1;
            else return 0;
        }
        private int checkPoint(double x, double y, double z)
        {
            int sign=Math.Sign(a*x+b*y+c*z+dp);
            if(sign==eye) return 1;
            else if(sign==-eye) return -1;
            else return 0;
        }

		/// <summary>
		/// Sorts by descending dist. On a tie, the oldway path tests the other triangle's third
		/// vertex against this plane; if that vertex is on the eye side, this triangle sorts first
		/// and is painted earlier, so the other covers it. Otherwise ties fall to dist1, also
		/// descending.
		/// </summary>
		public int CompareTo(object obj)
		{
			Tri face = (Tri)obj;
			if (dist > face.dist) return -1;
			if (dist < face.dist) return 1;
            if (surfaceDraw.oldway)
            {
                int index1 = checkPoint(face.pFacetX, face.pFacetY, face.pFacetZ);
                if ( index1 > 0) return -1;
                if (index1 < 0) return 1;
                return 0;
            }
            else
            {
                if (dist1 > face.dist1) return -1;
                if (dist1 < face.dist1) return 1;
            }
			return 0;
		}
        public PointF[] points = new PointF[3];
        public PointF[] pointsFloor = new PointF[3];
        public bool isBackFace;
        /// <summary>
        /// Screen bounding box, computed by isIn on first use and reused while it is non-empty.
        /// </summary>
        public RectangleF rect = Rectangle.Empty;

        /// <summary>
        /// 3D vertices whose D field is the contour key; SetupContour swaps these references, so
        /// their order can differ from points.
        /// </summary>
        internal C1Chart3DPoint[] points3D = new C1Chart3DPoint[3]{new C1Chart3DPoint(), new C1Chart3DPoint(), new C1Chart3DPoint()};
		private c1Chart3DVector v;
        private double a,b,c,dp;
        private int eye;
        /// <summary>
        /// Third vertex of this triangle, which other triangles test against their planes in
        /// CompareTo.
        /// </summary>
        private double pFacetX, pFacetY, pFacetZ;
        public double dist;
        public double dist1;
        public double z;
        internal bool first;
        internal C1Chart3DPoint p1, p2, p3, p4;
        internal byte flag;
        private bool drawAllLines;

        public bool isIn(float x, float y)
        {
            if(rect.IsEmpty) 
            {
                float rightPoint = Math.Max(points[0].X,Math.Max(points[1].X,points[2].X));
                float leftPoint = Math.Min(points[0].X,Math.Min(points[1].X,points[2].X));
                float upPoint = Math.Max(points[0].Y, Math.Max(points[1].Y, points[2].Y));
                float bottomPoint = Math.Min(points[0].Y,Math.Min(points[1].Y,points[2].Y));
                rect = new RectangleF(leftPoint,bottomPoint,rightPoint-leftPoint,upPoint-bottomPoint);
            }
            // The bounding box cheaply rejects most points before the exact polygon test, which
            // gets the first vertex repeated to close the triangle. A box of zero width or height
            // contains nothing, since RectangleF.Contains excludes its right and bottom edges.
            if(rect.Contains(x,y))
            {
                PointF[] p_points = new PointF[4];
                p_points[0] = points[0];
                p_points[1] = points[1];
                p_points[2] = points[2];
                p_points[3] = points[0];
                if (C1.Win.C1ChartBase.baseChartUtils.IsOnPolygon(4,p_points,x,y)) return true;
            }
            return false;
        }

        // setup contour vertices
		public void SetupContour(bool isData, double z0, double z1, double z2)
		{
			// With data values, D takes z0 to z2 and z becomes the mean of the first two;
			// otherwise the D values left by Setup, the vertex Z, are used.
			if(isData) 
			{
				points3D[0].D=z0;
				points3D[1].D=z1;
				points3D[2].D=z2;
                z=(z0+z1)/2;
			}
            // Three-element sort that leaves points3D in descending D order. Example: D = 1, 3, 2
            // swaps the first pair to 3, 1, 2; then 2 exceeds 1 but not 3, so the last two swap,
            // giving 3, 2, 1.
            C1Chart3DPoint p = points3D[0];
            if (points3D[0].D < points3D[1].D) 
            {
                points3D[0] = points3D[1];
                points3D[1] = p;
            }
            if (points3D[2].D > points3D[1].D)
            {
                if (points3D[2].D > points3D[0].D)
                {
                    p = points3D[2];
                    points3D[2] = points3D[1];
                    points3D[1] = points3D[0];
                    points3D[0] = p;
                }
                else 
                {
                    p = points3D[2];
                    points3D[2] = points3D[1];
                    points3D[1] = p;
                }
            }
        }

        // setup draw tri3d
        public void Setup(C1Chart3DPoint p0, C1Chart3DPoint p1, C1Chart3DPoint p2, double adist, double eye_dist)
        {
                points[0].X=p0.SX;
                points[0].Y=p0.SY;
                points[1].X=p1.SX;
                points[1].Y=p1.SY;
                points[2].X=p2.SX;
                points[2].Y=p2.SY;

                points3D[0].Setup(p0.X,p0.Y,p0.Z); points3D[0].D=p0.Z; points3D[0].SX=p0.SX; points3D[0].SY=p0.SY;points3D[0].Id=p0.Id;
                points3D[1].Setup(p1.X,p1.Y,p1.Z); points3D[1].D=p1.Z; points3D[1].SX=p1.SX; points3D[1].SY=p1.SY;points3D[1].Id=p1.Id;
                points3D[2].Setup(p2.X,p2.Y,p2.Z); points3D[2].D=p2.Z; points3D[2].SX=p2.SX; points3D[2].SY=p2.SY;points3D[2].Id=p2.Id;

                // Only the sign of eye_dist is kept, as the side that checkPoint compares against.
                eye = Math.Sign(eye_dist);
                dist = adist;
                z=(p0.Z+p1.Z)/2;
                pFacetX=p2.X;
                pFacetY=p2.Y;
                pFacetZ=p2.Z;
                // Twice the signed screen area by the shoelace formula; for (0,0), (1,0), (0,1) it
                // is 1, a back face here but not in Setup4, which tests the opposite sign.
                float f = (points[0].X*points[1].Y-points[1].X*points[0].Y
                          +points[1].X*points[2].Y-points[2].X*points[1].Y
                          +points[2].X*points[0].Y-points[0].X*points[2].Y);
                isBackFace = (f > 0);
        }

        /// <summary>
        /// Like Setup but for the newer path: stores the secondary key dist1 and the line mode,
        /// sets z to p0.Z, copies no Id and leaves eye and the plane untouched.
        /// </summary>
        public void Setup4(C1Chart3DPoint p0, C1Chart3DPoint p1, C1Chart3DPoint p2, double adist, double adist1, bool drawAll)
        {
                points[0].X=p0.SX;
                points[0].Y=p0.SY;
                points[1].X=p1.SX;
                points[1].Y=p1.SY;
                points[2].X=p2.SX;
                points[2].Y=p2.SY;

                points3D[0].Setup(p0.X,p0.Y,p0.Z); points3D[0].D=p0.Z; points3D[0].SX=p0.SX; points3D[0].SY=p0.SY;
                points3D[1].Setup(p1.X,p1.Y,p1.Z); points3D[1].D=p1.Z; points3D[1].SX=p1.SX; points3D[1].SY=p1.SY;
                points3D[2].Setup(p2.X,p2.Y,p2.Z); points3D[2].D=p2.Z; points3D[2].SX=p2.SX; points3D[2].SY=p2.SY;

                z=p0.Z;
                dist = adist;
                dist1 = adist1;
                pFacetX=p2.X;
                pFacetY=p2.Y;
                pFacetZ=p2.Z;
                float f = (points[0].X*points[1].Y-points[1].X*points[0].Y
                          +points[1].X*points[2].Y-points[2].X*points[1].Y
                          +points[2].X*points[0].Y-points[0].X*points[2].Y);
                isBackFace = (f<0);
                drawAllLines = drawAll;
                    
        }

        public void SetupPlane(double _a, double _b, double _c, double _d)
        {
            a=_a;
            b=_b;
            c=_c;
            dp=_d;
        }


        /// <summary>
        /// Fills, then draws mesh lines. Edges are chosen by exact 3D X or Y equality but drawn in
        /// screen coordinates; rdraw, cdraw and ddraw track edges 0-1, 1-2 and 0-2 so that
        /// drawAllLines does not draw one twice.
        /// </summary>
        public void Draw(Graphics g, Brush brush, Pen pen, bool rowMesh, bool colMesh)
        {
            if(brush!=null) g.FillPolygon(brush, points);
            if(pen != null)
            {
                bool rdraw = true;
                bool cdraw = true;
                bool ddraw = true;
                // & binds tighter than ||, so this runs for oldway with colMesh, or whenever
                // drawAllLines is set; only the first edge whose ends share X is drawn.
                if (surfaceDraw.oldway & colMesh || drawAllLines)
                {
					if(points3D[0].X == points3D[1].X)
					{
						g.DrawLine(pen, points3D[0].SX, points3D[0].SY, points3D[1].SX, points3D[1].SY);
						rdraw = false;
					}
					else if(points3D[1].X == points3D[2].X)
					{
						g.DrawLine(pen, points3D[1].SX, points3D[1].SY, points3D[2].SX, points3D[2].SY);
						cdraw = false;
					}
					else if(points3D[0].X == points3D[2].X)
					{
						g.DrawLine(pen, points3D[0].SX, points3D[0].SY, points3D[2].SX, points3D[2].SY);
						ddraw = false;
					}
                }
                // Same rule in the row direction: the first edge whose ends share Y.
                if (rowMesh)
                {
					if(points3D[0].Y == points3D[1].Y)
					{
						g.DrawLine(pen, points3D[0].SX, points3D[0].SY, points3D[1].SX, points3D[1].SY);
						rdraw = false;
					}
					else if(points3D[1].Y == points3D[2].Y)
					{
						g.DrawLine(pen, points3D[1].SX, points3D[1].SY, points3D[2].SX, points3D[2].SY);
						cdraw = false;
					}
					else if(points3D[0].Y == points3D[2].Y)
					{
						g.DrawLine(pen, points3D[0].SX, points3D[0].SY, points3D[2].SX, points3D[2].SY);
						ddraw = false;
					}
                }
                if (drawAllLines)
				{
					if(rdraw) g.DrawLine(pen, points3D[0].SX, points3D[0].SY, points3D[1].SX, points3D[1].SY);
					if(cdraw) g.DrawLine(pen, points3D[1].SX, points3D[1].SY, points3D[2].SX, points3D[2].SY);
					if(ddraw) g.DrawLine(pen, points3D[0].SX, points3D[0].SY, points3D[2].SX, points3D[2].SY);
                }
            }
        }

        /// <summary>
        /// Projects each vertex through mat with its Z replaced by the given level, giving the
        /// triangle's outline on that plane in pointsFloor.
        /// </summary>
        internal void SetupPlane(c1Chart3DMatrix mat, double z)
        {
            for(int i=0;i<points.Length;i++)
            {
                v.Setup(points3D[i]);
                v.z = z;
                v.Multiply(mat);
                pointsFloor[i].X=(float)v.x;
                pointsFloor[i].Y=(float)v.y;
            }
        }
	}
    #endregion

	#region facet2d
	// Stores a pair of Tri objects
	class Facet2:IComparable
	{
		public int CompareTo(object obj)
		{
			Facet2 f = (Facet2)obj;
			if (dist > f.dist) return -1;
			if (dist < f.dist) return 1;
			return 0;
		}
		public Tri tri1;
		public Tri tri2;
        /// <summary>
        /// Sort key for the pair, descending as in Tri; it starts at float.MinValue, so a pair that
        /// is never set sorts last.
        /// </summary>
        public double dist = float.MinValue;
    }
    #endregion

}
