/*
 * Keeps one GDI+ Brush built from a ThemeBrushBase description and hands it out for painting. The
 * brush is rebuilt only when the description changes or, for descriptions that depend on the
 * target rectangle, when the rectangle changes. A caller can supply a ready-made brush through
 * ForeignBrush instead; the helper returns it but never disposes it. The static factories turn a
 * theme entry read through C1ThemeProxy into a ThemeBrushBase, choosing the older
 * property-by-property layout or the newer single-value layout by the theme's format version.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.Themes.Shared
{
	internal class ThemeBrushHelper : IDisposable
	{
		#region Constants

		private const string c_propBackColor = "BackColor";
		private const string c_propGradientMode = "GradientMode";
		private const string c_propBackColor2 = "BackColor2";
		private const string c_propBlend = "Blend";
		private const string c_propInterpolationColors = "InterpolationColors";
		private const string c_propGradientCenter = "GradientCenter";
		private const string c_propGammaCorrection = "GammaCorrection";
		private const string c_propBackImage = "BackImage";
		private const string c_propBackImageAlignment = "BackImageAlignment";
		private const string c_propBackImageScaling = "BackImageScaling";

		#endregion

		#region Fields

		private ThemeBrushBase _themeBrush;
		private Rectangle _brushRect;
		private Brush _brush;
		/// <summary>
		/// True when _brush matches the current description; false makes the next GetBrush rebuild.
		/// </summary>
		private bool _brushValid;
		/// <summary>
		/// Marks _brush as owned by the caller, so disposal only drops the reference.
		/// </summary>
		private bool _foreignBrush;

		#endregion

		#region Construction

		public ThemeBrushHelper()
		{
		}

		#endregion

		#region Destruction

		/// <summary>
		/// Releases an owned brush if the helper is finalized without Dispose.
		/// </summary>
		~ThemeBrushHelper()
		{
			DisposeBrush();
		}

		void DisposeBrush()
		{
			if (_brush != null)
			{
				if (!_foreignBrush)
					_brush.Dispose();
				else
					_foreignBrush = false;
				_brush = null;
			}
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			DisposeBrush();
		}
		#endregion

		#region Public methods

		public Brush GetBrush(Rectangle brushRect)
		{
			// Cache hit when the brush is already built and the description is absent, independent
			// of the rectangle, or was built for an equal rectangle. Example: for a
			// rectangle-dependent brush, (0,0,100,20) twice returns the same Brush; a later
			// (0,0,200,20) disposes it and builds a new one.
			if (_brushValid && (_themeBrush == null || !_themeBrush.DependOnRect() || _brushRect == brushRect))
				return _brush;
			DisposeBrush();
			// With no description the brush becomes null, and because it is then marked valid,
			// later calls return null without more work.
			if (_themeBrush == null)
				_brush = null;
			else
				_brush = _themeBrush.GetBrush(brushRect);
			_brushRect = brushRect;
			_brushValid = true;
			return _brush;
		}

		public Brush GetBrush(int x, int y, int width, int height)
		{
			return GetBrush(new Rectangle(x, y, width, height));
		}

		#endregion

		#region Public properties

		public ThemeBrushBase ThemeBrush
		{
			get { return _themeBrush; }
			set
			{
				// Assigning an equal description keeps the brush already built.
				if (ThemeBrushBase.IsBrushesEqual(_themeBrush, value))
					return;
				DisposeBrush();

				_themeBrush = value;
				// A null description needs nothing built, so it is valid at once; a non-null one
				// waits for the next GetBrush, which supplies the rectangle.
				_brushValid = _themeBrush == null;
				_foreignBrush = false;
			}
		}

		public Brush ForeignBrush
		{
			get
			{
				if (_foreignBrush)
					return _brush;
				else
					return null;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("Foreign brush cannot be null");
				// Clearing the description first releases any owned brush before the foreign one
				// takes its place.
				ThemeBrush = null;

				_brush = value;
				_foreignBrush = true;
				_brushValid = true;
			}
		}

		#endregion

		#region Theme building methods

		private static ThemeBrushBase BuildSolidBrush(C1ThemeProxy themeProxy, string path)
		{
			// BackColor wins; otherwise the first interpolation color becomes the solid color;
			// with neither, the result is null.
			if (themeProxy.HasValue(path + c_propBackColor))
			{
				ThemeSolidBrush brush = new ThemeSolidBrush();
				brush.Color = themeProxy.GetColor(path + c_propBackColor);
				return brush;
			}
			else if (themeProxy.HasValue(path + c_propInterpolationColors))
			{
				ColorBlend cb = themeProxy.GetColorBlend(path + c_propInterpolationColors);
				if (cb != null && cb.Colors.Length > 0)
				{
					ThemeSolidBrush brush = new ThemeSolidBrush();
					brush.Color = cb.Colors[0];
					return brush;
				}
				else
					return null;
			}
			return null;
		}

		private static ThemeBrushBase CreateThemeBrush_1_0(C1ThemeProxy themeProxy, string path)
		{
			// Property names are appended directly to the path, so it must end in a backslash;
			// 'Button' becomes 'Button\BackColor'.
			if (!path.EndsWith("\\"))
				path += "\\";
			// A hidden or None gradient mode falls back to a solid brush.
			if (themeProxy.IsHidden(path + c_propGradientMode))
				return BuildSolidBrush(themeProxy, path);
			GradientMode gradientMode = themeProxy.GetEnum<GradientMode>(path + c_propGradientMode, GradientMode.None);
			if (gradientMode == GradientMode.None)
				return BuildSolidBrush(themeProxy, path);
			ColorBlend cb = themeProxy.GetColorBlend(path + c_propInterpolationColors, null);
			Color backColor1, backColor2;
			// Radial and linear take the same order. Visible interpolation colors give a
			// multi-color brush. Failing that, BackColor and BackColor2 are used when both exist,
			// then the first and last interpolation colors; otherwise the result is null. The
			// radial center defaults to (50, 50).
			if (gradientMode == GradientMode.Radial)
			{
				if (cb != null && !themeProxy.IsHidden(path + c_propInterpolationColors))
				{
					Point c = themeProxy.GetPoint(path + c_propGradientCenter, new Point(50, 50));
					ThemeMultiColorRadialBrush mscb = new ThemeMultiColorRadialBrush();
					mscb.InterpolationColors = cb;
					mscb.Center = c;
					return mscb;
				}
				else if (themeProxy.HasValue(path + c_propBackColor) && themeProxy.HasValue(path + c_propBackColor2))
				{
					backColor1 = themeProxy.GetColor(path + c_propBackColor); 
					backColor2 = themeProxy.GetColor(path + c_propBackColor2);
				}
				else if (cb != null)
				{
					backColor1 = cb.Colors[0];
					backColor2 = cb.Colors[cb.Colors.Length - 1];
				}
				else
					return null;

				Blend blend = themeProxy.GetBlend(path + c_propBlend, null);
				Point center = themeProxy.GetPoint(path + c_propGradientCenter, new Point(50, 50));

				ThemeTwoColorRadialBrush crb = new ThemeTwoColorRadialBrush();
				crb.CenterColor = backColor1;
				crb.SurroundColor = backColor2;
				crb.Center = center;
				crb.Blend = blend;
				return crb;
			}
			else if (cb != null && !themeProxy.IsHidden(path + c_propInterpolationColors))
			{
				float angle = Utils.Utils.GradientModeToAngle(gradientMode);
				// Gamma correction is on when the theme leaves it unset.
				bool gammaCorrection = themeProxy.GetBool(path + c_propGammaCorrection, true);

				ThemeMultiColorLinearBrush mscb = new ThemeMultiColorLinearBrush();
				mscb.Angle = angle;
				mscb.GammaCorrection = gammaCorrection;
				mscb.InterpolationColors = cb;
				return mscb;
			}
			else if (themeProxy.HasValue(path + c_propBackColor) && themeProxy.HasValue(path + c_propBackColor2))
			{
				backColor1 = themeProxy.GetColor(path + c_propBackColor); 
				backColor2 = themeProxy.GetColor(path + c_propBackColor2);
			}
			else if (cb != null)
			{
				backColor1 = cb.Colors[0];
				backColor2 = cb.Colors[cb.Colors.Length - 1];
			}
			else
				return null;

			Blend b = themeProxy.GetBlend(path + c_propBlend, null);
			float a = Utils.Utils.GradientModeToAngle(gradientMode);
			bool gc = themeProxy.GetBool(path + c_propGammaCorrection, true);
			
			ThemeTwoColorLinearBrush cfb = new ThemeTwoColorLinearBrush();
			cfb.Angle = a;
			cfb.Blend = b;
			cfb.StartColor = backColor1;
			cfb.EndColor = backColor2;
			cfb.GammaCorrection = gc;
			return cfb;
		}

		private static ThemeBrushBase CreateThemeBrush_1_1(C1ThemeProxy themeProxy, string path)
		{
			// The newer layout stores the whole brush under the path itself, so a trailing
			// backslash is removed before the lookup.
			if (path.EndsWith("\\"))
				path = path.Substring(0, path.Length - 1);
			ThemeBrushBase brush = themeProxy.GetBrush(path, null);
			return brush;
		}

		public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy themeProxy, string path)
		{
			// Versions compare component by component: a 1.0 theme takes the older layout, while
			// 1.1 and later, including 1.1.3, take the newer one.
			if (themeProxy.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
				return CreateThemeBrush_1_0(themeProxy, path);
			else
				return CreateThemeBrush_1_1(themeProxy, path);
		}

		public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy themeProxy, string path, ThemeBrushBase defaultValue)
		{
			ThemeBrushBase brush = CreateThemeBrush(themeProxy, path);
			if (brush == null)
				return defaultValue;
			return brush;
		}

		/// <summary>
		/// Only solid results are checked: a solid brush whose color is Transparent or Empty is
		/// replaced by the default, while gradients are returned as built.
		/// </summary>
		public static ThemeBrushBase CreateThemeBrushNoTransparentOrEmpty(C1ThemeProxy themeProxy, string path, ThemeBrushBase defaultValue)
		{
			ThemeBrushBase brush = CreateThemeBrush(themeProxy, path);
			if (brush == null)
				return defaultValue;
			ThemeSolidBrush solidBrush = brush as ThemeSolidBrush;
			if (solidBrush != null)
			{
				if (solidBrush.Color == Color.Transparent || solidBrush.Color.IsEmpty)
					return defaultValue;
			}
			return brush;
		}

		#endregion
	}
}
