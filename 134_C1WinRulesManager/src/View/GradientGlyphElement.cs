/*
 * Toggle button whose inner 24-pixel square is drawn as a swatch: a one-pixel border plus a
 * horizontal gradient from the current state's ForeColor to transparent. ApplyStyle caches the
 * theme's image button style, and UpdateStyle rebuilds the square's style from the state chosen by
 * hot and pressed.
 */
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.RulesManager.Styles;
using C1.Win.RulesManager.Util;
using System.Drawing;

namespace C1.Win.RulesManager.View
{
    internal class GradientGlyphElement : BaseButtonElement
    {
		public GradientGlyphElement()
			: base(ButtonType.Toggle, null)
		{
			Icon = new Element();
			Icon.Style = new Style(Icon) { Name = "Icon" };
			Icon.Style.Margins = Util.HighDpi.Scale(5, 5, 5, 5);
			Icon.Size = Util.HighDpi.GetSize(24);
			Children.Add(Icon);
		}

		/// <summary>
		/// Returns unchanged when no state style is known, as happens before ApplyStyle has run
		/// with a theme. The previous border brush is disposed before a new one replaces it, and an
		/// existing BackgroundBrushProvider is reused.
		/// </summary>
		private void SetGradient(DynamicStyle ds, StateElementStyle src)
		{
			if (src == null)
				return;

			ds.Border = Util.HighDpi.Scale(1);
			if (_borderBrush != null)
			{
				_borderBrush.Dispose();
			}

			ds.BorderBrush = _borderBrush = new SolidBrush(src.ForeColor);
			if (!(ds.BackBrushProvider is BackgroundBrushProvider))
				ds.BackBrushProvider = new BackgroundBrushProvider();
			var provider = (BackgroundBrushProvider)ds.BackBrushProvider;
			provider.GradientMode = GradientMode.Horizontal;
			provider.BackColor = src.ForeColor;
			provider.GradientColor = Color.Transparent;
		}

		/// <summary>
		/// Hot and pressed together pick HotPressed, hot alone picks Hot, pressed alone picks
		/// Pressed, and neither picks Default. Returns null when no theme is cached.
		/// </summary>
		private StateElementStyle GetActualStyle()
		{
			StateElementStyle style;
			if (_theme != null)
			{
				if (IsHot)
				{
					if (IsPressed)
					{
						style = _theme.HotPressed;
					}
					else
					{
						style = _theme.Hot;
					}
				}
				else
				{
					if (IsPressed)
					{
						style = _theme.Pressed;
					}
					else
					{
						style = _theme.Default;
					}
				}
				return style;
			}
			return null;
		}

		public override void ApplyStyle(RulesManagerStyles theme)
		{
			base.ApplyStyle(theme);

			if (theme != null)
			{
				_theme = (ClickableElementStyle)GetBaseStyle(theme);
			}
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
		{
			// Only the Icon element gets the generated style. It reports handled even when
			// SetGradient changed nothing.
			if (targetElement == Icon)
			{
				SetGradient(ds, GetActualStyle());
				return true;
			}
			else
			{
				return base.UpdateStyle(ds, targetElement);
			}
		}


		internal Element Icon { get; private set; }
		private Brush _borderBrush;
		private ClickableElementStyle _theme;
        public override bool IsEnabled
        {
            get
            {
				return Enabled;
            }
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
		{
			if (theme != null)
				return theme.Buttons.ImageButton;
			return null;
		}
    }
}
