/*
 * A button element that shows one icon, DPI-scaled, and takes its look from the theme's
 * image-button style.
 */
using C1.Framework;
using C1.Util;
using C1.Win.RulesManager.Styles;
using C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    internal class GlyphElement : BaseButtonElement
    {
        public GlyphElement(C1Icon icon, ButtonType type = ButtonType.Default) : base(type, null)
        {
            this.Icon = IconElement.CreateElement(icon);
            // The icon's size is scaled for the current DPI before it is added as a child.
            this.Icon.Size = Util.HighDpi.Scale(Icon.Size);
            this.Children.Add(Icon);
        }

        internal IconElement Icon
        {
            get;
            private set;
        }

        /// <summary>
        /// Enabled state depends only on this element's own Enabled flag.
        /// </summary>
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
