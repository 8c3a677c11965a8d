// The filter editor's Top N dialog (PivotFilterEditor.ShowTopNFilter), written from its caller: no part holds it. It
// edits the Top N condition of the filter it is given (the engine's PivotFilter.TopN, TopNBottom and TopNValueField):
// top or bottom, how many values, ranked by which value field. Its parts are built in code as its content, as no part
// holds a theme template for it.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using C1.PivotEngine;
using BELVIVAN.Core;
using Bl = BELVIVAN.Pivot.Resources.Resources;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Edits the Top N condition of a <see cref="PivotFilter"/>: the first N values of the filter's field by the
    /// aggregate of a value field.
    /// </summary>
    public class TopNFilterEditor : ContentControl
    {
        private readonly ComboBox _cmbTopBottom = new ComboBox();
        private readonly TextBox _txtCount = new TextBox();
        private readonly ComboBox _cmbValueField = new ComboBox();
        private readonly Button _btnOk = new Button();
        private List<PivotField> _valueFields = new List<PivotField>();
        private bool _updating;

        /// <summary>
        /// Identifies the <see cref="Filter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyPropertyEx.Register<TopNFilterEditor, PivotFilter>("Filter", null, null, (c, o, n) => c.UpdateParts());

        /// <summary>
        /// Initializes a new instance of the <see cref="TopNFilterEditor"/> class.
        /// </summary>
        public TopNFilterEditor()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(TopNFilterEditor), this);
            _cmbTopBottom.Items.Add(Bl.ShowTop);
            _cmbTopBottom.Items.Add(Bl.ShowBottom);
            _cmbTopBottom.Margin = _txtCount.Margin = _cmbValueField.Margin = _btnOk.Margin = new Thickness(4);
            _txtCount.MinWidth = 60;
            _cmbValueField.MinWidth = 120;
            _btnOk.Content = "OK";
            _btnOk.IsDefault = true;
            _btnOk.HorizontalAlignment = HorizontalAlignment.Right;

            var row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(_cmbTopBottom);
            row.Children.Add(_txtCount);
            row.Children.Add(new TextBlock { Text = Bl.TopNValueField, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4) });
            row.Children.Add(_cmbValueField);
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(row);
            panel.Children.Add(_btnOk);
            Content = panel;

            _cmbTopBottom.SelectionChanged += (s, e) => UpdateFilter();
            _cmbValueField.SelectionChanged += (s, e) => UpdateFilter();
            _txtCount.TextChanged += (s, e) => UpdateFilter();
            _btnOk.Click += (s, e) => { var w = Util.FindAncestorOrSelf<Window>(this); if (w != null) w.DialogResult = true; };
        }

        /// <summary>
        /// Gets or sets the filter whose Top N condition is edited (the caller's copy of the field's filter).
        /// </summary>
        public PivotFilter Filter
        {
            get { return (PivotFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        // The parts show the filter's condition; a filter without one starts at the top 10 by the first value field.
        void UpdateParts()
        {
            var filter = Filter;
            if (filter == null)
            {
                return;
            }
            _updating = true;
            _valueFields = new List<PivotField>();
            _cmbValueField.Items.Clear();
            var engine = filter.Field != null ? filter.Field.PivotEngine : null;
            if (engine != null)
            {
                foreach (PivotField field in engine.ValueFields)
                {
                    _valueFields.Add(field);
                    _cmbValueField.Items.Add(field.Caption);
                }
            }
            _cmbTopBottom.SelectedIndex = filter.TopNBottom ? 1 : 0;
            _txtCount.Text = (filter.TopN > 0 ? filter.TopN : 10).ToString();
            int index = filter.TopNValueField != null ? _valueFields.IndexOf(filter.TopNValueField) : 0;
            _cmbValueField.SelectedIndex = index < _valueFields.Count ? index : -1;
            _updating = false;
            UpdateFilter();
        }

        // The parts' values into the filter; a count that is not a positive number leaves the condition as it is.
        void UpdateFilter()
        {
            var filter = Filter;
            int count;
            if (_updating || filter == null || !int.TryParse(_txtCount.Text, out count) || count < 1)
            {
                return;
            }
            filter.TopN = count;
            filter.TopNBottom = _cmbTopBottom.SelectedIndex == 1;
            filter.TopNValueField = _cmbValueField.SelectedIndex > -1 ? _valueFields[_cmbValueField.SelectedIndex] : null;
        }
    }
}
