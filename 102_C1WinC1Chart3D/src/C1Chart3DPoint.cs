/*
 * Holds a point's 3D coordinates together with a depth, projected screen coordinates and a
 * counter, and orders such points so that sorting puts the greatest depth first. Coordinates come
 * from a vector, from floats or doubles, or from a public Chart3DPoint; depth and screen values
 * are set afterwards through the internal properties.
 */
using System;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Point in 3D-space with its projected screen coordinates and depth.
	/// </summary>
	internal class C1Chart3DPoint : IComparable
	{
		private double _x;
		private double _y;
		private double _z;
		/// <summary>
		/// Depth is the primary sort key in CompareTo and is only set through D.
		/// </summary>
		private double _d;
		private int _num;
		private float _sx;
		private float _sy;
		internal int Id;

		/// <summary>
		/// Compares points by depth (descending), then by id (descending).
		/// </summary>
		public int CompareTo(object obj)
		{
			C1Chart3DPoint other = (C1Chart3DPoint)obj;
			if (_d > other._d)
				return -1;
			if (_d < other._d)
				return 1;
			// Equal depths fall back to Id, again descending: two points at the same depth with Id
			// 3 and Id 5 sort as 5, then 3.
			if (Id > other.Id)
				return -1;
			if (Id < other.Id)
				return 1;
			return 0;
		}

		internal void Setup(c1Chart3DVector v)
		{
			_x = v.x; _y = v.y; _z = v.z;
		}

		internal void Setup(float x, float y, float z)
		{
			_x = x; _y = y; _z = z;
		}

		internal void Setup(double x, double y, double z)
		{
			_x = x; _y = y; _z = z;
		}

		public C1Chart3DPoint(Chart3DPoint point)
		{
			_x = point.X;
			_y = point.Y;
			_z = point.Z;
		}

		public C1Chart3DPoint()
		{
		}

		#region properties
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
		internal double D
		{
			get { return _d; }
			set { _d = value; }
		}
		internal float SX
		{
			get { return _sx; }
			set { _sx = value; }
		}
		internal float SY
		{
			get { return _sy; }
			set { _sy = value; }
		}
		internal int Num
		{
			get { return _num; }
			set { _num = value; }
		}
		#endregion
	}
}
