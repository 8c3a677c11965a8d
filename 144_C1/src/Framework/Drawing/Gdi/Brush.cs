/*
 * Base for GDI brushes whose virtual fill methods paint shapes into a DeviceContext with this
 * brush's handle. Rectangles and regions go to device-context calls that take the brush handle
 * directly. Ellipses, pies and polygons instead select the brush and a HollowPen so no outline is
 * drawn, paint, then restore the previous pen and brush in reverse order.
 */
using System;
using System.Drawing;
using C1.Framework.Drawing.Gdi.DeviceContexts;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	public abstract class Brush : GdiObject
	{
		internal virtual void FillRectangle(DeviceContext deviceContext, Rectangle rectangle)
		{
			deviceContext.FillRectangle(this.Handle, rectangle);
		}

		internal virtual void FillEllipse(DeviceContext deviceContext, Rectangle rectangle)
		{
			// The old pen is put back before the using block disposes the HollowPen, so the pen is
			// no longer selected into the context when it is released.
			IntPtr oldBrush = deviceContext.SelectObject(this.Handle);
			using (Pen pen = new HollowPen())
			{
				IntPtr oldPen = deviceContext.SelectObject(pen.Handle);
				deviceContext.PaintEllipse(rectangle);
				deviceContext.SelectObject(oldPen);
			}
			deviceContext.SelectObject(oldBrush);
		}

		internal virtual void FillPie(DeviceContext deviceContext, Rectangle rectangle, float startAngle, float sweepAngle) 
		{
			//actually in GDI it's arc that is drawn counterclockwise, therefore we need to change this winapi pie to clockwise direction
			Point center = new Point(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);
			// Start and end only mark the radial lines bounding the pie, so they sit at the larger
			// side length from the center. Example: rectangle (0, 0, 100, 50) with startAngle 0
			// and sweepAngle 90 gives center (50, 25), start (150, 25) and end (50, 125). Because
			// y grows downward, that sweep runs clockwise on screen.
			int maxRadius = rectangle.Width > rectangle.Height ? rectangle.Width : rectangle.Height;
			Point start = new Point(center.X + (int)(maxRadius * Math.Cos(startAngle * Math.PI / 180)), center.Y + (int)(maxRadius * Math.Sin(startAngle * Math.PI / 180)));
			Point end = new Point(center.X + (int)(maxRadius * Math.Cos((startAngle + sweepAngle) * Math.PI / 180)), center.Y + (int)(maxRadius * Math.Sin((startAngle + sweepAngle) * Math.PI / 180)));
			
			//create hollow pen
			IntPtr oldBrush = deviceContext.SelectObject(this.Handle);
			using (Pen pen = new HollowPen())
			{
				IntPtr oldPen = deviceContext.SelectObject(pen.Handle);
				//actually in GDI it's arc that is drawn counterclockwise, therefore we need to change this winapi pie to clockwise direction
				CircumDirection circumDirection = deviceContext.SetCircumDirection(CircumDirection.Clockwise);
				deviceContext.PaintPie(rectangle, start, end);

				// The previous arc direction is restored so that later arcs on this device context
				// are unaffected.
				deviceContext.SetCircumDirection(circumDirection);
				deviceContext.SelectObject(oldPen);
			}
			deviceContext.SelectObject(oldBrush);
		}

    internal virtual void FillPolygon(DeviceContext deviceContext, Point[] points)
    {
			IntPtr oldBrush = deviceContext.SelectObject(this.Handle);
			using (Pen pen = new HollowPen())
			{
				IntPtr oldPen = deviceContext.SelectObject(pen.Handle);
				deviceContext.PaintPolygon(points);
				deviceContext.SelectObject(oldPen);
			}
			deviceContext.SelectObject(oldBrush);
    }

    internal virtual void FillRegion(DeviceContext deviceContext, Region region)
    {
			deviceContext.FillRegion(this.Handle, region.Handle);
    }

	}
}
