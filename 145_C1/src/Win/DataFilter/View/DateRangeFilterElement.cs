/*
 * Date range filter panel: From/To date pickers in a row above a two-thumb slider. The slider
 * works in whole days counted from filter.Minimum, where 0 is Minimum and MaxValue is the span in
 * days; GetSliderValue and GetEditorValue convert between the two. Editor edits are pushed into
 * the slider and read back. Slider drags update the editors while moving and commit to the filter
 * only in the Changed handlers. Every filter property change reruns UpdateProperties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View;
using C1.Win.DataFilter.View.FilterElements.DateRangeFilter;
using C1.Win.Themes;
using RuntimeStrings = C1.Win.DataFilter.Localization.RtStrings.RuntimeStrings;

namespace C1.Win.DataFilter.View
{
    internal class DateRangeFilterElement : ColumnPanel, IElementWithStyle, IElementWithTheme, IFocusContainer
    {
        private readonly DatePickerElement _lowerEditor;
        private readonly DatePickerElement _upperEditor;
        private readonly TextElement _lowerLabel;
        private readonly TextElement _upperLabel;
        private readonly RangeSliderElement _slider;
        private readonly RowPanel _editorsPanel;

        private readonly DateRangeFilter _filter;

        public DateRangeFilterElement(DateRangeFilter filter)
        {
            _filter = filter;
            _filter.PropertyChanged += Filter_PropertyChanged;

            Style = new Style
            {
                HorizontalAlignment = Alignment.Stretch,
                ChildSpacing = new Size(0, 6),
            };

            // Both pickers receive the filter, and the second is marked as the upper bound.
            _lowerEditor = new RangeDatePickerElement(filter) { Width = _filter.EditorWidth };
            _lowerEditor.ValueChanged += LowerEditor_ValueChanged;

            _upperEditor = new RangeDatePickerElement(filter, isUpper: true) { Width = _filter.EditorWidth };
            _upperEditor.ValueChanged += UpperEditor_ValueChanged;

            _lowerLabel = new TextElement
            {
                Style = new Style(),
                Text = RuntimeStrings.From
            };

            _upperLabel = new TextElement
            {
                Style = new Style(),
                Text = RuntimeStrings.To
            };

            _editorsPanel = new RowPanel();
            _editorsPanel.Children.Add(_lowerLabel);
            _editorsPanel.Children.Add(_lowerEditor);
            _editorsPanel.Children.Add(_upperLabel);
            _editorsPanel.Children.Add(_upperEditor);
            Children.Add(_editorsPanel);

            _slider = new RangeSliderElement(new DateThumbElement(filter), new DateThumbElement(filter, true))
            {
                Style = new Style()
            };
            _slider.UpperValueChanged += Slider_UpperValueChanged;
            _slider.LowerValueChanged += Slider_LowerValueChanged;
            _slider.UpperValueChanging += Slider_UpperValueChanging;
            _slider.LowerValueChanging += Slider_LowerValueChanging;
            Children.Add(_slider);

            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // TimeSpan.Days keeps only whole days. Example: Maximum 30 days and 12 hours after
            // Minimum gives MaxValue 30.
            _slider.MaxValue = (_filter.Maximum - _filter.Minimum).Days;
            _slider.MinValue = 0;
            _slider.Visible = _filter.SliderVisible;

            _upperEditor.Value = _filter.UpperValue;
            _lowerEditor.Value = _filter.LowerValue;

            _lowerEditor.Width = _filter.EditorWidth;
            _upperEditor.Width = _filter.EditorWidth;

            _editorsPanel.Visible = _filter.EditorsVisible;

            // Both pickers show dates using the filter's CustomFormat.
            _upperEditor.Editor.UpdateFormat(_filter.CustomFormat);
            _lowerEditor.Editor.UpdateFormat(_filter.CustomFormat);
        }

        public void ApplyStyle(BaseStyle baseTheme)
        {
            var theme = baseTheme as DataFilterTheme;
            _slider.ApplyStyle(theme);

            _lowerLabel.Style.FontPadding = true;
            _lowerLabel.Style.Padding = new Thickness(4, 2);
            _upperLabel.Style.FontPadding = true;
            _upperLabel.Style.Padding = new Thickness(4, 2);

            _lowerEditor.ApplyStyle(theme);
            _upperEditor.ApplyStyle(theme);

            _lowerLabel.SetDirty();
            _upperLabel.SetDirty();
            SetDirty();
        }

        public void ApplyTheme(BaseThemeProvider provider)
        {
            _lowerEditor.ApplyTheme(provider);
            _upperEditor.ApplyTheme(provider);
        }

        /// <summary>
        /// The time of day is dropped: a date 2 days and 18 hours after Minimum maps to 2.
        /// </summary>
        private double GetSliderValue(DateTime value) => (value - _filter.Minimum).Days;

        /// <summary>
        /// AddDays accepts fractions, so a slider value of 1.5 gives Minimum plus 36 hours.
        /// </summary>
        private DateTime GetEditorValue(double value) => _filter.Minimum.AddDays(value);

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        private void Slider_LowerValueChanging(object sender, EventArgs e)
        {
            _lowerEditor.Value = GetEditorValue(_slider.LowerValue);
        }

        private void Slider_UpperValueChanging(object sender, EventArgs e)
        {
            _upperEditor.Value = GetEditorValue(_slider.UpperValue);
        }

        /// <summary>
        /// The value makes a round trip from date to day offset and back to date. The editor
        /// therefore shows the whole-day value the slider holds, with any time of day removed. The
        /// filter itself is written only from the slider's Changed handlers.
        /// </summary>
        private void UpperEditor_ValueChanged(object sender, EventArgs e)
        {
            _slider.UpperValue = GetSliderValue(_upperEditor.Value);
            _upperEditor.Value = GetEditorValue(_slider.UpperValue);
        }

        private void LowerEditor_ValueChanged(object sender, EventArgs e)
        {
            _slider.LowerValue = GetSliderValue(_lowerEditor.Value);
            _lowerEditor.Value = GetEditorValue(_slider.LowerValue);
        }

        /// <summary>
        /// A finished drag sets the lower picker and commits the same date to the filter.
        /// </summary>
        private void Slider_LowerValueChanged(object sender, EventArgs e)
        {
            var value = GetEditorValue(_slider.LowerValue);
            _lowerEditor.Value = value;
            _filter.SetLowerValue(value, true);
        }

        private void Slider_UpperValueChanged(object sender, EventArgs e)
        {
            var value = GetEditorValue(_slider.UpperValue);
            _upperEditor.Value = value;
            _filter.SetUpperValue(value, true);
        }

        /// <summary>
        /// Only the pickers' inner editors take focus, and only while EditorsVisible is set; the
        /// slider is never in the focus list.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            var focusableElements = new List<Element>();
            if (_filter.EditorsVisible)
            {
                focusableElements.Add(_lowerEditor.Editor);
                focusableElements.Add(_upperEditor.Editor);
            }

            return focusableElements;
        }
    }

    /// <summary>
    /// The thumb reports its value as a date: Minimum plus Value days, so Value 7 means one week
    /// after Minimum.
    /// </summary>
    internal class DateThumbElement : ThumbElement
    {
        private readonly DateRangeFilter _filter;

        public DateThumbElement(DateRangeFilter filter, bool upper = false)
            : base(upper)
        {
            _filter = filter;
        }

        public override object GetThumbValue()
        {
            return _filter.Minimum.AddDays(Value);
        }
    }
}
