/*
 * Shows a row of icons as one clickable drop-down item whose value is the icon list. Given icons,
 * it converts each image to a framework icon and shows it as a child. Given null, it shows a
 * monochrome placeholder icon and a centered "No" text, and Value stays null. Hover and press
 * states come from the framework helpers, and a click raises ValueChanged so an owning list can
 * select this item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
    internal class ImageItemElement : BaseRowPanel, IValuableElement<IList<C1.Framework.C1Icon>>, IStyledElement
    {
        private C1.Framework.Element _emptyIcon;

        public event EventHandler ValueChanged;

        public ImageItemElement(IList<System.Drawing.Image> icons)
        {
            if (icons != null)
            {
                // Value is created only here, so a null icon list leaves it null.
                Value = new List<C1.Framework.C1Icon>();

                foreach (var item in icons)
                {
                    Value.Add(item.ToC1Icon(C1.Framework.ShowAsMonochrome.None, C1.Framework.Stretch.None));
                }
            }

            HitTestable = true;
            IsHeightUnified = true;

            // The Hot, Pressed and HotPressed styles are created up front so that ApplyStyle can
            // set their spacing without null checks.
            Style = new C1.Framework.Style();
            Style.Hot = new C1.Framework.Style();
            Style.Pressed = new C1.Framework.Style();
            Style.HotPressed = new C1.Framework.Style();

            if (icons == null)
            {
                // Fill stretching and monochrome rendering apply only to the placeholder; real
                // icons are added with no stretching and no monochrome.
                _emptyIcon = C1.Framework.IconElement.CreateElement(Model.ImageHolder.Instance.Icon.ToC1Icon(
                    C1.Framework.ShowAsMonochrome.Always, C1.Framework.Stretch.Fill));
                _emptyIcon.Style = new C1.Framework.Style();
                Children.Add(_emptyIcon);

                var noTxt = new C1.Framework.TextElement(Localization.Strings.No)
                {
                    Style = new C1.Framework.Style { VerticalAlignment = C1.Framework.Alignment.Center, HorizontalAlignment = C1.Framework.Alignment.Center }
                };
                Children.Add(noTxt);
            }
            else
            {
                foreach (var item in Value)
                {
                    Children.Add(C1.Framework.IconElement.CreateElement(item));
                }
            }
        }

        public IList<C1.Framework.C1Icon> Value { get; set; }

        public override void ApplyStyle(C1.Win.RulesManager.Styles.RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);

            // Zero spacing in every state keeps the icons packed together whether the item is
            // hovered or pressed.
            Style.ChildSpacing = new System.Drawing.Size(0, 0);

            Style.Hot.ChildSpacing = new System.Drawing.Size(0, 0);
            Style.Pressed.ChildSpacing = new System.Drawing.Size(0, 0);
            Style.HotPressed.ChildSpacing = new System.Drawing.Size(0, 0);

            if (_emptyIcon != null)
            {
                // The placeholder exists only when no icons were given, and it takes the theme's
                // image-button foreground color.
                _emptyIcon.Style.ForeColor = theme.Buttons.ImageButton.Default.ForeColor;
            }
        }

        protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(Styles.RulesManagerStyles theme)
        {
            return theme?.DropDowns.List.Items;
        }

        public override void OnMouseEnter(EventArgs e)
        {
            this.Hot();
        }

        public override void OnMouseLeave(EventArgs e)
        {
            this.CheckHot();
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            this.HoldPress(e);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
        }

        public override void OnClick(EventArgs e)
        {
            // Selection is reported on click, not on mouse-up. The event carries no data, so
            // listeners read Value from the sender.
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        #region IStyledElement interface implementation
        C1.Framework.Style IStyledElement.Style => Style;
        bool IStyledElement.Enabled { get => Enabled; set => Enabled = value; }
        bool IStyledElement.Visible { get => Visible; set => Visible = value; }
        #endregion IStyledElement interface implementation
    }
}
