/*
 * Provides a picker button that shows an alignment icon and edits a ContentAlignment value. Its
 * drop-down pane is an AlignmentPanelElement hosted in a PickerForm. Accessibility text is the
 * enum name of the current value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Data;
using C1.Util;
using C1.Win.Themes;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
    internal class AlignmentPickerElement : BasePickerElement<ContentAlignment>
    {
        private IconElement _icon;
        public AlignmentPickerElement()
            : base(null)
        {
            this.Name = "Alignment";
            _icon = IconElement.CreateElement(ImageHolder.Instance.Align.ToC1Icon(24));
            // The icon is rescaled for the current DPI before it is added as the button's only
            // child.
            _icon.Size = HighDpi.Scale(_icon.Size);

            this.Children.Add(_icon);
        }

        protected override string AccValue
        {
            get { return Value.ToString(); }
            set
            {
                // Names and values come from the same enum in matching order, so index i pairs a
                // name with its value.
                var names = Enum.GetNames(typeof(ContentAlignment));
                var values = Enum.GetValues(typeof(ContentAlignment));
                for (int i = 0; i < names.Length; i++ )
                {
                    // Matching is exact and case-sensitive: "MiddleCenter" selects MiddleCenter,
                    // while "middlecenter" or any unknown text falls through to Value = 0.
                    if (names[i] == value)
                    {
                        Value = (ContentAlignment)values.GetValue(i);
                        return;
                    }
                }
                Value = 0;
            }
        }

        protected override IValuableElement<ContentAlignment> CreateDropDownPane()
        {
            return new AlignmentPanelElement();
        }

        protected override IPopupForm CreatePopupForm()
        {
            return new PickerForm(this, Pane as Element);
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.Buttons.ImageButton;
        }
    }
}
