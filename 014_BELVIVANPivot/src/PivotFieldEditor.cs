using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation; 

#if !WPF
#endif


using C1.PivotEngine;
using C1.PivotEngine.Internal;

#if FLEXPIVOT
using C1.FlexPivot;
#endif

using BELVIVAN.Input;
using BELVIVAN.TabControl;
using Rct = System.Windows.Rect;
using Bl = BELVIVAN.Pivot.Resources.Resources;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Defines a control that allows the user to edit the settings of one PivotField object within the PivotEngine.
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "FilterEditor", Type = typeof(PivotFilterEditor))]
    [TemplatePart(Name = "ListShowAs", Type = typeof(ListBox))]
    [TemplatePart(Name = "FormatEditor", Type = typeof(C1FormatEditor))]
    [TemplatePart(Name = "CmbWeight", Type = typeof(C1ComboBox))]
    [TemplatePart(Name = "Tab", Type = typeof(C1TabControl))]
    [TemplatePart(Name = "TabFormat", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "TabFilter", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "TabShowAs", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "ListSubtotal", Type = typeof(ListBox))]
    [TemplatePart(Name = "BtnOk", Type = typeof(Button))]
    [TemplatePart(Name = "BtnCancel", Type = typeof(Button))]
    [TemplatePart(Name = "DisplayStyleEditor", Type = typeof(FieldStyleEditor))]
    [TemplatePart(Name = "HighStyleEditor", Type = typeof(ConditionalFieldStyleEditor))]
    [TemplatePart(Name = "LowStyleEditor", Type = typeof(ConditionalFieldStyleEditor))]
    [TemplatePart(Name = "CaptionBox", Type = typeof(TextBox))]
    public partial class PivotFieldEditor : Control
    {
        #region fields
        
        PivotField _field;
        Dictionary<string, Subtotal> _subtotals = new Dictionary<string, Subtotal>();
        Dictionary<string, ShowAs> _showAs = new Dictionary<string, ShowAs>();
        string _txtSubtotals;
        string _txtNone;

        Grid _elementRoot;
        PivotFilterEditor _elementFilterEditor;
        ListBox _elementListShowAs;
        C1FormatEditor _elementFormatEditor;
        C1ComboBox _elementCmbWeight;
        C1TabControl _elementTab;
        C1TabItem _elementTabFormat;
        C1TabItem _elementTabFilter;
        C1TabItem _elementTabShowAs;
        ListBox _elementListSubtotal;
        Button _elementBtnOk;
        Button _elementBtnCancel;
        FieldStyleEditor _elementDisplayStyleEditor;
        ConditionalFieldStyleEditor _elementHighStyleEditor;
        ConditionalFieldStyleEditor _elementLowStyleEditor;
        TextBox _elementCaptionBox;
        #endregion        

        #region ctor

        static PivotFieldEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PivotFieldEditor), new FrameworkPropertyMetadata(typeof(PivotFieldEditor)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotFieldEditor"/> class.
        /// </summary>
        public PivotFieldEditor()
        {
            Theme = Core.ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(PivotFieldEditor), this);
        }

        /// <summary>
        /// Obsolete. Use <see cref="PivotFieldEditor(PivotField)"/>.
        /// </summary>
        /// <param name="field"></param>
        [Obsolete("Please PivotFieldEditor(PivotField field) instead.")]
        public PivotFieldEditor(C1.FlexPivot.C1FlexPivotField field) : this(new C1.PivotEngine.PivotField(field))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotFieldEditor"/> class for the given field.
        /// </summary>
        /// <param name="field"></param>
        public PivotFieldEditor(PivotField field) : this()
        {
            _field = field;
            this.Initialize();
        }
        #endregion

        private void Initialize()
        {
            if (_elementFilterEditor != null)
            {
                _elementFilterEditor.Filter = _field.Filter.Clone();
                bool isRowOrColumnField = _field.PivotEngine.RowFields.Contains(_field) || _field.PivotEngine.ColumnFields.Contains(_field);
                TypeCode fieldTypeCode = Util.GetTypeCode(_field.Type);
                //Format tab
                if (Types.IsNumeric(_field.Type) || (fieldTypeCode == TypeCode.DateTime || (fieldTypeCode == TypeCode.String && isRowOrColumnField)))
                {
                    if (_field.Type.BaseType != typeof(Enum))  //no date type for enums, display all numbers
                    {
                        _elementFormatEditor.TypeCode = fieldTypeCode;
                        _elementFormatEditor.CanRange = isRowOrColumnField;
                        _elementFormatEditor.Format = _field.Format;
                        _elementFormatEditor.FiscalYearFirstMonth = _field.Range.FiscalYearFirstMonth;
                        _elementFormatEditor.FiscalYearShift = _field.Range.FiscalYearShift;
                        _elementFormatEditor.RangeType = _field.Range.RangeType;
                        _elementFormatEditor.RangeStep = _field.Range.NumericStep;
                    }
                    else
                    {
                        _elementTab.Items.Remove(_elementTabFormat);
                    }
                }
                else
                {
                    _elementTab.Items.Remove(_elementTabFormat);
                }

                //Showas tab
                if (Types.IsNumeric(_field.Type) && _field.Lookup == null)
                {
                    string[] values = Bl.ShowAsValues.Split(new [] { '\n' }); 
                    foreach (ShowAs value in Enum.GetValues(typeof(ShowAs)))
                    {
                        string key = values[(int)value].Trim();
                        _showAs[key] = value;
                    }

                    _elementListShowAs.Items.Clear();
                    foreach (var name in _showAs.Keys)
                    {
                        _elementListShowAs.Items.Add(name);
                        if (_showAs[name] == _field.ShowAs)
                        {
                            _elementListShowAs.SelectedItem = name;
                        }
                    }
                    _elementListShowAs.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(_elementShowAsEditor_SelectionChanged);
                }
                else
                {
                    _elementTab.Items.Remove(_elementTabShowAs);
                }

                string[] _txtAry = _txtSubtotals.Split('|');

                if (Types.IsNumeric(_field.Type) && _field.Type.BaseType != typeof(Enum))
                {
                    foreach (Subtotal value in Util.GetEnumValues(typeof(Subtotal)))
                    {
                        string key = _txtAry[(int)value].Trim();
                        _subtotals[key] = value;
                    }
                }
                else
                {
                    Subtotal value = Subtotal.Count; 
                    string key = _txtAry[(int)value].Trim(); 
                    _subtotals[key] = value; 
                }

                _elementListSubtotal.Items.Clear();
                foreach (var name in _subtotals.Keys)
                {
                    _elementListSubtotal.Items.Add(name);
                    if (_subtotals[name] == _field.Subtotal)
                    {
                        _elementListSubtotal.SelectedItem = name;
                    }
                }
                var sourceC1pivotEngine = _field.PivotEngine;
                if (sourceC1pivotEngine != null && sourceC1pivotEngine.isCubeConnected)
                {
                    this._elementListSubtotal.IsEnabled = false;
                }

                _elementCmbWeight.Items.Clear();
                _elementCmbWeight.Items.Add(new KeyValuePair<string, string>(_txtNone, _txtNone));
                _elementCmbWeight.SelectedIndex = 0;
                foreach (PivotField f in _field.PivotEngine.Fields)
                {
                    if (f != _field && Types.IsNumeric(f.Type))
                    {
                        _elementCmbWeight.Items.Add(new KeyValuePair<string, string>(f.Name, f.Caption));
                        if (_field.WeightField == f)
                        {
                            _elementCmbWeight.SelectedIndex = _elementCmbWeight.Items.Count - 1;
                        }
                    }
                }

                _elementCaptionBox.Text = _field.GetCaption();

                _elementDisplayStyleEditor.GetValues(_field.Style);
                _elementHighStyleEditor.GetValues(_field.StyleHigh);
                _elementLowStyleEditor.GetValues(_field.StyleLow);
            }
        }

        void _elementShowAsEditor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowAs value;
            if (_elementListShowAs.SelectedItem != null && _showAs.TryGetValue(_elementListShowAs.SelectedItem.ToString(), out value))
            {
                switch (value)
                {
                    case ShowAs.NoCalculation:
                    case ShowAs.DiffRow:
                    case ShowAs.DiffCol:
                    case ShowAs.RunTot:
                        _elementFormatEditor.Format = "n0";
                        break;
                    case ShowAs.DiffRowPct:
                    case ShowAs.DiffColPct:
                    case ShowAs.PctGrand:
                    case ShowAs.PctRow:
                    case ShowAs.PctCol:
                    case ShowAs.RunTotPct:
                        _elementFormatEditor.Format = "p0";
                        break;
                }
            }
        }

        void _btnOK_Click(object sender, RoutedEventArgs e)
        {
            var win = Util.FindAncestorOrSelf<Window>(sender as FrameworkElement);
            win.Close();
            var sourcePivotEngine = _field.PivotEngine;
            sourcePivotEngine.BeginUpdate();
            _field.Filter.Copy(_elementFilterEditor.Filter);
            ShowAs showAs;
            if (_elementListShowAs.SelectedItem != null && _showAs.TryGetValue(_elementListShowAs.SelectedItem.ToString(), out showAs))
            {
                _field.ShowAs = showAs;
            }
            _field.Format = _elementFormatEditor.Format;
            _field.Range.FiscalYearFirstMonth = _elementFormatEditor.FiscalYearFirstMonth;
            _field.Range.FiscalYearShift = _elementFormatEditor.FiscalYearShift;
            _field.Range.NumericStep = _elementFormatEditor.RangeStep;
            _field.Range.RangeType = _elementFormatEditor.RangeType;
            Subtotal subtotal;
            if (_elementListSubtotal.SelectedItem != null && _subtotals.TryGetValue(_elementListSubtotal.SelectedItem.ToString(), out subtotal))
            {
                _field.Subtotal = subtotal;
            }

            int fidx = sourcePivotEngine.Fields.IndexOf(_elementCmbWeight.SelectedValue?.ToString());
            _field.WeightField = fidx > -1 ? sourcePivotEngine.Fields[fidx] : null;

            string caption = _elementCaptionBox.Text;
            _field.Caption = !string.IsNullOrEmpty(caption) && caption != _field.Name ? caption : null;
            _elementDisplayStyleEditor.ApplyValues(_field.Style);
            _elementHighStyleEditor.ApplyValues(_field.StyleHigh);
            _elementLowStyleEditor.ApplyValues(_field.StyleLow);
            sourcePivotEngine.EndUpdate();
        }

        void _btnCancel_Click(object sender, RoutedEventArgs e)
        {
            var win = Util.FindAncestorOrSelf<Window>(sender as FrameworkElement);
            win.Close();
        }

    }
}
