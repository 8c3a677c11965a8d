/*
 * Describes a themed look (background, border and text colors, and uniform padding and margins)
 * and copies it onto a Style through ApplyToStyle. It can hold nested templates for the hot,
 * pressed, hot-pressed and disabled states, and each of these is itself a StyleTemplate. All
 * values are set by the constructor and have private setters.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.Themes
{
	partial class StyleTemplate
	{
		BackgroundBrushProvider _background;

		public StyleTemplate(BackgroundBrushProvider bbp, Color borderColor, Color foreColor, int padding, int margins, StyleTemplate hot = null, StyleTemplate pressed = null, StyleTemplate hotPressed = null, StyleTemplate disabled = null)
		{
			Background = bbp;
			BorderColor = borderColor;
			ForeColor = foreColor;
			Padding = padding;
			Margins = margins;
			Hot = hot;
			Pressed = pressed;
			HotPressed = hotPressed;
			Disabled = disabled;
		}

		/// <summary>
		/// The getter returns what Clone gives rather than the stored provider, or null when no
		/// background was set.
		/// </summary>
		public BackgroundBrushProvider Background
		{
			get
			{
				if (_background != null)
				{
					return _background.Clone();
				}
				return null;
			}
			set { _background = value; }
		}
		public Color BackColor
		{
			get
			{
				// This is useful only for controls (see AssignStyle in BaseControl).
				if (Background == null)
				{
					return Color.Transparent;
				}
				else
				{
					return Background.BackColor;
				}
			}
		}
		public Color BorderColor { get; private set; }
		public Color ForeColor { get; private set; }
		public int Padding { get; private set; }
		public int Margins { get; private set; }
		public StyleTemplate Hot { get; private set; }
		public StyleTemplate Pressed { get; private set; }
		public StyleTemplate HotPressed { get; private set; }
		public StyleTemplate Disabled { get; private set; }

		/// <summary>
		/// A nested state is written only when its flag is true and the template has that state. An
		/// existing state style on the target is reused; otherwise a new Style is created. The
		/// nested call passes no flags, so only one level of states is applied.
		/// </summary>
		public void ApplyToStyle(Style style, bool applyHot = false, bool applyPressed = false, bool applyHotPressed = false, bool applyDisabled = false)
		{
			ApplyBackground(style, Background);
			style.BorderColor = BorderColor;
			style.ForeColor = ForeColor;
			style.Padding = Padding;
			style.Margins = Margins;

			if (applyHot && Hot != null)
			{
				if (style.Hot == null)
				{
					style.Hot = new Style();
				}
				Hot.ApplyToStyle(style.Hot);
			}
			if (applyPressed && Pressed != null)
			{
				if (style.Pressed == null)
				{
					style.Pressed = new Style();
				}
				Pressed.ApplyToStyle(style.Pressed);
			}
			if (applyHotPressed && HotPressed != null)
			{
				if (style.HotPressed == null)
				{
					style.HotPressed = new Style();
				}
				HotPressed.ApplyToStyle(style.HotPressed);
			}
			if (applyDisabled && Disabled != null)
			{
				if (style.Disabled == null)
				{
					style.Disabled = new Style();
				}
				Disabled.ApplyToStyle(style.Disabled);
			}
		}
		/// <summary>
		/// Does nothing for a null style. A null provider sets only BackColor to Transparent and
		/// leaves the brush and gradient fields as they were.
		/// </summary>
		public static void ApplyBackground(Style style, BackgroundBrushProvider bbp)
		{
			if (style != null)
			{
				if (bbp != null)
				{
					style.BackColor = bbp.BackColor;
					style.GradientBlend = bbp.Blend;
					style.BackBrush = bbp.Brush;
					style.GradientCenter = bbp.Center;
					style.GammaCorrection = bbp.GammaCorrection;
					style.BackColor2 = bbp.GradientColor;
					style.GradientMode = bbp.GradientMode;
					style.GradientInterpolationColors = bbp.InterpolationColors;
				}
				else
				{
					style.BackColor = Color.Transparent;
				}
			}
		}
	}
}
