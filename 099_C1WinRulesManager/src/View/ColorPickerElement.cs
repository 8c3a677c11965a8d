/*
 * Provides a picker button that shows a caller-supplied icon with a thin colour bar beneath it
 * showing the current Value. The drop-down pane is a ColorPanelElement hosted in a PickerForm.
 * OnValueChanged repaints the bar, and LayoutChildren stacks the bar directly under the icon.
 * Accessibility text is parsed first as a known colour name and then as an HTML colour.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Util;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Localization.Resources;
using C1.Win.RulesManager.Data;
using C1.Win.RulesManager.Styles;
using C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    internal class ColorPickerElement : BasePickerElement<Color>
    {
        private Element _colorBox;
        private IconElement _icon;

        public ColorPickerElement(C1Icon icon)
            :base(null)
        {
            Name = "Color";
            _icon = IconElement.CreateElement(icon);
            _icon.Size = HighDpi.Scale(_icon.Size);
            this.Children.Add(_icon);
            // The bar is 21×4 after scaling, with scaled horizontal margins of 2.
            _colorBox = new Element()
            { 
                Size = HighDpi.Scale(21, 4),
                Style = new C1.Framework.Style()
                {
                    Margins = new Thickness(HighDpi.Scale(2), 0)
                }
            };
            this.Children.Add(_colorBox);
        }

        protected override void OnValueChanged(object sender, EventArgs e)
        {
            base.OnValueChanged(sender, e);
            // An empty value is painted as Transparent, so the bar shows nothing.
            _colorBox.Style.BackColor = Value.IsEmpty ? Color.Transparent : Value;
            SetDirty();
        }

        protected override void LayoutChildren(Graphics g)
        {
            // Children are repositioned only while the element is marked dirty.
            if(IsDirty)
            {
                // Both children start at the same left offset, padding plus margin plus border;
                // for example, 2 + 1 + 1 puts them at x = 4.
                int left = Style.Padding.Left + Style.Margins.Left + Style.Border.Left;
                _icon.Location = new Point(left, Style.Border.Top);
                _icon.Layout(g);
                // The bar's top is set to the icon's bottom edge, so the two stack with no gap.
                _colorBox.Location = new Point(left, _icon.Top + _icon.Height);
                _colorBox.Layout(g);

                this.SizeToContent(g);
            }
        }

        protected override void AlignChildren(Graphics g)
        {
            if (HasChildren)
            {
                AlignVertically(this.Bounds, Alignment.Far);
            }
        }

        protected override string AccValue
        {
            get
            {
                return Value.ToString();
            }
            set
            {
                // A known colour name such as "Red" is used directly; any other text is tried as
                // an HTML colour such as "#FF0000".
                Color color = Color.FromName(value);
                if (!color.IsKnownColor)
                    try
                    {
                        color = ColorTranslator.FromHtml(value);
                    }
                    catch
                    {
                        // Text that ColorTranslator cannot parse becomes Color.Empty, which the
                        // bar paints as transparent.
                        color = Color.Empty;
                    }
                this.Value = color;
            }
        }

        protected override IPopupForm CreatePopupForm()
        {
            return new PickerForm(this, Pane as Element);
        }

        protected override IValuableElement<Color> CreateDropDownPane()
        {
            return new ColorPanelElement();
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.Buttons.ImageButton;
        }

    }
}
