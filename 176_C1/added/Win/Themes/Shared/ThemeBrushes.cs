// The five theme brushes ThemeBrushBase registers (solid, two-colour and multi-colour linear and
// radial gradients); no part holds them in this namespace. Written from ThemeBrushBase and the
// C1.Win.Themes brushes of the same names: the same encoded values in the same order, so theme
// strings decode alike.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.Themes.Shared.Utils;
using U = C1.Win.Themes.Shared.Utils.Utils;

namespace C1.Win.Themes.Shared
{
	internal partial class ThemeSolidBrush : ThemeBrushBase
	{
		internal Color _color = Color.Transparent;

		protected override void EncodeValues(ValuesStore store) { store.Add(U.ColorToString(_color)); }
		protected override bool DecodeValues(ValuesStore store) { return store.Next() && U.TryColorFromString(store.Value, out _color); }
		public override void AssignFrom(ThemeBrushBase source) { ThemeSolidBrush b = source as ThemeSolidBrush; if (b != null) _color = b._color; }
		public override bool DependOnRect() { return false; }

		public override Brush GetBrush(Rectangle brushRect)
		{
			return _color.IsEmpty || _color == Color.Transparent ? null : new SolidBrush(_color);
		}
	}

	/// <summary>Linear gradients: gamma correction and angle, then the colours.</summary>
	internal abstract class ThemeLinearBrushBase : ThemeBrushBase
	{
		internal bool _gamma;
		internal float _angle;
		public float Angle { get { return _angle; } set { _angle = value; } } // the report designer turns its ruler brushes (022)

		protected override void EncodeValues(ValuesStore store)
		{
			store.Add(U.BoolToString(_gamma));
			store.Add(_angle.ToString(CultureInfo.InvariantCulture));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			return store.Next() && U.TryBoolFromString(store.Value, out _gamma)
				&& store.Next() && float.TryParse(store.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out _angle);
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			ThemeLinearBrushBase b = source as ThemeLinearBrushBase;
			if (b != null) { _gamma = b._gamma; _angle = b._angle; }
		}

		public override bool DependOnRect() { return true; }

		protected LinearGradientBrush NewBrush(Rectangle r, Color c1, Color c2)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return null;
			LinearGradientBrush br = new LinearGradientBrush(r, c1, c2, _angle);
			br.GammaCorrection = _gamma;
			return br;
		}
	}

	internal partial class ThemeTwoColorLinearBrush : ThemeLinearBrushBase
	{
		internal Color _start, _end;
		internal Blend _blend;

		protected override void EncodeValues(ValuesStore store)
		{
			base.EncodeValues(store);
			store.Add(U.ColorToString(_start));
			store.Add(U.ColorToString(_end));
			store.Add(U.BlendToString(_blend));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			return base.DecodeValues(store) && store.Next() && U.TryColorFromString(store.Value, out _start)
				&& store.Next() && U.TryColorFromString(store.Value, out _end) && store.Next() && U.TryBlendFromString(store.Value, out _blend);
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);
			ThemeTwoColorLinearBrush b = source as ThemeTwoColorLinearBrush;
			if (b != null) { _start = b._start; _end = b._end; _blend = b._blend; }
		}

		public override Brush GetBrush(Rectangle r)
		{
			LinearGradientBrush br = NewBrush(r, _start, _end);
			if (br != null && _blend != null)
				br.Blend = _blend;
			return br;
		}
	}

	internal partial class ThemeMultiColorLinearBrush : ThemeLinearBrushBase
	{
		internal ColorBlend _colors;

		protected override void EncodeValues(ValuesStore store) { base.EncodeValues(store); store.Add(U.ColorBlendToString(_colors)); }
		protected override bool DecodeValues(ValuesStore store) { return base.DecodeValues(store) && store.Next() && U.TryColorBlendFromString(store.Value, out _colors); }

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);
			ThemeMultiColorLinearBrush b = source as ThemeMultiColorLinearBrush;
			if (b != null) _colors = b._colors;
		}

		public override Brush GetBrush(Rectangle r)
		{
			LinearGradientBrush br = NewBrush(r, Color.Empty, Color.Empty);
			if (br != null && _colors != null)
				br.InterpolationColors = _colors;
			return br;
		}
	}

	/// <summary>Radial gradients: the centre point (per mille of the rectangle), then the colours.</summary>
	internal abstract class ThemeRadialBrushBase : ThemeBrushBase
	{
		internal Point _center = new Point(500, 500);

		protected override void EncodeValues(ValuesStore store) { store.Add(U.PointToString(_center)); }
		protected override bool DecodeValues(ValuesStore store) { return store.Next() && U.TryPointFromString(store.Value, out _center); }

		public override void AssignFrom(ThemeBrushBase source)
		{
			ThemeRadialBrushBase b = source as ThemeRadialBrushBase;
			if (b != null) _center = b._center;
		}

		public override bool DependOnRect() { return true; }

		protected PathGradientBrush NewBrush(Rectangle r)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return null;
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(r);
			PathGradientBrush br = new PathGradientBrush(path);
			br.CenterPoint = new PointF(r.X + r.Width * _center.X / 1000f, r.Y + r.Height * _center.Y / 1000f);
			return br;
		}
	}

	internal partial class ThemeTwoColorRadialBrush : ThemeRadialBrushBase
	{
		internal Color _centerColor, _surround;
		internal Blend _blend;

		protected override void EncodeValues(ValuesStore store)
		{
			base.EncodeValues(store);
			store.Add(U.ColorToString(_centerColor));
			store.Add(U.ColorToString(_surround));
			store.Add(U.BlendToString(_blend));
		}

		protected override bool DecodeValues(ValuesStore store)
		{
			return base.DecodeValues(store) && store.Next() && U.TryColorFromString(store.Value, out _centerColor)
				&& store.Next() && U.TryColorFromString(store.Value, out _surround) && store.Next() && U.TryBlendFromString(store.Value, out _blend);
		}

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);
			ThemeTwoColorRadialBrush b = source as ThemeTwoColorRadialBrush;
			if (b != null) { _centerColor = b._centerColor; _surround = b._surround; _blend = b._blend; }
		}

		public override Brush GetBrush(Rectangle r)
		{
			PathGradientBrush br = NewBrush(r);
			if (br == null)
				return null;
			br.CenterColor = _centerColor;
			br.SurroundColors = new Color[] { _surround };
			if (_blend != null)
				br.Blend = _blend;
			return br;
		}
	}

	internal partial class ThemeMultiColorRadialBrush : ThemeRadialBrushBase
	{
		internal ColorBlend _colors;

		protected override void EncodeValues(ValuesStore store) { base.EncodeValues(store); store.Add(U.ColorBlendToString(_colors)); }
		protected override bool DecodeValues(ValuesStore store) { return base.DecodeValues(store) && store.Next() && U.TryColorBlendFromString(store.Value, out _colors); }

		public override void AssignFrom(ThemeBrushBase source)
		{
			base.AssignFrom(source);
			ThemeMultiColorRadialBrush b = source as ThemeMultiColorRadialBrush;
			if (b != null) _colors = b._colors;
		}

		public override Brush GetBrush(Rectangle r)
		{
			PathGradientBrush br = NewBrush(r);
			if (br != null && _colors != null)
				br.InterpolationColors = _colors;
			return br;
		}
	}
}
