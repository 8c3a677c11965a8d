// Values of the theme brushes the tree view's theme loader (122 ThemeLoaderService) reads.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Themes.Shared
{
	internal partial class ThemeSolidBrush
	{
		public Color Color { get => _color; set => _color = value; }
	}

	internal partial class ThemeTwoColorLinearBrush
	{
		public float Angle { get => _angle; set => _angle = value; }
		public bool GammaCorrection { get => _gamma; set => _gamma = value; }
		public Color StartColor { get => _start; set => _start = value; }
		public Color EndColor { get => _end; set => _end = value; }
		public Blend Blend { get => _blend; set => _blend = value; }
	}

	internal partial class ThemeMultiColorLinearBrush
	{
		public float Angle { get => _angle; set => _angle = value; }
		public bool GammaCorrection { get => _gamma; set => _gamma = value; }
		public ColorBlend InterpolationColors { get => _colors; set => _colors = value; }
	}

	internal partial class ThemeTwoColorRadialBrush
	{
		public Point Center { get => _center; set => _center = value; }
		public Color CenterColor { get => _centerColor; set => _centerColor = value; }
		public Color SurroundColor { get => _surround; set => _surround = value; }
		public Blend Blend { get => _blend; set => _blend = value; }
	}

	internal partial class ThemeMultiColorRadialBrush
	{
		public Point Center { get => _center; set => _center = value; }
		public ColorBlend InterpolationColors { get => _colors; set => _colors = value; }
	}
}
