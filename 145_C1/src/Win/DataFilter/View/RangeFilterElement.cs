/*
 * Numeric range filter panel: From/To spin editors in a row above a two-thumb slider bounded by
 * filter.Minimum and filter.Maximum. Values are rounded to filter.Digits decimal places at each
 * hand-off between editor, slider and filter. Editor edits push the rounded value into the slider
 * and read it back. Slider drags mirror into the editors while moving and commit to the filter
 * through SetLowerValue and SetUpperValue when the change ends. Every filter property change
 * reruns UpdateProperties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View;
using C1.Win.DataFilter.View.FilterElements.RangeFilter;
using C1.Win.Themes;
using RuntimeStrings = C1.Win.DataFilter.Localization.RtStrings.RuntimeStrings;

namespace C1.Win.DataFilter.View
{
    internal class RangeFilterElement : ColumnPanel, IElementWithStyle, IFocusContainer
    {
        private EditorElement _lowerEditor;
        private EditorElement _upperEditor;
        private TextElement _lowerLabel;
        private TextElement _upperLabel;
        private RangeSliderElement _slider;
        private RowPanel _editorsPanel;

        private RangeFilter _filter;

        public RangeFilterElement(RangeFilter filter)
        {
            _filter = filter;
            _filter.PropertyChanged += Filter_PropertyChanged;

            Style = new Style
            {
                HorizontalAlignment = Alignment.Stretch,
                ChildSpacing = new Size(0, 6)
            };

            // Spin buttons start visible; UpdateProperties then sets them from EditorsType.
            _lowerEditor = new EditorElement { Width = filter.EditorWidth, ButtonsVisible = true };
            _lowerEditor.ValueChanged += LowerEditor_ValueChanged;

            _upperEditor = new EditorElement { Width = filter.EditorWidth, ButtonsVisible = true };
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

            _slider = new RangeSliderElement(new DoubleThumbElement(filter), 
                new DoubleThumbElement(filter, true))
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
            _slider.MaxValue = _filter.Maximum;
            _slider.MinValue = _filter.Minimum;
            _slider.Visible = _filter.SliderVisible;

            _upperEditor.Value = _filter.UpperValue;
            _lowerEditor.Value = _filter.LowerValue;

            _editorsPanel.Visible = _filter.EditorsVisible;

            // Both editors take the filter's Increment as their step size.
            _lowerEditor.Incriment = _filter.Increment;
            _upperEditor.Incriment = _filter.Increment;

            _lowerEditor.Width = _filter.EditorWidth;
            _upperEditor.Width = _filter.EditorWidth;

            // Hidden removes the spin buttons and SpinEditor shows them. Any other EditorsType
            // value leaves ButtonsVisible as it was.
            switch (_filter.EditorsType)
            {
                case C1.DataFilter.EditorsType.Hidden:
                    _lowerEditor.ButtonsVisible = false;
                    _upperEditor.ButtonsVisible = false;
                    break;
                case C1.DataFilter.EditorsType.SpinEditor:
                    _lowerEditor.ButtonsVisible = true;
                    _upperEditor.ButtonsVisible = true;
                    break;
            }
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

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        private void Slider_LowerValueChanging(object sender, EventArgs e)
        {
            // While a thumb moves, the editor shows the rounded value. Example: Digits 2 and
            // slider 3.14159 show 3.14.
            var value = Math.Round(_slider.LowerValue, _filter.Digits);
            _lowerEditor.Value = value;
        }

        private void Slider_UpperValueChanging(object sender, EventArgs e)
        {
            var value = Math.Round(_slider.UpperValue, _filter.Digits);
            _upperEditor.Value = value;
        }

        /// <summary>
        /// The rounded value goes into the slider and is read back, so the editor always shows what
        /// the slider holds.
        /// </summary>
        private void UpperEditor_ValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_upperEditor.Value, _filter.Digits);
            _slider.UpperValue = value;
            _upperEditor.Value = _slider.UpperValue;
        }

        private void LowerEditor_ValueChanged(object sender, EventArgs e)
        {
            double value = Math.Round(_lowerEditor.Value, _filter.Digits);
            
            _slider.LowerValue = value;

            _lowerEditor.Value = _slider.LowerValue;
        }

        /// <summary>
        /// The rounded value is written back into the slider so the thumb snaps to the shown
        /// precision. Example: slider 4.567 with Digits 1 puts 4.6 in the editor, the slider and
        /// the filter.
        /// </summary>
        private void Slider_LowerValueChanged(object sender, EventArgs e)
        {
            var value = Math.Round(_slider.LowerValue, _filter.Digits);
            _lowerEditor.Value = value;
            _slider.LowerValue = value;
            _filter.SetLowerValue(value, true);
        }

        private void Slider_UpperValueChanged(object sender, EventArgs e)
        {
            var value = Math.Round(_slider.UpperValue, _filter.Digits);
            _upperEditor.Value = value;
            _slider.UpperValue = value;
            _filter.SetUpperValue(value, true);
        }

        /// <summary>
        /// Only the editors' inner input parts take focus, and only while EditorsVisible is set.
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
    /// The thumb reports its value rounded to filter.Digits. Math.Round rounds halves to the even
    /// neighbour, so with Digits 0 a value of 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    internal class DoubleThumbElement : ThumbElement
    {
        private readonly RangeFilter _filter;

        public DoubleThumbElement(RangeFilter filter, bool upper = false)
            : base(upper)
        {
            _filter = filter;
        }

        public override object GetThumbValue()
        {
            return Math.Round(Value,_filter.Digits);
        }

    }
}
