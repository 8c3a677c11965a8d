using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using C1.Olap;
using System.Globalization;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a control that provides a user interface to edit <see cref="C1.Olap.C1OlapConditionalFieldStyle">C1OlapConditionalFieldStyle</see> objects.
    /// <para>The style specifies the colors to use to highlight cells that satisfy a certain condition. </para>
    /// <para>The C1ConditionalFieldStyleEditor lets users set parameters for either high or low values. 
    /// Use the HighValues property to determine which set of parameters is being edited.</para>
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "StyleEditor", Type = typeof(C1FieldStyleEditor))]
    [TemplatePart(Name = "ConditionType", Type = typeof(ComboBox))]
    [TemplatePart(Name = "Threshold", Type = typeof(TextBox))]
    [TemplatePart(Name = "AboveLabel", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "BelowLabel", Type = typeof(FrameworkElement))]
    public class C1ConditionalFieldStyleEditor : Control
    {
        /// <summary>
        /// Kept even when the template is not loaded, so OnAfterApplyTemplate can show a style that
        /// was passed in before the template existed.
        /// </summary>
        private C1OlapConditionalFieldStyle _style;
        internal bool _isLoaded;

        /// <summary>
        /// Overrides the <see cref="M:System.Windows.Controls.Control.OnApplyTemplate">OnApplyTemplate</see> method.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string templateError = string.Empty;

            base.OnApplyTemplate();

            // Set before the lookups and cleared on any error. GetValues, ApplyValues and
            // OnHighValuesChanged touch template parts only while it is true.
            _isLoaded = true;

            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref templateError);
            _elementStyleEditor = GetTemplateChild<C1FieldStyleEditor>(StyleEditorElementName, true, ref templateError);
            _elementConditionType = GetTemplateChild<ComboBox>(ConditionTypeElementName, true, ref templateError);
            _elementThreshold = GetTemplateChild<TextBox>(ThresholdElementName, true, ref templateError);
            _elementAboveLabel = GetTemplateChild<FrameworkElement>(AboveLabelElementName, true, ref templateError);
            _elementBelowLabel = GetTemplateChild<FrameworkElement>(BelowLabelElementName, true, ref templateError);

            if (!string.IsNullOrEmpty(templateError))
            {
                _isLoaded = false;

                // With no template there is nothing to report. Outside design mode a bad template
                // throws with every collected error.
                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ConditionalFieldStyleEditor.\nDetails: {0}", templateError));
            }
            else
                OnAfterApplyTemplate();
        }

        private void OnAfterApplyTemplate()
        {
            // A HighValues change made before the template existed was skipped, so the label
            // visibility is refreshed here.
            OnHighValuesChanged();
            // The selected index is cast straight to and from ConditionType, so the order of this
            // pipe-separated list must follow that enum.
            _elementConditionType.ItemsSource = BELVIVAN.Olap.Resources.Resources.StyleConditions.Split('|');
            _elementThreshold.LostFocus += new RoutedEventHandler(_elementThreshold_LostFocus);
            // Replays whatever style GetValues or ApplyValues last received.
            GetValues(_style);
        }

        /// <summary>
        /// Populates the C1ConditionalFieldStyleEditor with the specified C1OlapConditionalFieldStyle.
        /// </summary>
        /// <param name="style">The <see cref="C1.Olap.C1OlapConditionalFieldStyle">C1OlapConditionalFieldStyle</see> that specifies the attribute values to use in the C1ConditionalFieldStyleEditor.</param>
        /// <remarks>
        /// The GetValues method sets a distinct ForeColor, BackColor, or FontWeight for values above a specified threshold, or for values below a specified threshold.
        /// To determine which set of values should be edited, set the <see cref="P:BELVIVAN.Olap.C1ConditionalFieldStyleEditor.HighValues">HighValues</see> property.
        /// </remarks>
        public void GetValues(C1OlapConditionalFieldStyle style)
        {
            if (_isLoaded && style != null)
            {
                _elementConditionType.SelectedIndex = (int)style.ConditionType;
                // A threshold entered as "5%" was stored as 0.05, so it reads back here as a plain
                // number without the percent sign.
                _elementThreshold.Text = style.Value.ToString(CultureInfo.CurrentUICulture);
                _elementStyleEditor.GetValues(style);
            }
            _style = style;
        }

        /// <summary>
        /// Applies changes made in the C1ConditionalFieldStyleEditor to the specified C1OlapConditionalFieldStyle.
        /// </summary>
        /// <param name="style">The <see cref="C1.Olap.C1OlapConditionalFieldStyle">C1OlapConditionalFieldStyle</see> object that C1ConditionalFieldStyleEditor applies the changes to.</param>
        /// <remarks>
        /// The ApplyValues method sets a distinct ForeColor, BackColor, or FontWeight for values above a specified threshold, or for values below a specified threshold.
        /// To determine which set of values should be edited, set the <see cref="P:BELVIVAN.Olap.C1ConditionalFieldStyleEditor.HighValues">HighValues</see> property.
        /// </remarks>
        public void ApplyValues(C1OlapConditionalFieldStyle style)
        {
            if (_isLoaded && style != null)
            {
                style.ConditionType = (ConditionType)_elementConditionType.SelectedIndex;
                double value;
                // An unparsable threshold keeps the old style.Value, while the condition type and
                // colours are still applied.
                if (TryParseDouble(_elementThreshold.Text, out value))
                {
                    style.Value = value;
                }
                _elementStyleEditor.ApplyValues(style);
            }
            _style = style;
        }

        /// <summary>
        /// Only warns. The text stays in the box and nothing is written to the style until
        /// ApplyValues runs.
        /// </summary>
        private void _elementThreshold_LostFocus(object sender, RoutedEventArgs e)
        {
            double val;
            if (!TryParseDouble(_elementThreshold.Text, out val))
            {
                MessageBox.Show("Please enter a valid numeric value.");
                return;
            }
        }

        /// <summary>
        /// A trailing percent sign divides by 100, so " 12.5% " gives 0.125. Parsing uses the
        /// current UI culture with NumberStyles.Any, so group separators, currency symbols and
        /// parentheses are accepted.
        /// </summary>
        private bool TryParseDouble(string text, out double value)
        {
            bool isPercent = false;
            text = text.Trim();
            if (text.EndsWith("%"))
            {
                isPercent = true;
                text = text.Substring(0, text.Length - 1);
            }
            if (Double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentUICulture, out value))
            {
                if (isPercent)
                {
                    value = value / 100;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// oldValue is not needed, because the visibility depends only on the new value.
        /// </summary>
        private void OnHighValuesChanged(bool oldValue)
        {
            OnHighValuesChanged();
        }

        private void OnHighValuesChanged()
        {
            if (_isLoaded)
            {
                // Exactly one of the two labels is visible at a time.
                _elementAboveLabel.Visibility = HighValues ? Visibility.Visible : Visibility.Collapsed;
                _elementBelowLabel.Visibility = HighValues ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Determines whether the current values in a C1ConditionalFieldStyleEditor should be applied to values above or below a specified threshold.
        /// </summary>
        public bool HighValues
        {
            get
            {
                return (bool)GetValue(HighValuesProperty);
            }
            set
            {
                SetValue(HighValuesProperty, value);
            }
        }

        /// <summary>Identifies the <see cref="P:BELVIVAN.Olap.C1ConditionalFieldStyleEditor.HighValues"/> dependency property.</summary>
        public static readonly DependencyProperty HighValuesProperty =
            DependencyProperty.Register(
                "HighValues",
                typeof(bool),
                typeof(C1ConditionalFieldStyleEditor),
                new PropertyMetadata(
                    new PropertyChangedCallback(OnHighValuesPropertyChanged)));

        private static void OnHighValuesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered on this type, so d is always an editor.
            var source = d as C1ConditionalFieldStyleEditor;
            var oldValue = (bool)e.OldValue;
            source.OnHighValuesChanged(oldValue);
        }

        static C1ConditionalFieldStyleEditor()
        {
            // Override the metadata for the DefaultStyleKey property.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ConditionalFieldStyleEditor), new FrameworkPropertyMetadata(typeof(C1ConditionalFieldStyleEditor)));
        }

        #region ** object model
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";
        internal C1FieldStyleEditor _elementStyleEditor;
        internal const string StyleEditorElementName = "StyleEditor";
        internal ComboBox _elementConditionType;
        internal const string ConditionTypeElementName = "ConditionType";
        internal TextBox _elementThreshold;
        internal const string ThresholdElementName = "Threshold";
        internal FrameworkElement _elementAboveLabel;
        internal const string AboveLabelElementName = "AboveLabel";
        internal FrameworkElement _elementBelowLabel;
        internal const string BelowLabelElementName = "BelowLabel";
        #endregion

        #region ** private methods

        /*
         * Verify and assign the template child as a required template part
         */
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            // Returns null for a missing or wrongly typed part, with the reason appended to
            // errors.
            var element = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return element as T;
        }

        /*
         * Verify and get the template resource
         */
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /*
         * Verify and get the specific storyboard template resource
         */
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion ** private methods
    }
}
