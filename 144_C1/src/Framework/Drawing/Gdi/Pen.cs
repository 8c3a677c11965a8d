/*
 * Draws outlines by selecting this pen's handle into the device context, issuing one drawing call,
 * then selecting the previously selected pen back so the context is left as it was found.
 * Rectangle and ellipse outlines also select a temporary hollow brush around the paint call, and a
 * single Bezier goes through the multi-segment Bezier path.
 */
using System;
using System.Drawing;
using C1.Framework.Drawing.Gdi.DeviceContexts;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Pen defines the equipment used to outline geometries in <see cref="Graphics"/>.
	/// </summary>
	public abstract class Pen : GdiObject
	{
		internal virtual void DrawLine(DeviceContext deviceContext, Point startPoint, Point endPoint)
		{
			IntPtr previousPen = deviceContext.SelectObject(this.Handle);
			deviceContext.DrawLine(startPoint, endPoint);
			deviceContext.SelectObject(previousPen);
		}

		internal virtual void DrawBezier(DeviceContext deviceContext, Point startPoint, Point controlPoint1, Point controlPoint2, Point endPoint)
		{
			// The four points form exactly one segment for the polyline Bezier call: start, two
			// control points, end.
			DrawBeziers(deviceContext, new Point[] { startPoint, controlPoint1, controlPoint2, endPoint });
		}

		internal virtual void DrawRectangle(DeviceContext deviceContext, Rectangle rectangle)
		{
			IntPtr previousPen = deviceContext.SelectObject(this.Handle);

			// Painting a rectangle also fills it with the selected brush, so a hollow brush is
			// selected to draw only the outline; the previous brush is reselected before this
			// brush is disposed.
			using (Brush brush = new HollowBrush())
			{
				IntPtr previousBrush = deviceContext.SelectObject(brush.Handle);
				deviceContext.PaintRectangle(rectangle);
				deviceContext.SelectObject(previousBrush);
			}

			deviceContext.SelectObject(previousPen);
		}

		internal virtual void DrawEllipse(DeviceContext deviceContext,	Rectangle rectangle)
		{
			IntPtr previousPen = deviceContext.SelectObject(this.Handle);

			using (Brush brush = new HollowBrush())
			{
				IntPtr previousBrush = deviceContext.SelectObject(brush.Handle);
				deviceContext.PaintEllipse(rectangle);
				deviceContext.SelectObject(previousBrush);
			}

			deviceContext.SelectObject(previousPen);
		}

		internal virtual void DrawArc(DeviceContext deviceContext, Rectangle rectangle, float startAngle, float sweepAngle)
		{
			IntPtr previousPen = deviceContext.SelectObject(this.Handle);
			// The arc is circular, centred in the rectangle with half the larger side as radius:
			// for a 100x40 rectangle at (0,0), the centre is (50,20) and the radius is 50.
			Point center = new Point(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);
			uint radius = (uint)((rectangle.Width > rectangle.Height ? rectangle.Width : rectangle.Height) / 2);
			deviceContext.DrawArc(center, radius, startAngle, sweepAngle);
			deviceContext.SelectObject(previousPen);
		}

		internal virtual void DrawLines(DeviceContext deviceContext, Point[] points)
		{
			IntPtr previousPen = deviceContext.SelectObject(this.Handle);
			deviceContext.DrawPolyLine(points);
			deviceContext.SelectObject(previousPen);
		}

		internal virtual void DrawBeziers(DeviceContext deviceContext, Point[] points)
		{
			IntPtr previousPen = deviceContext.SelectObject(this.Handle);
			deviceContext.DrawPolyBezier(points);
			deviceContext.SelectObject(previousPen);
		}
	}
}
