/*
 * Maps a theme onto the grid's control colors, font, row pictures and named cell styles, reading
 * every value through a C1ThemeProxy by backslash-separated key paths. ThemeChanged is the entry
 * point. A null theme clears the proxy, resets each style and restores hard-coded system-color
 * defaults. Otherwise it wraps the theme in a stored proxy, and LoadCommonProperties reads the
 * base properties and runs ApplyStyle once per named style with that style's key prefix. Both
 * branches end by recomputing row, heading, footer and caption heights and then the view size,
 * because fonts, borders and padding may have changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

using C1.Win.Util;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.Util;
using C1.Win.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.TrueDBGrid
{
	public partial class C1TrueDBGrid : C1.Win.TrueDBGrid.BaseGrid.Frame, IC1ThemeControl
	{
		/// <summary>
		/// Asks the shared helper for a coarse direction and translates it into the grid's enum;
		/// any direction not listed falls to None, which means a flat fill.
		/// </summary>
		private static GradientModeEnum AngleToGradientMode(float angle)
		{
			switch (C1.Win.Themes.Shared.Utils.Utils.AngleToGradientMode(angle))
			{
				case GradientMode.DiagonalDown:
					return GradientModeEnum.ForwardDiagonal;
				case GradientMode.DiagonalUp:
					return GradientModeEnum.BackwardDiagonal;
				case GradientMode.Horizontal:
					return GradientModeEnum.Horizontal;
				case GradientMode.Vertical:
					return GradientModeEnum.Vertical;
				default:
					return GradientModeEnum.None;
			}
		}

		/// <summary>
		/// The path must end with a backslash because key names are appended directly, e.g.
		/// "C1TrueDBGrid\\Styles\\Heading\\" + "Font". The style is reset first so values from an
		/// earlier theme do not survive for keys the new theme lacks.
		/// </summary>
		internal static void ApplyStyle(C1ThemeProxy tp, Style style, string path)
		{
			style.Reset();

			// The background brush type decides how BackColor, BackColor2 and GradientMode are
			// filled; only two-color gradients carry over fully.
			ThemeBrushBase brush = ThemeBrushHelper.CreateThemeBrush(tp, path + "Background", null);
			if (brush is ThemeSolidBrush)
			{
				style.BackColor = ((ThemeSolidBrush)brush).Color;
				style.GradientMode = GradientModeEnum.None;
			}
			else if (brush is ThemeTwoColorLinearBrush)
			{
				ThemeTwoColorLinearBrush linearBrush = (ThemeTwoColorLinearBrush)brush;
				style.GammaCorrection = linearBrush.GammaCorrection;
				style.GradientMode = AngleToGradientMode(linearBrush.Angle);
				style.BackColor = linearBrush.StartColor;
				style.BackColor2 = linearBrush.EndColor;
			}
			else if (brush is ThemeMultiColorLinearBrush)
			{
				ThemeMultiColorLinearBrush linearBrush = (ThemeMultiColorLinearBrush)brush;
				style.GammaCorrection = linearBrush.GammaCorrection;
				style.GradientMode = AngleToGradientMode(linearBrush.Angle);
				// A multi-stop gradient keeps only its first and last stops, so stops red, white,
				// blue become BackColor red and BackColor2 blue, with the white middle dropped.
				style.BackColor = linearBrush.InterpolationColors.Colors[0];
				style.BackColor2 = linearBrush.InterpolationColors.Colors[linearBrush.InterpolationColors.Colors.Length - 1];
			}
			else if (brush is ThemeTwoColorRadialBrush)
			{
				// Radial gradients have no grid equivalent and are flattened to a solid center
				// color.
				ThemeTwoColorRadialBrush radialBrush = (ThemeTwoColorRadialBrush)brush;
				style.GradientMode = GradientModeEnum.None;
				style.BackColor = radialBrush.CenterColor;
			}
			else if (brush is ThemeMultiColorRadialBrush)
			{
				ThemeMultiColorRadialBrush radialBrush = (ThemeMultiColorRadialBrush)brush;
				style.GradientMode = GradientModeEnum.None;
				// The first interpolation stop is used as the solid color.
				style.BackColor = radialBrush.InterpolationColors.Colors[0];
			}
			else
			{
				// Any other or missing brush gives a plain white background.
				style.GradientMode = GradientModeEnum.None;
				style.BackColor = Color.White;
			}

			// Older theme formats keep the image and its scaling under Background; newer ones
			// store the image at BackImage and the draw mode as an enum value.
			if (tp.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
			{
				if (tp.HasValue(path + "Background\\BackgroundImage"))
				{
					style.BackgroundImage = tp.GetImage(path + "Background\\BackgroundImage");
				}
				if (tp.HasValue(path + "Background\\BackImageScaling"))
				{
					switch (tp.GetEnum(path + "Background\\BackImageScaling"))
					{
						// "Scale" and any unrecognized string both map to Center.
						case "Scale":
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;
							break;
						case "Stretch":
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Stretch;
							break;
						case "Tile":
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Tile;
							break;
						case "Fill":
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Fill;
							break;
						default:
							style.BackgroundPictureDrawMode = BackgroundPictureDrawModeEnum.Center;
							break;
					}
				}
			}
			else
			{
				if (tp.HasValue(path + "BackImage"))
				{
					style.BackgroundImage = tp.GetImage(path + "BackImage");
				}
				if (tp.HasValue(path + "Background\\BackImageDrawMode"))
				{
					style.BackgroundPictureDrawMode = tp.GetEnum(path + "Background\\BackImageDrawMode", BackgroundPictureDrawModeEnum.Center);
				}
			}

			// BorderType is always assigned, defaulting to None when absent, while color and
			// widths change only when their keys exist.
			style.Borders.BorderType = tp.GetEnum(path + "Borders\\BorderType", BorderTypeEnum.None);
			if (tp.HasValue(path + "Borders\\Color"))
			{
				style.Borders.Color = tp.GetColor(path + "Borders\\Color");
			}
			if (tp.HasValue(path + "Borders\\Left")) { style.Borders.Left = tp.GetInt(path + "Borders\\Left"); }
			if (tp.HasValue(path + "Borders\\Top")) { style.Borders.Top = tp.GetInt(path + "Borders\\Top"); }
			if (tp.HasValue(path + "Borders\\Right")) { style.Borders.Right = tp.GetInt(path + "Borders\\Right"); }
			if (tp.HasValue(path + "Borders\\Bottom")) { style.Borders.Bottom = tp.GetInt(path + "Borders\\Bottom"); }

			if (tp.HasValue(path + "Font"))
			{
				style.Font = tp.GetFont(path + "Font");
			}
			if (tp.HasValue(path + "ForeColor"))
			{
				style.ForeColor = tp.GetColor(path + "ForeColor");
			}
			if (tp.HasValue(path + "ForegroundImage"))
			{
				style.ForegroundImage = tp.GetImage(path + "ForegroundImage");
			}
			if (tp.HasValue(path + "ForegroundPicturePosition"))
			{
				style.ForeGroundPicturePosition = tp.GetEnum(path + "ForegroundPicturePosition", ForeGroundPicturePositionEnum.LeftOfText);
			}
			if (tp.HasValue(path + "HorizontalAlignment"))
			{
				style.HorizontalAlignment = tp.GetEnum(path + "HorizontalAlignment", AlignHorzEnum.General);
			}
			if (tp.HasValue(path + "VerticalAlignment"))
			{
				style.VerticalAlignment = tp.GetEnum(path + "VerticalAlignment", AlignVertEnum.Top);
			}

			// Padding from the theme is clamped so negative values become 0; a theme value of -3
			// gives 0.
			if (tp.HasValue(path + "Padding\\Left")) { style.Padding.Left = Math.Max(0, tp.GetInt(path + "Padding\\Left")); }
			if (tp.HasValue(path + "Padding\\Top")) { style.Padding.Top = Math.Max(0, tp.GetInt(path + "Padding\\Top")); }
			if (tp.HasValue(path + "Padding\\Right")) { style.Padding.Right = Math.Max(0, tp.GetInt(path + "Padding\\Right")); }
			if (tp.HasValue(path + "Padding\\Bottom")) { style.Padding.Bottom = Math.Max(0, tp.GetInt(path + "Padding\\Bottom")); }

			if (tp.HasValue(path + "Trimming"))
			{
				style.Trimming = tp.GetEnum(path + "Trimming", StringTrimming.None);
			}
			// When both WrapText and Wrap are present, Wrap wins because it is applied last.
			if (tp.HasValue(path + "WrapText"))
			{
				style.Wrap = tp.GetBool(path + "WrapText") ? TextWrapping.WrapWord : TextWrapping.NoWrap;
			}
			if (tp.HasValue(path + "Wrap"))
			{
				style.Wrap = tp.GetEnum(path + "Wrap", TextWrapping.NoWrap);
			}
		}

		/// <summary>
		/// Light gray back color used when no theme is set.
		/// </summary>
		private void SetDefaultBackColor()
		{
			BackColor = Color.FromArgb(240,240,240);
		}

		#region IC1ThemeControl
		/// <summary>
		/// Holds the proxy for the current theme, or null after a null theme.
		/// </summary>
		internal C1ThemeProxy ThemeProxy { get; set; }
		internal object Theme { get; private set; }

		/// <summary>
		/// Font is reset only while it still equals the font the theme assigned, so a font set by
		/// the user after theming is kept; the remembered theme font is cleared either way.
		/// </summary>
		private void ResetThemedFont()
		{
			if (object.Equals(Font, _themedFont))
				ResetFont();

			_themedFont = null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// Stored before the branch, so a null theme is recorded as well.
			Theme = theme;

			if (theme == null)
			{
				ThemeProxy = null;

				ResetThemedFont();

				// Each style is reset, then the styles that need non-empty defaults get them
				// explicitly below.
				Style.Reset();

				EditorStyle.Reset();
				EvenRowStyle.Reset();
				FilterBarStyle.Reset();
				FilterWatermarkStyle.Reset();
				FooterStyle.Reset();

				GroupStyle.Reset();
				// With no theme, group rows get no border.
				GroupStyle.Borders.BorderType = BorderTypeEnum.None;

				HeadingStyle.Reset();
				HeadingStyle.BackColor = SystemColors.Control;
				HeadingStyle.Borders.Left = 0;
				HeadingStyle.Borders.Top = 0;
				HeadingStyle.Borders.Bottom = 1;
				HeadingStyle.Borders.Right = 1;
				HeadingStyle.Borders.Color = SystemColors.ControlDark;
				HeadingStyle.Borders.BorderType = BorderTypeEnum.Flat;

				HighLightRowStyle.Reset();
				HighLightRowStyle.BackColor = SystemColors.Highlight;
				InactiveStyle.Reset();
				OddRowStyle.Reset();
				RecordSelectorStyle.Reset();
				SelectedStyle.Reset();
				SelectedStyle.BackColor = SystemColors.Highlight;
				SelectedStyle.ForeColor = SystemColors.HighlightText;

				// Row and column selectors keep only right and bottom flat borders.
				RowSelectorStyle.Reset();
				RowSelectorStyle.Borders.BorderType = BorderTypeEnum.Flat;
				RowSelectorStyle.Borders.Left = 0;
				RowSelectorStyle.Borders.Top = 0;

				ColumnSelectorStyle.Reset();
				ColumnSelectorStyle.Borders.BorderType = BorderTypeEnum.Flat;
				ColumnSelectorStyle.Borders.Left = 0;
				ColumnSelectorStyle.Borders.Top = 0;

				HeadingHotStyle.Reset();

				HeadingStyle.BackColor = SystemColors.Control;
				HeadingStyle.Borders.Left = 0;
				HeadingStyle.Borders.Top = 0;
				HeadingStyle.Borders.Bottom = 1;
				HeadingStyle.Borders.Right = 1;
				HeadingStyle.Borders.Color = SystemColors.ControlDark;
				HeadingStyle.Borders.BorderType = BorderTypeEnum.Flat;

				ResetColumnsStyles();
				SetDefaultBackColor();
				ForeColor = SystemColors.ControlText;
				BorderColor = SystemColors.WindowFrame;
				CollapseColor = Color.Black;
				ExpandColor = Color.Black;

				RowDivider.Style = LineStyleEnum.Single;
				RowDivider.Color = Color.DarkGray;
				RowSubDividerColor = Color.DarkGray;

				// Heights are recomputed before ComputeViewSize, which then works from the updated
				// sizes.
				UpdateRowHeight();
				UpdateHeadingHeight();
				UpdateFooterHeight();
				UpdateCaptionHeight();

				ComputeViewSize();

				return;
			}

			// A fresh proxy wraps the new theme and is kept for later lookups.
			C1ThemeProxy tp = new C1ThemeProxy(Theme);
			ThemeProxy = tp;

			LoadCommonProperties(tp);
			// The expression editor receives the raw theme object, not the proxy.
			ExpressionEditorThemeChanged(theme);
			// Column styles are reset after the named styles are loaded.
			ResetColumnsStyles();

			UpdateRowHeight();
			UpdateHeadingHeight();
			UpdateFooterHeight();
			UpdateCaptionHeight();

			ComputeViewSize();
		}

		private void LoadCommonProperties(C1ThemeProxy tp)
		{
			// Missing keys fall back to system colors here, except BorderColor, which keeps its
			// current value.
			Color controlColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor", SystemColors.Control);
			try
			{
				BackColor = controlColor;
			}
			catch (ArgumentException)
			{
				// WinForms controls throw ArgumentException for translucent back colors unless
				// they support them, so the same color is retried with alpha forced to 255.
				BackColor = Color.FromArgb(255, controlColor);
			}
			BorderColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\BorderColor", BorderColor);
			ForeColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor", SystemColors.ControlText);
			// Font and _themedFont are set in one statement so ResetThemedFont can later recognize
			// the theme's font; without the key, any earlier theme font is undone.
			if (tp.HasValue("C1TrueDBGrid\\Styles\\Normal\\Font"))
				Font = _themedFont = tp.GetFont("C1TrueDBGrid\\Styles\\Normal\\Font");
			else ResetThemedFont();
			CollapseColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\CollapseColor", Color.Black);
			ExpandColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\ExpandColor", Color.Black);

			RowDivider.Style = tp.GetEnum("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Style", LineStyleEnum.Single);
			RowDivider.Color = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Color", Color.DarkGray);
			RowSubDividerColor = tp.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\SubDividerColor", Color.DarkGray);

			// Row indicator pictures are read for every theme, with no HasValue check.
			PictureAddnewRow = tp.GetImage("C1TrueDBGrid\\Pictures\\AddnewRow");
			PictureCurrentRow = tp.GetImage("C1TrueDBGrid\\Pictures\\CurrentRow");
			PictureFilterBar = tp.GetImage("C1TrueDBGrid\\Pictures\\FilterBar");
			PictureFooterRow = tp.GetImage("C1TrueDBGrid\\Pictures\\FooterRow");
			PictureHeaderRow = tp.GetImage("C1TrueDBGrid\\Pictures\\HeaderRow");
			PictureModifiedRow = tp.GetImage("C1TrueDBGrid\\Pictures\\ModifiedRow");
			PictureStandardRow = tp.GetImage("C1TrueDBGrid\\Pictures\\StandardRow");

			// Each call resets its own style before loading, so the order of these calls does not
			// affect the result.
			ApplyStyle(tp, Style, "C1TrueDBGrid\\Styles\\Normal\\");
			ApplyStyle(tp, EditorStyle, "C1TrueDBGrid\\Styles\\Editor\\");
			ApplyStyle(tp, EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
			ApplyStyle(tp, FilterBarStyle, "C1TrueDBGrid\\Styles\\FilterBar\\");
			ApplyStyle(tp, FilterWatermarkStyle, "C1TrueDBGrid\\Styles\\FilterWatermark\\");
			ApplyStyle(tp, FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
			ApplyStyle(tp, GroupStyle, "C1TrueDBGrid\\Styles\\Group\\");
			ApplyStyle(tp, HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
			ApplyStyle(tp, HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
			ApplyStyle(tp, InactiveStyle, "C1TrueDBGrid\\Styles\\Inactive\\");
			ApplyStyle(tp, OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
			ApplyStyle(tp, RecordSelectorStyle, "C1TrueDBGrid\\Styles\\RecordSelector\\");
			ApplyStyle(tp, SelectedStyle, "C1TrueDBGrid\\Styles\\Selected\\");
			ApplyStyle(tp, RowSelectorStyle, "C1TrueDBGrid\\Styles\\RowSelector\\");
			ApplyStyle(tp, ColumnSelectorStyle, "C1TrueDBGrid\\Styles\\ColumnSelector\\");
			ApplyStyle(tp, HeadingHotStyle, "C1TrueDBGrid\\Styles\\HeadingHot\\");
		}
		#endregion IC1ThemeControl
	}
}
