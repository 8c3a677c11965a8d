/*
 * Edits a PivotConditionalFieldStyle through a condition-type combo box, a threshold text box and
 * a nested FieldStyleEditor for the colors and bold setting. GetValues copies a style into the
 * controls, and ApplyValues copies the controls back into a style. Both methods remember the style
 * in _style. If they are called before the template exists, OnApplyTemplate later reaches
 * GetValues(_style) through InitializeUI and fills the controls then. The HighValues dependency
 * property decides which of the above and below labels is shown. The threshold accepts a trailing
 * percent sign, which divides the number by 100.
 */
using C1.CodeGeneration;
using C1.PivotEngine;
using BELVIVAN.Core;
using BELVIVAN.Input;
using BELVIVAN.Pivot.Resources;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Timers;
using System.Windows.Controls.Primitives;
using BELVIVAN.Pivot;

namespace BELVIVAN.Pivot
{
    /// <summary>
    /// Provides a control that enables users to customize conditional field style.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "Root", Type = typeof(Grid))]
    [C1TemplatePart(Name = "StyleEditor", Type = typeof(FieldStyleEditor))]
    [C1TemplatePart(Name = "ConditionType", Type = typeof(C1ComboBox))]
    [C1TemplatePart(Name = "Threshold", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "AboveLabel", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "BelowLabel", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "StyleEditor", Type = typeof(FieldStyleEditor))]
    [TemplatePart(Name = "ConditionType", Type = typeof(C1ComboBox))]
    [TemplatePart(Name = "Threshold", Type = typeof(TextBox))]
    [TemplatePart(Name = "AboveLabel", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "BelowLabel", Type = typeof(FrameworkElement))]
    public class ConditionalFieldStyleEditor : Control, IComponent, IDisposable
    {
        #region Fields
        /// <summary>
        /// The last style passed to GetValues or ApplyValues, replayed into the controls by
        /// InitializeUI once the template parts exist.
        /// </summary>
        private PivotConditionalFieldStyle _style;
        private Grid _elementRoot;
        private FieldStyleEditor _elementStyleEditor;
        private C1ComboBox _elementConditionType;
        private TextBox _elementThreshold;
        private FrameworkElement _elementAboveLabel;
        private FrameworkElement _elementBelowLabel;
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="HighValues"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighValuesProperty = DependencyPropertyEx.Register<ConditionalFieldStyleEditor, bool>(nameof(HighValues), false, null, (c, o, n) =>
        {
            // Before the template is applied this does nothing, so InitializeUI calls
            // OnHighValuesChanged again to bring the labels in line with the current value.
            c.OnHighValuesChanged();
        });

        [C1DependencyProperty]
        private bool _highValues;

        #endregion

        /// <summary>
        /// Until the template is applied, or when style is null, the controls are left untouched
        /// and only the style is stored for InitializeUI to load later.
        /// </summary>
        public void GetValues(PivotConditionalFieldStyle style)
        {
            if (IsUIInitialized && style != null)
            {
                // The combo box position is cast from and back to the enum's numeric value, so the
                // order of the StyleConditions entries must match the ConditionType values.
                _elementConditionType.SelectedIndex = (int)style.ConditionType;
                // The threshold is written and read back with CurrentUICulture.
                _elementThreshold.Text = style.Value.ToString(CultureInfo.CurrentUICulture);
                _elementStyleEditor.GetValues(style);
            }
            _style = style;
        }

        /// <summary>
        /// If the threshold text does not parse, style.Value keeps its old number, while the
        /// condition type and the nested colors and bold setting are still written.
        /// </summary>
        public void ApplyValues(PivotConditionalFieldStyle style)
        {
            if (IsUIInitialized && style != null)
            {
                style.ConditionType = (ConditionType)_elementConditionType.SelectedIndex;
                double val;
                // For example, "25%" is stored as 0.25 and "25" as 25.
                if (TryParseDouble(_elementThreshold.Text, out val))
                {
                    style.Value = val;
                }
                _elementStyleEditor.ApplyValues(style);
            }
            _style = style;
        }

