/*
 * Edits a PivotFilter made of two conditions joined by And or Or, inside a Window whose
 * DialogResult the OK and Cancel buttons set. Each user action writes straight into the Filter
 * object. Choosing an operator sets that condition's Operator. Leaving a parameter box converts
 * its text to the field's type and stores it. Clicking a radio button sets AndConditions. The OK
 * and Cancel buttons copy and restore nothing; they only set DialogResult. Filter may be set
 * before or after the template is applied, because both OnFilterChanged and InitializeUI call
 * Initialize, which waits until the parts and a filter are both present. Operator labels come from
 * a '|'-separated resource string indexed by ConditionOperator value.
 */
using C1.CodeGeneration;
using C1.PivotEngine;
using BELVIVAN.Core;
using BELVIVAN.Input;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Timers;
using System.Windows.Controls.Primitives;
using BELVIVAN.Pivot;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Provides a UI for editing custom filters.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "Root", Type = typeof(Grid))]
    [C1TemplatePart(Name = "BtnAnd", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "BtnOr", Type = typeof(RadioButton))]
    [C1TemplatePart(Name = "CmbOption1", Type = typeof(C1ComboBox))]
    [C1TemplatePart(Name = "CmbOption2", Type = typeof(C1ComboBox))]
    [C1TemplatePart(Name = "TxtParam1", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "TxtParam2", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "BtnOk", Type = typeof(Button))]
    [C1TemplatePart(Name = "BtnCancel", Type = typeof(Button))]
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "BtnAnd", Type = typeof(RadioButton))]
    [TemplatePart(Name = "BtnOr", Type = typeof(RadioButton))]
    [TemplatePart(Name = "CmbOption1", Type = typeof(C1ComboBox))]
    [TemplatePart(Name = "CmbOption2", Type = typeof(C1ComboBox))]
    [TemplatePart(Name = "TxtParam1", Type = typeof(TextBox))]
    [TemplatePart(Name = "TxtParam2", Type = typeof(TextBox))]
    [TemplatePart(Name = "BtnOk", Type = typeof(Button))]
    [TemplatePart(Name = "BtnCancel", Type = typeof(Button))]
    public class CustomFilterEditor : Control, IComponent, IDisposable
    {
        #region Fields
        /// <summary>
        /// The '|'-separated operator labels, loaded in InitializeUI. Entry i is the label for the
        /// ConditionOperator whose numeric value is i.
        /// </summary>
        private string _txtConditions;
        /// <summary>
        /// The first parameter box's background as the template drew it. It is taken before any
        /// error coloring and restored on either box after a successful parse.
        /// </summary>
        private Brush _tbBack;
        private Grid _elementRoot;
        private RadioButton _elementBtnAnd;
        private RadioButton _elementBtnOr;
        private C1ComboBox _elementCmbOption1;
        private C1ComboBox _elementCmbOption2;
        private TextBox _elementTxtParam1;
        private TextBox _elementTxtParam2;
        private Button _elementBtnOk;
        private Button _elementBtnCancel;
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Filter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyPropertyEx.Register<CustomFilterEditor, PivotFilter>(nameof(Filter), null, null, (c, o, n) =>
        {
            // A new filter value re-runs Initialize, which reloads the radio buttons and both
            // condition rows.
            c.OnFilterChanged();
        });

        [C1DependencyProperty]
        private PivotFilter _filter;

        #endregion

        #region ** Control specific

        /// <summary>
        /// _elementBtnAnd serves as the sign that the template has been applied. Without it, or
        /// without a Filter, nothing is loaded.
        /// </summary>
        private void Initialize()
        {
            if (_elementBtnAnd != null && Filter != null)
            {
                _elementBtnAnd.IsChecked = Filter.AndConditions;
                // Both radio buttons are set explicitly from AndConditions, so the UI is correct
                // no matter which one was checked before.
                _elementBtnOr.IsChecked = !Filter.AndConditions;

                // initialize conditions
                InitializeCondition(Filter.Condition1, _elementCmbOption1, _elementTxtParam1);
                InitializeCondition(Filter.Condition2, _elementCmbOption2, _elementTxtParam2);

                // events (must go after initialization)
                _elementCmbOption1.SelectionChanged += _cmbOp_SelectionChanged;
                _elementCmbOption2.SelectionChanged += _cmbOp_SelectionChanged;
                _elementTxtParam1.LostFocus += _txtParm_LostFocus;
                _elementTxtParam2.LostFocus += _txtParm_LostFocus;
            }
        }

        /// <summary>
        /// Rebuilds the combo box with one label per ConditionOperator value, selects the entry
        /// that matches cond.Operator and shows the parameter. _txtConditions must already be
        /// loaded and must have an entry at every operator's numeric value.
        /// </summary>
        private void InitializeCondition(FilterCondition cond, C1ComboBox cmb, TextBox tb)
        {
            cmb.Items.Clear();
            var list = _txtConditions.Split('|');
            foreach (ConditionOperator op in Util.GetEnumValues(typeof(ConditionOperator)))
            {
                var txt = list[(int)op].Trim();
                cmb.Items.Add(txt);
                if (op == cond.Operator)
                {
                    // Items.Count - 1 is the position of the item just added. The selection
                    // handler casts this position back to ConditionOperator, so the positions and
                    // the enum values must coincide.
                    cmb.SelectedIndex = cmb.Items.Count - 1;
                }
            }
            // A null parameter is shown as an empty box. Otherwise it is formatted with
            // CurrentUICulture, the same culture _txtParm_LostFocus uses to parse it back.
            tb.Text = cond.Parameter == null ? string.Empty : Convert.ToString(cond.Parameter, CultureInfo.CurrentUICulture);
        }

        private void _cmbOp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored while the control is disabled, before both the template and a filter are
            // present, or when no entry is selected (the Items.Clear in InitializeCondition).
            if (IsEnabled && _elementBtnAnd != null && Filter != null && ((C1ComboBox)sender).SelectedIndex > -1)
            {
                var cmb = sender as C1ComboBox;
                // The combo box position is cast directly to the operator.
                ConditionOperator op = (ConditionOperator)cmb.SelectedIndex;
                if (cmb == _elementCmbOption1)
                {
                    Filter.Condition1.Operator = op;
                    // With the None operator the condition takes no parameter, so its box is
                    // disabled.
                    _elementTxtParam1.IsEnabled = op != ConditionOperator.None;
                }
                else if (cmb == _elementCmbOption2)
                {
                    Filter.Condition2.Operator = op;
                    _elementTxtParam2.IsEnabled = op != ConditionOperator.None;
                }
            }
        }

        /// <summary>
        /// Empty text stores a null parameter. Otherwise the text is converted to the TypeCode of
        /// the filter field's type under CurrentUICulture. For an Int32 field, "12" becomes 12,
        /// while "abc" throws, and the Filter is left unchanged.
        /// </summary>
        private void _txtParm_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            try
            {
                var param = tb.Text.Length > 0
                    ? Convert.ChangeType(tb.Text, Util.GetTypeCode(Filter.Field.Type), CultureInfo.CurrentUICulture)
                    : null;
                if (tb == _elementTxtParam1)
                {
                    this.Filter.Condition1.Parameter = param;
                }
                else if (tb == _elementTxtParam2)
                {
                    this.Filter.Condition2.Parameter = param;
                }
                // After a successful conversion, any earlier error tooltip and error background
                // are cleared.
                ToolTipService.SetToolTip(tb, string.Empty);
                tb.Background = _tbBack;
            }
            catch (Exception ex)
            {
                // On failure the exception message becomes the tooltip, focus returns to the box
                // so the user can correct it, and the box turns the error color.
                ToolTipService.SetToolTip(tb, ex.Message);
                tb.Focus();
                tb.Background = Util.ErrorBrush;
            }
        }

        private void _btnAnd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Both radio buttons use this handler. AndConditions follows the And button's checked
            // state whichever button was clicked.
            Filter.AndConditions = _elementBtnAnd.IsChecked.Value;
        }

        private void _btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting DialogResult on the enclosing Window closes it when it was opened with
            // ShowDialog.
            Util.FindAncestorOrSelf<Window>(this).DialogResult = true;
        }

        private void _btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Util.FindAncestorOrSelf<Window>(this).DialogResult = false;
        }
        #endregion

        #region ** Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFilterEditor"/> class.
        /// </summary>
        public CustomFilterEditor()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(CustomFilterEditor), this);
        }

        static CustomFilterEditor()
        {
            // Points the default style key at this type so the theme's template for
            // CustomFilterEditor is used.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomFilterEditor), new FrameworkPropertyMetadata(typeof(CustomFilterEditor)));
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set before the parts are looked up. It is cleared again only by Dispose.
            IsUIInitialized = true;

            _elementRoot = GetTemplateChild("Root") as Grid;
            _elementBtnAnd = GetTemplateChild("BtnAnd") as RadioButton;
            _elementBtnOr = GetTemplateChild("BtnOr") as RadioButton;
            _elementCmbOption1 = GetTemplateChild("CmbOption1") as C1ComboBox;
            _elementCmbOption2 = GetTemplateChild("CmbOption2") as C1ComboBox;
            _elementTxtParam1 = GetTemplateChild("TxtParam1") as TextBox;
            _elementTxtParam2 = GetTemplateChild("TxtParam2") as TextBox;
            _elementBtnOk = GetTemplateChild("BtnOk") as Button;
            _elementBtnCancel = GetTemplateChild("BtnCancel") as Button;
            InitializeUI();
        }
        #endregion

        #region ** IDisposable
        /// <summary>
        /// Gets a value that indicates whether the object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the object is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose only clears the flag and raises Disposed. Handlers and the Filter reference
            // stay as they are.
            if (this.IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion

        /// <summary>
        /// Initializes controls and populates it with data.
        /// </summary>
        private void InitializeUI()
        {
            // Loaded before Initialize, because InitializeCondition splits this string to build
            // both combo boxes.
            _txtConditions = BELVIVAN.Pivot.Resources.Resources.Conditions;
            // Captured before any parse error can recolor the box.
            _tbBack = _elementTxtParam1.Background;

            _elementBtnOk.Click += _btnOK_Click;
            _elementBtnCancel.Click += _btnCancel_Click;
            _elementCmbOption1.SelectionChanged += _cmbOp_SelectionChanged;
            _elementCmbOption2.SelectionChanged += _cmbOp_SelectionChanged;
            _elementTxtParam1.LostFocus += _txtParm_LostFocus;
            _elementTxtParam2.LostFocus += _txtParm_LostFocus;
            _elementBtnAnd.Click += _btnAnd_Click;
            _elementBtnOr.Click += _btnAnd_Click;

            // Runs last, after the resource string and handlers are in place. If Filter is still
            // null here, OnFilterChanged runs Initialize once a filter is set.
            Initialize();
        }

        #region Control specific

        public PivotFilter Filter
        {
            get { return (PivotFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        private void OnFilterChanged()
        {
            Initialize();
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }
        #endregion
    }
}
