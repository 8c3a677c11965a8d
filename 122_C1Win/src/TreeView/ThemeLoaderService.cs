/*
 * Reads tree view theme values from a C1ThemeProxy. Each typed getter prefixes its relative path
 * with the tree view's theme node, checks HasValue, and returns a fixed default when the key is
 * absent, such as ColumnsHeaderOnly, Windows10, Left, Center, the default style font, false,
 * Transparent or 0. ApplyBrush clears a BackgroundBrushProvider and then fills it according to the
 * kind of brush the theme describes. Every method dereferences the proxy without a null check, so
 * callers need HasProxy to be true first.
 */
using C1.Framework;
using C1.Win.Themes.Shared;
using C1.Win.Themes.Shared.Utils;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.TreeView
{
	internal class ThemeLoaderService
	{
		public ThemeLoaderService(C1ThemeProxy themeProxy)
		{
			_themeProxy = themeProxy;
		}

		private C1ThemeProxy _themeProxy;
		/// <summary>
		/// The literal is "C1TreeView" followed by one backslash. For example, a relative path
		/// "Header\\Font" becomes "C1TreeView\\Header\\Font".
		/// </summary>
		private static string s_themePath = "C1TreeView\\";

		#region Properties

		public bool HasProxy
		{
			get { return _themeProxy != null; }
		}

		#endregion

		#region Public Methods

		public C1TreeViewBorderStyle GetBorderStyle(string path)
		{
			path = s_themePath + path;
			// The same default is passed to GetEnum and returned below, so a missing key and a
			// fallback inside GetEnum give the same result.
			if (_themeProxy.HasValue(path))
				return _themeProxy.GetEnum<C1TreeViewBorderStyle>(path, C1TreeViewBorderStyle.ColumnsHeaderOnly);

			return C1TreeViewBorderStyle.ColumnsHeaderOnly;
		}

		public CheckBoxStyle GetCheckBoxStyle(string path)
		{
			path = s_themePath + path;
			if (_themeProxy.HasValue(path))
				return _themeProxy.GetEnum<CheckBoxStyle>(path, CheckBoxStyle.Windows10);

			return CheckBoxStyle.Windows10;
		}
		
		public HorizontalAlignment GetHorizontalAlignment(string path)
		{
			path = s_themePath + path;
			if (_themeProxy.HasValue(path))
				return _themeProxy.GetEnum<HorizontalAlignment>(path, HorizontalAlignment.Left);

			return HorizontalAlignment.Left;
		}

		public VerticalAlignment GetVerticalAlignment(string path)
		{
			path = s_themePath + path;
			if (_themeProxy.HasValue(path))
				return _themeProxy.GetEnum<VerticalAlignment>(path, VerticalAlignment.Center);

			return VerticalAlignment.Center;
		}

		public Font GetFont(string path)
		{
			path = s_themePath + path;
			if (_themeProxy.HasValue(path))
				return _themeProxy.GetFont(path);

			// With no themed font, the font of Style.DefaultStyle is returned.
			return Style.DefaultStyle.Font;
		}

		public bool GetBool(string path)
		{
			path = s_themePath + path;
			if (_themeProxy.HasValue(path))
				return _themeProxy.GetBool(path);

			return false;
		}

		public Color GetColor(string path, bool fullPath = false)
		{
			// When fullPath is true, the path is used as given, which allows keys outside the tree
			// view's own node.
			if (!fullPath)
				path = s_themePath + path;
			
			if (_themeProxy.HasValue(path))
				return _themeProxy.GetColor(path);

			return Color.Transparent;
		}

		public int GetInt(string path)
		{
			path = s_themePath + path;
			if (_themeProxy.HasValue(path))
				return _themeProxy.GetInt(path);

			return 0;
		}

		public void ApplyBrush(BackgroundBrushProvider bbProvider, string path, string propName = "BackBrush", bool fullPath = false)
		{
			// For example, path "Nodes" with the default propName becomes "Nodes\\BackBrush", and
			// then "C1TreeView\\Nodes\\BackBrush" after the prefix.
			string fullp = path + "\\" + propName;
			if (!fullPath)
				fullp = s_themePath + fullp;
			ThemeBrushBase brush = ThemeBrushHelper.CreateThemeBrush(_themeProxy, fullp);

			// Every field is cleared first so nothing from a previous brush kind survives. Without
			// this, a solid brush applied after a gradient would keep the old GradientMode and
			// GradientColor. The center is reset to (50, 50).
			bbProvider.BackColor = Color.Transparent;
			bbProvider.GradientColor = Color.Transparent;
			bbProvider.GradientMode = GradientMode.None;
			bbProvider.InterpolationColors = null;
			bbProvider.Blend = null;
			bbProvider.Center = new Point(50, 50);
			bbProvider.GammaCorrection = true;

			if (brush is ThemeSolidBrush)
				bbProvider.BackColor = ((ThemeSolidBrush)brush).Color;
			else if (brush is ThemeTwoColorLinearBrush)
			{
				ThemeTwoColorLinearBrush tcBrush = (ThemeTwoColorLinearBrush)brush;
				// The theme stores an angle, which Utils.AngleToGradientMode maps to an int that
				// is then cast to GradientMode.
				bbProvider.GradientMode = (GradientMode)Utils.AngleToGradientMode(tcBrush.Angle);
				bbProvider.GammaCorrection = tcBrush.GammaCorrection;
				bbProvider.BackColor = tcBrush.StartColor;
				bbProvider.GradientColor = tcBrush.EndColor;
				bbProvider.Blend = tcBrush.Blend;
			}
			else if (brush is ThemeTwoColorRadialBrush)
			{
				ThemeTwoColorRadialBrush tcBrush = (ThemeTwoColorRadialBrush)brush;
				bbProvider.Center = tcBrush.Center;
				// Radial brushes set Center, which linear brushes leave at the (50, 50) reset
				// value.
				bbProvider.GradientMode = GradientMode.Radial;
				bbProvider.BackColor = tcBrush.CenterColor;
				bbProvider.GradientColor = tcBrush.SurroundColor;
				bbProvider.Blend = tcBrush.Blend;
			}
			else if (brush is ThemeMultiColorLinearBrush)
			{
				ThemeMultiColorLinearBrush mcBrush = (ThemeMultiColorLinearBrush)brush;
				bbProvider.GradientMode = (GradientMode)Utils.AngleToGradientMode(mcBrush.Angle);
				bbProvider.GammaCorrection = mcBrush.GammaCorrection;
				// Multi-color brushes set only InterpolationColors, so BackColor and GradientColor
				// stay Transparent from the reset.
				bbProvider.InterpolationColors = mcBrush.InterpolationColors;
			}
			else if (brush is ThemeMultiColorRadialBrush)
			{
				ThemeMultiColorRadialBrush mcBrush = (ThemeMultiColorRadialBrush)brush;
				bbProvider.Center = mcBrush.Center;
				bbProvider.GradientMode = GradientMode.Radial;
				bbProvider.InterpolationColors = mcBrush.InterpolationColors;
			}
			else
				bbProvider.BackColor = Color.White;
		}

		#endregion Public Methods
	}
}
