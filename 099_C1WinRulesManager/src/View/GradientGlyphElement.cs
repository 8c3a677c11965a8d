/*
 * A toggle button whose inner icon area is painted as a vertical gradient from the current state's
 * foreground color to transparent, with a one-pixel border in the same color. ApplyStyle caches
 * the theme's image-button style. On each style update for the Icon child, GetActualStyle picks
 * the state style from the hot and pressed flags, and SetGradient writes that state's colors onto
 * the dynamic style.
 */
using System.Drawing;
using C1.Framework;
using C1.Serializer;
using C1.Win.Themes;
using C1.Win.RulesManager.Styles;


namespace C1.Win.RulesManager.View
{
    internal class GradientGlyphElement : BaseButtonElement
    {
        Brush _borderBrush;
        /// <summary>
        /// The cached clickable style; null until ApplyStyle receives a non-null theme.
        /// </summary>
        ClickableElementStyle _theme;

        public GradientGlyphElement()
            : base(ButtonType.Toggle, null)
        {
            Icon = new Element();
            Icon.Style = new Style(Icon);
            Icon.Style.Name = "Icon";
            Icon.Style.Margins = Util.HighDpi.Scale(5, 5, 5, 5);
            Icon.Size = Util.HighDpi.GetSize(24);

            Children.Add(Icon);
        }

        /// <summary>
        /// Only one border brush is owned at a time: the previous one is disposed before a new one
        /// replaces it, and an existing brush provider is reused.
        /// </summary>
        private void SetGradient(DynamicStyle ds, StateElementStyle src)
        {
            // With no theme cached yet, the dynamic style is left unchanged.
            if (src == null)
                return;

            ds.Border = Util.HighDpi.Scale(1);
            if (_borderBrush != null)
                _borderBrush.Dispose();
            ds.BorderBrush = _borderBrush = new SolidBrush(src.ForeColor);
            BackgroundBrushProvider provider = ds.BackBrushProvider as BackgroundBrushProvider;
            if (provider == null)
                ds.BackBrushProvider = provider = new BackgroundBrushProvider();

            provider.GradientMode = C1.Win.Themes.Shared.GradientMode.Vertical;
            provider.BackColor = src.ForeColor;
            provider.GradientColor = Color.Transparent;
        }

        StateElementStyle GetActualStyle()
        {
            if (_theme == null)
                return null;

            // Hot without pressed gives Hot, hot and pressed gives HotPressed, pressed alone gives
            // Pressed, and neither gives Default.
            if (this.IsHot)
            {
                if (!this.IsPressed)
                    return _theme.Hot;
                return _theme.HotPressed;
            }
            if (this.IsPressed)
                return _theme.Pressed;
            return _theme.Default;
        }

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);
            // The cast requires the image-button style to be a ClickableElementStyle; a null theme
            // keeps the previously cached style.
            if (theme != null)
                _theme = (ClickableElementStyle)GetBaseStyle(theme);
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            // Only the Icon child gets the gradient; every other target goes to the base update.
            if (targetElement == this.Icon)
            {
                SetGradient(ds, this.GetActualStyle());
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        internal Element Icon
        {
            get;
            private set;
        }

        public override bool IsEnabled
        {
            get => this.Enabled;
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.Buttons.ImageButton;
        }
    }
}
