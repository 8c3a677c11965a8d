// Event delegates, interfaces and geometry types the chart files use and no file holds; written from their callers.
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
	public delegate void CalculateFunctionEventHandler(object sender, CalculateFunctionEventArgs e);
	public delegate void PointStyleSelectEventHandler(object sender, PointStyleSelectEventArgs e);
	public delegate void AxisScrollEventHandler(object sender, AxisScrollEventArgs e);
	public delegate void TransformEventHandler(object sender, TransformEventArgs e);
	public delegate void ShowTooltipEventHandler(object sender, ShowTooltipEventArgs e);
	public delegate void PostDrawSeriesEventHandler(object sender, PostDrawSeriesEventArgs e);
	public delegate void DrawSeriesEventHandler(object sender, DrawSeriesEventArgs e);
	public delegate void HighlightChangedEventHandler(object sender, HighlightChangedEventArgs e);
	public delegate void DrawLegendEntryEventHandler(object sender, DrawLegendEntryEventArgs e);
	public delegate void DrawDataSeriesEventHandler(object sender, DrawDataSeriesEventArgs e);
	public delegate void ChartDataEventHandler(object sender, ChartDataEventArgs e);

	public interface iNotifyChanges
	{
		void NotifyChanges();
	}

	public interface ILegendEntry
	{
		string Label { get; }
	}

	public interface iChartCoordHolder
	{
		object CoordData { get; }
		int Length { get; }
		ChartCoordArray X { get; }
		ChartCoordArray Y { get; }
		double Hole { get; }
		bool IsHole(double x);
		void NotifyChanges();
	}

	public interface ISimpleFunction
	{
		double Calculate(double x);
	}

	public interface IDataFieldProvider
	{
		string[] GetFieldNames(object dataSource);
	}

	public interface ICustomTrendLine
	{
		void Calculate(TrendLine trendLine, double[] x, double[] y);
		double[] GetXValues();
		double[] GetYValues();
		double GetY(double x);
		string Text { get; }
	}

	internal interface IRectangleMapProvider
	{
		int RectCount { get; }
		Rectangle GetRect(int i);
	}

	/// <summary>A point with double coordinates.</summary>
	public struct PointD
	{
		public double X;
		public double Y;

		public static readonly PointD Empty = new PointD();
		internal static readonly PointD nopointd = new PointD(double.MaxValue, double.MaxValue);
		internal static readonly Point nopoint = new Point(int.MaxValue, int.MaxValue);
		internal static readonly PointF nopointf = new PointF(float.MaxValue, float.MaxValue);

		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		public PointD(PointF p)
		{
			X = p.X;
			Y = p.Y;
		}

		public PointF ToPointF()
		{
			return new PointF((float)X, (float)Y);
		}

		public Point ToPoint()
		{
			return new Point((int)Math.Round(X), (int)Math.Round(Y));
		}

		internal static RectangleF GetBounds(PointF[] pts)
		{
			float l = float.MaxValue, t = float.MaxValue, r = float.MinValue, b = float.MinValue;
			foreach (PointF p in pts)
			{
				l = Math.Min(l, p.X); t = Math.Min(t, p.Y);
				r = Math.Max(r, p.X); b = Math.Max(b, p.Y);
			}
			return pts.Length == 0 ? RectangleF.Empty : RectangleF.FromLTRB(l, t, r, b);
		}

		internal static bool isPoint(Point p) { return p != nopoint; }
		internal static bool isPoint(PointF p) { return p != nopointf; }
		internal static bool isPoint(PointD p) { return p.X != nopointd.X || p.Y != nopointd.Y; }

		internal static PointF[] ToPointFArray(PointD[] pts)
		{
			PointF[] pf = new PointF[pts.Length];
			for (int i = 0; i < pts.Length; i++)
				pf[i] = new PointF((float)pts[i].X, (float)pts[i].Y);
			return pf;
		}
	}

	/// <summary>A rectangle with double coordinates.</summary>
	public struct RectangleD
	{
		public double X;
		public double Y;
		public double Width;
		public double Height;

		public RectangleD(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public static readonly RectangleD Empty = new RectangleD();

		public double Left { get { return X; } }
		public double Top { get { return Y; } }
		public double Right { get { return X + Width; } }
		public double Bottom { get { return Y + Height; } }
		public bool IsEmpty { get { return Width <= 0 || Height <= 0; } }

		public RectangleF ToRectangleF()
		{
			return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);
		}
	}

	/// <summary>An affine transform (m11, m12, m21, m22, dx, dy) with double precision.</summary>
	internal class MatrixD : IDisposable
	{
		double _m11, _m12, _m21, _m22, _dx, _dy;

		public MatrixD(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			_m11 = m11; _m12 = m12; _m21 = m21; _m22 = m22; _dx = dx; _dy = dy;
		}

		public PointF TransformDPointToFPoint(PointD p)
		{
			return new PointF((float)(p.X * _m11 + p.Y * _m21 + _dx), (float)(p.X * _m12 + p.Y * _m22 + _dy));
		}

		public PointD TransformPoint(PointD p)
		{
			return new PointD(p.X * _m11 + p.Y * _m21 + _dx, p.X * _m12 + p.Y * _m22 + _dy);
		}

		/// <summary>Transforms the points in place.</summary>
		public void TransformPoints(PointD[] pts)
		{
			for (int i = 0; i < pts.Length; i++)
				pts[i] = TransformPoint(pts[i]);
		}

		public PointD[] TransformDPointsToDPoints(PointD[] pts)
		{
			PointD[] pd = (PointD[])pts.Clone();
			TransformPoints(pd);
			return pd;
		}

		/// <summary>The normalized rectangle spanned by the transformed corners.</summary>
		public RectangleD TransformRectangleD(RectangleD r)
		{
			PointD a = TransformPoint(new PointD(r.Left, r.Top)), b = TransformPoint(new PointD(r.Right, r.Bottom));
			return new RectangleD(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
		}

		public void Dispose()
		{
		}

		public PointF[] TransformDPointsToFPoints(PointD[] pts)
		{
			PointF[] pf = new PointF[pts.Length];
			for (int i = 0; i < pts.Length; i++)
				pf[i] = TransformDPointToFPoint(pts[i]);
			return pf;
		}
	}
}
