/*
 * Holds the gradient center, shared by the radial brushes, as percentages of the drawn ellipse's
 * bounds, and builds the PathGradientBrush those brushes start from. Derived brushes call these
 * overrides first, so the center leads their encoded values.
 */
using C1.Win.Themes.Serialization;
using C1.Win.Themes.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeRadialBrush : ThemeBrushBase
	{
		private static readonly Point c_DefCenter = new Point(50, 50);
		private Point _center = c_DefCenter;

		private const string c_propCenter = "Center";

		protected override void SerializeReset()
		{
			_center = c_DefCenter;
		}

		protected override void SerializeReadProp(Serializer serializer, string propName, System.Type type, string objectName)
		{
			if (propName == c_propCenter)
				_center = serializer.ReadPoint();
		}

		protected override void SerializeWrite(Serializer serializer)
		{
			if (_center != c_DefCenter)
				serializer.WritePointProp(c_propCenter, _center);
		}

		#region implementation
		protected PathGradientBrush CreateBrush(Rectangle brushRect)
		{
			PathGradientBrush pgb;
			using (GraphicsPath gp = new GraphicsPath())
			{
				// Each side grows by a quarter of the size, so the ellipse's bounds are about 1.5
				// times the rectangle and the rectangle's corners fall inside the ellipse.
				brushRect.Inflate(brushRect.Width / 4, brushRect.Height / 4);
				gp.AddEllipse(brushRect);
				pgb = new PathGradientBrush(gp);
			}
			// The center is measured on the inflated bounds: rectangle (0, 0, 100, 40) becomes
			// (-25, -10, 150, 60), and center (50, 50) maps to (50, 20), the middle of the
			// original rectangle.
			pgb.CenterPoint = new Point(
				brushRect.Left + (int)(_center.X * brushRect.Width / 100.0f),
				brushRect.Top + (int)(_center.Y * brushRect.Height / 100.0f));
			return pgb;
		}
		#endregion

		private protected override void EncodeValues(ValuesStore store)
		{
			store.Add(Utils.Utils.PointToString(_center));
		}

		private protected override bool DecodeValues(ValuesStore store)
		{
			if (!store.Next() || !Utils.Utils.TryPointFromString(store.Value, out _center))
				return false;
			return true;
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			ThemeRadialBrush br = source as ThemeRadialBrush;
			if (br != null)
				_center = br._center;
		}

		public override bool DependOnRect()
		{
			return true;
		}

		public Point Center
		{
			get { return _center; }
			set { _center = value; }
		}
	}
}
