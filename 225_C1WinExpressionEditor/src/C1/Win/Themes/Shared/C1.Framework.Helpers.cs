/*
 * Reads a style description from a C1ThemeProxy and copies it onto a C1.Framework Style. Keys are
 * backslash-separated paths. ApplyStyle appends names such as Font, ForeColor or Border\Thickness\
 * to the base path it is given. It passes the Padding, Margins, Corners and border sub-paths to
 * GetThickness, GetCorners and GetBorderEdges. ApplyHotStyle runs the same reading for a hover
 * state kept in style.Hot. Missing keys fall back to fixed defaults, so a call overwrites nearly
 * every property of the target style.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using C1.Framework;
using C1.Win.Themes.Shared.Utils;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	static class C1FrameworkHelper
	{
		internal static void ApplyStyle(C1ThemeProxy tp, Style style, string path)
		{
			// Normalizes the base path so that appending a key name always gives a child path. For
			// example, Item becomes Item\ and the font key becomes Item\Font.
			if (!path.EndsWith("\\")) { path += "\\"; }

			string p = path + "Font";
			// Font is the one property left as it was when its key is absent; the properties below
			// are always assigned, with a default when needed.
			if (tp.HasValue(p))
			{
				style.Font = tp.GetFont(p);
			}
			style.WordWrap = tp.GetBool(path + "WordWrap", true);
			style.Trimming = tp.GetEnum<StringTrimming>(path + "Trimming", StringTrimming.None);

			style.ForeColor = tp.GetColor(path + "ForeColor", Color.Transparent);

			ThemeBrushBase themeBrush = ThemeBrushHelper.CreateThemeBrush(tp, path + "Background", null);

			// All background fields are reset before the brush type is checked. A null brush, or
			// one of another type, therefore leaves a transparent background with no gradient
			// rather than the style's previous one.
			style.BackColor = Color.Transparent;
			style.BackColor2 = Color.Transparent;
			style.GradientMode = GradientMode.None;
			style.GradientInterpolationColors = null;
			style.GradientBlend = null;
			style.GradientCenter = new Point(50, 50);
			style.GammaCorrection = true;

			if (themeBrush is ThemeSolidBrush)
			{
				style.BackColor = ((ThemeSolidBrush)themeBrush).Color;
			}
			else if (themeBrush is ThemeTwoColorLinearBrush)
			{
				ThemeTwoColorLinearBrush linearBrush = (ThemeTwoColorLinearBrush)themeBrush;
				// Linear brushes store an angle, which AngleToGradientMode maps to a GradientMode
				// value.
				style.GradientMode = (GradientMode)Utils.Utils.AngleToGradientMode(linearBrush.Angle);
				style.GammaCorrection = linearBrush.GammaCorrection;
				style.BackColor = linearBrush.StartColor;
				style.BackColor2 = linearBrush.EndColor;
				style.GradientBlend = linearBrush.Blend;
			}
			else if (themeBrush is ThemeTwoColorRadialBrush)
			{
				ThemeTwoColorRadialBrush radialBrush = (ThemeTwoColorRadialBrush)themeBrush;
				style.GradientCenter = radialBrush.Center;
				style.GradientMode = GradientMode.Radial;
				style.BackColor = radialBrush.CenterColor;
				style.BackColor2 = radialBrush.SurroundColor;
				style.GradientBlend = radialBrush.Blend;
			}
			else if (themeBrush is ThemeMultiColorLinearBrush)
			{
				ThemeMultiColorLinearBrush linearBrush = (ThemeMultiColorLinearBrush)themeBrush;
				style.GradientMode = (GradientMode)Utils.Utils.AngleToGradientMode(linearBrush.Angle);
				style.GammaCorrection = linearBrush.GammaCorrection;
				style.GradientInterpolationColors = linearBrush.InterpolationColors;
			}
			else if (themeBrush is ThemeMultiColorRadialBrush)
			{
				ThemeMultiColorRadialBrush radialBrush = (ThemeMultiColorRadialBrush)themeBrush;
				style.GradientCenter = radialBrush.Center;
				style.GradientMode = GradientMode.Radial;
				style.GradientInterpolationColors = radialBrush.InterpolationColors;
			}

			// Older theme formats kept the back image keys under Background\, while newer formats
			// keep them directly under the base path.
			if (tp.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
			{
				style.BackImage = tp.GetImage(path + "Background\\BackImage");
				style.BackImageAlignment = tp.GetEnum<ImageAlignment>(path + "Background\\BackImageAlignment", ImageAlignment.TopLeft);
				style.BackImageScaling = tp.GetEnum<C1.Framework.ImageScaling>(path + "Background\\BackImageScaling", C1.Framework.ImageScaling.Center);
			}
			else
			{
				style.BackImage = tp.GetImage(path + "BackImage");
				style.BackImageAlignment = tp.GetEnum<ImageAlignment>(path + "BackImageAlignment", ImageAlignment.TopLeft);
				style.BackImageScaling = tp.GetEnum<C1.Framework.ImageScaling>(path + "BackImageScaling", C1.Framework.ImageScaling.Center);
			}

			style.Padding = GetThickness(tp, path + "Padding\\");
			style.Margins = GetThickness(tp, path + "Margins\\");
			style.Corners = GetCorners(tp, path + "Corners\\");
			style.Border = GetThickness(tp, path + "Border\\Thickness\\");
			style.BorderColor = tp.GetColor(path + "Border\\Color", Color.Black);
			GetBorderEdges(tp, path + "Border\\BorderEdges\\", style.BorderEdges);

			style.HorizontalAlignment = tp.GetEnum<C1.Framework.Alignment>(path + "HorizontalAlignment", C1.Framework.Alignment.Near);
			style.VerticalAlignment = tp.GetEnum<C1.Framework.Alignment>(path + "VerticalAlignment", C1.Framework.Alignment.Near);

			style.ImageAlignment = tp.GetEnum<ImageAlignment>(path + "ImageAlignment", ImageAlignment.TopLeft);
			style.ImageScaling = tp.GetEnum<C1.Framework.ImageScaling>(path + "ImageScaling", C1.Framework.ImageScaling.None);

			style.Shadow = tp.GetBool(path + "Shadow", false);

			// Format is replaced only by a non-empty value; an empty or missing key keeps whatever
			// Format the style already had.
			if (tp.HasValue(path + "Format"))
			{
				string format = tp.GetString(path + "Format", string.Empty);
				if (!string.IsNullOrEmpty(format))
				{
					style.Format = format;
				}
			}
		}

		/// <summary>
		/// Fills style.Hot from the subtree at path. When Hot is missing, the normal style is
		/// cloned first, so values that ApplyStyle leaves alone when their keys are absent (Font
		/// and Format) come from the normal style. An empty subtree removes the hot style instead.
		/// </summary>
		internal static void ApplyHotStyle(C1ThemeProxy tp, Style style, string path)
		{
			if (!tp.IsTreeEmpty(path))
			{
				if (style.Hot == null)
				{
					style.Hot = style.Clone();
				}
				ApplyStyle(tp, style.Hot, path);
			}
			else
			{
				style.Hot = null;
			}
		}

		/// <summary>
		/// Each missing side counts as 0, and if all four end up 0 the shared Thickness.Empty is
		/// returned. For example, a theme with only Left=2 gives Thickness(2, 0, 0, 0).
		/// </summary>
		internal static Thickness GetThickness(C1ThemeProxy tp, string path)
		{
			int left = 0;
			int top = 0;
			int right = 0;
			int bottom = 0;

			if (tp.HasValue(path + "Left"))
			{
				left = tp.GetInt(path + "Left");
			}
			if (tp.HasValue(path + "Top"))
			{
				top = tp.GetInt(path + "Top");
			}
			if (tp.HasValue(path + "Right"))
			{
				right = tp.GetInt(path + "Right");
			}
			if (tp.HasValue(path + "Bottom"))
			{
				bottom = tp.GetInt(path + "Bottom");
			}
			if (left != 0 || right != 0 || top != 0 || bottom != 0)
			{
				return new Thickness(left, top, right, bottom);
			}
			else
			{
				return Thickness.Empty;
			}
		}

		/// <summary>
		/// Writes into the BorderEdges object passed in rather than returning a new one; an edge
		/// whose key is absent keeps its current color.
		/// </summary>
		internal static void GetBorderEdges(C1ThemeProxy tp, string path, BorderEdges edges)
		{
			if (tp.HasValue(path + "Left"))
			{
				edges.Left = tp.GetColor(path + "Left", Color.Empty);
			}
			if (tp.HasValue(path + "Top"))
			{
				edges.Top = tp.GetColor(path + "Top", Color.Empty);
			}
			if (tp.HasValue(path + "Right"))
			{
				edges.Right = tp.GetColor(path + "Right", Color.Empty);
			}
			if (tp.HasValue(path + "Bottom"))
			{
				edges.Bottom = tp.GetColor(path + "Bottom", Color.Empty);
			}
		}

		/// <summary>
		/// Works like GetThickness: absent corners count as 0, and all zeros give Corners.Empty.
		/// </summary>
		internal static Corners GetCorners(C1ThemeProxy tp, string path)
		{
			int leftTop = 0;
			int rightTop = 0;
			int rightBottom = 0;
			int leftBottom = 0;
			if (tp.HasValue(path + "LeftTop"))
			{
				leftTop = tp.GetInt(path + "LeftTop");
			}
			if (tp.HasValue(path + "RightTop"))
			{
				rightTop = tp.GetInt(path + "RightTop");
			}
			if (tp.HasValue(path + "RightBottom"))
			{
				rightBottom = tp.GetInt(path + "RightBottom");
			}
			if (tp.HasValue(path + "LeftBottom"))
			{
				leftBottom = tp.GetInt(path + "LeftBottom");
			}
			if (leftTop != 0 || rightTop != 0 || rightBottom != 0 || leftBottom != 0)
			{
				return new Corners(leftTop, rightTop, leftBottom, rightBottom);
			}
			else
			{
				return Corners.Empty;
			}
		}
	}
}
