/*
 * Data types returned by the marching-squares helpers and read by the contour drawing code.
 * MarchingSquaresResult holds flat isoline points and 2D zone polygons. MarchingSquaresResult3D
 * holds Zone records that pair 3D points with outline index pairs. P3 is a mutable
 * double-precision 3D point.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace C1.Win.C1Chart3D
{
    #region Marching Squares

    internal class MarchingSquaresResult
    {
        public MarchingSquaresResult()
        {
            // Both lists start empty, so callers can test Count without null checks.
            Contour = new List<PointF>();
            Zones = new List<PointF[]>();
        }

        /// <summary>
        /// Segment endpoints stored two per segment: entries j and j+1 form one line.
        /// </summary>
        public List<PointF> Contour
        {
            get;
            private set;
        }

        public List<PointF[]> Zones
        {
            get;
            private set;
        }
    }

    internal class MarchingSquaresResult3D
    {
        public MarchingSquaresResult3D()
        {
            Zones = new List<Zone>();
        }

        public List<Zone> Zones { get; private set; }
    }

    /// <summary>
    /// Lines indexes Points two at a time, and each pair is one outline edge; the drawing code
    /// tests Lines for null.
    /// </summary>
    internal struct Zone
    {
        private P3[] _points;
        private int[] _lines;

        public P3[] Points
        {
            get { return _points; }
        }

        public int[] Lines
        {
            get { return _lines; }
        }

        public Zone(P3[] points, int[] lines)
        {
            _points = points;
            _lines = lines;
        }
    }





    internal struct P3
    {

        private double _x;
        private double _y;
        private double _z;

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }

        public P3(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        /// <summary>
        /// Copies only X, Y and Z from a chart point.
        /// </summary>
        public P3(C1Chart3DPoint p)
        {
            _x = p.X;
            _y = p.Y;
            _z = p.Z;
        }


    }

    #endregion
}
