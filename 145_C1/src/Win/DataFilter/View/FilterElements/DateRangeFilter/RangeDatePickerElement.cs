#if WIN
namespace C1.Win.DataFilter.View.FilterElements.DateRangeFilter
#else
namespace C1.Win.DataFilter.RT.View.FilterElements.DateRangeFilter
#endif
{
    using System;
    using System.Drawing;
#if WIN
    using Styles;
#else
	using C1.Win.DataFilter.RT.Styles;
#endif
    using C1.DataFilter;
    using C1.Framework;
    using C1.Win.Themes;

    internal class RangeDatePickerElement : DatePickerElement
    {
        private readonly bool _isUpper;
        private readonly C1.Win.DataFilter.DateRangeFilter _rangeFilter;

        public RangeDatePickerElement(C1.Win.DataFilter.DateRangeFilter rangeFilter, bool isUpper = false)
            : base(string.Empty)
        {
            _rangeFilter = rangeFilter;
            _isUpper = isUpper;
        }

        protected DataFilterTheme Theme
        {
            get
            {
                return ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;
            }
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            Color backColor;
            Color borderColor;
            Color innerColor;
            GetArrowStyle(targetElement, out backColor, out borderColor, out innerColor);
            if (ds.Name == "DropDownButton")
            {
                DataFilterView parent = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                ds.BackImage = parent.GetImage(Glyphs.SpinArrowDown, backColor, borderColor, innerColor);
                return true;
            }

            return base.UpdateStyle(ds, targetElement);
        }

        private void GetArrowStyle(Element arrow, out Color backColor, out Color borderColor, out Color innerColor)
        {
            Style arrowStyle;
            if (arrow.IsPressed)
            {
                arrowStyle = Theme.Editor.Arrow.Pressed.GetStyle();
            }
            else if (arrow.IsHot)
            {
                arrowStyle = Theme.Editor.Arrow.Hot.GetStyle();
            }
            else
            {
                arrowStyle = Theme.Editor.Arrow.GetStyle();
            }

            backColor = arrowStyle.BackColor;
            borderColor = arrowStyle.BorderColor;
            innerColor = arrowStyle.ForeColor;
        }

        public override void ApplyStyle(BaseStyle baseTheme)
        {
            DataFilterTheme theme = baseTheme as DataFilterTheme;

            theme.Editor.ApplyToStyle(Style);

            if (Style.Hot == null)
            {
                Style.Hot = new Style();
            }

            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);

            if (Style.Pressed == null)
            {
                Style.Pressed = new Style();
            }

            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);

            if (Style.HotPressed == null)
            {
                Style.HotPressed = new Style();
            }

            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);

            SetDirty(true);
        }

        protected override void ReapplyTheme()
        {
            this.ApplyTheme(this.Theme.GetThemeProvider());
        }

        protected override CalendarSettings GetCalendarSettings()
        {
            return _rangeFilter.CalendarSettings;
        }

        protected override DateTime GetMaxDate()
        {
            return _isUpper ? _rangeFilter.Maximum : _rangeFilter.UpperValue;
        }

        protected override DateTime GetMinDate()
        {
            return _isUpper ? _rangeFilter.LowerValue : _rangeFilter.Minimum;
        }
    }
}