        /// <summary>
        /// The user is only warned here: the text stays as typed and the style is not touched until
        /// ApplyValues, which then skips the unparseable value.
        /// </summary>
        private void _elementThreshold_LostFocus(object sender, RoutedEventArgs e)
        {
            double value;
            if (!TryParseDouble(_elementThreshold.Text, out value))
            {
                MessageBox.Show("Please enter a valid numeric value.");
                return;
            }
        }

        /// <summary>
        /// Trims the text, removes one trailing percent sign and parses the rest with
        /// NumberStyles.Any under CurrentUICulture, so separators, signs and exponents of that
        /// culture are accepted. Empty or whitespace-only text returns false.
        /// </summary>
        private bool TryParseDouble(string text, out double value)
        {
            var isPercent = false;
            // Trimming first lets " 50 % " be recognised as a percentage: it becomes "50 ", which
            // NumberStyles.Any still parses, giving 50 and then 0.5.
            text = text.Trim();
            if (text.EndsWith("%"))
            {
                isPercent = true;
                text = text.Substring(0, text.Length - 1);
            }
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentUICulture, out value))
            {
                if (isPercent)
                {
                    value = value / 100;
                }
                return true;
            }
            return false;
        }

        #region ** Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalFieldStyleEditor"/> class.
        /// </summary>
        public ConditionalFieldStyleEditor()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(ConditionalFieldStyleEditor), this);
        }

        static ConditionalFieldStyleEditor()
        {
            // Points the default style key at this type so the theme's style and template for
            // ConditionalFieldStyleEditor are applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ConditionalFieldStyleEditor), new FrameworkPropertyMetadata(typeof(ConditionalFieldStyleEditor)));
        }


        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The flag is set before the parts are looked up, because InitializeUI runs GetValues
            // and OnHighValuesChanged, and both check it.
            IsUIInitialized = true;

            _elementRoot = GetTemplateChild("Root") as Grid;
            _elementStyleEditor = GetTemplateChild("StyleEditor") as FieldStyleEditor;
            _elementConditionType = GetTemplateChild("ConditionType") as C1ComboBox;
            _elementThreshold = GetTemplateChild("Threshold") as TextBox;
            _elementAboveLabel = GetTemplateChild("AboveLabel") as FrameworkElement;
            _elementBelowLabel = GetTemplateChild("BelowLabel") as FrameworkElement;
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
            // Dispose only clears the flag, so later GetValues and ApplyValues calls just store
            // the style without touching the controls, then raises Disposed.
            if (this.IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            Disposed?.Invoke(this, new EventArgs());
        }
        #endregion
        #region Control specific

        /// <summary>
        /// Initializes controls and populates it with data.
        /// </summary>
        private void InitializeUI()
        {
            OnHighValuesChanged();
            // The combo box items are filled before GetValues sets SelectedIndex, so the index
            // refers to an existing entry.
            _elementConditionType.ItemsSource = BELVIVAN.Pivot.Resources.Resources.StyleConditions.Split('|');
            _elementThreshold.LostFocus += _elementThreshold_LostFocus;
            // Loads whatever style was passed in before the template existed. If none was passed,
            // _style is null and nothing is written.
            GetValues(_style);
        }

        public bool HighValues
        {
            get { return (bool)GetValue(HighValuesProperty); }
            set { SetValue(HighValuesProperty, value); }
        }

        private void OnHighValuesChanged()
        {
            if (IsUIInitialized)
            {
                _elementAboveLabel.Visibility = HighValues ? Visibility.Visible : Visibility.Collapsed;
                // Exactly one of the two labels is visible at a time.
                _elementBelowLabel.Visibility = HighValues ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// True from OnApplyTemplate until Dispose. It guards every access to the template parts in
        /// GetValues, ApplyValues and OnHighValuesChanged.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }
        #endregion
    }
}
