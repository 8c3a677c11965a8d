/*
 * Base for drawing devices that turns a barcode direction into a rotation about the centre of the
 * drawing bounds. The constructor maps the direction to an angle and builds a TransformGroup from
 * it once. Derived devices read Transform and Angle, and RotateRectangle maps a rectangle through
 * that transform to its axis-aligned box.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Windows;
using System.Windows.Media;

namespace C1.BarCode
{
    [Obfuscation(Exclude = true, ApplyToMembers=true)]
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
	[DoNotObfuscateType]
	internal abstract class DrawingDeviceBase : IDisposable
    {
        protected const float TwipsPerInch = 1440;
        private readonly double _angle;

        protected DrawingDeviceBase(BarCodeDirection direction, Rect bounds)
		{
			double scaleX;
			// The angle is readonly, so the transform built on the next line stays consistent with
			// Angle for the life of the device.
			GetAngleAndScaleX(direction, bounds, out _angle, out scaleX);
            Transform = GetTransform(bounds, _angle, 1);
		}

        protected TransformGroup Transform { get; private set; }

        protected double Angle
        {
            get
            {
                return _angle;
            }
        }

        /// <summary>
        /// Only two opposite corners are transformed. For rotations of 90, 180 or 270 degrees they
        /// map to opposite corners of the result, so min/max gives the box. Example: bounds
        /// (0,0,100,40) turned 90 degrees about (50,20) map to (70,-30) and (30,70), giving
        /// (30,-30) 40 wide and 100 high, with the same centre and the sides swapped.
        /// </summary>
        internal Rect RotateRectangle(Rect bounds)
        {
            if (Transform != System.Windows.Media.Transform.Identity)
            {
                Point[] points = new Point[2] { bounds.Location, new Point(bounds.Right, bounds.Bottom) };
                for (int i = 0; i < points.Length; i++)
                    points[i] = Transform.Transform(points[i]);
                Point topLeft = new Point(Math.Min(points[0].X, points[1].X), Math.Min(points[0].Y, points[1].Y));
                Point bottomRight = new Point(Math.Max(points[0].X, points[1].X), Math.Max(points[0].Y, points[1].Y));
                bounds = new Rect(topLeft, new Size(bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y));
            }
            return bounds;
        }

        private void GetAngleAndScaleX(BarCodeDirection direction, Rect bounds, out double angle, out double scaleX)
		{
			angle = 0;
			scaleX = 1;
			// TopToBottom gives 90, BottomToTop gives 270 and RightToLeft gives 180. Any other
			// direction keeps angle 0 and scale 1. The two vertical cases also set scaleX to
			// Height/Width.
			switch (direction)
			{
				case BarCodeDirection.TopToBottom:
					angle = 90;
					scaleX = bounds.Height / bounds.Width;
					break;
				case BarCodeDirection.BottomToTop:
					angle = 270;
					scaleX = bounds.Height / bounds.Width;
					break;
				case BarCodeDirection.RightToLeft:
					angle = 180;
					break;
			}
		}
 
        /// <summary>
        /// With angle 0 the group stays empty and acts as the identity. When a scale is added,
        /// ScaleY is 1/scaleX so area is kept; for example, scaleX 2.5 gives ScaleY 0.4.
        /// </summary>
        private TransformGroup GetTransform(Rect bounds, double angle, double scaleX)
        {
			Point center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            TransformGroup tfGroup = new TransformGroup();
            if (angle != 0)
            {
                
                tfGroup.Children.Add(new RotateTransform
                {
                    Angle = angle,
                    CenterX = center.X,
                    CenterY = center.Y
                });
                if (scaleX != 1)
                {
                    tfGroup.Children.Add(new ScaleTransform { ScaleX = scaleX, ScaleY = 1.0/scaleX });
                }
            }
            return tfGroup;
        }
        
        public virtual void Dispose()
        {
            Transform = null;
        }
    }
}
