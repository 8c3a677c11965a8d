using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Globalization;
using BELVIVAN.Olap.Resources;
using C1.Olap;
using BELVIVAN.Olap;



namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a control that provides a user interface to edit <see cref="C1.Olap.C1OlapFieldStyle">C1OlapFieldStyle</see> objects.
    /// <para>The style specifies the colors to use to highlight cells that satisfy a certain condition. </para>
    /// <para>Use the C1FieldStyleEditor to edit the BackColor, ForeColor, and FontWeight properties of C1OlapFieldStyle.</para>
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "BackgroundPicker", Type = typeof(BELVIVAN.ColorPicker.C1ColorPicker))]
    [TemplatePart(Name = "ForegroundPicker", Type = typeof(BELVIVAN.ColorPicker.C1ColorPicker))]
    [TemplatePart(Name = "BoldCheckBox", Type = typeof(CheckBox))]
    [TemplatePart(Name = "ClearButton", Type = typeof(Button))]
    public class C1FieldStyleEditor : Control
    {
        /// <summary>
        /// Kept so that a style given before the template is applied is shown once it is.
        /// </summary>
        C1OlapFieldStyle _style;
        internal bool _isLoaded;

        /// <summary>
        /// Overrides the OnApplyTemplate method.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string templateError = string.Empty;

            base.OnApplyTemplate();

            // Cleared again below if any required part is missing, and it guards every later use
            // of the pickers and the check box.
            _isLoaded = true;

            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref templateError);
            _elementBackgroundPicker = GetTemplateChild<BELVIVAN.ColorPicker.C1ColorPicker>(BackgroundPickerElementName, true, ref templateError);
            _elementForegroundPicker = GetTemplateChild<BELVIVAN.ColorPicker.C1ColorPicker>(ForegroundPickerElementName, true, ref templateError);
            _elementBoldCheckBox = GetTemplateChild<CheckBox>(BoldCheckBoxElementName, true, ref templateError);
            _elementClearButton = GetTemplateChild<Button>(ClearButtonElementName, true, ref templateError);

            if (!string.IsNullOrEmpty(templateError))
            {
                _isLoaded = false;

                // With no template nothing is reported. Otherwise a missing part throws, except in
                // design mode.
                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1FieldStyleEditor.\nDetails: {0}", templateError));
            }
            else
                OnAfterApplyTemplate();
        }

        private void OnAfterApplyTemplate()
        {
            _elementClearButton.Click += _elementClearButton_Click;
            // Shows the style that was passed in before the template existed.
            GetValues(_style);
        }

        /// <summary>
        /// Populates the C1FieldStyleEditor with the specified C1OlapFieldStyle.
        /// </summary>
        /// <param name="style">The <see cref="C1.Olap.C1OlapFieldStyle">C1OlapFieldStyle</see> that specifies the attribute values to use in the C1FieldStyleEditor.</param>
        public void GetValues(C1.Olap.C1OlapFieldStyle style)
        {
            if (_isLoaded && style != null)
            {
                // A null colour is shown as Transparent. ApplyValues maps Transparent back to
                // null, so Transparent can never be stored as an explicit colour.
                _elementBackgroundPicker.SelectedColor = style.BackColor ?? Colors.Transparent;
                _elementForegroundPicker.SelectedColor = style.ForeColor ?? Colors.Transparent;
                // A null FontBold is shown as an unchecked box.
                _elementBoldCheckBox.IsChecked = style.FontBold == true;
            }
            _style = style;
        }

        /// <summary>
        /// Applies changes made in the C1FieldStyleEditor to the specified C1OlapFieldStyle.
        /// </summary>
        /// <param name="style">The <see cref="C1.Olap.C1OlapFieldStyle">C1OlapFieldStyle</see> that specifies the attribute values to use in the C1FieldStyleEditor.</param>        
        public void ApplyValues(C1.Olap.C1OlapFieldStyle style)
        {
            if (_isLoaded && style != null)
            {
                style.BackColor = _elementBackgroundPicker.SelectedColor != Colors.Transparent ? _elementBackgroundPicker.SelectedColor : (Color?)null;
                style.ForeColor = _elementForegroundPicker.SelectedColor != Colors.Transparent ? _elementForegroundPicker.SelectedColor : (Color?)null;
                // Bold is stored only as true or null, never false. An unchecked or indeterminate
                // box clears it.
                style.FontBold = null;
                if (_elementBoldCheckBox.IsChecked != null && _elementBoldCheckBox.IsChecked == true)
                {
                    style.FontBold = true;
                }
            }
            _style = style;
        }

        /// <summary>
        /// Resets the controls only. The style changes only when ApplyValues is called.
        /// </summary>
        private void _elementClearButton_Click(object sender, RoutedEventArgs e)
        {
            _elementBackgroundPicker.SelectedColor = Colors.Transparent;
            _elementForegroundPicker.SelectedColor = Colors.Transparent;
            _elementBoldCheckBox.IsChecked = false;
        }

        static C1FieldStyleEditor()
        {
            // Override the metadata for the DefaultStyleKey property.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1FieldStyleEditor), new FrameworkPropertyMetadata(typeof(C1FieldStyleEditor)));
        }

        #region ** object model
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";
        internal BELVIVAN.ColorPicker.C1ColorPicker _elementBackgroundPicker;
        internal const string BackgroundPickerElementName = "BackgroundPicker";
        internal BELVIVAN.ColorPicker.C1ColorPicker _elementForegroundPicker;
        internal const string ForegroundPickerElementName = "ForegroundPicker";
        internal CheckBox _elementBoldCheckBox;
        internal const string BoldCheckBoxElementName = "BoldCheckBox";
        internal Button _elementClearButton;
        internal const string ClearButtonElementName = "ClearButton";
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
